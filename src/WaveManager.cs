/*
 * Runs enemy waves. Every TimeSpawn seconds each spawner may spawn one enemy while the scene cap
 * and the wave's quota allow it. Once the quota is spawned and no Enemy-tagged object remains,
 * NextWave saves the next wave number, resets the spawners and reloads the scene.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveManager : MonoBehaviour
{
	public GameObject[] SpawnerList;

	public int WaveNum;

	public int[] NumEenemyWave;

	public int NumEnemyInWaveMax;

	public int NumEnemyMaxInScene = 5;

	public float TimeSpawn = 3f;

	public float TimeBeforeStartWave = 7f;

	private int NumEnemy;

	private Spawner[] spawner;

	private float lastspawn;

	public bool spawnenable;

	public virtual void Start()
	{
		lastspawn = Time.time;
		spawnenable = true;
		WaveNum = PlayerPrefs.GetInt("wave");
		// An unset key reads as 0, so a fresh save starts at wave 1.
		if (WaveNum == 0)
		{
			WaveNum = 1;
		}
		spawner = new Spawner[SpawnerList.Length];
		for (int i = 0; SpawnerList.Length > i; i++)
		{
			spawner[i] = (Spawner)SpawnerList[i].GetComponent(typeof(Spawner));
		}
	}

	public virtual void Update()
	{
		if (spawnenable)
		{
			// Waves past the array's end keep the previous quota.
			if (NumEenemyWave.Length > WaveNum)
			{
				NumEnemyInWaveMax = NumEenemyWave[WaveNum];
			}
			bool spawndue = false;
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			if (NumEnemy >= NumEnemyInWaveMax && enemies.Length <= 0)
			{
				// NextWave clears spawnenable before its first yield, so this starts only once.
				StartCoroutine_Auto(NextWave());
			}
			if (Time.time > lastspawn + TimeSpawn)
			{
				spawndue = true;
				lastspawn = Time.time;
			}
			int enemycount = enemies.Length;
			if (spawndue)
			{
				for (int i = 0; spawner.Length > i; i++)
				{
					// Checked per spawner, so with a cap of 5 and 4 enemies present only the first
					// spawner fires.
					if (enemycount < NumEnemyMaxInScene && NumEnemy < NumEnemyInWaveMax)
					{
						spawner[i].Spawn();
						NumEnemy++;
						enemycount++;
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator NextWave()
	{
		spawnenable = false;
		WaveNum++;
		PlayerPrefs.SetInt("wave", WaveNum);
		if (NumEenemyWave.Length > WaveNum)
		{
			NumEnemyInWaveMax = NumEenemyWave[WaveNum];
		}
		for (int i = 0; spawner.Length > i; i++)
		{
			spawner[i].Reset();
		}
		NumEnemy = 0;
		if (FindObjectOfType(typeof(GameUI)))
		{
			((GameUI)FindObjectOfType(typeof(GameUI))).ShowMessage("WAVE COMPLETE", 2f);
		}
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("planetscene");
	}

	public virtual void Main()
	{
	}
}
