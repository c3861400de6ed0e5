using UnityEngine;

/// <summary>
/// Animator动画事件功能类
/// 动画事件调用方式与SendMessage类似
/// 区别为只能调用LuaAnimator类的方法
/// 传参方式：
/// 用'/'为分割符将参数依次赋值给stringParameter，
/// 第一个参数代表调用lua模块名称，因为
/// 不相同应用此功能的模块维护在不同的lua文件，
/// 第二个参数代表调用lua模块文件中的函数名称，
/// 剩余参数列表分别赋值给stringParameter[i]，
/// 个数自行决定，目前支持3个参数。
/// 示例：luaanimClipEvent/AnimatorCallBack/aa/bb/cc，
/// aa，bb，cc即STRING1~3，可为空字符串。
/// 代码调用示例DoAnimation(UnityEngine.AnimationEvent e)。
/// </summary>
public class LuaAnimator : MonoBehaviour
{
    private string moduleName = string.Empty;               //模块名称
    private string funcName = string.Empty;                 //函数名称
    private object[] objs = new object[4];                  //参数

    /// <summary>
    /// 动画事件触发方法
    /// </summary>
    /// <param name="e"></param>
    public void DoAnimation(AnimationEvent e)
    {
        // Expects "module/function/arg…". With fewer than two segments it only logs an error, and
        // the previous module name stays in place.
        if (Init(e.stringParameter))
        {
            CallMethod(funcName, objs);
        }
        else
        {
            Debug.LogError("调用lua动画事件错误");
        }
    }
    public object[] CallMethod(string func, params object[] args)       //类似于LuaMgr的call function
    {
        // The same four-slot array is passed on every call; Init empties it first, so slots not
        // filled this time are nil.
        return LuaUtil.CallMethod(moduleName, func, args);             //直接传参  不用组装成一个个gameObject                                              
    }

    private bool Init(string str)
    {
        bool isOk = false;
        // For example, "lobster/Play/x" sets the module to "lobster", the function to "Play", and
        // objs[0] to "x".
        string[] strs = str.Split('/');
        if (strs.Length > 1)
        {
            moduleName = strs[0];
            funcName = strs[1];
            isOk = true;
        }
        System.Array.Clear(objs, 0, objs.Length);               //清掉上次事件的参数
        if (strs.Length > 2)
        {
            // objs has four slots, so more than four extra segments throw
            // IndexOutOfRangeException.
            for (int i = 2; i < strs.Length; i++)
            {
                objs[i - 2] = strs[i];
            }
        }
        return isOk;
    }

}
