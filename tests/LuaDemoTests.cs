/*
 * Runs Lua through the LuaDemo scene and exercises MsgManager's listener bus with real Lua
 * functions and C# callbacks. The tests read a Lua handler's three return values as handled, cut
 * and a return value. A broadcast calls listeners in order until one reports handled, and a
 * listener under "name:DEFAULT" runs only when none did. Each bus test defines the global handlers
 * in Handlers on a new LuaDemo run, then registers them through Fn. Output is read back from
 * run.Run as "[log]" and "[error]" lines.
 */
using System.Collections;
using System.IO;
using LuaInterface;
using Xunit;

/// Lua from scenes (the LuaDemo scene over a module placed where the asset update unzips it), and the
/// message bus MsgManager/Messenger driven with real Lua functions and tables.
public class LuaDemoTests
{
    /// <summary>
    /// A and B read p.who only when a table was passed, so a broadcast without parameters prints
    /// nil instead of raising a Lua error.
    /// </summary>
    const string Handlers =
        "function A(p) print('A', p and p.who) return false end " +
        "function B(p) print('B', p and p.who) return true, false, 'b' end " +
        "function C(p) print('C') return true end " +
        "function Cutter(p) print('Cutter') return true, true, 'cut' end " +
        "function Dflt(p) print('DEFAULT') return true end";

    /// <summary>
    /// Evaluates "return " plus the code and takes the first result, so both a global name such as
    /// "A" and a function literal work.
    /// </summary>
    static LuaFunction Fn(string code) { return (LuaFunction)Dto.LuaMgr.DoString("return " + code)[0]; }

    static HostRun Bus()
    {
        HostRun run = new HostRun("LuaDemo");
        // UnInit is called before the handlers are defined, so each bus test starts with
        // MsgManager uninitialised.
        MsgManager.UnInit();
        Dto.LuaMgr.DoString(Handlers);
        return run;
    }

    [Fact]
    public void RefreshButtonAndAnimationEventsCallTheSceneModule()
    {
        HostRun run = new HostRun("LuaDemo");
        string dir = Path.Combine(run.DataPath, "uLua", "Lua", "LuaDemo_lua");
        Directory.CreateDirectory(dir);
        // The module keeps a counter n, which only reaches 2 if the module is loaded once and kept
        // between calls.
        File.WriteAllText(Path.Combine(dir, "luademo.lua"), "local M = { n = 0 } " +
            "function M.Refresh() M.n = M.n + 1 print('refresh #' .. M.n) end " +
            "function M.AnimatorCallBack(a, b, c) print('event', a, b, c) end return M");
        // The DoAnimation argument is split on '/' into module, function, then arguments. So aa/bb
        // gives a='aa', b='bb' and c=nil, while a bare module name names no function and logs an
        // error.
        string text = run.Run("frames 1", "click UI/RefreshBtn", "click UI/RefreshBtn",
            "anim Mascot DoAnimation luademo/AnimatorCallBack/aa/bb", "anim Mascot DoAnimation luademo/AnimatorCallBack/cc",
            "anim Mascot DoAnimation luademo");
        Assert.Contains("[log] refresh #1", text);
        Assert.Contains("[log] refresh #2", text);
        Assert.Contains("[log] event\taa\tbb\tnil", text);
        Assert.Contains("[log] event\tcc\tnil\tnil", text);
        Assert.Contains("[error] 调用lua动画事件错误", text);
    }

    [Fact]
    public void LuaTableReachesHandlersAndCSharpListenerAnswers()
    {
        HostRun run = Bus();
        MsgManager.AddListener("Open", Fn("A"));
        Hashtable seen = null;
        MsgManager.AddListenerWithReturn("Open", (Callback2<object, Hashtable>)(p =>
        {
            seen = p;
            LuaReturn r = new LuaReturn(true, false);
            r.m_ret = "opened " + p["door"];
            return r;
        }));
        // The '#null#' value arrives in the Hashtable as a key holding null. A returns false, so
        // the C# listener supplies the answer.
        LuaReturn ret = MsgManager.LuaBroadcast("Open", Dto.LuaMgr.DoString("return { who = 'lua', door = 'front', key = '#null#' }")[0]);
        Assert.Equal("opened front", ret.m_ret);
        Assert.True(seen.ContainsKey("key"));
        Assert.Null(seen["key"]);
        Assert.Contains("[log] A\tlua", run.Run());
    }

    [Fact]
    public void HandlersRunInOrderUntilOneHandles()
    {
        HostRun run = Bus();
        foreach (string f in new[] { "A", "B", "C" }) MsgManager.AddListener("Ping", Fn(f));
        Hashtable who = new Hashtable { { "who", "me" } };
        // A returns false, so B runs; B reports handled, so C never prints. Broadcast still
        // returns false: its result follows the cut flag, which B leaves false.
        Assert.False(MsgManager.Broadcast("Ping", who));
        Assert.Equal("[log] A\tme\n[log] B\tme\n", run.Run().Replace("\r", ""));
    }

    [Fact]
    public void NilReturnsCountAsFalseAndLaterHandlersStillRun()
    {
        HostRun run = Bus();
        // "false, nil" counts as neither handled nor cut, so B still runs. In Stop, "nil, true"
        // makes Broadcast return true through the cut flag alone.
        MsgManager.AddListener("Ping", Fn("function() return false, nil end"));
        MsgManager.AddListener("Ping", Fn("B"));
        MsgManager.AddListener("Stop", Fn("function() return nil, true end"));
        Assert.False(MsgManager.Broadcast("Ping"));
        Assert.Contains("[log] B", run.Run());
        Assert.True(MsgManager.Broadcast("Stop"));
    }

    [Fact]
    public void CutIsReturnedAndKeepsCSharpListenersOut()
    {
        Bus();
        MsgManager.AddListener("Stop", Fn("Cutter"));
        bool called = false;
        MsgManager.AddListenerWithReturn("Stop", (Callback2<object>)(() => { called = true; return new LuaReturn(true, false); }));
        Assert.True(MsgManager.Broadcast("Stop"));
        // Cutter handles and cuts, so the C# listener never runs, and the return carries the cut
        // flag and the 'cut' value.
        LuaReturn ret = MsgManager.BroadcastWithReturn("Stop");
        Assert.True(ret.m_is_cut);
        Assert.Equal("cut", ret.m_ret);
        Assert.False(called);
    }

    [Fact]
    public void DefaultRunsOnlyWhenNoHandlerHandled()
    {
        HostRun run = Bus();
        MsgManager.AddListener("Open", Fn("A"));
        // Open's only handler, A, returns false, so its default runs; B handles Close, so Close's
        // default is skipped.
        MsgManager.AddListener("Open:DEFAULT", Fn("Dflt"));
        MsgManager.AddListener("Close", Fn("B"));
        MsgManager.AddListener("Close:DEFAULT", Fn("Dflt"));
        MsgManager.BroadcastWithReturn("Open");
        Assert.Contains("DEFAULT", run.Run());
        MsgManager.BroadcastWithReturn("Close");
        Assert.DoesNotContain("DEFAULT", run.Run());
    }

    [Fact]
    public void RemoveFindsTheSameLuaFunctionAndReportsMisses()
    {
        HostRun run = Bus();
        MsgManager.AddListener("Ping", Fn("A"));
        MsgManager.AddListener("Ping", Fn("B"));
        // Each Fn call yields a separately obtained LuaFunction for A, yet removal still finds the
        // registered one.
        MsgManager.LuaRemoveListener("Ping", Fn("A"));
        MsgManager.Broadcast("Ping");
        string text = run.Run();
        Assert.DoesNotContain("[log] A", text);
        Assert.Contains("[log] B", text);
        // Removing A again, or removing from a key never registered, logs two distinct messages
        // and does not throw.
        MsgManager.LuaRemoveListener("Ping", Fn("A"));
        MsgManager.LuaRemoveListener("Nope", Fn("A"));
        text = run.Run();
        Assert.Contains("RemoveListener LuaFunction not exist: Ping", text);
        Assert.Contains("RemoveListener key not exist: Nope", text);
    }

    [Fact]
    public void CheckParamWantsNameColonTypeOfTheValue()
    {
        HostRun run = Bus();
        // Keys have the form "name:Type", where Type is the value's full type name. 3.0 is a
        // double, so System.Double passes and System.Int32 fails.
        Assert.True(MsgManager.CheckParam(new Hashtable { { "id:System.Double", 3.0 } }));
        Assert.False(MsgManager.CheckParam(new Hashtable { { "id", 3.0 } }));
        Assert.Contains("param name err", run.Run());
        Assert.False(MsgManager.CheckParam(new Hashtable { { "id:System.Int32", 3.0 } }));
        Assert.Contains("param value err", run.Run());
    }

    [Fact]
    public void DisabledMessengerHelperDropsCSharpListeners()
    {
        HostRun run = Bus();
        MsgManager.AddListenerWithReturn("Ask", (Callback2<object>)(() => { LuaReturn r = new LuaReturn(true, false); r.m_ret = 1; return r; }));
        Assert.Equal(1, MsgManager.BroadcastWithReturn("Ask").m_ret);
        // With the MessengerHelper object inactive, the C# listener's answer no longer comes back,
        // and m_ret is null.
        Host.Find("MessengerHelper").SetActive(false);
        Assert.Null(MsgManager.BroadcastWithReturn("Ask").m_ret);
    }
}
