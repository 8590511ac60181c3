// Stand-in for the SpriteManager 2 sprite package (AutoSpriteBase, PackedSprite, SpriteManager, UVAnimation).
// It draws nothing: a sprite keeps the named animations that the scene gives it, which one plays, whether it is
// hidden and its colour.
using UnityEngine;

public class UVAnimation {
	public string name;

	public UVAnimation(string name) { this.name = name; }
}

public class AutoSpriteBase : MonoBehaviour {
	public UVAnimation[] animations = new UVAnimation[0];
	public UVAnimation playing;						// null while the sprite shows its static frame
	public bool hidden;
	public Color color = Color.white;
	public float height = 1;
	public Camera renderCamera;

	public UVAnimation GetAnim(string name) {
		foreach (UVAnimation a in animations) {
			if (a.name == name) return a;
		}
		return null;
	}

	public void PlayAnim(string name) {
		UVAnimation a = GetAnim(name);
		if (a != null) playing = a;
	}

	public void PlayAnim(int index) {
		if (index >= 0 && index < animations.Length) playing = animations[index];
	}

	public void RevertToStatic() { playing = null; }

	public void Hide(bool tf) { hidden = tf; }

	public void SetColor(Color c) { color = c; }
}

public class PackedSprite : AutoSpriteBase {
}

// the sprites' shared mesh, shown and hidden through its renderer
[RequireComponent(typeof(Renderer))]
public class SpriteManager : MonoBehaviour {
}
