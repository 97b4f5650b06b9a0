/*
 * Holds a score and a playing flag; AddScore adds to the score.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public bool playing = true;
	public int Score;

	public virtual void AddScore(int score) {
		Score += score;
	}
}
