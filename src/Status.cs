/*
 * Tracks hit points for a Unity object. Start fixes the maximum and adds an audio source. Update
 * handles lifetime expiry and once-per-second regeneration, then clamps Hp to the maximum.
 * ApplyDamage subtracts damage and plays a random hit sound. When Hp first reaches zero, a
 * Player-tagged object ends the game, stores the high score and loads the menu; otherwise the
 * parent is destroyed and score may be awarded. Dead spawns a corpse, copies Oldbody's pose onto
 * it recursively with the last hit velocity, and removes RootBody.
 */
using UnityEngine;

[System.Serializable]
public class Status : MonoBehaviour {
	public GameObject Deadbody;
	public GameObject DeadbodyExplosion;
	public GameObject Oldbody;
	public GameObject RootBody;
	public int Hp = 100;
	public int Hpmax = 100;
	public int Hpregen = 0;
	public int LifeTime = 0;
	public AudioClip[] Hitsound;
	private GameObject myplayer;
	private float starttime;
	private Vector3 hitvelocity;
	private AudioSource audioSource;
	private float lastregen = 0;
	private bool isdead;

	public virtual void Start() {
		myplayer = GameObject.FindGameObjectWithTag("Player");
		// A non-positive or too-small maximum is raised to the starting Hp, e.g. Hp 150 with Hpmax
		// 100 gives Hpmax 150, so Update's clamp keeps the initial health.
		if (Hpmax <= 0 || Hpmax < Hp) {
			Hpmax = Hp;
		}
		lastregen = Time.time;
		audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		starttime = Time.time;
	}
	
	public virtual void Update() {
		if (LifeTime > 0 && Time.time > (starttime + LifeTime)) {
			Dead();
		}
		// Regeneration ticks at most once per second of game time; a negative Hpregen drains Hp
		// instead.
		if (Time.time > (lastregen + 1)) {
			Hp += Hpregen;
			lastregen = Time.time;
		}
		if (Hp > Hpmax) {
			Hp = Hpmax;
		}
	}
	
	public virtual void AfterDead() {
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if(FindObjectOfType(typeof(GameManager)) && players.Length >= 1 ){
		(FindObjectOfType(typeof(GameManager)) as GameManager).AddScore(120);
		}
	}
	
	public virtual void ApplyDamage(float damage, Vector3 velocity) {
		if (GetComponent(typeof(SelfDamageView))) {
			(GetComponent(typeof(SelfDamageView)) as SelfDamageView).Damage();
		}
		// The result is truncated after subtracting: Hp 100 minus damage 12.7 gives 87.
		Hp = (int) (Hp - damage);
		hitvelocity = velocity;
		// isdead lets the death branch run only once, even if more hits land before destruction.
		if (Hp <= 0 && !isdead) {
			isdead = true;
			print("mytag is "+transform.gameObject.tag);
			if (transform.gameObject.tag == "Player") {
				(FindObjectOfType(typeof(GameManager)) as GameManager).playing = false;
				int score = (FindObjectOfType(typeof(GameManager)) as GameManager).Score;
				int highscore = PlayerPrefs.GetInt("HighScore");
				if (score > highscore) {
					PlayerPrefs.SetInt("HighScore", score);
				}
				Destroy(gameObject);
				Application.LoadLevel("Mainmenu");
			}
			else if (transform.parent.gameObject.tag != "Player") {
				// The kill score is added only while the player has more than 5 Hp.
				if ((myplayer.GetComponent(typeof(Status)) as Status).Hp > 5) {
					AfterDead();
				}
				Destroy(transform.parent.gameObject);
			}
		}
		if (Hitsound.Length >0) {
			audioSource.audio.maxDistance = 200;
			audioSource.clip = Hitsound[Random.Range(0, Hitsound.Length)];
			audioSource.Play();
		}
	}
	
	public virtual void ExplosionBody() {
		print("explosionbody is called");
		if (DeadbodyExplosion) {
			GameObject dead = (GameObject) Instantiate(DeadbodyExplosion, Oldbody.transform.position, 
			Oldbody.transform.rotation);
			Destroy(dead, 1);
		}
		Destroy(RootBody);
	}
	
	public virtual void Dead() {
		if (Hitsound.Length>0) {
		AudioSource.PlayClipAtPoint(Hitsound[Random.Range(0, Hitsound.Length)], transform.position);
		}
		if (Deadbody) {
			GameObject dead = (GameObject) Instantiate(Deadbody, Oldbody.transform.position,
			Oldbody.transform.rotation);
			CopyTransformsRecurse(Oldbody.transform, dead);
			Destroy(dead, 3);
		}
		Destroy(RootBody);
	}
	
	public virtual void CopyTransformsRecurse(Transform src, GameObject dst) {
		dst.transform.position = src.position;
		dst.transform.rotation = src.rotation;
		dst.transform.localScale = src.localScale;
		if (dst.rigidbody) {
			dst.rigidbody.velocity = hitvelocity;
		}
		// Children are matched by name, so a corpse child with no same-named source child keeps
		// its prefab pose.
		foreach (Transform child in dst.transform) {
			Transform srcChild = src.Find(child.name);
			if (srcChild) {
				CopyTransformsRecurse(srcChild, child.gameObject);
			}
		}
	}
}
