using UnityEngine;
/// <summary>
/// Values start at 0, so an unset field defaults to mouseControl.
/// </summary>
public enum ControlType
{
    mouseControl,//PC端通过鼠标操作
    touchControl,//移动端通过手指操作
}
