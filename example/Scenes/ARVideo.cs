// AR targets, video and webcam views: targets with videos (ARTarget), a tapped video with a fullscreen
// menu over a webcam background (ARVideo), a cloud-recognised video (CloudVideo), the webcam view
// (WebCam), and a main scene (ARScan) whose TargetManager loads TargetCube or TargetBall beside it.
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static partial class Scenes
{
    /// A video on its Icon-carrying object at PATH/Video.
    static VideoPlaybackBehaviour VideoAt(string path, string clip, bool autoPlay)
    {
        VideoPlaybackBehaviour v = Obj(path + "/Video", typeof(MeshRenderer), typeof(VideoPlaybackBehaviour)).GetComponent<VideoPlaybackBehaviour>();
        Obj(path + "/Video/Icon", typeof(MeshRenderer));
        v.m_path = clip; v.AutoPlay = autoPlay;
        return v;
    }

    [Scene]
    static void ARTarget()
    {
        foreach (string t in new[] { "TargetA", "TargetB" })
        {
            Obj(t, typeof(MeshRenderer), typeof(BoxCollider), typeof(TrackableBehaviour), typeof(TrackableEventHandler));
            VideoAt(t, t + ".mp4", true);
        }
    }

    [Scene]
    static void ARVideo()
    {
        ARVideoPlayer player = Obj("ARCamera", typeof(Camera), typeof(PlayVideo), typeof(ARVideoPlayer)).GetComponent<ARVideoPlayer>();
        player.vpb = VideoAt("Screen", "ar.mp4", false);
        player.video = Obj("ARCamera/Controls");
        player.video.SetActive(false);
        Obj("Menu", typeof(VideoPlaybackMenuOptions));
        Obj("Menu/Panel/Fullscreen", typeof(Toggle));
        Obj("Menu/Panel/Fullscreen/Label", typeof(Text)).GetComponent<Text>().text = "Fullscreen";
        Obj("ARCamera/BackgroundPlane", typeof(MeshRenderer));
        Obj("CameraViewManager", typeof(CameraViewManager));
    }

    [Scene]
    static void CloudVideo()
    {
        GameObject cam = Obj("ARCamera", typeof(Camera), typeof(VuforiaBehaviour), typeof(CloudCameraCleaner));
        cam.transform.position = new Vector3(0, 0, -10);
        XCloudEventHandler handler = Obj("CloudRecognition", typeof(CloudRecoBehaviour), typeof(XCloudEventHandler)).GetComponent<XCloudEventHandler>();
        GameObject target = Obj("CloudTarget", typeof(MeshRenderer), typeof(MediaPlayer), typeof(ApplyToMesh), typeof(CloudPlayVideo));
        target.transform.localScale = new Vector3(2, 1, 1);
        MediaPlayer media = target.GetComponent<MediaPlayer>();
        media.m_VideoPath = "cloud.mp4"; media.Duration = 3;
        target.GetComponent<ApplyToMesh>().Player = media;
        Obj("CloudTarget/Icon", typeof(MeshRenderer));
        CloudPlayVideo play = target.GetComponent<CloudPlayVideo>();
        play.cloud = handler;
        play.video = VideoAt("CloudTarget", "", false);
        play.isFound = true;   // so that Start's LostTarget hides it all and starts recognition
        handler.video = play;
        cam.GetComponent<CloudCameraCleaner>().video = play;
    }

    [Scene]
    static void WebCam()
    {
        WebCamManager w = Obj("WebCamManager", typeof(WebCamManager)).GetComponent<WebCamManager>();
        w.arCamera = Obj("ARCamera", typeof(Camera));
        w.viewObj = Obj("WebCamView");
        w.recordCamera = Obj("WebCamView/RecordCamera", typeof(Camera));
        w.planeGo = Obj("WebCamView/RecordCamera/Plane", typeof(MeshRenderer));
        w.planeGo.transform.localEulerAngles = new Vector3(0, 180, 0);
        w.planeGo.transform.localScale = new Vector3(1.33f, 1, 0.7f);
        w.viewObj.SetActive(false);
    }

    [Scene]
    static void ARScan()
    {
        Obj("TargetManager", typeof(TargetManager)).GetComponent<TargetManager>().recCamera = Obj("RecCamera", typeof(Camera));
    }

    // new objects, as each additive load of a target scene makes its own
    [Scene] static void TargetCube() { new GameObject("TargetCube", typeof(MeshRenderer)); }
    [Scene] static void TargetBall() { new GameObject("TargetBall", typeof(MeshRenderer)); }
}
