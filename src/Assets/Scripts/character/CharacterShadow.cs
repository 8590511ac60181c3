/*
 * Relays this camera's pre-cull and post-render callbacks to the CharacterShadow component on its
 * parent.
 */
using UnityEngine;

[AddComponentMenu("")]
public class CharacterShadowHelper : MonoBehaviour
{
	void OnPreCull()
	{
		var o = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
		o.OnPreCull();
	}
	void OnPostRender()
	{
		var o = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
		o.OnPostRender();
	}
}
