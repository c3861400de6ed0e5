using UnityEngine;
/// <summary>
/// 可以定义在.lua中
/// </summary>
[System.Serializable]
public class ParamItem
{
    public string name;
    public Object value;
}
