/*
 * Drives an AR scene in which a character idles with a siphon effect, plays an anger sequence when
 * tapped, and is turned into a sheep after a timed cast started from an on-screen bar. Awake
 * caches scene objects by name and wires the cast bar click, while Start enters the idle state and
 * registers the component with FindSceneManager for refresh and sound toggling. Update runs
 * everything per frame: it keeps effect audio in step with isSound, handles Space and mouse input,
 * and advances two flag-driven sequences. The flags isCastAnger, isEndIdle and isFinishCast are
 * set by the action methods and read back in Update to choose each next step.
 */
using UnityEngine;
using System.Collections;
using Assets.scripts.UI.Find;
using DG.Tweening;
using Vuforia;

public class GuldanPlay : MonoBehaviour,IRefresh,ISound {
	/// <summary>
	/// Assigned in Awake so the component can be reached statically.
	/// </summary>
	public static GuldanPlay instance{get;private set;}

	private int idleTime;

	private Camera raycastCam;
	private GameObject guldanPlayer;
	private Animation guldanAnim;
	private AudioSource guldanAudio;
	private GameObject spiritSiphonEffect;
	/// <summary>
	/// Set by the idle method and cleared by FinishAnger; while false, Update returns to idle as
	/// soon as castoff stops playing.
	/// </summary>
	private bool isEndIdle = false;

	/// <summary>
	/// False only between a tap that starts the anger sequence and FinishAnger or a completed cast.
	/// </summary>
	private bool isCastAnger = true;

	private UISprite magicCastBar;
	private UILabel castTimeLabel;

	private GameObject polyEffect;
	private GameObject castBarFrame;

	/// <summary>
	/// Seconds left in the polymorph cast; counts down from 1.5 and is reset to 1.5 when the cast
	/// completes.
	/// </summary>
	private float castOverTime = 1.5f;
	/// <summary>
	/// Cleared by a click on the cast bar and set again when the countdown ends; Update runs the
	/// countdown only while it is false.
	/// </summary>
	private bool isFinishCast = true;

	private GameObject sheepObj;

	private Material[] SipritMats;

	public bool isSound = true;

	void Awake () {
		instance = this;
		SipritMats = new Material[] {Resources.Load<Material>("Prefabs/PolymorphPrefabs/aura01_4_6")};

		raycastCam = GameObject.Find("GuldanCam").GetComponent<Camera>();

		guldanPlayer = GameObject.Find("Guldan");
		guldanAnim = guldanPlayer.GetComponent<Animation>();
		guldanAudio = guldanPlayer.GetComponent<AudioSource>();

		spiritSiphonEffect = GameObject.Find("SpiritSiphonEffect");
		spiritSiphonEffect.transform.GetComponent<ParticleRenderer>().materials = SipritMats;
		spiritSiphonEffect.SetActive(false);

		castBarFrame = GameObject.Find("MagicCastBkg");
		castTimeLabel = castBarFrame.transform.FindChild("MagicCastTime").GetComponent<UILabel>();
		castTimeLabel.gameObject.SetActive(false);
		magicCastBar = castBarFrame.transform.FindChild("MagicCastBar").GetComponent<UISprite>();
		// A click on the cast bar sprite starts the polymorph cast; a second click mid-cast spawns
		// another cast effect but does not restart the countdown.
		UIEventListener.Get(magicCastBar.gameObject).onClick = ShowPolyCast;

		polyEffect = GameObject.Find("PolymorphEffect");
		polyEffect.SetActive(false);

		sheepObj = GameObject.Find("Sheep");

		Debug.LogError("Guldan Program Awake!");
	}

	void Start () {
		Debug.LogError("Guldan Program Start!");
		ShowGuldanSpiritSiphon();

		sheepObj.SetActive(false);
		
		FindSceneManager.Instance.IRefreshImpl = this;
		FindSceneManager.Instance.ISoundImpl = this;
	}
	
	void Update () {
		if(isSound)
		{
			// GameObject.Find returns only active objects, so this tests whether the sheep is
			// currently shown.
			if(GameObject.Find("Sheep") != null)
				sheepObj.GetComponent<AudioSource>().enabled = true;

			if(polyEffect.activeSelf)
				polyEffect.GetComponent<AudioSource>().enabled = true;

			if(spiritSiphonEffect.activeSelf)
				spiritSiphonEffect.GetComponent<AudioSource>().enabled = true;

		}
		else
		{
			if(GameObject.Find("Sheep") != null)
				sheepObj.GetComponent<AudioSource>().enabled = false;

			if(polyEffect.activeSelf)
				polyEffect.GetComponent<AudioSource>().enabled = false;

			if(spiritSiphonEffect.activeSelf)
				spiritSiphonEffect.GetComponent<AudioSource>().enabled = false;
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			SoundSwitch();
		}

		if(Input.GetMouseButtonDown(0))
		{
			ClickGuldan();
		}

		// Once neither precast nor Idle is playing during the anger sequence, it moves on to
		// castoff.
		if(!guldanAnim.IsPlaying("precast") && !guldanAnim.IsPlaying("Idle") && !isCastAnger)
		{
			Debug.LogError("Guldan Anger Finish!");
			FinishAnger();
		}

		// Runs once after FinishAnger, since the idle call sets isEndIdle back to true and stops
		// idle restarting every frame.
		if(!guldanAnim.IsPlaying("castoff") && !isEndIdle)
		{
			spiritSiphonEffect.SetActive(false);
			ShowGuldanSpiritSiphon();
		}

		if(!isFinishCast)
		{
			if(castOverTime > 0)
			{
				castOverTime -= Time.deltaTime;

				// Example: 0.5 s after the click, castOverTime is 1.0, so the bar fill is about
				// 0.667 and the label reads 1.0s.
				magicCastBar.fillAmount = castOverTime / 1.5f;
				castTimeLabel.text = castOverTime.ToString("0.0") + "s";
			}
			else
			{
				Debug.LogError("Sheep cast time finish!");
				// Setting isCastAnger stops an anger sequence in progress from reaching
				// FinishAnger while the character is being transformed.
				isCastAnger = true;
				spiritSiphonEffect.SetActive(false);
				AngerEffectSwitch(false);
				castTimeLabel.gameObject.SetActive(false);
				magicCastBar.fillAmount = 1;
				castOverTime = 1.5f;
				isFinishCast = true;

				StartCoroutine(GuldanToSheep());
			}
		}
	}

	void AngerEffectSwitch(bool istrue)
	{
		if(istrue)
		{
			GameObject angerEffect = Instantiate(Resources.Load<GameObject>("Prefabs/PolymorphPrefabs/AngerEffect")) as GameObject;
			// Named so later GameObject.Find lookups can destroy it and play its audio.
			angerEffect.name = "AngerEffect";

			// The shake and its sound come 2.7 s into the effect.
			Invoke("CameraShake",2.7f);
		}
		else
		{
			if(GameObject.Find("AngerEffect") != null)
				Destroy(GameObject.Find("AngerEffect"));
			// The shake belongs to the effect, so it goes with it.
			CancelInvoke("CameraShake");
		}
	}

	void CameraShake()
	{
		if(isSound)
		{
			GameObject.Find("AngerEffect").GetComponent<AudioSource>().Play();
		}
		
		GameObject.Find("camTexture").transform.DOShakePosition(0.7f,new Vector3(0.7f,0.7f,0),10,90f,false);
	}

	void ClickGuldan()
	{
		Debug.LogError("Click Guldan!");
		Ray screenRay = raycastCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit info;

		if(Physics.Raycast(screenRay,out info))
		{
			if(info.collider.name == "Guldan")
			{
				ShowGuldanAnger();
			}
		}
	}

	void ShowPolyCast(GameObject go)
	{
		Debug.LogError("Click Sheep Icon!");

		GameObject castEffect = Instantiate(Resources.Load<GameObject>("Prefabs/PolymorphPrefabs/PlayerCastEffect")) as GameObject;

		castEffect.name = "PlayerCastEffect";

		polyEffect.SetActive(true);

		castTimeLabel.gameObject.SetActive(true);

		isFinishCast = false;
	}

	IEnumerator GuldanToSheep()
	{
		Debug.LogError("Sheep come out----001");

		yield return new WaitForEndOfFrame();

		AngerEffectSwitch(false);
		polyEffect.SetActive(false);
		guldanPlayer.SetActive(false);

		GameObject sheepFog = Instantiate(Resources.Load<GameObject>("Prefabs/PolymorphPrefabs/FX_bianyang")) as GameObject;
		
		sheepFog.name = "FX_bianyang";

		sheepObj.SetActive(true);
		AnimalStatus.ResetSheep();

		Debug.LogError("Sheep come out----002");
	}
	
	void ShowGuldanAnger()
	{
		Debug.LogError("Guldan Anger");

		// Stopping first restarts the sound, the precast clip and the anger effect from the
		// beginning on repeated taps.
		guldanAudio.Stop();
		guldanAnim.Stop();
		guldanAnim.Play("precast");
		guldanAudio.Play();

		// Clearing first leaves at most one AngerEffect and one pending shake when the character
		// is tapped again mid-sequence.
		AngerEffectSwitch(false);
		AngerEffectSwitch(true);
		spiritSiphonEffect.SetActive(false);

		isCastAnger = false;
	}

	void FinishAnger()
	{
		guldanAnim.Play("castoff");
		AngerEffectSwitch(false);
		spiritSiphonEffect.SetActive(true);
		isCastAnger = true;
		isEndIdle = false;
	}

	void ShowGuldanSpiritSiphon()
	{
		guldanAnim.Play("Idle");
		spiritSiphonEffect.SetActive(true);
		isEndIdle = true;
		Debug.LogError("Guldan Show Idle!");
	}

	public void ResetGuldanStatus()
	{
		guldanPlayer.SetActive(true);
		GameObject sheepFog = Instantiate(Resources.Load<GameObject>("Prefabs/PolymorphPrefabs/FX_bianyang")) as GameObject;
		sheepFog.name = "FX_bianyang";

		ShowGuldanSpiritSiphon();

		idleTime = 0;
	}

	/// <summary>
	/// Reset entry point registered with FindSceneManager: clears any anger effect and pending
	/// shake, shows the character in idle and hides the sheep.
	/// </summary>
	public void Refresh()
	{
		if(GameObject.Find("AngerEffect") != null)
			Destroy(GameObject.Find("AngerEffect"));
		CancelInvoke("CameraShake");
		
		spiritSiphonEffect.SetActive(false);

		guldanPlayer.SetActive(true);

		ShowGuldanSpiritSiphon();

		idleTime = 0;

		sheepObj.SetActive(false);
		AnimalStatus.instance.randomSoundTime = 8f;
	}

	public void SoundSwitch()
	{
		// Flipping isSound here switches the camera, character and sheep sources at once; Update
		// keeps the effect sources in line every frame.
		isSound = !isSound;

		if(isSound)
		{
			Camera.main.GetComponent<AudioSource>().enabled = true;
			guldanPlayer.GetComponent<AudioSource>().enabled = true;
	
			if(GameObject.Find("Sheep") != null)
				sheepObj.GetComponent<AudioSource>().enabled = true;
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().enabled = false;
			guldanPlayer.GetComponent<AudioSource>().enabled = false;
	
			if(GameObject.Find("Sheep") != null)
				sheepObj.GetComponent<AudioSource>().enabled = false;
		}
	}
}
