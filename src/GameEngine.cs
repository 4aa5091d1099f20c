/*
 * Runs the per-frame flow of a grid of cubes in a Unity MonoBehaviour. Update advances several
 * frame-counted phases kept in shared fields: delayed move checks, two kinds of board reshuffle,
 * the view-window slide, the end-of-stage splash, the lose and victory waves, the row-by-row level
 * fill and a queued cube birth. The splash, lose, victory and pause phases return early, so while
 * one is active the hint timer, level fill and birth queue further down are skipped that frame.
 * Cubes are reached through the _cubeData grid, the allCubes list or the panel's children, and
 * each cell's layout comes from StageManager background queries. The helper methods answer board
 * questions for these phases and pick random eligible fruits.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	private void Update()
	{
		// Local switch for the trace logging in this method; the Debug.Log calls run only when it
		// is set to true here.
		bool log = false;
		if(log)
			Debug.Log("GameEngine  Update  enter ");
		// Cleared at the top of every frame, so a true value read later in the frame means it was
		// set during this frame.
		DestoryCubeCurrentFrameFlag = false;
		
		StageManager.GetInstance().Update();
		// Set by the slide finish below with the index at 0, so the re-check runs on the 31st
		// frame after the slide; if no swap is possible then, the board is reinitialised.
		if(_pendingCheckIfCanSwitch)
		{
			_pendingCheckFrameIndex++;
			if(_pendingCheckFrameIndex > 30)
			{
				_pendingCheckIfCanSwitch = false;
				if(!CheckIfCanSwitch())
				{
					GameReinit();
				}	
			}
		}
		
		if(_checkTraningPending)
		{
			// Frames with moving cubes do not count and do not reset the counter. They only pause
			// it, so the next training step waits for more than GAME_BACKGROUND_SPLASH_GAP idle
			// frames in total.
			if(!HaveMovingCubes())
			{
				_checkTraningPendingFrameIndex++;
				if(_checkTraningPendingFrameIndex > GAME_BACKGROUND_SPLASH_GAP)
				{
					_checkTraningPending = false;
					
					MessageWindow.GetInstance().CheckNextTrainingStep();
				}
			}
		}
		
		if(_gameReinitFlaging)
		{
			_gameReinitFrameIndex++;
			
			// The "No Possible Move!" text appears once, on the first frame of the reinit phase.
			// The cube changes start only after frame 30.
			if(_gameReinitFrameIndex == 1)
			{
				FloatingTextManager.GetInstance().DisplayTextAt(_gamePanel.transform,320-_gamePanel.transform.localPosition.x,320-_gamePanel.transform.localPosition.y, "No Possible Move!",1.5f,0.0f);
			}
			
			if(_gameReinitFrameIndex > 30)
			{
				// Walks one cell per frame, starting from the cursor's current position. It moves
				// across the columns of a row, then steps down to the previous row. Finishing row
				// 0 starts the WaitForCheckReinit coroutine and leaves X at -1, which stops the
				// walk. With colum = 9, each row takes 9 frames.
				if(_gameReinitX >= 0)
				{
					GameCube cube = GetCubeScriptWithTarget(_gameReinitX,_gameReinitY);
					if(cube != null)
					{
						cube.ReinitTypes();
					}
					
					_gameReinitY++;
					if(_gameReinitY >= colum)
					{
						_gameReinitY = 0;
						if(_gameReinitX == 0)
						{
							StartCoroutine("WaitForCheckReinit");		
						}
						_gameReinitX--;
					}
				}
			}
		}
		
		if(_gameNewReinitFlaging)
		{
			_gameNewReinitFrameIndex++;
			
			if(_gameNewReinitFrameIndex == 1)
			{
				FloatingTextManager.GetInstance().DisplayTextAt(_gamePanel.transform,320-_gamePanel.transform.localPosition.x,320-_gamePanel.transform.localPosition.y, "No Possible Move!",1.5f,0.0f);
			}
			
			// The shuffle runs once, on exactly frame 30. Codes in posSwap: -1 means a candidate
			// not yet paired, -2 an empty cell, -3 a cube that may not be reinitialised, and any
			// value of 0 or more is the encoded partner cell.
			if(_gameNewReinitFrameIndex == 30)
			{
				reinitTryTimes ++;
				int[,] posSwap = new int[row,colum];
				
					
				for(int i=0;i<row;i++)
				{
					for(int j=0;j<colum;j++)
					{
						posSwap[i,j] = -1;
						//check can or cannot reinit
						if(_cubeData[i, j] == null)
						{
							posSwap[i,j] = -2;
							continue;
						}	
						GameCube cube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
						if(!IsCubeCanReinit(cube))
						{
							
							posSwap[i,j] = -3;
							continue;
						}
					}
				}
				
				// The second pass pairs each cell that is still -1 with a random partner. Because
				// a partner must itself still be -1, and both cells leave that state once paired,
				// no cube ends up in two pairs.
				for(int i=0;i<row;i++)
				{
					for(int j=0;j<colum;j++)
					{
						if(posSwap[i,j] == -2)
							continue;
						if(posSwap[i,j] == -3)
							continue;
						if(posSwap[i,j] >= 0)
							continue;
						
						GameCube cube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
						
						if(IsCubeCanReinit(cube))
						{
							// The scan starts from a random cell and advances before each test. It
							// visits the following cells in row-major order and wraps from the
							// last row to row 0, so the partner's position is random but the
							// search is deterministic after the start.
							int swapX = Random.Range(0, row);
							int swapY = Random.Range(0, colum);
							
							bool swaped = false;
							
							//find the other cube's index in random
							for(int testIndex=0;testIndex<row*colum-1;testIndex++)
							{
								swapY++;
								
								if(swapY >= colum)
								{
									swapY = 0;
									swapX ++;
									if(swapX >= row)
									{
										swapX = 0;
									}
								}
								
								if((swapX == i) && (swapY == j))
									continue;
								
								//check can or cannot reinit
								if(posSwap[swapX, swapY] == -2)
									continue;
								
								if(posSwap[swapX, swapY] == -3)
									continue;
								
								// -4 is also excluded as a partner, along with empty, non-reinit
								// and already paired cells.
								if(posSwap[swapX, swapY] == -4)
									continue;
								
								if(posSwap[swapX, swapY] >= 0)
									continue;
								
								GameCube cube2 = _cubeData[swapX, swapY].GetComponent(typeof(GameCube)) as GameCube;
								if(IsCubeCanReinit(cube2))
								{
									
									// Each cell stores its partner as x*row+y, and the third pass
									// decodes it with /row and %row. For example, with row = 9,
									// cell (2,3) is stored as 21, which decodes to 21/9 = 2 and
									// 21%9 = 3.
									posSwap[swapX, swapY] = i*row+j;
									posSwap[i, j] = swapX*row+swapY;
									swaped = true;
									break;
								}
							}
							
							if(!swaped)
							{
								i = j = VIEW_WINDOW_MOVE_INIT_SPEED;
							}
						}
					}
				}
				
				// The third pass sends each paired cube flying to its partner's coordinates. Both
				// cubes of a pair hold each other's index, so they trade places. A cube is skipped
				// if its partner's entry is negative.
				for(int i=0;i<row;i++)
				{
					for(int j=0;j<colum;j++)
					{
						if(posSwap[i,j] >= 0)
						{
							GameCube cube = _cubeData[i, j].GetComponent(typeof(GameCube)) as GameCube;
							if(posSwap[posSwap[i,j]/row,posSwap[i,j]%row] < 0)
								continue;
							cube.SetGameCoordinate(posSwap[i,j]/row,posSwap[i,j]%row);
							cube.StartReinitFly();
						}
					}
				}
				StartCoroutine("WaitForCheckNewReinit");
			}
			
		}
		// Counts only frames in which no "SuperPower" child is under the panel. The flag clears
		// once more than 5 such frames have passed, and the count is not reset if the child comes
		// back.
		if(_superPowerFlag)
		{
			if(_gamePanel.transform.FindChild("SuperPower") == null)
			{
				_superPowerFrameIndex++;
				if(_superPowerFrameIndex > 5)
				{
					_superPowerFlag = false;
				}
					
			}
		}
		
		if(_viewWindowSlipping)
		{
			// Target panel y for the current window start row. Rows further down give a more
			// negative target.
			float prey = -_currentWindowStartRow*tileHeight;
			float deltaY =  viewWindowSpeed*Time.deltaTime;
			// Speed is in units per second and is scaled by deltaTime. Within 150 units of the
			// target it drops by 2 per frame to a floor of 100; farther away it rises by 2 per
			// frame to a cap of 240. At 240 and 60 frames per second, the panel moves 4 units per
			// frame.
			if(Mathf.Abs(_gamePanel.transform.localPosition.y - prey) <= 150)
			{
				viewWindowSpeed -= 2;
				if(viewWindowSpeed < 100)
				{
					viewWindowSpeed = 100;	
				}
			}
			else
			{
				viewWindowSpeed += 2;
				if(viewWindowSpeed > 240)
				{
					viewWindowSpeed = 240;	
				}
			}
			
			// When the remaining distance fits within one frame's step, the panel snaps to the
			// target instead of overshooting.
			if(Mathf.Abs(_gamePanel.transform.localPosition.y - prey) <= deltaY)//slide window final stage
			{
				SetViewWindowByY(prey);
				_viewWindowSlipping = false;

				if(!gameInitFinished)
				{
					gameInitFinished = true;
				}
				
				// The row count is set to the window bottom before the cleanup, fill, match and
				// swap checks that follow, so those calls see the new count.
				row = _currentWindowStartRow+8;
				DestoryCubesAboveRow();
				
				CheckEmptyCubeAll();
				
				_orignalPosition = _gamePanel.transform.localPosition;
				
				CheckDisappearAll();
				
				if(!CheckIfCanSwitch())
				{
					Debug.Log("There is no swich you can do. Should restart this game!!! windowslider");
					GameReinit();
				}
				
				// A second swap check is scheduled 31 frames later, and the hint timer restarts
				// from the end of the slide.
				_pendingCheckIfCanSwitch = true;
				_pendingCheckFrameIndex = 0;
				
				lastMatchTime = System.DateTime.Now;	
			}
			else if(_gamePanel.transform.localPosition.y < prey)
			{
				// While the panel moves up, y is negative, so C# % and the int division both give
				// negative results. Power fruits on a row are triggered as y crosses a remainder
				// of -70. For example, with a tile height of 80, y = -152 gives -72, and a 4-unit
				// step to -148 gives -68. That crossing calls CheckPowerFruitFlyAgain((int)(-1.9))
				// = -1, which maps to row 9.
				if(_gamePanel.transform.localPosition.y % tileHeight <= -70)
				{
					if((_gamePanel.transform.localPosition.y + deltaY) % tileHeight > -70)
					{
						CheckPowerFruitFlyAgain((int)(_gamePanel.transform.localPosition.y / tileHeight));
					}
				}
				SetViewWindowByY((_gamePanel.transform.localPosition.y + deltaY));
				
			}
			else
			{
				SetViewWindowByY((_gamePanel.transform.localPosition.y - deltaY));
			}	
		}
		
		
		if(_pendingCheckFruitsMoveFlag)
		{
			_pendingCheckFruitsFrameIndex++;
			// Between the checks at multiples of 30, pigs are destroyed once per cycle, at the
			// frame whose remainder equals CUBE_DAMAGE.
			if(_pendingCheckFruitsFrameIndex % 30 == CUBE_DAMAGE)
			{
				if(HavePigs())
				{
					DestoryAllPigs();
				}
			}
			if(_pendingCheckFruitsFrameIndex % 30 == 0)
			{
				if((!DestroyingCubes) && (!HaveMovingCubes()))
				{
					CheckFruitsMoving();
					_pendingCheckFruitsMoveFlag = false;
				}
				else
				{
					// The board was still busy, so the index is reset to 1 and the next check
					// comes 29 frames later, at 30.
					_pendingCheckFruitsFrameIndex = 1;
				}
			}
		}
		
		if(_splashTime)
		{
			// The splash acts at most every 20 frames, and only when no cube is moving and no
			// power splash is running.
			if(_splashTimeIndex % 20 == 0)
			{
				if(!HaveMovingCubes() && !HavePowerSplashing())
				{
					scoreFactor = 1;
					ResetCubesOutputNums();
					if(StageManager.GetInstance().StageMoves > 0)
					{
						ResetBackgroundBlockFlags();
						StageManager.GetInstance().StageMoves--;
						
						int randomX;
						int randomY;
						GameObject oneCube = GetARandomFruit(out randomX, out randomY);
						GameCube cube = oneCube.GetComponent(typeof(GameCube)) as GameCube;
						// Random.Range with int bounds excludes the maximum, so this gives 1 or 2
						// with equal chance. The fruit becomes power type 3 or type 2.
						int randomShotType = Random.Range(1,3);
						cube.ChangeToPowerCube(randomShotType == 1 ? 3 : 2);
						
						GameTopBannerView.GetInstance().UpdateMoves();
					}
					else
					{
						// Once the moves run out, remaining power fruits are fired. Victory is
						// shown only on a check where none are left to fire.
						if(!InvokeAllPowerFruits())
						{
							_splashTime = false;
							GameView.GetInstance().StageVictory();
						}
					}
				}
			}
			
			_splashTimeIndex++;
			if(log)
				Debug.Log("GameEngine  Update   _splashTime  returned");
			// The splash phase owns the frame, so none of the logic below runs while it lasts.
			return;
		}
		if(_pendingGameLose)
		{
			if(timeMode)
			{
				// In time mode the lose screen comes after 3 frames, with no row jump.
				_pendingFrameCount++;
				if(_pendingFrameCount > 2)
				{
					_pendingGameLose = false;
					GameView.GetInstance().StageLose();
					
					return;
				}
			}
			else
			{
				_pendingFrameCount++;
				// Starting at frame 14, every even frame makes one row jump, beginning with row 0.
				// Frame 14 gives row 0, frame 16 gives row 1, and frame 14+2k gives row k while k
				// is within the grid.
				if(_pendingFrameCount >= 14 && _pendingFrameCount % 2 == 0)
				{
					int finalJumpIndex = (_pendingFrameCount - 14) / 2;
					if(finalJumpIndex >= 0 && finalJumpIndex <= row - 1)
					{
						for(int j= 0;j<colum;j++)
						{
							if(_cubeData[finalJumpIndex,j] == null)
								continue;
							GameCube cube = _cubeData[finalJumpIndex, j].GetComponent(typeof(GameCube)) as GameCube;
							cube.SniffStageJump();
						}
					}
				}
				if(_pendingFrameCount > 2 * (row + GAME_BACKGROUND_SPLASH_GAP) + 18)
				{
					// here show game over window
					_pendingGameLose = false;
					// After the wave, the lose screen is shown only if no stage moves are left.
					if(StageManager.GetInstance().StageMoves <= 0)
					{
						GameView.GetInstance().StageLose();
					}
					
					return;
				}
			}
			
			if(log)
				Debug.Log("GameEngine  Update   pending game lose  returned");
			return;
		}
		if(_pendingGameVictory)
		{
			// The frame count advances only when no cube or gather bullet is moving. This makes
			// the jump wave wait for the board to settle.
			if(!HaveMovingCubes() && !HaveGatherBulletFlying())
			{
				_pendingFrameCount++;
			}

			if(_pendingFrameCount % 2 == 0)
			{
				// On even counts, count 2 gives row 0 (which also plays the sound), count 4 gives
				// row 1, and so on. Count 0 gives -1, which the range test skips.
				int finalJumpIndex = _pendingFrameCount / 2 - 1;
				if(finalJumpIndex >= 0 && finalJumpIndex <= row - 1)
				{
					if(finalJumpIndex == 0)
					{
						MusicManager.GetInstance().PlaySE(9,VIEW_WINDOW_MOVE_INIT_SPEED,3);
					}
					for(int j= 0;j<colum;j++)
					{
						if(_cubeData[finalJumpIndex,j] == null)
							continue;
						GameCube cube = _cubeData[finalJumpIndex, j].GetComponent(typeof(GameCube)) as GameCube;
						cube.SniffStageJump();
					}
				}
			}
			// With row = 9, the wave ends once the count exceeds 30. Leftover power fruits or
			// moves lead into the splash banner instead of going straight to victory.
			if(_pendingFrameCount > 2 * (row + 6))
			{
				// game victory
				_pendingGameVictory = false;
				if(HavePowerFruits() || StageManager.GetInstance().StageMoves > 0)
				{
					MessageWindow.GetInstance().ShowSplashTimeBanner();
					_gamePlaying = false;
					ShowGameBackgroundParticle();
				}
				else
				{
					GameView.GetInstance().StageVictory();
					_gamePlaying = false;
				}
			}
			if(log)
				Debug.Log("GameEngine  Update   pending game victory  returned");
			return;
		}
		if(_gamePause)
		{
			if(log)
				Debug.Log("GameEngine  Update   _gamePause  returned");
			return;
		}
		
		// The hint check runs once more than 1400 ms pass without lastMatchTime being reset. The
		// timer restarts even when the training banner blocks the hint, so the next try comes 1.4
		// s later.
		if(_gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory)
		{
			System.DateTime current = System.DateTime.Now;
			double timeDiffer = current.Subtract(lastMatchTime).TotalMilliseconds;
			if(timeDiffer > 1400)
			{
				if(MessageWindow.GetInstance().IsShowTrainingBanner())
				{
					//do nothing, when in training banner can not show hint
				}
				else
				{
					ShowHint2();
				}
				lastMatchTime = current;
			}
		}
		
		// Level fill: in state 1, each frame places a whole row, walking cells left to right, and
		// moves to state 2 after the last row. A game destroyed mid-fill (GameDestroy) fills no more.
		if(InState(GAME_STATE_INIT) && _gamePlaying)
		{
			if(_gameInitFrameIndex % 1 == 0)
			{
				// A cell gets a cube unless its background is a wall or one of the no-fruit blank
				// variants. Those no-fruit cells are marked 0 in _data instead.
				for(int j = 0;j<colum;j++)
				{
					//compare it to the background, and check weter background block can birth one cube
					if(!StageManager.GetInstance().BackgroundBlockWall(_gameInitIndexX,_gameInitIndexY)
						&& !StageManager.GetInstance().BackgroundBlockBlankNoFruit(_gameInitIndexX,_gameInitIndexY)
						&& !StageManager.GetInstance().BackgroundBlankNoFruitMud(_gameInitIndexX,_gameInitIndexY)
						&& !StageManager.GetInstance().BackgroundBlankNoFruitMud1(_gameInitIndexX,_gameInitIndexY)
						&& !StageManager.GetInstance().BackgroundBlankNoFruitMud2(_gameInitIndexX,_gameInitIndexY)
						&& !StageManager.GetInstance().BackgroundBlankNoFruitMud3(_gameInitIndexX,_gameInitIndexY)
					)
					{ 
						int cubeType = GenerateRandomType(_gameInitIndexX,_gameInitIndexY);
						// In diamond modes, the cell on the topmost row at _nextDiamondPos is
						// forced to the diamond type, and the diamond count goes up.
						if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND || StageManager.GetInstance().IsGatherDiamond())
						{
							if(_gameInitIndexX == StageManager.GetInstance().GetToppestRow()
								&& _gameInitIndexY== _nextDiamondPos
								&& cubeType != VIEW_WINDOW_MOVE_INIT_SPEED)
							{
								Debug.Log("===== Generate a diamond!");
								cubeType = VIEW_WINDOW_MOVE_INIT_SPEED;
								_currentDiamondNum ++;
							}
						}

						// These background overrides run in sequence, so when several apply, the
						// last one wins. The flower, pumpkin and fruit-bug markers are consumed by
						// rewriting the background to plain blank or to the matching mud level.
						// The enemy markers are left in place.
						if(StageManager.GetInstance().BackgroundFlower1(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 46;
							StageManager.GetInstance().SetBackgroundBlank(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundPumpkin2(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 54;
							StageManager.GetInstance().SetBackgroundBlank(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundBlockEnemy3(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 13;
						}
						if(StageManager.GetInstance().BackgroundBlockEnemy2(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 14;
						}
						if(StageManager.GetInstance().BackgroundBlockEnemy1(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = CUBE_DAMAGE;
						}
						if(StageManager.GetInstance().BackgroundBlankFruitBug(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 26;
							StageManager.GetInstance().SetBackgroundBlank(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundBlankFruitBugMud(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 26;
							StageManager.GetInstance().SetBackgroundMud(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundBlankFruitBugMud1(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 26;
							StageManager.GetInstance().SetBackgroundMud1(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundBlankFruitBugMud2(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 26;
							StageManager.GetInstance().SetBackgroundMud2(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundBlankFruitBugMud3(_gameInitIndexX,_gameInitIndexY))
						{
							cubeType = 26;
							StageManager.GetInstance().SetBackgroundMud3(_gameInitIndexX,_gameInitIndexY);
						}

						// In bird-gathering stages, the type that eggs replace becomes the egg
						// type 31.
						if(StageManager.GetInstance().IsGatherBird() && cubeType == StageManager.GetInstance().GetEggReplaceCubeType())
						{
							cubeType = 31;
						}
						
						
						GameObject oneCube = Instantiate(cubePrefab) as GameObject;
						oneCube.transform.parent = _gamePanel.transform;
						oneCube.transform.localScale = new Vector3(1,1,1);
						oneCube.transform.localPosition = GetCubePosition(_gameInitIndexX, _gameInitIndexY);
						
						GameCube gameCube = oneCube.GetComponent(typeof(GameCube)) as GameCube;
						
						// The first trapped cell fills slot 1, and every later one fills slot 2.
						// The slot's stored type is taken before a trapped egg (31) is turned back
						// to type 1.
						if(StageManager.GetInstance().BackgroundBlockBlankTrappedFruit(_gameInitIndexX,_gameInitIndexY))
						{
							if(_trappedFruit1 == null)
							{
								_trappedFruit1 = oneCube;
								_trappedFruit1Type = cubeType;
								gameCube.TrappedType = 1;
								gameCube.TargetTrappedCredit = StageManager.GetInstance().GetRescueCredit(1);
							}
							else
							{
								_trappedFruit2 = oneCube;
								_trappedFruit2Type = cubeType;
								gameCube.TrappedType = 1;
								gameCube.TargetTrappedCredit = StageManager.GetInstance().GetRescueCredit(2);
							}
							gameCube.TrappedCredit = 0;
							gameCube.Trapped = true;
							if(cubeType == 31)
							{
								cubeType = 1;
							}
						}
						
						else if(StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(_gameInitIndexX,_gameInitIndexY))
						{
							if(_trappedFruit1 == null)
							{
								_trappedFruit1 = oneCube;
								_trappedFruit1Type = cubeType;
								gameCube.TrappedType = CUBE_TRAPPED_NONBREAKABLESMALL;
								gameCube.TargetTrappedCredit = StageManager.GetInstance().GetRescueCredit(1);
							}
							else
							{
								_trappedFruit2 = oneCube;
								_trappedFruit2Type = cubeType;
								gameCube.TrappedType = CUBE_TRAPPED_NONBREAKABLESMALL;
								gameCube.TargetTrappedCredit = StageManager.GetInstance().GetRescueCredit(2);
							}
							gameCube.TrappedCredit = 0;
							gameCube.Trapped = true;
							if(cubeType == 31)
							{
								cubeType = 1;
							}
						}
						
						gameCube.SetGameCoordinate(_gameInitIndexX,_gameInitIndexY);
						gameCube.StartMove(1f);
						gameCube.SetCubeType(cubeType,false);//no ice superpose fire
						// Chain and double chain exclude each other for a plain background. Each
						// mud-chain marker is checked on its own, and the background is reset to
						// the matching mud level.
						if(StageManager.GetInstance().BackgroundBlockChain(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain1();
							StageManager.GetInstance().SetBackgroundBlank(_gameInitIndexX,_gameInitIndexY);
						}
						else if(StageManager.GetInstance().BackgroundBlockDChain(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain2();
							StageManager.GetInstance().SetBackgroundBlank(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundChainMud(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain1();
							StageManager.GetInstance().SetBackgroundMud(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundChainMud1(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain1();
							StageManager.GetInstance().SetBackgroundMud1(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundChainMud2(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain1();
							StageManager.GetInstance().SetBackgroundMud2(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundDChainMud(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain2();
							StageManager.GetInstance().SetBackgroundMud(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundDChainMud1(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain2();
							StageManager.GetInstance().SetBackgroundMud1(_gameInitIndexX,_gameInitIndexY);
						}
						if(StageManager.GetInstance().BackgroundDChainMud2(_gameInitIndexX,_gameInitIndexY))
						{
							gameCube.EnableChain2();
							StageManager.GetInstance().SetBackgroundMud2(_gameInitIndexX,_gameInitIndexY);
						}
					
						allCubes.Add(oneCube);
						NotifyCubeBirth(oneCube,cubeType,_gameInitIndexX,_gameInitIndexY);
					}
					else if(StageManager.GetInstance().BackgroundBlockBlankNoFruit(_gameInitIndexX,_gameInitIndexY)
						|| StageManager.GetInstance().BackgroundBlankNoFruitMud(_gameInitIndexX,_gameInitIndexY)
						|| StageManager.GetInstance().BackgroundBlankNoFruitMud1(_gameInitIndexX,_gameInitIndexY)
						|| StageManager.GetInstance().BackgroundBlankNoFruitMud2(_gameInitIndexX,_gameInitIndexY)
						|| StageManager.GetInstance().BackgroundBlankNoFruitMud3(_gameInitIndexX,_gameInitIndexY)
					)
					{
						_data[_gameInitIndexX,_gameInitIndexY] = 0;
					}
					
					_gameInitIndexY++;
					if(_gameInitIndexY >= colum)
					{
						_gameInitIndexY = 0;
						_gameInitIndexX++;
					}
					// After the last row, play moves to state 2. Stages 1 and 2 pause for their
					// training window; other stages start the view-window slide.
					if(_gameInitIndexX >= row)
					{
						ToState(2);
						GameTopBannerView.GetInstance().ShowWindow();
						MusicManager.GetInstance().PlaySE(115,VIEW_WINDOW_MOVE_INIT_SPEED,4);
						GamePostInit();
						
						if(UserManager.GetInstance().RealStage == 1)
						{
							GetInstance().GamePause();
							MessageWindow.GetInstance().ShowTraining1Window();
						}
						else if(UserManager.GetInstance().RealStage == 2)
						{
							GetInstance().GamePause();
							MessageWindow.GetInstance().ShowTraining2Window();
						}
						else
						{
							GetInstance().StartupViewWindowMove();
						}
					}
				}
			}
			_gameInitFrameIndex++;
		}
		
		
		// One queued birth is processed per frame. Queue items are unboxed to int for
		// birthOneCubeDo.
		if(birthQueue != null && birthQueue.Count > 0)
		{
			Debug.Log("birthQueueIndex="+birthQueueIndex);
			birthQueueIndex++;
			if(birthQueueIndex % 1 == 0)
			{
				birthOneCubeDo((int)birthQueue.Dequeue());
			}
		}

		if(log)
			Debug.Log("GameEngine  Update   leave  normal");
	}
	
	/// <summary>
	/// Wraps the per-frame destroy flag that Update clears at the start of each frame.
	/// </summary>
	public bool DestoryCubeCurrentFrameFlag
	{
		get{return destroyCubeCurrentFrameFlag;}
		set{destroyCubeCurrentFrameFlag = value;}
	}
	
	/// <summary>
	/// Scans every entry in allCubes and skips null ones. It returns true if any cube is a power
	/// cube.
	/// </summary>
	private bool HavePowerFruits()
	{
		bool ret = false;
		
		foreach(GameObject child in allCubes)
		{
			if(child == null)
				continue;
			GameCube cube = child.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.IsPowerCube())
			{
				ret = true;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Resets _superBombTargetPowerType to -1 and then sets off every power cube found among the
	/// panel's children. It returns whether any were found; the splash phase uses that result to
	/// decide when to show victory.
	/// </summary>
	private bool InvokeAllPowerFruits()
	{
		bool ret = false;
		_superBombTargetPowerType = -1;
	
		// The loop bound is fixed to the child count at entry, so children added during the loop
		// are not visited.
		int oldCount = _gamePanel.transform.childCount;
		for(int i=0;i<oldCount;i++)
		{
			GameCube gameCube = _gamePanel.transform.GetChild(i).GetComponent(typeof(GameCube)) as GameCube;
			if(gameCube == null)
				continue;
			if(gameCube.IsPowerCube())
			{
				ret = true;
				gameCube.DestroyMeBySuperPower();
			}
		}

		return ret;
	}
	
	/// <summary>
	/// True only during the splash phase while a power splash is still running.
	/// </summary>
	public bool SplashingCubes
	{
		get
		{
			if(!_splashTime)
				return false;
			if(HavePowerSplashing())
				return true;
			else
				return false;
		}
	}
	
	public bool TrapBulletFlying
	{
		get
		{
			// Unity names instantiated objects with a "(Clone)" suffix, so this reports whether an
			// instantiated trapped-bullet object is a child of the panel.
			Transform tb = _gamePanel.transform.FindChild("cubeTrappedBullet(Clone)");
			if(tb != null)
			{
				return true;
			}
			else
				return false;
		}
	}
	
	public bool Splashing
	{
		get
		{return _splashTime;}
	}
	
	
	/// <summary>
	/// The slide passes a non-positive tile index, which 8 - r turns into a grid row. For example,
	/// -1 becomes row 9 and 0 becomes row 8. Every power cube on that row flies to a random fruit.
	/// </summary>
	public void CheckPowerFruitFlyAgain(int r)
	{
		r = 8 - r;
		for(int j=0;j<colum;j++)
		{
			if(_cubeData[r,j] == null)
				continue;
			GameCube cube = _cubeData[r,j].GetComponent(typeof(GameCube)) as GameCube;
			if(cube.IsPowerCube())
			{
				cube.FruitPowerFlyToRandomFruit();
			}
		}
	}
	
	
	/// <summary>
	/// A splash at one cell plays its sound and triggers both the row power and the column power
	/// through that cell.
	/// </summary>
	public void NotifySplashAt(int xCo,int yCo)
	{
		MusicManager.GetInstance().PlaySE(11,VIEW_WINDOW_MOVE_INIT_SPEED,2);
		InvokeRowPowerAt(xCo,yCo);
		InvokeColumPowerAt(xCo,yCo);
	}
	
	/// <summary>
	/// Makes up to 1000 random picks, over rows from the window start to 7 below it and over all
	/// columns. Random.Range excludes the int maximum. A pick is accepted if it is a plain fruit:
	/// not a power, diamond, enemy, bug, flower, type 7, chained, egg or trapped cube.
	/// </summary>
	public GameObject GetARandomFruitForBeans(out int xCo,out int yCo)
	{
		bool foundVaild = false;
		int foundLoopCount = 0;
		yCo = xCo = 0;
		while(foundLoopCount < 1000)
		{
			foundLoopCount ++;
			xCo = Random.Range(_currentWindowStartRow,_currentWindowStartRow+8);
			yCo = Random.Range(0,colum);
			
			if(_cubeData[xCo,yCo] == null)
				continue;
			GameCube target = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			if(target.IsPowerCube())
				continue;
			
			if(target.IsDiamondCube())
				continue;
			
			if(target.IsEnemyCube())
				continue;
			
			if(target.IsBugCube())
				continue;
			
			if(target.IsFlowerCube())
				continue;
			
			if(target.GetCubeType() == 7)
				continue;
			
			if(target.IsChained())
				continue;
			
			if(target.IsEggCube())
				continue;
			
			if(target.Trapped)
				continue;
			foundVaild = true;
			break;
		}
		
		// If no random pick works, the first cube in allCubes order that passes the same tests,
		// except the egg test, is returned. There is no window limit. If none qualify, null is
		// returned and the out values keep the last random pick.
		if(!foundVaild)
		{
			foreach(GameObject child in allCubes)
			{
				GameCube target = child.GetComponent(typeof(GameCube)) as GameCube;
			
				if(target.IsPowerCube())
					continue;
				
				if(target.IsDiamondCube())
					continue;
				
				if(target.IsEnemyCube())
					continue;
				
				if(target.IsBugCube())
					continue;
				
				if(target.GetCubeType() == 7)
					continue;
				
				if(target.IsFlowerCube())
					continue;
				
				if(target.IsChained())
					continue;
				
				if(target.Trapped)
					continue;
				
				xCo = target.GetCOX();
				yCo = target.GetCOY();
				return child;
			}
		}
		else
		{
			return _cubeData[xCo,yCo];
		}
		
		return null;
	}
	
	/// <summary>
	/// Same search as for beans, but it excludes type 6 rather than type 7. The random rows stop
	/// one short of the window bottom, because start+8-1 is an exclusive maximum.
	/// </summary>
	public GameObject GetARandomFruitForBoss(out int xCo,out int yCo)
	{
		bool foundVaild = false;
		int foundLoopCount = 0;
		yCo = xCo = 0;
		while(foundLoopCount < 1000)
		{
			foundLoopCount ++;
			xCo = Random.Range(_currentWindowStartRow,_currentWindowStartRow+8-1);
			yCo = Random.Range(0,colum);
			
			if(_cubeData[xCo,yCo] == null)
				continue;
			GameCube target = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			if(target.IsPowerCube())
				continue;
			
			if(target.IsDiamondCube())
				continue;
			
			if(target.IsEnemyCube())
				continue;
			
			if(target.IsBugCube())
				continue;
			
			if(target.IsFlowerCube())
				continue;
			
			if(target.GetCubeType() == 6)
				continue;
			
			if(target.IsChained())
				continue;
	
			if(target.IsEggCube())
				continue;
			
			if(target.Trapped)
				continue;

			foundVaild = true;
			break;
		}
		
		if(!foundVaild)
		{
			foreach(GameObject child in allCubes)
			{
				GameCube target = child.GetComponent(typeof(GameCube)) as GameCube;
			
				if(target.IsPowerCube())
					continue;
				
				if(target.IsDiamondCube())
					continue;
				
				if(target.IsEnemyCube())
					continue;
				
				if(target.IsBugCube())
					continue;
				
				if(target.GetCubeType() == 6)
					continue;
				
				if(target.IsFlowerCube())
					continue;
				
				if(target.IsChained())
					continue;
				
				if(target.Trapped)
					continue;
				
				xCo = target.GetCOX();
				yCo = target.GetCOY();
				return child;
			}
		}
		else
		{
			return _cubeData[xCo,yCo];
		}
		
		return null;
	}
	/// <summary>
	/// Same search as for beans over the full 8-row window, but it excludes type 6 rather than type
	/// 7, both in the random picks and in the allCubes fallback.
	/// </summary>
	public GameObject GetARandomFruitForPumpkin(out int xCo,out int yCo)
	{
		bool foundVaild = false;
		int foundLoopCount = 0;
		yCo = xCo = 0;
		while(foundLoopCount < 1000)
		{
			foundLoopCount ++;
			xCo = Random.Range(_currentWindowStartRow,_currentWindowStartRow+8);
			yCo = Random.Range(0,colum);
			
			if(_cubeData[xCo,yCo] == null)
				continue;
			GameCube target = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			
			if(target.IsPowerCube())
				continue;
			
			if(target.IsDiamondCube())
				continue;
			
			if(target.IsEnemyCube())
				continue;
			
			if(target.IsBugCube())
				continue;
			
			if(target.IsFlowerCube())
				continue;
			
			if(target.GetCubeType() ==6)
				continue;
			
			if(target.IsChained())
				continue;

			if(target.IsEggCube())
				continue;
			
			if(target.Trapped)
				continue;
			foundVaild = true;
			break;
		}
		
		if(!foundVaild)
		{
			foreach(GameObject child in allCubes)
			{
				GameCube target = child.GetComponent(typeof(GameCube)) as GameCube;
			
				if(target.IsPowerCube())
					continue;
				
				if(target.IsDiamondCube())
					continue;
				
				if(target.IsEnemyCube())
					continue;
				
				if(target.IsBugCube())
					continue;
				
				if(target.GetCubeType() == 6)
					continue;
				
				if(target.IsFlowerCube())
					continue;
				
				if(target.IsChained())
					continue;
				
				if(target.Trapped)
					continue;
				
				xCo = target.GetCOX();
				yCo = target.GetCOY();
				return child;
			}
		}
		else
		{
			return _cubeData[xCo,yCo];
		}
		
		return null;
	}
}
