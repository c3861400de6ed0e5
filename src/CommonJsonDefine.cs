/*
 * Plain structs for asset records: a bundle with URL, name, MD5, size and downloading flag, and a
 * main asset entry with JSON URL, scene name, MD5 and id.
 */
using LitJson;

public struct ASSET_BUNDLE_INFO
{
	public string asset_url;
	public string asset_name;
	public string md5;
	public bool is_downloading;
	public int size;
}

public struct MAIN_ASSET_JSON
{
	public string jsonUrl;
	public string sceneName;
	public string md5;
	public string id;
}
