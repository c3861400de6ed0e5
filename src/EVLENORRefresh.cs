/*
 * Connects the character to whichever scene manager is present, registering itself as its refresh
 * and sound handler. Refresh puts the Player back on the PlayerSpawn pose, then resets the
 * character's animation state.
 */
using UnityEngine;
using Assets.scripts.UI.Find;

public class EVLENORRefresh : AbstractScan, IRefresh, ISound
{
    Transform spawn;
    Transform player;
    EVLENORAnimatorController evlenor;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        spawn = GameObject.Find("PlayerSpawn").transform;
        player = GameObject.Find("Player").transform;
        evlenor = player.GetComponent<EVLENORAnimatorController>();

        // Gives the controller the pose that its ResetPosition copies.
        evlenor.origin = spawn;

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

    public override void Refresh()
    {
        player.localPosition = spawn.localPosition;
        player.eulerAngles = spawn.eulerAngles;
        player.localScale = spawn.localScale;
        evlenor.Refresh();
    }

    public void SoundSwitch()
    {
        if(Y_Aoudio.instance!=null)
        {
            Y_Aoudio.instance.SoundSwitch();
        }
    }
}
