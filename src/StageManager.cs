/*
 * Keeps the current stage's grid of cell codes and its goal counters in one lazily created
 * instance, and stores per-stage progress in PlayerPrefs through static members: best score,
 * stars, lock state, highest stage and the first-launch flag. The constructor and ReInitStageData
 * both pull layout, mode, moves and cube-type count from StageData, copy the row and column counts
 * into GameEngine, and then call GetStageParams to load the targets for that mode. During play,
 * AddGatherType and AddGatherTypeN raise the gather counters, refresh the top banner and push
 * CaculateScores into GameView. The Background* and SetBackground* pairs read and overwrite single
 * grid cells. For some gather types, progress is counted from the grid or from GameEngine on each
 * call rather than kept in a counter.
 */
using UnityEngine;

public class StageManager 
{
	//stage type
	public const int STAGE_NORMAL = 1;
	public const int STAGE_HARD   = 2;
	public const int STAGE_HELL   = 3;
	
	//game modes
	public const int STAGE_MODE_SCORE	 	= 1;
	public const int STAGE_MODE_MUD_CLEAR	= 2;
    public const int STAGE_MODE_GATHER 		= 3;
    public const int STAGE_MODE_DIAMOND		= 4;
	public const int STAGE_MODE_MUSHROOM	= 5;
	public const int STAGE_MODE_RESCUE		= 6;
	public const int STAGE_MODE_ENEMY		= 7;
	public const int STAGE_MODE_RESCUE_FROM_MUD		= 8;
	public const int STAGE_MODE_COLOR_SQE	= 9;
	public const int STAGE_MODE_EGG			= 10;
	public const int STAGE_MODE_FLOWER		= 11;
	public const int STAGE_MODE_PIG			= 12;
	public const int STAGE_MODE_BOSS		= 13;
	
	/// <summary>
	/// Index bound used by GetColorSeq and GetColorSeqCubeType, so indices 0 to 6 pass. The arrays
	/// must be at least this long, because the check never consults their Length.
	/// </summary>
	private const int MAX_COLOR_SEQ_COUNT	= 7;
	
	/// <summary>
	/// Filled by StageData.GetStageData through an out parameter in the constructor and in
	/// ReInitStageData. The default here only stands until the first load.
	/// </summary>
	private int _stageMode = STAGE_MODE_SCORE;//1 score, 2 mud clear
	public int StageMode
	{
		get
		{
			return _stageMode;
		}
	}
	
	/// <summary>
	/// Multiplier applied by BossTarget to the loaded boss target. For example, 0.5 with a target
	/// of 45 gives (int)22.5 = 22.
	/// </summary>
	private float _bossLifePercent = 1.0f;
	public float BossLifePercent
	{
		get{
			return _bossLifePercent;
		}
		set{
			_bossLifePercent = value;
		}
	}
	
	private static StageManager _instance = null;
	
	/// <summary>
	/// PlayerPrefs key prefixes. The stage number is appended as decimal text; for the lock and
	/// star keys, the difficulty code is inserted before it.
	/// </summary>
	private const string HIGHEST_STAGE_RECORD_PREFIX 	= "HighestStageRecord";
	private const string LOCK_RECORD_PREFIX 			= "StageLockRecord";
	private const string STAR_RECORD_PREFIX 			= "StarLockRecord";
	private const string SCORE_RECORD_PREFIX 			= "StarScoreRecord";
	
	public const string FIRST_LAUNCH_RECORD_PREFIX 		= "FirstLaunchRecordPrefix";
	
	/// <summary>
	/// Field initializers run before the constructor body and call GameEngine.GetInstance(), so
	/// GameEngine must be usable before the first GetInstance here. The constructor then overwrites
	/// both values with the loaded stage size.
	/// </summary>
	private int row = GameEngine.GetInstance().row;
	private int colum = GameEngine.GetInstance().colum;
	
	private int _cubeTypeCount;
	public int cubeTypeCount
	{
		get
		{
			return _cubeTypeCount;
		}
	}
	
	/// <summary>
	/// The instance loads stage 1 when it is built; other stages need ReInitStageData.
	/// </summary>
	private int _currentStage = 1;
	/// <summary>
	/// Grid of cell codes indexed [row, column]. It is allocated once as 80x10 in the constructor
	/// and refilled in place by GetStageData through ref. Every accessor bounds-checks against row
	/// and colum from the last load, not against the array size.
	/// </summary>
	private int[,] _stageData;
	private int wallNum;
	/// <summary>
	/// _stageOrigMoves is captured right after each load, so TargetMoves keeps reporting the
	/// starting count while StageMoves goes down.
	/// </summary>
	private int _stageMoves;
	private int _stageOrigMoves;
	
	//the max score
	private int _fullScore = 0;		
	
	private int _targetScore = 0;	
	
	private int _colorSeqCount = 0;
	public int ColorSeqCount
	{
		get
		{
			return _colorSeqCount;
		}
		// The setter caps the value from above only. With a target of 5, assigning 8 stores 5,
		// while a negative value is stored as given.
		set
		{
			_colorSeqCount = value;
			if( _colorSeqCount > _targetColorSeqCount )
			{
				_colorSeqCount = _targetColorSeqCount;
			}
		}
	}
	
	
	public int CubeTypeCount
	{
		get
		{
			return _cubeTypeCount;
		}
	}
	
	private int _targetColorSeqCount = 0;
	public int TargetColorSeqCount
	{
		get
		{
			return _targetColorSeqCount;
		}
	}
	public int[] _colorSeq;
	/// <summary>
	/// Returns 0 for any index outside 0 to 6 instead of throwing.
	/// </summary>
	public int GetColorSeq( int ti )
	{
		if( ti < 0 || ti >= MAX_COLOR_SEQ_COUNT )
			return 0;
		
		return _colorSeq[ti];
	}
	private int[] _colorSeqCubeType;
	public int GetColorSeqCubeType( int ti )
	{
		if( ti < 0 || ti >= MAX_COLOR_SEQ_COUNT )
			return 0;
		
		return _colorSeqCubeType[ti];
	}
	

	//STAGE_MODE_GATHER
	private int _gatherNum1;
	private int _gatherNum2;
	private int _gatherNum3;
	private int _gatherNum4;
	
	private int _gatherTarget1;
	private int _gatherTarget2;
	private int _gatherTarget3;
	private int _gatherTarget4;
	
	/// <summary>
	/// These flags are assigned only in the gather branch of GetStageParams. In other modes they
	/// keep the values from an earlier load, or false.
	/// </summary>
	private bool _gatherTarget1Enabel = false;
	private bool _gatherTarget2Enabel = false;
	private bool _gatherTarget3Enabel = false;
	private bool _gatherTarget4Enabel = false;
	/// <summary>
	/// Any index other than 1 to 4 yields false.
	/// </summary>
	public bool GatherTargetEnable( int i )
	{
		switch( i )
		{
		case 1:
			return _gatherTarget1Enabel;
		case 2:
			return _gatherTarget2Enabel;
		case 3:
			return _gatherTarget3Enabel;
		case 4:
			return _gatherTarget4Enabel;
		}
		
		return false;
	}
	
	//STAGE_MODE_DIAMOND
	private int _diamondNum = 0;
	private int _targetDiamondNum = 0; 
	
	//STAGE_MODE_MUSHROOM
	private int _mushroomNum = 0;
	private int _targetMushroomNum = 0;
	
	//STAGE_MODE_ENEMY
	private int _targetEnemyNum = 0;
	
	//STAGE_MODE_EGG
	private int _eggNum = 0;
	private int _targetEggNum = 0;
	
	//STAGE_MODE_FLOWER
	private int _flowerNum = 0;
	private int _targetFlowerNum = 0;
	
	//STAGE_MODE_PIG
	private int _pigNum = 0;
	private int _targetPigNum = 0;
	
	
	//BOSS
	private int _bossTarget;
	/// <summary>
	/// The loaded target scaled by BossLifePercent and truncated. With a target of 45 and a percent
	/// of 1.0 this returns 45.
	/// </summary>
	public int BossTarget
	{
		get
		{
			return (int)( _bossTarget*BossLifePercent );
		}
	}
		
	/// <summary>
	/// AddGatherTypeN adds to _bossCubeNum whenever a cube type matches one of the three boss
	/// types. GetStageParams resets it to 0 on each boss-stage load.
	/// </summary>
	private int _bossCubeNum = 0;
	private int _bossCubeType1 = 0;
	private int _bossCubeType2 = 0;
	private int _bossCubeType3 = 0;
	/// <summary>
	/// An index outside 1 to 4 falls back to credit 1 instead of returning 0.
	/// </summary>
	public int GetRescueCredit( int ind )
	{
		switch( ind )
		{
		case 1:
			return _rescueCredit1;
		case 2:
			return _rescueCredit2;
		case 3:
			return _rescueCredit3;
		case 4:
			return _rescueCredit4;
		}
		
		return _rescueCredit1;
	}
	
	//STAGE_MODE_RESCUE_FROM_MUD
	private int _rescueNum = 0;
	public int RescueNum
	{
		get
		{
			return _rescueNum;
		}
		// Any assignment adds exactly one, whatever the assigned value, so writing RescueNum = 0
		// still increases the count.
		set
		{
			_rescueNum ++;
		}
	}
	
	private int _targetRescueNum=0;
	public int TargetRescueNum
	{
		get
		{
			return _targetRescueNum;
		}
	}
	
	private int _rescueCredit1;
	private int _rescueCredit2;
	private int _rescueCredit3;
	private int _rescueCredit4;
	
	public int PigNum
	{
		get
		{
			return _pigNum;
		}
	}
	public int PigTarget
	{
		get
		{
			return _targetPigNum;
		}
	}
	
	
	public int FlowerNum
	{
		get
		{
			return _flowerNum;
		}
	}
	
	public int FlowerTarget
	{
		get
		{
			return _targetFlowerNum;
		}
	}
	
	public int EggNum
	{
		get
		{
			return _eggNum;
		}
	}
	
	public int EggTarget
	{
		get
		{
			return _targetEggNum;
		}
	}
	
	public int EnemyNum
	{
		get
		{
			// Not stored; the count is asked from GameEngine on every read.
			return GameEngine.GetInstance().CubeEnemyNum();
		}
	}
	
	/// <summary>
	/// Counts cells holding 8, 19 or 20, the codes tested by BackgroundBlockMushroom,
	/// BackgroundBlockMushroom1 and BackgroundBlockMushroom2. Unlike GetCurrentMushroomNum, it does
	/// not add the codes 34 to 45.
	/// </summary>
	public int MushroomNum
	{
		get
		{
			int num = 0;
			for( int i = 0; i < row; i ++ )
			{
				for( int j = 0; j < colum; j ++ )
				{
					if( _stageData[i,j] == 8 || _stageData[i,j] == 19 || _stageData[i,j] == 20 )
					{
						num++;
					}
				}
			}
			
			return num;
		}
	}
	
	public int TargetMushroomNum
	{
		get
		{
			return _targetMushroomNum;
		}
	}
	public int TargetEnemyNum
	{
		get
		{
			return _targetEnemyNum;
		}
	}
	
	//to check if we should gather diamonds
	public bool IsDiamondGather()
	{
		// True when any of the four slots reports gather type 100 through GameEngine. DiamondNum
		// and TargetDiamondNum test the same value through StageData.GetGatherType.
		if (GameEngine.GetInstance().GetGatherType(1)==100)
		{
			return true;
		}
		else if (GameEngine.GetInstance().GetGatherType(2)==100)
		{
			return true;
		}
			
		else if (GameEngine.GetInstance().GetGatherType(3)==100)
		{
			return true;
		}
		
		else if (GameEngine.GetInstance().GetGatherType(4)==100)
		{
			return true;
		}
		return false;
	}
	
	public bool IsDiamondForbiddenBirthInColum(int c) 
	//to check if this column is in the Diamond-Forbidden warehouse.
	{
		// Delegates to StageData for the current stage's column setting.
		return StageData.GetInstance().DiamondForbiddenBirthInColum(c);
	}

	
	public int DiamondNum
	{
		get
		{
			// Only the lowest slot whose type is 100 is reported. If slots 2 and 4 both have that
			// type, _gatherNum2 is returned. With no such slot, the result is 0.
			if(GetGatherType(1)==100)
			{
				return _gatherNum1;
			}
			else if(GetGatherType(2)==100)
			{
				return _gatherNum2;
			}
			else if(GetGatherType(3)==100)
			{
				return _gatherNum3;
			}
			else if(GetGatherType(4)==100)
			{
				return _gatherNum4;
			}
			return 0;
		}
	}
	
	public int TargetDiamondNum
	{
		get
		{
			if(GetGatherType(1)==100)
			{
				return _gatherTarget1;
			}
			if(GetGatherType(2)==100)
			{
				return _gatherTarget2;
			}
			if(GetGatherType(3)==100)
			{
				return _gatherTarget3;
			}
			if(GetGatherType(4)==100)
			{
				return _gatherTarget4;
			}
			return 0;
		}
	}
	
	public int TargetMoves
	{
		get
		{
			// The move count captured at load time, not the remaining moves.
			return _stageOrigMoves;
		}
	}
	
	public int StageMoves
	{
		get
		{
			return _stageMoves;
		}
		set
		{
			_stageMoves = value;
			// Clamps at zero. With 1 move left, subtracting 3 stores 0 rather than -2.
			if( _stageMoves < 0 )
			{
				_stageMoves = 0;
			}
		}
	}
	
	public int FullScore
	{
		get
		{
			return _fullScore;
		}
	}
	
	public int TargetScore
	{
		get
		{
			return _targetScore;
		}
	}
	
	public void Update()
	{
	}
	
	/// <summary>
	/// In boss mode, returns the boss cubes collected as a percent of BossTarget. Otherwise each
	/// enabled slot with a positive target contributes its share of the combined target, scaled by
	/// its progress capped at 1, and the sum is turned into a percent. When every enabled target is
	/// met, the raw ratio of all collected to all targeted is returned instead, which can exceed
	/// 100.
	/// </summary>
	public int CaculateScores()
	{
		float cal1, cal2, cal3, cal4, star1, star2, star3, star4;
		// Both totals add all four slots, whether or not they are enabled. Disabled slots with a
		// target of 0 add nothing.
		int total = _gatherTarget1 + _gatherTarget2 + _gatherTarget3 + _gatherTarget4;
		int total2 = _gatherNum1 + _gatherNum2 + _gatherNum3 + _gatherNum4;
		
		cal1 = 1.0f*_gatherTarget1/total;
		cal2 = 1.0f*_gatherTarget2/total;
		cal3 = 1.0f*_gatherTarget3/total;
		cal4 = 1.0f*_gatherTarget4/total;

		// The boss check comes after the shares are computed but ignores them. For example, 12
		// cubes against a BossTarget of 50 gives 1200/50 = 24.
		if( StageMode == STAGE_MODE_BOSS )
		{
			return _bossCubeNum*100/BossTarget;
		}
		
		//caculate star1
		if( GatherTargetEnable(1) == false || _gatherTarget1 <= 0 )
		{
			star1 = 0.0f;
		}
		else if( _gatherNum1 >= _gatherTarget1 )
		{
			star1 = cal1;
		}
		else
		{
			star1 = cal1*1.0f*_gatherNum1/_gatherTarget1;
		}
		
		//caculate star2
		if( GatherTargetEnable( 2 ) == false || _gatherTarget2 <= 0 )
		{
			star2 = 0.0f;
		}
		else if( _gatherNum2 >= _gatherTarget2 )
		{
			star2 = cal2;
		}
		else
		{
			star2 = cal2*1.0f*_gatherNum2/_gatherTarget2;
		}
		
		//caculate star3
		if( GatherTargetEnable( 3 ) == false || _gatherTarget3 <= 0 )
		{
			star3 = 0.0f;
		}
		else if( _gatherNum3 >= _gatherTarget3 )
		{
			star3 = cal3;
		}
		else
		{
			star3 = cal3*1.0f*_gatherNum3/_gatherTarget3;
		}
		
		//caculate star4
		if( GatherTargetEnable( 4 ) == false || _gatherTarget4 <= 0 )
		{
			star4 = 0.0f;
		}
		else if( _gatherNum4 >= _gatherTarget4 )
		{
			star4 = cal4;
		}
		else
		{
			star4 = cal4*1.0f*_gatherNum4/_gatherTarget4;
		}
		
		// Completion is judged through GetGatherNum and GetGatherTarget. For some gather types
		// these are derived from the grid, the flower count or the enemy count, not from
		// _gatherNumN. So this test can disagree with the star shares computed above.
		bool isTargetAllReached = true;
		if (_gatherTarget1Enabel && (GetGatherNum(1)<GetGatherTarget(1)))
		{
			isTargetAllReached = false;
		}
		if (_gatherTarget2Enabel && (GetGatherNum(2)<GetGatherTarget(2)))
		{
			isTargetAllReached = false;
		}
		if (_gatherTarget3Enabel && (GetGatherNum(3)<GetGatherTarget(3)))
		{
			isTargetAllReached = false;
		}
		if (_gatherTarget4Enabel && (GetGatherNum(4)<GetGatherTarget(4)))
		{
			isTargetAllReached = false;
		}
		
		
		// Example with targets 10 and 30 (total 40). With counts 5 and 30, the shares are 0.25 and
		// 0.75, and star1 = 0.25 × 5/10 = 0.125. Not all targets are reached, so the result is
		// (0.125 + 0.75) × 100 = 87. With counts 12 and 30, both targets are met and the result is
		// 42 × 100 / 40 = 105.
		if (isTargetAllReached)
		{
			return total2*100/total;
		}
		else
		{
			return (int)((star1 + star2 + star3 + star4)*100.0f);	
		}
	}
	
	public void GetStarsFillAmount( out float f1, out float f2, out float f3 )
	{
		// All three outputs are always 0.
		f1 = f2 = f3 = 0.0f;
	}
	
	
	//score
	public static int StageScore( int stage )
	{
		// The best recorded score. It is 0 for a stage outside 1 to MapPanel.STAGE_NUM and 0 when
		// no key exists. The bound here is STAGE_NUM, while the lock and star methods use
		// TOTAL_STAGE_NUM.
		if( stage < 1 || stage > MapPanel.STAGE_NUM )
			return 0;
		
		int score = PlayerPrefs.GetInt( SCORE_RECORD_PREFIX + stage.ToString(), 0 );
		return score;
	}
	
	public static void SetStageScore( int stage, int score )
	{
		if( stage < 1 || stage > MapPanel.STAGE_NUM )
			return ;
		int sscore = PlayerPrefs.GetInt( SCORE_RECORD_PREFIX + stage.ToString(), 0 );
		// A score can only go up. An equal or lower score returns before anything is saved, so the
		// leaderboard and server calls below run only on a new best.
		if( sscore >= score )
			return ;
		
		
		PlayerPrefs.SetInt( SCORE_RECORD_PREFIX + stage.ToString(), score );
		
		PlayerPrefs.Save();
		
		//refresh registered score
		ParseConnection.GetInstance().UpdateMyScoresToLocal();
		FacebookLeaderboardPannel.GetInstance().ConstructScoresLeaderBoard( stage );
                ParseConnection.GetInstance().UpdateLocalScoreToServer();	
	}
	
	//highest stage record
	public static int HighestStage 
	{
		get
		{
			// Clamped on read to TOTAL_STAGE_NUM - 1, even if a larger value was stored. A missing
			// key gives 0.
			int highest = PlayerPrefs.GetInt( HIGHEST_STAGE_RECORD_PREFIX, 0 );
			if( highest > MapPanel.TOTAL_STAGE_NUM - 1 )
			{
				highest = MapPanel.TOTAL_STAGE_NUM - 1;
			}
			return highest; 
		}
		set
		{
			int highest = PlayerPrefs.GetInt( HIGHEST_STAGE_RECORD_PREFIX, 0 );
			Debug.Log("StageManager   current highest=" +highest+", next highest="+value );
			// Only an increase is written. Assigning a lower or equal value just logs.
			if( highest < value )
			{
				PlayerPrefs.SetInt( HIGHEST_STAGE_RECORD_PREFIX, value );
				PlayerPrefs.Save();
			}
		}
	}
	
	//stage locked record
	public static bool StageLocked( int stage, int diffMode )
	{
		// An invalid stage or difficulty counts as locked.
		if( stage < 1 || stage > MapPanel.TOTAL_STAGE_NUM )
			return true;
		if( diffMode != StageManager.STAGE_NORMAL && diffMode != StageManager.STAGE_HARD && diffMode != StageManager.STAGE_HELL )
			return true;
		
		// A missing key defaults to 1, which means locked. Stage 1 unlocks itself on the first
		// read that finds it locked: it writes 0 through SetStageLocked, so reading the state has
		// a save as a side effect.
		int locked = PlayerPrefs.GetInt(LOCK_RECORD_PREFIX+diffMode +stage.ToString(), 1);//1 for locked, 0 unlocked
		if( locked == 1 && stage == 1 )
		{
			SetStageLocked( 1, false, diffMode );
			return false;
		}
		else if( locked == 1 )
		{
			return true;
		}
		
		return false;
	}
	public static void SetStageLocked( int stage, bool locked, int diffMode )
	{
		if( stage < 1 || stage > MapPanel.TOTAL_STAGE_NUM )
			return ;
		if( diffMode != StageManager.STAGE_NORMAL && diffMode != StageManager.STAGE_HARD && diffMode != StageManager.STAGE_HELL )
			return ;
		//notify facebook leader board pannel
		if( stage > 1 )
		{
			// Runs for every stage above 1 on every call, even when locking, and tells the
			// leaderboard that the previous stage is finished.
			FacebookLeaderboardPannel.GetInstance().NotifyStageFinished( stage - 1 );
		}
		
		Debug.Log("StageManager   SetStageLocked    stage="+stage + ", lock="+locked + ", diffMode="+diffMode );
		
		
		// The previous value is read before the overwrite. Only a change from locked to unlocked
		// triggers the score sync below, and only if ParseConnection.GetInstance() is not null.
		int originLocked = PlayerPrefs.GetInt(LOCK_RECORD_PREFIX+diffMode +stage.ToString(), 1);//1 for locked, 0 unlocked
		PlayerPrefs.SetInt( LOCK_RECORD_PREFIX+diffMode +stage.ToString(), locked?1:0 );
		
		PlayerPrefs.Save();
		
		if( originLocked == 1 && locked == false && ParseConnection.GetInstance() != null )
		{
			ParseConnection.GetInstance().UpdateMyScoresToLocal();	
			ParseConnection.GetInstance().UpdateLocalScoreToServer();
		}
	}
	
	//stage star record
	public static int TotalStageStars()
	{
		int sum = 0;
		// Adds the stars of all three difficulties for stages 1 to TOTAL_STAGE_NUM. Stages with no
		// record add 0.
		for( int i = 1; i <= MapPanel.TOTAL_STAGE_NUM; i ++ )
		{
			sum += StageStars( i, STAGE_NORMAL ) + StageStars( i, STAGE_HARD ) + StageStars( i, STAGE_HELL );
		}
		
		return sum;
	}
	public static int StageStars( int stage, int diffMode )
	{
		if( stage < 1 || stage > MapPanel.TOTAL_STAGE_NUM )
			return 0;
		if( diffMode != StageManager.STAGE_NORMAL && diffMode != StageManager.STAGE_HARD && diffMode != StageManager.STAGE_HELL )
			return 0;
		
		int star = PlayerPrefs.GetInt(STAR_RECORD_PREFIX+diffMode + stage.ToString(), 0 );
		
		return star;
	}
	
	public static void SetStageStars( int stage, int star, int diffMode )
	{
		if( stage < 1 || stage > MapPanel.TOTAL_STAGE_NUM )
			return ;
		if( diffMode != StageManager.STAGE_NORMAL && diffMode != StageManager.STAGE_HARD && diffMode != StageManager.STAGE_HELL )
			return ;
		
		// Stars only go up, the same rule as SetStageScore. A lower or equal count leaves the
		// record and saves nothing.
		int sstar = PlayerPrefs.GetInt(STAR_RECORD_PREFIX+diffMode + stage.ToString(), 0 );
		if( sstar >= star )
			return ;
		
		PlayerPrefs.SetInt( STAR_RECORD_PREFIX+diffMode + stage.ToString(), star );
		
		PlayerPrefs.Save();
	}
	
	private StageManager()
	{
		// Order matters here. The grid must exist before GetStageData fills it. The mode must be
		// loaded before GetStageParams switches on it. Row and column are copied both here and
		// into GameEngine, so the bounds checks and GameEngine's loops use the same size.
		_stageData = new int[80, 10];
		wallNum = StageData.GetInstance().GetStageData( _currentStage, ref _stageData, out _stageMode, out _stageMoves, out _cubeTypeCount);
		_stageOrigMoves = _stageMoves;
		row = GameEngine.GetInstance().row = StageData.GetInstance().GetStageRow();
		colum = GameEngine.GetInstance().colum = StageData.GetInstance().GetStageColum();
		
		GetStageParams();
		// A missing key gives 1, so a fresh install counts as the first launch.
		firstLaunch = PlayerPrefs.GetInt( FIRST_LAUNCH_RECORD_PREFIX, 1 );
	}
	
	private static StageManager _GetInstance()
	{
		// Created on the first call and reused afterwards. Stage 1 is loaded only at that first
		// creation.
		if (_instance == null)
		{
			_instance = new StageManager();
		}
		
		return _instance;
	}
	
	public static StageManager GetInstance()
	{
		return _GetInstance();
	}
	
	private int firstLaunch = 1;
	
	public bool IsFirstLaunch()
	{
		return firstLaunch == 1 ? true : false;
	}
	
	public void DisableFirstLaunch()
	{
		// Updates the cached flag and the stored key together, so IsFirstLaunch turns false right
		// away without reloading.
		firstLaunch = 0;
		PlayerPrefs.SetInt( FIRST_LAUNCH_RECORD_PREFIX, firstLaunch );
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Writes PlayerPrefs directly. It skips the setters' only-raise rule and their leaderboard and
	/// server calls. For t = 3, stages 2 to 4 are unlocked in all three difficulties with score 150
	/// and 5 stars, the highest stage becomes 3, and stages 5 to TOTAL_STAGE_NUM are locked with
	/// score 0 and 0 stars.
	/// </summary>
	public void SetToStage( int t )
	{
		for( int i = 1; i <= t; i ++ )
		{
			// The literal keys here are LOCK_RECORD_PREFIX or STAR_RECORD_PREFIX followed by the
			// difficulty code 1, 2 or 3, matching the keys that StageLocked and StageStars read.
			PlayerPrefs.SetInt( "StageLockRecord1" + (i+1 ).ToString(), 0 );
			PlayerPrefs.SetInt( "StageLockRecord2" + (i+1 ).ToString(), 0 );
			PlayerPrefs.SetInt( "StageLockRecord3" + (i+1 ).ToString(), 0 );
			PlayerPrefs.SetInt( SCORE_RECORD_PREFIX + (i+1 ).ToString(), 150 );
		
			PlayerPrefs.SetInt( "StarLockRecord1" + (i+1 ).ToString(), 5 );
			PlayerPrefs.SetInt( "StarLockRecord2" + (i+1 ).ToString(), 5 );
			PlayerPrefs.SetInt( "StarLockRecord3" + (i+1 ).ToString(), 5 );
		}
		
		PlayerPrefs.SetInt( HIGHEST_STAGE_RECORD_PREFIX, t );
		for( int i = t+1; i < MapPanel.TOTAL_STAGE_NUM; i ++ )
		{
			PlayerPrefs.SetInt( "StageLockRecord1" + (i+1 ).ToString(), 1 );
			PlayerPrefs.SetInt( "StageLockRecord2" + (i+1 ).ToString(), 1 );
			PlayerPrefs.SetInt( "StageLockRecord3" + (i+1 ).ToString(), 1 );
			PlayerPrefs.SetInt( SCORE_RECORD_PREFIX + (i+1 ).ToString(), 0 );
		
			PlayerPrefs.SetInt( "StarLockRecord1" + (i+1 ).ToString(), 0 );
			PlayerPrefs.SetInt( "StarLockRecord2" + (i+1 ).ToString(), 0 );
			PlayerPrefs.SetInt( "StarLockRecord3" + (i+1 ).ToString(), 0 );
		}
		
		PlayerPrefs.SetInt( FIRST_LAUNCH_RECORD_PREFIX, 0 );
		
		PlayerPrefs.Save();
		
		
		// Called after the save, so boost data is reset against the rewritten progress.
		GameBottomBannerView.GetInstance().ResetBoostData();
	}
	
	public void ResetAllStages()
	{
	}
	
	public void ReInitStageData( int s )
	{
		_currentStage = s;
		
		// These reads use GameEngine's size from the previous stage, so that size is in force
		// during GetStageData. The size is replaced right after the load.
		row = GameEngine.GetInstance().row;
		colum = GameEngine.GetInstance().colum;
		wallNum = StageData.GetInstance().GetStageData( _currentStage, ref _stageData, out _stageMode, out _stageMoves, out _cubeTypeCount);
		_stageOrigMoves = _stageMoves;
		row = GameEngine.GetInstance().row = StageData.GetInstance().GetStageRow();
		colum = GameEngine.GetInstance().colum = StageData.GetInstance().GetStageColum();
		
		// Called last because it switches on the freshly loaded _stageMode. Counters not reset by
		// the branch for that mode keep the values from the previous stage.
		GetStageParams();
	}
	
	/// <summary>
	/// Counts whole columns, from the left, in which every row passes BackgroundWallSingle (code 1
	/// or 9). It stops at the first column with any other cell. With column 0 all walls and column
	/// 1 holding a 0, the result is 1. A grid of only walls returns colum.
	/// </summary>
	public int GetLeftGap()
	{
		int num = 0;
		
		for( int j = 0; j < GameEngine.GetInstance().colum; j ++ )
		{
			for( int i = 0; i < GameEngine.GetInstance().row; i ++ )
			{
				if( BackgroundWallSingle( i, j ) == false )
					return num;
			}
			num ++;
		}
		return num;
	}
	
	public int GetRightGap()
	{
		int num = 0;

		// The same scan as GetLeftGap, starting from the last column and moving left.
		for( int j = GameEngine.GetInstance().colum - 1; j >= 0 ; j -- )
		{
			for( int i = 0; i < GameEngine.GetInstance().row; i ++ )
			{
				if( BackgroundWallSingle( i, j ) == false )
					return num;
			}
			num ++;
		}
		return num;
	}
	
	public int GetTopGap()
	{
		int num = 0;
		
		// Row index row - 1 is treated as the top here, so the scan runs from the highest index
		// down.
		for( int i = GameEngine.GetInstance().row - 1; i >= 0; i -- )
		{
			for( int j = 0; j < GameEngine.GetInstance().colum; j ++ )
			{
				if( BackgroundWallSingle( i, j ) == false )
					return num;
			}
			
			num ++;
		}
		return num;
	}
	
	public int GetBottomGap()
	{
		int num = 0;
		
		// Counts full-wall rows starting from row index 0.
		for( int i = 0; i < GameEngine.GetInstance().row; i ++ )
		{
			for( int j = 0; j < GameEngine.GetInstance().colum; j ++ )
			{
				if( BackgroundWallSingle( i, j ) == false )
					return num;
			}
			
			num ++;
		}
		return num;
	}
	
	public int GetToppestRow()
	{
		// Asks StageData directly for the size, not the cached row field; the two match after a
		// load.
		return StageData.GetInstance().GetStageRow()-1;
	}
	
	public int GetBottomRow()
	{
		//different  from GetBottomGap
		return StageData.GetInstance().GetBottomRow();
	}
	
	public void GetStageParams()
	{
		// The target and full score are loaded for every mode before the switch, so non-score
		// modes also get them.
		StageData.GetInstance().GetStageTargetScore( out _targetScore, out _fullScore );
		
		switch( _stageMode )
		{
		case STAGE_MODE_SCORE:
			StageData.GetInstance().GetStageTargetScore( out _targetScore, out _fullScore );
			break;
		case STAGE_MODE_GATHER:
			// Gather counters restart at zero. A slot is enabled exactly when its loaded target is
			// positive, so a target of 0 leaves the slot out of CaculateScores.
			_gatherNum1 = 0;_gatherNum2 = 0;_gatherNum3 = 0;_gatherNum4 = 0;
			StageData.GetInstance().GetStageGatherTarget( out _gatherTarget1, out _gatherTarget2, out _gatherTarget3, out _gatherTarget4 );
			if( _gatherTarget1 > 0)
			{
				_gatherTarget1Enabel = true;
			}
			else 
			{
				_gatherTarget1Enabel = false;
			}
			
			if( _gatherTarget2 > 0)
			{
				_gatherTarget2Enabel = true;
			}
			else 
			{
				_gatherTarget2Enabel = false;
			}
			
			if( _gatherTarget3 > 0)
			{
				_gatherTarget3Enabel = true;
			}
			else 
			{
				_gatherTarget3Enabel = false;
			}
			
			if( _gatherTarget4 > 0)
			{
				_gatherTarget4Enabel = true;
			}
			else 
			{
				_gatherTarget4Enabel = false;
			}
			// Gather stages also load the enemy target and the rescue target with its four
			// credits, for gather types that read those values.
			_targetEnemyNum = StageData.GetInstance().GetEnemyTarget();
			
			_rescueNum = 0;
			_targetRescueNum = StageData.GetInstance().GetRescueTarget(out _rescueCredit1, out _rescueCredit2, out _rescueCredit3, out _rescueCredit4 );
			break;
		// Boss progress starts at zero. The three boss cube types used by IsCubeTypeForBoss and
		// AddGatherTypeN are loaded here.
		case STAGE_MODE_BOSS:
			_bossCubeNum = 0;
			_bossTarget = StageData.GetInstance().GetBossTarget();
			_bossCubeType1 = StageData.GetInstance().GetBossCubeType( 1 );
			_bossCubeType2 = StageData.GetInstance().GetBossCubeType( 2 );
			_bossCubeType3 = StageData.GetInstance().GetBossCubeType( 3 );
			break;
		// Reloads the gather targets but not the enable flags, so GatherTargetEnable keeps the
		// earlier values in diamond mode.
		case STAGE_MODE_DIAMOND:
			_diamondNum = 0;
			_gatherNum1 = 0;_gatherNum2 = 0;_gatherNum3 = 0;_gatherNum4 = 0;
			StageData.GetInstance().GetStageGatherTarget( out _gatherTarget1, out _gatherTarget2, out _gatherTarget3, out _gatherTarget4 );
			_targetDiamondNum = StageData.GetInstance().GetDiamondTarget();
			break;
		case STAGE_MODE_MUSHROOM:
			_targetMushroomNum = StageData.GetInstance().GetMushroomTarget();
			break;
		case STAGE_MODE_ENEMY:
			_targetEnemyNum = StageData.GetInstance().GetEnemyTarget();
			break;
		case STAGE_MODE_EGG:
			_eggNum = 0;
			_targetEggNum = StageData.GetInstance().GetEggTarget();
			break;
		case STAGE_MODE_FLOWER:
			_flowerNum = 0;
			_targetFlowerNum = StageData.GetInstance().GetFlowerTarget();
			break;
		case STAGE_MODE_PIG:
			_pigNum = 0;
			_targetPigNum = StageData.GetInstance().GetPigTarget();
			break;
		case STAGE_MODE_RESCUE:
		case STAGE_MODE_RESCUE_FROM_MUD:
			_rescueNum = 0;
			_targetRescueNum = StageData.GetInstance().GetRescueTarget(out _rescueCredit1, out _rescueCredit2, out _rescueCredit3, out _rescueCredit4 );
			break;
		// Nothing is loaded for colour-sequence stages.
		case STAGE_MODE_COLOR_SQE:
			break;
		}
	}
	
	/// <summary>
	/// Compares with all three boss slots. The slots hold 0 until a boss stage loads them, so a
	/// cType of 0 matches an unused slot.
	/// </summary>
	public bool	IsCubeTypeForBoss( int cType )
	{
		if( cType == _bossCubeType1  )
			return true;
		if( cType == _bossCubeType2  )
			return true;
		if( cType == _bossCubeType3  )
			return true;
		
		return false;
	}
	/// <summary>
	/// Returns the remaining life as a percent. It is floored at 1 while any life remains and is 0
	/// once the target is met. Example: BossTarget 50 with 12 cubes gives (38 × 100) / 50 = 76.
	/// BossTarget 200 with 199 cubes gives 100 / 200 = 0, which becomes 1.
	/// </summary>
	public int GetBossLifePercent()
	{
		if( _bossCubeNum <= 0 )
		{
			return 100;
		}
		else if( _bossCubeNum >= BossTarget )
		{
			return 0;
		}
		int tot = (BossTarget - _bossCubeNum )*100/BossTarget;
		if( tot <= 0 )
			 tot = 1;
		return tot;
	}
	
	public int GetBossCubeNum()
	{
		return _bossCubeNum;
	}
	
	public int GetBossTarget()
	{
		return BossTarget;
	}
	/// <summary>
	/// A slot counts as enabled only when its cube type is between 1 and 7. Any other index returns
	/// false.
	/// </summary>
	public bool BossCubeEnable( int index )
	{
		switch( index )
		{
		case 1:
			if( _bossCubeType1 >= 1 && _bossCubeType1 <= 7 )
			{
				return true;
			}
			break;
		case 2:
			if( _bossCubeType2 >= 1 && _bossCubeType2 <= 7 )
			{
				return true;
			}
			break;
		case 3:
			if( _bossCubeType3 >= 1 && _bossCubeType3 <= 7 )
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	public int GetEggReplaceCubeType()
	{
		int type = StageData.GetInstance().GetEggReplaceCubeType();
		// A value outside 1 to 6 from StageData is replaced by type 4.
		if( type <= 0 || type > 6 )
			type = 4;
		
		return type;
	}
	public int GetBossCubeType( int index )
	{
		// Any index other than 1 or 2 returns the third boss type.
		if( index == 1 )
			return _bossCubeType1;
		if( index == 2 )
			return _bossCubeType2;
		return _bossCubeType3;
	}
	
	public int WallBlockNum
	{
		get
		{
			// Always 0, whatever the grid holds.
			return 0;
		}
	}
	
	public int CurrentStage
	{
		get
		{
			return _currentStage;
		}
	}
	
	public bool BackgroundSun( int x, int y )
	{
		// Each cell accessor from here down checks both coordinates against the loaded row and
		// colum. Out-of-range reads return false, and out-of-range writes are ignored.
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 52;
		
	}
	
	public bool BackgroundWallSingle( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// The only two codes counted as wall by the gap scans.
		return  _stageData[x,y] == 1 
						|| _stageData[x,y] == 9;
		
	}
	
	public bool BackgroundBlockWall( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// A wider set than BackgroundWallSingle. It adds 52 (BackgroundSun), 8, 19 and 20, and 34
		// to 44 except 37 and 41; the last two are part of BackgroundBlockMushroomAll.
		return  _stageData[x,y] == 1 ||
				_stageData[x,y] == 52 ||
				_stageData[x,y] == 8 
						|| _stageData[x,y] == 19 
						|| _stageData[x,y] == 20
						|| _stageData[x,y] == 34
						|| _stageData[x,y] == 35
						|| _stageData[x,y] == 36
						|| _stageData[x,y] == 38
						|| _stageData[x,y] == 39
						|| _stageData[x,y] == 40
						|| _stageData[x,y] == 42
						|| _stageData[x,y] == 43
						|| _stageData[x,y] == 44
						|| _stageData[x,y] == 9;
		
	}
	
	//mushroom dependent
	public bool BackgroundBlockMushroomAll( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Every code in 8, 19, 20 and 34 to 45, the same set that GetCurrentMushroomNum counts.
		return  _stageData[x,y] == 8 || _stageData[x,y] == 19 || _stageData[x,y] == 20 
						|| _stageData[x,y] == 34 || _stageData[x,y] == 35 || _stageData[x,y] == 36 
						|| _stageData[x,y] == 37 || _stageData[x,y] == 38 || _stageData[x,y] == 39 
						|| _stageData[x,y] == 40 || _stageData[x,y] == 41 || _stageData[x,y] == 42 
						|| _stageData[x,y] == 43 || _stageData[x,y] == 44 || _stageData[x,y] == 45 ;
		
	}
	
	public bool BackgroundBlockMushroom( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 8;
		
	}
	
	public int GetBackgroundBlockType( int x, int y )
	{
		// Returns -2 for an out-of-range cell, so callers can tell it apart from a stored code.
		if( x < 0 || x >= row )
			return -2;
		if( y < 0 || y >= colum )
			return -2;
		return  _stageData[x,y];
		
	}
	
	public void SetBackgroundWall1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		// Writes code 8, the value BackgroundBlockMushroom tests, not the wall codes 1 or 9.
		_stageData[x,y] = 8;
	}
	
	//mushroom dependent
	public bool BackgroundBlockMushroom1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 19;
	}
	public void SetBackgroundBlockMushroom1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 19;
	}
	
	//mushroom dependent
	public bool BackgroundBlockMushroom2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 20;
	}
	public void SetBackgroundBlockMushroom2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 20;
	}
	
	
	
	public bool BackgroundBlockWall2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 9;
	}
	
	public bool BackgroundBlockGold( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 2;
		
	}
	
	public bool BackgroundBlockBLANK_W( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 6;
		
	}
	
	/// <summary>
	/// For boss stages, a matching boss type adds N to _bossCubeNum. The hit effect is skipped when
	/// life crosses 60, 20 or 0; for example, going from 65 to 58 crosses 60. The same type is then
	/// added to every gather slot whose type matches, so a type can count in several slots.
	/// Counters are updated before the banner refresh and CaculateScores, so the UI sees the new
	/// totals.
	/// </summary>
	public void AddGatherTypeN( int type, int N )
	{
		if( StageMode == STAGE_MODE_BOSS )
		{
			if( type == _bossCubeType1 || type == _bossCubeType2 || type == _bossCubeType3  )
			{
				int percent = GetBossLifePercent();
				_bossCubeNum += N;
				int newPercent = GetBossLifePercent();
				if( ( percent > 60 && newPercent <= 60 )
					|| ( percent > 20 && newPercent <= 20 )
					|| ( percent > 0 && newPercent <= 0 ) )
				{
					
				}
				else
				{
					//show hit effect
					GameTopBannerView.GetInstance().ShowBossHitEffect();
				}
			}
		}
		// The slot types come from GameEngine here, while GetGatherNum and GetGatherTarget use
		// StageData.
		if( type == GameEngine.GetInstance().GetGatherType( 1 ) )
		{
			_gatherNum1 += N;
			GameTopBannerView.GetInstance().ShowGatherEffect( 1 );
		}
		if( type == GameEngine.GetInstance().GetGatherType( 2 ) )
		{
			_gatherNum2 += N;
			GameTopBannerView.GetInstance().ShowGatherEffect( 2 );
		}
		if( type == GameEngine.GetInstance().GetGatherType( 3 ) )
		{
			_gatherNum3 += N;
			GameTopBannerView.GetInstance().ShowGatherEffect( 3 );
		}
		if( type == GameEngine.GetInstance().GetGatherType( 4 ) )
		{
			_gatherNum4 += N;
			GameTopBannerView.GetInstance().ShowGatherEffect( 4 );
		}
	
		GameTopBannerView.GetInstance().UpdateTargetObj();
		GameTopBannerView.GetInstance().UpdateStars( 0 );
		
		GameView.GetInstance().UpdateScoreTo( CaculateScores() );
	}
	
	/// <summary>
	/// Adds exactly one to each matching slot and plays no gather effect. It never touches the boss
	/// counter, even on a boss stage.
	/// </summary>
	public void AddGatherType( int type )
	{
		if( type == GameEngine.GetInstance().GetGatherType( 1 ) )
		{
			_gatherNum1 ++;
		}
		if( type == GameEngine.GetInstance().GetGatherType( 2 ) )
		{
			_gatherNum2 ++;
		}
		if( type == GameEngine.GetInstance().GetGatherType( 3 ) )
		{
			_gatherNum3 ++;
		}
		if( type == GameEngine.GetInstance().GetGatherType( 4 ) )
		{
			_gatherNum4 ++;
		}
		
		GameTopBannerView.GetInstance().UpdateTargetObj();
		GameTopBannerView.GetInstance().UpdateStars( 0 );
		
		GameView.GetInstance().UpdateScoreTo( CaculateScores() );
	}
	
	public bool IsGatherBird()
	{
		// Constant false.
		return false;
	}
	
	public bool IsGatherRescue()
	{
		// Compares the slot gather types with STAGE_MODE_PIG's value, 12, reusing the mode
		// constant as a gather-type code.
		if(StageData.GetInstance().GetGatherType(1)==STAGE_MODE_PIG)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(2)==STAGE_MODE_PIG)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(3)==STAGE_MODE_PIG)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(4)==STAGE_MODE_PIG)
		{
			return true;
		}
		return false;
	}
	
	public bool IsGatherRescueInMud()
	{
		// Value 21 is also the cell code tested by BackgroundBlockTrappedInMudFruit.
		if(StageData.GetInstance().GetGatherType(1)==21)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(2)==21)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(3)==21)
		{
			return true;
		}
		else if(StageData.GetInstance().GetGatherType(4)==21)
		{
			return true;
		}
		return false;
	}
	
	
	public bool IsGatherDiamond()
	{
		// Constant false.
		return false;
	}
	
	public bool CubeTypeInGather( int cType )
	{
		// Any type of 7 or less passes, including 0 and negatives.
		if( cType > 7 )
			return false;
		
		return true;
		
	}
	
	/// <summary>
	/// Special gather types are checked before the slot index. These are 48 (the BackgroundFlower3
	/// code), 8 (the BackgroundBlockMushroom code), 13 to 15 (the enemy cell codes) and 10 (the
	/// BackgroundMud code); each returns a stage-wide target. Other types return the slot's stored
	/// target. An index outside 1 to 4 gives 0.
	/// </summary>
	public int GetGatherTarget( int ii )
	{
		if( GetGatherType(ii) == 48 )
		{
			return StageData.GetInstance().GetFlowerTarget();
		}
		if( GetGatherType(ii) == 8 )
		{
			return StageData.GetInstance().GetMushroomTarget();
		}
		if( GetGatherType(ii) == STAGE_MODE_BOSS || GetGatherType(ii) == 14 || GetGatherType(ii) == 15)
		{
			return TargetEnemyNum;
		}
		if( GetGatherType(ii) == STAGE_MODE_EGG )
		{
			return GetTargetMud();
		}
			
		if( ii == 1 )
		{
			return _gatherTarget1;
		}
		if( ii == 2 )
		{
			return _gatherTarget2;
		}
		if( ii == 3 )
		{
			return _gatherTarget3;
		}
		if( ii == 4 )
		{
			return _gatherTarget4;
		}
		
		return 0;
	}
	
	public int GetCurrentFlowerNum()
	{
		// Read live from GameEngine, not from the _flowerNum counter.
		return GameEngine.GetInstance().GetFlowerNum();
	}
	
	public int GetCurrentMushroomNum()
	{
		int num = 0;
		for( int i = 0; i < row; i ++ )
		{
			for( int j = 0; j < colum; j ++ )
			{
					// The two tested ranges do not overlap, so no cell is counted twice.
					if( _stageData[i,j] == 8 || _stageData[i,j] == 19 || _stageData[i,j] == 20 )
					{
						num++;
					}
					if( _stageData[i,j] >= 34 && _stageData[i,j] <= 45 )
					{
						num++;
					}
			}
		}
		
		return num;
	}
	
	
	
	/// <summary>
	/// For the special types, progress is the target minus what still remains. With a mushroom
	/// target of 12 and 5 matching cells left, the result is 7. The result goes negative if more
	/// remain than the target.
	/// </summary>
	public int GetGatherNum( int ii )
	{
		if( GetGatherType(ii) == 48 )
		{
			return StageData.GetInstance().GetFlowerTarget() - GetCurrentFlowerNum();
		}
		if( GetGatherType(ii) == 8 )
		{
			return StageData.GetInstance().GetMushroomTarget() - GetCurrentMushroomNum();
		}
		if( GetGatherType(ii) == STAGE_MODE_BOSS || GetGatherType(ii) == 14 || GetGatherType(ii) == 15 )
		{
			return TargetEnemyNum - EnemyNum;
		}
		if( GetGatherType(ii) == STAGE_MODE_EGG )
		{
			// Cleared mud is the stage's mud target minus the cells that GetMudNum still finds.
			return GetTargetMud() - GetMudNum(); 
		}
		
		if( ii == 1 )
		{
			return _gatherNum1;
		}
		if( ii == 2 )
		{
			return _gatherNum2;
		}
		if( ii == 3 )
		{
			return _gatherNum3;
		}
		if( ii == 4 )
		{
			return _gatherNum4;
		}
		
		return 0;
	}
	
	public int GetTargetMud()
	{
		return StageData.GetInstance().GetStageTargetMud();
	}
	
	public int GetMudNum()
	{
		// Counts every listed mud-bearing code, including code 10 through STAGE_MODE_EGG, the
		// chain-mud codes 60 to 65 and the mushroom-mud codes 34 to 45.
		int num = 0;
		for( int i = 0; i < row; i ++ )
		{
			for( int j = 0; j < colum; j ++ )
			{
				if( _stageData[i,j] == STAGE_MODE_EGG
					|| _stageData[i,j] == 16 || _stageData[i,j] == 17 || _stageData[i,j] == 18  //hard mud
					|| _stageData[i,j] == 34 || _stageData[i,j] == 35 || _stageData[i,j] == 36  //mushroom mud
					|| _stageData[i,j] == 37 || _stageData[i,j] == 38 || _stageData[i,j] == 39  //mushroom mud
					|| _stageData[i,j] == 40 || _stageData[i,j] == 41 || _stageData[i,j] == 42  //mushroom mud
					|| _stageData[i,j] == 43 || _stageData[i,j] == 44 || _stageData[i,j] == 45  //mushroom mud
					|| _stageData[i,j] == 60 || _stageData[i,j] == 61 || _stageData[i,j] == 62  //chain
					|| _stageData[i,j] == 63 || _stageData[i,j] == 64 || _stageData[i,j] == 65  //hchain
					)
				{
					num++;
				}
			}
		}
		
		return num;
	}
	
	public bool BackgroundMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// The STAGE_MODE_EGG constant is used here only for its value, 10, as a cell code.
		return  _stageData[x,y] == STAGE_MODE_EGG;
	}
	public bool BackgroundMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 16;
	}
	public bool BackgroundMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 17;
	}
	public bool BackgroundMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 18;
	}
	
	public void SetBackgroundMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = STAGE_MODE_EGG;
	}
	public void SetBackgroundMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 16;
	}
	public void SetBackgroundMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 17;
	}
	public void SetBackgroundMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 18;
	}
	
	
	
	public bool BackgroundBlockGold_H( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 7;
	}
	
	
	public int GetGatherType( int i )
	{
		// Delegates to StageData. AddGatherType and IsDiamondGather ask GameEngine instead.
		return StageData.GetInstance().GetGatherType(i);  
	}

	//BackGround Items
	public void SetBackgroundGold( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 2;
	}
	
	public void SetBackgroundGoldH( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 7;
	}
	
	public void SetBackgroundChain1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 3;
	}

	public void SetBackgroundChain2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 4;
	}

	public void SetBackgroundBlank( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		// Unlike the other setters in this class, clearing a cell also refreshes the top banner's
		// target display.
		_stageData[x,y] = 0;
		
		

		GameTopBannerView.GetInstance().UpdateTargetObj();
	}
	public bool BackgroundBlockBlank( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 11 and 12 (the FLOWER and PIG constants) also count as blank.
		return  _stageData[x,y] == 0 || _stageData[x,y] == STAGE_MODE_FLOWER  || _stageData[x,y] == STAGE_MODE_PIG ;
		
	}
	public bool BackgroundBlockBlankTrappedFruit( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Only code 12 matches, which BackgroundBlockBlank also treats as blank.
		return  _stageData[x,y] == STAGE_MODE_PIG ;
		
	}
	
		public bool BackgroundBlockTrappedInMudFruit( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 21 ;
		
	}
	
	
	public bool BackgroundBlockBlankNoFruit( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Only code 11 matches.
		return  _stageData[x,y] == STAGE_MODE_FLOWER;
		
	}
	
	public bool BackgroundBlockChain( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 3;
		
	}
	public bool BackgroundBlockDChain( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 4;
		
	}
	public bool BackgroundBlockTChain( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 5;
		
	}
	public bool BackgroundBlockEnemy3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Code 13, written through the STAGE_MODE_BOSS constant. GetGatherNum counts codes 13 to
		// 15 together through EnemyNum.
		return  _stageData[x,y] == STAGE_MODE_BOSS;
		
	}
	public bool BackgroundBlockEnemy2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 14;
		
	}
	public bool BackgroundBlockEnemy1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 15;
		
	}
	public bool BackgroundBlankNoFruitMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 22 to 25 form this group, one code per method.
		return  _stageData[x,y] == 22;
		
	}
	public bool BackgroundBlankNoFruitMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 23;
		
	}
	public bool BackgroundBlankNoFruitMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 24;
		
	}
	public bool BackgroundBlankNoFruitMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 25;
		
	}
	public bool BackgroundBlankFruitBug( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 26 to 30 form this group. The only setter here writes 26, so 27 to 30 appear only
		// from a stage load.
		return  _stageData[x,y] == 26;
		
	}
	public bool BackgroundBlankFruitBugMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 27;
		
	}
	public bool BackgroundBlankFruitBugMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 28;
		
	}
	public bool BackgroundBlankFruitBugMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 29;
		
	}
	public bool BackgroundBlankFruitBugMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 30;
		
	}
	
	//mushroom dependent
	public void SetBackgroundBlankFruitBug( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 26;
	}
	public bool BackgroundBlockEgg1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 31;
		
	}
	
	public bool BackgroundBlankMushroomMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 34 to 45 form three groups of four, each with a paired setter. All twelve count in
		// GetMudNum and GetCurrentMushroomNum.
		return  _stageData[x,y] == 34;
		
	}
	public void SetBackgroundBlankMushroomMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 34;
	}
	public bool BackgroundBlankMushroomMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 35;
		
	}
	public void SetBackgroundBlankMushroomMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 35;
	}
	public bool BackgroundBlankMushroomMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 36;
		
	}
	public void SetBackgroundBlankMushroomMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 36;
	}
	public bool BackgroundBlankMushroomMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 37;
		
	}
	public void SetBackgroundBlankMushroomMud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 37;
	}
	public bool BackgroundBlankMushroom1Mud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 38;
		
	}
	public void SetBackgroundBlankMushroom1Mud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 38;
	}
	public bool BackgroundBlankMushroom1Mud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 39;
		
	}
	public void SetBackgroundBlankMushroom1Mud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 39;
	}
	public bool BackgroundBlankMushroom1Mud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 40;
		
	}
	public void SetBackgroundBlankMushroom1Mud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 40;
	}
	public bool BackgroundBlankMushroom1Mud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 41;
		
	}
	public void SetBackgroundBlankMushroom1Mud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 41;
	}
	public bool BackgroundBlankMushroom2Mud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 42;
		
	}
	public void SetBackgroundBlankMushroom2Mud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 42;
	}
	public bool BackgroundBlankMushroom2Mud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 43;
		
	}
	public void SetBackgroundBlankMushroom2Mud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 43;
	}
	public bool BackgroundBlankMushroom2Mud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 44;
		
	}
	public void SetBackgroundBlankMushroom2Mud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 44;
	}
	public bool BackgroundBlankMushroom2Mud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 45;
		
	}
	public void SetBackgroundBlankMushroom2Mud3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 45;
	}
	public bool BackgroundFlower1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 46 to 48. Code 48 is also the gather type that GetGatherTarget maps to the flower
		// target.
		return  _stageData[x,y] == 46;
		
	}
	public void SetBackgroundFlower1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 46;
	}
	public bool BackgroundFlower2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 47;
		
	}
	public void SetBackgroundFlower2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 47;
	}
	public bool BackgroundFlower3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 48;
		
	}
	public void SetBackgroundFlower3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 48;
	}	
	
	public bool BackgroundPumpkin1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 53 to 56 are not included in any count or block set in this class.
		return  _stageData[x,y] == 53;
		
	}
	public void SetBackgroundPumpkin1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 53;
	}
	public bool BackgroundPumpkin2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 54;
		
	}
	public void SetBackgroundPumpkin2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 54;
	}
	public bool BackgroundPumpkin3( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 55;
		
	}
	public void SetBackgroundPumpkin3( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 55;
	}
	public bool BackgroundPumpkin4( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 56;
		
	}
	public void SetBackgroundPumpkin4( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 56;
	}
	
	public bool BackgroundChainMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		// Codes 60 to 65, in two groups of three. GetMudNum counts all six.
		return  _stageData[x,y] == 60;
		
	}
	public void SetBackgroundChainMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 60;
	}
	public bool BackgroundChainMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 61;
		
	}
	public void SetBackgroundChainMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 61;
	}
	public bool BackgroundChainMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 62;
		
	}
	public void SetBackgroundChainMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 62;
	}
	
	public bool BackgroundDChainMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 63;
		
	}
	public void SetBackgroundDChainMud( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 63;
	}
	public bool BackgroundDChainMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 64;
		
	}
	public void SetBackgroundDChainMud1( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 64;
	}
	public bool BackgroundDChainMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return false;
		if( y < 0 || y >= colum )
			return false;
		return  _stageData[x,y] == 65;
		
	}
	public void SetBackgroundDChainMud2( int x, int y )
	{
		if( x < 0 || x >= row )
			return ;
		if( y < 0 || y >= colum )
			return ;
		_stageData[x,y] = 65;
	}
}
