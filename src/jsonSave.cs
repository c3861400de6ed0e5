/*
 * Saves and loads ThreeDManager's brage as JSON on the first line of config.txt under
 * persistentDataPath.
 */
using UnityEngine;
using System.IO;
using LitJson;

public class jsonSave : MonoBehaviour
{
    /// <summary>
    /// Shared by load and save, so lines read by GetField are written back unchanged by
    /// ModifyField.
    /// </summary>
    static string[] str = new string[2];//定义了一个字符型数组
    public static void GetField()
    {
        string assetPath = GetUserPath();
        if (File.Exists(assetPath))
        {
            str = File.ReadAllLines(assetPath);
            // An empty file gives an empty array, and str[0] then throws.
            ThreeDManager.Self.brage = JsonMapper.ToObject<ClassBrage>(str[0]);
        }
    }

    public static void ModifyField()
    {

        string assetPath = GetUserPath();
        // Only the first line is replaced.
        str[0] = JsonMapper.ToJson(ThreeDManager.Self.brage);
        File.WriteAllLines(assetPath, str);//用来做文件的覆盖写入，第一个参数是对应路径具体文件, 第二个参数是要覆盖文件的新内容

    }
    private static string GetUserPath()//取得保存路径
    {
        string assetPath = Application.persistentDataPath + "/config.txt";//取得路径
        return assetPath;
    }
}
