using UnityEngine;

/// <summary>
/// Singleton holding the enemy waves of the real stages 1 to 180. Calls go in this order:
/// SetStageData(stage), GetTotalWaveNums, then GetNextWaveNum once per wave, which hands the waves
/// out in order.
/// </summary>
public class BattleStageData
{
	private static BattleStageData _instance;

	/// <summary>
	/// Seconds from the start of play (BattleStageManager's clock) to the first wave; each later
	/// wave starts when the one before has spawned all its enemies, as BattleStageManager also
	/// works out.
	/// </summary>
	public const float FIRST_WAVE_START_TIME = 10f;
	public const int MIN_WAVE_NUM = 3;
	/// <summary>
	/// One more wave every this many real stages, one more enemy per wave every ENEMY_PLUS_STAGES,
	/// and one more enemy kind every NEW_ENEMY_KIND_STAGES.
	/// </summary>
	public const int WAVE_PLUS_STAGES = 36;
	public const int ENEMY_PLUS_STAGES = 10;
	public const int NEW_ENEMY_KIND_STAGES = 7;

	/// <summary>
	/// One row per wave of a stage: enemy count at stage 1, seconds between two births, then the
	/// enemy kinds the wave cycles through, counted back from the newest kind the stage has (0 is
	/// the newest, 1 the one before; never below kind 1).
	/// </summary>
	private int[][] waveTemplates = new int[][]{
		new int[]{3, 4, 0},
		new int[]{4, 4, 0, 1},
		new int[]{5, 3, 1, 0, 2},
		new int[]{6, 3, 0, 2, 1},
		new int[]{6, 2, 2, 1, 0},
		new int[]{7, 2, 0, 1, 0, 2},
		new int[]{8, 2, 1, 0, 2, 0},
	};

	private int stage = 1;
	private int totalWaveNum;
	private int waveIndex;
	private float nextWaveStartTime;

	public static BattleStageData GetInstance()
	{
		if(_instance == null)
		{
			_instance = new BattleStageData();
		}
		return _instance;
	}

	private BattleStageData()
	{
	}

	/// <summary>
	/// Selects the real stage (1 to 180) and rewinds to its first wave.
	/// </summary>
	public void SetStageData(int targetStage)
	{
		stage = targetStage;
		totalWaveNum = MIN_WAVE_NUM + (stage - 1) / WAVE_PLUS_STAGES;
		waveIndex = 0;
		nextWaveStartTime = FIRST_WAVE_START_TIME;
	}

	public int GetTotalWaveNums()
	{
		return totalWaveNum;
	}

	/// <summary>
	/// Returns the enemy types of the next wave, one per enemy, as CDEnemyUnit ids (kind k is
	/// ENEMY_UNIT_TYPE_k_LEVEL_1).
	/// </summary>
	public int[] GetNextWaveNum(out int enemyNumber, out float startTime, out float birthTimeGap)
	{
		int[] template = waveTemplates[waveIndex];
		waveIndex++;

		int newestKind = 1 + (stage - 1) / NEW_ENEMY_KIND_STAGES;
		if(newestKind > CDEnemyUnit.ENEMY_TOTAL_TYPE)
		{
			newestKind = CDEnemyUnit.ENEMY_TOTAL_TYPE;
		}

		enemyNumber = template[0] + (stage - 1) / ENEMY_PLUS_STAGES;
		birthTimeGap = template[1];
		startTime = nextWaveStartTime;
		nextWaveStartTime += birthTimeGap * enemyNumber;

		int[] enemies = new int[enemyNumber];
		for(int i = 0; i < enemyNumber; i++)
		{
			int kind = newestKind - template[2 + i % (template.Length - 2)];
			if(kind < 1)
			{
				kind = 1;
			}
			enemies[i] = (kind - 1) * CDEnemyUnit.ENEMY_TYPE_GAP + 1;
		}
		return enemies;
	}
}
