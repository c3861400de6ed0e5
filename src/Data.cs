/// <summary>
/// Internal value type that groups three strings: a type, a scene name and a project name.
/// </summary>
internal struct Data
{
	public string type;
	public string sceneName;
	public string projectName;
}
