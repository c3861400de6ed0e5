using UnityEngine;
using Assets.scripts.UI.Find;
/// <summary>
/// 调用lua内部函数
/// 更多细节参考LuaAnimator类
/// </summary>
public class LuaRefresh :AbstractScan
{
    /// <summary>
    /// Set in the Inspector. Refresh always calls the function named "Refresh" in this module, with
    /// no arguments.
    /// </summary>
    public string moduleName = string.Empty;                       //模块名称
    private string funcName = "Refresh";                        //函数名称

    public override void Refresh()      //类似于LuaMgr的call function
    {
        LuaUtil.CallMethod(moduleName, funcName, null);             //直接传参  不用组装成一个个gameObject                                          
    }
}
