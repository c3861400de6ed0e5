/*
 * Numbers its four members from 1 to 4, so default value 0 matches no named member.
 */
using UnityEngine;
using LuaInterface;

public enum LuaEnumType
{
    AAA = 1,
    BBB = 2,
    CCC = 3,
    DDD = 4
}
