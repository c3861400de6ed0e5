/*
 * Drives an animated character whose touch interactions play out through the animator. A single
 * tap on the collider named "ball" or "drink" fires an animator trigger. The public methods below
 * are called from outside this class while those animations play; they swap held props for
 * animated ones, change the face material and play sounds through Y_Aoudio. After a kick, ShowBall
 * shows the yajia UI object, and tapping it (Eat) then dragging it onto the collider named
 * "Player" (Eat1) starts the smell and eat triggers, until ShootEnd shows the Broken UI. Refresh
 * puts all of this back for a new round.
 */
using UnityEngine;
using DG.Tweening;

public class EVLENORAnimatorController : MonoBehaviour
{
    Animator anim;
    /// <summary>
    /// Used for every raycast here; Start overwrites it in the "Scan" and "FindCymeNix2" scenes,
    /// and in any other scene it keeps whatever was assigned in the Inspector.
    /// </summary>
    public Camera mainCamera;
    /// <summary>
    /// Counts taps since the last Refresh; ShowBall reads kickCount, while DrinkFace and HideDrink2
    /// read drinkCount to pick the face.
    /// </summary>
    int kickCount = 0;
    int drinkCount = 0;
    /// <summary>
    /// Props attached to the wrist controls, visible while the character holds them; animatorBall
    /// and animatorDrink take their place during the kick and drink animations.
    /// </summary>
    Transform handBall,handDrink;
    Transform animatorBall, animatorDrink;
    /// <summary>
    /// Face variants: the a-set is shown while drinking or smelling, the b-set at rest and face_c
    /// after the bite; the current one sits in changeMats[1].
    /// </summary>
    Material face_a1, face_a2, face_a3;
    Material face_b1, face_b2, face_b3;
    Material face_c;
    Material body;
    /// <summary>
    /// Slot 0 is the body and slot 1 the current face; every face change edits slot 1 and assigns
    /// the whole array back, because editing the array returned by Renderer.materials does not
    /// change the renderer.
    /// </summary>
    Material[] changeMats = new Material[2];
    Material fx_mat;
    GameObject fx_start;
    GameObject broken;
    GameObject FX_Ball;
    GameObject yajia;
    Vector3 yajiaPos = new Vector3();
    AudioClip drinkClip;
    AudioClip breakClip;
    AudioClip breathClip;
    AudioClip glassBreakClip;
    AudioClip kickClip;
    AudioClip shootFlyClip;
    AudioClip shootStartClip;
    /// <summary>
    /// Spawn transform set by EVLENORRefresh.Start; ResetPosition copies its pose.
    /// </summary>
    public Transform origin;
    /// <summary>
    /// Allows a single Eat per round until Refresh sets it back.
    /// </summary>
    bool canClickYajia = true;
    XSimpleTouch simpleTouch;
    /// <summary>
    /// Cleared when a tap fires a trigger and set again by ShowBall, HideDrink2 or Refresh, so a
    /// finger held down cannot restart an animation that is still playing.
    /// </summary>
    bool canTouch = true;

    Transform cameraTransform;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // In the Scan scene the recording camera is moved to the pose of the LocationCamera
        // object, which is then hidden, so taps are cast from that viewpoint.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scan")
        {
            cameraTransform = GameObject.Find("LocationCamera").transform;
            cameraTransform.gameObject.SetActive(false);
            mainCamera = TargetManager.Instance.recCamera.GetComponent<Camera>();
            mainCamera.transform.position = cameraTransform.position;
            mainCamera.transform.forward = cameraTransform.forward;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "FindCymeNix2")
        {
            mainCamera = Camera.main;
        }
        // Each path must exist in the model hierarchy, since the results are used without null
        // checks.
        handBall = transform.FindChild("Character1_Ctrl_Reference/Character1_Ctrl_RightWristEffector/ball");
        handDrink = transform.FindChild("Character1_Ctrl_Reference/Character1_Ctrl_LeftWristEffector/drink");
        animatorBall = transform.FindChild("default004");
        FX_Ball = animatorBall.FindChild("FX_Ball").gameObject;
        animatorDrink = transform.FindChild("default005");
        fx_start = transform.FindChild("FX_Start/FX_Start").gameObject;
        // Reading .material gives this renderer its own material instance, and that same instance
        // is then given to FX_Start.
        fx_mat = transform.FindChild("fx_mat").GetComponent<MeshRenderer>().material;
        fx_start.GetComponent<MeshRenderer>().material = fx_mat;
        animatorBall.gameObject.SetActive(false);
        FX_Ball.SetActive(false);
        animatorDrink.gameObject.SetActive(false);
        face_a1 = transform.FindChild("face/face_a1").GetComponent<MeshRenderer>().material;
        face_a2 = transform.FindChild("face/face_a2").GetComponent<MeshRenderer>().material;
        face_a3 = transform.FindChild("face/face_a3").GetComponent<MeshRenderer>().material;
        face_b1 = transform.FindChild("face/face_b1").GetComponent<MeshRenderer>().material;
        face_b2 = transform.FindChild("face/face_b2").GetComponent<MeshRenderer>().material;
        face_b3 = transform.FindChild("face/face_b3").GetComponent<MeshRenderer>().material;
        face_c = transform.FindChild("face/face_c").GetComponent<MeshRenderer>().material;
        body = transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().material;
        // The body starts with the resting face_b1.
        changeMats[0] = body;
        changeMats[1] = face_b1;
        transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        // GameObject.Find only returns active objects, so Broken and yajia must be active when the
        // scene loads; each is hidden once its reference is taken.
        broken = GameObject.Find("UI Root/Broken");
        broken.SetActive(false);
        yajia = GameObject.Find("UI Root/yajia");
        yajiaPos = yajia.transform.position;
        // onSelect handles the tap on yajia and onDrag the dragging of it.
        yajia.GetComponent<UIEventListener>().onSelect = Eat;
        yajia.GetComponent<UIEventListener>().onDrag = Eat1;
        yajia.SetActive(false);

        // Only the clips are kept; they are played later through Y_Aoudio.PlaySingle rather than
        // through these AudioSources.
        GameObject audioList = GameObject.Find("AudioList");
        drinkClip = audioList.transform.FindChild("drink").GetComponent<AudioSource>().clip;
        breakClip = audioList.transform.FindChild("break").GetComponent<AudioSource>().clip;
        breathClip = audioList.transform.FindChild("breath").GetComponent<AudioSource>().clip;
        glassBreakClip = audioList.transform.FindChild("glassBreak").GetComponent<AudioSource>().clip;
        kickClip = audioList.transform.FindChild("kick").GetComponent<AudioSource>().clip;
        shootFlyClip = audioList.transform.FindChild("shootFly").GetComponent<AudioSource>().clip;
        shootStartClip = audioList.transform.FindChild("shootStart").GetComponent<AudioSource>().clip;

        simpleTouch = GetComponent<XSimpleTouch>();

        tip1 = GameObject.Find("tip1");
        tip2 = GameObject.Find("tip2");
        tip3 = GameObject.Find("tip3");
        tip1.SetActive(false);
        tip2.SetActive(false);
        tip3.SetActive(false);
        // tip1 appears two seconds after Start and is replaced by tip2 one second later; the
        // ShowTip and HideTip methods keep at most one tip visible.
        Invoke("ShowTip1", 2);
        Invoke("ShowTip2", 3);
    }

    void Update()
    {
        // Checked every frame while exactly one finger is down, whatever the touch phase.
        if (Input.touchCount == 1 && canTouch)
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit;
            // Only colliders within 100 units count, and the hit object's name decides which
            // trigger fires.
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.gameObject.name == "ball")
                {
                    anim.SetTrigger("kick");
                    kickCount++;
                    canTouch = false;
                }
                if (hit.collider.gameObject.name == "drink")
                {
                    anim.SetTrigger("drink");
                    drinkCount++;
                    canTouch = false;
                }
            }
        }
    }

    GameObject tip1, tip2, tip3;

    void ShowTip1()
    {
        tip1.SetActive(true);
        tip2.SetActive(false);
        tip3.SetActive(false);
    }

    void ShowTip2()
    {
        tip1.SetActive(false);
        tip2.SetActive(true);
        tip3.SetActive(false);
    }

    void ShowTip3()
    {
        tip1.SetActive(false);
        tip2.SetActive(false);
        tip3.SetActive(true);
    }

    void HideTip()
    {
        tip1.SetActive(false);
        tip2.SetActive(false);
        tip3.SetActive(false);
    }

    public void Refresh()
    {
        canTouch = true;
        kickCount = 0;
        drinkCount = 0;
        // Counters go to zero, both held props return, animated props, FX, yajia and Broken are
        // hidden, and the resting face is restored.
        handBall.gameObject.SetActive(true);
        handDrink.gameObject.SetActive(true);
        animatorBall.gameObject.SetActive(false);
        animatorDrink.gameObject.SetActive(false);
        anim.SetBool("tired", false);
        broken.SetActive(false);
        // Puts the snack back where it started, as recorded in Start and again in Eat.
        yajia.transform.position = yajiaPos;
        yajia.SetActive(false);
        FX_Ball.SetActive(false);
        canClickYajia = true;
        changeMats[1] = face_b1;
        transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        // Play switches straight to the idle state without waiting for transitions, so a round cut
        // off mid-animation also resets; dragging is re-enabled and any effect sound is stopped.
        anim.Play("idle");
        simpleTouch.enabled = true;

        Y_Aoudio.instance.efxSource.Stop();
        HideTip();
    }
    /// <summary>
    /// 重置人物坐标
    /// </summary>
    public void ResetPosition()
    {
        // Position and scale are copied as local values but rotation as world Euler angles; origin
        // must be set before this runs.
        transform.localPosition = origin.localPosition;
        transform.eulerAngles = origin.eulerAngles;
        transform.localScale = origin.localScale;
    }
    /// <summary>
    /// 点击雅嘉
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    void Eat(GameObject go, bool state)
    {
        // Calls with state false are ignored, and after one accepted tap canClickYajia blocks
        // further ones until Refresh.
        if (canClickYajia && state == true)
        {
            anim.SetTrigger("smell");
            // Snaps the character back to its spawn pose, undoing any drag or pinch, and the
            // XSimpleTouch switch-off below keeps those gestures from moving it during the
            // sequence.
            ResetPosition();

            //将手上拿着的饮料隐藏
            handDrink.gameObject.SetActive(false);

            //简易拖拽缩放控制关闭
            simpleTouch.enabled = false;
            canClickYajia = false;

            yajiaPos = yajia.transform.position;
        }

    }
    /// <summary>
    /// 雅嘉拖拽开始
    /// </summary>
    /// <param name="go"></param> 
    void Eat1(GameObject go, Vector2 v)
    {
        // v is the drag delta, added to the local position so yajia follows the finger in its
        // parent's space.
        go.transform.localPosition += new Vector3(v.x, v.y);
        // The same touch is cast into the scene while dragging; when it lands on the collider
        // named "Player", the eat trigger fires and yajia is hidden.
        if (Input.touchCount == 1)
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.name == "Player")
                {
                    anim.SetTrigger("canEat");
                    yajia.SetActive(false);
                }
            }
        }

    }
    /// <summary>
    /// 嗅探雅嘉函数事件
    /// </summary>
    public void EatFace()
    {
        changeMats[1] = face_a1;
        transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        HideTip();
    }
    /// <summary>
    /// 啃断雅嘉的函数事件
    /// </summary>
    public void BreakFace()
    {
        Y_Aoudio.instance.PlaySingle(breakClip);
        changeMats[1] = face_c;
        transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
    }
    /// <summary>
    /// 踢球的音效
    /// </summary>
    public void KickBall()
    {
        Y_Aoudio.instance.PlaySingle(kickClip);
    }
    /// <summary>
    /// 持球状态改变为普通状态
    /// </summary>
    public void HideBall()
    {
        handBall.gameObject.SetActive(false);
        animatorBall.gameObject.SetActive(true);
    }
    /// <summary>
    /// 普通状态改变为持球状态
    /// </summary>
    public void ShowBall()
    {
        // Ends the kick: taps are accepted again and the held ball replaces the animated one.
        canTouch = true;

        handBall.gameObject.SetActive(true);
        animatorBall.gameObject.SetActive(false);
        // kickCount is raised in Update before the kick plays, so this holds from the first kick
        // on; for example, the first tap on the ball makes kickCount 1, and that kick's ShowBall
        // already makes the character tired and shows yajia with tip3.
        if (kickCount >= 1)
        {
            Y_Aoudio.instance.PlaySingle(breathClip);
            anim.SetBool("tired", true);
            yajia.SetActive(true);
            ShowTip3();
        }
    }
    /// <summary>
    /// 握着饮料
    /// </summary>
    public void DrinkFace()
    {
        // drinkCount is raised in Update before the animation, so counts 1 and 2 give face_a1, 3
        // and 4 face_a2, and 5 or more face_a3; for example, the fourth drink shows face_a2.
        if (drinkCount < 3)
        {
            changeMats[1] = face_a1;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }
        if (drinkCount == 3 || drinkCount == 4)
        {
            changeMats[1] = face_a2;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }
        if (drinkCount >= 5)
        {
            changeMats[1] = face_a3;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }
        HideTip();
        Y_Aoudio.instance.PlaySingle(drinkClip);
    }

    /// <summary>
    /// 两种动画的切换，普通状态到持饮料状态
    /// </summary>
    public void HideDrink1()
    {
        handDrink.gameObject.SetActive(false);
        animatorDrink.gameObject.SetActive(true);
        HideTip();

    }
    /// <summary>
    /// 两种动画的切换，持饮料状态到普通状态
    /// </summary>
    public void HideDrink2()
    {
        // Uses the same thresholds as DrinkFace but with the resting b-faces, so the face kept
        // after a drink matches the one shown during it.
        if (drinkCount < 3)
        {
            changeMats[1] = face_b1;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }
        if (drinkCount == 3 || drinkCount == 4)
        {
            changeMats[1] = face_b2;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }
        if (drinkCount >= 5)
        {
            changeMats[1] = face_b3;
            transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
        }

        // Taps are accepted again once the drink prop is back in hand.
        canTouch = true;

        handDrink.gameObject.SetActive(true);
        animatorDrink.gameObject.SetActive(false);
    }
    /// <summary>
    /// 射击雅嘉函数块
    /// </summary>
    public void Shoot()
    {
        // yajia is hidden and the animated ball with its FX_Ball effect replaces the held one for
        // the shot.
        yajia.SetActive(false);
        FX_Ball.SetActive(true);
        handBall.gameObject.SetActive(false);
        animatorBall.gameObject.SetActive(true);
    }

    public void ShootStart()
    {
        Y_Aoudio.instance.PlaySingle(shootStartClip);
    }

    public void ShootFly()
    {
        Y_Aoudio.instance.PlaySingle(shootFlyClip);
    }
    /// <summary>
    /// 射击玻璃函数块
    /// </summary>
    public void ShootEnd()
    {
        // Both ball objects are hidden, so no ball shows until Refresh restores handBall, and the
        // Broken overlay appears with the resting face.
        Y_Aoudio.instance.PlaySingle(glassBreakClip);
        FX_Ball.SetActive(false);
        handBall.gameObject.SetActive(false);
        animatorBall.gameObject.SetActive(false);
        broken.SetActive(true);
        changeMats[1] = face_b1;
        transform.FindChild("polySurface2").GetComponent<SkinnedMeshRenderer>().materials = changeMats;
    }
}
