/*
 * Lose panel that only runs the base Init on Awake, so BBUIManage can show it.
 */
using UnityEngine;

public class BBUILose : BBUIBase
{
    void Awake()
    {
        Init();
    }



}
