using UnityEngine;

// Summary: Runs on every cube (fruit) of the match-3 board; it is the component on GameEngine.cubePrefab.
// It keeps the cube's type, power and board cell (x is the row, y the column, as GameEngine indexes
// _cubeData[x,y]), moves the cube to its cell on the frame clock and reports back to GameEngine, plays
// the destroy variants, and turns NGUI's press and drag on the cube into a swap request.
// The cube's UISprite, on the same object, shows "Fruit<type>" plus its power, chain and trap marks.
public class GameCube : MonoBehaviour
{
	// Cube type numbers, as GameEngine and StageManager use them.
	private const int TYPE_ENEMY_3 = 13;		// three lives left: 13 -> 14 -> GameEngine.CUBE_DAMAGE -> removed
	private const int TYPE_BUG = 26;
	private const int TYPE_EGG = 31;			// the bird egg of the bird stages
	private const int TYPE_FLOWER_1 = 46;		// flowers grow 46 -> 47 -> 48
	private const int TYPE_FLOWER_3 = 48;
	private const int TYPE_PUMPKIN_1 = 53;		// pumpkins grow 53 -> 54 -> 55 -> 56
	private const int TYPE_PUMPKIN_4 = 56;
	private const int TYPE_PIG = 57;
	private const int TYPE_DIAMOND = 100;		// the magic bean, GameEngine.VIEW_WINDOW_MOVE_INIT_SPEED

	// Frame counts of the animations.
	private const int DESTROY_FRAMES = 6;
	private const int FLY_FRAMES = 15;
	private const int JUMP_FRAMES = 8;
	private const int LIGHT_FRAMES = 8;
	
	// The cell the cube belongs to (its target while it moves).
	private int _x = -1;
	private int _y = -1;
	// The cell before the latest change of coordinates.
	private int _lastX = -1;
	private int _lastY = -1;
	// The cell where the cube last came to rest.
	private int _prevX = -1;
	private int _prevY = -1;
	
	private int _cubeType;
	private int _powerType;
	private int _chainLevel;
	private int _selectedType;
	
	private bool _moving;
	private bool _falling;
	private float _speedFactor = 1f;
	private bool _reinitFlying;
	private bool _powerFlying;
	private GameCube _powerFlyTarget;
	private Vector3 _flyFrom;
	private Vector3 _flyTo;
	private int _flyFrame;
	
	private bool _destroying;
	private int _destroyDelay;
	private int _destroyFrame;
	private Vector3 _baseScale;
	
	private int _jumpFrame;
	private float _jumpHeight;
	private int _lightFrame;
	
	// Input: a press followed by a drag of more than half a tile asks for one swap.
	private bool _pressed;
	private bool _dragSent;
	private Vector2 _dragAmount;
	
	private UISprite _sprite;
	
	private bool covered;
	private int fruitScore;
	private bool haveDestroyedByPower;
	private GameCube lastEggScript;
	private int outputNum = 1;
	private int pendingOutput;
	private bool powerFruitsLiveOneStepFlag;
	private bool selected;
	private int targetTrappedCredit;
	private bool trapped;
	private int trappedCredit;
	private int trappedType;

	public GameCube()
	{
	}
	
	//盖住的方块不接受触摸
	public bool Covered
	{
		get { return this.covered; }
		set { this.covered = value; }
	}
	
	public int FruitScore
	{
		get { return this.fruitScore; }
		set { this.fruitScore = value; }
	}
	
	//本回合已被能力击中过一次
	public bool HaveDestroyedByPower
	{
		get { return this.haveDestroyedByPower; }
		set { this.haveDestroyedByPower = value; }
	}
	
	public GameCube LastEggScript
	{
		get { return this.lastEggScript; }
		set { this.lastEggScript = value; }
	}
	
	//消除时产出的收集数
	public int OutputNum
	{
		get { return this.outputNum; }
		set { this.outputNum = value; }
	}
	
	public int PendingOutput
	{
		get { return this.pendingOutput; }
		set { this.pendingOutput = value; }
	}
	
	public bool PowerFruitsLiveOneStepFlag
	{
		get { return this.powerFruitsLiveOneStepFlag; }
		set { this.powerFruitsLiveOneStepFlag = value; }
	}
	
	public bool Selected
	{
		get { return this.selected; }
		set { this.selected = value; }
	}
	
	public int TargetTrappedCredit
	{
		get { return this.targetTrappedCredit; }
		set { this.targetTrappedCredit = value; }
	}
	
	public bool Trapped
	{
		get { return this.trapped; }
		set { this.trapped = value; UpdateSprite(); }
	}
	
	public int TrappedCredit
	{
		get { return this.trappedCredit; }
		set { this.trappedCredit = value; }
	}
	
	public int TrappedType
	{
		get { return this.trappedType; }
		set { this.trappedType = value; }
	}
	
	public int GetCOX() { return _x; }
	public int GetCOY() { return _y; }
	public int GetPrevX() { return _prevX; }
	public int GetPrevY() { return _prevY; }
	public int GetLastX() { return _lastX; }
	public int GetLastY() { return _lastY; }
	public int GetCubeType() { return _cubeType; }
	public int GetPowerType() { return _powerType; }
	
	public string GetPowerDebugMessage()
	{
		return "power " + _powerType + " type " + _cubeType + " at " + _x + "," + _y;
	}
	
	public bool IsBugCube() { return _cubeType == TYPE_BUG; }
	public bool IsChained() { return _chainLevel > 0; }
	public bool IsDestroying() { return _destroying; }
	public bool IsDiamondCube() { return _cubeType == TYPE_DIAMOND; }
	public bool IsEggCube() { return _cubeType == TYPE_EGG; }
	public bool IsEnemyCube() { return _cubeType >= TYPE_ENEMY_3 && _cubeType <= GameEngine.CUBE_DAMAGE; }
	public bool IsFalling() { return _falling; }
	//花和南瓜都长在原地，不能移动
	public bool IsFlowerCube() { return IsFlowerCubeSingle() || (_cubeType >= TYPE_PUMPKIN_1 && _cubeType <= TYPE_PUMPKIN_4); }
	public bool IsFlowerCubeSingle() { return _cubeType >= TYPE_FLOWER_1 && _cubeType <= TYPE_FLOWER_3; }
	public bool IsMoving() { return _moving; }
	public bool IsPigCube() { return _cubeType == TYPE_PIG; }
	public bool IsPowerCube() { return _powerType > 0; }
	//5 clears one colour, 6 (two of them combined) reaches every cube
	public bool IsPowerSuperBomb() { return _powerType == 5 || _powerType == 6; }
	public bool IsReinitFlying() { return _reinitFlying; }
	
	/// <summary>
	/// Gives the cube a new cell and moves its entry in GameEngine's reflection grids there. The
	/// object is named after its cell ("Cube_x_y"), so the host can address it.
	/// </summary>
	public void SetGameCoordinate(int x, int y)
	{
		_lastX = _x;
		_lastY = _y;
		_x = x;
		_y = y;
		gameObject.name = "Cube_" + x + "_" + y;
		GameEngine.GetInstance().NotifyMoveCubes(_lastX, _lastY, gameObject, _cubeType, _x, _y);
	}
	
	// The flag (ice over fire) is always false and draws nothing here.
	public void SetCubeType(int type, bool superpose)
	{
		_cubeType = type;
		UpdateSprite();
	}
	
	public void ChangeCubeType(int type)
	{
		SetCubeType(type, false);
	}
	
	public void ChangeToPowerCube(int power)
	{
		_powerType = power;
		UpdateSprite();
	}
	
	public void SetSelectedType(int t)
	{
		_selectedType = t;
	}
	
	public void EnableChain1()
	{
		_chainLevel = 1;
		UpdateSprite();
	}
	
	public void EnableChain2()
	{
		_chainLevel = 2;
		UpdateSprite();
	}
	
	//移动到当前坐标，速度乘以speed
	public void StartMove(float speed)
	{
		if(_destroying)
			return;
		_moving = true;
		_speedFactor = speed;
		_jumpFrame = 0;
	}
	
	public void StartMoveSlow()
	{
		StartMove(0.5f);
	}
	
	public void StartMoveSwitch()
	{
		StartMove(1f);
	}
	
	// GameEngine has already given the cube its new cell; it flies there in FLY_FRAMES frames.
	public void StartReinitFly()
	{
		_reinitFlying = true;
		_jumpFrame = 0;
		StartFly(GameEngine.GetInstance().GetCubePosition(_x, _y));
	}
	
	public void FallOneLevel()
	{
		Fall(1);
	}
	
	public void FallNLevel(int n)
	{
		Fall(n);
	}
	
	// The cube leaves its cell n rows down and starts moving by itself, since CubeAtPosition and
	// NotifyCubeNChained call this without StartMove.
	private void Fall(int n)
	{
		if(_destroying)
			return;
		int oldX = _x;
		SetGameCoordinate(_x - n, _y);
		GameEngine.GetInstance().NotifyFalling(oldX, _y, gameObject);
		_falling = true;
		StartMove(1f);
	}
	
	/// <summary>
	/// Destroys the cube after delayFrames frames: a chained cube loses one chain instead, and a
	/// trapped cube stays in its cage. A power cube sets off its power when it starts to vanish.
	/// </summary>
	public void DestroyMe(int delayFrames)
	{
		if(_destroying || Trapped)
			return;
		if(IsChained())
		{
			_chainLevel--;
			UpdateSprite();
			if(_chainLevel == 0)
			{
				GameEngine.GetInstance().NotifyCubeNChained(_x, _y, _cubeType, gameObject);
			}
			return;
		}
		_destroying = true;
		_moving = false;
		_falling = false;
		_reinitFlying = false;
		_destroyDelay = delayFrames;
		_destroyFrame = 0;
		GameEngine.GetInstance().NotifyDestroying(_x, _y, gameObject);
	}
	
	/// <summary>
	/// One hit of a power, at most once a turn: flowers and pumpkins grow a step (a full pumpkin
	/// shoots its beans and starts again), enemies lose a life, the magic bean is not hurt, and
	/// any other cube is destroyed.
	/// </summary>
	public void DestroyMeByPower()
	{
		if(_destroying || HaveDestroyedByPower || IsDiamondCube())
			return;
		HaveDestroyedByPower = true;
		if((_cubeType >= TYPE_FLOWER_1 && _cubeType < TYPE_FLOWER_3)
			|| (_cubeType >= TYPE_PUMPKIN_1 && _cubeType < TYPE_PUMPKIN_4)
			|| (_cubeType >= TYPE_ENEMY_3 && _cubeType < GameEngine.CUBE_DAMAGE))
		{
			ChangeCubeType(_cubeType + 1);
			GameEngine.GetInstance().NotifyCubeTypeChangedNoCheck(_x, _y, _cubeType);
			return;
		}
		if(_cubeType == TYPE_PUMPKIN_4)
		{
			GameEngine.GetInstance().GrowPumpkingRandom(_x, _y);
			ChangeCubeType(TYPE_PUMPKIN_1);
			GameEngine.GetInstance().NotifyCubeTypeChangedNoCheck(_x, _y, _cubeType);
			return;
		}
		DestroyMe(0);
	}
	
	public void DestoryMeByPowerEx()
	{
		DestroyMeByPower();
	}
	
	public void DestroyMeBySuperPower()
	{
		if(IsDiamondCube())
			return;
		DestroyMe(0);
	}
	
	public void DestoryPig()
	{
		DestroyMe(0);
	}
	
	// Removes the cube at once without telling GameEngine (the board is being torn down).
	public void DestroyMeIm()
	{
		Destroy(gameObject);
	}
	
	// The magic bean reached the bottom row: it is gathered and leaves the board, where the next
	// bean can then be born.
	public void PendingDiamondGather()
	{
		if(_destroying)
			return;
		GameEngine.GetInstance().CurrentDiamondNum--;
		StageManager.GetInstance().AddGatherTypeN(TYPE_DIAMOND, 1);
		DestroyMe(0);
	}
	
	public void DisplaySuperPowerLightAnim()
	{
		if(_lightFrame == 0)
			_baseScale = transform.localScale;
		_lightFrame = LIGHT_FRAMES;
	}
	
	public void SniffSelectJump()
	{
		Jump(10f);
	}
	
	public void SniffStageJump()
	{
		Jump(20f);
	}
	
	private void Jump(float height)
	{
		if(_moving || _destroying || _reinitFlying || _powerFlying)
			return;
		_jumpHeight = height;
		_jumpFrame = JUMP_FRAMES;
	}
	
	/// <summary>
	/// A power cube about to leave the window hands its power to a random fruit: it flies there,
	/// the fruit becomes a power cube of the same kind and this cube is removed.
	/// </summary>
	public void FruitPowerFlyToRandomFruit()
	{
		if(_destroying || _powerFlying)
			return;
		int tx, ty;
		GameObject target = GameEngine.GetInstance().GetARandomFruit(out tx, out ty);
		if(target == null)
			return;
		_powerFlyTarget = target.GetComponent(typeof(GameCube)) as GameCube;
		_powerFlying = true;
		_moving = false;
		_jumpFrame = 0;
		GameEngine.GetInstance().NotifyCubePowerFlyStarted();
		StartFly(target.transform.localPosition);
	}
	
	// Keeps the cube's new output after the board settles (the line-drag mode sets PendingOutput).
	public void OutputUpdate()
	{
		if(PendingOutput > 0)
		{
			OutputNum = PendingOutput;
			PendingOutput = 0;
		}
	}
	
	// Older reshuffle: a plain fruit takes a new random colour of the six.
	public void ReinitTypes()
	{
		if(IsPowerCube() || IsChained() || Trapped || _destroying || _cubeType < 1 || _cubeType > 6)
			return;
		SetCubeType(Random.Range(1, 7), false);
		GameEngine.GetInstance().NotifyCubeTypeChangedNoCheck(_x, _y, _cubeType);
	}
	
	// Credits count within one move: the cage starts again at each new move.
	public void TrappedRefill()
	{
		TrappedCredit = 0;
	}
	
	// Enough credits open the cage: the fruit is free and counted, and the walls around it take a hit.
	public void UpdateTrappedCredit()
	{
		if(Trapped && TrappedCredit >= TargetTrappedCredit)
		{
			Trapped = false;
			StageManager.GetInstance().RescueNum++;
			GameEngine.GetInstance().NotifyTrappedCubeDestroyed(_x, _y, gameObject, _prevX, _prevY);
		}
	}
	
	// NGUI: the finger goes down on the cube or comes up again.
	void OnPress(bool pressed)
	{
		if(!pressed)
		{
			if(_pressed)
			{
				GameEngine.GetInstance().NotifyCubeDragSwipeFinished(_x, _y, gameObject);
			}
			_pressed = false;
			return;
		}
		if(Covered)
			return;
		_pressed = true;
		_dragSent = false;
		_dragAmount = new Vector2(0, 0);
		GameEngine.GetInstance().NotifyClickCube(_x, _y, gameObject);
		GameEngine.GetInstance().NotifyDragStarted(_x, _y, gameObject);
	}
	
	/// <summary>
	/// NGUI: the finger moves by delta while pressed. Once the drag passes half a tile along one
	/// axis, one swap is asked for with the direction NotifyCubeDragged expects: UP is y-1 (left),
	/// DOWN is y+1 (right), LEFT is x+1 (up) and RIGHT is x-1 (down).
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(!_pressed || _dragSent || _moving || _destroying)
			return;
		_dragAmount = _dragAmount + delta;
		GameEngine engine = GameEngine.GetInstance();
		Vector3 origin = engine.GetCubePosition(0, 0);
		float halfWidth = (engine.GetCubePosition(0, 1).x - origin.x) / 2;
		float halfHeight = (engine.GetCubePosition(1, 0).y - origin.y) / 2;
		int direction;
		if(Mathf.Abs(_dragAmount.x) >= Mathf.Abs(_dragAmount.y))
		{
			if(Mathf.Abs(_dragAmount.x) <= halfWidth)
				return;
			direction = _dragAmount.x < 0 ? GameEngine.TOUCH_DIRECTION_UP : GameEngine.TOUCH_DIRECTION_DOWN;
		}
		else
		{
			if(Mathf.Abs(_dragAmount.y) <= halfHeight)
				return;
			direction = _dragAmount.y > 0 ? GameEngine.TOUCH_DIRECTION_LEFT : GameEngine.TOUCH_DIRECTION_RIGHT;
		}
		_dragSent = true;
		engine.NotifyCubeDragged(_x, _y, direction, gameObject);
	}
	
	void OnClick()
	{
		if(Covered)
			return;
		GameBottomBannerView.GetInstance().NotifyCubeClicked(this);
		GameEngine.GetInstance().NotifyClickCube(_x, _y, gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(_destroying)
		{
			UpdateDestroy();
		}
		else if(_powerFlying)
		{
			UpdatePowerFly();
		}
		else if(_reinitFlying)
		{
			if(StepFly())
			{
				_reinitFlying = false;
				_prevX = _x;
				_prevY = _y;
				GameEngine.GetInstance().NotifyCubeReinitAtPosition(_x, _y, _cubeType, gameObject);
			}
		}
		else if(_moving)
		{
			UpdateMove();
		}
		else
		{
			if(_jumpFrame > 0)
				UpdateJump();
			if(_lightFrame > 0)
				UpdateLight();
		}
	}
	
	// Moves GetCubeMoveSpeed() (times the StartMove factor) a frame; on arrival the cell is
	// reported through CubeAtPosition, which may send the cube on again.
	private void UpdateMove()
	{
		GameEngine engine = GameEngine.GetInstance();
		Vector3 target = engine.GetCubePosition(_x, _y);
		Vector3 dist = target - transform.localPosition;
		float step = engine.GetCubeMoveSpeed() * _speedFactor;
		if(dist.magnitude > step)
		{
			transform.localPosition = transform.localPosition + dist.normalized * step;
			return;
		}
		transform.localPosition = target;
		_moving = false;
		_falling = false;
		_prevX = _x;
		_prevY = _y;
		engine.CubeAtPosition(_x, _y, _cubeType, gameObject);
	}
	
	private void UpdatePowerFly()
	{
		if(!StepFly())
			return;
		_powerFlying = false;
		GameEngine.GetInstance().NotifyCubePowerFlyStopped();
		if(_powerFlyTarget != null && !_powerFlyTarget.IsDestroying())
		{
			_powerFlyTarget.ChangeToPowerCube(_powerType);
		}
		_powerType = 0;
		UpdateSprite();
		DestroyMe(0);
	}
	
	// After the delay the power goes off, then the cube shrinks and fades for DESTROY_FRAMES
	// frames; then its fruits are gathered and GameEngine is told the cell is free.
	private void UpdateDestroy()
	{
		if(_destroyDelay > 0)
		{
			_destroyDelay--;
			return;
		}
		GameEngine engine = GameEngine.GetInstance();
		if(_destroyFrame == 0)
		{
			// A light animation still running keeps its own base scale.
			if(_lightFrame == 0)
				_baseScale = transform.localScale;
			if(IsPowerCube())
			{
				engine.InvokePowerGemEx(_x, _y, _powerType, this, _cubeType);
				if(IsPowerSuperBomb())
				{
					engine.SetSuperBombTargetCube(null);
				}
			}
		}
		_destroyFrame++;
		float f = 1f - (float)_destroyFrame / DESTROY_FRAMES;
		transform.localScale = new Vector3(_baseScale.x * f, _baseScale.y * f, _baseScale.z);
		if(_sprite != null)
		{
			_sprite.alpha = f;
		}
		if(_destroyFrame < DESTROY_FRAMES)
			return;
		
		// A score stage counts the fruit's points; the stages that gather (or hit the boss) count
		// the fruit, and their goal percent follows.
		StageManager sm = StageManager.GetInstance();
		if(sm.StageMode == StageManager.STAGE_MODE_SCORE)
		{
			GameView.GetInstance().AddScore(FruitScore);
		}
		else if((sm.StageMode == StageManager.STAGE_MODE_GATHER || sm.StageMode == StageManager.STAGE_MODE_BOSS) && sm.CubeTypeInGather(_cubeType))
		{
			sm.AddGatherTypeN(_cubeType, OutputNum);
		}
		// A fruit of the six colours sends its output to the battle's resource of that colour.
		if(_cubeType >= 1 && _cubeType <= 6)
		{
			BattleEngine.GetInstance().NotifyResourceGather(_cubeType, OutputNum);
		}
		// A trapped fruit of this type that was in this move's matches gets one credit.
		GameObject trappedFruit = engine.GetRandomTrappedTarget(_cubeType);
		if(trappedFruit != null)
		{
			GameCube trappedCube = trappedFruit.GetComponent(typeof(GameCube)) as GameCube;
			trappedCube.TrappedCredit++;
			trappedCube.UpdateTrappedCredit();
		}
		if(IsBugCube())
		{
			engine.BugDestroyed = true;
			engine.NotifyBugDestroyed(_x, _y, gameObject, _prevX, _prevY);
		}
		else if(IsEnemyCube())
		{
			engine.NotifyEnemyDestroyed(_x, _y, gameObject, _prevX, _prevY);
		}
		else
		{
			engine.NotifyCubeDestroyed(_x, _y, gameObject, _prevX, _prevY);
		}
		// The goals counted on the board (mud, mushrooms, enemies ...) show what this clear left.
		GameTopBannerView.GetInstance().UpdateTargetObj();
		Destroy(gameObject);
	}
	
	// A hop up and back down over JUMP_FRAMES frames.
	private void UpdateJump()
	{
		_jumpFrame--;
		float t = (float)_jumpFrame / JUMP_FRAMES;
		float h = _jumpHeight * (1f - Mathf.Abs(2f * t - 1f));
		Vector3 p = GameEngine.GetInstance().GetCubePosition(_x, _y);
		transform.localPosition = new Vector3(p.x, p.y + h, p.z);
	}
	
	// The cube swells by a third and back over LIGHT_FRAMES frames.
	private void UpdateLight()
	{
		_lightFrame--;
		float t = (float)_lightFrame / LIGHT_FRAMES;
		float s = 1f + 0.3f * (1f - Mathf.Abs(2f * t - 1f));
		transform.localScale = new Vector3(_baseScale.x * s, _baseScale.y * s, _baseScale.z);
	}
	
	private void StartFly(Vector3 to)
	{
		_flyFrom = transform.localPosition;
		_flyTo = to;
		_flyFrame = 0;
	}
	
	// One step of a straight FLY_FRAMES-frame flight; true on arrival.
	private bool StepFly()
	{
		_flyFrame++;
		transform.localPosition = _flyFrom + (_flyTo - _flyFrom) * ((float)_flyFrame / FLY_FRAMES);
		return _flyFrame >= FLY_FRAMES;
	}
	
	private void UpdateSprite()
	{
		if(_sprite == null)
		{
			_sprite = GetComponent(typeof(UISprite)) as UISprite;
			if(_sprite == null)
				return;
		}
		string n = "Fruit" + _cubeType;
		if(_powerType > 0)
			n += "_Power" + _powerType;
		if(_chainLevel > 0)
			n += "_Chain" + _chainLevel;
		if(trapped)
			n += "_Trapped";
		_sprite.spriteName = n;
	}
}
