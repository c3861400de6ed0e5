using UnityEngine;

/// <summary>
/// 小车颜色的类
/// </summary>
public class ClassBrage
{
    /// <summary>
    /// Every field is a plain int; no range is checked in this class.
    /// </summary>
    public int FrameColor;              //车架颜色
    public int BodyColor;               //车身颜色
    public int Accessories;             //车身配件 车上五件
    public int AccessoriesColor;        //车身配件的颜色
    public int Wings;                   //机翼
    public int WingsColor;              //喷火器的颜色 不过现在只开放了两种
    public int Whell;                   //轮子
}
