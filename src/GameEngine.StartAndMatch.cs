/*
 * Sets up a new board and resolves matches on it. GameStart resets per-round flags, positions the
 * panels around the stage gaps and allocates the grids. GenerateRandomType picks each cube's type:
 * during the initial fill it avoids ready-made runs of three, and on refill it can spawn diamonds.
 * CheckDisappearAll and CheckDisappear scan an eight-row window of `_data`/`_cubeData`, trigger
 * power cubes for long or crossing runs and destroy matched cubes. The reinit coroutines wait for
 * reshuffled cubes to settle, then reinit again if the board has neither a match nor a possible
 * switch.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Waits 0.8 s and clears `_gameReinitFlaging`. It then starts another reinit only when no
	/// match exists in the window and CheckIfCanSwitch finds no move; a board that already has a
	/// match is left as is.
	/// </summary>
	IEnumerator WaitForCheckReinit()
	{
		yield return new WaitForSeconds(0.8f);
		_gameReinitFlaging = false;
		if(CheckDisappearAll())
		{
			
		}else{
			if(!CheckIfCanSwitch())
			{
				Debug.Log("There is no swich you can do. Should restart this game!!! again");
				GameReinit();
			}
		}
	}
	
	/// <summary>
	/// Returns true at the first cube in allCubes that reports IsReinitFlying. Null entries are
	/// skipped, and an empty list gives false.
	/// </summary>
	bool HaveCubesReinitFlying()
	{
		GameCube newCubeScript;
		foreach(GameObject cube in allCubes)
		{
			if(cube == null)
			{
				
			}else{

			newCubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(newCubeScript.IsReinitFlying())
				return true;
			}
		}
		return false;
	}
	
	 /// <summary>
	 /// Polls every 0.5 s until no cube is still flying after a reshuffle, resets the background
	 /// block flags, then waits another 0.75 s before checking the board. reinitTryTimes goes back
	 /// to 0 whenever the result is playable, through either a match or a possible switch.
	 /// </summary>
	 IEnumerator WaitForCheckNewReinit()
	{
		while(HaveCubesReinitFlying())
		{
			yield return new WaitForSeconds(0.5f);
		}
		ResetBackgroundBlockFlags();
		
		yield return new WaitForSeconds(0.75f);
		
		// Cleared before the checks so that a GameReinit call below can set the flag back to true
		// without it being overwritten.
		_gameNewReinitFlaging = false;

		if(CheckDisappearAll())
		{
			reinitTryTimes = 0;
		}else{
			if(!CheckIfCanSwitch())
			{
				Debug.Log("There is no swich you can do. Should restart this game!!! again");
				GameReinit();
			}else{
				reinitTryTimes = 0;
			}
		}
	}


	/// <summary>
	/// Arms the frame-driven reinit: frame counter 0, cursor at the last row (`row - 1`) and column
	/// 0.
	/// </summary>
	public void GameReinitEx()
	{
		_gameReinitFlaging = true;
		_gameReinitFrameIndex = 0;
		_gameReinitX = row - 1;
		_gameReinitY = 0;

	}
	/// <summary>
	/// True while either reinit path is active.
	/// </summary>
	public bool IsGameReiniting()
	{
		return _gameReinitFlaging || _gameNewReinitFlaging;
	}
	
	/// <summary>
	/// Scales only plain cubes; power, chained, flower, egg, bug, pig and trapped cubes keep their
	/// current scale. Z scale is always 1.
	/// </summary>
	void SetAllCubesScale(float ts)
	{
		GameCube newCubeScript;
		foreach(GameObject cube in allCubes)
		{
			newCubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(newCubeScript.IsPowerCube() || newCubeScript.IsChained() || newCubeScript.IsFlowerCube() ||
				newCubeScript.IsEggCube() || newCubeScript.IsBugCube() || newCubeScript.IsPigCube() || newCubeScript.IsFlowerCube()
			|| newCubeScript.Trapped)
			{
				
			}else{
				cube.transform.localScale = new Vector3(ts, ts, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Walks the children of `_gamePanel` rather than allCubes, so children without a GameCube are
	/// skipped. Special and trapped cubes keep their types. The new type comes from
	/// `Random.Range(1, _cubeTypeCount + 1)`, whose upper bound is exclusive: with 5 types this
	/// gives 1–5. Nothing here prevents the new types from forming matches.
	/// </summary>
	void ReinitCubesTypes()
	{
		for(int ii = 0; ii < _gamePanel.transform.childCount; ii++)
		{
			GameCube c =  _gamePanel.transform.GetChild(ii).GetComponent(typeof(GameCube)) as GameCube;
			if( c == null )
				continue;
			
			if(c.IsPowerCube() || c.IsChained() || c.IsFlowerCube() ||
				c.IsEggCube() || c.IsBugCube() || c.IsPigCube()
			|| c.IsEnemyCube() || c.IsDiamondCube() || c.Trapped)
			{
				continue;
			}
			// One independent roll per cube, with no neighbour checks.
			int rr = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
			c.SetCubeType(rr, false);
			NotifyCubeTypeChangedNoCheck(c.GetCOX(), c.GetCOY(),  rr);
		}
	}
	
	/// <summary>
	/// Both entry points lead to the same path: they raise `_gameNewReinitFlaging` and restart its
	/// frame counter at 0.
	/// </summary>
	public void GameReinit()
	{
		GameReinitNew();
	}
	
	public void GameReinitNew()
	{
		_gameNewReinitFlaging = true;
		_gameNewReinitFrameIndex = 0;
	}
	
	/// <summary>
	/// Caches the stage's four gather types. GetGatherType answers only for indexes 1–4 and returns
	/// 0 for any other index.
	/// </summary>
	public void GenerateGatherType()
	{
		gatherType1 = StageManager.GetInstance().GetGatherType(1);
		gatherType2 = StageManager.GetInstance().GetGatherType(2);
		gatherType3 =StageManager.GetInstance().GetGatherType(3);
		gatherType4 = StageManager.GetInstance().GetGatherType(4);
	}
	
	public int GetGatherType(int ii)
	{
		if(ii == 1)
		{
			return gatherType1;
		}
		else if(ii == 2)
		{
			return gatherType2;
		}
		else if(ii == 3)
		{
			return gatherType3;
		}
		else if(ii == 4)
		{
			return gatherType4;
		}
		return 0;

	}

	public void GenerateTrappedCubes()
	{
	}

	public bool UserPlayedThisRound
	{
		get{
			return _userPlayedThisRound;
		}
	}
	
	/// <summary>
	/// Resets round state before any board work. The order matters at the end: the background must
	/// exist before InitCubeData, and BattleEngine starts last.
	/// </summary>
	public void GameStart()
	{
		gameInitFinished = false;
		
		_switching = false;
		_checkFruitsMovingFlag = false;
		
		_userPlayedThisRound = false;
		
		lastMatchTime = DateTime.Now;
		_gameReinitFlaging = false;
		_gameNewReinitFlaging = false;
		
		_newGameFlag = true;
		
		GameView.GetInstance().Score = 0;
		totalJewels = 0;
		
		stage3PowerFlag = true;
		stage2PowerFlag = true;
		
		_currentDiamondNum = 0;
		
		// The state must be GAME_STATE_INIT before the cubes are filled, because
		// GenerateRandomType only avoids ready-made matches in that state.
		ToState(GAME_STATE_INIT);

		
		// A restart while a game is already playing keeps the original start time.
		if(!_gamePlaying)
		{
			_gameStartTime = DateTime.Now;
		}
		
		_gamePause = false;
		_pendingGameLose = false;
		_gamePlaying = true;
		_gamePendingV = false;
		
		// The upper bound for every later random type roll.
		_cubeTypeCount = StageManager.GetInstance().CubeTypeCount;
		
		int leftGap = StageManager.GetInstance().GetLeftGap();
		int rightGap = StageManager.GetInstance().GetRightGap();
		int topGap = StageManager.GetInstance().GetTopGap();
		int bottomGap = StageManager.GetInstance().GetBottomGap();

		
		// Gap sizes in tiles converted to distances. The panel x offset works out to `(rightGap -
		// leftGap) * tileWidth / 2`; for example, leftGap 1, rightGap 3 and tileWidth 60 give
		// 240/2 − 60 = 60.
		float leftRightGap = (leftGap + rightGap) * tileWidth;
		float topBottomGap = (bottomGap + topGap) * tileHeight;
		// Boards of up to eight rows are also centred vertically the same way. Taller boards keep
		// y at 0, and their particle panel sits at the origin. The power panel always sits at z
		// −6.
		if(row <= 8)
		{
			_gamePanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, topBottomGap/2.0f - ((float)bottomGap) * tileHeight, 0.0f);
			_backgroundPanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, topBottomGap/2.0f - ((float)bottomGap) * tileHeight, 0.0f);
			_backgroundTilePanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, topBottomGap/2.0f - ((float)bottomGap) * tileHeight, 0.0f);
			
			_powerPanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, topBottomGap/2.0f - ((float)bottomGap) * tileHeight, -6.0f);
			_gameParticleObjs.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, topBottomGap/2.0f - ((float)bottomGap) * tileHeight, 0.0f);
		}else{
			_gamePanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, 0.0f, 0.0f);
			_backgroundPanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, 0.0f, 0.0f);
			_backgroundTilePanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, 0.0f, 0.0f);
			
			_powerPanel.transform.localPosition = new Vector3(leftRightGap/2.0f - ((float)leftGap) * tileWidth, 0.0f, -6.0f);
			_gameParticleObjs.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}		
		// Gather types are needed in diamond mode as well as gather mode.
		if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_GATHER || StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND)
			GenerateGatherType();
		// A first diamond column is needed before any refill can spawn a diamond.
		if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND || StageManager.GetInstance().IsGatherDiamond())
		{
			GenerateDiamondPos();
		}
		
		GameTopBannerView.GetInstance().UpdateMoves();
		
		InitViewWindow();
		GenerateGameBackground();//Should before init cubes, cause we check around
		InitCubeData();
		InitCubeFocus();
		
		//Start Battle
		BattleEngine.GetInstance().GameStart();
	}
	
	private void InitCubeFocus()
	{
	}
	
	
	
	/// <summary>
	/// Allocates fresh row×colum grids and empty queues and lists, dropping any board from a
	/// previous round. It restarts the init cursor at (0, 0) and frame 0. Pressed coordinates of −1
	/// mean no cube is held.
	/// </summary>
	private void InitCubeData()
	{
		_data = new int[row, colum];
		_cubeData = new GameObject[row, colum];
		birthQueue = new Queue();
		fallingCubes = new ArrayList();
		allCubes = new ArrayList();
		
		cubesTypeReflection = new int[row, colum];
		cubesScriptReflection = new GameCube[row, colum];
		for(int ii = 0; ii < row; ii++)
			for(int jj = 0; jj < colum; jj++)
				cubesTypeReflection[ii, jj] = 0;
		
		_gameInitIndexX = 0;
		_gameInitIndexY = 0;
		_gameInitFrameIndex = 0;
		
		_pressedCubeX = -1;
		_pressedCubeY = -1;
	}
	
	/// <summary>
	/// Returns the previous state so callers can restore it.
	/// </summary>
	private int ToState(int newState)
	{
		int oldState = _gameState;
		_gameState = newState;
		return oldState;
	}
	
	private bool InState(int state)
	{
		return _gameState == state;
	}
	
	/// <summary>
	/// Horizontal position comes from the column: the centre of tile yCo, so with yCo 2 and
	/// tileWidth 60 that is 3·60 − 30 = 150. Vertical position is one tile above the top row, so
	/// new cubes fall in from above.
	/// </summary>
	private void SetBirthPlace(GameObject obj, int xCo, int yCo)
	{
		obj.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth/2.0f, (row + 1) * tileHeight, 0.0f);
	}

	/// <summary>
	/// Returns −1 for coordinates off the grid or an empty cell; otherwise returns the stored type.
	/// </summary>
	private int GetCubeTypeEx(int xCo, int yCo)
	{
		if(xCo < 0 || xCo >= row)
			return -1;
		if(yCo < 0 || yCo >= colum)
			return -1;
		if(_cubeData[xCo, yCo] == null)
			return -1;
		return _data[xCo, yCo];
	}
	
	public int CurrentDiamondNum
	{
		get{return _currentDiamondNum;}
		set{_currentDiamondNum = value;}
	}
	
	/// <summary>
	/// Rolls a random column and rerolls while the top-row cell there is blank/fruit-bug, fully
	/// mushroom-blocked or a wall, or the column forbids diamonds. At least one column must pass
	/// these tests, or the loop never ends.
	/// </summary>
	void GenerateDiamondPos()
	{
		_nextDiamondPos = UnityEngine.Random.Range(0, colum);
		
		while(
			(StageManager.GetInstance().BackgroundBlankFruitBug(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos))
		|| (StageManager.GetInstance().BackgroundBlockMushroomAll(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos))
		||(StageManager.GetInstance().IsDiamondForbiddenBirthInColum(_nextDiamondPos))
		||(StageManager.GetInstance().BackgroundBlockWall(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos))		
		)
		{
			_nextDiamondPos = UnityEngine.Random.Range(0, colum);
		}
		Debug.Log("GenerateDiamondPos IIIIIIIIIII  pos="+_nextDiamondPos);
	}

	/// <summary>
	/// Linear search of allCubes by the cube's own coordinates, so it reflects cubes already placed
	/// even when `_data` has not been updated. Off-grid or unmatched coordinates return −1.
	/// </summary>
	int GetCubeTypeEx1(int xCo, int yCo)
	{
		GameCube cobjScript;
		foreach(GameObject co in allCubes)
		{
			cobjScript = co.GetComponent(typeof(GameCube)) as GameCube;
			if(cobjScript.GetCOX() == xCo && cobjScript.GetCOY() == yCo)
			{
				return cobjScript.GetCubeType();
			}
		}
		return -1;
	}
	
	/// <summary>
	/// The first roll is uniform in 1.._cubeTypeCount. During init, the two cells below in x and
	/// the two cells before in y are looked up. The roll is repeated while both cells in either
	/// direction equal it, so the fill never creates a run of three. For example, if (x−1,y) and
	/// (x−2,y) are both type 3, a roll of 3 is rejected. With only one type this loop cannot exit
	/// once such a pair exists.
	/// </summary>
	private int GenerateRandomType(int xCo, int yCo)
	{
		int cubeType = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		if(InState(GAME_STATE_INIT))
		{
			int tmpTypeOne = -1;
			int tmpTypeTwo = -1;
			int tmpTypeThree = -1;
			int tmpTypeFour = -1;
			tmpTypeOne = GetCubeTypeEx1(xCo - 1, yCo);
			// In bird gather stages, a neighbour of type 31 is compared as the egg replace type,
			// matching the swap at the end of this method.
			if(StageManager.GetInstance().IsGatherBird() && tmpTypeOne == 31)
				tmpTypeOne = StageManager.GetInstance().GetEggReplaceCubeType();
			tmpTypeTwo = GetCubeTypeEx1(xCo - 2, yCo);
			if(StageManager.GetInstance().IsGatherBird() && tmpTypeTwo == 31)
				tmpTypeTwo = StageManager.GetInstance().GetEggReplaceCubeType();
			tmpTypeThree = GetCubeTypeEx1(xCo, yCo - 1);
			if(StageManager.GetInstance().IsGatherBird() && tmpTypeThree == 31)
				tmpTypeThree = StageManager.GetInstance().GetEggReplaceCubeType();
			tmpTypeFour = GetCubeTypeEx1(xCo, yCo - 2);
			if(StageManager.GetInstance().IsGatherBird() && tmpTypeFour == 31)
				tmpTypeFour = StageManager.GetInstance().GetEggReplaceCubeType();
			while(cubeType == tmpTypeOne && cubeType == tmpTypeTwo
				|| cubeType == tmpTypeThree && cubeType == tmpTypeFour)
			{
				cubeType = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
			}
		}
		
		// Only refills after init, on the top row and in columns that allow diamonds, can become
		// type 100. The first diamond is certain while `_currentDiamondNum` is 0. A second comes
		// with a 1 in 20 chance (`Range(0,20)` yields 0–19). Example: target 3, stage count 1,
		// current 0 → 0+1 < 3, so type 100 and current becomes 1.
		if(!InState(GAME_STATE_INIT) && xCo == StageManager.GetInstance().GetToppestRow() && !StageManager.GetInstance().IsDiamondForbiddenBirthInColum(yCo) )
		{
			if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND || StageManager.GetInstance().IsGatherDiamond())
			if( _currentDiamondNum + StageManager.GetInstance().DiamondNum < StageManager.GetInstance().TargetDiamondNum)
			{
				if(_currentDiamondNum < 1)
				{
					cubeType = 100;
					_currentDiamondNum ++;
				}else if(_currentDiamondNum == 1)
				{
					if(UnityEngine.Random.Range(0, 20) == 1)
					{
						cubeType = 100;
						_currentDiamondNum ++;
					}
				}
			}
		}
		
		// The egg replace type is always handed out as 31 in bird gather stages.
		if(StageManager.GetInstance().IsGatherBird() && cubeType == StageManager.GetInstance().GetEggReplaceCubeType())
			cubeType = 31;
		return cubeType;
	}
	
	public int GetMagicFactor()
	{
		return magicFactor;
	}
	
	/// <summary>
	/// Calls CheckDisappear on every cell of the eight-row window without stopping at the first
	/// match, so every run in the window is resolved in one pass. Cells already being destroyed are
	/// skipped. The window must fit inside the grid (`_currentWindowStartRow + 8 &lt;= row`).
	/// </summary>
	public bool CheckDisappearAll()
	{
		bool matchFlag = false;
		
		for(int ii = _currentWindowStartRow; ii < (_currentWindowStartRow + 8); ii ++)
		{
			for(int jj = 0; jj < colum; jj++)
			{
				if(ISDestroying(ii, jj))
					continue;
				
				if(CheckDisappear(ii, jj))
				{
					matchFlag= true;
				}
			}
		}
		
		return matchFlag;
	}
	
	public void PlayAnimBuff(int abType)
	{
	}
	
	/// <summary>
	/// Measures the same-type run through (xCo, yCo) along x (limited to the window) and along y
	/// (all columns). It picks a power from the run shape, then destroys each run of three or more.
	/// Returns true when any run was destroyed.
	/// </summary>
	bool CheckDisappear(int xCo, int yCo)
	{
		int longHorizon;
		int longVertical;
		
		int tmpYYCoTest;
		int tmpXXCoTest;
		int tmpCCInitCO;
		
		bool checkResult = false;
		
		int tmpRes = 0;
		
		int rightCount = 0;
		
		// An empty cell or a row outside the window never matches.
		if(_cubeData[xCo, yCo] == null)
		{
			return checkResult;
		}
		
		if(xCo < _currentWindowStartRow || xCo >= (_currentWindowStartRow + 8))
		{
			return checkResult;
		}
		
		tmpRes = _data[xCo, yCo];
		
		GameCube cubeScripte = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		
		if(cubeScripte.IsPowerSuperBomb())
		{
			return false;
		}
		
		// Only types 1–6 can match, unless the cube is an egg or has cube type 7. The range test
		// reads `_data`, while the type-7 test reads the cube script.
		if(!cubeScripte.IsEggCube() && (cubeScripte.GetCubeType() !=  7))
		{
			if(tmpRes > 6 || tmpRes <= 0)
			{
				return checkResult;
			}
		}
		
		
		// rightCount records how many matching cubes lie on the +x side; destruction later starts
		// from that far end.
		longHorizon = 1;
		tmpXXCoTest = xCo - 1;
		while(tmpXXCoTest >= _currentWindowStartRow)
		{
			if(IsCubeOfType(tmpXXCoTest, yCo, _data[xCo, yCo]))
			{
				longHorizon ++;
			}else
			{
				break;
			}
			tmpXXCoTest --;
		}
		
		tmpXXCoTest = xCo + 1;
		while(tmpXXCoTest < _currentWindowStartRow + 8)
		{
			if(IsCubeOfType(tmpXXCoTest, yCo, _data[xCo, yCo]))
			{
				longHorizon ++;
				rightCount ++;
			}else
			{
				break;
			}
			tmpXXCoTest ++;
		}
		
		
		longVertical = 1;
		tmpYYCoTest = yCo - 1;
		while(tmpYYCoTest >= 0)
		{
			if(IsCubeOfType(xCo, tmpYYCoTest, _data[xCo, yCo]))
			{
				longVertical ++;
			}else
			{
				break;
			}
			tmpYYCoTest --;
		}
		
		tmpYYCoTest = yCo + 1;
		while(tmpYYCoTest < colum)
		{
			if(IsCubeOfType(xCo, tmpYYCoTest, _data[xCo, yCo]))
			{
				longVertical ++;
			}else
			{
				break;
			}
			tmpYYCoTest ++;
		}
		
		// A run of five or more wins over every other shape, with x checked before y. The if-chain
		// finds where the five cells lie relative to this cell. For example, if x−2 and x−1 match
		// but x−4 and x−3 do not, the five are x−2..x+2.
		if(longHorizon >= 5 || longVertical >= 5)
		{
			if(longHorizon >= 5)
			{
				if(IsCubeOfType(xCo -4 , yCo, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo - 4,yCo, xCo - 3,yCo, xCo - 2,yCo, xCo - 1,yCo, tmpRes);
				}else if(IsCubeOfType(xCo -3 , yCo, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo + 1,yCo, xCo - 3,yCo, xCo - 2,yCo, xCo - 1,yCo, tmpRes);
				}else if(IsCubeOfType(xCo -2 , yCo, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo + 1,yCo, xCo + 2,yCo, xCo - 2,yCo, xCo - 1,yCo, tmpRes);
				}else if(IsCubeOfType(xCo -1 , yCo, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo + 1,yCo, xCo + 2,yCo, xCo + 3,yCo, xCo - 1,yCo, tmpRes);
				}else
				{
					InvokeFishPower5At(xCo, yCo, xCo + 4,yCo, xCo + 3,yCo, xCo + 2,yCo, xCo + 1,yCo, tmpRes);
				}
			}else
			{
				if(IsCubeOfType(xCo , yCo -4, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo,yCo - 4, xCo,yCo - 3, xCo,yCo - 2, xCo,yCo - 1, tmpRes);
				}else if(IsCubeOfType(xCo , yCo -3, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo,yCo + 1, xCo,yCo - 3, xCo,yCo - 2, xCo,yCo - 1, tmpRes);
				}else if(IsCubeOfType(xCo , yCo -2, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo,yCo + 1, xCo,yCo + 2, xCo,yCo - 2, xCo,yCo - 1, tmpRes);
				}else if(IsCubeOfType(xCo , yCo -1, tmpRes))
				{
					InvokeFishPower5At(xCo, yCo, xCo,yCo + 1, xCo,yCo + 2, xCo,yCo + 3, xCo,yCo - 1, tmpRes);
				}else
				{
					InvokeFishPower5At(xCo, yCo, xCo,yCo + 1, xCo,yCo + 2, xCo,yCo + 3, xCo,yCo + 4, tmpRes);
				}
			}

		}else if(longHorizon >= 3 && longVertical >= 3)
		{
			InvokeFishPowerCrossAt(xCo, yCo,0, 0, 0, 0, 0 ,0, 0 ,0);
		}else if(longVertical > 3)
		{
			if(stage2PowerFlag)
			{
				stage2PowerFlag = false;
			}
			
			if(IsCubeOfType(xCo , yCo -3, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo,yCo - 1, xCo,yCo - 3, xCo,yCo - 2);
			}else if(IsCubeOfType(xCo , yCo -2, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo,yCo - 1, xCo,yCo + 1, xCo,yCo - 2);
			}else if(IsCubeOfType(xCo , yCo -1, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo,yCo - 1, xCo,yCo + 1, xCo,yCo + 2);
			}else
			{
				InvokeFishPower4At(xCo, yCo, xCo,yCo + 1, xCo,yCo + 2, xCo,yCo + 3);
			}
		}else if(longHorizon > 3)
		{
			if(IsCubeOfType(xCo - 3 , yCo, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo - 3 ,yCo, xCo - 2,yCo, xCo - 1,yCo);
			}else if(IsCubeOfType(xCo - 2 , yCo, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo + 1 ,yCo, xCo - 2,yCo, xCo - 1,yCo);
			}else if(IsCubeOfType(xCo - 1 , yCo, tmpRes))
			{
				InvokeFishPower4At(xCo, yCo, xCo + 1 ,yCo, xCo + 2,yCo, xCo - 1,yCo);
			}else
			{
				InvokeFishPower4At(xCo, yCo, xCo + 1 ,yCo, xCo + 2,yCo,xCo + 3,yCo);
			}
		}
		
		// The x run is destroyed from the far +x end down to xCo+1, then this cell, then toward
		// −x. listIndex numbers the destroys 0, 1, 2… in that order. Trapped cubes are recorded
		// before each destroy.
		if(longHorizon >= 3)	
		{
			bool tailCriticalFlag = false;
			int listIndex = 0;
			if(tmpRes == (int)EggTriggerType.GOOD_EGG_1 || tmpRes == (int)EggTriggerType.GOOD_EGG_2)
			{
				_lastEggScript = cubeScripte;
			}
			
			// A user switch restarts magicFactor at 1; each cascade match without a switch raises
			// it by one.
			if(_switching)
			{
				magicFactor = 1;
				MessageWindow.GetInstance().CloseTrainingBanner();
				GameTopBannerView.GetInstance().UpdateMoves();
			}else
			{
				magicFactor ++;
			}
			
			scoreFactor += longHorizon;
			
			if(tailCriticalFlag)
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			
			tmpCCInitCO = xCo + rightCount;
			listIndex = 0;
			while(tmpCCInitCO > xCo)
			{
				if(IsCubeOfTypeExDestroying(tmpCCInitCO, yCo, tmpRes))
				{
					if(tailCriticalFlag)
					{
						if(_data[xCo, yCo] != 4)
							InvokeSkillMagic(tmpCCInitCO, yCo, _data[xCo, yCo]);
					}
					

					if(IsTrappedCube(tmpCCInitCO, yCo))
					{
						StoreTrappedTargetsEx(tmpCCInitCO, yCo);
					}
					
							
					DestroyCubeEx(tmpCCInitCO, yCo, cubeScripte, listIndex ++);
						
				}else
				{
					break;
				}
				tmpCCInitCO --;
			}
			
			// Fetched fresh from `_cubeData`, so it reflects the cell after the power calls and
			// destroys above, and is null if the cell is empty.
			if(_cubeData[xCo, yCo] == null)
			cubeScripte = null;
			else
			cubeScripte = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			
			if(IsTrappedCube(xCo, yCo))
			{
				StoreTrappedTargetsEx(xCo, yCo);
			}
			
			DestroyCubeEx(xCo, yCo, cubeScripte, listIndex ++);
			
			tmpCCInitCO = xCo - 1;
			while(tmpCCInitCO >= _currentWindowStartRow)
			{
				if(IsCubeOfTypeExDestroying(tmpCCInitCO, yCo, tmpRes))
				{
					
					if(tailCriticalFlag)
					{
						if(_data[xCo, yCo] != 4)
							InvokeSkillMagic(tmpCCInitCO, yCo, _data[xCo, yCo]);
					}
					
					if(IsTrappedCube(tmpCCInitCO, yCo))
					{
						StoreTrappedTargetsEx(tmpCCInitCO, yCo);
					}
					
					
					
					DestroyCubeEx(tmpCCInitCO, yCo, cubeScripte, listIndex ++);
					
				}else
				{
					break;
				}
				tmpCCInitCO --;
			}
			checkResult = true;
			
		}
		
		// The y run destroys this cell first, then toward −y and toward +y, all with list index 0.
		// When an x run was also destroyed, the re-fetch below can find the cell already empty.
		if(longVertical >= 3)
		{
			bool tailCriticalFlag = false;
			if(tmpRes == (int)EggTriggerType.GOOD_EGG_1 || tmpRes == (int)EggTriggerType.GOOD_EGG_2)
			{
				_lastEggScript = cubeScripte;
			}
			
			if(_switching )
			{
				magicFactor = 1;
				MessageWindow.GetInstance().CloseTrainingBanner();
				GameTopBannerView.GetInstance().UpdateMoves();
			}else
			{
				magicFactor ++;
			}
			
			scoreFactor += longVertical;
			
			if(_cubeData[xCo, yCo] == null)
				cubeScripte = null;
			else
				cubeScripte = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(cubeScripte != null && cubeScripte.IsPowerCube() && tailCriticalFlag)
			{
			}else{
				if(IsTrappedCube(xCo, yCo))
				{
					StoreTrappedTargetsEx(xCo, yCo);
				}
				DestroyCubeEx(xCo, yCo, cubeScripte, 0);
			}
			
			if(tailCriticalFlag)
			{
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			}
			
			tmpCCInitCO = yCo - 1;
			while(tmpCCInitCO >= 0)
			{
				if(IsCubeOfTypeExDestroying(xCo, tmpCCInitCO, tmpRes))
				{	if(tailCriticalFlag)
					{
						if(_data[xCo, yCo] != 4)
							InvokeSkillMagic(xCo, tmpCCInitCO, _data[xCo, yCo]);
					}
				
					if(IsTrappedCube(xCo, tmpCCInitCO))
					{
						StoreTrappedTargetsEx(xCo, tmpCCInitCO);
					}
					

					DestroyCubeEx(xCo, tmpCCInitCO, cubeScripte, 0);
				}else
				{
					break;
				}
				tmpCCInitCO --;
			}
			
			tmpCCInitCO = yCo + 1;
			while(tmpCCInitCO < colum)
			{
				if(IsCubeOfTypeExDestroying(xCo, tmpCCInitCO, tmpRes))
				{
					if(tailCriticalFlag)
					{
						if(_data[xCo, yCo] != 4)
							InvokeSkillMagic(xCo, tmpCCInitCO, _data[xCo, yCo]);
					}
						
					if(IsTrappedCube(xCo, tmpCCInitCO))
					{
						StoreTrappedTargetsEx(xCo, tmpCCInitCO);
					}
					
	
					DestroyCubeEx(xCo, tmpCCInitCO, cubeScripte, 0);
				}else
				{
					break;
				}
				tmpCCInitCO ++;
			}
			checkResult = true;
			
		}
		

		
		// Any run of three or more marks the drag as matched, even though that flag is only set
		// here.
		if(longHorizon >= 3 || longVertical >= 3)
		{
			_userDragMatched = true;
		}
		
		return checkResult;
	}
	
	public bool IsSuperPowerSplashing()
	{
		return _superPowerFlag;
	}
	
	/// <summary>
	/// Spawns a props3 power at the source cell that homes onto the given cube's transform. A
	/// source outside the window or the columns spawns nothing.
	/// </summary>
	void SuperPowerPieceFlyFromToCube1(int x1, int y1, GameObject cube)
	{
		if(x1 < _currentWindowStartRow || x1 >= (_currentWindowStartRow + 8))
			return;
		if(y1 < 0 || y1 >= colum)
			return;
		GameObject newSuperPower;
		
		GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		
		newSuperPower = Instantiate(props3PowerPrefab) as GameObject;
		newSuperPower.transform.parent = _gamePanel.transform;
        newSuperPower.name = "SuperPower";
		newSuperPower.transform.localPosition = GetCubePosition(x1, y1);
		newSuperPower.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Props3PowerScript newSperPowerScript = newSuperPower.GetComponent(typeof(Props3PowerScript)) as Props3PowerScript;
		newSperPowerScript.targetTransform = cubeScript.transform;
		
		newSperPowerScript.PowerFlag = _superBombTargetPowerType;
		
		newSperPowerScript.cubeScript = cubeScript;
	}

	/// <summary>
	/// Like the above, but with the piece prefab. The piece is rotated to the angle of the vector
	/// from target to source: atan(y/x) in degrees, shifted by −180 when x is negative. A source
	/// directly left of the target gives x &lt; 0 and y = 0, so −180°. A vector with x = 0 makes
	/// y/x infinite, giving ±90°.
	/// </summary>
	void SuperPowerPieceFlyFromToCube(int x1, int y1, GameObject cube)
	{
		if(x1 < _currentWindowStartRow || x1 >= (_currentWindowStartRow + 8))
			return;
		if(y1 < 0 || y1 >= colum)
			return;
		GameObject newSuperPower;
		
		GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
		
		newSuperPower = Instantiate(superPowerPiecePrefab) as GameObject;
		newSuperPower.transform.parent = _gamePanel.transform;
        newSuperPower.name = "SuperPower";
		newSuperPower.transform.localPosition = GetCubePosition(x1, y1);
		newSuperPower.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		
		Vector3 angleVec = GetCubePosition(x1, y1) - GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());
		if (angleVec.x >= 0.0f)
		{
			newSuperPower.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(angleVec.y / angleVec.x) * 180.0f / Mathf.PI);
		}else
		{
			newSuperPower.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(angleVec.y / angleVec.x) * 180.0f / Mathf.PI - 180.0f);
		}
		
		SuperPowerScript newSperPowerScript = newSuperPower.GetComponent(typeof(SuperPowerScript)) as SuperPowerScript;
		
		newSperPowerScript.TargetPos = GetCubePosition(cubeScript.GetCOX(), cubeScript.GetCOY());
		newSperPowerScript.PowerFlag = _superBombTargetPowerType;
		
		newSperPowerScript.CubeObj = cube;
		newSperPowerScript.CubeBaseScript = cubeScript;
	}
	
	/// <summary>
	/// Both ends must be inside the window and columns, and the target cell must hold a cube. The
	/// homing target is still taken from the given cubeScript, not from that cell.
	/// </summary>
	void SuperPowerPieceFlyFromTo1(int x1, int y1, int x2, int y2, GameCube cubeScript)
	{
		if(x1 < _currentWindowStartRow || x1 >= (_currentWindowStartRow + 8))
			return;
		if(x2 < _currentWindowStartRow || x2 >= (_currentWindowStartRow + 8))
			return;
		if(y1 < 0 || y1 >= colum)
			return;
		if(y2 < 0 || y2 >= colum)
			return;
		if(_cubeData[x2,y2] == null)
			return;
		GameObject newSuperPower;
		
		newSuperPower = Instantiate(props3PowerPrefab) as GameObject;
		newSuperPower.transform.parent = _gamePanel.transform;
        newSuperPower.name = "SuperPower";
		newSuperPower.transform.localPosition = GetCubePosition(x1, y1);
		newSuperPower.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		

		Props3PowerScript newSperPowerScript = newSuperPower.GetComponent(typeof(Props3PowerScript)) as Props3PowerScript;
		newSperPowerScript.targetTransform = cubeScript.transform;
		
		newSperPowerScript.PowerFlag = _superBombTargetPowerType;

		newSperPowerScript.cubeScript = cubeScript;
	}
	
	/// <summary>
	/// Same checks as above. Here the target cube is taken from `_cubeData[x2, y2]`, and the piece
	/// is aimed and rotated toward that cell's position.
	/// </summary>
	void SuperPowerPieceFlyFromTo(int x1, int y1, int x2, int y2)
	{
		if(x1 < _currentWindowStartRow || x1 >= (_currentWindowStartRow + 8))
			return;
		if(x2 < _currentWindowStartRow || x2 >= (_currentWindowStartRow + 8))
			return;
		if(y1 < 0 || y1 >= colum)
			return;
		if(y2 < 0 || y2 >= colum)
			return;
		if(_cubeData[x2,y2] == null)
			return;
		GameObject newSuperPower;
		
		GameCube cubeScript = _cubeData[x2, y2].GetComponent(typeof(GameCube)) as GameCube;
		
		newSuperPower = Instantiate(superPowerPiecePrefab) as GameObject;
		newSuperPower.transform.parent = _gamePanel.transform;
        newSuperPower.name = "SuperPower";
		newSuperPower.transform.localPosition = GetCubePosition(x1, y1);
		newSuperPower.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		
		Vector3 angleVec = GetCubePosition(x1, y1) - GetCubePosition(x2, y2);
		if (angleVec.x >= 0.0f)
		{
			newSuperPower.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(angleVec.y / angleVec.x) * 180.0f / Mathf.PI);
		}else
		{
			newSuperPower.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(angleVec.y / angleVec.x) * 180.0f / Mathf.PI - 180.0f);
		}
		
		SuperPowerScript newSperPowerScript = newSuperPower.GetComponent(typeof(SuperPowerScript)) as SuperPowerScript;
		
		newSperPowerScript.TargetPos = GetCubePosition(x2, y2);
		
		newSperPowerScript.PowerFlag = _superBombTargetPowerType;

		newSperPowerScript.CubeObj = _cubeData[x2, y2];
	}
}
