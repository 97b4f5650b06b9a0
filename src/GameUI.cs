/*
 * Shows one text message until its end time: ShowMessage stores the text and end time, and OnGUI
 * draws it.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	private string message;
	private float messageEnd;

	public virtual void ShowMessage(string text, float seconds) {
		message = text;
		messageEnd = Time.time + seconds;
	}

	public virtual void OnGUI() {
		if (Time.time < messageEnd) {
			GUI.Label(new Rect(0, 0, Screen.width, 50), message);
		}
	}
}
