/*
 * On the first Update, a DOTween tween grows the object from scale 0.1 to full size over 0.5 s.
 * After about 3.5 s it shrinks the object to zero once, then leaves deltaTime at -1 so nothing
 * runs again.
 */
using UnityEngine;
using DG.Tweening;

public class TalkEffectControl : MonoBehaviour {
    float deltaTime = 3.5f;

	void Awake () {
        this.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	void Start () {
		
	}
	
	void Update () {
		if(deltaTime == 3.5f)
        {
            this.transform.DOScale(Vector3.one, 0.5f);
        }
        if (deltaTime > 0)
        {
            deltaTime -= Time.deltaTime;
        }
        else if (deltaTime > -1)
            deltaTime = 0;
		if(deltaTime == 0)
        {
            this.transform.DOScale(Vector3.zero, 0.5f);
            deltaTime = -1;
        }
	}
}
