// The day-time viewer: ZhuChuangObj (ZhuChuangControl, a collider) holding the morning, noon, afternoon and
// night models; ZhuChuangCam, the main camera, from (0, 0, -10); CamFather/Camera turned by the ZhuChuangCam
// script; the two menus of UIMenuControl (CustomizationSprite; Bkg with PopueMenuSprite and the four day-time
// sprites, each with its Frame); FindSceneManager with ShowButtons.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void ZhuChuang()
    {
        FindShell();
        Obj("ZhuChuangObj", typeof(ZhuChuangControl), typeof(BoxCollider));
        foreach (string n in new[] { "moring", "Noon", "Afternoon", "night" }) Obj("ZhuChuangObj/zhuchuang_" + n, typeof(MeshRenderer));
        GameObject cam = Obj("ZhuChuangCam", typeof(Camera), typeof(AudioListener));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Obj("CamFather/Camera", typeof(Camera), typeof(ZhuChuangCam)).GetComponent<Camera>().enabled = false;

        Obj("UIMenuControl", typeof(UIMenuControl));
        Obj("UIMenuControl/CustomizationSprite", typeof(UISprite)).transform.localPosition = new Vector3(-225.86f, 466.5f, 0);
        Obj("UIMenuControl/Bkg", typeof(UISprite)).transform.localPosition = new Vector3(-412.86f, 3, 0);
        Obj("UIMenuControl/Bkg/PopueMenuSprite", typeof(UISprite));
        foreach (string n in new[] { "Morning", "Noon", "Afternoon", "Night" }) Obj("UIMenuControl/Bkg/UIBtnSprites/" + n + "Sprite/Frame", typeof(UISprite));
    }
}
