using UnityEngine;
using System;

/// <summary>
/// 唯一标识符生成器.
/// </summary>
public class IdentityUtil {

    static string lastId = string.Empty;
    static readonly object idLock = new object();

    /// <summary>
    /// 生成一个唯一的64位的唯一标识符.
    /// </summary>
    public static Int64 GetNewId64() {
        byte[] buffer = Guid.NewGuid().ToByteArray();
        return BitConverter.ToInt64(buffer, 0);
    }

    /// <summary>
    /// 生成一个唯一的32位的唯一标识符
    /// </summary>
    public static int GetNewId32() {
        // Loops until the new id differs from the last one, so back-to-back calls never return the
        // same value.
        string id;
        lock (idLock) {
            id = lastId;
            while (id == lastId) {
                //每次调用newid都保证新id不与上次的id重复
                byte[] buffer = Guid.NewGuid().ToByteArray();
                id = BitConverter.ToInt32(buffer, 0).ToString();
            }
            lastId = id;
        }
        
        // int.MinValue has no positive form (Math.Abs would throw for it), so it becomes int.MaxValue.
        int result = int.Parse(id);
        if (result < 0) {
            result = result == int.MinValue ? int.MaxValue : Math.Abs(result);
        }
        return result;
    }
}
