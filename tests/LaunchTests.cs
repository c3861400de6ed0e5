/*
 * Runs the launcher's scene switching and asset update against a local HttpListener that serves
 * the stubs/server folder. Each test instance starts that listener, points ASSET_SERVER_URL at it,
 * and resets AssetUpdateManager's static data so no download state leaks between tests. Serve
 * records every requested file name, and AskedAssets leaves out the jsons so tests can assert
 * exactly which assets were fetched. The served map lets a test swap in other bytes or force a 404
 * by file name. Dispose waits for requests to stop before closing the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// Launch, the scene switch and the asset update, run through the host against the stand-in asset server: the folder
/// stubs/server served here on the address its jsons name (the README serves it with python3 -m http.server).
public class LaunchTests : IDisposable
{
    /// <summary>
    /// A fixed port, which the jsons in the served folder name as the asset server.
    /// </summary>
    const string Address = "http://127.0.0.1:8731";
    static readonly string Root = FindRoot();
    HttpListener server;
    /// <summary>
    /// Filled on the listener thread and read by the tests, so every access takes its lock.
    /// </summary>
    readonly List<string> asked = new List<string>();
    readonly Dictionary<string, byte[]> served = new Dictionary<string, byte[]>(); // by name, in place of the folder's file; null fails

    public LaunchTests()
    {
        // A new listener on every attempt, up to 300 attempts 200 ms apart, about a minute; once i
        // reaches 300 the filter lets the exception escape.
        for (int i = 0; ; i++)
        {
            server = new HttpListener();
            server.Prefixes.Add(Address + "/");
            try { server.Start(); break; }
            catch (HttpListenerException) when (i < 300) { Thread.Sleep(200); } // another test run holds the port
        }
        // A background thread serves one request at a time; once Close makes GetContext throw, the
        // catch ends the loop quietly, and being background it never keeps the process alive.
        new Thread(() => { try { while (true) Serve(server.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("ASSET_SERVER_URL", Address);
        // Each static field is set by reflection to a new instance of its own type, and is_init is
        // cleared so the next launch initialises afresh.
        foreach (string name in new[] { "m_server_data", "m_local_data", "m_loading_item" }) // the update's statics as at a fresh start
        {
            FieldInfo f = typeof(AssetUpdateManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
            f.SetValue(null, Activator.CreateInstance(f.FieldType));
        }
        AssetUpdateManager.is_init = false;
    }

    void Serve(HttpListenerContext c)
    {
        // Maps the URL path to a file under Root; only the file name is used as the key for asked
        // and served.
        string file = Path.Combine(Root, c.Request.Url.AbsolutePath.TrimStart('/'));
        lock (asked) asked.Add(Path.GetFileName(file));
        byte[] other = null;
        bool replaced;
        lock (served) replaced = served.TryGetValue(Path.GetFileName(file), out other);
        // A replacement entry wins over the folder: non-null bytes are sent, and null gives a 404.
        // For example, served["model"] = null fails the main json even though its file exists.
        if (replaced ? other != null : File.Exists(file)) c.Response.OutputStream.Write(other ?? File.ReadAllBytes(file));
        else c.Response.StatusCode = 404;
        c.Response.Close();
    }

    public void Dispose() // once the requests still under way have come: none for a second
    {
        // n starts at -1 so there is always at least one check; the loop ends once a whole second
        // passes with no new request.
        for (int n = -1; n != asked.Count; Thread.Sleep(1000)) n = asked.Count;
        server.Close();
    }

    static string FindRoot()
    {
        // Walks up from the test binaries' folder to the first ancestor that holds stubs/server.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); ; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "stubs", "server"))) return Path.Combine(d.FullName, "stubs", "server");
    }

    /// <summary>
    /// Leaves out "model", the main json at api/model, and every .json, leaving only assets.
    /// </summary>
    string[] AskedAssets() { lock (asked) return asked.Where(f => f != "model" && !f.EndsWith(".json")).ToArray(); }
    static ProjectManager Manager { get { return ProjectManager.instance; } }

    [Fact]
    public void ServerSceneIsDownloadedWithProgressThenLoadedFromItsSavedBundle()
    {
        HostRun run = new HostRun("Launcher");
        run.Run("send ProjectManager GoScene {\"sceneName\":\"Scene2\"}");
        var labels = new HashSet<string>();
        // The loop stops as soon as Scene2 is active, or after 150 frames; progress labels are
        // collected only while LoadingIOS shows.
        for (int i = 0; i < 150 && SceneManager.GetActiveScene().name != "Scene2"; i++)
        {
            run.Run("frames 1");
            if (SceneManager.GetActiveScene().name == "LoadingIOS") labels.Add(Host.Find("Loading/Progress").GetComponent<UILabel>().text);
        }
        // 215 of 485 bytes is 0.443, which the label shows as 44%.
        Assert.Contains("44%", labels); // the bundle (215 bytes) of 485 done
        Assert.Equal(new[] { "Scene2AndroidRes.unity3d", "Scene2_lua.zip" }, AskedAssets());
        // The saved bundle equals the server's file after UnCompressBytes, so it is stored
        // uncompressed.
        Assert.Equal(CFileUtil.UnCompressBytes(File.ReadAllBytes(Root + "/Scene2/Scene2AndroidRes.unity3d")), File.ReadAllBytes(run.DataPath + "/Scene2/Scene2AndroidRes.unity3d"));
        Assert.Contains("scene2.Refresh", File.ReadAllText(run.DataPath + "/uLua/Lua/Scene2_lua/scene2.lua"));
        Assert.Contains("\"Scene2\"", File.ReadAllText(run.DataPath + "/MainJson/MainAndroid.json"));
        Assert.Contains("Scene2_lua.zip", File.ReadAllText(run.DataPath + "/Scene2/Scene2Android.json"));

        // A second switch needs no download: no more asset requests, and only the one bundle is
        // loaded.
        string again = run.Run("send ProjectManager GoScene {\"sceneName\":\"Scene2\"}", "wait 1");
        Assert.Contains("不需要下载", again);
        Assert.Equal(2, AskedAssets().Length);
        Assert.Equal(new[] { "Scene2AndroidRes.unity3d" }, AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name));
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LocalSceneLoadsAtOnceAndTheBtnGoesToFindPolymorph()
    {
        HostRun run = new HostRun("Launcher");
        run.Run("send ProjectManager GoScene {\"sceneName\":\"Sandbox\"}", "wait 1.5");
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        Assert.Empty(AskedAssets());
        run.Run("click ProjectManager/btn", "wait 1.5");
        Assert.Equal(new[] { "Sandbox", "FindPolymorph" }, new[] { Manager.prevScene, Manager.currentScene });
        Assert.Equal("FindPolymorph", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GoGameSceneLoadsTheBgBeforeTheGameActivates()
    {
        HostRun run = new HostRun("Launcher");
        run.Run("frames 2");
        // GoGameScene is called directly; ten frames later Sandbox is active with GameBg loaded
        // beside it and both scenes' objects active.
        Manager.GoGameScene("Sandbox", "GameBg");
        run.Run("frames 10");
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        Assert.True(SceneManager.GetSceneByName("GameBg").isLoaded);
        Assert.True(Host.Find("Coin").activeInHierarchy && Host.Find("GameBg/Background").activeInHierarchy);
    }

    [Fact]
    public void TestScriptFetchesItsSceneFromItsOwnScene()
    {
        HostRun run = new HostRun("TestScene");
        // TestScene's own script downloads Scene2 and switches to it within 3 s.
        Assert.Contains("[log] download", run.Run("wait 3"));
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(run.DataPath + "/Scene2/Scene2AndroidRes.unity3d"));
    }

    // an earlier download left these local files: the main json (its md5 the server's or not), the scene json
    [Theory]
    [InlineData(true, "", true, "")]                                                      // md5 equal
    [InlineData(false, "lua changed", true, "Scene2_lua.zip")]                             // an asset's md5 changed
    [InlineData(true, "", false, "Scene2AndroidRes.unity3d Scene2_lua.zip")]              // the bundle file missing
    [InlineData(false, "lua missing", true, "Scene2_lua.zip")]                             // an asset not in the local json
    public void OnlyWhatChangedOrIsMissingIsDownloaded(bool sameMd5, string local, bool bundle, string downloaded)
    {
        // The local files are built from the server's own jsons and then changed per row: md5 "0"
        // marks a changed main md5, scene[1] is the lua entry, and "old" is the text of a kept
        // bundle.
        HostRun run = new HostRun("Launcher");
        JSONNode main = JSON.Parse(File.ReadAllText(Root + "/api/model"));
        JSONArray scene = JSON.Parse(File.ReadAllText(Root + "/Scene2/Scene2.json")).AsArray;
        if (!sameMd5) main["body"][0]["md5"] = "0";
        if (local == "lua changed") scene[1]["md5"] = "0";
        if (local == "lua missing") scene.Remove(1);
        Directory.CreateDirectory(run.DataPath + "/MainJson");
        Directory.CreateDirectory(run.DataPath + "/Scene2");
        File.WriteAllText(run.DataPath + "/MainJson/MainAndroid.json", main.ToString());
        File.WriteAllText(run.DataPath + "/Scene2/Scene2Android.json", scene.ToString());
        if (bundle) File.WriteAllText(run.DataPath + "/Scene2/Scene2AndroidRes.unity3d", "old");

        run.Run("send ProjectManager GoScene {\"sceneName\":\"Scene2\"}", "wait 4");
        Assert.Equal(downloaded, string.Join(" ", AskedAssets()));
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
        // A bundle that was not fetched again still reads "old"; a missing one is downloaded.
        Assert.Equal(bundle, File.ReadAllText(run.DataPath + "/Scene2/Scene2AndroidRes.unity3d") == "old");
    }

    [Fact]
    public void FailedDownloadShowsTheTipAndStartsAgain()
    {
        HostRun run = new HostRun("Launcher");
        run.Run("send ProjectManager GoScene {\"sceneName\":\"Scene3\"}", "wait 3");
        // Scene3's bundle is not in the folder, so every request gets a 404; the update retries at
        // least three times in 3 s and never adds Scene3 to the local main json.
        Assert.True(AskedAssets().Count(f => f == "Scene3AndroidRes.unity3d") >= 3);
        Assert.Equal("LoadingIOS", SceneManager.GetActiveScene().name);
        Assert.True(Host.Find("Loading/Tip").activeSelf);
        Assert.Equal("下载失败，准备重新下载！", Host.Find("Loading/Tip/Label").GetComponent<UILabel>().text);
        Assert.DoesNotContain("Scene3", File.ReadAllText(run.DataPath + "/MainJson/MainAndroid.json"));
    }

    [Fact]
    public void AnAssetNotMatchingItsMd5IsRefusedAndFetchedAgainAfterTheBundle()
    {
        // An archive that fails its md5 is refused and not unpacked, and is asked for again; once
        // the map is cleared, the next retry succeeds.
        lock (served) served["Scene2_lua.zip"] = File.ReadAllBytes(Root + "/LuaDemo/LuaDemo_lua.zip"); // another scene's archive
        HostRun run = new HostRun("Launcher");
        run.Run("send ProjectManager GoScene {\"sceneName\":\"Scene2\"}", "wait 3");
        Assert.Equal("LoadingIOS", SceneManager.GetActiveScene().name);
        Assert.True(Host.Find("Loading/Tip").activeSelf);
        Assert.False(Directory.Exists(run.DataPath + "/uLua/Lua/Scene2_lua"));
        Assert.True(AskedAssets().Count(f => f == "Scene2_lua.zip") >= 2);
        lock (served) served.Clear();
        run.Run("wait 3");
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
        Assert.Contains("scene2.Refresh", File.ReadAllText(run.DataPath + "/uLua/Lua/Scene2_lua/scene2.lua"));
    }

    [Fact]
    public void FailedServerJsonsKeepTheServerDataAndTheSceneJsonIsAskedAgain()
    {
        HostRun run = new HostRun("Launcher");
        run.Run("wait 1");
        // After the first fetch, the main json and the scene json return 404; waiting past 60 s
        // lets the main json's refresh fail, while the saved server json keeps Scene2.
        lock (served) { served["model"] = null; served["Scene2.json"] = null; }
        run.Run("wait 61", "send ProjectManager GoScene {\"sceneName\":\"Scene2\"}", "wait 2"); // the main json's refresh at 60 s fails
        lock (asked) Assert.Equal(2, asked.Count(f => f == "model"));
        Assert.Contains("Scene2", File.ReadAllText(run.DataPath + "/MainJson/MainServerJsonAndroid.json"));
        Assert.Equal("LoadingIOS", SceneManager.GetActiveScene().name);
        Assert.True(Host.Find("Loading/Tip").activeSelf);
        lock (asked) Assert.True(asked.Count(f => f == "Scene2.json") >= 2);
        lock (served) served.Clear();
        run.Run("wait 2");
        Assert.Equal("Scene2", SceneManager.GetActiveScene().name);
    }
}
