/*
 * Drives a menu with two sliding panels and a set of day-time buttons that each show one content
 * object. Awake looks up the scene objects by name, and Start, which relies on those references,
 * wires click handlers and calls InitZhuChuangStatus to hide every content child and frame except
 * the first. Opening slides the customization sprite aside and, once that tween finishes, slides
 * the background panel in; the popup sprite plays the reverse chain. A day-time click maps the
 * button's sibling position to the same position in zhuChuangObjs and uiFrames, so both lists and
 * the button order must line up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIMenuControl : MonoBehaviour {
	public static UIMenuControl instance {get;set;}
	private GameObject ZhuChuangParent;
	
	private GameObject customSprite;
	private GameObject SecondBKGSprite;
	private GameObject PopueMenuSprite;
	private GameObject MorningSprite;
	private GameObject NoonSprite;
	private GameObject AfternoonSprite;
	private GameObject NightSprite;
	private GameObject[] dayTimeObjs;
	private List<GameObject> zhuChuangObjs = new List<GameObject>();
	private List <GameObject> uiFrames = new List<GameObject>();
	private int index;
	private int lastIndx;
	void Awake(){
		instance = this;
		ZhuChuangParent = GameObject.Find("ZhuChuangObj");
		customSprite = GameObject.Find("CustomizationSprite");
		SecondBKGSprite = GameObject.Find("Bkg");
		PopueMenuSprite = SecondBKGSprite.transform.FindChild("PopueMenuSprite").gameObject;
		MorningSprite = SecondBKGSprite.transform.FindChild("UIBtnSprites").FindChild("MorningSprite").gameObject;
		NoonSprite = SecondBKGSprite.transform.FindChild("UIBtnSprites").FindChild("NoonSprite").gameObject;
		AfternoonSprite = SecondBKGSprite.transform.FindChild("UIBtnSprites").FindChild("AfternoonSprite").gameObject;
		NightSprite = SecondBKGSprite.transform.FindChild("UIBtnSprites").FindChild("NightSprite").gameObject;
	}
	private void Start () {
		UIEventListener.Get(customSprite).onClick = CustomSpriteClick;
		UIEventListener.Get(PopueMenuSprite).onClick = PopueMenuSpriteClick;
		UIEventListener.Get(MorningSprite).onClick = DayTimeSpriteClick;
		UIEventListener.Get(NoonSprite).onClick = DayTimeSpriteClick;
		UIEventListener.Get(AfternoonSprite).onClick = DayTimeSpriteClick;
		UIEventListener.Get(NightSprite).onClick = DayTimeSpriteClick;
		dayTimeObjs = new GameObject[]{MorningSprite,NoonSprite,AfternoonSprite,NightSprite};
		InitZhuChuangStatus();
	}

	/// <summary>
	/// Both lists fill in child order; index is still zero here, so the first content child and the
	/// first button's frame start visible, which matches lastIndx also starting at zero.
	/// </summary>
	private void InitZhuChuangStatus(){
		foreach(Transform tran in ZhuChuangParent.transform){
			if(tran.name!=ZhuChuangParent.name){
				Debug.Log("NAme is "+tran.name);
				zhuChuangObjs.Add(tran.gameObject);
				tran.gameObject.SetActive(false);
			}
		}
		foreach (GameObject item in dayTimeObjs){
			uiFrames.Add(item.transform.GetChild(0).gameObject);
			item.transform.GetChild(0).gameObject.SetActive(false);
		}
		zhuChuangObjs[index].SetActive(true);
		uiFrames[index].SetActive(true);
	}
	/*    Events   */
	private void CustomSpriteClick(GameObject go){
		/* require for open BkgSprite */
		customSprite.transform.DOLocalMove(new Vector3(-412.86f,466.5f,0f),0.5f).OnComplete(LinkSecondMenuTween);

	}
	private void LinkSecondMenuTween(){
		SecondBKGSprite.transform.DOLocalMove(new Vector3(-225.86f,3f,0f),0.5f); 
	}
	private void PopueMenuSpriteClick(GameObject go){
		SecondBKGSprite.transform.DOLocalMove(new Vector3(-412.86f,3f,0f),0.5f).OnComplete(LinkFirstMenuTween);
	}
	private void LinkFirstMenuTween(){
		customSprite.transform.DOLocalMove(new Vector3(-225.86f,466.5f,0f),0.5f); 
	}

	private void DayTimeSpriteClick(GameObject go){ // switch zhuChuangObjs and dayTimeObjs
		// This local shadows the index field; for example, clicking the second child under
		// UIBtnSprites gives 1 and shows zhuChuangObjs[1] and uiFrames[1].
		int index = go.transform.GetSiblingIndex();
		GetZhuChuangObj(index);
	}

	public void GetZhuChuangObj(int index){
		// Hiding the previous pair first means clicking the already selected button leaves it
		// visible.
		zhuChuangObjs[lastIndx].SetActive(false);
		uiFrames[lastIndx].SetActive(false);
		zhuChuangObjs[index].SetActive(true);
		uiFrames[index].SetActive(true);
		lastIndx = index;
	}
}
