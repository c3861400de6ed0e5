/*
 * Holds the player's score and life as a scene-wide singleton. Each tagged object touching its
 * collider changes them, plays a clip and is destroyed.
 */
using UnityEngine;

public class goldPaly : MonoBehaviour {
	static goldPaly _Instance;
	public float m_count;

	public float m_life =10;
	GameObject m_fxSmoke;

	public static goldPaly Instance {
		get {
			return _Instance;
		}

	}




	// Use this for initialization
	private	void Awake () {
		m_fxSmoke = GameObject.Find("FX_Smoke");
		// Set in Awake, so that it is ready before any Start runs, since other scripts reach it
		// through Instance.
		_Instance = this;
	}

	void Start () {
		m_fxSmoke.SetActive(false);

	}
	
	// Update is called once per frame
	private	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		// Tag 0 scores 1, tag 2 scores 10 and tag 3 scores 20. Tag 1 costs 10 life and shows the
		// smoke effect.
		switch (other.tag)
		{
			case "0":
				m_count ++;
				Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[2]);
				Destroy(other.gameObject);

				break;
			case "1":
				m_life -= 10;
				Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[1]);
				m_fxSmoke.SetActive(true);
				Destroy(other.gameObject);
				break;
			case "2":
				m_count += 10;
				Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[4]);
				Destroy(other.gameObject);
				break;
			 case "3":
				m_count += 20;
				Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[4]);
				Destroy(other.gameObject);
				break;
			 default:
				break;
			
		}
		
	}

}
