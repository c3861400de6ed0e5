using UnityEngine;
using System;

/// <summary>
/// 唯一标识符生成器.
/// </summary>
public class IdentityUtil {

    static string lastId = string.Empty;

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
        lock (lastId) {
            var id = lastId;
            while (id == lastId) {
                //每次调用newid都保证新id不与上次的id重复
                byte[] buffer = Guid.NewGuid().ToByteArray();
                int num = BitConverter.ToInt32(buffer, 0);
                id = num.ToString();
            }
            lastId = id;
        }
        
        // int.MinValue has no positive form, so Math.Abs would throw OverflowException for it.
        int j = int.Parse(lastId);
        if (j < 0) {
            j = Math.Abs(j);
        }
        return j;
    }
}
