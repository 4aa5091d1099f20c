/*
 * Applies one hit from a booster or power effect to a single board cell, peeling at most one layer
 * per call. Both public methods first reject cells outside the 8-row window that starts at
 * _currentWindowStartRow or outside the column range. They then walk the same fixed chain of
 * background states held by StageManager, from the two-hit mushroom down to the bare mushroom and
 * its mud variants, and return after the first match. A cell with no background layer falls
 * through to a search of allCubes for a cube at that cell. backgroundBlockDestroyFlag is the
 * shared state: every branch sets it, and a cell that is already flagged gets no further change
 * from either method until that flag is cleared.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
  /// <summary>
  /// Booster hit: the background chain sets sprites directly with no downgrade effect. The cube
  /// fallback matches cubes by their previous position and skips wall cells. A call on a flagged
  /// cell fails every branch and the loop's flag test, so it does nothing.
  /// </summary>
  public void  DestroyCubeByBooster(int xCo, int yCo)
    {
        // Only rows in the current 8-row window are handled. For example, with
        // _currentWindowStartRow = 3, rows 3 to 10 pass and row 11 or row 2 returns at once.
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 8)
        {
            return;
        }

        // The column must lie in 0..colum-1; with colum = 9, yCo = 9 is rejected before any array
        // index can go out of range.
        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
       
        // The tests run from the most layered state downward and each branch returns, so one call
        // removes exactly one layer: a two-hit mushroom needs two separate calls, with the flag
        // cleared in between, to reach the one-hit state.
        if (StageManager.GetInstance().BackgroundBlockMushroom2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // The flag is set before anything else, so repeated hits on this cell in the same pass
            // skip every branch and also the cube loop.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlockMushroom1(xCo, yCo);
            // The existing background widget is reused: only its sprite name changes, alpha 1
            // keeps it visible, and MarkAsChanged makes NGUI rebuild it with the new image.
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            // The same sound is played for every layer removed in the booster path;
            // GAME_BACKGROUND_SPLASH_GAP is passed as one of its arguments.
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        //Mud
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud form of the two-hit mushroom: it drops to the one-hit mud state and keeps its
            // mud look through the "CubeMushroom1Mud" sprite.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        // Second mud variant of the two-hit mushroom; it moves to the matching one-hit Mud1 state,
        // mirroring the branch above.
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        // Third mud variant of the two-hit mushroom, moved to the one-hit Mud2 state in the same
        // way.
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
           
            return;
        }
       //end mud
        if (StageManager.GetInstance().BackgroundBlockMushroom1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // A one-hit mushroom becomes the bare mushroom state, which StageManager stores
            // through SetBackgroundWall1, and is drawn with the "CubeMushroom" sprite.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        //Mud 4/3
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud one-hit mushroom drops to the bare mud mushroom; the next hit on this cell
            // reaches the mud clearing branch further down.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;

        }
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud1 one-hit mushroom drops to the bare Mud1 mushroom state.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;

        }
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud2 one-hit mushroom drops to the bare Mud2 mushroom state.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;

        }
            //End Mud 4/3


        if (StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Last mushroom layer: the cell becomes blank, and unlike the downgrade branches this
            // one spawns a break effect and sends a notification.
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "cubeBackground";
            // Alpha 0 hides the background widget without destroying it, so _backgroundBlock still
            // holds a live sprite for this cell.
            spriteCube.alpha = 0.0f;
            spriteCube.MarkAsChanged();

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            // The effect is parented to the game panel so it is drawn with the board.
            mushroomObject.transform.parent = _gamePanel.transform;
            // The effect is shifted by half a tile in x and y, scaled through PixelDist. For
            // example, with tileWidth 80 and PixelDist 0.0025, x grows by 0.1. z is lowered by
            // 0.01 so the effect sits just in front of the background sprite.
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            // The effect's local scale is set to the tile size, so it covers one cell.
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            // The instantiated prefab's sprite is switched to the split image, so the same
            // DestroyWallEffectPrefab serves here with a mushroom picture.
            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
          
            // NotifyMushroomDestroyed receives the cell twice; every call in this method passes
            // the same coordinates for both pairs.
            return;
        }
        //Mud
        if (StageManager.GetInstance().BackgroundBlankMushroomMud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Bare mud mushroom cleared: the cell becomes mud rather than blank, so the background
            // stays visible with the first mud image.
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            // The background's depth is set to GAME_BACKGROUND_SPLASH_GAP, the same constant
            // passed to the sound call.
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            // The effect is placed, sized and named exactly as in the plain mushroom branch above.
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
            return;
        }
        // Mud1 variant: the cell becomes Mud1 and shows "FruitBgMud2", so the image index runs one
        // ahead of the state name.
        if (StageManager.GetInstance().BackgroundBlankMushroomMud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            // The depth assignment is repeated for each mud result so the restored mud sprite
            // shares one drawing order.
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
            return;
        }
        // Mud2 variant: the cell becomes Mud2 and shows "FruitBgMud3".
        if (StageManager.GetInstance().BackgroundBlankMushroomMud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud3";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            // As in every clearing branch, the effect is scaled to one tile.
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
            return;
        }
        // No background layer matched, so the hit goes to a cube whose previous position is this
        // cell.
        foreach (GameObject cube in allCubes)
        {
            GameCube g = cube.GetComponent(typeof(GameCube)) as GameCube;
            // The wall test depends only on the cell, so on a wall cell every cube is skipped and
            // nothing is destroyed.
            if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
            {
                continue;
            }
            // The flag check stops a second cube at the same previous position from also being
            // destroyed.
            if (g.GetPrevX() == xCo && g.GetPrevY() == yCo && backgroundBlockDestroyFlag[xCo, yCo] == false)
            {
                // A power cube first triggers a splash at its current coordinates, which can
                // differ from the previous position used for the match.
                if (g.IsPowerCube())
                    NotifySplashAt(g.GetCOX(), g.GetCOY()); // background only

                g.DestroyMeByPower();
                // The cell is flagged after the cube is destroyed, so this method makes no further
                // change to it until the flag is cleared.
                backgroundBlockDestroyFlag[xCo, yCo] = true;

                // The time of the cube destruction is recorded in destroyingTime.
                destroyingTime = System.DateTime.Now;
                // Only the first matching cube in allCubes is destroyed.
                break;

            }
         

        }
    }

    /// <summary>
    /// Hit on the cell a cube last occupied. It walks the same background chain, but downgrades
    /// also play PlayMushroomDowngradeEffect. The plain mushroom clear removes the background
    /// object and calls NotifyWallDestroyed. The fallback matches GetLastX/GetLastY, with no wall,
    /// power or timestamp handling.
    /// </summary>
    public void DestroyCubeWithLastPox(int xCo, int yCo)
    {
        // The row-window rule matches the booster method: only rows _currentWindowStartRow through
        // _currentWindowStartRow + 7 are handled.
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 8)
        {

            return;
        }


        // The column range check keeps the later array indexing inside the grid.
        if (yCo < 0 || yCo >= colum)
        {

            return;
        }

        // A flagged cell returns here at once, so in this method the flag tests repeated in each
        // branch below always pass.
        if (backgroundBlockDestroyFlag[xCo, yCo] == true)
        {

            return;
        }

        if (StageManager.GetInstance().BackgroundBlockMushroom2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlockMushroom1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
         
            // The downgrade effect is played at the background sprite's world position before the
            // sound.
            PlayMushroomDowngradeEffect(spriteCube.transform.position);

            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        //Mud
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud two-hit mushroom to one-hit mud, with the downgrade effect added.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud1 two-hit to one-hit, same steps as above.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;
        }
        if (StageManager.GetInstance().BackgroundBlankMushroom2Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud2 two-hit to one-hit, same steps.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroom1Mud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom1Mud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
           
            return;
        }
        //End mud

        if (StageManager.GetInstance().BackgroundBlockMushroom1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // One-hit mushroom to bare mushroom, stored through SetBackgroundWall1 as in the
            // booster path.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroom";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);

            return;
        }
        //Mud 4/3
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud one-hit to bare mud mushroom, with the downgrade effect.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
           
            return;

        }
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud1 one-hit to bare Mud1 mushroom.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;

        }
        if (StageManager.GetInstance().BackgroundBlankMushroom1Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud2 one-hit to bare Mud2 mushroom.
            backgroundBlockDestroyFlag[xCo, yCo] = true;
            StageManager.GetInstance().SetBackgroundBlankMushroomMud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "CubeMushroomMud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            PlayMushroomDowngradeEffect(spriteCube.transform.position);
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            return;

        }
         //End Mud 4/3

        if (StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Bare mushroom cleared to blank. Alpha stays 1 here because the background object
            // itself is destroyed a few lines below.
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "cubeBackground";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            // Same half-tile offset and z nudge as the booster path, read from the background
            // sprite's transform.
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            // Removes the background sprite's GameObject; Unity carries this out at the end of the
            // frame. The cell then has no background drawn, where the booster path only hides it
            // with alpha 0.
            Destroy(spriteCube.gameObject);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            // The effect shows the split mushroom image, as in the booster path.
            sprite.spriteName = "splitMushroom";
        
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyWallDestroyed(xCo, yCo, xCo, yCo);
            // This path reports the clear through NotifyWallDestroyed, while the booster path
            // calls NotifyMushroomDestroyed for the same change.
            return;
        }
        //Mud
        if (StageManager.GetInstance().BackgroundBlankMushroomMud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Bare mud mushroom turns back into mud, with the background kept and redrawn at
            // GAME_BACKGROUND_SPLASH_GAP depth.
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud1";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;
            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyWallDestroyed(xCo, yCo, xCo, yCo);
            // Mud clears here also notify through NotifyWallDestroyed with the cell passed twice.
            return;
        }
        if (StageManager.GetInstance().BackgroundBlankMushroomMud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud1 variant: the cell becomes Mud1 and shows "FruitBgMud2".
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud1(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud2";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyWallDestroyed(xCo, yCo, xCo, yCo);
            return;
        }
        if (StageManager.GetInstance().BackgroundBlankMushroomMud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
        {
            // Mud2 variant: the cell becomes Mud2 and shows "FruitBgMud3".
            backgroundBlockDestroyFlag[xCo, yCo] = true;

            StageManager.GetInstance().SetBackgroundMud2(xCo, yCo);
            UISprite spriteCube = _backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite)) as UISprite;
            spriteCube.spriteName = "FruitBgMud3";
            spriteCube.alpha = 1.0f;
            spriteCube.MarkAsChanged();
            spriteCube.transform.localPosition = new Vector3(spriteCube.transform.localPosition.x, spriteCube.transform.localPosition.y, spriteCube.transform.localPosition.z);
            spriteCube.depth = GAME_BACKGROUND_SPLASH_GAP;

            //show mushroom destroy

            GameObject mushroomObject = Instantiate(DestroyWallEffectPrefab) as GameObject;
            mushroomObject.transform.parent = _gamePanel.transform;
            mushroomObject.transform.position = new Vector3(spriteCube.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth / 2
                , spriteCube.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight / 2
                , spriteCube.transform.position.z - 0.01f);
            mushroomObject.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
            UISprite sprite = mushroomObject.GetComponent(typeof(UISprite)) as UISprite;

            sprite.spriteName = "splitMushroom";
            MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
            
            //natification
            NotifyWallDestroyed(xCo, yCo, xCo, yCo);
            return;
        }

        // No background layer matched, so the cube whose last position equals this cell is
        // destroyed.
        foreach (GameObject cube in allCubes)
        {
            GameCube g = cube.GetComponent(typeof(GameCube)) as GameCube;
            // The match uses last position, not previous position, and there is no wall test, so a
            // cube is found even on a wall cell.
            if (g.GetLastX() == xCo && g.GetLastY() == yCo)
            {
                // DestoryMeByPowerEx is called instead of DestroyMeByPower, and there is no
                // power-cube splash or destroyingTime update.
                g.DestoryMeByPowerEx();
                backgroundBlockDestroyFlag[xCo, yCo] = true;
              
                // Returning after the first match limits the hit to one cube; the flag set above
                // makes later calls for this cell return at the early flag check.
                return; // last posttion only last
            }

        }
    }



}
