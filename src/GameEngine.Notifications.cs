/*
 * Handles board notifications from cubes and keeps the engine's two grids in step: _data holds a
 * type value per cell (the fall code treats 0 as empty), and _cubeData holds the matching
 * GameObject. Drag input is checked before Switch runs, against the eight-row view window that
 * starts at _currentWindowStartRow, the StageManager background blocks and the flags on both
 * GameCube scripts. Destroyed walls, mushrooms, bugs, enemies and chained cubes clear their cell
 * and start a fall through FallNLevel or FallOneLevel. CheckIfCanSwitch scans the window for a
 * single swap that makes a match and stores it as a hint. Cube lookups by grid position use either
 * the allCubes list or the reflection grids, chosen by _userCubesReflection.
 */
using UnityEngine;


public partial class GameEngine : MonoBehaviour {

    /// <summary>
    /// Returns true only when all of these hold: the cell lies inside the row by colum grid, it
    /// holds a positive type and a cube object, that cube is not trapped (of any trap type), and
    /// its background is none of the three chain kinds. Bounds are tested first so that the array
    /// reads below stay in range.
    /// </summary>
    bool CanMovingCube(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_data[xCo, yCo] <= 0)
        {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }
        GameCube titleBlockScript = (GameCube)_cubeData[xCo, yCo].GetComponent(typeof(GameCube));
        if (titleBlockScript.Trapped)
        {
            return false;
        }
        if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo)||
			StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo)||
			StageManager.GetInstance().BackgroundBlockTChain(xCo, yCo) )
        {
            return false;
        }
        return true;
    }

    // check if there's two or more cube can be switched to make a match.
    bool CheckIfCanSwitch()
    {
		// Set this to true to log which branch ends the check; every log line here is guarded by
		// it.
		bool debug = false;
        // While the board is busy (splashing, not yet initialised, in the init state, window
        // scrolling, clock stopped, cubes being destroyed or moving), the method returns true
        // without scanning. A board in mid-change is therefore not reported as lacking a move.
        if (Splashing)
        {
			if( debug )Debug.Log("CheckIfCanSwitch  splashing");
            return true;
        }
        if (!gameInitFinished)
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  !gameInitFinished");
            return true;
        }
        if (InState(GAME_STATE_INIT))
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  in state GAME_STATE_INIT");
            return true;
        }
        if (IsViewWindowMoving())
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  IsViewWindowMoving");
            return true;
        }
        if (!GameTimePlaying())
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  !GameTimePlaying");
            return true;
        }
        if (DestroyingCubes)
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  DestroyingCubes");
            return true;
        }
        if (IsViewWindowMoving())
        {
			if( debug ) Debug.Log("CheckIfCanSwitch  IsViewWindowMoving");
            return true;
        }
        if (HaveMovingCubes())
        {
            if( debug) Debug.Log("CheckIfCanSwitch  have moving cubes");
            return true;
        }
        // Only the eight window rows starting at _currentWindowStartRow are scanned, across every
        // column. For each usable cell, swaps with its four neighbours are tried in the order
        // down, up, left, right, and the first one that works ends the search.
        for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 8; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                // Cells under walls, chains, double chains, blank-no-fruit blocks, second walls or
                // any mushroom block cannot be a swap source.
                if (StageManager.GetInstance().BackgroundBlockWall(i, j) ||
					StageManager.GetInstance().BackgroundBlockChain(i, j)||
					StageManager.GetInstance().BackgroundBlockBlankNoFruit(i,j)||
					StageManager.GetInstance().BackgroundBlockDChain(i,j)||
					StageManager.GetInstance().BackgroundBlockWall2(i,j)||
					StageManager.GetInstance().BackgroundBlockMushroomAll(i,j))
                {
                    continue;
                }
                // A cell with no cube object is skipped before its GameCube script is read.
                if (_cubeData[i, j] == null)
                {
                    continue;
                }
                // Enemy, bug, pig, flower, small non-breakable trapped and chained cubes cannot be
                // moved by the player, so they are not tried as the source of a swap.
                GameCube titleBlockScript = (GameCube)_cubeData[i, j].GetComponent(typeof(GameCube));
                if (titleBlockScript.IsEnemyCube())
                {
                    continue;
                }
                if (titleBlockScript.IsBugCube())
                {
                    continue;
                }
                if (titleBlockScript.IsPigCube())
                {
                    continue;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    continue;
                }
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    continue;
                }
                if (titleBlockScript.IsChained())
                {
                    continue;
                }				
                // The cell's own type is saved so each trial swap can be undone. _data is written
                // in place and is set back to temp after every trial and before every return;
                // without that, the real grid would keep the trial value.
                int temp = _data[i, j];

                // swith down
                if (i >= _currentWindowStartRow + 1)
                {
                    _data[i, j] = _data[i - 1, j];
                    if ( !StageManager.GetInstance().BackgroundBlockChain(i-1,j) 
						&& !StageManager.GetInstance().BackgroundBlockDChain(i-1,j)
						&& !StageManager.GetInstance().BackgroundBlockWall(i-1,j)
						&& (_cubeData[i-1,j]!=null)
						&& CheckIfCanWitchSingle(i - 1, j, temp))
                    {
						if( debug )Debug.Log("CheckIfCanSwitch 1  i=" + i + ",j=" + j + " - DOWN");
                        _data[i, j] = temp;
                        // The hint stores this cell together with the direction label used for
                        // this trial; _hintValid marks that a stored move exists.
                        StoreHint(i, j, TOUCH_DIRECTION_DOWN);
                        _hintValid = true;
                        return true;
                    }
                }
                _data[i, j] = temp;

                // swith up
                if (i < row - 1 && i + 1 < _currentWindowStartRow + 8)
                {
                    _data[i, j] = _data[i + 1, j];
                    if ( !StageManager.GetInstance().BackgroundBlockChain(i+1,j) 
						&& !StageManager.GetInstance().BackgroundBlockDChain(i+1,j)
						&& !StageManager.GetInstance().BackgroundBlockWall(i+1,j)
						&& (_cubeData[i+1,j]!=null)
						&&CheckIfCanWitchSingle(i + 1, j, temp))
                    {
						if( debug )Debug.Log("CheckIfCanSwitch 3  i=" + i + ",j=" + j + " - UP");
                        _data[i, j] = temp;
                        StoreHint(i, j, TOUCH_DIRECTION_UP);
                        _hintValid = true;
                        return true;
                    }
                }
                _data[i, j] = temp;

                // switch left
                if (j >= 1)
                {
                    _data[i, j] = _data[i, j - 1];
                    if ( !StageManager.GetInstance().BackgroundBlockChain(i,j-1) 
						&& !StageManager.GetInstance().BackgroundBlockDChain(i,j-1) 
						&& !StageManager.GetInstance().BackgroundBlockWall(i,j-1)
						&& (_cubeData[i,j-1] !=null )
						&& CheckIfCanWitchSingle(i, j - 1, temp))
                    {
						if( debug )Debug.Log("CheckIfCanSwitch 5  i=" + i + ",j=" + j + " - LEFT");
                        _data[i, j] = temp;
                        StoreHint(i, j, TOUCH_DIRECTION_LEFT);
                        _hintValid = true;
                        return true;
                    }
                }
                _data[i, j] = temp;

                // switch right
                if (j < (colum - 1))
                {
                    _data[i, j] = _data[i, j + 1];
                    if ( !StageManager.GetInstance().BackgroundBlockChain(i,j+1) 
							&& !StageManager.GetInstance().BackgroundBlockDChain(i,j+1) 
							&& !StageManager.GetInstance().BackgroundBlockWall(i,j+1)
							&& (_cubeData[i,j+1]!=null)
							&&CheckIfCanWitchSingle(i, j + 1, temp))
                    {
						if( debug )Debug.Log("CheckIfCanSwitch 7  i=" + i + ",j=" + j + " - RIGHT");
                        _data[i, j] = temp;
                        StoreHint(i, j, TOUCH_DIRECTION_RIGHT);
                        _hintValid = true;
                        return true;
                    }
                }
                _data[i, j] = temp;
            }            
        }
        // No swap in the window makes a match; the stored hint state is not changed on this path.
        return false;
    }

    /// <summary>
    /// Logs _data and _cubeData for every row of column c.
    /// </summary>
    void DebugColum(int c)
    {
        for (int i = 0; i < row; i++)
        {
            Debug.Log("_data[" + i + "," + c + "]=" + _data[i, c]);
            Debug.Log("_cubeData[" + i + "," + c + "]=" + _cubeData[i, c]);
        }
    }

	/// <summary>
	/// Starts a multi-row fall for a cube freed at (xCo, yCo) when the cell at row xCo-1 in the
	/// same column is empty and is not blocked by a wall, mud-trapped fruit, bug, any chain kind or
	/// a cube already assigned there. Otherwise nothing happens.
	/// </summary>
	public void NotifyCubeNChained(int xCo, int yCo, int type, GameObject cube)
    {
        if (xCo > _currentWindowStartRow
            && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo)
            && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo)
            && !IsCubeBug(xCo-1,yCo)
            && !StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo)
			&& !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
			&& !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
            && !HaveCubeWithTarget(xCo - 1, yCo)
            && _data[xCo - 1, yCo] == 0)
        {
            // Counts consecutive free, empty cells from row xCo-1 toward the window's start row,
            // stopping at the first blocked or filled one. Example: xCo=6, start row 2, rows 5 and
            // 4 free, row 3 a wall: instance is 2.
            int instance = 0;
            for (int i = xCo - 1; i >= _currentWindowStartRow; i--)
            {
                if (_data[i, yCo] == 0
                    && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i,yCo)
                    && !IsCubeBug(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
					&& !StageManager.GetInstance().BackgroundBlockTChain(i,yCo)
                    && !HaveCubeWithTarget(i, yCo))
                {
                    instance++;
                }
                else
                {
                    break;
                }
            }
            // The cube script and the engine get the same count here, whereas the wall and
            // mushroom handlers pass instance+1 to FallNLevel. The old cell's _data is cleared
            // before the engine's FallNLevel runs.
            GameCube titleBlockScript = cube.GetComponent<GameCube>();
            titleBlockScript.FallNLevel(instance);
            _data[xCo, yCo] = 0;
            FallNLevel(xCo, yCo, instance);
        }
    }

    /// <summary>
    /// Accepts the end of a drag swipe and does nothing with it.
    /// </summary>
    public void NotifyCubeDragSwipeFinished(int lastX, int lastY, GameObject cube)
    {

    }

    /// <summary>
    /// Sets the cube the super bomb acts on; NotifyCubeDragged also sets this field during a swap.
    /// </summary>
    public void SetSuperBombTargetCube(GameObject c)
    {
        _superBombTargetCube = c;
    }

    /// <summary>
    /// The body is empty, so every PrintDebugMessage call in NotifyCubeDragged produces no output.
    /// </summary>
    public void PrintDebugMessage(string m)
    {
    }
    
    /// <summary>
    /// Shows the cube's power debug text as floating text at local point (320, 320) under the game
    /// panel.
    /// </summary>
    public void PringCubePowerDebugMessage(GameCube cubeScript)
    {
        FloatingTextManager.GetInstance().DisplayTextAt(_gamePanel.transform, 320f, 320f, cubeScript.GetPowerDebugMessage());
    }

    /// <summary>
    /// Handles a drag of cube from (xCo, yCo). Each guard below returns without changing engine
    /// state; only when all of them pass are the move state reset and Switch called with the target
    /// cell. The target starts as the stored pressed position (_pressedCubeX, _pressedCubeY) and
    /// moves one step in the drag direction.
    /// </summary>
    public void NotifyCubeDragged(int xCo, int yCo, int direction , GameObject cube)
    {
        int tx = _pressedCubeX;
        int ty = _pressedCubeY;
        // The source row must lie inside the view window. Example: with start row 3, rows 3 to 10
        // are accepted.
        if ((xCo < _currentWindowStartRow) || (xCo >= (_currentWindowStartRow + 8)))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged out ViewWindow");
            return;
        }
        if (BossAtttacking)
        {
            return;
        }
        if (IsViewWindowMoving())
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged ViewWindow moving");
            return;
        }
        // No swap is allowed while a win or loss is pending.
        if (_pendingGameLose || _pendingGameVictory||_gamePendingV)
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged _pendingGameVictory");
            return;
        }
        if (ISDestroying(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged ISDestroying(xCo,yCo)");
            return;
        }
        if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged BackgroundBlockChain");
            return;
        }
		if (StageManager.GetInstance().BackgroundBlockDChain(xCo,yCo))
		{
			PrintDebugMessage("GameEngine NotifyCubeDragged BackgroundBlockDChain");
			return;
		}
        // UP and DOWN change the second coordinate by -1 and +1, and RIGHT and LEFT change the
        // first coordinate by -1 and +1. NONE aborts, and an unknown direction leaves the target
        // equal to the pressed cell. Example: pressed (5, 2) dragged DOWN gives target (5, 3).
        switch (direction)
        {
            case TOUCH_DIRECTION_NONE:
                PrintDebugMessage("GameEngine NotifyCubeDragged TOUCH_DIRECTION_NONE");
                return;
            case TOUCH_DIRECTION_UP:
                ty = _pressedCubeY - 1;
                break;
            case TOUCH_DIRECTION_DOWN:
                ty = _pressedCubeY + 1;
                break;
            case TOUCH_DIRECTION_RIGHT:
                tx = _pressedCubeX - 1;
                break;
            case TOUCH_DIRECTION_LEFT:
                tx = _pressedCubeX + 1;
                break;
            default:
                break;
        }
        // The target must also be inside the window rows and the column range, hold a cube object,
        // and sit on no chain or double chain background.
        if ((tx < _currentWindowStartRow) || (tx >= (_currentWindowStartRow + 8)))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged tx _currentWindowStartRow");
            return;
        }
        if ((ty < 0) || (ty >= colum))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged tx<0");
            return;
        }
        // Only negative types are refused here, so a cell with type 0 passes if it still holds a
        // cube object.
        if (_data[tx, ty] < 0)
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged _data[tx,ty]<0");
            return;
        }
        if (_cubeData[tx, ty] == null)
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged _cubeData[tx,ty]==null");
            return;
        }
        if (StageManager.GetInstance().BackgroundBlockChain(tx, ty))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged BackgroundBlockChain(tx,ty)");
            return;
        }
		if (StageManager.GetInstance().BackgroundBlockDChain(tx,ty))
		{
			PrintDebugMessage("GameEngine NotifyCubeDragged BackgroundBlockDChain(tx,ty)");
			return;
		}

        // The target cannot take part if it is moving, falling, being destroyed or covered, or if
        // it is a bug, flower, chained, pig, enemy or small non-breakable trapped cube. The
        // dragged cube gets the same test without the chained check and the animation-state
        // checks.
        GameCube targetCubeScript = (GameCube)_cubeData[tx, ty].GetComponent(typeof(GameCube));
        if (targetCubeScript.IsMoving() || targetCubeScript.IsFalling() || targetCubeScript.IsDestroying()||targetCubeScript.Covered)
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged targetCubeScript.Covered");
            return;
        }
        if (targetCubeScript.IsBugCube() || targetCubeScript.IsFlowerCube() || targetCubeScript.IsChained() ||  
			targetCubeScript.IsPigCube() || targetCubeScript.IsEnemyCube()||(targetCubeScript.Trapped&&targetCubeScript.TrappedType==CUBE_TRAPPED_NONBREAKABLESMALL))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged targetCubeScript.IsEnemyCube()");
            return;
        }
        GameCube cubeScript = (GameCube)cube.GetComponent(typeof(GameCube));
        if (cubeScript.IsBugCube() || cubeScript.IsFlowerCube() || cubeScript.IsEnemyCube()||cubeScript.IsPigCube() || 
			(cubeScript.Trapped && cubeScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged cubeScript.IsEnemyCube()");
            return;
        }
        if (ISDestroying(tx, ty))
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged ISDestroying(tx,ty)");
            return;
        }
        // The trapped-target store is reset here, before the super bomb and diamond checks, so it
        // is cleared even when one of those checks returns.
        ResetStoreTrappedTargetsEx();
        // super bomb cube can not switch with the diamond cube
        if (cubeScript.IsPowerSuperBomb() && targetCubeScript.IsDiamondCube())
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged targetCubeScript.IsDiamondCube()");
            return;
        }
        // The diamond ban applies in both directions, whichever of the two cubes is the bomb.
        if (targetCubeScript.IsPowerSuperBomb() && cubeScript.IsDiamondCube())
        {
            PrintDebugMessage("GameEngine NotifyCubeDragged cubeScript.IsDiamondCube()");
            return;
        }
        // When the dragged cube is a super bomb, the target cube, its type and its power type are
        // recorded as what the bomb will act on. A target type equal to either trapped fruit type
        // also sets the matching selected flag; these flags are only ever set true here.
        if(cubeScript.IsPowerSuperBomb())
        {
            _superBombTargetCube = _cubeData[tx, ty];
            _superBombTargetCubeType = targetCubeScript.GetCubeType();
			if( _superBombTargetCubeType == _trappedFruit1Type )
			{
				_trapped1FruitSelected = true;
			}			
			if( _superBombTargetCubeType == _trappedFruit2Type)
			{
				_trapped2FruitSelected = true;
			}
            _superBombTargetPowerType = targetCubeScript.GetPowerType();

        }
        // bakScript keeps the dragged cube's script while cubeScript briefly points at the target.
        // This handles the reverse case, where the target is the super bomb and the dragged cube
        // is recorded as its target. If both cubes are super bombs, this second block overwrites
        // what the first one stored.
        GameCube bakScript = cubeScript;

        cubeScript = (GameCube)_cubeData[tx, ty].GetComponent(typeof(GameCube));
        if(cubeScript.IsPowerSuperBomb())
        {
            _superBombTargetCube = cube;
            
			Debug.Log("GameEngine   NotfiyCubeDragged   store target cube 2");
            _superBombTargetCubeType = bakScript.GetCubeType();
			if( _superBombTargetCubeType == _trappedFruit1Type)
			{
				_trapped1FruitSelected = true;
			}			
			if( _superBombTargetCubeType == _trappedFruit2Type)
			{
				_trapped2FruitSelected = true;
			}
            _superBombTargetPowerType = bakScript.GetPowerType();
            Debug.Log("NotifycubeDragged 1   store targetcube  enter   power type=" + bakScript.GetPowerType());
        }
        // cubeScript is pointed back at the dragged cube before _data and _cubeData at (xCo, yCo)
        // are refreshed from it.
        cubeScript = (GameCube)cube.GetComponent(typeof(GameCube));

        _data[xCo, yCo] = cubeScript.GetCubeType();
        _cubeData[xCo, yCo] = cube;       
        // A swap of two power cubes is flagged as a combine, with both power types saved. The
        // scripts themselves are kept only for a pair of super bombs and are cleared otherwise.
        if (cubeScript.IsPowerCube() && targetCubeScript.IsPowerCube())
        {
            _powerCubesCombine = true;
            _powerCubeType1 = cubeScript.GetPowerType();
            _powerCubeType2 = targetCubeScript.GetPowerType();
            if (cubeScript.IsPowerSuperBomb() && targetCubeScript.IsPowerSuperBomb())
            {
                _powerCubeScript1 = cubeScript;
                _powerCubeScript2 = targetCubeScript;
            }else
            {
                _powerCubeScript1 = null;
                _powerCubeScript2 = null;
            }
        }else
        {
            _powerCubesCombine = false;
        }

        // Records the drag source and resets per-move state: background flags, hint display, match
        // time, score factor 1, match count, match type and bug flag. All of this is set before
        // Switch runs with the target cell.
        _draggedCubeX = xCo;
        _draggedCubeY = yCo;

        ResetBackgroundBlockFlags();
        GameHint.GetInstance().Hide();
        lastMatchTime = System.DateTime.Now;
        scoreFactor = 1;
        _userDragFlag = true;
        _userDragMatched = false;
        matchNum = 0;
        matchType = CLEAN_TYPE_NORMAL;
        BugDestroyed = false;
        Switch(tx,ty);
    }

    /// <summary>
    /// Clears the mushroom's cell and starts a fall into it. When the cell at row xCo-1 is empty
    /// and free, it counts the free run as NotifyCubeNChained does and calls FallNLevel with that
    /// count plus one; otherwise it calls FallOneLevel. Example: rows xCo-1 and xCo-2 free, row
    /// xCo-3 filled: instance is 2, so FallNLevel(xCo, yCo, 3) is called.
    /// </summary>
    public void NotifyMushroomDestroyed(int xCo, int yCo, int lastX, int lastY)
    {
        _data[xCo, yCo] = 0;
        if (xCo > _currentWindowStartRow
            && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo)
            && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo)
            && !IsCubeBug(xCo-1,yCo)
            && !StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo)
			&& !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
			&& !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
            && !HaveCubeWithTarget(xCo - 1, yCo)
            && _data[xCo - 1, yCo] == 0)
        {
            int instance = 0;
            for (int i = xCo - 1; i >= _currentWindowStartRow; i--)
            {
                if (_data[i, yCo] == 0
                    && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i,yCo)
                    && !IsCubeBug(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
					&& !StageManager.GetInstance().BackgroundBlockTChain(i,yCo)
                    && !HaveCubeWithTarget(i, yCo))
                {
                    instance++;
                }
                else
                {
                    break;
                }
            }
            Debug.Log("NotifyCubeNChained  fall n level  2   N=" + instance + ",[" + xCo + "," + yCo + "]");
            _data[xCo, yCo] = 0;
            FallNLevel(xCo, yCo, instance+1);
        }
        else
        {
            FallOneLevel(xCo, yCo);
        }
    }

    /// <summary>
    /// Same flow as NotifyMushroomDestroyed, for a destroyed wall. FallOneLevel is used when row
    /// xCo-1 is not free or when xCo is the window's first row, since the test needs xCo above
    /// _currentWindowStartRow.
    /// </summary>
    public void NotifyWallDestroyed(int xCo, int yCo, int lastX, int lastY)
    {
        _data[xCo, yCo] = 0;
        if (xCo > _currentWindowStartRow
            && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo)
            && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo-1,yCo)
            && !IsCubeBug(xCo-1,yCo)
            && !StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo)
			&& !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
			&& !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
            && !HaveCubeWithTarget(xCo - 1, yCo)
            && _data[xCo - 1, yCo] == 0)
        {
            int instance = 0;
            for (int i = xCo - 1; i >= _currentWindowStartRow; i--)
            {
                if (_data[i, yCo] == 0
                    && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i,yCo)
                    && !IsCubeBug(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
					&& !StageManager.GetInstance().BackgroundBlockTChain(i,yCo)
                    && !HaveCubeWithTarget(i, yCo))
                {
                    instance++;
                }
                else
                {
                    break;
                }
            }
            _data[xCo, yCo] = 0;
            FallNLevel(xCo, yCo, instance + 1);
        }
        else
        {
            FallOneLevel(xCo, yCo);
        }
    }

    /// <summary>
    /// Counts the cubes in allCubes whose script reports IsFlowerCubeSingle; an empty list gives 0.
    /// </summary>
    public int GetFlowerNum()
    {
        int n = 0;
        GameCube cubeScript;
        foreach (GameObject o in allCubes)
        {
            cubeScript = (GameCube)o.GetComponent(typeof(GameCube));
            if (cubeScript.IsFlowerCubeSingle())
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Reports whether a cube is assigned to (xCo, yCo), ignoring small non-breakable trapped, bug,
    /// pig, flower and chained cubes.
    /// </summary>
    bool HaveCubeWithTargetExChained(int xCo, int yCo)
    {
        // Without the reflection grids, this walks allCubes and compares each script's GetCOX and
        // GetCOY with the cell, so the cost grows with the cube count. Excluded cubes are skipped
        // and the search goes on.
        if (!_userCubesReflection)
        {
            GameCube titleBlockScript;
            foreach (GameObject o in allCubes)
            {
                titleBlockScript = (GameCube)o.GetComponent(typeof(GameCube));
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    continue;
                }
                if (titleBlockScript.IsBugCube())
                {
                    continue;
                }
                if (titleBlockScript.IsPigCube())
                {
                    continue;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    continue;
                }
                if (titleBlockScript.IsChained())
                {
                    continue;
                }
                if (titleBlockScript.GetCOX() == xCo && titleBlockScript.GetCOY() == yCo)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            // With reflection, the answer comes from cubesTypeReflection and cubesScriptReflection
            // at the cell. Out-of-range coordinates and a type of 0 or less give false.
            if (xCo < 0 || xCo >= row)
            {
                return false;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return false;
            }
            if (cubesTypeReflection[xCo,yCo] > 0)
            {

                GameCube titleBlockScript = cubesScriptReflection[xCo, yCo];
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    return false;
                }
                if (titleBlockScript.IsBugCube())
                {
                    return false;
                }
                if (titleBlockScript.IsPigCube())
                {
                    return false;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    return false;
                }
                if (titleBlockScript.IsChained())
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gives the local y of the cube assigned to (xCo, yCo), raised to at least row * tileHeight -
    /// tileHeight / 2, or -1 when no cube is found. Example: row 9 and tileHeight 80 give a floor
    /// of 680, so a cube at y 600 reports 680 and one at y 700 reports 700.
    /// </summary>
    float GetCubePosYWithTarget(int xCo, int yCo)
    {
		GameCube titleBlockScript;
        if (!_userCubesReflection)
        {			
			// The list scan returns the first cube at the position and applies no type exclusions.
			foreach (GameObject o in allCubes)
	        {
	            titleBlockScript = (GameCube)o.GetComponent(typeof(GameCube));
	            if (titleBlockScript.GetCOX() == xCo && titleBlockScript.GetCOY() == yCo)
	            {
                    if (titleBlockScript.transform.localPosition.y < row * tileHeight - tileHeight / 2)
                    {
                        return row * tileHeight - tileHeight / 2;
                    }
                    else
                    {
                        return titleBlockScript.transform.localPosition.y;
                    }
	            }
	        }
	        return -1;
		}else
		{
			if (xCo < 0 || xCo >= row)
            {
                return -1;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return -1;
            }
            // In reflection mode the cell must hold a positive type and a non-null script; the
            // same floor is applied.
            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo,yCo]!=null)
            {
                if (cubesScriptReflection[xCo, yCo].transform.localPosition.y < row * tileHeight - tileHeight / 2)
                {
                    return row * tileHeight - tileHeight / 2;
                }
                else
                {
                    return cubesScriptReflection[xCo, yCo].transform.localPosition.y;
                }
            }
            return -1;
		}
    }

    /// <summary>
    /// Uses the same exclusions as HaveCubeWithTarget. The grid branch also requires a non-null
    /// script and returns false for a cube that is being destroyed.
    /// </summary>
    bool HaveCubeWithTargetExDestroying(int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
            GameCube titleBlockScript;
            foreach (GameObject o in allCubes)
            {
                titleBlockScript = (GameCube)o.GetComponent(typeof(GameCube));
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    continue;
                }
                if (titleBlockScript.IsBugCube())
                {
                    continue;
                }
                if (titleBlockScript.IsPigCube())
                {
                    continue;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    continue;
                }
                if (titleBlockScript.GetCOX() == xCo && titleBlockScript.GetCOY() == yCo)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            if (xCo < 0 || xCo >= row)
            {
                return false;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return false;
            }
            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo, yCo] != null)
            {

                GameCube titleBlockScript = cubesScriptReflection[xCo, yCo];
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    return false;
                }
                if (titleBlockScript.IsBugCube())
                {
                    return false;
                }
                if (titleBlockScript.IsPigCube())
                {
                    return false;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    return false;
                }

                if (titleBlockScript.IsDestroying())
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Same lookup as GetCubePosYWithTarget, but returns the cube's local y without the floor.
    /// Returns -1 when no cube is assigned, or, in reflection mode, when the cell is outside the
    /// grid.
    /// </summary>
    public float GetCubePosYWithTargetEx(int xCo, int yCo)
    {
        GameCube titleBlockScript;
		if (!_userCubesReflection)
        {
	        foreach (GameObject o in allCubes)
	        {
	            titleBlockScript = (GameCube)o.GetComponent(typeof(GameCube));
	            if (titleBlockScript.GetCOX() == xCo && titleBlockScript.GetCOY() == yCo)
	            {
	                return titleBlockScript.transform.localPosition.y;
	            }
	        }
	        return -1;
		}else
		{
			if (xCo < 0 || xCo >= row)
            {
                return -1;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return -1;
            }
            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo,yCo]!=null)
            {
                titleBlockScript = cubesScriptReflection[xCo, yCo];
                return titleBlockScript.transform.localPosition.y;
            }
            return -1;
		}
    }


    /// <summary>
    /// Reports whether a cube other than a small non-breakable trapped, bug, pig or flower cube is
    /// assigned to (xCo, yCo). The fall counting in this file uses it to stop a free run at a cell
    /// already claimed by a cube.
    /// </summary>
    bool HaveCubeWithTarget(int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
            GameCube titleBlockScript;
            foreach (GameObject o in allCubes)
            {
                titleBlockScript = (GameCube)o.GetComponent(typeof(GameCube));
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    continue;
                }
                if (titleBlockScript.IsBugCube())
                {
                    continue;
                }
                if (titleBlockScript.IsPigCube())
                {
                    continue;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    continue;
                }
                if (titleBlockScript.GetCOX() == xCo && titleBlockScript.GetCOY() == yCo)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            if (xCo < 0 || xCo >= row)
            {
                return false;
            }
            if (yCo < 0 || yCo >= colum)
            {
                return false;
            }
            // Only a positive type in cubesTypeReflection counts as occupied.
            if (cubesTypeReflection[xCo,yCo] > 0)
            {
                GameCube titleBlockScript = cubesScriptReflection[xCo, yCo];
                if (titleBlockScript.Trapped && titleBlockScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                {
                    return false;
                }
                if (titleBlockScript.IsBugCube())
                {
                    return false;
                }
                if (titleBlockScript.IsPigCube())
                {
                    return false;
                }
                if (titleBlockScript.IsFlowerCube())
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A destroyed bug frees its cell: _data is cleared, the object is removed from allCubes,
    /// NotifyDestroyCubes is called and a one-row fall is started. A move check is then scheduled
    /// by setting _pendingCheckIfCanSwitch and restarting its frame counter.
    /// </summary>
    public void NotifyBugDestroyed(int xCo,int yCo, GameObject cube, int lastX, int lastY)
    {
        _data[xCo, yCo] = 0;
        allCubes.Remove(cube);
        GameEngine.GetInstance().NotifyDestroyCubes(xCo, yCo, cube);
        FallOneLevel(xCo, yCo);
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }
    /// <summary>
    /// Same steps as the bug handler, plus a refresh of the top banner's target display before the
    /// fall starts.
    /// </summary>
    public void NotifyEnemyDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY)
    {
        _data[xCo, yCo] = 0;
        allCubes.Remove(cube);
        GameEngine.GetInstance().NotifyDestroyCubes(xCo, yCo, cube);
        GameTopBannerView.GetInstance().UpdateTargetObj();
        FallOneLevel(xCo, yCo);
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }

    /// <summary>
    /// Lowers the mud under (lastX, lastY) by one level. A last position outside the grid falls
    /// back to (xCo, yCo).
    /// </summary>
    public void NotifyEggGrowedAt(int xCo, int yCo, GameObject cube, int lastX, int lastY)
    {
        if (lastX < 0 || lastX>row)
        {
            lastX = xCo;
            lastY = yCo;
        }
        if (lastY < 0 || lastY > colum)
        {
            lastX = xCo;
            lastY = yCo;
        }
        // The else-if chain changes at most one mud level per call. Plain mud becomes blank: its
        // sprite is hidden and its object destroyed once the effect has been started at its
        // position. Mud1, Mud2 and Mud3 step down to Mud, Mud1 and Mud2, shown with the
        // FruitBgMud1, FruitBgMud2 and FruitBgMud3 sprites, at alpha 1 and depth
        // GAME_BACKGROUND_SPLASH_GAP.
        if (StageManager.GetInstance().BackgroundMud(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundBlank(lastX, lastY);
            UISprite back = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
            back.spriteName = "FruitBgMud1";
            back.alpha = 0;
            back.MarkAsChanged();

            PlayMudowngradeEffect(back.transform.position);
			
            // The effect reads the sprite's position before this call destroys its object.
            Destroy(back.gameObject);
        }else if (StageManager.GetInstance().BackgroundMud1(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud(lastX, lastY);
            UISprite back = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
            back.spriteName = "FruitBgMud1";
            back.alpha = 1;
            back.MarkAsChanged();
            back.transform.localPosition = new Vector3(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z);
            back.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(back.transform.position);
			
        }else if (StageManager.GetInstance().BackgroundMud2(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud1(lastX, lastY);
            UISprite back = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
            back.spriteName = "FruitBgMud2";
            back.alpha = 1;
            back.MarkAsChanged();
            back.transform.localPosition = new Vector3(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z);
            back.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(back.transform.position);
			
        }else if (StageManager.GetInstance().BackgroundMud3(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud2(lastX, lastY);
            UISprite back = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
            back.spriteName = "FruitBgMud3";
            back.alpha = 1;
            back.MarkAsChanged();
            back.transform.localPosition = new Vector3(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z);
            back.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(back.transform.position);
			
        }     
    }

    /// <summary>
    /// A destroyed trapped cube passes each of the four orthogonal neighbours of (lastX, lastY) to
    /// CheckDestroyTypeWall. At the board edges these coordinates fall outside the grid and are
    /// passed on unchanged.
    /// </summary>
    public void NotifyTrappedCubeDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY)
    {
        CheckDestroyTypeWall(lastX - 1, lastY);
        CheckDestroyTypeWall(lastX + 1, lastY);
        CheckDestroyTypeWall(lastX, lastY - 1);
        CheckDestroyTypeWall(lastX, lastY + 1);
    }
}
