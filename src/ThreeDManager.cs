/*
 * Drives the 3D car model as a singleton scene controller. Awake registers the first instance as
 * Self and creates a fresh brage. Start caches three light materials, fills index-keyed tables of
 * _ShowSmartItem wrappers for body parts, wheels, top accessories, wings and two material
 * palettes, then hides the optional parts. UI code calls the Chang_* methods to copy palette
 * materials onto a part, and Click_Items to open or close a door or the roof. A door's light flash
 * is set on opening and cleared after a delay on closing. Any call that reads the tables must come
 * after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThreeDManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    private static ThreeDManager self;
    public GameObject targetGo;
    public GameObject raycastCamera;

    [HideInInspector]
    public Material flashMatR;
    [HideInInspector]
    public Material flashMatL;
    [HideInInspector]
    public Material flashMatB;

    public int Id; 
    public int MID;

    /// <summary>
    /// Replaced in Awake, and overwritten by jsonSave.GetField when a saved config exists.
    /// </summary>
    public ClassBrage brage;

    /// <summary>
    /// new hides the inherited animation member; this field is filled in Start from the smart
    /// child.
    /// </summary>
    new private Animation animation;

    /// <summary>
    /// Keys 0 to 4 follow carPartName order, so key 4 is B21, the one part recolored by body id 0.
    /// </summary>
    public Dictionary<int, _ShowSmartItem> Dic_ShowCarBody = new Dictionary<int, _ShowSmartItem>();
    public Dictionary<int, _ShowSmartItem> Dic_ShowCarWhell = new Dictionary<int, _ShowSmartItem>();             //轮
    public Dictionary<int, _ShowSmartItem> Dic_ShowCarTopAccessories = new Dictionary<int, _ShowSmartItem>();     //top配件
    public Dictionary<int, _ShowSmartItem> Dic_ShowCarWings = new Dictionary<int, _ShowSmartItem>();              //翅膀     
    public Dictionary<int, _ShowSmartItem> Dic_ShowColor = new Dictionary<int, _ShowSmartItem>();                 //Bodys
    public Dictionary<int, _ShowSmartItem> Dic_ShowPluginColor = new Dictionary<int, _ShowSmartItem>();           //plugins

    /// <summary>
    /// true means the part is closed, so the next click opens it.
    /// </summary>
    bool Ldoor = true;
    bool Rdoor = true;
    bool Bdoor = true;
    bool Glass = true;
    /// <summary>
    /// Paths are relative to smart/CarBody; B0/B16 means child B16 of B0.
    /// </summary>
    string[] carPartName = new string[5];

    public static ThreeDManager Self
    {
        get { return self; }
    }

    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
        brage = new ClassBrage();
    }

    // Use this for initialization
    void Start ()
    {
        // Renderer.material gives this renderer its own material instance, so setting _flash later
        // changes only this light.
        flashMatR = transform.Find("smart/CarBody/B0/RlightCar").GetComponent<Renderer>().material;
        flashMatL = transform.Find("smart/CarBody/B1/LlightCar").GetComponent<Renderer>().material;
        flashMatB = transform.Find("smart/CarBody/B6/BRlightCar").GetComponent<Renderer>().material;

        targetGo = transform.Find("smart").gameObject;
        raycastCamera = GameObject.Find("MyCamera").gameObject;

        carPartName[0] = "B0/B16";
        carPartName[1] = "B1/B17";
        carPartName[2] = "B3/B18";
        carPartName[3] = "B4";
        carPartName[4] = "B21";

        // transform.Find returns null for a missing path, and init then throws on go.gameObject,
        // which stops Start before the later tables and the animation are set.
        for (int i = 0; i < carPartName.Length; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("smart/CarBody/" + carPartName[i]), i);
            Dic_ShowCarBody.Add(i, item);
        }
        // Wheel keys 0 to 3; the Show and Hid loops below index exactly these keys.
        for (int i = 0; i < 4; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("smart/CarWheel/W" + i), i);
            Dic_ShowCarWhell.Add(i, item);
        }
        for (int i = 0; i < 4; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("smart/CarTopAccessories/TA" + i), i);
            Dic_ShowCarTopAccessories.Add(i, item);
        }
        // Only three wings, so wing loops stop at 3 while wheels and accessories go to 4.
        for (int i = 0; i < 3; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("smart/CarWings/WL" + i), i);
            Dic_ShowCarWings.Add(i, item);
        }
        // Nine body materials M0 to M8; Chang_body_Color's cid indexes this table.
        for (int i = 0; i < 9; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("Materials/M" + i), i);
            Dic_ShowColor.Add(i, item);
        }
        // Eight accessory materials, used by both Chang_Plugin_Color and Chang_Wings_Color.
        for (int i = 0; i < 8; i++)
        {
            _ShowSmartItem item = new _ShowSmartItem();
            item.init(transform.Find("PJMaterials/M" + i), i);
            Dic_ShowPluginColor.Add(i, item);
        }
        animation = transform.Find("smart").GetComponent<Animation>();
        // Runs last, because it indexes the wheel, accessory and wing tables.
        linitalize();
    }

    /// <param name="bid">体id</param>
    /// <param name="cid">色id</param>
    public void Chang_body_Color(int bid,int cid)
    {
        // bid 0 recolors only key 4, bid 1 recolors keys 0 to 3, and any other bid does nothing; a
        // cid not in the palette throws KeyNotFoundException.
        if (bid == 0)
        {
            Dic_ShowCarBody[4].rend.materials = Dic_ShowColor[cid].rend.materials;
        }
        else if (bid == 1)//肩部分
        {
            for (int i = 0; i < 4; i++)
            {
                Dic_ShowCarBody[i].rend.materials = Dic_ShowColor[cid].rend.materials;
            }
        }
    }
    public void Chang_Plugin_Color(int bid, int cid)
    {
        // Both branches set the accessory's own material; only when bid is not 2 is the child C
        // also given the palette entry's M child material.
        if (bid==2)
        {
            Dic_ShowCarTopAccessories[bid].rend.material = Dic_ShowPluginColor[cid].rend.material;
        }
        else
        {
            Dic_ShowCarTopAccessories[bid].rend.material = Dic_ShowPluginColor[cid].rend.material;
            Dic_ShowCarTopAccessories[bid].trans.Find("C").GetComponent<Renderer>().material = Dic_ShowPluginColor[cid].trans.Find("M").GetComponent<Renderer>().material;
        }
    }
    public void Chang_Wings_Color(int bid, int cid)
    {
        // Only wing 0 has a W child that takes the palette entry's M child material.
        if (bid==0)
        {
          Dic_ShowCarWings[bid].rend.material = Dic_ShowPluginColor[cid].rend.material;
          Dic_ShowCarWings[bid].trans.Find("W").GetComponent<Renderer>().material = Dic_ShowPluginColor[cid].trans.Find("M").GetComponent<Renderer>().material;
        }
        else
        {
            Dic_ShowCarWings[bid].rend.material = Dic_ShowPluginColor[cid].rend.material;
        }
    }
    public void Click_Items(int id)
    {
        // The clip name is the action plus the id; for example, id 2 while Bdoor is true plays
        // Open2 and sets Bdoor false. Ids outside 0 to 3 do nothing.
        switch (id)
        {
            case 0://的右门
                if (Rdoor)
                {
                    animation.Play("Open" + id);
                    // The speed multiplier is set on the state just played: 2 for side doors, 3
                    // for the back, 5 for the roof.
                    animation["Open" + id].speed = 2f;
                    Rdoor = !Rdoor;
                    // Case 0 drives the light material taken from B1/LlightCar.
                    lightFlashLOpen();
                }
                else
                {
                    animation.Play("Close" + id);
                    animation["Close" + id].speed = 2f;
                    Rdoor = !Rdoor;
                    lightFlashLClose();
                }
                break;
            case 1://的左门
                if (Ldoor)
                {
                    animation.Play("Open" + id);
                    animation["Open" + id].speed = 2f;
                    Ldoor = !Ldoor;
                    // Case 1 drives the light material taken from B0/RlightCar.
                    lightFlashROpen();

                }
                else
                {
                    animation.Play("Close" + id);
                    animation["Close" + id].speed = 2f;
                    Ldoor = !Ldoor;
                    lightFlashRClose();

                }
                break;
            case 2://后门
                if (Bdoor)
                {
                    animation.Play("Open" + id);
                    animation["Open" + id].speed = 3f;
                    Bdoor = !Bdoor;
                    lightFlashBOpen();
                }
                else
                {
                    animation.Play("Close" + id);
                    animation["Close" + id].speed = 3f;
                    Bdoor = !Bdoor;
                    lightFlashBClose();
                }
                break;
            case 3://天窗
                // The roof has no light or sound, only the animation.
                if (Glass)
                {
                    animation.Play("Open" + id);
                    animation["Open" + id].speed = 5f;
                    Glass = !Glass;
                }
                else
                {
                    animation.Play("Close" + id);
                    animation["Close" + id].speed = 5f;
                    Glass = !Glass;
                }
                break;
        }
    }

    /// <summary>
    /// Afterwards only wheel 3 is visible, with no accessories or wings.
    /// </summary>
    public void linitalize()
    {
        HidCarWhell();

        HidCarTopAccessories();

        HidCarWings();

        Dic_ShowCarWhell[3].obj.SetActive(true);//w3默认
    }

    public void ShowCarWhell()
    {
        for (int i = 0; i < 4; i++)
        {
            Dic_ShowCarWhell[i].obj.SetActive(true);
        }
    }
    public void HidCarWhell()
    {
        for (int i = 0; i < 4; i++)
        {
            Dic_ShowCarWhell[i].obj.SetActive(false);
        }
    }

    public void ShowCarTopAccessories()
    {
        for (int i = 0; i < 4; i++)
        {
            Dic_ShowCarTopAccessories[i].obj.SetActive(true);
        }
    }
    public void HidCarTopAccessories()
    {
        for (int i = 0; i < 4; i++)
        {
            Dic_ShowCarTopAccessories[i].obj.SetActive(false);
        }
    }

    public void ShowCarWings()
    {
        for (int i = 0; i < 3; i++)
        {
            Dic_ShowCarWings[i].obj.SetActive(true);
        }
    }
    public void HidCarWings()
    {
        for (int i = 0; i < 3; i++)
        {
            Dic_ShowCarWings[i].obj.SetActive(false);
        }
    }

    public void lightFlashLOpen()
    {
        flashMatL.SetFloat("_flash", 1f);
        // Clips 0, 1 and 3 are used, so audioClip needs at least four entries.
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[0]);
    }
    public void lightFlashLClose()
    {
        // Closing clears the flash after a delay through a coroutine instead of at once.
        StartCoroutine(OpenDoorL());
    }
    public void lightFlashROpen()
    {
        flashMatR.SetFloat("_flash", 1f);
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[0]);
    }
    public void lightFlashRClose()
    {
        StartCoroutine(OpenDoorR());
    }
    public void lightFlashBOpen()
    {
        flashMatB.SetFloat("_flash", 1f);
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[0]);
    }
    public void lightFlashBClose()
    {
        StartCoroutine(Countdown());
    }
    IEnumerator Countdown()
    {
        // yield return 0 waits one frame, and the timer counts scaled time; at 60 fps about 55
        // frames pass before _flash goes to 0 and clip 3 plays.
        float timer = 0.9f;
        while (timer >= 0)
        {
            yield return 0;
            timer -= Time.deltaTime;
        }
        flashMatB.SetFloat("_flash", 0f);
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[3]);
    }
    IEnumerator OpenDoorL()
    {
        // Same countdown over 0.7 s, then clip 1. Reopening during the wait does not stop it, so
        // it still sets _flash to 0 when the wait ends.
        float timer = 0.7f;
        while (timer >= 0)
        {
            yield return 0;
            timer -= Time.deltaTime;
        }
        flashMatL.SetFloat("_flash", 0f);
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[1]);
    }
    IEnumerator OpenDoorR()
    {
        float timer = 0.7f;
        while (timer >= 0)
        {
            yield return 0;
            timer -= Time.deltaTime;
        }
        flashMatR.SetFloat("_flash", 0f);
        Y_S_Aoudio.instance.PlaySingle(Y_S_Aoudio.instance.audioClip[1]);
    }
}
