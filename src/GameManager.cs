using UnityEngine;

/// <summary>
/// 管理游戏全局的对象.
/// </summary>
public class GameManager : MonoBehaviour {
	
}
