// The Lua scene: a refresh button on LuaRefresh and an animated object with LuaAnimator, both calling
// the scene's Lua module (uLua/Lua/LuaDemo_lua/ under the persistent data folder, as the asset update unzips it);
// the MessengerHelper that the app keeps from its Launcher.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void LuaDemo()
    {
        LuaRefresh refresh = Obj("LuaDemo", typeof(LuaRefresh)).GetComponent<LuaRefresh>();
        refresh.moduleName = "luademo";
        Obj("UI/RefreshBtn", typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(refresh, "Refresh"));
        Obj("Mascot", typeof(Animator), typeof(LuaAnimator));
        Obj("MessengerHelper", typeof(MessengerHelper));
    }
}
