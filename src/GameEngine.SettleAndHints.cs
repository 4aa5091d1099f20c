/*
 * Handles pieces landing on the board and the checks that follow once the board settles.
 * CubeAtPosition runs as a piece reaches a cell. It either sends the piece further down, straight
 * or diagonally, or records it in _data and _cubeData. It then resolves a pending player swap or
 * power-piece combination and, when nothing is still moving, runs the match, view-window and slide
 * checks. CheckFruitsMoving does its work only after a swap here has set _checkFruitsMovingFlag:
 * it fires sun projectiles, a boss attack and moves trapped fruits. The remaining helpers test
 * whether a placed piece would form a line, detect moving pieces, fire boss bullets and replay a
 * stored hint.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Scans every cell from 0 to row and 0 to colum. For each cell with a sun background, it
	/// spawns one MagicPower projectile per valid fruit in the surrounding 3x3 block, skipping the
	/// sun cell itself, so a single sun can produce up to eight projectiles.
	/// </summary>
	public void CheckSunOutput()
	{
		int Row,Col,i,j;
		GameObject savedFruitCube;
		Vector3 dir;
		SuperPowerScript  kingBossKBPPScript;
		
		for(Row=0;Row<row;Row++)
		{
			for(Col=0;Col<colum;Col++)
			{
				if(StageManager.GetInstance().BackgroundSun(Row,Col))
				{
					for(i=Row-1;i<=Row+1;i++)
					{
						for(j=Col-1;j<=Col+1;j++)
						{
							if( IsValidFruit(i,j) )
							{
								if( i==Row && j==Col)
								{
									continue;
								}
								// Each projectile starts at the sun cell and is parented to the
								// game panel, so local positions from GetCubePosition apply.
								savedFruitCube = Instantiate(magicPowerPiecePrefab) as GameObject;

									savedFruitCube.transform.parent = _gamePanel.transform;
	
									savedFruitCube.name = "MagicPower";
	
									savedFruitCube.transform.localPosition = GetCubePosition(Row,Col);

									savedFruitCube.transform.localScale = new Vector3(1f, 1f, 1f); 
	
								   //计算方向
	
								   dir = savedFruitCube.transform.localPosition - GetCubePosition(i,j);
	
								  // dir points from the target back to the sun, and Atan only
								  // covers -90 to 90 degrees, so 180 is subtracted when dir.x is
								  // negative. Example: a target straight to the left gives dir.x >
								  // 0 and dir.y = 0, so the rotation is 0 degrees; a target
								  // straight to the right gives atan(0) - 180 = -180 degrees.
								  if(dir.x>=0f)				
	                              savedFruitCube.transform.Rotate(new Vector3(0, 0, 1),(Mathf.Atan(dir.y/dir.x)*180)/3.1415926f);
	
								  else
	                              savedFruitCube.transform.Rotate(new Vector3(0, 0, 1),(Mathf.Atan(dir.y/dir.x)*180)/3.1415926f -180);
	
								 //移动到目标点

								 kingBossKBPPScript = savedFruitCube.GetComponent(typeof(SuperPowerScript)) as SuperPowerScript;

								 // The projectile also keeps the GameObject currently in the
								 // target cell, as read from _cubeData at spawn time.
								 kingBossKBPPScript.TargetPos = GetCubePosition(i,j);
								
								 kingBossKBPPScript.PowerFlag = 6; //阳光是6
	
								 kingBossKBPPScript.CubeObj = _cubeData[i,j];
								                           
							}
						}
					}
				}
			}
		}
	}
	
	//在用户划动宝石后，检测水果是不是在移动
	public void CheckFruitsMoving()
	{
		// The flag is cleared before any work, so repeated calls do nothing until a later accepted
		// swap sets it again.
		if(!_checkFruitsMovingFlag)
		{
			return;
		}
		_checkFruitsMovingFlag = false;
		
		CheckBugDuplicate();
		
		// The sun projectiles and the boss attack below run for every stage mode once the flag was
		// set; only the trapped-fruit movement further down is limited to rescue stages.
		CheckSunOutput();//检测要不要生成魔法石
		
		// The boss of a boss stage shoots at the board once the player's move has settled.
		if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_BOSS)
		{
			Debug.Log("GameEngine  CheckFruitsMoving  the boss attacks");
			InvokeBossAttack(3, _cubeTypeCount);
		}
		
		// Trapped fruits wander only in rescue mode or in stages where IsGatherRescue holds; any
		// other stage stops here.
		if(StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_RESCUE && !StageManager.GetInstance().IsGatherRescue())
		{
			return;
		}
		
		GameCube targetcube;
		int dir;
		
		if(_trappedFruit1 != null)
		{
			targetcube = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
			
			//随机选择方向
			dir = UnityEngine.Random.Range(1,5);
			// Random.Range(1,5) yields 1 to 4, and the loop tries all four directions starting
			// there, wrapping 4 back to 1: 1 is COY-1, 2 is COX+1, 3 is COY+1 and 4 is COX-1.
			// Example: a start of 3 tries the order 3, 4, 1, 2. Setting ix to 100 ends the loop
			// after the first successful move; if no direction is free, the fruit stays put.
			for(int ix=0; ix<4; ix++)
			{
				switch(dir)
				{
				case 1:
					if(CheckFruitCanMoveTo(targetcube.GetCOX(),targetcube.GetCOY()-1))
					{
					   MoveFruitsTo(_trappedFruit1,targetcube.GetCOX(),targetcube.GetCOY()-1);
					   ix = 100;
					}
					break;
				case 2:
					if(CheckFruitCanMoveTo(targetcube.GetCOX()+1,targetcube.GetCOY()))
					{
					   MoveFruitsTo(_trappedFruit1,targetcube.GetCOX()+1,targetcube.GetCOY());
					   ix = 100;
					}
					break;
				case 3:
					if(CheckFruitCanMoveTo(targetcube.GetCOX(),targetcube.GetCOY()+1))
					{
					   MoveFruitsTo(_trappedFruit1,targetcube.GetCOX(),targetcube.GetCOY()+1);
					   ix = 100;
					}
					break;
				case 4:
					if(CheckFruitCanMoveTo(targetcube.GetCOX()-1,targetcube.GetCOY()))
					{
					   MoveFruitsTo(_trappedFruit1,targetcube.GetCOX()-1,targetcube.GetCOY());
					   ix = 100;
					}
					break;
				}
				dir++;
				if(dir > 4)
				   dir = 1;
			}	
		} //end of if(_trappedFruit1 != null)
		
		// The second trapped fruit gets its own random start direction and is handled after the
		// first has already been moved.
		if(_trappedFruit2 != null)
		{
			targetcube = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
			
			//随机选择方向
			dir = UnityEngine.Random.Range(1,5);
			for(int ix=0; ix<4; ix++)
			{
				switch(dir)
				{
				case 1:
					if(CheckFruitCanMoveTo(targetcube.GetCOX(),targetcube.GetCOY()-1))
					{
					   MoveFruitsTo(_trappedFruit2,targetcube.GetCOX(),targetcube.GetCOY()-1);
					   ix = 100;
					}
					break;
				case 2:
					if(CheckFruitCanMoveTo(targetcube.GetCOX()+1,targetcube.GetCOY()))
					{
					   MoveFruitsTo(_trappedFruit2,targetcube.GetCOX()+1,targetcube.GetCOY());
					   ix = 100;
					}
					break;
				case 3:
					if(CheckFruitCanMoveTo(targetcube.GetCOX(),targetcube.GetCOY()+1))
					{
					   MoveFruitsTo(_trappedFruit2,targetcube.GetCOX(),targetcube.GetCOY()+1);
					   ix = 100;
					}
					break;
				case 4:
					if(CheckFruitCanMoveTo(targetcube.GetCOX()-1,targetcube.GetCOY()))
					{
					   MoveFruitsTo(_trappedFruit2,targetcube.GetCOX()-1,targetcube.GetCOY());
					   ix = 100;
					}
					break;
				}
				dir++;
				if(dir > 4)
				   dir = 1;
			}	
		} //end of if(_trappedFruit2 != null)
	
	}
	
	//在自动生成powerXme的时候进行的判定
	private void ChangeToPowerCubeAndInvoke(int xCo, int yCo)
	{
		// Only cells inside the 8-row visible window starting at _currentWindowStartRow and inside
		// the columns are used, and an empty cell is ignored. This lets callers pass corner
		// coordinates that may fall off the board.
		if(xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow+8)
			return;
		if(yCo < 0 || yCo >= colum)
			return;
		
		if(_cubeData[xCo,yCo] == null)
			return;
		
		GameCube cubescript =  _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		// The cube becomes power type 1 and is marked to live one step before DestroyMe(0) is
		// called, so the destroy acts on the converted piece.
		cubescript.ChangeToPowerCube(1);
		cubescript.PowerFruitsLiveOneStepFlag = true;
		cubescript.DestroyMe(0);
	}
	
	/// <summary>
	/// Called as a piece arrives at (xCo,yCo). The piece either keeps falling, which returns early
	/// without recording it, or is stored in _data and _cubeData. After that, swap resolution runs,
	/// and then the settle checks run if nothing else is moving.
	/// </summary>
	public void CubeAtPosition(int xCo, int yCo, int type, GameObject cube)
	{
		bool dbg = false;
		
		if(dbg)
		{
			Debug.Log("CubeAtPosition  enter  ["+ xCo + "," + yCo +"]");
		}
		
		// Type 26 (the debug log labels it a background bug) is recorded as it is, with no falling
		// or swap logic, and only a switch check is scheduled.
		if(type == 26)
		{
			_data[xCo,yCo] = type;
			_cubeData[xCo,yCo] = cube;	
			
			_pendingCheckIfCanSwitch = true;
			_pendingCheckFrameIndex = 0;		
			
			if(dbg)
			{
				Debug.Log("CubeAtPosition  BACKGROUND_BUG");
			}
		
			return;
		}
		
		
		GameCube cubescript =  cube.GetComponent(typeof(GameCube)) as GameCube;
		
		// A trapped piece that lands while _fruitMovingFlag is set is recorded directly. The flag
		// is cleared, so this shortcut is taken once.
		if(cubescript.Trapped)
		{
			//如果在游戏之初遇到下落的fruits，
			if(_fruitMovingFlag)
			{
				_fruitMovingFlag = false;
				_data[xCo,yCo] = type;
				_cubeData[xCo,yCo] = cube;
				
				_pendingCheckIfCanSwitch = true;
				_pendingCheckFrameIndex = 0;
				return;
			}
		}
		
		//用于坠落巡航的速度的增加
		speedFactor += SPEED_FACTOR_ACC;
		// Each landing raises the fall speed by SPEED_FACTOR_ACC, clamped at SPEED_MAX, so
		// cascades speed up as more pieces land.
		if(speedFactor > SPEED_MAX)
		{
			speedFactor = SPEED_MAX;
		}
		
		//大部分坠落情形的处理。
		//例外情形：如果方标落下来，碰巧在它落下来的时候的上一格下方伸出一个障碍，
		//方标会直接卡在那里，这个问题的处理看下一步
		//
		if(gameInitFinished)
		{
			// Row xCo-1 is the next cell in the fall direction. If it is empty, not blocked and
			// not the target of another cube, the piece keeps falling straight down instead of
			// settling here.
			if(xCo > _currentWindowStartRow && 
				!StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo)
				&& !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo)
				&& !IsCubeBug(xCo-1,yCo)
				&& !StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo)
				&& !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
				&& !HaveCubeWithTarget(xCo-1,yCo) && _data[xCo-1,yCo]==0)
			{
				int n=0;
				// Counts the consecutive free cells below, down to the window start. Example: xCo
				// = 5 with the window starting at 2, rows 4 and 3 free and row 2 occupied, gives n
				// = 2. The cube is told to fall 2 levels, its cell in _data is cleared, and the
				// engine's FallNLevel shifts the column.
				for(int i=xCo-1; i>=_currentWindowStartRow; i--)
				{
					if(_data[i,yCo] == 0 
						&& !StageManager.GetInstance().BackgroundBlockWall(i,yCo)
						&& !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i,yCo)
						&& !IsCubeBug(i,yCo)
						&& !StageManager.GetInstance().BackgroundBlockChain(i,yCo)
						&& !StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
						&& !HaveCubeWithTarget(i,yCo))
						{
						n++;
					}
					else
					{
						break;
					}
				}
				
				GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
				script.FallNLevel(n);
				_data[xCo,yCo] = 0;
				
				if(dbg)
				   Debug.Log("CubeAtPosition  fall N level n="+n);
				
				FallNLevel(xCo,yCo,n);
				return;
			}
			
			//随机向右或向左，可以稍微随机一点斜行情况的出现
			bool tempF;
			// Random.Range(1,3) returns 1 or 2, so left-first and right-first diagonal checks each
			// happen half the time. This keeps diagonal slides from always leaning one way.
			if(UnityEngine.Random.Range(1,3) == 1)
				tempF = true;
			else
				tempF = false;
			if(tempF)	
			{
				if(dbg)
				{
					Debug.Log("CubeAtPosition      tempF  TRUE");
				}
				//优先“向左斜下角滑行”判定
				//在左边格子的上面是空隙，或者是障碍的情况下
				if( StageManager.GetInstance().BackgroundBlockWall(xCo,yCo-1)
					|| StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo,yCo-1)
				   || IsCubeBug(xCo,yCo-1))
				{
				   if(!HaveCubeWithTarget(xCo-1,yCo-1) 
					  && !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo-1)
					  && !IsCubeBug(xCo-1,yCo-1)
					  && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo-1)
					  && !InState(GAME_STATE_INIT)
					  && IsValidXY(xCo-1,yCo-1))
					{
					   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
					   script.SetGameCoordinate(xCo-1,yCo-1);
					   script.StartMove(1f);
					   // FallOneLevel on the vacated cell lets the pieces above move down after
					   // the slide; the method returns because the piece has not settled yet.
					   FallOneLevel(xCo,yCo);
					    if(dbg)
						{
						   Debug.Log("KKKKKKKKKKK  1 cubeatposition slide from["+xCo+","+yCo+"] to left");
						}
					   return;
				    }   
				}
				
				//判断左下角，如果它的两个角都有障碍物或空格，那它的排布方式应该是：
				//实心XX
				//XXX
				//那就可以立即的滑倒左边格子中
				if( DoNotHaveCubesAbove(xCo-1,yCo-1)  
				  && !HaveCubeWithTarget(xCo-1,yCo-1)
				  && !InState(GAME_STATE_INIT)
				  && IsValidXY(xCo-1,yCo-1)
					)
				{
				   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
				   script.SetGameCoordinate(xCo-1,yCo-1);
				   script.StartMove(1f);
				   FallOneLevel(xCo,yCo);
				    if(dbg)
					{
					   Debug.Log("KKKKKKKKKKK cubeatposition slide from["+xCo+","+yCo+"] to left");
					}
				    return;
				}
				
				//优先“向右斜下角滑行”判定
				//在右边格子的上面是空隙，或者是障碍的情况下
				if( StageManager.GetInstance().BackgroundBlockWall(xCo,yCo+1)
					|| StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo,yCo+1)
				   || IsCubeBug(xCo,yCo+1))
				{
				   if(!HaveCubeWithTarget(xCo-1,yCo+1) 
					   && !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo+1)
					   && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo+1)
					   && !IsCubeBug(xCo-1,yCo+1)
					   && !InState(GAME_STATE_INIT)
					   && IsValidXY(xCo-1,yCo+1)
					   )
					{
					   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
					   script.SetGameCoordinate(xCo-1,yCo+1);
					   script.StartMove(1f);
					   FallOneLevel(xCo,yCo);
					    if(dbg)
						{
						   Debug.Log("KKKKKKKKKKK  2 cubeatposition slide from["+xCo+","+yCo+"] to left");
						}
					   return;
				    }   
				}
				
				//判断右下角，如果它的两个角都有障碍物或空格，那它的排布方式应该是：
				//XXX实心
				//XX
				//那就可以立即的滑倒右边格子中
				if( DoNotHaveCubesAbove(xCo-1,yCo+1)
				  && !HaveCubeWithTarget(xCo-1,yCo+1)
				  && !InState(GAME_STATE_INIT)
				  && IsValidXY(xCo-1,yCo+1)
					)
				{
				   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
				   script.SetGameCoordinate(xCo-1,yCo+1);
				   script.StartMove(1f);
				   FallOneLevel(xCo,yCo);
				    if(dbg)
					{
					   Debug.Log("KKKKKKKKKKK 3 cubeatposition slide from["+xCo+","+yCo+"] to right");
					}
				    return;
					
				}
				
			} //if(tempF)	
			else
			{  //如果是宝石坠落时，随机向右斜下方滑落
				if(dbg)
				{
					Debug.Log("CubeAtPosition  enter  [8,5]  tempF  FALSE");
				}
				
				//优先“向右斜下角滑行”判定
				//在右边格子的上面是空隙，或者是障碍的情况下
				if( StageManager.GetInstance().BackgroundBlockWall(xCo,yCo+1)
					|| StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo,yCo+1)
				   || IsCubeBug(xCo,yCo+1))
				{
				   if(!HaveCubeWithTarget(xCo-1,yCo+1) 
					   && !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo+1)
					   && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo+1)
					   && !IsCubeBug(xCo-1,yCo+1)
					   && !InState(GAME_STATE_INIT)
					   && IsValidXY(xCo-1,yCo+1))
					{
					   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
					   script.SetGameCoordinate(xCo-1,yCo+1);
					   script.StartMove(1f);
					   FallOneLevel(xCo,yCo);
					    if(dbg)
						{
						   Debug.Log("KKKKKKKKKKK  4 cubeatposition slide from["+xCo+","+yCo+"] to left");
						}
					   return;
				    }   
				}
				
				//判断右下角，如果它的两个角都有障碍物或空格，那它的排布方式应该是：
				//XXX实心
				//XX
				//那就可以立即的滑倒右边格子中
				if( DoNotHaveCubesAbove(xCo-1,yCo+1)
				  && !HaveCubeWithTarget(xCo-1,yCo+1)
				  && !InState(GAME_STATE_INIT)
				  && IsValidXY(xCo-1,yCo+1)
					)
				{
				   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
				   script.SetGameCoordinate(xCo-1,yCo+1);
				   script.StartMove(1f);
				   FallOneLevel(xCo,yCo);
				    if(dbg)
					{
					   Debug.Log("KKKKKKKKKKK 5 cubeatposition slide from["+xCo+","+yCo+"] to right");
					}
				    return;
					
				}
				
				//优先“向左斜下角滑行”判定
				//在左边格子的上面是空隙，或者是障碍的情况下
				if( StageManager.GetInstance().BackgroundBlockWall(xCo,yCo-1)
					|| StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo,yCo-1)
				   || IsCubeBug(xCo,yCo-1))
				{
				   if(!HaveCubeWithTarget(xCo-1,yCo-1) 
					   && !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo-1)
					   && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo-1)
					   && !IsCubeBug(xCo-1,yCo-1)
					   && !InState(GAME_STATE_INIT)
					   && IsValidXY(xCo-1,yCo-1)
					   )
					{
					   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
					   script.SetGameCoordinate(xCo-1,yCo-1);
					   script.StartMove(1f);
					   FallOneLevel(xCo,yCo);
					    if(dbg)
						{
						   Debug.Log("KKKKKKKKKKK  6 cubeatposition slide from["+xCo+","+yCo+"] to left");
						}
					   return;
				    }   
				}
				
				//判断左下角，如果它的两个角都有障碍物或空格，那它的排布方式应该是：
				//实心XX
				//XXX
				//那就可以立即的滑倒左边格子中
				if( DoNotHaveCubesAbove(xCo-1,yCo-1)
				  && !HaveCubeWithTarget(xCo-1,yCo-1)
				  && !InState(GAME_STATE_INIT)
				  && IsValidXY(xCo-1,yCo-1)
					)
				{
				   GameCube script =  cube.GetComponent(typeof(GameCube)) as GameCube;
				   script.SetGameCoordinate(xCo-1,yCo-1);
				   script.StartMove(1f);
				   FallOneLevel(xCo,yCo);
				    if(dbg)
					{
					   Debug.Log("KKKKKKKKKKK 7 cubeatposition slide from["+xCo+","+yCo+"] to left");
					}
				    return;
				}
				
				
			} //if(tempF) else
		} //if(gameInitFinished)	
		
		// From here the piece has settled, so it is recorded in _data and _cubeData.
		_data[xCo,yCo] = type;

		//这儿需要特别注意，当一个background从“blank"变成”wall"的时候需要进行特殊处理
		if(StageManager.GetInstance().BackgroundBlockBlankNoFruit(xCo,yCo)) 
		{
		    // A blank-no-fruit background under a landed piece is turned into a plain blank
		    // background.
		    StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);
		}
		
		_cubeData[xCo,yCo] = cube;
		if(dbg)
		{
          Debug.Log("CubeAtPosotion  cubedata["+xCo+","+yCo+"]="+ _cubeData[xCo,yCo]);
		}
		
		
		cubescript =  _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;

		
		//是银币，且到达底排，获得银币
		if(type == VIEW_WINDOW_MOVE_INIT_SPEED && xCo == StageManager.GetInstance().GetBottomRow())
		{
			cubescript =  _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			cubescript.PendingDiamondGather();
		}
		
		
		//如果在切换状态中当前的两个格子切换了
		if(_switching)
		{
			//检测两个有fruit切换中的格子都放下不动了没有，如果都放下有，才去进行检测
			if(xCo == _switchingCube1X && yCo == _switchingCube1Y 
				|| xCo == _switchingCube2X && yCo == _switchingCube2Y)
			{
				//power cube的特殊判定
				if(cubescript.IsPowerSuperBomb())
				{
					// A super-bomb swap always passes. When both power types are 5, the landed
					// cube becomes type 6 and both stored power cubes are destroyed; otherwise
					// only the landed cube is destroyed.
					_switchingPass = true;
					
					//两个power cube五个一起了的话可以
					if(_powerCubeType1 == 5
						&& _powerCubeType2 == 5)
					{
						cubescript.ChangeToPowerCube(6);
						cubescript.PowerFruitsLiveOneStepFlag = true;
						Debug.Log("()()()()()()()()()");
						if(_powerCubeScript1 != null)
						{
						   _powerCubeScript1.DestroyMe(0);
						}
						if(_powerCubeScript2 != null)
						{
						   _powerCubeScript2.DestroyMe(0);
						}
					}
					else
					{
					   cubescript.DestroyMe(0);
					}
					
					
					// Only the first accepted landing of a player drag clears _userDragFlag. That
					// landing resets output counts, spends one move, refreshes the move counter
					// and arms CheckFruitsMoving; later landings of the same drag do not charge
					// again.
					if(_userDragFlag)
					{ 
					   _userDragFlag = false;
					   ResetCubesOutputNums();

					   StageManager.GetInstance().StageMoves -= 1;
					   GameTopBannerView.GetInstance().UpdateMoves();

					   _checkFruitsMovingFlag = true;
					}
					
				}
				//两个powercube的组合去投入消除的，两个都为适合组合时才能进行组合销毁
				else if(_powerCubesCombine)
				{
				_switchingPass = true;
					 //有power在移动的时候不能进行fruit在movecounter上的移动限制
				   if(_userDragFlag)
				   { 
					   _userDragFlag = false;
					   ResetCubesOutputNums();
					   StageManager.GetInstance().StageMoves -= 1;
					   GameTopBannerView.GetInstance().UpdateMoves();
					   _checkFruitsMovingFlag = true;
				   }
				
				
				
				//			跨行十字组合，纵行十字组合，界外的2*2组合
				
				//两个炸弹的
				if(_powerCubeType1 == 1
					&& _powerCubeType2 == 1
					&& _switchingCount > 0
					)
				{
					DestroyCube(_switchingCube1X,_switchingCube1Y,0);
					DestroyCube(_switchingCube2X,_switchingCube2Y,0);
					
					
					int minX,maxX,minY,maxY;
					
					if(_switchingCube1X>_switchingCube2X)
					{
						minX = _switchingCube2X;
						maxX = _switchingCube1X;
					}
					else
					{
						minX = _switchingCube1X;
						maxX = _switchingCube2X;
					}
					
					
					if(_switchingCube1Y>_switchingCube2Y)
					{
						minY = _switchingCube2Y;
						maxY = _switchingCube1Y;
					}
					else
					{
						minY = _switchingCube1Y;
						maxY = _switchingCube2Y;
					}
					
					
					ChangeToPowerCubeAndInvoke(minX-1,minY-1);
					ChangeToPowerCubeAndInvoke(maxX+1,minY-1);
					ChangeToPowerCubeAndInvoke(maxX+1,maxY+1);
					ChangeToPowerCubeAndInvoke(minX-1,maxY+1);
					
				}
			
				
				//横行炸弹和横行直线炸弹组合
				if(_powerCubeType1 == 1
					&& _powerCubeType2 == 2
					&& cubescript.GetPowerType() == 1)
				{

					if(xCo==0)
					{
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo+1,yCo);
					   InvokeRowPowerAt(xCo+2,yCo);
					}
					else if(xCo == (_currentWindowStartRow+8-1))
					{
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo-1,yCo);	
					   InvokeRowPowerAt(xCo-2,yCo);
					}
					else
					{
						//位置在界内时
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo-1,yCo);
					   InvokeRowPowerAt(xCo+1,yCo);
					}
				}
				//纵行炸弹和纵行直线炸弹组合
				if(_powerCubeType1 == 1
					&& _powerCubeType2 == 3
					&& cubescript.GetPowerType() == 1)
				{
					// The column version follows the same three-wide rule: column 0 uses 0, 1 and
					// 2, column colum-1 uses colum-1, colum-2 and colum-3, and any other column
					// uses itself and its two neighbours.
					if(yCo==0)
					{
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo+1);
					   InvokeColumPowerAt(xCo,yCo+2);
					}
					else if(yCo == colum-1)
					{
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo-1);	
					   InvokeColumPowerAt(xCo,yCo-2);
					}
					else
					{
						//位置在界内时
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo+1);
					   InvokeColumPowerAt(xCo,yCo-1);
					}
				}
				
				//反向
				
				
				if(_powerCubeType2 == 1
					&& _powerCubeType1 == 2
					&& cubescript.GetPowerType() == 1)
				{
					if(xCo==0)
					{
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo+1,yCo);
					   InvokeRowPowerAt(xCo+2,yCo);
					}
					else if(xCo == (_currentWindowStartRow+8-1))
					{
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo-1,yCo);	
					   InvokeRowPowerAt(xCo-2,yCo);
					}
					else
					{
						//位置在界内时
					   InvokeRowPowerAt(xCo,yCo);
					   InvokeRowPowerAt(xCo-1,yCo);
					   InvokeRowPowerAt(xCo+1,yCo);
					}
				}
				//纵行炸弹和纵行直线炸弹组合
				if(_powerCubeType2 == 1
					&& _powerCubeType1 == 3
					&& cubescript.GetPowerType() == 1)
				{
					if(yCo==0)
					{
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo+1);
					   InvokeColumPowerAt(xCo,yCo+2);
					}
					else if(yCo == colum-1)
					{
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo-1);	
					   InvokeColumPowerAt(xCo,yCo-2);
					}
					else
					{
						//位置在界内时
					   InvokeColumPowerAt(xCo,yCo);
					   InvokeColumPowerAt(xCo,yCo+1);
					   InvokeColumPowerAt(xCo,yCo-1);
					}
				}
				
				
				//两个splash的10个的组合，目前不支持
				//两个splash 的组合，从左中发射右下角和左下角
				//支持2_2和2_3组合
				if( (_powerCubeType1 == 2
					|| _powerCubeType1 == 3)
					&& (_powerCubeType2 == 2
					|| _powerCubeType2 == 3 ))
				{
					// Two line powers (types 2 or 3, in any mix) splash at both swap cells. They
					// wait for the second landing, as the bomb pair does.
					if(_switchingCount>0)
					{
						//直接从1和2的上面splash
						NotifySplashAt(_switchingCube1X,_switchingCube1Y);
						NotifySplashAt(_switchingCube2X,_switchingCube2Y);
					}

				}
				
				
				} //end of else if(_powerCubesCombine)
				
				
				//切换计数器加1
				_switchingCount++;
				
				//两个切换的检测
				if(_switchingCount >= 2)
				{
					// The landed types are read before CheckDisappear runs and are reported to
					// BattleEngine, with -1 standing for a side that did not match.
					int rightType = _data[_switchingCube1X,_switchingCube1Y];
					int rightType2 = _data[_switchingCube2X,_switchingCube2Y];
					
					//允许都消除
					bool flag = CheckDisappear(_switchingCube1X,_switchingCube1Y);
					bool flag2 = CheckDisappear(_switchingCube2X,_switchingCube2Y);
					

					if(flag||flag2)
					{
						_switchingPass = true;
						//不能放累计一次，应该是只有在做用户切换的时候才需要
						//这个累计
						
						 if(_userDragFlag)
						 { 
							 _userDragFlag = false;
							 ResetCubesOutputNums();

							 StageManager.GetInstance().StageMoves -= 1;
							 GameTopBannerView.GetInstance().UpdateMoves();

							 _checkFruitsMovingFlag = true;
						 }
						
					}

					//第一次通知用户点击了些什么
					BattleEngine.GetInstance().NotifyUserMatchWithType(flag?rightType:-1,flag2?rightType2:-1);
					
					// A swap that neither matched nor passed as a power combination is reverted
					// with ReSwitch; otherwise switching ends.
					if(_switchingPass)
					{
						_switching = false;
					}
					else
					{
						ReSwitch();
					}
					
				}
			} //end of if(xCo == _switchingCube1X ...	
			
		} //end of if(_switching)
		
		RemoveFalling(cube);

		//用于判定如果在fallingCubes中的个数为0时，把所有cube的setempty变成false
		//setempty变成false是用来做判定凡是有视图空隙时fruit必然要dir坠落的基础
		
		//防止在进行power cube移动中进行投放
		//解决在冰冻的情况下，宝石不往下掉的问题
		if(!InState(GAME_STATE_INIT))
		{
		   CheckEmptyCubeAll();
		}
		
		if(dbg)
		{
           Debug.Log("CubeAtPosotion 1 cubedata["+xCo+","+yCo+"]="+ _cubeData[xCo,yCo]);
		}
		
		// The settle checks below wait until no cube is moving, destroying or falling. If
		// CheckDisappearAll finds new matches, the method returns, and the cascade continues with
		// later landings. The view-window move and empty-cell slides come next, each able to stop
		// the sequence the same way.
		if(!HaveMovingCubes())
		{
			
			//防止出现没有对固定训练做出反映的情况
		   MessageWindow.GetInstance().CheckNextTrainingStepForStage4();
			
			//根据磁性情况更改cube的数据，然后才进行检测判定是否又新的消融
		   if(_userDragMatched)
		   {
		      SyncCubeDatas();
		   }
		 
		   ResetBackgroundBlockFlags();
		   // The board has settled: the goals counted on it (the monsters left) are shown as they stand.
		   GameTopBannerView.GetInstance().UpdateTargetObj();
		   
  		   if(CheckDisappearAll())
		   {
			   if(dbg)
			   {
			      Debug.Log("CubeAtPosotion 1 CheckDisappearAll");
			   }
			
			   return ;
		   }
		  //进程界面进行维度变换
		   CheckViewWindowMoving();
		   if(CheckEmptyCubeSlide())
		   {
			   if(dbg)
				   Debug.Log("CubeAtPosotion 1 CheckEmptyCubeSlide");
			    return;
		   }
	
		   //如果有fruit或superbomb横穿中间栏，他们需要进行延迟2调用延
		   if(_checkFruitsMovingFlag)
		   {
			   // CheckFruitsMoving is not called directly. A pending flag with a frame counter
			   // reset to 0 schedules it for a later frame.
			   _pendingCheckFruitsMoveFlag = true;
			   _pendingCheckFruitsFrameIndex = 0;
		   }
			
			lastMatchTime = System.DateTime.Now;
		}
		
		// This runs on every landing, not only after settling: when no swap on the board can make
		// a match, the game is reinitialised. A fresh switch check is scheduled either way.
		if(!CheckIfCanSwitch())
		{
			Debug.Log("There is no swich you can do. Should restart this game!!!");
			GameReinit();
		}
		
		_pendingCheckIfCanSwitch = true;
		_pendingCheckFrameIndex = 0;
		
		if(dbg)
		{
		    Debug.Log("CubeAtPosotion  leave");
		}
		
	}
	
	//重置所有宝石待消融的水滴数为1
	public void ResetCubesOutputNums()
	{
		// Trapped cubes are refilled, and every cube not on a shadow background gets an OutputNum
		// of 1; shadow-cell cubes keep their current count.
		foreach(GameObject cube in allCubes)
		{
			GameCube cubescript =  cube.GetComponent(typeof(GameCube)) as GameCube;
			if(cubescript.Trapped)
			{
				cubescript.TrappedRefill();
			}
			
			if(!IsBackgroundShadow(cubescript.GetCOX(),cubescript.GetCOY()))
			{
			   cubescript.OutputNum = 1;
			}
		}
		
	}
	
	
	//Boss攻击的象征性飞行物不是实际存在的单位，需要一个flag来进行总体控制
	public int FlyingBossBullet {
		get {
			// Counts boss bullets in flight; BossAtttacking reads true while the count is above
			// zero.
			return flyingBossBullet;
		}
		set {
			flyingBossBullet = value;
		}
	}
	public bool BossAtttacking {
		get {
			return flyingBossBullet>0;
		}
	}
	IEnumerator InvokeBossAttackCo()
	{
		// Keeps _boostAttackingFlag set for 0.75 seconds, the pause the existing comment
		// describes.
		_boostAttackingFlag = true;
		yield return new WaitForSeconds(0.75f);
		_boostAttackingFlag = false;
	}

	/// <summary>
	/// Fires targetNum bullets at fruits chosen at random. Only the first two picks are remembered,
	/// so later picks avoid repeating those two but not each other. A pick whose cell has no cube
	/// script fires no bullet but still counts toward targetNum.
	/// </summary>
	public void InvokeBossAttack(int targetNum, int targetTypeNum){
		//在重抽的时候，先调用一下检测消消乐(bossattack导致的)
		GetInstance().CheckDisappearAfterBossAttack();
		
		
		
		int ex=-1,ey=-1,xx=-1,xy=-1,ox=-1,oy=-1;
		
		
		//总共biu出多少个子弹
		for(int i=0; i<targetNum; i++)
		{
			//随机选择一个enemy作为aim
			GetARandomFruitForBoss(out ex, out ey);
			
			//把aim的值保存起来，防止重复使用相同的aim
			while(ex==xx && ey==xy || (ex==ox && ey==oy))
			{
				GetARandomFruitForBoss(out ex, out ey);
			}
			
			if(i==0)
			{
				xx = ex;
				xy = ey;
			}
			else if(i==1)
			{
				ox = ex;
				oy = ey;
			}
			
			if(cubesScriptReflection[ex,ey]!=null)
			{
			    //发射一个走向新aim的飞行体
				GameObject savedFruitCube;
				savedFruitCube = Instantiate(bossBulletPrefab) as GameObject;

					savedFruitCube.transform.parent = _gamePanel.transform;
			
					// The bullet is placed at the banner's boss anchor in world space, then moved
					// down 80 and back 30 in local space. Its type is drawn from 1 to
					// targetTypeNum inclusive.
					savedFruitCube.transform.position = GameTopBannerView.GetInstance().bossCubeTargetAnchor.transform.position;
			   
				    savedFruitCube.transform.localPosition = new Vector3(savedFruitCube.transform.localPosition.x,savedFruitCube.transform.localPosition.y-80,savedFruitCube.transform.localPosition.z-30);

					BossAttackBulletScript bulletScript = savedFruitCube.GetComponent(typeof(BossAttackBulletScript)) as BossAttackBulletScript;
			
					bulletScript.SetBulletType(UnityEngine.Random.Range(1,targetTypeNum+1));

					bulletScript.SetTargetCube(cubesScriptReflection[ex,ey]);
			}
		}
		
		
		if(targetNum>0)
		{
			//boss在飞行的过程中的停顿
			StartCoroutine("InvokeBossAttackCo");
		}
		
		
	} //end of InvokeBossAttack
	
	//type是当前移动宝石的type
	private bool CheckIfCanWitchSingle(int xCo, int yCo, int type)
	{
		
		// Returns whether a piece of the given type placed at (xCo,yCo) would make a line of three
		// or more. Cells outside the window, and cells holding an unbreakable-trapped, pig, enemy,
		// bug, flower or chained cube, give false. n starts at 1 for the cell itself and grows in
		// both directions until the first mismatch; i or j is pushed out of range to stop the
		// loop. Example: two matching cells below and none above give n = 3, so the result is
		// true.
		int n;
		
		bool returnFlag = false;
		
		if(xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow+8)
			return returnFlag;
		if(yCo < 0 || yCo >= colum)
			return returnFlag;
		
		GameCube TempCubeScript = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
		//fruit在trap中的特殊判定
		if(TempCubeScript.Trapped&&TempCubeScript.TrappedType==CUBE_TRAPPED_NONBREAKABLESMALL)
		{
			return returnFlag;
		}
		
		if(TempCubeScript.IsPigCube())
		{
			return returnFlag;
		}
		
		if(TempCubeScript.IsEnemyCube())
		{
			return returnFlag;
		}
		
		//宝箱不能成线连起来
		if(TempCubeScript.IsBugCube())
		{
			return returnFlag;
		}
		
		//花不能成线连起来
		if(TempCubeScript.IsFlowerCube())
		{
			return returnFlag;
		}
		
		if(TempCubeScript.IsChained())
		{
			return returnFlag;
		}
		
		n=1;
		for(int i=xCo-1; i>=_currentWindowStartRow; i--)
		{
			if(IsCubeOfType(i,yCo,type)){
				n++;
			}
			else{
				i=-1;
			}
		}
		for(int i=xCo+1; i<_currentWindowStartRow+8; i++)
		{
			if(IsCubeOfType(i,yCo,type)){
				n++;
			}
			else{
				i=100;
			}
		}
		if(n>=3)
			returnFlag = true;
		
		
				
		n=1;
		for(int j=yCo-1; j>=0; j--)
		{
			if(IsCubeOfType(xCo,j,type)){
				n++;
			}
			else{
				j=-1;
			}
		}
		
		for(int j=yCo+1; j<colum; j++)
		{
			if(IsCubeOfType(xCo,j,type)){
				n++;
			}
			else{
				j=100;
			}
		}
		
		if(n>=3)
			returnFlag = true;

		return returnFlag;

	}

	
	//用于判定在power和fruit都在发射的时候需要规避点击
	private bool HavePowerSplashing()
	{
		// True while at least one power projectile is counted as flying.
		return _powerFlyNum>0;
	}
	
	//bug不再需要计入判定，不再需要在bug的专用判定中做等待
	public bool HaveMovingCubesExBug()
	{
		
		// This works like HaveMovingCubes, except that a moving, destroying or falling bug cube
		// does not count. Both scan from the window start up to row and skip empty or scriptless
		// cells.
		if(DestroyingCubes)
			return true;
		if(IsGameReiniting())
			return true;
		
		for(int i=_currentWindowStartRow; i<row; i++) {
			for(int j=0; j<colum; j++)
			{
				if(cubesTypeReflection[i,j] > 0 && cubesScriptReflection[i,j] != null)
				{
					if(cubesScriptReflection[i,j].IsMoving()||cubesScriptReflection[i,j].IsDestroying()||cubesScriptReflection[i,j].IsFalling())
					{
						if(!cubesScriptReflection[i,j].IsBugCube())
						   return true;
					}
				}
			}
		}
		
		return false;
		
	}
	
	//检测是否有移动中的额宝石
	public bool HaveMovingCubes()
	{
		
		if(DestroyingCubes)
			return true;
		if(IsGameReiniting())
			return true;
		
		for(int i=_currentWindowStartRow; i<row; i++) {
			for(int j=0; j<colum; j++)
			{
				if(cubesTypeReflection[i,j] > 0 && cubesScriptReflection[i,j] != null)
				{
					if(cubesScriptReflection[i,j].IsMoving()||cubesScriptReflection[i,j].IsDestroying()||cubesScriptReflection[i,j].IsFalling())
					{
						   return true;
					}
				}
			}
		}
		
		return false;
		
	} //end of public bool HaveMovingCubes()
	
	//计算点击次数，或者计算火星，如果达到一定次数时就显示一次3秒三个消的结果
	public void ShowHint2()
	{
		
		int  hintX2,hintY2;				//需要交换格子坐标
		
		// The partner cell comes from the stored direction: 4 uses x-1, 3 uses x+1, 1 uses y-1,
		// and any other value uses y+1. Example: a hint at (2,5) with direction 3 pairs with
		// (3,5). Each of the two cells that has a cube is made to pulse.
		switch(hintDirection)
		{
		  case 4:
			hintX2 = hintX-1;
			hintY2 = hintY;
		   break;
		  case 3:
			hintX2 = hintX+1;
			hintY2 = hintY;
		   break;
		  case 1:
			hintX2 = hintX;
			hintY2 = hintY-1;
		   break;
		  default:
			hintX2 = hintX;
			hintY2 = hintY+1;
		   break;
		}
		
		//高亮闪烁提示出哪两个格子能消除
		
		GameCube cubescript;
				
		cubescript = GetCubeScriptWithTarget(hintX,hintY);
		if(cubescript!=null)
		{
			cubescript.SniffSelectJump();
		}
		
		cubescript = GetCubeScriptWithTarget(hintX2,hintY2);
		if(cubescript!=null)
		{
			cubescript.SniffSelectJump();
		}
		
	} //end of ShowHint2
	
	//知道如何消除方式的存储
	private void StoreHint(int x,int y,int direction)
	{
			// Overwrites the single stored hint; ShowHint2 reads these three fields.
			hintX = x;
			hintY = y;
			hintDirection = direction;
	} //end of StoreHint
	
} //end of class GameEngine
