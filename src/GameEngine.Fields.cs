using System;
using System.Collections;
using UnityEngine;

// The board's constants, scene references, state fields and Start.
public partial class GameEngine : MonoBehaviour
{
	//match type of a plain run (matchType)
	public const int CLEAN_TYPE_NORMAL = 0;
	//cube types 13 -> 14 -> 15 are the enemy's three lives; 15 is the last one
	public const int CUBE_DAMAGE = 15;
	//TrappedType of a fruit trapped in mud: it never moves and is never swapped
	public const int CUBE_TRAPPED_NONBREAKABLESMALL = 2;
	//mud sprite depth, sound volume and score unit of the board
	public const int GAME_BACKGROUND_SPLASH_GAP = 10;
	//the first fill of the board (set by GameStart); ToState(2) follows it
	public const int GAME_STATE_INIT = 1;
	public const string PURCHASE_TOTAL_AMT_RECORD = "PurchaseTotalAmtRecord";
	public const string PURCHASE_TOTAL_TIMES_RECORD = "PurchaseTotalTimesRecord";
	//seconds between the fish power phases, and the step of speedFactor
	public const float SPEED_FACTOR_ACC = 0.1f;
	public const float SPEED_MAX = 2.0f;
	public const float TILE_ALPHA = 0.7f;
	//drag and hint directions; ShowHint2 reads 4 as x-1, 3 as x+1, 1 as y-1 and 2 as y+1
	public const int TOUCH_DIRECTION_NONE = 0;
	public const int TOUCH_DIRECTION_LEFT = 1;
	public const int TOUCH_DIRECTION_RIGHT = 2;
	public const int TOUCH_DIRECTION_UP = 3;
	public const int TOUCH_DIRECTION_DOWN = 4;
	//view window start speed; also the diamond cube type and the volume passed to PlaySE
	public const int VIEW_WINDOW_MOVE_INIT_SPEED = 100;
	
	static GameEngine _instance;
	
	//scene objects, set in the inspector
	public UIPanel _background1Panel;
	public UIPanel _backgroundPanel;
	public UIPanel _backgroundTilePanel;
	public UISprite _fruitNumDraggedBgSprite;
	public UILabel _fruitsNumDraggedLabel;
	public UIPanel _gamePanel;
	public GameObject _gameParticleObjs;
	public UIPanel _powerPanel;
	public GameObject bombButton;
	public GameObject brushButton;
	
	//prefabs, set in the inspector
	public GameObject blackAttackEffectPrefab;
	public GameObject booster2Prefab;
	public GameObject bossBulletPrefab;
	public GameObject cubeBackgroundPrefab;
	public GameObject cubePowerPiecePrefab;
	public GameObject cubePowerPrefab;
	public GameObject cubePrefab;
	public GameObject cubeTestPrefab;
	public GameObject DestroyWallEffectPrefab;
	public GameObject fireAttackEffectPrefab;
	public GameObject fishPowerPrefab_4_1;
	public GameObject fishPowerPrefab_4_2_1;
	public GameObject fishPowerPrefab_4_2_2;
	public GameObject fishPowerPrefab_5_1;
	public GameObject fishPowerPrefab_5_2;
	public GameObject fishPowerPrefab_5_3;
	public GameObject fishPowerPrefab_5_4;
	public GameObject fishPowerPrefab_c_1;
	public GameObject gameBackgroundParticlePrefab;
	public GameObject lightAttackEffectPrefab;
	public GameObject magicPowerPiecePrefab;
	public GameObject mudDowngradePrefab;
	public GameObject props3PowerPrefab;
	public GameObject pumpkinBulletPrefab;
	public GameObject starScaleInPrefab;
	public GameObject stoneAttackEffectPrefab;
	public GameObject superPowerPiecePrefab;
	public GameObject waterAttackEffectPrefab;
	public GameObject woodHealEffectPrefab;
	
	//settings, set in the inspector: an 80 by 80 tile, eight of them across the 640 wide screen
	public float tileWidth = 80f;
	public float tileHeight = 80f;
	public float _cubeMoveSpeed = 800f;
	public int timeLimit = 120;
	public int scoreFactorMagic = 1;
	public bool timeMode = false;
	public bool SJQMode = false;
	public bool testCube = false;
	public bool _userCubesReflection = false;
	public bool _output2Flag = false;
	
	//board size, set by StageManager from the stage data
	public int row;
	public int colum;
	public DateTime _gameStartTime;
	
	//board
	private int[,] _data;
	private GameObject[,] _cubeData;
	private int[,] cubesTypeReflection;
	private GameCube[,] cubesScriptReflection;
	private GameObject[,] _backgroundBlock;
	private UISprite[,] _backgroundShadowBlock;
	private bool[,] backgroundBlockDestroyFlag;
	private bool[] shadowRowFlag;
	private bool[] shadowColumFlag;
	private ArrayList allCubes;
	private ArrayList fallingCubes;
	private Queue birthQueue;
	private int birthQueueIndex;
	private Stack lineStack;
	private GameObject _cubeBackground;
	private int _cubeTypeCount;
	private int _gameState;
	private bool gameInitFinished;
	private int _gameInitFrameIndex;
	private int _gameInitIndexX;
	private int _gameInitIndexY;
	private bool _newGameFlag;
	private bool destroyCubeCurrentFrameFlag;
	
	//play state
	private bool _gamePlaying;
	private bool _gamePause;
	private DateTime backupPauseTime;
	private DateTime lastMatchTime;
	private bool _pendingGameLose;
	private bool _pendingGameVictory;
	//set by GameVictoryPending: swaps stop until the next GameStart
	private bool _gamePendingV;
	private int _pendingFrameCount;
	private int _timeBonusValue;
	private bool _timeBonus;
	private bool _pendingCheckIfCanSwitch;
	private int _pendingCheckFrameIndex;
	private bool _pendingCheckFruitsMoveFlag;
	private int _pendingCheckFruitsFrameIndex;
	private bool _checkFruitsMovingFlag;
	private bool _fruitMovingFlag;
	private bool _checkTraningPending;
	private int _checkTraningPendingFrameIndex;
	private bool _userPlayedThisRound;
	private int totalJewels;
	private int scoreFactor;
	private int magicFactor;
	private float speedFactor;
	private bool stage2PowerFlag;
	private bool stage3PowerFlag;
	private int matchNum;
	private int matchType;
	
	//reshuffle
	private bool _gameReinitFlaging;
	private int _gameReinitFrameIndex;
	private int _gameReinitX;
	private int _gameReinitY;
	private bool _gameNewReinitFlaging;
	private int _gameNewReinitFrameIndex;
	private int reinitTryTimes;
	
	//view window
	private int _currentWindowStartRow;
	private bool _viewWindowSlipping;
	private int viewWindowSpeed = VIEW_WINDOW_MOVE_INIT_SPEED;
	private Vector3 _orignalPosition;
	
	//press, drag and swap
	private int _pressedCubeX;
	private int _pressedCubeY;
	private int _draggedCubeX;
	private int _draggedCubeY;
	private int _lastDragX;
	private int _lastDragY;
	private bool _dragging;
	private bool _userDragFlag;
	private bool _userDragMatched;
	private bool _switching;
	private bool _switchingPass;
	private int _switchingCount;
	private int _switchingCube1X;
	private int _switchingCube1Y;
	private int _switchingCube2X;
	private int _switchingCube2Y;
	private bool escPressed;
	
	//hint
	private bool _hintValid;
	private int hintX;
	private int hintY;
	private int hintDirection;
	
	//line drag and shadows
	private int _selectedJewels;
	private int _selectedJewelType;
	private int shadowPowerSelectedNum;
	private int shadowDirect;
	private int lastShadowDirect;
	private float lastAngle;
	private float cubeLineDis;
	private int destroyingCubeNum;
	private int destroyingCubesFrameIndex;
	private int destroyingCubesLastIndex;
	private DateTime destroyingTime;
	private int powerAmtType1;
	private int powerAmtType2;
	private int powerAmtType3;
	private int powerAmtType4;
	private int powerAmtType5;
	
	//power cubes and effects
	private GameObject cubePowerObj;
	private int _cubePower;
	private int _cubePower1Direction;
	private int _cubePowerX;
	private int _cubePowerY;
	private bool _powerCubesCombine;
	private GameCube _powerCubeScript1;
	private GameCube _powerCubeScript2;
	private int _powerCubeType1;
	private int _powerCubeType2;
	private int _powerFlyNum;
	private GameObject _superBombTargetCube;
	private int _superBombTargetCubeType;
	private int _superBombTargetPowerType;
	private bool _superPowerFlag;
	private int _superPowerFrameIndex;
	private bool _splashTime;
	private int _splashTimeIndex;
	private int _splashMaxStep;
	private int fishPowerDisplayCount;
	private bool fishPowerDisplaying;
	private int fishPower5BulletNum;
	private int disType;
	private int fpx1;
	private int fpx2;
	private int fpx3;
	private int fpx4;
	private int fpx5;
	private int fpy1;
	private int fpy2;
	private int fpy3;
	private int fpy4;
	private int fpy5;
	private int flyingBossBullet;
	private bool _boostAttackingFlag;
	private int flyingCubePowerCount;
	private int flyingGatherBulletNum;
	private int flyingPropsNum;
	private int _eggFlyingNum;
	private int _flyingBeansNum;
	private bool bombPressed;
	
	//stage goals
	private int _currentDiamondNum;
	private int _nextDiamondPos;
	private int gatherType1;
	private int gatherType2;
	private int gatherType3;
	private int gatherType4;
	private GameObject _trappedFruit1;
	private GameObject _trappedFruit2;
	private int _trappedFruit1Type;
	private int _trappedFruit2Type;
	private bool _trapped1FruitSelected;
	private bool _trapped2FruitSelected;
	private GameCube _lastEggScript;
	private bool _bugDestroyed;
	
	//hammer
	private bool chuiMode;
	private int chuiX = -1;
	private int chuiY = -1;
	
	//purchases
	private bool _purchaseTestFlag;
	private int _purchaseTotalAmount;
	private int _purchaseTotalTimes;
	
	void Start()
	{
		_instance = this;
		// GameStart allocates the board's arrays; these two are allocated nowhere else, so they
		// are sized for the largest board, StageManager's 80 rows by 10 columns.
		lineStack = new Stack();
		_backgroundShadowBlock = new UISprite[80, 10];
		ReadPurchaseRecords();
	}
	
	// True while the destroy sequence started by NotifyDragStopped has cubes left.
	private bool DestroyingCubes
	{
		get{return destroyingCubeNum > 0;}
	}
	
	/// <summary>
	/// Whether the reshuffle may move this cube: only a plain fruit inside the eight-row window,
	/// under no chain. Special, chained, trapped, enemy and diamond cubes keep their cell, as in
	/// ReinitCubesTypes and CanMovingCube.
	/// </summary>
	private bool IsCubeCanReinit(GameCube cube)
	{
		if(cube.IsPowerCube() || cube.IsChained() || cube.IsFlowerCube() ||
			cube.IsEggCube() || cube.IsBugCube() || cube.IsPigCube()
		|| cube.IsEnemyCube() || cube.IsDiamondCube() || cube.Trapped)
		{
			return false;
		}
		int x = cube.GetCOX();
		int y = cube.GetCOY();
		if(x < _currentWindowStartRow || x >= _currentWindowStartRow + 8)
		{
			return false;
		}
		if(StageManager.GetInstance().BackgroundBlockChain(x, y) ||
			StageManager.GetInstance().BackgroundBlockDChain(x, y) ||
			StageManager.GetInstance().BackgroundBlockTChain(x, y))
		{
			return false;
		}
		return true;
	}
}
