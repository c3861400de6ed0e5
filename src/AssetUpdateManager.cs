/*
 * Keeps AssetBundle scenes in persistent storage in step with a server manifest. The server and
 * local main json are parsed into dictionaries keyed by sceneName, and IsNeedDownload compares
 * their first md5 and checks that the bundle file exists. TargetCreated stores the callbacks and
 * either loads the bundle at once or starts RequestSceneJson, which fetches the scene's asset list
 * and queues changed entries in m_loading_item. Each RequestAssetsFile run, gated by CanRequest,
 * downloads and verifies the head of the queue. The last run updates the local manifest, loads the
 * bundle and fires the finish callback. All state is static, so one scene is handled at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using System.IO;
using SimpleJSON;
using ICSharpCode.SharpZipLib.Zip;

public class AssetUpdateManager : MonoBehaviour {

    #region  构造方法

    //打包的方法巨坑从MAC平台打包的安卓平台 多一层目录
    private static string m_main_json_dir;
    //增量更新 获取贴图 下载模型 资源名不一样
    private static string m_cur_scene_name;
    //被扫到图片/主json
    private static string m_scene_json;

    /// <summary>
    /// The three callbacks are replaced on every TargetCreated call; progress and error are
    /// null-checked before use, while the finish callback is invoked directly.
    /// </summary>
    private static Action m_finish_callback;

    private static Action<int, int> m_progress_callback;

    private static Action m_error_callback;


    private static AssetUpdateManager instance;

    /// <summary>
    /// 服务器主json数据
    /// </summary>
    private static Dictionary<string, MAIN_ASSET_JSON> m_server_data = new Dictionary<string, MAIN_ASSET_JSON>();
    /// <summary>
    /// 本地的主json数据
    /// </summary>
    private static Dictionary<string, MAIN_ASSET_JSON> m_local_data = new Dictionary<string, MAIN_ASSET_JSON>();

    /// <summary>
    /// 在加载中的item
    /// </summary>
    private static List<ASSET_BUNDLE_INFO> m_loading_item = new List<ASSET_BUNDLE_INFO>();

    /// <summary>
    /// 记录服务器传过来的文件总大小
    /// </summary>
    public static int m_total_size;

    /// <summary>
    /// 记录当前文件的载入大小  服务器里的net上
    /// </summary>
    public static int m_loaded_size;
    /// <summary>
    /// The one open scene bundle; LoadScene unloads it with Unload(false), which keeps already
    /// loaded assets, before opening the next.
    /// </summary>
    public static AssetBundle ab;

    #endregion

    #region 服务器地址
    //服务器地址取环境变量ASSET_SERVER_URL, 没有时为原地址
    private static string m_sever_main_json_url { get { return (Environment.GetEnvironmentVariable("ASSET_SERVER_URL") ?? "http://203.0.113.15") + "/api/model?proName=arshow"; } }
    #endregion
    public static AssetUpdateManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        //打包成安卓的一个BUG,在安卓下面多了一层目录
        m_main_json_dir = Application.persistentDataPath + "/MainJson";
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Reads the local manifest, then the cached server manifest, and only then sets is_init, which
    /// RequestSceneJson waits on; LoadServerJson calls this once after caching a fresh manifest.
    /// </summary>
    public static void init()
    {
        ReadLocalMainAssetInfo();

        LoadSeverMainJson();

        is_init = true;
    }

    public static bool is_init = false;

    /// <summary>
    /// 读取本地持久化目录数据MainAndroid.json主json文件
    /// 目的：和服务器的数据进行对比
    /// </summary>
    public static void ReadLocalMainAssetInfo()
    {
        string file_path = m_main_json_dir + "/MainAndroid.json";

        // A missing file is created empty and m_local_data keeps its contents, so on a first run
        // IsNeedDownload reports every scene as needing a download.
        if (!File.Exists(file_path))
        {
            File.Create(file_path).Close();
        }
        else
        {
            string content = CFileUtil.LoadFile(file_path);
            m_local_data = ParseMainJsonData(content);
        }
    }

    /// <summary>
    /// 读取本地持久化目录数据，xxAndroid.json的存储的模型数据
    /// </summary>
    public static List<ASSET_BUNDLE_INFO> ReadLocalSceneJsonInfo(string scene_name)
    {
        //服务器下载资源目录
        string dir = Application.persistentDataPath + "/" + scene_name;

        List<ASSET_BUNDLE_INFO> local_data = new List<ASSET_BUNDLE_INFO>();

        //持久化目录下文件的名字全称
        string file_path = dir + "/" + scene_name + "Android.json";
        if (File.Exists(file_path))
        {
            string content = CFileUtil.LoadFile(file_path);
            local_data = ParseSceneJsonData(content);
        }

        return local_data;
    }

    /// <summary>
    /// 读取服务器主json
    /// </summary>
    public static void LoadSeverMainJson()
    {
        string m_main_json_path = m_main_json_dir + "/MainServerJsonAndroid.json";

        if (!File.Exists(m_main_json_path))
        {
            return;
        }

        string content = CFileUtil.LoadFile(m_main_json_path);
        m_server_data = ParseMainJsonData(content);
    }

    /// <summary>
    /// 是否是本地不需要下载的模型
    /// </summary>
    /// <param name="scene_name"></param>
    /// <returns></returns>
    public bool IsLocalScene(string scene_name)
    {
        // A scene counts as local when the server manifest has no entry for it, which includes
        // every name while that manifest is still empty.
        bool is_local = false;
        if (!m_server_data.ContainsKey(scene_name))
        {
            is_local = true;
        }
        else
        {
            is_local = false;
        }

        return is_local;
    }

    public void DownloadMainJson(Action call_back)
    {
        StartCoroutine(GetSeverMainJson(call_back));
    }

    /// <summary>
    /// Polls once a second until the server manifest holds at least one entry, then calls back;
    /// there is no timeout.
    /// </summary>
    public IEnumerator GetSeverMainJson(Action call_back)
    {
        while (m_server_data.Keys.Count == 0)
        {
            yield return new WaitForSeconds(1);
            if (m_server_data.Keys.Count > 0)
            {
                break;
            }
        }
        call_back();
    }


    /// <summary>
    /// Checks run in order: no local manifest or no local entry means download; then only the first
    /// comma-separated md5 of each entry is compared; finally the bundle file must exist. For
    /// example, local "a1,x" and server "a1,y" count as equal.
    /// </summary>
    public static bool IsNeedDownload(string scene_name)
    {
        if (m_local_data.Keys.Count == 0)
        {
            return true;
        }

        if (!m_local_data.ContainsKey(scene_name))
        {
            return true;
        }

        // When the server manifest was never loaded, it is read lazily from the cached file before
        // the lookups below.
        if (m_server_data.Keys.Count == 0)
        {
            string m_main_json_path = m_main_json_dir + "/MainServerJsonAndroid.json";

            //服务器获取整个主目录
            string content = CFileUtil.LoadFile(m_main_json_path);

            if (string.IsNullOrEmpty(content))
            {
                Debug.LogError("not download sever main json!");
            }
            else
            {
                m_server_data = ParseMainJsonData(content);
            }
        }

        MAIN_ASSET_JSON m_local = m_local_data[scene_name];
        MAIN_ASSET_JSON m_server = m_server_data[scene_name];

        string[] m_md5_s = m_server.md5.Split(',');
        string[] m_md5_l = m_local.md5.Split(',');

        if (m_md5_l[0] != m_md5_s[0])
        {
            return true;
        }

        string dir = Application.persistentDataPath + "/" + scene_name;
        string scene_path = dir + "/" + scene_name + "AndroidRes.unity3d";
        //判断模型文件是否缺失
        if (!File.Exists(scene_path))
        {
            return true;
        }

        return false;
    }

    public string GetSceneNameById(string id)
    {
        // Linear scan of the server manifest; gives an empty string when no entry has the id,
        // otherwise the first match in dictionary order.
        string scene_name = string.Empty;

        foreach (KeyValuePair<string, MAIN_ASSET_JSON> pair in m_server_data)
        {
            if (pair.Value.id == id)
            {
                scene_name = pair.Value.sceneName;
                break;
            }
        }

        return scene_name;
    }

    /// <summary>
    /// 扫到图标
    /// </summary>
    public void TargetCreated(string scene_name, Action finsih_callback, Action<int, int> progress_callback = null, Action error_call_back = null)
    {
        m_cur_scene_name = scene_name;
        m_finish_callback = finsih_callback;
        m_progress_callback = progress_callback;
        m_error_callback = error_call_back;

        //判断是否是新模型
        if (IsNeedDownload(scene_name))
        {
            StartCoroutine(RequestSceneJson());
        }
        else
        {
            //直接读取本地的模型
            LoadScene(scene_name);
        }
    }

    /// <summary>
    /// 使用AssetBundle创建数据
    /// </summary>
    public static void LoadScene(string scene_name)
    {
        m_cur_scene_name = scene_name;

        string dir = Application.persistentDataPath + "/" + m_cur_scene_name;

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        string scene_path = dir + "/" + m_cur_scene_name + "AndroidRes.unity3d";
        if (ab != null)
        {
            ab.Unload(false);
        }
        ab = AssetBundle.LoadFromFile(scene_path);
    }


    /// <summary>
    /// 请求场景Json  ---->场景json数据
    /// 
    /// </summary>
    public static IEnumerator RequestSceneJson()
    {
        m_total_size = 0;
        m_loaded_size = 0;

        // The manifest lookup below needs m_server_data, which is filled before init sets is_init.
        while (!is_init)
        {
            yield return new WaitForSeconds(1);
        }
        //获取模型路径
        string[] list = m_server_data[m_cur_scene_name].jsonUrl.Split(',');

        string jsonServerUrl = list[0];

        WWW www_scene_json = new WWW(jsonServerUrl);
        yield return www_scene_json;
        //场景json请求失败, 和资源下载失败一样回调错误
        if (www_scene_json.error != null)
        {
            if (m_error_callback != null)
            {
                m_error_callback();
            }
            // Returning before the scene json is saved leaves the local list as it was, so a later
            // call compares against the old one.
            yield break;
        }
        m_scene_json = www_scene_json.text;

        //解析服务端的json
        JSONNode jsonNode = JSON.Parse(m_scene_json);

        // Unlike the main json, the scene json is a bare top-level array of asset entries.
        JSONArray array = jsonNode.AsArray;

        //从服务端收到的json 获得目标列表
        List<ASSET_BUNDLE_INFO> sever_asset_list = new List<ASSET_BUNDLE_INFO>();

        //解析
        foreach (JSONNode node in array.Childs)
        {
            JSONClass json = node.AsObject;

            ASSET_BUNDLE_INFO item;
            item = new ASSET_BUNDLE_INFO();

            item.asset_url = (string)json["asset_url"];
            item.asset_name = (string)json["asset_name"];
            item.md5 = (string)json["md5"];
            item.size = json["size"].AsInt;

            m_total_size += item.size;

            sever_asset_list.Add(item);
        }
        //从本地收到的json 获得目标列表
        List<ASSET_BUNDLE_INFO> local_asset_list = ReadLocalSceneJsonInfo(m_cur_scene_name);

        //数量不等 进行补齐
        if (local_asset_list.Count == 0)
        {
            for (int i = 0; i < sever_asset_list.Count; i++)
            {
                m_loading_item.Add(sever_asset_list[i]);
            }
        }
        else
        {
            // Entries are matched by position. Server entry i is queued when the local list has no
            // entry i or its md5 differs, and otherwise only when the scene bundle file is
            // missing. For example, server [A:m1, B:m2, C:m3] against local [A:m1, B:m0] queues B
            // and C.
            for (int i = 0; i < sever_asset_list.Count; i++)
            {
                if (i >= local_asset_list.Count || sever_asset_list[i].md5 != local_asset_list[i].md5)
                {
                    m_loading_item.Add(sever_asset_list[i]);
                }
                else//文件齐全
                {
                    string dir = Application.persistentDataPath + "/" + m_cur_scene_name;

                    string scene_path = dir + "/" + m_cur_scene_name + "AndroidRes.unity3d";

                    //本地文件丢失则重新下载
                    if (!File.Exists(scene_path))
                    {
                        m_loading_item.Add(sever_asset_list[i]);
                    }
                }
            }
        }
        // The new scene json is saved before any download, so the next comparison already sees the
        // new md5s; this is why a failed download deletes the file again.
        UpdateLoaclSceneJson();
    }

    /// <summary>
    /// True only when the queue is non-empty and its head is not already marked as downloading, so
    /// a second RequestAssetsFile is not started on the same entry.
    /// </summary>
    public static bool CanRequest()
    {
        if (m_loading_item.Count > 0)
        {
            if (!m_loading_item[0].is_downloading)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 请求AB包文件
    /// </summary>
    public static IEnumerator RequestAssetsFile()
    {
        if (m_loading_item.Count == 0)
        {
            Debug.LogError("CanRequest Fail");
            yield break;
        }
        //下载资源
        ASSET_BUNDLE_INFO asset_info = m_loading_item[0];

        string url = asset_info.asset_url;

        asset_info.is_downloading = true;

        // The head is put back with its flag set, so CanRequest returns false while this request
        // runs.
        m_loading_item.RemoveAt(0);
        m_loading_item.Insert(0, asset_info);

        WWW www = new WWW(url);
        // Each frame the entry's bytes are estimated as progress times its size. For example,
        // total 1000, loaded 200 and size 400 at progress 0.5 report (1000, 400), and only once
        // that share passes 1%.
        while (!www.isDone)
        {
            //资源总大小*加载进度
            int size = (int)(www.progress * asset_info.size);

            //大于1%通知进度条更新
            if (((float)(m_loaded_size + size) / (float)m_total_size) > 0.01 &&  m_progress_callback != null)
            {
                m_progress_callback(m_total_size, m_loaded_size + size);
            }
            //帧率释放权利
            yield return new WaitForEndOfFrame();
        }
        // Counted as loaded before the outcome is checked; both totals are reset only by the next
        // RequestSceneJson.
        m_loaded_size += asset_info.size;

        //是否有错误日志, 或下载的内容与场景json里的md5不符
        if (www.error != null || CFileUtil.GetMd5(www.bytes) != asset_info.md5)
        {
            m_loading_item.Clear(); //失败的项不出队会挡住重新下载, 重新下载时重新排队
            //本地场景json已记下全部新项, 删掉它失败的项才会重新排队
            CFileUtil.DeleteFile(Application.persistentDataPath + "/" + m_cur_scene_name + "/" + m_cur_scene_name + "Android.json");
            www.Dispose();
            if (m_error_callback != null)
            {
                m_error_callback();
            }
            yield break;
        }

        SaveAsset(www.bytes, asset_info);
        www.Dispose();

        m_loading_item.RemoveAt(0);

        //数组空了
        if (m_loading_item.Count == 0)
        {
            // Order matters: the local manifest takes the server entry, so the next IsNeedDownload
            // finds equal md5s; then the scene json is rewritten and the bundle opened, and only
            // then is the finish callback called.
            UpdateLocalMainJson(m_cur_scene_name);
            UpdateLoaclSceneJson();
            LoadScene(m_cur_scene_name);
            m_finish_callback();
        }
    }

    /// <summary>
    /// 客户端维护资源的版本
    /// </summary>
    public static IEnumerator LoadServerJson()
    {
        // Fetches the server manifest, parses it, caches the raw text as
        // MainServerJsonAndroid.json and runs init once; init then re-reads that cached file into
        // m_server_data.
        WWW wwwServer = new WWW(m_sever_main_json_url);
        yield return wwwServer;
        //请求失败时保留上次的服务器数据和存下的json
        if (wwwServer.error != null)
        {
            yield break;
        }

        string sever_main_json = wwwServer.text;

        //从sever_main_json中读取
        m_server_data = ParseMainJsonData(sever_main_json);

        if (!Directory.Exists(m_main_json_dir))
        {
            Directory.CreateDirectory(m_main_json_dir);
        }
        
        //存储本地 托管服务一次mian.json 然后持久化
        string json_path = m_main_json_dir + "/MainServerJsonAndroid.json";
        CFileUtil.SaveFile(json_path, sever_main_json);

        if (is_init == false)
        {
            init();
        }
    }

    /// <summary>
    /// Update local main json.
    /// </summary>
    private static void UpdateLocalMainJson(string scene_name)
    {
        // Copies the server entry for the current scene into the local manifest, replacing any
        // older one. Then it rewrites MainAndroid.json from all local entries in the
        // {"body":[...]} shape that ParseMainJsonData reads.
        MAIN_ASSET_JSON m_local_info = m_server_data[m_cur_scene_name];

        if (m_local_data.ContainsKey(m_cur_scene_name))
        {
            m_local_data.Remove(m_cur_scene_name);
        }

        m_local_data.Add(m_cur_scene_name, m_local_info);

        //主json数据
        List<MAIN_ASSET_JSON> list = new List<MAIN_ASSET_JSON>();
        JSONClass json = new JSONClass();
        JSONArray array = new JSONArray();

        json["body"] = array;

        foreach (MAIN_ASSET_JSON item in m_local_data.Values)
        {
            JSONNode node = JSON.Parse(JsonUtility.ToJson(item));
            array.Add(node);
        }

        string content = json.ToString();

        string path = m_main_json_dir + "/MainAndroid.json";
        CFileUtil.SaveFile(path, content);
    }

    /// <summary>
    /// 更新每个模型的模型数据-->/Scene2.json
    /// </summary>
    private static void UpdateLoaclSceneJson()
    {
        // Writes m_scene_json unchanged to <scene>/<scene>Android.json, the file
        // ReadLocalSceneJsonInfo reads back.
        string dir = Application.persistentDataPath + "/" + m_cur_scene_name;

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        string path = dir + "/" + m_cur_scene_name + "Android.json";
        CFileUtil.SaveFile(path, m_scene_json);
    }

    /// <summary>
    /// 保存资源 
    /// 存储store文件夹 分类存储内容（强弱下载 文件压缩）
    /// </summary>
    private static void SaveAsset(byte[] bytes, ASSET_BUNDLE_INFO item)
    {
        // Entries named with a lua.zip ending are saved as <scene>.zip, extracted into
        // uLua/Lua/<scene>_lua under persistentDataPath, and the zip is then deleted; every other
        // entry is decompressed and written under the scene directory by its asset name.
        string dir = Application.persistentDataPath + "/" + m_cur_scene_name;

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        if (item.asset_name.EndsWith("lua.zip"))
        {
            string lua_path = dir + "/" + m_cur_scene_name + ".zip";

            //保存压缩格式的lua文件
            CFileUtil.SaveFileByte(bytes, lua_path);

            //解压lua
            string parent_lua_tmp_dir = dir + "/" + m_cur_scene_name + "/";

            string parent_lua_dst_dir = Application.persistentDataPath + "/uLua/Lua/" + m_cur_scene_name + "_lua";

            CFileUtil.UnZip(lua_path, parent_lua_dst_dir);

            CFileUtil.DeleteFile(lua_path);
        }
        else
        {
            string path = dir + "/" + item.asset_name;
            // Rejects names that resolve outside the scene directory, such as "../x"; the entry is
            // skipped without an error callback, and RequestAssetsFile still removes it from the
            // queue.
            if (!IsInsideFolder(dir, path))
            {
                Debug.LogError("invalid asset name: " + item.asset_name);
                return;
            }
            //保存解压的模型文件
            byte[] output_by = CFileUtil.UnCompressBytes(bytes);

            CFileUtil.SaveFileByte(output_by, path);
        }
    }

    private static bool IsInsideFolder(string base_dir, string path)
    {
        // Both paths are normalized and the base gets exactly one trailing separator, so /p/S1
        // does not accept /p/S10/a. For example, /p/S1/../S2/a resolves to /p/S2/a and fails the
        // prefix check. The comparison is ordinal and case-sensitive.
        string full_base = Path.GetFullPath(base_dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full_path = Path.GetFullPath(path);
        return full_path.StartsWith(full_base, StringComparison.Ordinal);
    }

    /// <summary>
    /// 解析主json 服务器和客户端在本地都要解析
    /// </summary>
    /// <param name="content"></param>
    private static Dictionary<string, MAIN_ASSET_JSON> ParseMainJsonData(string content)
    {
        // Expects an object whose body holds an array of entries; null or empty text gives an
        // empty dictionary, and a repeated sceneName replaces the earlier entry, so the last one
        // wins.
        Dictionary<string, MAIN_ASSET_JSON> data = new Dictionary<string, MAIN_ASSET_JSON>();

        Debug.Log("--------AssetUpdateManger ParseMainJsonData content is" +content);

        if (content == null || string.IsNullOrEmpty(content))
        {
            return data;
        }
        JSONNode jsonNode = JSON.Parse(content);

        JSONArray array = jsonNode["body"].AsArray;

        foreach (JSONNode node in array.Childs)
        {
            JSONClass json = node.AsObject;

            MAIN_ASSET_JSON item;
            item = new MAIN_ASSET_JSON();

            item.sceneName = (string)json["sceneName"];
            item.id = (string)json["id"];
            item.md5 = (string)json["md5"];
            item.jsonUrl = (string)json["jsonUrl"];

            if (data.ContainsKey(item.sceneName))
            {
                data.Remove(item.sceneName);
            }

            data.Add(item.sceneName, item);
        }
        return data;
    }


    /// <summary>
    /// 解析模型json
    /// </summary>
    /// <param name="content"></param>
    private static List<ASSET_BUNDLE_INFO> ParseSceneJsonData(string content)
    {
        // Keeps entry order, since RequestSceneJson matches the server and local lists by index;
        // empty text gives an empty list.
        List<ASSET_BUNDLE_INFO> data = new List<ASSET_BUNDLE_INFO>();

        if (string.IsNullOrEmpty(content))
        {
            return data;
        }

        JSONNode jsonNode = JSON.Parse(content);

        JSONArray array = jsonNode.AsArray;

        foreach (JSONNode node in array.Childs)
        {
            JSONClass json = node.AsObject;

            ASSET_BUNDLE_INFO item;
            item = new ASSET_BUNDLE_INFO();

            item.asset_url = (string)json["asset_url"];
            item.asset_name = (string)json["asset_name"];
            item.md5 = (string)json["md5"];
            item.size = json["size"].AsInt;

            data.Add(item);
        }
        return data;
    }

    private IEnumerator OnExtractResource(Action callback)
    {
        // Rebuilds LuaUtil.DataPath from the app content path. The directory is deleted and
        // recreated, files.txt is copied first, and then every file it lists. On Android each file
        // is read through WWW and its bytes written out, while other platforms copy directly.
        // Afterwards the Lua manager starts and the server manifest is awaited.
        string dataPath = LuaUtil.DataPath;  //数据目录
        string resPath = LuaUtil.AppContentPath(); //游戏包资源目录

        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Directory.CreateDirectory(dataPath);

        string infile = resPath + "/files.txt";
        string outfile = dataPath + "/files.txt";
        if (File.Exists(outfile)) File.Delete(outfile);

        string message = "正在解包文件:>files.txt";
        Debug.Log(message);

        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(infile);
            yield return www;
            if (www.isDone) File.WriteAllBytes(outfile, www.bytes);
            yield return 0; //then
        }
        else File.Copy(infile, outfile, true);

        yield return new WaitForEndOfFrame();

        //释放所有文件到数据目录
        string[] files = File.ReadAllLines(outfile);

        foreach (var file in files)
        {
            // Only the first '|' field is used, appended directly to both roots, so it must carry
            // its own leading separator.
            string[] fs = file.Split('|');
            infile = resPath + fs[0];
            outfile = dataPath + fs[0];

            message = "正在解包文件:>" + fs[0];
            Debug.Log("正在解包文件:>" + infile);

            string dir = Path.GetDirectoryName(outfile);
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;

                if (www.isDone)
                {
                    File.WriteAllBytes(outfile, www.bytes);
                }
                yield return 0;
            }
            else
            {
                if (File.Exists(outfile)) File.Delete(outfile);
                File.Copy(infile, outfile, true);
            }
            yield return new WaitForEndOfFrame();
        }
        message = "解包完成!!!";
        yield return new WaitForSeconds(0.1f);
        Dto.LuaMgr.Start();

        //检查服务器更新
        StartCoroutine(GetSeverMainJson(callback));
    }
}
