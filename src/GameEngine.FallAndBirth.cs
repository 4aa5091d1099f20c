/*
 * Refills holes in the board after cubes are removed. Cubes above a hole drop by one or N rows, a
 * cube may slide in diagonally, or new random cubes are spawned at the top of a column that
 * nothing blocks. The board is kept in two sets of grids indexed [row, column], where higher row
 * numbers sit higher on screen. _data and _cubeData hold an int code and the GameObject for each
 * cell. cubesTypeReflection and cubesScriptReflection hold the cube type (above zero when
 * occupied) and its GameCube, and the Notify methods keep these current. FallNLevel and
 * FallOneLevel scan the column upward for the first blocker, then slide a diagonal neighbour in or
 * drop the cubes above, then spawn if the column is open; a slide passes the cell it vacated to
 * FallOneLevel, so holes ripple upward.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour {

    /// <summary>
    /// Fills the empty cell (xCo, yCo) after N cells in its column were cleared. Cubes between the
    /// hole and the first blocker drop N rows, or a diagonal neighbour slides in. If the column is
    /// open to the top, N new cubes are spawned. Nothing happens when
    /// HaveCubeWithTargetExDestroying reports the cell taken, or when the row lies below
    /// _currentWindowStartRow.
    /// </summary>
    public void FallNLevel(int xCo, int yCo, int N)
    {
        // bStartFind turns true at the first blocker met while scanning up from the hole. wallx
        // keeps that blocker's row. hasWall records whether any blocker lies at or below the row
        // from GetToppestRow, and a true value later stops spawning.
        bool bStartFind = false;
        bool hasWall = false;
        int wallx = 0;
        GameCube cubeScript;

        if (HaveCubeWithTargetExDestroying(xCo, yCo))
        {
            return;
        }

        if (xCo < _currentWindowStartRow)
            return;

        // speciallog is a local switch fixed at false, so every Debug.Log guarded by it in this
        // method is skipped; set it to true to trace a single call.
        bool speciallog = false;

        if (speciallog)
        {
            Debug.Log("FallNLevel  enter  [" + xCo + "," + yCo + "]");
        }

        // Blockers are walls, fruit trapped in mud, bug cubes and the Chain, DChain and TChain
        // backgrounds. Example: with row = 9, the hole at row 2 and chains at rows 5 and 7, wallx
        // = 5, and hasWall is true when GetToppestRow returns 5 or more.
        int toppestRow = GetToppestRow();
        for (int i = xCo; i < row; i++)
        {
            if (bStartFind)
            {
                // Once the first blocker is found, further blockers only matter for hasWall; wallx
                // stays at the lowest one.
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || IsCubeBug(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTChain(i, yCo))
                {
                    if (i <= toppestRow)
                        hasWall = true;
                }
            }
            else
            {
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || IsCubeBug(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTChain(i, yCo))
                {
                    bStartFind = true;
                    // wallx is assigned only here and is read only while bStartFind is true, so
                    // its initial 0 never reaches the drop test.
                    wallx = i;
                    if (i <= toppestRow)
                        hasWall = true;

                    if (speciallog)
                    {
                        Debug.Log("FallNLevel   find wall  [i=" + i + ",y=" + yCo + "]");
                    }
                }
            }
        }


        // (sx, sy) is the cell a sliding cube moves into and (lx, ly) the cell it leaves. They are
        // applied after all branches below, and only if bHasSlide was set.
        int  sx = 0, sy = 0;
        int  lx = 0, ly = 0;
        bool bHasSlide = false;
        GameCube slideCubeScript = null;

        if (speciallog)
        {
            string logstring;
            bool noCubesAbove;
            
            logstring = "FallNLevel   DoNotHaveCubesAbove(xCo,yCo)=";

            noCubesAbove = DoNotHaveCubesAbove(xCo, yCo);
            logstring = logstring + noCubesAbove.ToString();
            Debug.Log(logstring);
        }

        // A diamond cube diagonally above takes priority, meaning one whose type equals
        // VIEW_WINDOW_MOVE_INIT_SPEED per IsDiamondCube. Column + 1 is tried before column - 1,
        // with no coin flip and no prop-state check.
        if (IsDiamondCube(xCo + 1, yCo + 1))
        {
            // The cube is read from the reflection grid, which IsDiamondCube has just confirmed is
            // current for this cell.
            slideCubeScript = cubesScriptReflection[xCo + 1, yCo + 1];
            bHasSlide = true;
            lx = xCo + 1;
            ly = yCo + 1;
            sx = xCo;
            sy = yCo;
        }
        else if (IsDiamondCube(xCo + 1, yCo - 1))
        {
            slideCubeScript = cubesScriptReflection[xCo + 1, yCo - 1];
            bHasSlide = true;
            lx = xCo + 1;
            ly = yCo - 1;
            sx = xCo;
            sy = yCo;
        }
        else if (!InState(GAME_STATE.GAME_ST_USING_PROP) && DoNotHaveCubesAbove(xCo, yCo))
        {
            int x = xCo;
            int y = yCo;
            bool b;
            
            // The int overload of Random.Range excludes its upper bound, so this yields 1 or 2
            // with equal odds. b decides whether column - 1 or column + 1 is tried first; the
            // other side is the fallback.
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                b = true;
            }
            else
            {
                b = false;
            }
            if (b)
            {
                // CubeValid turns away cells out of range, empty, moving or destroying cubes,
                // small non-breakable trapped cubes, and bug, pig, flower or chained cubes.
                if (CubeValid(x + 1, y - 1))
                {
                    // lx and ly are taken from the cube's own reported coordinates rather than
                    // from x + 1 and y - 1.
                    slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;

                    if (speciallog)
                    {
                        Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else if (CubeValid(x + 1, y + 1))
                {
                    slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;

                    if (speciallog)
                    {
                        Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
            }
            else
            {
                if (CubeValid(x + 1, y + 1))
                {
                    slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;

                    if (speciallog)
                    {
                        Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else if (CubeValid(x + 1, y - 1))
                {
                    slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;


                    if (speciallog)
                    {
                        Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
            }
        }
        else
        {
            // Every cube in allCubes is checked, and only those in this column above the hole are
            // handled. The visiting order is list order, not row order.
            foreach (GameObject cubeobj in allCubes)
            {
                cubeScript = cubeobj.GetComponent(typeof(GameCube)) as GameCube;

                if (cubeScript.GetCOY() == yCo 
                    && cubeScript.GetCOX() > xCo)                    
                {
                    // Pinned cubes are skipped: small non-breakable traps, bug, pig, flower and
                    // chained cubes. Skipping one does not stop the cubes above it from being
                    // handled.
                    if (cubeScript.Trapped && cubeScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                    {
                        continue;
                    }
                    if (cubeScript.IsBugCube()
                        || cubeScript.IsPigCube()
                        || cubeScript.IsFlowerCube()
                        || cubeScript.IsChained())
                    {
                        continue;
                    }

                    // With a blocker present, only cubes at or below wallx drop, and not those
                    // standing on any chain background; cubes above the lowest blocker stay put.
                    if (bStartFind)
                    {
                        if (cubeScript.GetCOX() <= wallx)
                        {
                            if (!StageManager.GetInstance().BackgroundBlockChain(cubeScript.GetCOX(), cubeScript.GetCOY())
                                && !StageManager.GetInstance().BackgroundBlockDChain(cubeScript.GetCOX(), cubeScript.GetCOY())
                                && !StageManager.GetInstance().BackgroundBlockTChain(cubeScript.GetCOX(), cubeScript.GetCOY()))
                            {
                            int x = cubeScript.GetCOX();
                            int y = cubeScript.GetCOY();

                            // The old cell is cleared in _data and _cubeData before the cube is
                            // told to drop; the reflection grids are not touched here.
                            _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 0;
                            _cubeData[cubeScript.GetCOX(), cubeScript.GetCOY()] = null;

                            // The cube receives its N-row drop through GameCube.FallNLevel, and
                            // StartMove(1f) then starts its movement.
                            cubeScript.FallNLevel(N);
                            cubeScript.StartMove(1f);

                            bool b;

                            // The dropped cube's old cell becomes a new hole. If the cell above it
                            // holds a wall, mud-trapped fruit or bug, or DoNotHaveCubesAbove
                            // holds, a diagonal neighbour is picked by the same coin-flip rule.
                            // When several cubes qualify, the one visited last in allCubes sets
                            // the slide values.
                            if (StageManager.GetInstance().BackgroundBlockWall(x + 1, y)
                                || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(x + 1, y)
                                || IsCubeBug(x + 1, y)
                                || DoNotHaveCubesAbove(x, y))
                            {
                                if (UnityEngine.Random.Range(1, 3) == 1)
                                {
                                    b = true;
                                }
                                else
                                {
                                    b = false;
                                }
                                if (b)
                                {
                                    if (CubeValid(x + 1, y - 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                    else if (CubeValid(x + 1, y + 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                }
                                else
                                {
                                    if (CubeValid(x + 1, y + 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                    else if (CubeValid(x + 1, y - 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                    else
                    {
                        // With no blocker anywhere in the column, every eligible cube above the
                        // hole drops N rows and no slide is tried.
                        _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 0;
                        _cubeData[cubeScript.GetCOX(), cubeScript.GetCOY()] = null;

                        cubeScript.FallNLevel(N);
                        cubeScript.StartMove(1f);
                    }
                }
            }
        }

        // At most one slide is applied, after all drops: the cube gets (sx, sy) as its new
        // coordinate and is set moving.
        if (bHasSlide)
        {
            slideCubeScript.SetGameCoordinate(sx, sy);
            slideCubeScript.StartMove(1f);

            // The source cell is cleared only if it still holds this same GameObject, so a cube
            // placed there by another step is not erased.
            if (_cubeData[lx, ly] != null && _cubeData[lx, ly].Equals(slideCubeScript.gameObject))
            {
                 _cubeData[lx, ly] = null;
                 _data[lx, ly] = 0;
            }

            // The vacated source cell is refilled by a one-row fall. Slide sources are taken from
            // one row above the hole they fill, so each recursive call works higher up the board.
            // The chain stops at an occupied cell or when no further slide or drop applies.
            FallOneLevel(lx, ly);
        }
        else if (!hasWall)
        {
            // New cubes are spawned only when nothing slid and no blocker caps the column at or
            // below the GetToppestRow limit. count is the number of blockers stacked down from the
            // top row without a gap. Example: row = 9 with walls at rows 8 and 7 and a free cell
            // at 6 gives count = 2.
            int count=0;
            for (int i = row - 1; i >= 0; i--)
            {
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || IsCubeBug(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTChain(i, yCo))
                {
                    // The loop stops at the first non-blocking cell, so blockers lower in the
                    // column do not add to count.
                    count++;
                }
                else
                {
                    break;
                }
            }



            // Spawns fill the N cells just under that cap, lowest first: target = row - 1 - count
            // - (N - i - 1). With row = 9, count = 0 and N = 3, i = 0, 1, 2 give rows 6, 7 and 8.
            // CanTouchToppestRow(yCo) is checked again for every spawn.
            for (int i = 0; i < N; i++)
            {

                if (GetInstance().CanTouchToppestRow(yCo))
                {
                    // A target that already holds a cube is left alone, and the loop moves on to
                    // the next, higher target.
                    if (!HaveCubeWithTarget(row - 1 - count - (N - i - 1), yCo))
                    {
                        //生成一个随机Cube
                        int cubeType = GenerateRandomType(row - 1 - count - (N - i - 1), yCo);

                        //调用预制体生成
                        GameObject cubeInstance = (GameObject)GameObject.Instantiate((UnityEngine.Object)cubePrefab);
                        cubeInstance.transform.parent = _gamePanel.transform;
                        cubeInstance.transform.localScale = new Vector3(1, 1f, 1f);

                        // disp is the Y position looked up for the cell just below the target.
                        // When positive, the cube starts one tile plus 100 units above it;
                        // otherwise it starts above the board at row * tileHeight + tileHeight / 2
                        // + 100, e.g. 860 for row = 9 and tileHeight = 80. X is the centre of
                        // column yCo.
                        float disp = GetCubePosYWithTarget(row - 1 - count - (N - i - 1) - 1, yCo);
                        if (disp > 0f)
                        {
                            cubeInstance.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth / 2, disp + tileHeight + 100f, 0);
                        }
                        else
                        {
                            cubeInstance.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth / 2, row * tileHeight + tileHeight / 2 + 100f, 0);
                        }

                        GameCube newCubeScript = cubeInstance.GetComponent(typeof(GameCube)) as GameCube;
                        // The grid target is set before StartMove, so the cube moves from its
                        // spawn position down to that cell; its type is applied afterwards.
                        newCubeScript.SetGameCoordinate(row - 1 - count - (N - i - 1), yCo);
                        newCubeScript.StartMove(1f);

                        newCubeScript.SetCubeType(cubeType, false);

                        //Cube具备下落的能力
                        AddFalling(cubeInstance);
                        // Adding the cube to allCubes makes later FallNLevel scans see it.
                        // NotifyCubeBirth writes it into the reflection grids, where IsDiamondCube
                        // and FallOneLevel look for cubes.
                        allCubes.Add(cubeInstance);

                        NotifyCubeBirth(cubeInstance, cubeType, row - 1 - count - (N - i - 1), yCo);
                    }
                }
            }
        }
        
	}

    /// <summary>
    /// Clears a cell in the reflection grids when a cube is destroyed, but only if the cell is
    /// marked occupied and still refers to that same cube. A late notice from a cube that has
    /// already moved on leaves the cell's current occupant in place.
    /// </summary>
    public void NotifyDestroyCubes(int xCo, int yCo, GameObject cube)
    {
        bool speciallog = false;
        // The yCo == 0 test assigns false again, so logging stays off in every case.
        if (yCo == 0)
            speciallog = false;
        if (cubesTypeReflection[xCo, yCo] > 0 && cube.Equals(cubesScriptReflection[xCo, yCo].gameObject))
        {
            
            if (speciallog)
            {
                UnityEngine.Debug.Log("NotifyDestroyCubes  [" + xCo + "," + yCo + "] set to null");
            }
            
            // Type and script are reset together, so the type-greater-than-zero test used
            // elsewhere stays in step with the script slot.
            cubesTypeReflection[xCo, yCo] = 0;
            cubesScriptReflection[xCo, yCo] = null;
        }
    }
    /// <summary>
    /// Records a newly spawned cube's type and GameCube component in the reflection grids,
    /// overwriting whatever the cell held.
    /// </summary>
    public void NotifyCubeBirth(GameObject cube,int cubeType, int xCo, int yCo)
    {
        bool speciallog = false;
        if (yCo == 0)
            speciallog = false;
        if (speciallog)
        {
            UnityEngine.Debug.Log("NotifyCubeBirth  [" + xCo + "," + yCo + "] set to cube  row=" + row);
        }
        
        cubesTypeReflection[xCo, yCo] = cubeType;
        cubesScriptReflection[xCo, yCo] = cube.GetComponent(typeof(GameCube)) as GameCube;
    }

    /// <summary>
    /// Moves a cube's entry in the reflection grids from (lastX, lastY) to (xCo, yCo). A negative
    /// lastX or lastY skips the clearing step. The old cell is cleared only if it is occupied and
    /// still refers to this cube, while the new cell is always written.
    /// </summary>
    public void NotifyMoveCubes(int lastX, int lastY, GameObject cube, int cubeType, int xCo, int yCo)
    {
        bool speciallog = false;
        if (yCo == 0)
            speciallog = false;
        if (lastX>=0 && lastY>=0)
        {
            if (cubesTypeReflection[lastX, lastY] > 0 && cube.Equals(cubesScriptReflection[lastX, lastY].gameObject))
            {
                if (speciallog)
                {
                    UnityEngine.Debug.Log("NotifyMoveCubes  [" + lastX + "," + lastY + "] set to null");
                }
                cubesTypeReflection[lastX, lastY] = 0;
                cubesScriptReflection[lastX, lastY] = null;
            }
        }

        if (speciallog)
        {
            UnityEngine.Debug.Log("NotifyMoveCubes  [" + xCo + "," + yCo + "] set to cube");
        }
        
        cubesTypeReflection[xCo, yCo] = cubeType;
        cubesScriptReflection[xCo, yCo] = cube.GetComponent(typeof(GameCube)) as GameCube;
    }

    /// <summary>
    /// Returns the GameCube on the GameObject stored in _cubeData for a cell, or null when the cell
    /// is outside row by colum or is empty.
    /// </summary>
    private GameCube GetCubeScriptWithTarget(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return null;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return null;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return null;
        }

        return _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
    }

    /// <summary>
    /// Decides whether the cube in a cell may be pulled into a diagonal slide. It reads _cubeData
    /// rather than the reflection grids, and returns false for any cell or cube that must not move
    /// sideways.
    /// </summary>
    private bool CubeValid(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }

        GameCube cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        // Cubes already in motion or being destroyed are rejected, so a slide only takes a settled
        // cube.
        if (cubeScript.IsMoving() || cubeScript.IsDestroying())
        {
            return false;
        }

        if (cubeScript.Trapped && cubeScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
        {
            return false;
        }
        if (cubeScript.IsBugCube())
        {
            return false;
        }
        if (cubeScript.IsPigCube())
        {
            return false;
        }
        if (cubeScript.IsFlowerCube())
        {
            return false;
        }
        if (cubeScript.IsChained())
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Returns true only for a settled cube whose type equals VIEW_WINDOW_MOVE_INIT_SPEED. Rows
    /// below _currentWindowStartRow count as out of range.
    /// </summary>
    private bool IsDiamondCube(int xCo, int yCo)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (cubesTypeReflection[xCo, yCo] <= 0)
        {
            return false;
        }

        GameCube cubeScript = cubesScriptReflection[xCo, yCo];
        // The reflection slot can still refer to a cube that now reports a different coordinate;
        // such a stale entry is rejected.
        if (cubeScript.GetCOX() != xCo || cubeScript.GetCOY() != yCo)
        {
            return false;
        }
        if (cubeScript.IsMoving())
        {
            return false;
        }

        if (cubeScript.GetCubeType() == VIEW_WINDOW_MOVE_INIT_SPEED)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// One-row form of FallNLevel, used for single holes and for the recursive refill after a
    /// slide. It does not treat the TChain background as a blocker and reads the column through the
    /// reflection grids instead of allCubes. It also returns as soon as a slide is applied, and
    /// counts the spawn cap with CubeChain and CubeDChain on cubes rather than chain backgrounds.
    /// </summary>
    public void FallOneLevel(int xCo, int yCo)
    {
        bool bStartFind = false;
        bool hasWall = false;
        int wallx = 0;
        GameCube cubeScript;

        bool speciallog = false;
        if (speciallog)
        {
            UnityEngine.Debug.Log("FallOneLevel  enter  [" + xCo + "," + yCo + "]");
        }

        if (HaveCubeWithTargetExDestroying(xCo, yCo))
        {
            return;
        }

        if (xCo < _currentWindowStartRow)
            return;


        // Same blocker scan as FallNLevel without the TChain check: wallx is the lowest blocker,
        // and hasWall is set by any blocker at or below the GetToppestRow row.
        int toppestRow = GetToppestRow();
        for (int i = xCo; i < row; i++)
        {
            if (bStartFind)
            {
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || IsCubeBug(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
)
                {
                    if (i <= toppestRow)
                        hasWall = true;
                }
            }
            else
            {
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || IsCubeBug(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
)
                {
                    bStartFind = true;
                    wallx = i;
                    if (i <= toppestRow)
                        hasWall = true;

                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("FallOneLevel   find wall  [i=" + i +",y=" + yCo + "]");
                    }
                }
            }
        }

        if (speciallog)
        {
            UnityEngine.Debug.Log("FallOneLevel   DoNotHaveCubesAbove(xCo,yCo)=" + DoNotHaveCubesAbove(xCo, yCo));
        }


        int sx = 0, sy = 0;
        int lx = 0, ly = 0;
        bool bHasSlide = false;
        GameCube slideCubeScript = null;
        // Slide choice matches FallNLevel. A diamond cube diagonally above wins; otherwise,
        // outside prop use and with nothing above the hole, a coin flip orders the two diagonal
        // CubeValid candidates.
        if (IsDiamondCube(xCo + 1, yCo + 1))
        {
            slideCubeScript = cubesScriptReflection[xCo + 1, yCo + 1];
            bHasSlide = true;
            lx = xCo + 1;
            ly = yCo + 1;
            sx = xCo;
            sy = yCo;
        }
        else if (IsDiamondCube(xCo + 1, yCo - 1))
        {
            slideCubeScript = cubesScriptReflection[xCo + 1, yCo - 1];
            bHasSlide = true;
            lx = xCo + 1;
            ly = yCo - 1;
            sx = xCo;
            sy = yCo;
        }
        else if (!InState(GAME_STATE.GAME_ST_USING_PROP) && DoNotHaveCubesAbove(xCo, yCo))
        {
            if (speciallog)
            {
                UnityEngine.Debug.Log("FallOneLevel   Check slide");
            }

            int x = xCo;
            int y = yCo;
            bool b;
            
            // Range(1, 3) returns 1 or 2, so each diagonal is tried first half of the time.
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                b = true;
            }
            else
            {
                b = false;
            }
            if (b)
            {
                if (CubeValid(x + 1, y - 1))
                {
                    slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;

                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else if (CubeValid(x + 1, y + 1))
                {
                    slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;
                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else
                {
                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("FallOneLevel   NO valid cube");
                    }
                }
            }
            else
            {
                if (CubeValid(x + 1, y + 1))
                {
                    slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;

                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else if (CubeValid(x + 1, y - 1))
                {
                    slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                    bHasSlide = true;
                    lx = slideCubeScript.GetCOX();
                    ly = slideCubeScript.GetCOY();
                    sx = x;
                    sy = y;
                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                    }
                }
                else
                {
                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("FallOneLevel   NO valid cube 1");
                    }
                }
            }
             
        }
        else
        {
            // Walks the column upward from the row above the hole, in row order, through the
            // reflection grids; cells with type zero or less are empty.
            for (int i = xCo + 1; i < row; i++)
            {
                int cubetype;

                cubetype = cubesTypeReflection[i, yCo];
                if (cubetype <= 0)
                    continue;

                cubeScript = cubesScriptReflection[i, yCo];
                

                // Entries whose cube now reports a different cell are skipped, so only cubes that
                // still sit in this column above the hole are dropped.
                if (cubeScript.GetCOY() == yCo && cubeScript.GetCOX() >xCo && cubeScript.GetCOX()<row)
                {
                    if (cubeScript.Trapped && cubeScript.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
                    {
                        continue;
                    }
                    if (cubeScript.IsBugCube()
                        || cubeScript.IsPigCube()
                        || cubeScript.IsFlowerCube()
                        || cubeScript.IsChained())
                    {
                        continue;
                    }

                    if (bStartFind)
                    {
                        // Below a blocker, only cubes at or below wallx drop, and not those on a
                        // Chain or DChain background; the TChain background is not checked here.
                        if (cubeScript.GetCOX() <= wallx && !StageManager.GetInstance().BackgroundBlockChain(cubeScript.GetCOX(), cubeScript.GetCOY()) && !StageManager.GetInstance().BackgroundBlockDChain(cubeScript.GetCOX(), cubeScript.GetCOY()))
                        {
                            int x = cubeScript.GetCOX();
                            int y = cubeScript.GetCOY();

                            // As in FallNLevel, only _data and _cubeData are cleared before the
                            // cube moves one row down through GameCube.FallOneLevel.
                            _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 0;
                            _cubeData[cubeScript.GetCOX(), cubeScript.GetCOY()] = null;
                            
                            cubeScript.FallOneLevel();
                            cubeScript.StartMove(1f);

                            bool b;



                            // If the cell above the fallen cube is blocked, or DoNotHaveCubesAbove
                            // holds, its vacated cell is offered to a diagonal neighbour. Because
                            // the walk goes upward, a higher cube's choice overrides a lower
                            // one's.
                            if (StageManager.GetInstance().BackgroundBlockWall(x + 1, y)
                                || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(x + 1, y)
                                || IsCubeBug(x + 1, y)
                                || DoNotHaveCubesAbove(x, y))
                            {

                                if (UnityEngine.Random.Range(1, 3) == 1)
                                {
                                    b = true;
                                }
                                else
                                {
                                    b = false;
                                }
                                if (b)
                                {
                                    if (CubeValid(x + 1, y - 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                    else if (CubeValid(x + 1, y + 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                }
                                else
                                {

                                    if (CubeValid(x + 1, y + 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y + 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y + 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                    else if (CubeValid(x + 1, y - 1))
                                    {
                                        slideCubeScript = _cubeData[x + 1, y - 1].GetComponent(typeof(GameCube)) as GameCube;
                                        bHasSlide = true;
                                        lx = slideCubeScript.GetCOX();
                                        ly = slideCubeScript.GetCOY();
                                        sx = x;
                                        sy = y;

                                        if (speciallog)
                                        {
                                            UnityEngine.Debug.Log("Slide from [" + (x + 1) + "," + (y - 1) + "] to [" + (x) + "," + (y) + "]");
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {

                        // With no blocker in the column, every eligible cube above the hole drops
                        // one row.
                        _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 0;
                        _cubeData[cubeScript.GetCOX(), cubeScript.GetCOY()] = null;
                        cubeScript.FallOneLevel();
                        cubeScript.StartMove(1f);
                    }
                }
            }
        }

        // The slide is applied as in FallNLevel. The return skips spawning because the hole is now
        // being filled.
        if (bHasSlide)
        {
            slideCubeScript.SetGameCoordinate(sx, sy);
            slideCubeScript.StartMove(1f);

            if (_cubeData[lx, ly] != null && _cubeData[lx, ly].Equals(slideCubeScript.gameObject))
            {
                _cubeData[lx, ly] = null;
                _data[lx, ly] = 0;
            }

            FallOneLevel(lx, ly);
            return;
        }

        if (speciallog)
        {
            UnityEngine.Debug.Log("FallOneLevel   noBirth=" +  hasWall);
        }

		// Same cap count as in FallNLevel, except chains are read as cube states through CubeChain
		// and CubeDChain, and the TChain background is not counted.
		if (!hasWall)
		{
			//若没有墙 生成一个随机Cube

            int count=0;
            for (int i = row - 1; i >= 0; i--)
            {
                if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    || CubeChain(i, yCo)
                    || CubeDChain(i, yCo)
                    || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, yCo)
                    || IsCubeBug(i, yCo))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
             

            if (speciallog)
            {
                UnityEngine.Debug.Log("FallOneLevel   count=" + count);
            }

            if (speciallog)
            {
                UnityEngine.Debug.Log("FallOneLevel   HaveCubeWithTarget=" + HaveCubeWithTarget(row - 1 - count, yCo));
            }

            GameCube newCubeScript;
            // A single cube is spawned at row - 1 - count, the highest cell under the cap, e.g.
            // row 8 when row = 9 and count = 0. It is created, placed and registered exactly as in
            // FallNLevel.
            if (GetInstance().CanTouchToppestRow(yCo))
            { 
                if (!HaveCubeWithTarget(row - 1 - count, yCo))
                {
                    int cubeType = GenerateRandomType(row - 1 - count, yCo);
                
                    //调用预制体生成
                    GameObject cubeInstance = (GameObject)GameObject.Instantiate((UnityEngine.Object)cubePrefab);
                    cubeInstance.transform.parent = _gamePanel.transform;
                    cubeInstance.transform.localScale = new Vector3(1, 1f, 1f);
                    // The start position is one tile plus 100 units above the Y returned for the
                    // cell below the target, or above the board when that value is not positive.
                    float disp = GetCubePosYWithTarget(row - 1 - count - 1, yCo);
                    if (disp > 0f)
                    {
                        cubeInstance.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth / 2, disp + tileHeight + 100f, 0);
                    }
                    else
                    {
                        cubeInstance.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth / 2, row * tileHeight + tileHeight / 2 + 100f, 0);
                    }

                    newCubeScript = cubeInstance.GetComponent(typeof(GameCube)) as GameCube;
                    newCubeScript.SetGameCoordinate(row - 1 - count, yCo);
                    newCubeScript.StartMove(1f);

                    newCubeScript.SetCubeType(cubeType, false);

                    //Cube具备下落的能力
                    AddFalling(cubeInstance);
                    allCubes.Add(cubeInstance);

                    NotifyCubeBirth(cubeInstance, cubeType, row - 1 - count, yCo);
                    if (speciallog)
                    {
                        UnityEngine.Debug.Log("FallOneLevel  birth a cubebbbbbbb  [x=" + (row - 1 - count) + ",y=" + yCo + "]    " );
                    }
                }
            }
		}

	}

   
    
    /// <summary>
    /// Returns true when the cell is in range and _cubeData holds a cube that is not moving; empty
    /// or out-of-range cells give false.
    /// </summary>
    public bool ISStatic(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (_cubeData[xCo, yCo] != null)
        {
            GameCube cubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                if (!cubeScript.IsMoving())
                {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when the reflection grids show a cube in the cell and that cube reports
    /// IsDestroying. Out-of-range cells or cells empty in the reflection grids give false without
    /// reading _data.
    /// </summary>
    public bool ISDestroying(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (cubesTypeReflection[xCo, yCo] <= 0)
        {
            return false;
        }
        if (cubesScriptReflection[xCo, yCo] == null)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo].IsDestroying())
        {
            return true;
        }

        // A _data value of -1 counts as destroying even when the cube itself does not report
        // IsDestroying.
        return _data[xCo, yCo] == -1;
    }


}
