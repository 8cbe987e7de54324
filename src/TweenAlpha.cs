using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Text on its object from opaque to clear over duration seconds; Begin starts the fade
/// again.
/// </summary>
public class TweenAlpha : MonoBehaviour {

	public float duration = 1f;
	float elapsed;

	public void Begin () {
		elapsed = 0f;
		enabled = true;
		SetAlpha (1f);
	}

	void Update () {
		elapsed += Time.deltaTime;
		if (elapsed >= duration) {
			SetAlpha (0f);
			enabled = false;
		} else {
			SetAlpha (1f - elapsed / duration);
		}
	}

	void SetAlpha (float alpha) {
		Text text = GetComponent<Text> ();
		Color color = text.color;
		color.a = alpha;
		text.color = color;
	}
}
