/*
 * Keeps a static table that maps a string key to its listeners in the order they were added; a
 * handler added twice is called twice. A broadcast calls each listener whose type matches the
 * broadcast's argument and answer types and skips the others. Each answering listener overwrites
 * the answer, so the last one wins. Listeners that answer object are also accepted, but their
 * answer is kept only when it is an R.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// C#事件中心: 按key注册监听, 广播时按注册顺序调用;
/// 带返回值的监听(Callback2)给出应答, 广播返回最后一个应答.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// No listener is ever removed one at a time; only Cleanup empties the table, and it drops
    /// every key.
    /// </summary>
    static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string key, Callback handler) { Add(key, handler); }
    public static void AddListener<T>(string key, Callback<T> handler) { Add(key, handler); }
    public static void AddListener<R>(string key, Callback2<R> handler) { Add(key, handler); }
    public static void AddListener<R, T>(string key, Callback2<R, T> handler) { Add(key, handler); }

    static void Add(string key, Delegate handler)
    {
        List<Delegate> list;
        if (!eventTable.TryGetValue(key, out list))
        {
            list = new List<Delegate>();
            eventTable.Add(key, list);
        }
        list.Add(handler);
    }

    /// <summary>
    /// 调用key的无参监听, 返回应答; 没有应答时为default(R)
    /// </summary>
    public static R Broadcast<R>(string key)
    {
        R answer = default(R);
        foreach (Delegate d in Listeners(key))
        {
            // Listeners of any other signature under the same key are skipped without notice, for
            // example a Callback<int> during the no-argument broadcast.
            if (d is Callback) ((Callback)d)();
            else if (d is Callback2<R>) answer = ((Callback2<R>)d)();
            else if (d is Callback2<object>) Take(((Callback2<object>)d)(), ref answer);
        }
        return answer;
    }

    /// <summary>
    /// 调用key的单参监听, 返回应答; 没有应答时为default(R)
    /// </summary>
    public static R Broadcast<R, T>(string key, T arg)
    {
        R answer = default(R);
        foreach (Delegate d in Listeners(key))
        {
            if (d is Callback<T>) ((Callback<T>)d)(arg);
            else if (d is Callback2<R, T>) answer = ((Callback2<R, T>)d)(arg);
            else if (d is Callback2<object, T>) Take(((Callback2<object, T>)d)(arg), ref answer);
        }
        return answer;
    }

    //监听注册为返回object时, 应答是R才采用
    static void Take<R>(object value, ref R answer)
    {
        if (value is R) answer = (R)value;
    }

    //复制一份, 监听在广播中增删也不影响本次广播
    static Delegate[] Listeners(string key)
    {
        List<Delegate> list;
        return eventTable.TryGetValue(key, out list) ? list.ToArray() : new Delegate[0];
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
