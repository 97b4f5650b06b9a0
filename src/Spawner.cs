/*
 * Copies Enemy at this spawner's position and counts the copies until Reset sets the count to
 * zero.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	public GameObject Enemy;
	public int NumSpawned;

	public virtual void Spawn() {
		Instantiate(Enemy, transform.position, transform.rotation);
		NumSpawned++;
	}

	public virtual void Reset() {
		NumSpawned = 0;
	}
}
