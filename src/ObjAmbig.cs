/// <summary>
/// 二义性对象类型
/// 
/// </summary>
public enum ObjAmbig
{
    /// <summary>
    /// 无
    /// </summary>
    None=0,
    /// <summary>
    /// unity模型
    /// </summary>
    U3dObj=1,
    /// <summary>
    /// 网络对象
    /// </summary>
    NetObj=2,
    /// <summary>
    /// 两者皆有
    /// </summary>
    All=3
}
