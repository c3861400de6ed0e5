/*
 * Names six states in order, from scanning a poster to showing three flags, valued 0 to 5.
 */
using UnityEngine; 
using DG.Tweening;

enum LongXiaState
{
    ScanPoster,
    BigLobsterShowTalk,
    BigLobsterBoom,
    SmallLobsterShowFLy,
    SmallLobsterCutted,
    ThreeFlagsShow,
}
