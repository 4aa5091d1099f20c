/*
 * Schedules a stage's enemy spawns in waves. InitStageData loads each wave's enemy list, count,
 * start time and spawn gap from BattleStageData, then pushes each later wave's start back until
 * the previous wave's spawns finish. CheckNextWaveEnemy, called with elapsed seconds, opens waves
 * in order and spawns at most one enemy per call through BattleEngine. InitStageData must run
 * first.
 */
using UnityEngine;

public class BattleStageManager
{
	public const int SPRITE_DEPTH_PLUS_AMOUNT = -20;

	static BattleStageManager _instance;
	
	
	private int totalWaveNum=1;
	/// <summary>
	/// One-based number of the next wave to open, so the wave now spawning sits at array index
	/// nextWaveIndex-2.
	/// </summary>
	private int nextWaveIndex=1;
	
	private int nextEnemyIndex=1;
	
	private float[] waveStartTime;
	private int[] waveEnemyNumber;
	private float[] waveBirthTimeGap;
	private int[][] waveEnemyList;
	
	private BattleStageManager ()
	{
	}
	
	public static BattleStageManager GetInstance ()
	{
		if (_instance == null) {
			_instance = new BattleStageManager ();
		}
		return _instance;
	}
	
	public int TotalWaveNum {
		get {return totalWaveNum;}
	}
	
	public int NextWave {
		get {return nextWaveIndex-1;}
	}
	
	public void InitStageData (int targetStage)
	{
		bool toLog = false;
		if (toLog) {
			Debug.Log ("InitStageData  ------------------------ targetStage=" + targetStage);
		}
		BattleMapManager.GetInstance ().InitStageData (targetStage);
		BattleStageData.GetInstance ().SetStageData (targetStage);
		totalWaveNum = BattleStageData.GetInstance ().GetTotalWaveNums ();
		waveStartTime = new float[totalWaveNum];
		waveEnemyNumber = new int[totalWaveNum];
		waveBirthTimeGap = new float[totalWaveNum];
		waveEnemyList = new int[totalWaveNum][];
		for (int i=0; i<totalWaveNum; i++) {
			waveEnemyList [i] = BattleStageData.GetInstance ().
				GetNextWaveNum (out waveEnemyNumber [i], out waveStartTime [i], out waveBirthTimeGap [i]);
			if (toLog) {
				Debug.Log ("waveEnemyNumber=" + waveEnemyNumber [i] + ", waveStartTime=" + waveStartTime [i]);
			}
			
		}
		nextWaveIndex = 1;
		
		//fix the start time.
		float startTime = waveStartTime [0];
		// Each wave starts after the previous wave's count times its gap: start 5, gap 2, 3
		// enemies gives 11 for the next wave.
		for (int i=1; i<totalWaveNum; i++) {
			startTime += waveBirthTimeGap [i - 1] * waveEnemyNumber [i - 1];
			waveStartTime [i] = startTime;
		}
		
		
	}
	
	public bool NoMoreEnemy ()
	{
		// True only once the last wave has opened and spawned all its enemies.
		if (nextWaveIndex > totalWaveNum && nextEnemyIndex > waveEnemyNumber [nextWaveIndex - 2]) {
			return true;
		} else {
			return false;
		}
	}
	
	public void CheckNextWaveEnemy (float seconds)
	{
		// A wave opens only when its time is reached and the previous wave has spawned every
		// enemy.
		if (nextWaveIndex <= totalWaveNum && seconds >= waveStartTime [nextWaveIndex-1]
			&& (nextWaveIndex == 1 || nextEnemyIndex > waveEnemyNumber [nextWaveIndex - 2])) {
			
			BattleEngine.GetInstance ().ShowBattleMessage ("Wave " + nextWaveIndex + " is coming!");
			nextWaveIndex++;
			nextEnemyIndex = 1;
		}
		
		// Enemy k of the current wave is due at its wave start plus k-1 gaps: start 11, gap 2,
		// third enemy at 15.
		if (nextWaveIndex > 1 && nextEnemyIndex <= waveEnemyNumber [nextWaveIndex - 2]
			&& seconds >= waveStartTime [nextWaveIndex - 2] + (nextEnemyIndex - 1) * waveBirthTimeGap [nextWaveIndex - 2]) {
			
			BattleEngine.GetInstance ().BirthAEnemyWithType (waveEnemyList [nextWaveIndex - 2] [nextEnemyIndex - 1]);
			
			nextEnemyIndex++;
			
			if (nextEnemyIndex > waveEnemyNumber [nextWaveIndex - 2] && nextWaveIndex > totalWaveNum) {
				BattleEngine.GetInstance ().ShowBattleMessage ("All waves finished!");
			}
			
		}
		
		
	}
	
	
}
