/*
 * Handles booster activations, power-gem effects, the row and column shadow overlay, trapped-fruit
 * credits and the end of a drag, all working on the shared _cubeData grid and the allCubes list.
 * While the player drags, ShowShadowAt clears every shadow and then marks rows and columns
 * according to shadowPowerSelectedNum. The marking spreads through unselected power cubes, with
 * shadowRowFlag and shadowColumFlag stopping repeat visits, and then SetCubeCredits gives the
 * trapped fruits their credit. When the drag ends, NotifyDragStopped counts the selected cubes. A
 * chain of three or more spends a move and calls PowerShadowAt, which fires a row or column power
 * on every flagged line and then clears the overlay; a shorter chain is deselected and discarded.
 */
using UnityEngine;
using System;
public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Dispatches on boostIndex: 1 and any unlisted value do nothing. 2 spawns one effect at a
    /// board position, and 3, 4 and 5 spawn one flying effect for each cube that passes that case's
    /// filter. Cases 2 to 5 then reset the bottom banner's booster buttons and mark that booster as
    /// used. The effects run their own behaviour after being handed their target, so this method
    /// only creates and aims them.
    /// </summary>
    public void InvokeMagicBoosterAt(int boostIndex,int xCo,int yCo,int targetType=0)
    {
        switch (boostIndex)
        {
            case 1:
                break;
            case 2:
                // The local position is assigned twice; the later GetCubePosition(xCo, 0) value is
                // the one the object keeps, so the effect sits at row xCo, column 0.
                GameObject go = GameObject.Instantiate(booster2Prefab) as GameObject;
                go.transform.parent = _gamePanel.transform;
                go.name = "MagicPower";
                go.transform.localPosition = new Vector3(200, -45, 0);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = GetCubePosition(xCo, 0);
                // FlyingPropsNum goes up by one for each effect spawned here, in cases 2, 3 and 4.
                FlyingPropsNum ++;

                // Resetting all booster buttons before UseBoost means only the booster just used
                // stays marked in the banner.
                GameBottomBannerView.GetInstance().ResetAllBoosters();
                GameBottomBannerView.GetInstance().UseBoost(2);

                ResetBackgroundBlockFlags();
                GetInstance().HideGameBackgroundParticle();
                break;
            case 3:
                // Scans the whole grid row by row; empty cells are skipped before any component
                // lookup.
                for (int i = 0; i < row; i++)
                {
                    for (int j = 0; j < colum; j++ )
                    {
                        if (_cubeData[i, j] == null)
                        {
                            continue;
                        }
                        else
                        {
                            GameCube tScript = _cubeData[i, j].GetComponent<GameCube>() as GameCube;
                            // Only cubes of exactly targetType that are not super bombs get an
                            // effect. With the default targetType of 0, only cubes whose type is 0
                            // match.
                            if (tScript.GetCubeType() != targetType || tScript.IsPowerSuperBomb())
                            {
                                continue;
                            }

                            // Each effect starts at the fixed local point (430, -45, 0) and
                            // receives the target's transform and GameCube script, which it needs
                            // to fly to that cube.
                            GameObject go1 = GameObject.Instantiate(props3PowerPrefab) as GameObject;
                            go1.transform.parent = _gamePanel.transform;
                            go1.name = "MagicPower";
                            go1.transform.localPosition = new Vector3(430, -45, 0);
                            go1.transform.localScale = new Vector3(1, 1, 1);
                            Props3PowerScript script1 = go1.GetComponent<Props3PowerScript>() as Props3PowerScript;
                            script1.targetTransform = tScript.transform;
                            script1.cubeScript = tScript;
                            FlyingPropsNum ++;
                        }
                    }
                }

                GameBottomBannerView.GetInstance().ResetAllBoosters();
                GameBottomBannerView.GetInstance().UseBoost(3);
                ResetBackgroundBlockFlags();
                    GetInstance().HideGameBackgroundParticle();
                break;
            case 4:
                for (int i = 0; i < row; i++)
                {
                    for (int j = 0; j < colum; j++)
                    {
                        if (_cubeData[i, j] == null)
                        {
                            continue;
                        }
                        GameCube tScript = _cubeData[i, j].GetComponent<GameCube>() as GameCube;
                        // Cubes count only when the stage's gather set contains their type and
                        // that type is below 7. For example, a gathered type 3 gets an effect,
                        // while type 7 or higher is skipped even when it is gathered.
                        if (!StageManager.GetInstance().CubeTypeInGather(tScript.GetCubeType()))
                        {
                            continue;
                        }
                        if (tScript.GetCubeType() >= 7)
                        {
                            continue;
                        }
                        GameObject go1 = GameObject.Instantiate(props3PowerPrefab) as GameObject;
                        go1.transform.parent = _gamePanel.transform;
                        go1.name = "MagicPower";
                        go1.transform.localPosition = new Vector3(430, -45, 0);
                        go1.transform.localScale = new Vector3(1, 1, 1);
                        Props3PowerScript script1 = go1.GetComponent<Props3PowerScript>() as Props3PowerScript;
                        script1.targetTransform = tScript.transform;
                        // PowerFlag is set to -2 here. Case 3 leaves it at whatever the prefab
                        // holds, so this value is what separates the two boosters' effects.
                        script1.PowerFlag = -2;
                        script1.cubeScript = tScript;
                        FlyingPropsNum ++;
                    }
                }

                GameBottomBannerView.GetInstance().ResetAllBoosters();
                GameBottomBannerView.GetInstance().UseBoost(4);
                
                ResetBackgroundBlockFlags();
                    GetInstance().HideGameBackgroundParticle();
                break;
            // Uses the same gather and below-7 filter as case 4 but spawns magicPowerPiecePrefab
            // from (545, -45, 0). Unlike cases 2 to 4, it does not raise FlyingPropsNum or hide
            // the background particle.
            case 5:
                for (int i = 0; i < row; i++)
                {
                    for (int j = 0; j < colum; j++)
                    {
                        if (_cubeData[i, j] == null)
                        {
                            continue;
                        }
                        GameCube tScript = _cubeData[i, j].GetComponent<GameCube>() as GameCube;
                        if (!StageManager.GetInstance().CubeTypeInGather(tScript.GetCubeType()))
                        {
                            continue;
                        }
                        if (tScript.GetCubeType() >= 7)
                        {
                            continue;
                        }
                        GameObject go1 = GameObject.Instantiate(magicPowerPiecePrefab) as GameObject;
                        go1.transform.parent = _gamePanel.transform;
                        go1.name = "MagicPower";
                        go1.transform.localPosition = new Vector3(545, -45, 0);
                        go1.transform.localScale = new Vector3(1, 1, 1);
                        // dist points from the target cube to the spawn point, and the piece is
                        // rotated to dist's angle. Atan only covers -90 to 90 degrees, so the -180
                        // branch handles a negative x. Example: dist (100, 100) gives 45 degrees.
                        // Dist (-100, 100) gives Atan of -1, which is -45 degrees; minus 180 that
                        // is -225, the same direction as 135. When dist.x is 0, the float division
                        // gives an infinity and Atan returns plus or minus 90 degrees.
                        Vector3 dist = go1.transform.localPosition - GetCubePosition(i,j);
                        if (dist.x >= 0)
                        {
                            go1.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(dist.y / dist.x) * 180 / 3.1415927f);
                        }
                        else
                        {
                            go1.transform.Rotate(new Vector3(0, 0, 1), Mathf.Atan(dist.y / dist.x) * 180 / 3.1415927f-180);
                        }

                        // The piece receives the target's board position, PowerFlag 5 and the cube
                        // object itself, and it uses them for its own flight.
                        SuperPowerScript script1 = go1.GetComponent<SuperPowerScript>() as SuperPowerScript;
                        script1.TargetPos = GetCubePosition(i, j);
                        script1.PowerFlag = 5;
                        script1.CubeObj = _cubeData[i, j];
                    }
                }

                GameBottomBannerView.GetInstance().ResetAllBoosters();
                GameBottomBannerView.GetInstance().UseBoost(5);

                ResetBackgroundBlockFlags();
                
                break;
        }
    }

    /// <summary>
    /// Applies a power gem's effect by type. 1 is a 3x3 blast, 2 clears a row, 3 clears a column, 5
    /// sends pieces to all cubes of one type in the visible window, and 6 sends pieces to nearly
    /// every cube. Type 4 and unlisted types do nothing. Most cases set tScript.FruitScore before
    /// triggering, so tScript must be non-null for them.
    /// </summary>
    public void InvokePowerGemEx(int xCo, int yCo, int type, GameCube tScript, int cubeType = -1)
    {

        switch (type)
        {
            case 1:
                MusicManager.GetInstance().PlaySE(5, 100, 2);
                tScript.FruitScore = 800;
                // Passes the nine cells of the 3x3 block centred on (xCo, yCo), centre included,
                // to DestroyCubeByPower, even when the centre is on the board edge.
                for (int i = xCo - 1; i <= xCo + 1; i++)
                    for (int j = yCo - 1; j <= yCo + 1; j++)
                    {
                        DestroyCubeByPower(i, j);
                    }
                MessageWindow.GetInstance().CloseTrainingBanner();

                break;

            case 6:
                MusicManager.GetInstance().PlaySE(6, 100, 2);
                // Every cube except super bombs and types 53 to 56 gets a piece flying from the
                // gem. Cubes whose GetComponent returns null are skipped.
                foreach (GameObject go in allCubes)
                {
                    GameCube script = go.GetComponent(typeof(GameCube)) as GameCube;
                    if (script != null)
                    {
                        int xTarget = script.GetCOX();
                        int yTarget = script.GetCOY();
                        if ((!script.IsPowerSuperBomb()) && 
                            (script.GetCubeType() != 53) &&
                            (script.GetCubeType() != 54) &&
                            (script.GetCubeType() != 55) &&
                            (script.GetCubeType() != 56))
                        {
                            SuperPowerPieceFlyFromTo1(xCo, yCo, xTarget, yTarget, script);
                        }
                    }
                }
                // A stored super-bomb target cube gets its own piece through the cube-based
                // overload, in addition to the grid targets.
                if (_superBombTargetCube != null)
                {
                    SuperPowerPieceFlyFromToCube1(xCo, yCo, _superBombTargetCube);
                }
                // Arms _superPowerFlag with its frame counter at 0. _superBombTargetPowerType is
                // then reset to -1, so the stored target power does not carry into the next gem.
                _superPowerFlag = true;
                _superPowerFrameIndex = 0;
                MessageWindow.GetInstance().CloseTrainingBanner();

                _superBombTargetPowerType = -1;
                break;
            case 5:
                MusicManager.GetInstance().PlaySE(6, 100, 2);
                // Takes its target type from _superBombTargetCube when one is set. Otherwise it
                // uses the gem's own type and records it in _superBombTargetCubeType.
                int randomType = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
                int destroyedNum = 0;
                tScript.FruitScore = 1500;
                int tmpType;
                if (_superBombTargetCube != null)
                {
                    GameCube script = _superBombTargetCube.GetComponent( typeof(GameCube) ) as GameCube;
                    tmpType = script.GetCubeType();
                }
                else
                {
                    tmpType = tScript.GetCubeType();
                    _superBombTargetCubeType = tmpType;
                }
                foreach (GameObject go in allCubes)
                {
                    GameCube script = go.GetComponent(typeof(GameCube)) as GameCube;
                    if (script != null)
                    {
                        int xTarget = script.GetCOX();
                        int yTarget = script.GetCOY();
                        // Only cubes of tmpType that are not super bombs and lie in the eight-row
                        // window starting at _currentWindowStartRow are hit. Example: a window
                        // start of 4 allows rows 4 to 11.
                        if ((script.GetCubeType() == tmpType) && (!script.IsPowerSuperBomb()) && xTarget >= _currentWindowStartRow && xTarget < (_currentWindowStartRow + 8))
                        {
                            SuperPowerPieceFlyFromTo1(xCo, yCo, xTarget, yTarget, script);
                        }
                    }
                }

                
                if (_superBombTargetCube != null)
                {
                    SuperPowerPieceFlyFromToCube1(xCo, yCo, _superBombTargetCube);
                }
                // The gem's own cell is destroyed only when tmpType differs from cubeType. With
                // the default cubeType of -1, this happens whenever tmpType is not -1.
                // _cubeData[xCo, yCo] must hold a cube here.
                if (tmpType != cubeType)
                {
                    GameCube script = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                    script.DestroyMeByPower();
                }

                _superPowerFlag = true;
                _superPowerFrameIndex = 0;
                MessageWindow.GetInstance().CloseTrainingBanner();
                

                _superBombTargetPowerType = -1;
                break;
            // Case 3 clears a column and plays no sound effect, while case 2 plays sound 4 before
            // clearing a row. Both score 900.
            case 3:
                tScript.FruitScore = 900;
                InvokeColumPowerAt(xCo, yCo);
                
                break;
            case 2:
                MusicManager.GetInstance().PlaySE(4, 100, 2);
                tScript.FruitScore = 900;
                InvokeRowPowerAt(xCo, yCo);
                break;
            case 4:
                break;
        }
    }

    public int TotalJewels
    {
        get { return totalJewels; }
    }

    /// <summary>
    /// Multiplier used in DestroyByBomb's score formula.
    /// </summary>
    public int ScoreFactor
    {
        get { return scoreFactor; }
    }

    public void InvokeSkillMagic(int xCo, int yCo, int type)
    {
    }

    /// <summary>
    /// Arms a pending check for possible moves, with its frame counter starting from 0.
    /// </summary>
    public void NotifyGamePlayOn()
    {
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }

    /// <summary>
    /// True only when a cube is pressed (both stored coordinates are 0 or more) and (xCo, yCo) is
    /// one orthogonal step away. Example: with (2,3) pressed, (2,4) gives true, (3,4) gives false
    /// because its distance is 2, and (2,3) itself gives false.
    /// </summary>
    private bool CheckCanMove(int xCo, int yCo)
    {
        if (_pressedCubeX == xCo && _pressedCubeY == yCo)
        {
            return false;
        }
        if (_pressedCubeX >= 0 && _pressedCubeY >= 0 &&
            Mathf.Abs(xCo - _pressedCubeX) + Mathf.Abs(yCo - _pressedCubeY) == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Destroys every cube of type targetT and scores the square of the count. Example: 4 cubes
    /// give 16 * scoreFactor * GAME_BACKGROUND_SPLASH_GAP. The same amount floats as text at the
    /// last cube destroyed, so at least one cube of targetT must exist, otherwise last is still
    /// null when it is read.
    /// </summary>
    public void DestroyByBomb(int targetT)
    {
        // Clears bombPressed before the sweep, so the bomb state ends even though destruction
        // continues below.
        bombPressed = false;
        int destroyedNum = 0;
        GameCube last = null;
        foreach (GameObject go in allCubes)
        {
            GameCube script = go.GetComponent( typeof(GameCube) ) as GameCube;
            if (script.GetCubeType() == targetT)
            {
                script.DestroyMe(0);
                destroyedNum++;
                last = script;
            }
        }
        GameView.GetInstance().AddScore(destroyedNum*destroyedNum*scoreFactor*GAME_BACKGROUND_SPLASH_GAP);
        Vector3 gp = GetCubePosition(last.GetCOX(), last.GetCOY());
        FloatingTextManager.GetInstance().DisplayTextAt(this.transform, gp.x, gp.y, (destroyedNum*destroyedNum*scoreFactor*GAME_BACKGROUND_SPLASH_GAP).ToString(), 2.0f, 0.5f);
    }


    #region power_shadow
    /// <summary>
    /// Fires a row power for every flagged row at (r, yCo), then a column power for every flagged
    /// column at (xCo, c). The flags must still be set when read, so clearing the overlay has to
    /// come last.
    /// </summary>
    public void PowerShadowAt(int xCo, int yCo)
    {
        for (int r = 0; r < row; r++)
        {
            if (IsRowPower(r))
            {
                InvokeRowPowerAt(r, yCo);
            }
        }
        for (int c = 0; c < colum; c++)
        {
            if (IsColumPower(c))
            {
                InvokeColumPowerAt(xCo, c);
            }
        }
        SetAllCubePowerUnShadow();
    }
    /// <summary>
    /// Range-checked read of shadowRowFlag; any row off the board counts as unflagged.
    /// </summary>
    private bool IsRowPower(int r)
    {
        if (r < 0 || r >= row)
        {
            return false;
        }

        return shadowRowFlag[r];
    }

    private bool IsColumPower(int c)
    {
        if (c < 0 || c >= colum)
        {
            return false;
        }

        return shadowColumFlag[c];
    }

    /// <summary>
    /// Returns true for every in-range row, so in ShowShadowAt it only decides whether the line
    /// past the edge exists. Example: with xCo on the last row, xCo+1 fails and xCo-1 is shadowed
    /// instead.
    /// </summary>
    private bool HaveFruitInRow(int r)
    {
        if (r < 0 || r >= row)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same as HaveFruitInRow, for columns: true for any in-range index.
    /// </summary>
    private bool HaveFruitInColum(int c)
    {
        if (c < 0 || c >= colum)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false for every input, whether the cell is in range or not. As a result,
    /// SetCubeCredits never takes its shadow branch, and NotifyDragStopped sets PendingOutput on
    /// every cube.
    /// </summary>
    private bool IsBackgroundShadow(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }

        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Credit for a selected trapped fruit: the jewel count plus 5 per shadow power plus 1.
    /// Example: 4 jewels and 2 powers give 4 + 10 + 1 = 15. It is 0 when no jewels are selected.
    /// </summary>
    private int GetSelectedCredits()
    {
        if (_selectedJewels > 0)
        {
            return _selectedJewels + shadowPowerSelectedNum * 5 + 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns the selected trapped fruit whose type is cType, or null. When both are selected and
    /// both match, Random.Range(1, 31) yields an integer from 1 to 30. That range holds 15 odd and
    /// 15 even values, so each fruit is chosen half the time.
    /// </summary>
    public GameObject GetRandomTrappedTarget(int cType)
    {
        if (_trapped1FruitSelected && _trapped2FruitSelected)
        {
            if (_trappedFruit1Type == cType && _trappedFruit2Type == cType)
            {
                int ram = UnityEngine.Random.Range(1 , 31);
                if (ram % 2 == 1)
                {
                    return _trappedFruit1;
                }
                else
                {
                    return _trappedFruit2;
                }
            }
            else if (_trappedFruit1Type == cType)
            {
                return _trappedFruit1;
            }
            else if (_trappedFruit2Type == cType)
            {
                return _trappedFruit2;
            }
        }
        else
        {

            if (_trapped1FruitSelected && _trappedFruit1Type == cType)
            {
                return _trappedFruit1;
            }
            else if (_trapped2FruitSelected && _trappedFruit2Type == cType)
            {
                return _trappedFruit2;
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears both selection flags; StoreTrappedTargetsEx only ever sets them, so this must run
    /// first.
    /// </summary>
    private void ResetStoreTrappedTargetsEx()
    {
        _trapped1FruitSelected = false;
        _trapped2FruitSelected = false;
    }

    /// <summary>
    /// Marks a trapped fruit as selected when the in-range, non-empty cell at (xCo, yCo) holds it.
    /// It never resets a flag, so repeated calls only add selections.
    /// </summary>
    private void StoreTrappedTargetsEx(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }

        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return;
        }
        if (_cubeData[xCo, yCo].Equals(_trappedFruit1))
        {
            _trapped1FruitSelected = true;
        }

        if (_cubeData[xCo, yCo].Equals(_trappedFruit2))
        {
            _trapped2FruitSelected = true;
        }
    }

    /// <summary>
    /// Recomputes both flags directly from each trapped fruit's Selected state. A missing fruit
    /// counts as unselected, so unlike StoreTrappedTargetsEx this overwrites the previous values.
    /// </summary>
    private void StoreTrappedTargets()
    {
        if (_trappedFruit1 != null)
        {
            GameCube script1 = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (script1.Selected)
            {
                _trapped1FruitSelected = true;
            }
            else
            {
                _trapped1FruitSelected = false;
            }

        }
        else
        {
            _trapped1FruitSelected = false;
        }


        if (_trappedFruit2 != null)
        {
            GameCube script1 = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (script1.Selected)
            {
                _trapped2FruitSelected = true;
            }
            else
            {
                _trapped2FruitSelected = false;
            }

        }
        else
        {
            _trapped2FruitSelected = false;
        }
    }

    /// <summary>
    /// True as soon as either existing trapped fruit reports that it is moving; absent fruits are
    /// ignored.
    /// </summary>
    public bool IsTrappedFruitsMoving()
    {
        if (_trappedFruit1 != null)
        {
            GameCube script = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (script.IsMoving())
            {
                return true;
            }
        }

        if (_trappedFruit2 != null)
        {
            GameCube script = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (script.IsMoving())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies only in the two rescue stage modes and the two gather-rescue variants. In those,
    /// each existing trapped fruit updates its own credit.
    /// </summary>
    private void UpdateCubeCredits()
    {
        if (StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_RESCUE &&
            StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_RESCUE_FROM_MUD &&
            !StageManager.GetInstance().IsGatherRescue() && !StageManager.GetInstance().IsGatherRescueInMud())
        {
            return;
        }

        if (_trappedFruit1 != null)
        {
            GameCube script1 = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            script1.UpdateTrappedCredit();
        }

        if (_trappedFruit2 != null)
        {
            GameCube script2 = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            script2.UpdateTrappedCredit();
        }
    }

    /// <summary>
    /// Uses the same rescue-mode gate as UpdateCubeCredits. A selected trapped fruit gets the full
    /// selection credit, and any other one is set to 0 here because IsBackgroundShadow is always
    /// false.
    /// </summary>
    private void SetCubeCredits()
    {
        if (StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_RESCUE &&
            StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_RESCUE_FROM_MUD &&
            !StageManager.GetInstance().IsGatherRescue() && !StageManager.GetInstance().IsGatherRescueInMud())
        {
            return;
        }
        if (_trappedFruit1 != null)
        {
            GameCube script1 = _trappedFruit1.GetComponent(typeof(GameCube)) as GameCube;
            if (script1.Selected)
            {
                script1.TrappedCredit = GetSelectedCredits();
            }
            else if (IsBackgroundShadow(script1.GetCOX(), script1.GetCOY()))
            {
                script1.TrappedCredit = shadowPowerSelectedNum * 5;
            }
            else
            {
                script1.TrappedCredit = 0;
            }
            Debug.Log("SetCubeCredits  enter 1  TrappedCredit = " + script1.TrappedCredit);
        }

        if (_trappedFruit2 != null)
        {
            GameCube script2 = _trappedFruit2.GetComponent(typeof(GameCube)) as GameCube;
            if (script2.Selected)
            {
                script2.TrappedCredit = GetSelectedCredits();
            }
            else if (IsBackgroundShadow(script2.GetCOX(), script2.GetCOY()))
            {
                script2.TrappedCredit = shadowPowerSelectedNum * 5;
            }
            else
            {
                script2.TrappedCredit = 0;
            }
            Debug.Log("SetCubeCredits  enter 2  TrappedCredit = " + script2.TrappedCredit);
        }
    }

    /// <summary>
    /// A negative coordinate falls back to the last drag cell. Every shadow is cleared before
    /// redrawing, because SetCubePowerShadowByRow and SetCubePowerShadowByColum skip lines whose
    /// flag is still set.
    /// </summary>
    public void ShowShadowAt(int xCo = -1, int yCo = -1)
    {
        if (xCo < 0)
        {
            xCo = _lastDragX;
        }
        if (yCo < 0)
        {
            yCo = _lastDragY;
        }
        SetAllCubePowerUnShadow();
        // With one power, a single line is shadowed: the row when shadowDirect is 1, otherwise the
        // column.
        if (shadowPowerSelectedNum == 1)
        {
            if (shadowDirect == 1)
            {
                SetCubePowerShadowByRow(xCo);
            }
            else
            {
                SetCubePowerShadowByColum(yCo);
            }
        }
        else if (shadowPowerSelectedNum > 1)
        {
            // Counts 2 to 8 always start with the cross through (xCo, yCo). Each further step adds
            // rows and columns at offsets 1, 2 and 3, preferring row xCo+k and column yCo-k and
            // falling back to the other side at the edge. Odd counts 3, 5 and 7 add only one line
            // of the newest offset, a row or a column chosen by lastShadowDirect.
            switch (shadowPowerSelectedNum)
            {
                case 2:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    break;
                case 3:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(lastShadowDirect == 1)
                    {
                        if (HaveFruitInRow(xCo+1))
                        {
                            SetCubePowerShadowByRow(xCo+1);
                        }else
                        {
                            SetCubePowerShadowByRow(xCo-1);
                        }
                    }else{
                        if (HaveFruitInColum(yCo-1))
                        {
                            SetCubePowerShadowByColum(yCo-1);
                        }else
                        {
                            SetCubePowerShadowByColum(yCo+1);
                        }
                    }
                    break;
                case 4:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(HaveFruitInRow(xCo+1))
                    {
                        SetCubePowerShadowByRow(xCo+1);
                    }else
                    {
                        SetCubePowerShadowByRow(xCo-1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    break;
                case 5:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(HaveFruitInRow(xCo+1))
                    {
                        SetCubePowerShadowByRow(xCo+1);
                    }else
                    {
                        SetCubePowerShadowByRow(xCo-1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if(lastShadowDirect == 1)
                    {
                        if (HaveFruitInRow(xCo + 2))
                        {
                            SetCubePowerShadowByRow(xCo + 2);
                        }
                        else
                        {
                            SetCubePowerShadowByRow(xCo - 2);
                        }
                    }else{
                        if (HaveFruitInColum(yCo - 2))
                        {
                            SetCubePowerShadowByColum(yCo - 2);
                        }
                        else
                        {
                            SetCubePowerShadowByColum(yCo + 2);
                        }
                    }
                    break;
                case 6:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(HaveFruitInRow(xCo+1))
                    {
                        SetCubePowerShadowByRow(xCo+1);
                    }else
                    {
                        SetCubePowerShadowByRow(xCo-1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    break;
                case 7:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(HaveFruitInRow(xCo+1))
                    {
                        SetCubePowerShadowByRow(xCo+1);
                    }else
                    {
                        SetCubePowerShadowByRow(xCo-1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    if (lastShadowDirect == 1)
                    {
                        if (HaveFruitInRow(xCo + 3))
                        {
                            SetCubePowerShadowByRow(xCo + 3);
                        }
                        else
                        {
                            SetCubePowerShadowByRow(xCo - 3);
                        }
                    }
                    else
                    {
                        if (HaveFruitInColum(yCo - 3))
                        {
                            SetCubePowerShadowByColum(yCo - 3);
                        }
                        else
                        {
                            SetCubePowerShadowByColum(yCo + 3);
                        }
                    }
                    break;
                case 8:
                    SetCubePowerShadowByRow(xCo);
                    SetCubePowerShadowByColum(yCo);
                    if(HaveFruitInRow(xCo+1))
                    {
                        SetCubePowerShadowByRow(xCo+1);
                    }else
                    {
                        SetCubePowerShadowByRow(xCo-1);
                    }
                    if (HaveFruitInColum(yCo - 1))
                    {
                        SetCubePowerShadowByColum(yCo - 1);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 1);
                    }
                    if (HaveFruitInRow(xCo + 2))
                    {
                        SetCubePowerShadowByRow(xCo + 2);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 2);
                    }
                    if (HaveFruitInColum(yCo - 2))
                    {
                        SetCubePowerShadowByColum(yCo - 2);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 2);
                    }
                    if (HaveFruitInRow(xCo + 3))
                    {
                        SetCubePowerShadowByRow(xCo + 3);
                    }
                    else
                    {
                        SetCubePowerShadowByRow(xCo - 3);
                    }
                    if (HaveFruitInColum(yCo - 3))
                    {
                        SetCubePowerShadowByColum(yCo - 3);
                    }
                    else
                    {
                        SetCubePowerShadowByColum(yCo + 3);
                    }
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    // Nine to sixteen powers shadow every row and column. Counts of 0, below 0 or
                    // above 16 leave the board unshadowed, but credits are still set.
                    for (int r = 0; r < row; r++)
                    {
                        SetCubePowerShadowByRow(r);
                    }
                    for (int c = 0; c < colum; c++)
                    {
                        SetCubePowerShadowByColum(c);
                    }
                    break;
            }
        }
        // Credits are set after the overlay is drawn.
        SetCubeCredits();
    }

    /// <summary>
    /// Out-of-range or empty cells count as unselected.
    /// </summary>
    private bool IsSelectedCube(int xCo, int yCo)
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
        GameCube script = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        return script.Selected;
    }

    /// <summary>
    /// Out-of-range or empty cells count as non-power cubes.
    /// </summary>
    private bool IsPowerCube(int xCo, int yCo)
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
        GameCube script = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        return script.IsPowerCube();
    }

    /// <summary>
    /// The flag is set before the loop, so when a propagated column comes back to this row the call
    /// returns at once. This keeps the mutual recursion finite, to at most one marking per row and
    /// per column. Each unselected power cube in the row spreads the shadow to its column, so
    /// chains of power cubes light up in one call.
    /// </summary>
    public void SetCubePowerShadowByRow(int r)
    {
        if (r < 0 || r >= row)
        {
            return;
        }
        if (shadowRowFlag[r])
        {
            return;
        }
        Debug.Log("SetCubePowerShadowByRow  r=" + r);
        shadowRowFlag[r] = true;
        for (int c = 0; c < colum; c++)
        {
            SetCubePowerShadow(r, c, true);
            if (IsPowerCube(r, c) && !IsSelectedCube(r, c))
            {
                SetCubePowerShadowByColum(c);
            }
        }
    }

    /// <summary>
    /// Mirror of SetCubePowerShadowByRow: it marks the column and then spreads to the row of each
    /// unselected power cube, with the same flag guard ending the recursion.
    /// </summary>
    public void SetCubePowerShadowByColum(int c)
    {
        if (c < 0 || c >= colum)
        {
            return;
        }
        if (shadowColumFlag[c])
        {
            return;
        }
        Debug.Log("SetCubePowerShadowByColum  c=" + c);
        shadowColumFlag[c] = true;
        for (int r = 0; r < row; r++)
        {
            SetCubePowerShadow(r, c, true);
            if (IsPowerCube(r, c) && !IsSelectedCube(r, c))
            {
                SetCubePowerShadowByRow(r);
            }
        }
    }

    /// <summary>
    /// Tints an in-range cell translucent green when enabled and fully clear when disabled;
    /// out-of-range coordinates are ignored.
    /// </summary>
    public void SetCubePowerShadow(int xCo, int yCo, bool _enable)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }

        if (yCo < 0 || yCo >= colum)
        {
            return;
        }

        // Only cells that hold a shadow sprite are tinted.
        if (_backgroundShadowBlock[xCo, yCo] != null)
        {
            _backgroundShadowBlock[xCo, yCo].color = _enable ? new Color(0, 0.5f, 0.1f, 0.75f) : Color.clear;
        }
    }

    /// <summary>
    /// The first pass resets the row flags and the second the column flags; every cell's tint is
    /// cleared.
    /// </summary>
    public void SetAllCubePowerUnShadow()
    {
        for (int r = 0; r < row; r++)
        {
            shadowRowFlag[r] = false;
            for (int c = 0; c < colum; c++)
            {
                SetCubePowerShadow(r, c, false);
            }
        }
        for (int c = 0; c < colum; c++)
        {
            shadowColumFlag[c] = false;
            for (int r = 0; r < row; r++)
            {
                SetCubePowerShadow(r, c, false);
            }
        }
    }
    #endregion

    public void NotifyDragStarted(int xCo, int yCo, GameObject cube)
    {
    }

    public int SelectedJewels {
        get { return _selectedJewels; } 
    }

    public bool Stage3PowerFlag
    {
        get { return stage3PowerFlag; }
    }

    public bool Stage2PowerFlag
    {
        get { return stage2PowerFlag; }
    }

    /// <summary>
    /// Counts power effects in flight; each start should be paired with NotifyCubePowerFlyStopped.
    /// </summary>
    public void NotifyCubePowerFlyStarted() {
        flyingCubePowerCount++;
    }

    /// <summary>
    /// Besides decrementing the counter, each stop clears stage3PowerFlag.
    /// </summary>
    public void NotifyCubePowerFlyStopped() {
        flyingCubePowerCount--;
        stage3PowerFlag = false;
    }

    /// <summary>
    /// Ends a drag. If a victory or loss is pending, it returns right after hiding the drag count,
    /// leaving _dragging and the overlay untouched.
    /// </summary>
    private void NotifyDragStopped()
    {
        HideFruitNumDragged();
        if (_pendingGameVictory || _pendingGameLose)
        {
            return;
        }
        int count = 0;
        foreach (GameObject go in allCubes)
        {
            GameCube script = go.GetComponent(typeof(GameCube)) as GameCube;
            if (script.Selected)
            {
                count++;
            }
        }
        // The trapped-fruit selection is stored here while Selected still reflects the drag,
        // before either branch clears or consumes the selection.
        ResetBackgroundBlockFlags();
        StoreTrappedTargets();
        // Three or more selected cubes form a valid chain. Example: a count of 2 takes the else
        // branch, which deselects the cubes and leaves the move count unchanged.
        if (count >= 3)
        {
            _checkFruitsMovingFlag = true;
            Debug.Log(" ****** NotifyDragStopped  _checkFruitsMovingFlag=" + _checkFruitsMovingFlag);
            UpdateFruitNumDragged(count);
            // Zeroes the destruction counters for the new chain, then spends one move and
            // refreshes the top banner.
            destroyingCubesFrameIndex = 0;
            destroyingCubesLastIndex = 0;
            destroyingCubeNum = 0;
            StageManager.GetInstance().StageMoves--;
            GameTopBannerView.GetInstance().UpdateMoves();
            NotifyCubePowerInvoked();
            UpdateCubeCredits();
            // Fires every flagged row and column around the last drag cell, which also clears the
            // overlay.
            PowerShadowAt(_lastDragX, _lastDragY);

            foreach (GameObject go1 in allCubes)
            {
                GameCube script1 = go1.GetComponent(typeof(GameCube)) as GameCube;
                if (script1.Trapped)
                {
                    script1.TrappedRefill();
                }
                // IsBackgroundShadow is always false, so every cube gets PendingOutput 1. Trapped
                // cubes also refill first.
                if (!(IsBackgroundShadow(script1.GetCOX(), script1.GetCOY())))
                {
                    script1.PendingOutput = 1;
                }
            }

            MessageWindow.GetInstance().CloseTrainingBanner();

            _userPlayedThisRound = true;
        }
        else
        {
            foreach (GameObject go in allCubes)
            {
                GameCube script = go.GetComponent(typeof(GameCube)) as GameCube;
                if (script.Selected)
                {
                    // Each selected cube's selection type is reset to 0 and its flag cleared, and
                    // the drawn line stack is emptied.
                    script.SetSelectedType(0);
                    script.Selected = false;
                }
            }
            lineStack.Clear();
        }
        _dragging = false;
        SetAllCubePowerUnShadow();
        // Only a cancelled chain recomputes credits. By now nothing is selected, so trapped fruits
        // end at 0 credit.
        if (count < 3)
        {
            SetCubeCredits();
        }
    }

    /// <summary>
    /// Returns false when cubeLineDis is under 60. Otherwise it checks whether lastAngle falls in
    /// the 45-degree sector for direction: 1 at 90, 2 at 270, 3 at 180, 4 at 0, 5 at 135, 6 at 225,
    /// 7 at 45 and 8 at 315 degrees. The bounds are exclusive, so 67.5 matches nothing, while
    /// direction 4 includes both 0 and 360. Example: 100 degrees matches direction 1.
    /// </summary>
    private bool IsInterect(Rect rect, int direction) {
        if (cubeLineDis < 60f) {
            return false;
        }
        switch (direction) {
            case 1:
                if (lastAngle > 67.5f && lastAngle < 112.5f) {
                    return true;
                }
                break;
            case 2:
                if (lastAngle > 247.5f && lastAngle < 292.5f) {
                    return true;
                }
                break;
            case 3:
                if (lastAngle > 157.5f && lastAngle < 202.5f) {
                    return true;
                }
                break;
            case 4:
                if (lastAngle >= 0f && lastAngle < 22.5f) {
                    return true;
                }
                if (lastAngle > 337.5f && lastAngle <= 360f) {
                    return true;
                }
                break;
            case 5:
                if (lastAngle > 112.5f && lastAngle < 157.5f) {
                    return true;
                }
                break;
            case 6:
                if (lastAngle > 202.5f && lastAngle < 247.5f) {
                    return true;
                }
                break;
            case 7:
                if (lastAngle > 22.5f && lastAngle < 67.5f) {
                    return true;
                }
                break;
            case 8:
                if (lastAngle > 292.5f && lastAngle < 337.5f) {
                    return true;
                }
                break;
        }
        return false;
    }
}
