/*
 * Builds the data and streaming-asset paths and calls Lua functions through Dto.LuaMgr. Before
 * each call it adds the active scene's Lua folder to the search path. It remembers only the last
 * folder it added, so the folder is added again only after the scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// lua工具: 数据目录, 游戏包资源目录, 调用lua模块中的函数
/// </summary>
public static class LuaUtil
{
    /// <summary>
    /// 数据目录, lua脚本在其中的Lua/下(Dto.LuaMgr从那里加载)
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/uLua/"; }
    }

    /// <summary>
    /// 游戏包资源目录
    /// </summary>
    public static string AppContentPath()
    {
        return Application.streamingAssetsPath + "/";
    }

    static string sceneLuaDir; //已加入搜索路径的场景lua目录

    /// <summary>
    /// 调用lua模块module中的函数func, 返回lua的返回值.
    /// 当前场景下载的lua解压在uLua/Lua/场景名_lua/中, 它排在搜索路径最前.
    /// </summary>
    public static object[] CallMethod(string module, string func, params object[] args)
    {
        LuaScriptMgr luaMgr = Dto.LuaMgr;
        string dir = DataPath + "Lua/" + SceneManager.GetActiveScene().name + "_lua"; //与AssetUpdateManager解压lua的目录相同
        // Example: going from scene A to scene B and back to A calls AddSearchPath for A's folder
        // a second time, because only B was remembered.
        if (dir != sceneLuaDir)
        {
            luaMgr.AddSearchPath(dir);
            sceneLuaDir = dir;
        }
        // The Lua function is named module.func; for example, module "ui" with func "open" calls
        // ui.open.
        return luaMgr.CallLuaFunction(module + "." + func, args);
    }
}
