// Stand-in for uLua's LuaScriptMgr: one Lua state (NLua's real Lua 5.4) that runs the scripts'
// files, written from the calls in src/. Lua's print goes to UnityEngine.Debug.Log.
using System.IO;
using System.Reflection;
using System.Text;
using LuaInterface;
using UnityEngine;

public class LuaScriptMgr
{
    readonly NLua.Lua lua;
    readonly string root;

    // Files are looked up through Lua's package.path, which starts as
    // <persistentDataPath>/uLua/Lua/?.lua and <persistentDataPath>/uLua/Lua/?/?.lua.
    public LuaScriptMgr()
    {
        lua = new NLua.Lua();
        lua.State.Encoding = Encoding.UTF8;
        lua.RegisterFunction("__unity_log", typeof(LuaScriptMgr).GetMethod("Log", BindingFlags.NonPublic | BindingFlags.Static));
        lua.DoString("print = function(...) local t = {} for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end __unity_log(table.concat(t, '\\t')) end");
        root = Path.Combine(Application.persistentDataPath, "uLua", "Lua");
        lua["package.path"] = "";
        AddSearchPath(root);
    }

    static void Log(string text)
    {
        Debug.Log(text);
    }

    // The folder that holds the scripts: <persistentDataPath>/uLua/Lua.
    public string LuaPath { get { return root; } }

    // Adds DIR/?.lua and DIR/?/?.lua to the search path, ahead of the folders already there.
    public void AddSearchPath(string dir)
    {
        string d = Path.GetFullPath(dir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        string old = (string)lua["package.path"];
        lua["package.path"] = d + "?.lua;" + d + "?" + Path.DirectorySeparatorChar + "?.lua" + (string.IsNullOrEmpty(old) ? "" : ";" + old);
    }

    // The file for a module name ("Main", "Main.lua", "game.player"), or a path; null if none.
    public string FindFile(string name)
    {
        if (File.Exists(name)) return Path.GetFullPath(name);
        if (name.EndsWith(".lua")) name = name.Substring(0, name.Length - 4);
        object[] found = lua.GetFunction("package.searchpath").Call(name, lua["package.path"]);
        return found.Length > 0 ? found[0] as string : null;
    }

    // Runs the entry script Main.lua, then its global function Main if it has one.
    public void Start()
    {
        if (FindFile("Main") == null)
        {
            Debug.Log("LuaScriptMgr: no Main.lua in " + lua["package.path"]);
            return;
        }
        DoFile("Main");
        if (Resolve("Main") is NLua.LuaFunction) CallLuaFunction("Main");
    }

    // Results of a chunk, as LuaFunction.Call gives them. A Lua error throws LuaScriptException.
    public object[] DoString(string chunk)
    {
        return LuaValues.Results(lua.DoString(chunk), lua);
    }

    // A missing file is logged as an error and gives null.
    public object[] DoFile(string name)
    {
        string path = FindFile(name);
        if (path == null)
        {
            Debug.LogError("LuaScriptMgr: lua file not found: " + name);
            return null;
        }
        return LuaValues.Results(lua.DoFile(path), lua);
    }

    // Lua's require: loads the module once and returns what it returned.
    public object Require(string name)
    {
        object[] r = LuaValues.Results(lua.GetFunction("require").Call(name), lua);
        return r == null ? null : r[0];
    }

    // The value at a global path such as "lobster.Refresh", or null when a step is missing (NLua's own
    // path lookup stops the process on a missing step).
    object Resolve(string path)
    {
        string[] parts = path.Split('.');
        object value = lua[parts[0]];
        for (int i = 1; i < parts.Length && value != null; i++)
        {
            NLua.LuaTable t = value as NLua.LuaTable;
            value = t == null ? null : t[parts[i]];
        }
        return value;
    }

    // A function by its global path, e.g. "lobster.Refresh". When the path does not resolve, the
    // module ("lobster") is required from the search path first and, if it set no global, the table
    // it returned becomes the global of that name (for an undotted module name).
    public LuaFunction GetLuaFunction(string name)
    {
        NLua.LuaFunction f = Resolve(name) as NLua.LuaFunction;
        int dot = name.LastIndexOf('.');
        if (f == null && dot > 0)
        {
            string module = name.Substring(0, dot);
            if (Resolve(module) == null && FindFile(module) != null)
            {
                object loaded = lua.GetFunction("require").Call(module)[0];
                if (module.IndexOf('.') < 0 && Resolve(module) == null && loaded is NLua.LuaTable) lua[module] = loaded;
                f = Resolve(name) as NLua.LuaFunction;
            }
        }
        return f == null ? null : new LuaFunction(f, lua);
    }

    // Calls a function by its global path; a missing function is logged as an error and gives null.
    public object[] CallLuaFunction(string name, params object[] args)
    {
        LuaFunction f = GetLuaFunction(name);
        if (f == null)
        {
            Debug.LogError("LuaScriptMgr: lua function not found: " + name);
            return null;
        }
        return f.Call(args);
    }
}
