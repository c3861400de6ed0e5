/*
 * Runs a scripted lobster scene as a step machine that Update polls every frame. In each
 * LongXiaState case, the setup runs once while currentStepFinish is true, and the state moves on
 * once nextStepFinish becomes true. The flags are moved by a raycast tap, by callbacks placed on
 * LobsterAnimatorControl.instance, by a FixedUpdate countdown, or by outside code through
 * NextStepFinish. LocalRefresh puts objects, effects, sounds and flags back to the ScanPoster
 * start. It is reached through Refresh, the space key, or the scene managers that receive this
 * object as IRefreshImpl. SoundSwitch and Update keep the audio in line with the isSound switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.scripts.UI.Find;
using UnityEngine.SceneManagement;

public class LongXiaStateManage : MonoBehaviour, IRefresh,ISound
{
    /// <summary>
    /// Camera used for tap raycasts in ClickTriggerObj. In the Scan scene it differs from
    /// mainCamera.
    /// </summary>
    private Camera longXiaCam;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static LongXiaStateManage instance { get; private set; }
    /// <summary>
    /// True means the current state's one-time setup has not run yet. Each transition sets it back
    /// to true, so the next state's setup runs on the following frame.
    /// </summary>
    bool currentStepFinish = true;
    /// <summary>
    /// True means the current step is done, and Update moves to the next state on its next pass.
    /// </summary>
    bool nextStepFinish = false;
    /// <summary>
    /// Lets other components finish the current step. Within this class, nothing sets the flag
    /// during BigLobsterShowTalk or SmallLobsterShowFLy, so those steps advance only through this
    /// setter.
    /// </summary>
    public bool NextStepFinish
    {
        get
        {
            return nextStepFinish;
        }

        set
        {
            nextStepFinish = value;
        }
    }
    LongXiaState state;
    GameObject gateHead;
    GameObject water;
    GameObject bigLobster;
    Animator lobsterAnim;
    GameObject emptyPlate;
    /// <summary>
    /// The plate's starting world position. It is read in Start before the plate is hidden, and
    /// LocalRefresh restores it.
    /// </summary>
    Vector3 panziInitPos = Vector3.zero;
    GameObject standingSite;
    GameObject littleLobster;
    GameObject littleLobster2;
    //计时器
    private float timeDownCount = 0f;
    private bool isTimeCount = false;
    private delegate void TimeUpDelegate();
    /// <summary>
    /// The single pending countdown callback. A new TimeCountDown call replaces it.
    /// </summary>
    private TimeUpDelegate timeUpAction;
    //特效
    GameObject longxiaTalkEffect;
    GameObject peopleTalkEffect;
    GameObject waterComeOutEffect;
    GameObject swordHitEffect;
    GameObject boomEffect;
    //音效
    AudioSource waterfallSound;
    AudioSource wavetailSound;
    AudioSource angerSound;
    AudioSource boomSound;
    public bool animLittleLob_1 = false;
    public bool animLittleLob_2 = false;
    /// <summary>
    /// The object found as "AUDIO". SoundSwitch turns it on and off to silence whatever sits under
    /// it.
    /// </summary>
    GameObject audioFather;
    bool isSound = true;

    /// <summary>
    /// Each object is found before it is deactivated, because GameObject.Find skips inactive
    /// objects. A missing or already inactive path returns null, and the next call on it throws.
    /// </summary>
    void Awake()
    {
        instance = this;

        gateHead = GameObject.Find("Root/OBJ/GateHead");
        water = GameObject.Find("Root/OBJ/Water");
        bigLobster = GameObject.Find("Root/OBJ/dalongxai");
        lobsterAnim = bigLobster.GetComponent<Animator>();
        longXiaCam = GameObject.Find("LongXiaCam").GetComponent<Camera>();
        emptyPlate = GameObject.Find("Root/OBJ/Panzi");
        standingSite = GameObject.Find("Root/OBJ/StandingArea");
        littleLobster = GameObject.Find("Root/OBJ/LittleLobster");
        littleLobster2 = GameObject.Find("Root/OBJ/LittleLobster_1");
        longxiaTalkEffect = GameObject.Find("Root/EFFECT/pic_text01");
        longxiaTalkEffect.SetActive(false);
        peopleTalkEffect = GameObject.Find("Root/EFFECT/pic_text02");
        peopleTalkEffect.SetActive(false);
        waterComeOutEffect = GameObject.Find("Root/EFFECT/FX_water");
        waterComeOutEffect.SetActive(false);
        swordHitEffect = GameObject.Find("Root/EFFECT/FX_hit");
        swordHitEffect.SetActive(false);
        boomEffect = GameObject.Find("Root/EFFECT/FX_boom");
        boomEffect.SetActive(false);
        waterfallSound = GameObject.Find("Root/AUDIO/waterfallSound").GetComponent<AudioSource>();
        wavetailSound  = GameObject.Find("Root/AUDIO/wavetailSound").GetComponent<AudioSource>();
        angerSound = GameObject.Find("Root/AUDIO/angerSound").GetComponent<AudioSource>();
        boomSound = GameObject.Find("Root/AUDIO/boomSound").GetComponent<AudioSource>();
        audioFather = GameObject.Find("AUDIO");
    }

    Transform cameraTransform;
    public Camera mainCamera;
    /// <summary>
    /// In the Scan scene, recCamera is moved to LocationCamera's pose and LocationCamera is hidden.
    /// In ScanLongXiaJie, Camera.main is used instead.
    /// </summary>
    void Start()
    {
        if (SceneManager.GetActiveScene().name ==  "Scan")
        {
            cameraTransform = GameObject.Find("LocationCamera").transform;
            cameraTransform.gameObject.SetActive(false);
            mainCamera = TargetManager.Instance.recCamera.GetComponent<Camera>();
            mainCamera.transform.position = cameraTransform.position;
            mainCamera.transform.forward = cameraTransform.forward;
        }
        else if (SceneManager.GetActiveScene().name == "ScanLongXiaJie")
        {
            mainCamera = Camera.main;
        }
        // The plate position must be read before SetActive(false), and before any later step moves
        // or animates the plate.
        panziInitPos = emptyPlate.transform.position;
        bigLobster.SetActive(false);
        emptyPlate.SetActive(false);
        standingSite.SetActive(false);
        littleLobster.SetActive(false);
        littleLobster2.SetActive(false);
        // The object registers with whichever scene manager exists; either one may be absent.
        if (FindSceneManager.Instance != null)
        {
            FindSceneManager.Instance.IRefreshImpl = this;
            FindSceneManager.Instance.ISoundImpl = this;
        }
        if (ScanSceneManager.Instance != null)
        {
            ScanSceneManager.Instance.IRefreshImpl = this;
            ScanSceneManager.Instance.ISoundImpl = this;
        }
    }

    /// <summary>
    /// Re-applies the sound switch every frame to the water and sword-hit sources. These become
    /// active during play, so setting them once in SoundSwitch would miss them. Sources on inactive
    /// objects are left unchanged.
    /// </summary>
    void Update()
    {
        //--根据音效开关场景出现声效
        if (isSound)
        {
            if (water.activeSelf)
            {
                water.GetComponent<AudioSource>().enabled = true;
            }
            if (swordHitEffect.activeSelf)
            {
                swordHitEffect.GetComponent<AudioSource>().enabled = true;
            }
        }
        else
        {
            if (water.activeSelf)
            {
                water.GetComponent<AudioSource>().enabled = false;
            }
            if (swordHitEffect.activeSelf)
            {
                swordHitEffect.GetComponent<AudioSource>().enabled = false;
            }
        }

        // The space key gives a full reset, the same as a Refresh from a scene manager.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Refresh();
        }
        switch (state)
        {
            // While waiting for the first tap, every mouse press raycasts against the water
            // object. The two LobsterAnimatorControl callbacks are reassigned on each press,
            // whether or not the water was hit.
            case LongXiaState.ScanPoster:
                if (currentStepFinish)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A hit on the water clears currentStepFinish so that later presses stop
                        // raycasting. It also sets nextStepFinish, so the block below moves to
                        // BigLobsterShowTalk in the same frame.
                        ClickTriggerObj(water, () =>
                        {
                            nextStepFinish = true;
                            currentStepFinish = false;
                        });
                        LobsterAnimatorControl.instance.waterAction = delegate
                        {
                            // The clone gets a fixed name so that LocalRefresh can find it by name
                            // and destroy it.
                            GameObject clone = GameObject.Instantiate(waterComeOutEffect) as GameObject;
                            clone.name = "Clone_waterEf";
                            clone.SetActive(true);
                            clone.GetComponent<ParticleSystem>().Play();
                            waterfallSound.Play();
                        };
                        LobsterAnimatorControl.instance.animAction = delegate
                        {
                            standingSite.SetActive(true);
                            gateHead.SetActive(false);
                            water.SetActive(false);
                        };
                    }
                }
                // This transition pattern repeats in every state. It clears nextStepFinish and
                // re-arms currentStepFinish before changing state, so the new state's setup runs
                // exactly once.
                if (nextStepFinish)
                {
                    currentStepFinish = true;
                    nextStepFinish = false;
                    state = LongXiaState.BigLobsterShowTalk;
                }
                break;
            // The setup shows the big lobster, sets the Animator bool Trigger0 and plays the tail
            // sound. It also registers talkAction, which shows the lobster's talk bubble and plate
            // when LobsterAnimatorControl calls it.
            case LongXiaState.BigLobsterShowTalk:
                if (currentStepFinish)
                {
                    LobsterAnimatorControl.instance.talkAction = delegate
                    {
                        longxiaTalkEffect.SetActive(true);
                        // The component is added only when absent. LocalRefresh destroys it, so a
                        // replay adds a fresh one and its scale-in runs again.
                        if (longxiaTalkEffect.GetComponent<TalkEffectControl>() == null)
                            {
                            longxiaTalkEffect.AddComponent<TalkEffectControl>();
                        }                        
                        angerSound.Play();
                        emptyPlate.SetActive(true);
                        StartCoroutine(PanZiClean());
                    };
                    bigLobster.SetActive(true);
                    lobsterAnim.SetBool("Trigger0", true);
                    wavetailSound.Play();
                    currentStepFinish = false;
                }
                if (nextStepFinish)
                {
                    currentStepFinish = true;
                    nextStepFinish = false;
                    state = LongXiaState.BigLobsterBoom;
                }
                break;
            // The setup only registers boomAction. When that callback runs, it starts a 3-second
            // countdown. At a fixed step of 0.02 s that is about 150 FixedUpdate calls. The
            // countdown then swaps the big lobster for the small one and sets nextStepFinish.
            case LongXiaState.BigLobsterBoom:
                if (currentStepFinish)
                {
                    LobsterAnimatorControl.instance.boomAction = delegate
                    {
                        GameObject clone = GameObject.Instantiate(boomEffect) as GameObject;
                        clone.name = "Clone_boomEf";
                        clone.SetActive(true);
                        boomSound.Play();
                        TimeCountDown(3.0f, () =>
                        {
                            littleLobster.SetActive(true);
                            bigLobster.SetActive(false);
                            nextStepFinish = true;
                        });
                    };
                    currentStepFinish = false;
                }
                if (nextStepFinish)
                {
                    currentStepFinish = true;
                    nextStepFinish = false;
                    state = LongXiaState.SmallLobsterShowFLy;
                }
                break;
            // The setup shows both small lobsters, plays their legacy Animation components and
            // shows the sword-hit effect. The plate's Animation plays again. LobsterAnimLittle is
            // attached only once.
            case LongXiaState.SmallLobsterShowFLy:
                if (currentStepFinish)
                {
                    littleLobster.SetActive(true);
                    littleLobster2.SetActive(true);

                    if (littleLobster.GetComponent<LobsterAnimLittle>() == null)
                        littleLobster.AddComponent<LobsterAnimLittle>();
                    littleLobster2.GetComponent<Animation>().Play();
                    littleLobster.GetComponent<Animation>().Play();
                    swordHitEffect.SetActive(true);
                    emptyPlate.GetComponent<Animation>().Play();
                    currentStepFinish = false;

                }
                if (nextStepFinish)
                {
                    currentStepFinish = true;
                    nextStepFinish = false;
                    state = LongXiaState.SmallLobsterCutted;
                }
                break;

            // The setup clears currentStepFinish and sets nextStepFinish together, so the check
            // just below fires in the same frame. Play goes straight on to ThreeFlagsShow.
            case LongXiaState.SmallLobsterCutted:
                if (currentStepFinish)
                {
                    swordHitEffect.SetActive(false);
                    peopleTalkEffect.SetActive(true);
                    if(peopleTalkEffect.GetComponent<TalkEffectControl>() == null)
                        peopleTalkEffect.AddComponent<TalkEffectControl>();
                    // DragablePan is added here and removed in LocalRefresh.
                    if (emptyPlate.GetComponent<DragablePan>() == null)
                    {
                        emptyPlate.AddComponent<DragablePan>();
                    }
                    currentStepFinish = false;
                    nextStepFinish = true;
                }
                if (nextStepFinish)
                {
                    currentStepFinish = true;
                    nextStepFinish = false;
                    state = LongXiaState.ThreeFlagsShow;
                }
                break;

            // This is the last state. The setup schedules the standing area to hide after 3.3 s.
            // Any later nextStepFinish is simply cleared and the state stays the same.
            case LongXiaState.ThreeFlagsShow:
                if (currentStepFinish)
                {
                    Invoke("CircleCancel", 3.3f);
                    currentStepFinish = false;
                }
                if (nextStepFinish)
                {
                    nextStepFinish = false;
                }
                break;
        }

    }
    /// <summary>
    /// Called by name through Invoke. LocalRefresh's CancelInvoke uses the same string, so both
    /// must change together.
    /// </summary>
    private void CircleCancel()
    {
        standingSite.SetActive(false);
    }
    /// <summary>
    /// Plays the plate's Animation for a single 0.1 s wait and then stops it.
    /// </summary>
    IEnumerator PanZiClean()
    {
        emptyPlate.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.1f);
        emptyPlate.GetComponent<Animation>().Stop();

    }

    /// <summary>
    /// Counts down in fixed steps and fires the callback once when the time reaches zero or below.
    /// For example, 3.0 s drops below zero after enough 0.02 s steps, and the callback runs on the
    /// next step. Clearing isTimeCount first keeps it from firing again.
    /// </summary>
    void FixedUpdate()
    {
        if (isTimeCount)
        {
            if (timeDownCount > 0)
                timeDownCount -= Time.fixedDeltaTime;
            else
            {
                isTimeCount = false;
                if (timeUpAction != null)
                    timeUpAction();
            }
        }
    }
    /// <summary>
    /// Replaces any running countdown and its callback.
    /// </summary>
    void TimeCountDown(float sec, TimeUpDelegate dele)
    {
        timeUpAction = dele;
        timeDownCount = sec;
        isTimeCount = true;
    }
    //做射线碰撞检测
    public void ClickTriggerObj(GameObject obj, Action ac = null)
    {        
        Ray ray = longXiaCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
           if(hit.collider.name== obj.name)
            {
                if(ac!=null)
                    ac();
            }
        }
    }

    /// <summary>
    /// Restores everything to the ScanPoster start. It re-shows the gate and water, hides
    /// later-step objects and stops effect sounds. It also puts the plate back and clears
    /// DragablePan.
    /// </summary>
    public void LocalRefresh()
    {
        gateHead.SetActive(true);
        water.SetActive(true);
        bigLobster.SetActive(false);
        standingSite.SetActive(false);
        swordHitEffect.GetComponent<AudioSource>().Stop();
        swordHitEffect.SetActive(false);
        littleLobster2.SetActive(false);
        littleLobster2.GetComponent<Animation>().Stop();
        LobsterAnimatorControl.instance.StateChangeThree();

        if (emptyPlate.GetComponent<DragablePan>() != null)
        {
            Destroy(emptyPlate.GetComponent<DragablePan>());
        }
        // The plate's animation is rewound before the plate is moved back and hidden. This way a
        // replay's animation starts from its beginning.
        emptyPlate.GetComponent<Animation>().Rewind();
        emptyPlate.transform.position = panziInitPos;
        emptyPlate.SetActive(false);
        state = LongXiaState.ScanPoster;
        currentStepFinish = true;
        nextStepFinish = false;
        // Clearing isTimeCount drops any pending boom countdown, so its callback never swaps the
        // lobsters after the reset.
        isTimeCount = false;
        // Cancels the 3.3 s standing-area hide if ThreeFlagsShow scheduled it.
        CancelInvoke("CircleCancel");
        // Each talk bubble is hidden together with the removal of its TalkEffectControl. A bubble
        // that never got the component is left as it is.
        if (longxiaTalkEffect.GetComponent<TalkEffectControl>() != null)
        {
            Destroy(longxiaTalkEffect.GetComponent<TalkEffectControl>());
            longxiaTalkEffect.SetActive(false);
        }
        if (peopleTalkEffect.GetComponent<TalkEffectControl>() != null)
        {
            Destroy(peopleTalkEffect.GetComponent<TalkEffectControl>());
            peopleTalkEffect.SetActive(false);
        }
        if (littleLobster.GetComponent<LobsterAnimLittle>() != null)
        {
            Destroy(littleLobster.GetComponent<LobsterAnimLittle>());
            littleLobster.SetActive(false);
        }
        // Each Find returns a single object, so each call removes one clone per name.
        if (GameObject.Find("Clone_waterEf") != null)
            Destroy(GameObject.Find("Clone_waterEf"));
        if (GameObject.Find("Clone_boomEf") != null)
            Destroy(GameObject.Find("Clone_boomEf"));
        waterfallSound.Stop();
        wavetailSound.Stop();
        angerSound.Stop();
        boomSound.Stop();
    }
    /// <summary>
    /// IRefresh entry point used by the scene managers and the space key.
    /// </summary>
    public void Refresh()
    {
        LocalRefresh();
    }

    /// <summary>
    /// ISound entry point. It flips isSound and applies it at once to the AUDIO parent and to the
    /// water and sword-hit sources. Update then keeps the latter two in line.
    /// </summary>
    public void SoundSwitch()
    {
        isSound = !isSound;
        if (isSound)
        {
            audioFather.SetActive(true);
            if (water.activeSelf)
            {
                water.GetComponent<AudioSource>().enabled = true;
            }
            if (swordHitEffect.activeSelf)
            {
                swordHitEffect.GetComponent<AudioSource>().enabled = true;
            }
        }
        else
        {
            audioFather.SetActive(false);
            if (water.activeSelf)
            {
                water.GetComponent<AudioSource>().enabled = false;
            }
            if (swordHitEffect.activeSelf)
            {
                swordHitEffect.GetComponent<AudioSource>().enabled = false;
            }
        }
    }
}
