/*
 * Keeps the board in step when a cube leaves its cell or turns into something else. It updates the
 * background state held by StageManager, restyles or creates the matching UISprite in
 * _backgroundBlock, and drops the cube from allCubes, _data and, for mushrooms, _cubeData. Mud
 * backgrounds lose one level per clear over them: Mud3 to Mud2, Mud2 to Mud1, Mud1 to Mud, and Mud
 * to blank. The target helpers find a cube for a cell either by scanning allCubes for matching
 * previous coordinates or, when _userCubesReflection is set, by reading the cubesTypeReflection
 * and cubesScriptReflection grids. backgroundBlockDestroyFlag limits some effects to one per cell,
 * and the three Notify methods end by setting _pendingCheckIfCanSwitch and zeroing
 * _pendingCheckFrameIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

// the class array for blocks, offering some basic query functions for gameplay
public partial class GameEngine : MonoBehaviour {

    /// <summary>
    /// Turns a cell into a mushroom background and removes the cube that sat there. It first makes
    /// sure a background sprite exists, then picks the mushroom variant that keeps the cell's
    /// current mud level. Last, it clears the cube from every tracking structure and notifies the
    /// destroy handling.
    /// </summary>
    public void NotifyCubeChangeToMushroom(int xCo, int yCo, GameObject cube)
    {
        // Negative coordinates, and coordinates above row or colum, leave the board untouched.
        if (xCo < 0 || xCo > row) {
            return;
        }
        if (yCo < 0 || yCo > colum) {
            return;
        }

        GameObject uiSprite;
        UISprite uiSpriteScript;
        // The background sprite is created on demand and stored back into _backgroundBlock, so
        // later calls reuse it.
        if (_backgroundBlock[xCo, yCo] == null) {
            uiSprite = Instantiate(cubeBackgroundPrefab) as GameObject;
            uiSprite.transform.parent = _backgroundPanel.transform;
            uiSprite.transform.localScale = new Vector3(tileWidth, tileHeight, 1f);
            // Axes are swapped here: yCo drives local x and xCo drives local y. For example, cell
            // (2,3) is placed at (3*tileWidth, 2*tileHeight, 1).
            uiSprite.transform.localPosition = new Vector3(yCo * tileWidth, xCo * tileHeight, 1f);
            uiSpriteScript = uiSprite.GetComponent(typeof(UISprite)) as UISprite;
            _backgroundBlock[xCo, yCo] = uiSprite;
        } else {
            uiSprite = _backgroundBlock[xCo, yCo];
            uiSpriteScript = uiSprite.GetComponent(typeof(UISprite)) as UISprite;
        }

        // Each mud level maps to its own mushroom-mud setter and sprite name. Only a cell with no
        // mud is set to Wall1 with the plain "CubeMushroom" sprite.
        if (StageManager.GetInstance().BackgroundMud(xCo, yCo)) {
            StageManager.GetInstance().SetBackgroundBlankMushroomMud(xCo, yCo);
            uiSpriteScript.spriteName = "CubeMushroomMud";
        } else if (StageManager.GetInstance().BackgroundMud1(xCo, yCo)) {
            StageManager.GetInstance().SetBackgroundBlankMushroomMud1(xCo, yCo);
            uiSpriteScript.spriteName = "CubeMushroomMud1";
        } else if (StageManager.GetInstance().BackgroundMud2(xCo, yCo)) {
            StageManager.GetInstance().SetBackgroundBlankMushroomMud2(xCo, yCo);
            uiSpriteScript.spriteName = "CubeMushroomMud2";
        } else if (StageManager.GetInstance().BackgroundMud3(xCo, yCo)) {
            StageManager.GetInstance().SetBackgroundBlankMushroomMud3(xCo, yCo);
            uiSpriteScript.spriteName = "CubeMushroomMud3";
        } else {
            StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
            uiSpriteScript.spriteName = "CubeMushroom";
        }
        
        

        // The cell is emptied in allCubes, _cubeData and _data before NotifyDestroyCubes runs.
        allCubes.Remove(cube);
        _cubeData[xCo, yCo] = null;
        _data[xCo, yCo] = 0;

        NotifyDestroyCubes(xCo, yCo, cube);
        // Setting the pending flag and resetting its frame counter makes the switch check run
        // again after this change.
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }

    /// <summary>
    /// The cube itself stays on the board; only the background at the cell it was cleared from
    /// (lastX, lastY) is downgraded. Neighbouring walls are then checked when checkWall is true.
    /// </summary>
    public void NotifyCubeChangeToPowerCube(int xCo, int yCo, GameObject cube, int lastX, int lastY, bool checkWall = true)
    {

        // If the last cell is outside the range, both coordinates fall back to the cube's own
        // cell. For example, lastX = -1 with the cube at (4,2) makes the last cell (4,2).
        if (lastX < 0 || lastX > row)
        {
            lastX = xCo;
            lastY = yCo;
            
        }
        if (lastY < 0 || lastY > colum)
        {
            lastX = xCo;
            lastY = yCo;
        }


        // Mud goes to blank: the sprite is faded to alpha 0, the effect plays at its position, and
        // its GameObject is destroyed. Every other mud level only drops one step, and the sprite
        // stays visible.
        if (StageManager.GetInstance().BackgroundMud(lastX, lastY)){
            StageManager.GetInstance().SetBackgroundBlank(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud1";
            uiSprite.alpha = 0f;
            uiSprite.MarkAsChanged();
            PlayMudowngradeEffect(uiSprite.transform.position);
            Destroy(uiSprite.gameObject);
            
        } else if (StageManager.GetInstance().BackgroundMud1(lastX, lastY)) {
            // Mud1 becomes Mud and shows "FruitBgMud1". In the same pattern, Mud2 becomes Mud1
            // with "FruitBgMud2", and Mud3 becomes Mud2 with "FruitBgMud3".
            StageManager.GetInstance().SetBackgroundMud(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud1";
            PlayMudowngradeEffect(uiSprite.transform.position);
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            // Each remaining mud sprite is put at depth GAME_BACKGROUND_SPLASH_GAP.
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
       }
        else if (StageManager.GetInstance().BackgroundMud2(lastX, lastY)){
            StageManager.GetInstance().SetBackgroundMud1(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud2";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(uiSprite.transform.position);
       }
        else if (StageManager.GetInstance().BackgroundMud3(lastX, lastY)){
            StageManager.GetInstance().SetBackgroundMud2(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud3";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(uiSprite.transform.position);
        }
        else {
            // A cell with no mud becomes gold. Its sprite, if one exists, is only marked changed
            // and keeps its name; a missing sprite is skipped.
            StageManager.GetInstance().SetBackgroundGold(lastX, lastY);
            if (_backgroundBlock[lastX, lastY] != null) {
                UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
                uiSprite.MarkAsChanged();
            } else {
                
            }
        }
        

        // The four orthogonal neighbours of the last cell go to CheckDestroyTypeWall without
        // clamping, so an edge cell passes indices such as -1 or row.
        if (checkWall)
        {
            CheckDestroyTypeWall(lastX - 1, lastY);
            CheckDestroyTypeWall(lastX + 1, lastY);
            CheckDestroyTypeWall(lastX, lastY - 1);
            CheckDestroyTypeWall(lastX, lastY + 1);
               
        } else
        {
            
        }

        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }


    /// <summary>
    /// Handles a cube removed from play. The cell is marked empty in _data, the background at the
    /// last cell is downgraded, and the cube is dropped from allCubes and announced to
    /// NotifyDestroyCubes. FallOneLevel then runs for the cube's own cell, and neighbouring walls
    /// are checked when checkWall is true.
    /// </summary>
    public void NotifyCubeDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY, bool checkWall = true)
    {
        // The type grid is cleared before any background, fall or wall handling, so all later
        // steps see the cell as empty.
        _data[xCo, yCo] = 0;
        GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;

        
        
        // Out-of-range last coordinates fall back to the destroyed cube's own cell, as in
        // NotifyCubeChangeToPowerCube.
        if (lastX < 0 || lastX > row)
        {
            lastX = xCo;
            lastY = yCo;
        }
        if (lastY < 0 || lastY > colum)
        {
            lastX = xCo;
            lastY = yCo;
        }

        // Bug, pig and flower cubes leave the background unchanged. The empty branch exists only
        // to stop the rest of the else-if chain.
        if (cubeScript.IsBugCube() || cubeScript.IsPigCube() || cubeScript.IsFlowerCube()) {
        }
        else if (StageManager.GetInstance().BackgroundMud(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundBlank(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud1";
            uiSprite.alpha = 0f;
            uiSprite.MarkAsChanged();
            PlayMudowngradeEffect(uiSprite.transform.position);
            Destroy(uiSprite.gameObject);
        }
        else if (StageManager.GetInstance().BackgroundMud1(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud1";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(uiSprite.transform.position);
        }
        else if (StageManager.GetInstance().BackgroundMud2(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud1(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud2";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(uiSprite.transform.position);
        }
        else if (StageManager.GetInstance().BackgroundMud3(lastX, lastY))
        {
            StageManager.GetInstance().SetBackgroundMud2(lastX, lastY);
            UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "FruitBgMud3";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            uiSprite.transform.localPosition = new Vector3(uiSprite.transform.localPosition.x, uiSprite.transform.localPosition.y, uiSprite.transform.localPosition.z);
            uiSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
            PlayMudowngradeEffect(uiSprite.transform.position);
        }else if (StageManager.GetInstance().BackgroundBlockBLANK_W(lastX,lastY)) {
            StageManager.GetInstance().SetBackgroundGoldH(lastX, lastY);
   
            if (_backgroundBlock[lastX, lastY] != null) {
                UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
                if (SJQMode) {
                    uiSprite.spriteName = "cubeBackground2";
                } else {
                    uiSprite.spriteName = "cubeBackground";
                }
                uiSprite.alpha = 1f;
                uiSprite.MarkAsChanged();

            } else {
            }
        } else {
            // Any other state becomes gold, with only a redraw of an existing sprite.
            StageManager.GetInstance().SetBackgroundGold(lastX, lastY);
            if (_backgroundBlock[lastX, lastY] != null) {
                UISprite uiSprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
                uiSprite.MarkAsChanged();

            } else {
            }
        }
       

        allCubes.Remove(cube);
        
        GetInstance().NotifyDestroyCubes(xCo, yCo, cube);
        // The fall uses the cube's own cell (xCo, yCo), while the background and wall steps use
        // the last cell.
        FallOneLevel(xCo, yCo);

        if (checkWall)
        {
            CheckDestroyTypeWall(lastX - 1, lastY);
            CheckDestroyTypeWall(lastX + 1, lastY);
            CheckDestroyTypeWall(lastX, lastY - 1);
            CheckDestroyTypeWall(lastX, lastY + 1);

            
        } else
        {

        }


        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
    }

    public void DestroyBackgroundChui(int xCo, int yCo)
    {

    }

    /// <summary>
    /// Handles a hit on a background cell; only coordinates in [0,row) and [0,colum) are handled.
    /// Blank becomes gold and plays a sound, Wall2 becomes Wall1 with an effect, and a mushroom is
    /// cleared to blank and reported as a destroyed wall. Other states are left as they are.
    /// </summary>
    public void DestroyWallByChui(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {

            return;
        }
        if (yCo < 0 || yCo >= colum)
        {

            return;
        }

        // wall downgrade, two-way
        if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
        {

            // Blank turns gold with "cubeBackground1". Sprite work is skipped when no sprite
            // exists, but the sound still plays.
            StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            if (_backgroundBlock[xCo, yCo] != null) {
                UISprite uiSprite = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
                uiSprite.spriteName = "cubeBackground1";
                uiSprite.alpha = 1f;
                uiSprite.MarkAsChanged();
            }

            MusicManager.GetInstance().PlaySE(2, 100, 3);
        } else if (StageManager.GetInstance().BackgroundBlockWall2(xCo, yCo))
        {
            

            // A two-hit wall loses one level and shows "cubeBackground7".
            StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
            UISprite uiSprite = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "cubeBackground7";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();
            GameObject insObj = Instantiate(DestroyWallEffectPrefab) as GameObject;
            // The effect is placed at the tile's world position, offset 0.1 along z.
            insObj.transform.position = new Vector3(uiSprite.transform.position.x, uiSprite.transform.position.y, uiSprite.transform.position.z - 0.1f);

            




        }
        else if (StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo))
        {
            // mushroom is destroyed by chui directly

            StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
            UISprite uiSprite = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            uiSprite.spriteName = "cubeBackground";
            uiSprite.alpha = 1f;
            uiSprite.MarkAsChanged();

            GameObject insObj = Instantiate(DestroyWallEffectPrefab) as GameObject;
            insObj.transform.position = new Vector3(uiSprite.transform.position.x, uiSprite.transform.position.y, uiSprite.transform.position.z - 0.1f);

            // The cell is passed both as the wall cell and as the source cell.
            NotifyWallDestroyed(xCo, yCo, xCo, yCo);
        }
    }
    
    /// <summary>
    /// Adds fruit output to the cube whose previous cell is (xCo, yCo): plus 1, or plus 2 when
    /// _output2Flag is set. backgroundBlockDestroyFlag allows this only once per cell until the
    /// flag is cleared.
    /// </summary>
    public void IncreaseFruitsOutputWithTargetByTarget(int xCo, int yCo)
    {
        GameCube cubeScript;

        if (!_userCubesReflection)
        {

            // In list mode, null entries in allCubes are skipped and the first match wins.
            foreach (GameObject cube in allCubes)
            {
                if (cube == null)
                {
                    continue;

                }
                cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo, yCo])
                {

                    cubeScript.OutputNum++;
                    if (_output2Flag)
                    {
                        cubeScript.OutputNum++;
                    }
                    // The flag is set after the increment, so a second call for the same cell
                    // finds it set and adds nothing.
                    backgroundBlockDestroyFlag[xCo, yCo] = true;
                    return;
                }
            }
        } else
        {
            if (xCo < 0 || xCo >= row)
            {

                return;
            }
            if (yCo < 0 || yCo >= colum)
            {

                return;
            }

            // In grid mode, only column yCo is searched, from i = 0 up, for a cube whose previous
            // cell matches. For example, a cube recorded at (2,3) and now at (5,3) is found at i =
            // 5.
            for (int i = 0; i < row; i++)
            {
                if (cubesTypeReflection[i, yCo] > 0 && cubesScriptReflection[i, yCo] != null)
                {
                    cubeScript = cubesScriptReflection[i, yCo];
                    if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo && !backgroundBlockDestroyFlag[xCo, yCo])
                    {
                        cubeScript.OutputNum++;
                        if (_output2Flag)
                        {
                            cubeScript.OutputNum++;
                        }
                        backgroundBlockDestroyFlag[xCo, yCo] = true;
                        return ;
                    }
                }
            }
        }

        
    }
    
    /// <summary>
    /// Works like IncreaseFruitsOutputWithTargetByTarget but without the per-cell flag, so each
    /// call adds output again.
    /// </summary>
    public void IncreaseFruitsOutputWithTarget(int xCo, int yCo)
    {
        GameCube cubeScript;
        if (!_userCubesReflection)
        {
            foreach (GameObject cube in allCubes)
            {
                cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
                {
                    cubeScript.OutputNum++;
                    if (_output2Flag)
                    {
                        cubeScript.OutputNum++;
                    }
                    return ;
                }
            }
        }
        else
        {
            if (xCo < 0 || xCo >= row)
            {

                return;
            }
            if (yCo < 0 || yCo >= colum)
            {

                return;
            }

            for (int i = 0; i < row; i++)
            {
                if (cubesTypeReflection[i, yCo] > 0 && cubesScriptReflection[i, yCo] != null)
                {
                    cubeScript = cubesScriptReflection[i, yCo];
                    if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
                    {
                        cubeScript.OutputNum++;
                        if (_output2Flag)
                        {
                            cubeScript.OutputNum++;
                        }
                        return ;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Makes four attempts to fire a pumpkin bullet from cell (xCo, yCo) at a random fruit cell
    /// picked by GetARandomFruitForBeans. An attempt whose pick has no cube script is skipped, so
    /// between zero and four bullets are launched.
    /// </summary>
    public void GrowPumpkingRandom(int xCo, int yCo)
    {
        int x, y;

        for (int i = 0; i < 4; i++)
        {
            GetARandomFruitForBeans(out x, out y);
            if (cubesScriptReflection[x, y] == null)
            {
                continue;
            }
            GameObject insStorageObj = Instantiate(pumpkinBulletPrefab) as GameObject;
            insStorageObj.transform.parent = _gamePanel.transform;
            insStorageObj.transform.localPosition = GetCubePosition(xCo, yCo);
            // The bullet starts at the source cell's position, moved 10 units back along z.
            insStorageObj.transform.localPosition = new Vector3(insStorageObj.transform.localPosition.x, insStorageObj.transform.localPosition.y, insStorageObj.transform.localPosition.z - 10);


            // Bullet type 6 and the target cube are set, and FlyingBeansNum counts each launched
            // bullet.
            PumpkinBulletScript bulletScheduleScript = insStorageObj.GetComponent(typeof(PumpkinBulletScript)) as PumpkinBulletScript;

            bulletScheduleScript.SetBulletType(6);
            bulletScheduleScript.SetTargetCube(cubesScriptReflection[x, y]);

            GetInstance().FlyingBeansNum++;
        }

    }
    
    /// <summary>
    /// Acts only in grid mode. It looks at the cube currently in cell (xCo, yCo) and destroys it by
    /// power when its type code is 53, 54, 55 or 56.
    /// </summary>
    private void GrowPumpkinWithTarget (int xCo, int yCo)
    {
        if (!_userCubesReflection)
        {
            return;
        }

        if (xCo < 0 || xCo >= row)
        {

            return;
        }
        if (yCo < 0 || yCo >= colum)
        {

            return;
        }

        if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo, yCo] != null)
        {
            GameCube cubeScript = cubesScriptReflection[xCo, yCo];
            if (cubeScript.GetCubeType() == 53 || cubeScript.GetCubeType() == 54 || cubeScript.GetCubeType() == 55 || cubeScript.GetCubeType() == 56)
            {
                cubeScript.DestroyMeByPower();
                return;
            }
        }

    }

    /// <summary>
    /// Destroys by power a cube with type code 46, 47 or 48. List mode matches on previous
    /// coordinates; grid mode uses the cube currently in the cell.
    /// </summary>
    private void GrowFlowerWithTarget(int xCo, int yCo)
    {
        GameCube cubeScript;

        if (!_userCubesReflection)
        {

            foreach (GameObject cube in allCubes)
            {
                cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
                {

                    if (cubeScript.GetCubeType() == 46 || cubeScript.GetCubeType() == 47 || cubeScript.GetCubeType() == 48)
                    {
                        cubeScript.DestroyMeByPower();
                        return;
                    }
                }
            }
        } else
        {
            if (xCo < 0 || xCo >= row)
            {

                return;
            }
            if (yCo < 0 || yCo >= colum)
            {

                return;
            }

            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo, yCo] != null)
            {
                cubeScript = cubesScriptReflection[xCo, yCo];
                if (cubeScript.GetCubeType() == 46 || cubeScript.GetCubeType() == 47 || cubeScript.GetCubeType() == 48)
                {
                    cubeScript.DestroyMeByPower();
                }
            }
        }

    }

    /// <summary>
    /// Destroys type 26 in both modes, matched as in GrowFlowerWithTarget; type 57 is handled only
    /// in grid mode. The two type checks are separate ifs, and the second reads the type again
    /// after the first DestroyMe.
    /// </summary>
    private void DestroyBugWithTarget(int xCo, int yCo)
    {
        GameCube cubeScript;

        if (!_userCubesReflection)
        {

            foreach (GameObject cube in allCubes)
            {
                cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
                {

                    if (cubeScript.GetCubeType() == 26)
                    {
                        cubeScript.DestroyMe(0);

                        return;
                    }
                }
            }
        } else
        {
            if (xCo < 0 || xCo >= row)
            {

                return;
            }
            if (yCo < 0 || yCo >= colum)
            {

                return;
            }

            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo, yCo] != null)
            {
                cubeScript = cubesScriptReflection[xCo, yCo];
                if (cubeScript.GetCubeType() == 26)
                {
                    cubeScript.DestroyMe(0);

                }
                if (cubeScript.GetCubeType() == 57)
                {
                    cubeScript.DestroyMe(0);

                }
            }
        }

    }

    /// <summary>
    /// Moves an enemy cube one step along 13 to 14 to CUBE_DAMAGE to destroyed, and keeps _data in
    /// step at the cube's current cell. It does nothing when the cell's backgroundBlockDestroyFlag
    /// is already set, and sets the flag after any step. Going from 13 to gone therefore takes
    /// three hits, with the flag cleared between them.
    /// </summary>
    private void DestroyEnemyWithTarget(int xCo, int yCo)
    {

        if (backgroundBlockDestroyFlag[xCo, yCo])
        {
            return;
        }

        GameCube cubeScript;
        if (!_userCubesReflection)
        {

            foreach (GameObject cube in allCubes)
            {
                cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
                if (cubeScript.GetPrevX() == xCo && cubeScript.GetPrevY() == yCo)
                {

                    if (cubeScript.GetCubeType() == CUBE_DAMAGE)
                    {
                        // The background at the cube's current cell is blanked before the cube is
                        // destroyed.
                        StageManager.GetInstance().SetBackgroundBlank(cubeScript.GetCOX(), cubeScript.GetCOY());
                        cubeScript.DestroyMe(0);

                        backgroundBlockDestroyFlag[xCo, yCo] = true;
                        return;
                    }
                    else if (cubeScript.GetCubeType() == 14)
                    {
                        cubeScript.ChangeCubeType(CUBE_DAMAGE);
                        _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = CUBE_DAMAGE;
                        backgroundBlockDestroyFlag[xCo, yCo] = true;
                        return;
                    }
                    else if (cubeScript.GetCubeType() == 13)
                    {
                        cubeScript.ChangeCubeType(14);
                        _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 14;
                        backgroundBlockDestroyFlag[xCo, yCo] = true;
                        return;
                    }
                }
            }
        } else
        {
            if (xCo < 0 || xCo >= row)
            {

                return;
            }
            if (yCo < 0 || yCo >= colum)
            {

                return;
            }

            if (cubesTypeReflection[xCo, yCo] > 0 && cubesScriptReflection[xCo, yCo] != null)
            {
                cubeScript = cubesScriptReflection[xCo, yCo];

                if (cubeScript.GetCubeType() == CUBE_DAMAGE)
                {
                    StageManager.GetInstance().SetBackgroundBlank(cubeScript.GetCOX(), cubeScript.GetCOY());
                    cubeScript.DestroyMe(0);

                    backgroundBlockDestroyFlag[xCo, yCo] = true;
                    return;
                }
                else if (cubeScript.GetCubeType() == 14)
                {
                    cubeScript.ChangeCubeType(CUBE_DAMAGE);
                    _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = CUBE_DAMAGE;
                    backgroundBlockDestroyFlag[xCo, yCo] = true;
                    return;
                }
                else if (cubeScript.GetCubeType() == 13)
                {
                    cubeScript.ChangeCubeType(14);
                    _data[cubeScript.GetCOX(), cubeScript.GetCOY()] = 14;
                    backgroundBlockDestroyFlag[xCo, yCo] = true;
                    return;
                }
            }
        }
       

    }

    /// <summary>
    /// The count of gather bullets in flight, stored in flyingGatherBulletNum.
    /// </summary>
    public int FlyingGatherBulletNum
    {
        set
        {
            flyingGatherBulletNum = value;
        }
        get
        {
            return flyingGatherBulletNum;
        }
    }

    public bool HaveGatherBulletFlying()
    {
        // Only a positive count reports bullets in flight; zero or a negative count reports none.
        return flyingGatherBulletNum > 0;
    }

    /// <summary>
    /// Spawns the mud-downgrade effect under _gamePanel at the given world position, offset 0.1
    /// along z, then plays sound effect 21.
    /// </summary>
    private void PlayMudowngradeEffect(Vector3 worldPos)
    {
        GameObject insObj = Instantiate(mudDowngradePrefab) as GameObject;
        insObj.transform.parent = _gamePanel.transform;
        insObj.transform.localScale = new Vector3(1f, 1f, 1f);
        insObj.transform.position = new Vector3(worldPos.x, worldPos.y, worldPos.z - 0.1f);
        // The parent is set before this shift, so the half-tile offset is applied in panel space.
        // With a tileWidth of 80, for example, the effect moves 40 units along local x, and it
        // moves tileHeight/2 along local y.
        insObj.transform.localPosition = new Vector3(insObj.transform.localPosition.x + tileWidth / 2, insObj.transform.localPosition.y + tileHeight / 2, insObj.transform.localPosition.z);
        MusicManager.GetInstance().PlaySE(21, 100, 2);
        
    }

    private void PlayMushroomDowngradeEffect(Vector3 worldPos)
    {
    }
}
