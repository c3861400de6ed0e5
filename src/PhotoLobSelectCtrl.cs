/*
 * Lets a single touch choose one of two lobsters. A raycast from LongXiaCam enables the chosen
 * lobster's PhotoLongXia. It also gives that lobster's textured mesh the outline materials and the
 * other lobster's mesh the regular ones. A quick tap that hits no collider deselects both
 * lobsters. Start copies each lobster's starting transform into the OriTransform objects. Refresh,
 * reached as FindSceneManager's IRefreshImpl, moves both lobsters back there and clears the
 * selection. SoundSwitch toggles the main camera's AudioListener.
 */
using Assets.scripts.UI.Find;
using UnityEngine;

public class PhotoLobSelectCtrl : MonoBehaviour, IRefresh, ISound
{
    private Camera longXiaCam;
    GameObject leftLob;
    GameObject rightLob;
    GameObject texOneLob;
    GameObject texTwoLob;
    /// <summary>
    /// Whole material arrays copied from two helper renderers. They are assigned as a set to swap
    /// between the plain look and the outline look.
    /// </summary>
    Material[] regularMat;
    Material[] outlineMat;
    /// <summary>
    /// The remaining time window for a deselecting tap. It resets to 0.4 s on each release.
    /// </summary>
    float countDownTime = 0.4f;
    /// <summary>
    /// True when the last touch began on any collider within 200 units. Colliders other than the
    /// lobsters also count, but they change no selection.
    /// </summary>
    bool isHitLob = false;
    /// <summary>
    /// Holders for each lobster's starting pose, which Refresh reads back.
    /// </summary>
    GameObject originTrs1;
    GameObject originTrs2;
    bool isSound = true;

    void Start()
    {
        longXiaCam = GameObject.Find("LongXiaCam").GetComponent<Camera>();
        leftLob = GameObject.Find("LongXiaOne");
        rightLob = GameObject.Find("LongXiaTwo");
        texOneLob = GameObject.Find("longxiaTex1");
        texTwoLob = GameObject.Find("longxiaTex2");
        regularMat = GameObject.Find("RegularMat").GetComponent<MeshRenderer>().materials;
        outlineMat = GameObject.Find("OutlineMat").GetComponent<MeshRenderer>().materials;
        originTrs1 = GameObject.Find("OriTransform1");
        originTrs2 = GameObject.Find("OriTransform2");
        // The holders are filled from the lobsters' current pose at Start, so whatever pose the
        // scene starts in becomes the reset pose.
        originTrs1.transform.position = leftLob.transform.position;
        originTrs1.transform.eulerAngles = leftLob.transform.eulerAngles;
        originTrs1.transform.localScale = leftLob.transform.localScale;
        originTrs2.transform.position = rightLob.transform.position;
        originTrs2.transform.eulerAngles = rightLob.transform.eulerAngles;
        originTrs2.transform.localScale = rightLob.transform.localScale;
        // Start registers with FindSceneManager.Instance without a null check, so the manager must
        // already exist.
        FindSceneManager.Instance.IRefreshImpl = this;
        FindSceneManager.Instance.ISoundImpl = this;
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = longXiaCam.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                //检测长虾 
                if (Physics.Raycast(ray, out hit, 200f))
                {
                    isHitLob = true;
                    if (hit.collider.gameObject.name == "LongXiaOne")
                    {
                        leftLob.GetComponent<PhotoLongXia>().enabled = true;
                        rightLob.GetComponent<PhotoLongXia>().enabled = false;
                        texOneLob.GetComponent<SkinnedMeshRenderer>().materials = outlineMat;
                        texTwoLob.GetComponent<SkinnedMeshRenderer>().materials = regularMat;
                    }
                    else if (hit.collider.gameObject.name == "LongXiaTwo")
                    {
                        leftLob.GetComponent<PhotoLongXia>().enabled = false;
                        rightLob.GetComponent<PhotoLongXia>().enabled = true;
                        texOneLob.GetComponent<SkinnedMeshRenderer>().materials = regularMat;
                        texTwoLob.GetComponent<SkinnedMeshRenderer>().materials = outlineMat;
                    }
                }
                else
                {
                    isHitLob = false;
                }
            }

        }
        //没点击到长虾
        if (!isHitLob)
        {
            if (Input.GetMouseButton(0))
            {
                countDownTime -= Time.deltaTime;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (countDownTime > 0)
                {
                    CannotHitLob();
                }
                countDownTime = 0.4f;
            }
        }
    }

    /// <summary>
    /// Checks isHitLob again, so it acts only when the last touch hit nothing.
    /// </summary>
    private void CannotHitLob()
    {
        if (!isHitLob)
        {
            leftLob.GetComponent<PhotoLongXia>().enabled = false;
            rightLob.GetComponent<PhotoLongXia>().enabled = false;
            texOneLob.GetComponent<SkinnedMeshRenderer>().materials = regularMat;
            texTwoLob.GetComponent<SkinnedMeshRenderer>().materials = regularMat;
        }
    }
    /// <summary>
    /// Restores both starting poses and the unselected look. Disabling PhotoLongXia on both
    /// lobsters stops any drag or zoom in progress.
    /// </summary>
    public void Refresh()
    {
        leftLob.transform.position = originTrs1.transform.position;
        leftLob.transform.eulerAngles = originTrs1.transform.eulerAngles;
        leftLob.transform.localScale = originTrs1.transform.localScale;
        rightLob.transform.position = originTrs2.transform.position;
        rightLob.transform.eulerAngles = originTrs2.transform.eulerAngles;
        rightLob.transform.localScale = originTrs2.transform.localScale;
        isHitLob = false;
        leftLob.GetComponent<PhotoLongXia>().enabled = false;
        rightLob.GetComponent<PhotoLongXia>().enabled = false;
        texOneLob.GetComponent<SkinnedMeshRenderer>().materials= regularMat;
        texTwoLob.GetComponent<SkinnedMeshRenderer>().materials = regularMat;
    }

    /// <summary>
    /// Toggles the AudioListener on Camera.main, which silences or restores all audio heard through
    /// it.
    /// </summary>
    public void SoundSwitch()
    {
        isSound = !isSound;
        if (isSound)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }
        else
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
    }
}
