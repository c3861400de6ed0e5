/*
 * Attaches to an effect object and carries speed changes and recursive activation over to one
 * linked GameObject through NsEffectManager; Create adds the component and stores the link.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour 
{
	public GameObject m_LinkGameObject = null;

	static public NcDetachObject Create(GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject component = parentObj.AddComponent<NcDetachObject>();
		component.m_LinkGameObject = linkObject;

		return component;
	}
	
	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		// Only runtime speed changes are forwarded.
		if ( bRuntime )
		{
			NsEffectManager.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
		}
	}
	
	public override void OnSetActiveRecursively( bool bActive )
	{
		if( null != m_LinkGameObject )
		{
			NsEffectManager.SetActiveRecursively( m_LinkGameObject, bActive );
		}
	}
}
