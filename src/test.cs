using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class test : MonoBehaviour {

    public string scene_name = "FindLongXiaJie";
    string asset_path = "./Assets/package_gen_android_scene/";
    // Use this for initialization
    void Start() {
        StartCoroutine(DownLoad());


    }
    IEnumerator DownLoad()
    {
        yield return new WaitForSeconds(1.0f);
        AssetUpdateManager.Instance.DownloadMainJson(call_back);
    }
    void call_back()
    {
        if (AssetUpdateManager.IsNeedDownload(scene_name))
        {
            print("download");
            AssetUpdateManager.Instance.TargetCreated(scene_name, LoadScene, ProgressSlider, null);
        }
        else
        {
            print("Load local");
           
            AssetUpdateManager.LoadScene(scene_name);
            LoadScene();
        }

    }
    void ProgressSlider(int total_size, int load_size)
    {
       
    }
    void LoadScene()
    {
        print("load scene");
        Application.LoadLevel(scene_name);
    }
    // Update is called once per frame
    void Update() {

    }

    public static  string LongValueToString(long cur_value)
    {
        if (cur_value < 1024) { return cur_value.ToString("#0.00") + "byte"; }
        else if (cur_value < 1024 * 1024) { 
           return (((float)cur_value) / 1024.0f).ToString("#0.00") + "k"; }
        else if (cur_value < 1024 * 1024 * 1024)
        {
           return (((float)cur_value) / (1024 * 1024.0f)).ToString("#0.00") + "m";
        }
        else 
        { return (((float)cur_value) / (1024 * 1024 * 1024.0f)).ToString("#0.00") + "g"; }
    }


    IEnumerator OnExtractResource() {

        string dataPath = LuaUtil.DataPath;
        string resPath = LuaUtil.AppContentPath();
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }

        Directory.CreateDirectory(dataPath);
        string infile = resPath + "/files.txt";
        string outfile = dataPath + "/files.txt";
        if (File.Exists(outfile)) {
            File.Delete(outfile);
        }
        string message = "正在解包文件:>files.txt";
        Debug.Log(message);

#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android) {
            WWW www = new WWW(infile);
            yield return www;

            if (www.isDone) {
                File.WriteAllBytes(outfile, www.bytes);
            }
            yield return 0;
        } else
#endif
        {
            File.Copy(infile, outfile, true);
        }
        yield return new WaitForEndOfFrame();

        string[] files = File.ReadAllLines(outfile);
        foreach (var file in files) {
            string[] fs = file.Split('|');
            infile = resPath + fs[0];
            outfile = dataPath + fs[0];

            message = "正在解包文件:>" + fs[0];
            Debug.Log("正在解包文件:>" + infile);

            string dir = Path.GetDirectoryName(outfile);
            if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }

#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android) {
                WWW www = new WWW(infile);
                yield return www;

                if (www.isDone) {
                    File.WriteAllBytes(outfile, www.bytes);
                }
                yield return 0;
            } else
#endif
            {
                if (File.Exists(outfile))
                {
                    File.Delete(outfile);
                }
                File.Copy(infile, outfile, true);
            }
            yield return new WaitForEndOfFrame();
        }
        message = "解包完成!!!";

        Dto.LuaMgr.Start();
        yield return new WaitForSeconds(0.1f);
    }
}
