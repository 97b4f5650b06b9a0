/*
 * Tests the game's scripts through the stub engine. Each test loads a fresh planetscene, drives
 * time with Frame, and reads the results from fields, PlayerPrefs and captured console output. The
 * checks cover damage, scoring, health regeneration, dead bodies and wave spawning.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;

public class GameTests {
	System.IO.StringWriter output = new();
	GameManager manager;
	WaveManager waves;
	Status player;

	/// <summary>
	/// Scenes must be registered before LoadLevel. Console output is captured only after loading,
	/// so only the test's own frames are checked. FindObjectOfType(Status) finds the player,
	/// because the enemy prefab's Status is skipped as a prefab.
	/// </summary>
	public GameTests() {
		Program.Scenes();
		PlayerPrefs.SetInt("wave", 0);
		Application.LoadLevel("planetscene");
		System.Console.SetOut(output);
		manager = (GameManager) Object.FindObjectOfType(typeof(GameManager));
		waves = (WaveManager) Object.FindObjectOfType(typeof(WaveManager));
		player = (Status) Object.FindObjectOfType(typeof(Status));
	}

	/// <summary>
	/// Spawns from the second spawner at x=10 and returns the Status on the copy's Body child.
	/// FindGameObjectWithTag takes the first live Enemy, so this expects no other enemy to be
	/// alive.
	/// </summary>
	Status Enemy() {
		((Spawner) waves.SpawnerList[1].GetComponent(typeof(Spawner))).Spawn();
		return (Status) GameObject.FindGameObjectWithTag("Enemy").transform.Find("Body").GetComponent(typeof(Status));
	}

	[Fact]
	public void HitTakesDamageShowsTheViewAndPlaysASound() {
		player.Hitsound = new[] { new AudioClip { name = "ouch" } };
		Frame(1);
		player.ApplyDamage(2.7f, default);
		// Frame(0) runs OnGUI without moving time, so the half-second damage view is still inside
		// its window and prints its blank texture.
		Frame(0);
		Equal(97, player.Hp);
		Contains("sound: ouch", output.ToString());
		Contains("screen: blank", output.ToString());
	}

	[Theory]
	[InlineData(6, 120)]
	[InlineData(5, 0)]
	public void KilledEnemyGoesAndScoresWhileThePlayerHasOverFiveHp(int playerHp, int score) {
		var enemy = Enemy();
		Frame(1);
		player.Hp = playerHp;
		enemy.ApplyDamage(100, default);
		enemy.ApplyDamage(100, default);
		Frame(0);
		False(enemy.RootBody);
		Equal(score, manager.Score);
	}

	[Theory]
	[InlineData(50, 50)]
	[InlineData(10, 30)]
	public void KilledPlayerEndsTheGameAndKeepsTheHighScore(int score, int highScore) {
		PlayerPrefs.SetInt("HighScore", 30);
		manager.Score = score;
		player.ApplyDamage(100, default);
		False(manager.playing);
		Equal(highScore, PlayerPrefs.GetInt("HighScore"));
		Equal("Mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void HealthRegeneratesUpToHpmaxAndExpires() {
		var enemy = Enemy();
		enemy.Hp = 150;
		enemy.Hpregen = 10;
		Frame(0.1f);
		enemy.Hp = 145;
		Frame(0.6f);
		Equal(145, enemy.Hp);
		Frame(0.6f);
		Equal(150, enemy.Hp);
		Frame(2.9f);
		False(enemy.RootBody);
	}

	[Theory]
	[InlineData(false, 3, 9)]
	[InlineData(true, 1, 0)]
	public void DeathLeavesABodyForAWhile(bool explosion, float seconds, float speed) {
		var enemy = Enemy();
		enemy.DeadbodyExplosion = enemy.Deadbody;
		enemy.Oldbody = enemy.RootBody;
		enemy.ApplyDamage(1, new(0, speed, 0));
		(explosion ? (System.Action) enemy.ExplosionBody : enemy.Dead)();
		Frame(seconds - 0.1f);
		False(enemy.RootBody);
		var part = (Rigidbody) Object.FindObjectOfType(typeof(Rigidbody));
		Equal(10, part.transform.parent.position.X);
		Equal(speed, part.velocity.Y);
		Frame(0.2f);
		False(part);
	}

	[Theory]
	[InlineData(5, 3)]
	[InlineData(1, 1)]
	public void WavesSpawnWithinLimitsAndReloadAtTheNext(int maxInScene, int enemies) {
		waves.NumEnemyMaxInScene = maxInScene;
		var spawner = (Spawner) waves.SpawnerList[0].GetComponent(typeof(Spawner));
		Frame(0.1f);
		Frame(3.5f);
		Frame(3.5f);
		Equal(enemies, GameObject.FindGameObjectsWithTag("Enemy").Length);
		for (int i = 0; i < 40 && PlayerPrefs.GetInt("wave") < 2; i++) {
			Frame(0.5f);
		}
		Equal(0, spawner.NumSpawned);
		Frame(1.5f);
		Contains("screen: WAVE COMPLETE", output.ToString());
		Frame(0.5f);
		Frame(0);
		False(waves);
		Equal(2, ((WaveManager) Object.FindObjectOfType(typeof(WaveManager))).WaveNum);
	}
}
