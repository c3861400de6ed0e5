/// <summary>
/// 回调无参数
/// </summary>
public delegate void Callback();
/// <summary>
/// 回调带返回值
/// </summary>
/// <typeparam name="K"></typeparam>
/// <returns></returns>
public delegate K Callback2<K>();
/// <summary>
/// 回调带返回值
/// </summary>
/// <typeparam name="K"></typeparam>
/// <typeparam name="T"></typeparam>
/// <param name="arg1"></param>
/// <returns></returns>
public delegate K Callback2<K,T>(T arg1);
/// <summary>
/// 回调带一个参数
/// </summary>
/// <param name="arg1"></param>
/// <typeparam name="T"></typeparam>
public delegate void Callback<T>(T arg1);
/// <summary>
/// 回调带两个参数
/// </summary>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
public delegate void Callback<T, U>(T arg1, U arg2);
/// <summary>
/// 回调带三个参数
/// </summary>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
/// <typeparam name="V"></typeparam>
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Holds no logic and only carries one process-wide value.
/// </summary>
public static class TestProtol
{
    /// <summary>
    /// Static, so every caller shares this single buffer, and each assignment replaces it for all
    /// of them.
    /// </summary>
    public static LuaStringBuffer data;
}
