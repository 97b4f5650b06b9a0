/*
 * Registers two scene builders and then runs a one-minute demo. Main loads planetscene and
 * advances time in one-second frames, printing the wave and the enemy count after each frame. The
 * planetscene builder creates a manager with a UI, a player, and an enemy prefab with a Body child
 * and a dead-body prefab. It also creates a wave manager with two spawners.
 */
using UnityEngine;

// The engine's part: the game's scenes and a minute of frames.
public static class Program {
	public static void Main() {
		Scenes();
		Application.LoadLevel("planetscene");
		// Each Frame(1) adds one second to Time.time, so the loop makes 60 passes.
		while (Time.time < 60) {
			Engine.Frame(1);
			System.Console.WriteLine($"{Time.time}s: wave {PlayerPrefs.GetInt("wave")}, enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}");
		}
	}

	public static void Scenes() {
		Engine.Scenes["Mainmenu"] = () => { };
		Engine.Scenes["planetscene"] = () => {
			var manager = new GameObject("GameManager");
			manager.AddComponent(typeof(GameManager));
			manager.AddComponent(typeof(GameUI));
			var player = new GameObject("Player") { tag = "Player" };
			player.AddComponent(typeof(Status));
			((SelfDamageView) player.AddComponent(typeof(SelfDamageView))).DamageTexture = new Texture { name = "blank" };
			var enemy = new GameObject("Enemy") { tag = "Enemy" };
			var status = (Status) new GameObject("Body").AddComponent(typeof(Status));
			status.transform.parent = enemy.transform;
			// Prefab marks the enemy and its Body child, so live lookups and frames skip them
			// until a spawner copies them with Instantiate.
			status.Oldbody = status.gameObject;
			status.RootBody = Engine.Prefab(enemy);
			var deadbody = new GameObject("Deadbody");
			new GameObject("Body").AddComponent(typeof(Rigidbody)).transform.parent = deadbody.transform;
			status.Deadbody = Engine.Prefab(deadbody);
			status.LifeTime = 4;
			var waves = (WaveManager) new GameObject("WaveManager").AddComponent(typeof(WaveManager));
			waves.SpawnerList = new[] { new GameObject("Spawner"), new GameObject("Spawner") };
			// The second spawner stands at x=10, so enemies copied from it start there.
			waves.SpawnerList[1].transform.position = new(10, 0, 0);
			foreach (var spawner in waves.SpawnerList) {
				((Spawner) spawner.AddComponent(typeof(Spawner))).Enemy = enemy;
			}
			waves.NumEenemyWave = new[] { 0, 3, 5, 8 };
			waves.NumEnemyInWaveMax = 3;
		};
	}
}
