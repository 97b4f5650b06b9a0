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

	private int NumEenemy;

	private Spawner[] spawner;

	private float timetemp;

	public bool spawnenable;

	public virtual void Start()
	{
		timetemp = Time.time;
		spawnenable = true;
		// GetInt yields 0 when no wave is saved, so 0 means start at wave 1; index 0 of
		// NumEenemyWave is never read.
		int num = PlayerPrefs.GetInt("wave");
		if (num == 0)
		{
			num = 1;
		}
		WaveNum = num;
		spawner = new Spawner[SpawnerList.Length];
		for (int i = 0; SpawnerList.Length > i; i++)
		{
			spawner[i] = (Spawner)SpawnerList[i].gameObject.GetComponent(typeof(Spawner));
		}
	}

	public virtual void Update()
	{
		if (spawnenable)
		{
			// Past the end of NumEenemyWave, the last wave's total carries over.
			if (NumEenemyWave.Length > WaveNum)
			{
				NumEnemyInWaveMax = NumEenemyWave[WaveNum];
			}
			bool flag = false;
			GameObject[] array = null;
			array = GameObject.FindGameObjectsWithTag("Enemy");
			if (NumEenemy >= NumEnemyInWaveMax && array.Length <= 0)
			{
				StartCoroutine_Auto(NextWave());
			}
			if (!(Time.time <= timetemp + TimeSpawn))
			{
				flag = true;
				timetemp = Time.time;
			}
			int num = array.Length;
			if (flag)
			{
				for (int i = 0; spawner.Length > i; i++)
				{
					if (num < NumEnemyMaxInScene && NumEenemy < NumEnemyInWaveMax)
					{
						spawner[i].Spawn();
						NumEenemy++;
						// Counted locally so later spawners in this tick respect the on-screen
						// limit.
						num++;
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator NextWave()
	{
		// Cleared first so Update cannot start this coroutine again during the two-second wait.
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
		NumEenemy = 0;
		if ((bool)FindObjectOfType(typeof(GameUI)))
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
