// Stand-in for the Character Shadow render effect, whose shadow camera's helper calls OnPreCull and OnPostRender.
// Nothing is rendered: it counts the shadow passes that begin in OnPreCull and end in OnPostRender.
using UnityEngine;

public class CharacterShadow : MonoBehaviour {
	public int shadowPasses;
	bool culled;

	public void OnPreCull() {
		culled = true;
	}

	public void OnPostRender() {
		if (culled) shadowPasses++;
		culled = false;
	}
}
