/*
 * Routes named events between Lua and C#. Lua functions are stored per key in m_handle_func.
 * BaseHandle calls them in order until one reports handled, and CallHandleFunc turns each
 * function's return values into a LuaReturn. Broadcast and BroadcastWithReturn run those handlers
 * and then broadcast again to any keys chained in m_handle_action. BroadcastWithReturn also falls
 * back to a ":DEFAULT" key and finally to the C# Messenger. LuaBroadcast converts a Lua table into
 * a Hashtable before calling BroadcastWithReturn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Junfine.Debuger;
using System;
using LuaInterface;


/// <summary>
/// Result of a handler call: whether the event was handled, whether further processing is cut, and
/// an optional value the handler returned.
/// </summary>
public struct LuaReturn
{
    public bool m_is_handled;
    public bool m_is_cut;
    public object m_ret;

    public LuaReturn(bool handle, bool cut)
    {
        m_is_handled = handle;
        m_is_cut = cut;
        m_ret = null;
    }
}

public class MsgManager
{
    /// <summary>
    /// Lua handlers for each event key, called in registration order.
    /// </summary>
    static Dictionary<string, List<LuaFunction>> m_handle_func = new Dictionary<string, List<LuaFunction>>();
    /// <summary>
    /// For each key, the keys that are broadcast again with the same parameters after that key's
    /// own handlers run.
    /// </summary>
    static Dictionary<string, List<string>> m_handle_action = new Dictionary<string, List<string>>();
    static Dictionary<string, bool> m_force_get_controller = new Dictionary<string, bool>();

    /*****************事件管理基础接口**********************/
    public static void Init()
    {

    }
    public static void UnInit()
    {
        m_handle_func.Clear();
        m_handle_action.Clear();
        Messenger.Cleanup();
    }

    /*****************c#向lua添加、移除、广播事件接口**********************/
    public static void AddListener(string key, object handle_func)
    {
        // Empty keys are dropped silently, while a null function is logged.
        if (string.IsNullOrEmpty(key)) return;
        if (handle_func == null)
        {
            Debuger.LogError("## Register LuaFunction null. ## key = " + key);
            return;
        }

        // The exact runtime type is compared, so only a LuaFunction itself passes, not a derived
        // type.
        if (handle_func.GetType() != typeof(LuaFunction))
        {
            Debuger.LogError("[Register LuaFunction type error.] key = " + key + "  type = " + handle_func.GetType());
            return;
        }

        LuaFunction func = (LuaFunction)handle_func;
        // Registering the same function twice stores it twice, so it may be called twice per
        // broadcast unless the first copy reports handled.
        if (m_handle_func.ContainsKey(key))
        {
            m_handle_func[key].Add(func);
        }
        else
        {
            List<LuaFunction> new_list = new List<LuaFunction>();
            new_list.Add(func);
            m_handle_func.Add(key, new_list);
        }
    }

    /*****************c#向lua添加、移除、广播事件接口**********************/
    public static void AddListener(string key, Callback handler)
    {
        // C# handlers go only to the Messenger, so BroadcastWithReturn's last step reaches them
        // and Broadcast does not.
        Messenger.AddListener(key, handler);
    }

    public static void AddListener(string key, Callback<Hashtable> handler)
    {
        Messenger.AddListener<Hashtable>(key, handler);
    }

    public static void AddListenerWithReturn(string key, Callback2<object> handler)
    {
        Messenger.AddListener<object>(key, handler);
    }

    public static void AddListenerWithReturn(string key, Callback2<object, Hashtable> handler)
    {
        Messenger.AddListener<object, Hashtable>(key, handler);
    }

    // remove事件
    public static void LuaRemoveListener(string key, object handle_func)
    {
        if (string.IsNullOrEmpty(key) || handle_func == null)
        {
            Debuger.LogError("RemoveListener param error. ");
            return;
        }
        if (m_handle_func.ContainsKey(key))
        {
            List<LuaFunction> list = m_handle_func[key];
            // List.Remove takes out only the first occurrence, so a function registered twice must
            // be removed twice.
            if (list.Contains((LuaFunction)handle_func))
            {
                list.Remove((LuaFunction)handle_func);
            }
            else
            {
                Debuger.LogError("RemoveListener LuaFunction not exist: " + key);
            }
        }
        else
        {
            Debuger.LogError("RemoveListener key not exist: " + key);
        }
    }


    //广播消息
    public static bool Broadcast(string key, Hashtable param = null)
    {
        // Broadcast returns only the cut flag of this key's own Lua handlers. Chained keys run
        // whatever that flag is, their results are ignored, and no Messenger listeners are called.
        LuaReturn retLua = new LuaReturn(false, false);
        #region 处理lua注册的事件
        // The Hashtable reaches Lua as a single argument; with no param, the functions are called
        // with no arguments.
        object[] tempParam = null;
        if (param != null)
        {
            tempParam = new object[1];
            tempParam[0] = param;
        }
        retLua = BaseHandle(key, tempParam);
        // 响应的事件广播
        if (m_handle_action.ContainsKey(key))
        {
            // Each chained key recurses into Broadcast, so a chain must not lead back to a key
            // that is already being broadcast.
            for (int i = 0; i < m_handle_action[key].Count; ++i)
            {
                Broadcast(m_handle_action[key][i], param);
            }
        }
        #endregion
        return retLua.m_is_cut;
    }

    public static LuaReturn BroadcastWithReturn(string key, Hashtable param = null)
    {
        LuaReturn retLua = new LuaReturn(false, false);
        #region 处理lua注册的事件
        object[] tempParam = null;
        if (param != null)
        {
            tempParam = new object[1];
            tempParam[0] = param;
        }

        retLua = BaseHandle(key, tempParam);
        // If no handler under the key reports handled, the handlers under "key:DEFAULT" are tried,
        // e.g. "Open" falls back to "Open:DEFAULT".
        if (!retLua.m_is_handled)
        {
            // 处理默认情况
            string defaultKey = key + ":DEFAULT";
            retLua = BaseHandle(defaultKey, tempParam);
        }

        // 响应的事件广播
        if (!retLua.m_is_cut && m_handle_action.ContainsKey(key))
        {
            for (int i = 0; i < m_handle_action[key].Count; ++i)
            {
                retLua = BroadcastWithReturn(m_handle_action[key][i], param);
            }
        }
        #endregion

        #region 处理C#注册的事件
        // 处理未被停止响应的
        if (!retLua.m_is_cut)
        {
            // The Messenger's result replaces the Lua result entirely; a non-null Hashtable
            // selects the two-type overload.
            if (param == null)
                retLua = Messenger.Broadcast<LuaReturn>(key);
            else
                retLua = Messenger.Broadcast<LuaReturn, Hashtable>(key, param);
        }
        #endregion
        return retLua;
    }

    // lua的广播事件
    public static LuaReturn LuaBroadcast(string key, object param)
    {
        // param must be a LuaTable or null, because the cast happens before the null check.
        LuaTable table = (LuaTable)param;
        Hashtable hashtableParam = null;
        if (param != null)
        {
            hashtableParam = new Hashtable();
            foreach (DictionaryEntry kv in table)
            {
                // The string "#null#" stands in for nil, since a Lua table cannot hold a nil
                // value; every entry is also written to the error log.
                if (kv.Value.GetType() == typeof(string))
                {
                    if (kv.Value.ToString() == "#null#")
                    {
                        hashtableParam.Add(kv.Key, null);
                        Debuger.LogError(kv.Key + ": null");
                    }
                    else
                    {
                        hashtableParam.Add(kv.Key, kv.Value);
                        Debuger.LogError(kv.Key + ": " + kv.Value);
                    }
                }
                else
                {
                    hashtableParam.Add(kv.Key, kv.Value);
                    Debuger.LogError(kv.Key + ": " + kv.Value);
                }
            }
        }

        return BroadcastWithReturn(key, hashtableParam);
    }

    /// <summary>
    /// Each key must read "name:Type", where Type is the value's full .NET type name, e.g.
    /// "count:System.Int32" for an int. The check stops at the first mismatch, and an empty table
    /// passes.
    /// </summary>
    public static bool CheckParam(Hashtable table)
    {
        foreach (DictionaryEntry kv in table)
        {
            string[] conf = ((string)kv.Key).Split(':');
            if (conf.Length < 2)
            {
                Debuger.LogError("[CheckParam]: param name err.");
                return false;
            }
            if (conf[1] != kv.Value.GetType().ToString())
            {
                Debuger.LogError("[CheckParam]: param value err.");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Stops at the first handler that returns handled as true. Only that handler's result, or the
    /// last one called, is returned, so a cut flag from an earlier unhandled handler is lost.
    /// </summary>
    static LuaReturn BaseHandle(string key, object[] param)
    {
        LuaReturn cLuaReturn = new LuaReturn(false, false);
        if (!m_handle_func.ContainsKey(key)) return cLuaReturn;

        List<LuaFunction> list = m_handle_func[key];
        for (int i = 0; i < list.Count; i++)
        {
            cLuaReturn = CallHandleFunc(list[i], param);
            if (cLuaReturn.m_is_handled)
                break;
        }
        return cLuaReturn;
    }

    static LuaReturn CallHandleFunc(LuaFunction func, object[] param)
    {
        LuaReturn cLuaReturn = new LuaReturn(false, false);
        object[] list;
        if (param == null)
            list = func.Call();
        else
            list = func.Call(param);
        // A null return list leaves handled and cut both false, so BaseHandle moves on to the next
        // function.
        if (list != null)
        {
            // Returns are read by position: first boolean is handled, second is cut, third becomes
            // m_ret. A nil or non-boolean in the first two counts as false.
            if (list[0] != null && list[0].GetType() == typeof(Boolean))
            {
                cLuaReturn.m_is_handled = (Boolean)list[0];
            }

            if (list.Length > 1 && list[1] != null && list[1].GetType() == typeof(Boolean))
            {
                cLuaReturn.m_is_cut = (Boolean)list[1];
            }
            if (list.Length > 2)
            {
                cLuaReturn.m_ret = list[2];
            }
            return cLuaReturn;
        }
        else
        {
            return cLuaReturn;
        }
    }
}
