/*
 * Keeps this object across scene loads and clears all Messenger listeners when it is disabled.
 */
using UnityEngine;
using LuaInterface;
using Junfine.Debuger;



public sealed class MessengerHelper : MonoBehaviour 
{ 
		void Awake()
		{ 
			DontDestroyOnLoad(gameObject); 
		}
	
		public void OnDisable()
		{
		        Messenger.Cleanup();
		}
}
