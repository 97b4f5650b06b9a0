/*
 * Covers the whole screen with the damage texture for half a second after each Damage call.
 */
using UnityEngine;

public class SelfDamageView : MonoBehaviour {
	public Texture DamageTexture;
	private float showEnd;

	public virtual void Damage() {
		showEnd = Time.time + 0.5f;
	}

	public virtual void OnGUI() {
		if (Time.time < showEnd) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), DamageTexture);
		}
	}
}
