/*
 * Builds the board's visual layers and runs grid-level rules for a tile-matching board kept in
 * GameEngine. GenerateGameBackground first calls GenerateGameTileBackground to lay checkerboard
 * tiles and edge border sprites under _backgroundTilePanel. It then fills _backgroundBlock with
 * one overlay sprite per cell, picked from StageManager's background queries, and clears the
 * shadow flags before SetAllCubePowerUnShadow runs. The other methods read the shared grid state
 * (_cubeData, cubesScriptReflection, cubesTypeReflection, allCubes and _currentWindowStartRow) to
 * test cells, slide cubes diagonally past walls, swap fruits, spread bugs into neighbouring cells
 * and turn random fruits into pigs. Coordinates are (row, column), with row mapped to local y and
 * column to local x through tileHeight and tileWidth.
 */
using UnityEngine;
using System.Collections;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// [Logic - Background]
	/// Generate the game's background.
	/// </summary>
	private void GenerateGameTileBackground() {
		// Visits every cell of the row by colum grid: a plain tile goes down first, then border
		// pieces for each side that faces an invalid neighbour.
		for(int i = 0; i < row; i ++) {
			for(int j = 0; j < colum; j ++) {
				// Cells the stage marks as single wall, sun or pumpkin2 get no checkerboard tile
				// here.
				if(!StageManager.GetInstance().BackgroundWallSingle(i, j)
						&& !StageManager.GetInstance().BackgroundSun(i, j)
						&& !StageManager.GetInstance().BackgroundPumpkin2(i, j))
				{
					// Each tile is scaled to one cell and anchored at (j * tileWidth, i *
					// tileHeight) with z 1. With 60 by 60 tiles, cell (2,3) sits at x 180, y 120.
					GameObject backgroundTile = Instantiate(cubeBackgroundPrefab) as GameObject;
					backgroundTile.transform.parent = _backgroundTilePanel.transform;
					backgroundTile.transform.localScale = new Vector3(tileWidth, tileHeight, 1);
					backgroundTile.transform.localPosition = new Vector3(j * tileWidth, i * tileHeight, 1);
					UISprite backgroundSprite = backgroundTile.GetComponent(typeof(UISprite)) as UISprite;
					// The parity of i + j alternates the two squares of the checkerboard: (0,0)
					// and (1,1) are even, while (0,1) and (1,0) are odd.
					if((i + j) % 2 == 0) {		// white
						backgroundSprite.spriteName = "tileBg3";
						
						backgroundSprite.color = new Color(0.788f, 1.0f, 1.0f, 0.8f);
						backgroundSprite.color = new Color(0.73f, 0.95f, 0.95f, 0.8f);
						backgroundSprite.color = new Color(0.7f, 0.92f, 0.92f, 1.0f);
						backgroundSprite.color = new Color(TILE_ALPHA, 209.0f / 255.0f, 209.0f / 255.0f, 1.0f);
						backgroundSprite.color = new Color(71.0f / 255.0f, 81.0f / 255.0f, 96.0f / 255.0f, 1.0f);
						backgroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						
						backgroundSprite.alpha = TILE_ALPHA;
					}
					else {	// blue
						backgroundSprite.spriteName = "tileBg3";

						backgroundSprite.color = new Color(142.0f / 255.0f, 234.0f / 255.0f, 253.0f / 255.0f, 0.8f);
						backgroundSprite.color = new Color(128.0f / 255.0f, 220.0f / 255.0f, 240.0f / 255.0f, 0.8f);
						backgroundSprite.color = new Color(120.0f / 255.0f, 212.0f / 255.0f, 232.0f / 255.0f, 1.0f);
						backgroundSprite.color = new Color(95.0f / 255.0f, 187.0f / 255.0f, 207.0f / 255.0f, 1.0f);
						backgroundSprite.color = new Color(110.0f / 255.0f, 122.0f / 255.0f, 137.0f / 255.0f, 1.0f);
						backgroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						
						backgroundSprite.alpha = TILE_ALPHA;
					}
				}
				
				// Cells rejected by NotValidCube keep their tile but get no borders. The neighbour
				// checks below pass indices such as i - 1 = -1 or j + 1 = colum at the grid edge
				// straight to NotValidCube.
				if(NotValidCube(i, j))
					continue;
				
				#region Game Tile Boarders
				
				#region Game Tile Boarders - Phase 1 :draw boarders for map edges
				
				// index_i and index_j pick the "TileBorder_a_b" variant for the two ends of a
				// border. A value is 3 when the diagonal cell beyond that end is valid, 1 when
				// only the cell beside it along the edge is valid, and 2 when both are invalid.
				// Every edge block assigns both values before it uses them, so values carried over
				// from an earlier block are never read.
				int index_i = 0;
				int index_j = 0;
				// Each border piece is pushed 5 units off the cell edge along its own axis, so it
				// sits just outside the tile.
				int boardOffset = 5;
				
				// Edge toward row i - 1, the side with lower local y. The end at column j + 1 sets
				// index_i from (i-1, j+1) and then (i, j+1), and the end at column j - 1 sets
				// index_j the same way. For example, cell (0,2) on the first row always gets this
				// border if NotValidCube rejects row -1.
				if(NotValidCube(i - 1, j)) {		// left		
					if(!NotValidCube(i - 1, j + 1)) {
						index_i = 3;
					}
					else if(!NotValidCube(i, j + 1)) {
						index_i = 1;
					}
					else {
						index_i = 2;
					}
					
					if(!NotValidCube(i - 1, j - 1)) {
						index_j = 3;
					}
					else if(!NotValidCube(i, j - 1)) {
						index_j = 1;
					}
					else {
						index_j = 2;
					}
					
					// Border pieces reuse the background prefab under the tile panel.
					// MakePixelPerfect sizes them from their sprite art rather than from the
					// tileWidth scale given to tiles.
					GameObject bottomBoarder = Instantiate(cubeBackgroundPrefab) as GameObject;
					bottomBoarder.transform.parent = _backgroundTilePanel.transform;
					bottomBoarder.name = "bottomBoarder" + i + "_" + j;
					bottomBoarder.name = "GameBoarder";
					UISprite boarderSprite = bottomBoarder.GetComponent(typeof(UISprite)) as UISprite;
					boarderSprite.spriteName = "TileBorder_" + index_i + "_" + index_j;
					boarderSprite.MarkAsChanged();
					boarderSprite.MakePixelPerfect();
					
					// Anchored at the far column corner, (j+1) * tileWidth + 5, and at the cell's
					// own row height, then turned 180 degrees about z so the piece runs back along
					// this edge.
					bottomBoarder.transform.localPosition = new Vector3((j + 1) * tileWidth + boardOffset, i * tileHeight, 1);
					
					// Every border piece is drawn at half opacity.
					boarderSprite.alpha = 0.5f;
					
					bottomBoarder.transform.Rotate(new Vector3(0, 0, 1), 180);		// left
				}
				
				// Edge toward row i + 1, with higher local y. This mirrors the block above:
				// index_i comes from the j - 1 end and index_j from the j + 1 end.
				if(NotValidCube(i + 1, j)) {		// right
					if(!NotValidCube(i + 1, j - 1)) {
						index_i = 3;
					}
					else if(!NotValidCube(i, j - 1)) {
						index_i = 1;
					}
					else {
						index_i = 2;
					}
					
					if(!NotValidCube(i + 1, j + 1)) {
						index_j = 3;
					}
					else if(!NotValidCube(i, j + 1)) {
						index_j = 1;
					}
					else {
						index_j = 2;
					}
					
					GameObject topBoarder = Instantiate(cubeBackgroundPrefab) as GameObject;
					topBoarder.transform.parent = _backgroundTilePanel.transform;
					topBoarder.name = "topBoarder" + i + "_" + j;
					topBoarder.name = "GameBoarder";
					UISprite boarderSprite = topBoarder.GetComponent(typeof(UISprite)) as UISprite;
					boarderSprite.spriteName = "TileBorder_" + index_i + "_" + index_j;
					boarderSprite.MarkAsChanged();
					boarderSprite.MakePixelPerfect();
					
					// This piece keeps its default rotation, so it is anchored at the near column
					// corner, 5 units back, at the top of the cell, (i+1) * tileHeight.
					topBoarder.transform.localPosition = new Vector3(j * tileWidth - boardOffset, (i + 1) * tileHeight, 1);
					
					boarderSprite.alpha = 0.5f;
				}
				
				// Edge toward column j - 1. The diagonals are now taken across rows: (i-1, j-1) or
				// (i-1, j) sets index_i, and (i+1, j-1) or (i+1, j) sets index_j.
				if(NotValidCube(i, j - 1)) {		// top
					if(!NotValidCube(i - 1, j - 1)) {
						index_i = 3;
					}
					else if(!NotValidCube(i - 1, j)) {
						index_i = 1;
					}
					else {
						index_i = 2;
					}
					
					if(!NotValidCube(i + 1, j - 1)) {
						index_j = 3;
					}
					else if(!NotValidCube(i + 1, j)) {
						index_j = 1;
					}
					else {
						index_j = 2;
					}
					
					GameObject leftBoarder = Instantiate(cubeBackgroundPrefab) as GameObject;
					leftBoarder.transform.parent = _backgroundTilePanel.transform;
					leftBoarder.name = "leftBoarder" + i + "_" + j;
					leftBoarder.name = "GameBoarder";
					UISprite boarderSprite = leftBoarder.GetComponent(typeof(UISprite)) as UISprite;
					boarderSprite.spriteName = "TileBorder_" + index_i + "_" + index_j;
					boarderSprite.MarkAsChanged();
					boarderSprite.MakePixelPerfect();
					
					// Anchored 5 units below the cell's lower-left corner, then turned 90 degrees
					// about z.
					leftBoarder.transform.localPosition = new Vector3(j * tileWidth, i * tileHeight - boardOffset, 1);
					
					boarderSprite.alpha = 0.5f;
					
					leftBoarder.transform.Rotate(new Vector3(0, 0, 1), 90);		// top
				}
				
				
				// Edge toward column j + 1, the mirror of the block above. This piece is anchored
				// 5 units above the cell's upper-right corner and turned 270 degrees.
				if(NotValidCube(i, j + 1)) {		// down
					if(!NotValidCube(i + 1, j + 1)) {
						index_i = 3;
					}
					else if(!NotValidCube(i + 1, j)) {
						index_i = 1;
					}
					else {
						index_i = 2;
					}
					
					if(!NotValidCube(i - 1, j + 1)) {
						index_j = 3;
					}
					else if(!NotValidCube(i - 1, j)) {
						index_j = 1;
					}
					else {
						index_j = 2;
					}
					
					GameObject rightBoarder = Instantiate(cubeBackgroundPrefab) as GameObject;
					rightBoarder.transform.parent = _backgroundTilePanel.transform;
					rightBoarder.name = "rightBoarder" + i + "_" + j;
					rightBoarder.name = "GameBoarder";
					UISprite boarderSprite = rightBoarder.GetComponent(typeof(UISprite)) as UISprite;
					boarderSprite.spriteName = "TileBorder_" + index_i + "_" + index_j;
					boarderSprite.MarkAsChanged();
					boarderSprite.MakePixelPerfect();
					
					rightBoarder.transform.localPosition = new Vector3((j + 1) * tileWidth, (i + 1) * tileHeight + boardOffset, 1);
					
					boarderSprite.alpha = 0.5f;
					
					rightBoarder.transform.Rotate(new Vector3(0, 0, 1), 270);		// right
				}
				#endregion
				
				#endregion
			}
		}
	}

	/// <summary>
	/// [Logic - Background]
	/// Generate the game's background.
	/// </summary>
	private void GenerateGameBackground() {
		// Game Tile Background Gridlines
		GenerateGameTileBackground();
		
		// The two panels are switched on only when _background1Panel is assigned. The legacy
		// active property is used for this.
		if(_background1Panel != null) {
			_background1Panel.gameObject.active = true;
			_backgroundTilePanel.gameObject.active = true;
		}
		
		// These arrays are rebuilt on every call and sized row by colum, so references from an
		// earlier build are dropped.
		_backgroundBlock = new GameObject[row, colum];
		backgroundBlockDestroyFlag = new bool[row, colum];

		// One shadow flag per row and one per column, all false on creation.
		shadowRowFlag = new bool[row];
		shadowColumFlag = new bool[colum];
		for(int i = 0; i < row; i ++) {
			for(int j = 0; j < colum; j ++) {
				// test
				if(testCube) {
					// Debug cubes, created only when testCube is set. They are fixed at 48 by 48,
					// drawn at z -4 rather than the blocks' z 1, and told their grid coordinates.
					GameObject test = Instantiate(cubeTestPrefab) as GameObject;
					test.transform.parent = _backgroundPanel.transform;
					test.transform.localScale = new Vector3(48,48,1);
					test.transform.localPosition = new Vector3(j * tileWidth, i * tileHeight, -4);
					// add test script
					CubeTestScript script = test.GetComponent(typeof(CubeTestScript)) as CubeTestScript;
					script.SetCoordinates(i, j);
				}

				// Every cell gets a block stored in _backgroundBlock before its kind is known. For
				// kinds that later destroy it, the stored entry compares equal to null once Unity
				// finishes the Destroy.
				GameObject backgroundBlockObj = Instantiate(cubeBackgroundPrefab) as GameObject;
				_backgroundBlock[i, j] = backgroundBlockObj;
				backgroundBlockObj.transform.parent = _backgroundPanel.transform;
				backgroundBlockObj.transform.localScale = new Vector3(tileWidth, tileHeight, 1);
				backgroundBlockObj.transform.localPosition = new Vector3(j * tileWidth, i * tileHeight, 1);
				
				UISprite backgroundBlockSprite = backgroundBlockObj.GetComponent(typeof(UISprite)) as UISprite;
				
				// This is a first-match chain, so the order decides what a cell shows when several
				// stage queries are true. All twelve mushroom and mushroom-mud kinds are tested
				// before sun, wall, mud, gold and blank.
				if(StageManager.GetInstance().BackgroundBlockMushroom(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroomMud(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroomMud";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroomMud1(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroomMud1";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroomMud2(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroomMud2";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockMushroom1(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom1";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom1Mud";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud1(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom1Mud1";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud2(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom1Mud2";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockMushroom2(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom2";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom2Mud";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud1(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom2Mud1";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud2(i, j)) {
					backgroundBlockSprite.spriteName = "CubeMushroom2Mud2";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundSun(i, j)) {			// sun tile
					backgroundBlockSprite.spriteName = "cubeSun";
					backgroundBlockSprite.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockWall(i, j)) {
					// Wall cells keep no block, so their _backgroundBlock entry becomes a
					// destroyed object.
					Destroy(backgroundBlockSprite.gameObject);
				}
				else if(StageManager.GetInstance().BackgroundMud(i, j) || StageManager.GetInstance().BackgroundBlankNoFruitMud(i, j) || StageManager.GetInstance().BackgroundBlankFruitBugMud(i, j) || StageManager.GetInstance().BackgroundChainMud(i, j) || StageManager.GetInstance().BackgroundDChainMud(i, j)) {
					backgroundBlockSprite.spriteName = "FruitBgMud1";
					backgroundBlockSprite.alpha = 1.0f;
					
					backgroundBlockSprite.transform.localPosition = new Vector3(backgroundBlockSprite.transform.localPosition.x, backgroundBlockSprite.transform.localPosition.y, backgroundBlockSprite.transform.localPosition.z);
					backgroundBlockSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
				}				
				else if(StageManager.GetInstance().BackgroundMud1(i, j) || StageManager.GetInstance().BackgroundBlankNoFruitMud1(i, j) || StageManager.GetInstance().BackgroundBlankFruitBugMud1(i, j) || StageManager.GetInstance().BackgroundChainMud1(i, j) || StageManager.GetInstance().BackgroundDChainMud1(i, j)) {
					backgroundBlockSprite.spriteName = "FruitBgMud2";
					backgroundBlockSprite.alpha = 1.0f;
					
					backgroundBlockSprite.transform.localPosition = new Vector3(backgroundBlockSprite.transform.localPosition.x, backgroundBlockSprite.transform.localPosition.y, backgroundBlockSprite.transform.localPosition.z);
					backgroundBlockSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
				}
				else if(StageManager.GetInstance().BackgroundMud2(i, j) || StageManager.GetInstance().BackgroundBlankNoFruitMud2(i, j) || StageManager.GetInstance().BackgroundBlankFruitBugMud2(i, j) || StageManager.GetInstance().BackgroundChainMud2(i, j) || StageManager.GetInstance().BackgroundDChainMud2(i, j)) {
					backgroundBlockSprite.spriteName = "FruitBgMud3";
					backgroundBlockSprite.alpha = 1.0f;
					
					backgroundBlockSprite.transform.localPosition = new Vector3(backgroundBlockSprite.transform.localPosition.x, backgroundBlockSprite.transform.localPosition.y, backgroundBlockSprite.transform.localPosition.z);
					backgroundBlockSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
				}
				else if(StageManager.GetInstance().BackgroundMud3(i, j) || StageManager.GetInstance().BackgroundBlankNoFruitMud3(i, j) || StageManager.GetInstance().BackgroundBlankFruitBugMud3(i, j)) {
					backgroundBlockSprite.spriteName = "FruitBgMud3";
					backgroundBlockSprite.alpha = 1.0f;
					
					backgroundBlockSprite.transform.localPosition = new Vector3(backgroundBlockSprite.transform.localPosition.x, backgroundBlockSprite.transform.localPosition.y, backgroundBlockSprite.transform.localPosition.z);
					backgroundBlockSprite.depth = GAME_BACKGROUND_SPLASH_GAP;
				}
				else if(StageManager.GetInstance().BackgroundBlockGold(i, j)) {
					backgroundBlockSprite.alpha = 0.0f;
					Destroy(backgroundBlockSprite.gameObject);
				}
				else if(StageManager.GetInstance().BackgroundBlockBlank(i, j)) {
					backgroundBlockSprite.alpha = 0.0f;
					Destroy(backgroundBlockSprite.gameObject);
				}
				else {
					backgroundBlockSprite.alpha = 0.0f;
					Destroy(backgroundBlockSprite.gameObject);
				}

			}
		}
		
		// Runs only after the block grid and the fresh shadow flags exist.
		SetAllCubePowerUnShadow();
	}

    #region GC 
    // [Misc] - Coordinates
    public Vector3 GetCubePosition(int x, int y) {
        // Returns the centre of cell (x = row, y = column) in game-panel local space. This is half
        // a tile past the corner anchors used for tiles. With 60 by 60 tiles, (2,3) gives (210,
        // 150, -0.5).
        return new Vector3(y * tileWidth + tileWidth / 2, x * tileHeight + tileHeight / 2, -0.5f);
    }

    public Vector3 GetCubeWorldPosition(int x, int y) {
        // The world version scales the tile size by this GameEngine's localScale and adds
        // _gamePanel's world position. With scale 0.5 and 60-unit tiles, each cell spans 30 world
        // units.
        float tWidth = tileWidth * transform.localScale.x;
        float tHeight = tileHeight * transform.localScale.y;
        return new Vector3(_gamePanel.transform.position.x + y * tWidth + tWidth / 2, _gamePanel.transform.position.y + x * tHeight + tHeight / 2, -0.5f);
    }

    public float GetCubeMoveSpeed() {
        // Distance to move during this frame. GetCubeFallSpeed returns the unscaled per-second
        // value.
        return _cubeMoveSpeed * Time.deltaTime;
    }

    public float GetCubeFallSpeed() {
        return _cubeMoveSpeed;
    }
    #endregion

    #region Special Cubes OP
    private bool CubeChain(int xCo, int yCo) {
        // A cell counts as chained only when the stage marks a chain there and a live cube object
        // occupies it. A null or destroyed object makes the second test false.
        return StageManager.GetInstance().BackgroundBlockChain(xCo, yCo) && _cubeData[xCo, yCo];
    }

    private bool CubeDChain(int xCo, int yCo) {
        return StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo) && _cubeData[xCo, yCo];
    }
    #endregion

    #region Matrix Detection
    /// <summary>
    /// Scans the column from row 0 upward and keeps the last row that is not wall, bug or
    /// fixed-trapped fruit. The local row variable shadows the field, which is why the bound reads
    /// this.row. If no row qualifies, the result stays 0. For example, if the column's highest
    /// usable row is 7 and GetToppestRow returns 9, the answer is false.
    /// </summary>
    public bool CanTouchToppestRow(int yCo) {
        int row = 0;
        for (int i = 0; i < this.row; i++) {
            if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo))
                if (!IsCubeBug(i, yCo))
                    if (!IsFixedTrappedFruit(i, yCo))
                        row = i;
        }

        if (row >= GetToppestRow())
            return true;

        return false;
    }

    public int GetToppestRow() {
        // Scans from the highest row downward and returns the first row with any usable cell in
        // it. If nothing qualifies it returns 0, which callers cannot tell apart from row 0 being
        // the top usable row.
        for (int i = row - 1; i >= 0; i--) {
            for (int j = 0; j < colum; j++) {
				// Note that: only exclude the wall and bug. Maybe more cube type might needed to be removed.
                if (!StageManager.GetInstance().BackgroundBlockWall(i, j))
                    if (!IsCubeBug(i, j))
                        if (!IsFixedTrappedFruit(i, j))
						{
                            return i;	// get 1st row except wall & bug
						}
            }
        }

        return 0;
    }
    #endregion

    /// <summary>
    /// Cubes whose row coordinate is at or past row are first collected and then removed. Removing
    /// them from allCubes inside the first foreach would make the ArrayList enumerator throw.
    /// </summary>
    private void DestoryCubesAboveRow() {
        ArrayList cubeToBeRemove = new ArrayList();
        foreach (GameObject cube in allCubes) {
            GameCube script = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (script.GetCOX() >= row)
                cubeToBeRemove.Add(cube);
        }

        foreach (GameObject cube in cubeToBeRemove) {
            allCubes.Remove(cube);
            Destroy(cube);
        }
    }

    private void CheckEmptyCubeAll() {
        // Scans rows upward from the window start. Each empty cell that is not wall, mud-trapped,
        // bug, or already the target of a moving cube gets FallOneLevel.
        for (int i = _currentWindowStartRow; i < row; i++) {
            for (int j = 0; j < colum; j++) {
                if(!StageManager.GetInstance().BackgroundBlockWall(i, j) && !StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(i, j) && !IsCubeBug(i, j) && !HaveCubeWithTarget(i, j) && !_cubeData[i, j])
                    FallOneLevel(i, j);
            }
        }
	}

    /// <summary>
    /// Does nothing while the view window is moving. It looks for an empty playable cell whose row
    /// i + 1 is a wall and pulls a cube in diagonally from row i + 1, column j - 1 or j + 1.
    /// </summary>
    private bool CheckEmptyCubeSlide() {
        if (IsViewWindowMoving())
            return false;
			
		// special wall at bottom things
		for (int i = _currentWindowStartRow; i < row; i++) {
            for (int j = 0; j < colum; j++) {
                if(!StageManager.GetInstance().BackgroundBlockWall(i, j) && !HaveCubeWithTarget(i, j) && !_cubeData[i, j]) {
					if(StageManager.GetInstance().BackgroundBlockWall(i + 1, j)) {
	                    bool radomeRLMode;		// TRUE: right -> left; FALSE: left -> right
						// Random.Range with integer bounds 1 and 3 returns 1 or 2, so each
						// direction order is chosen about half the time.
						if(UnityEngine.Random.Range(1,3) == 1) {
							radomeRLMode = true;
						}
						else {
							radomeRLMode = false;
						}

						// random right -> left
						if(radomeRLMode) {
		                    // try right-down position
		                    if (CubeValid(i + 1, j - 1)) {
		                        GameCube cube = _cubeData[i + 1, j - 1].GetComponent(typeof(GameCube)) as GameCube;
								// The neighbour cube is retargeted to (i, j) and animated there.
								cube.SetGameCoordinate(i, j);
		                        cube.StartMove(1.0f);
		
		                        // The cell the cube vacated gets FallOneLevel so it can be
		                        // refilled.
		                        FallOneLevel(i + 1, j - 1);
		
		                        // Returns after the first slide, so one call moves at most one
		                        // cube.
		                        return true;
		                    }
		                    // try left-down position
		                    if (CubeValid(i + 1, j + 1)) {
		                        GameCube cube = _cubeData[i + 1, j + 1].GetComponent(typeof(GameCube)) as GameCube;
								cube.SetGameCoordinate(i, j);
		                        cube.StartMove(1.0f);
		
		                        FallOneLevel(i + 1, j + 1);
		
		                        return true;
		                    }
						}
						else {		// left to right
							// try left-down position
		                    if (CubeValid(i + 1, j + 1)) {
		                        GameCube cube = _cubeData[i + 1, j + 1].GetComponent(typeof(GameCube)) as GameCube;
								cube.SetGameCoordinate(i, j);
		                        cube.StartMove(1.0f);
		
		                        FallOneLevel(i + 1, j + 1);
		
		                        return true;
		                    }
		                    // try right-down position
		                    if (CubeValid(i + 1, j - 1)) {
		                        GameCube cube = _cubeData[i + 1, j - 1].GetComponent(typeof(GameCube)) as GameCube;
								cube.SetGameCoordinate(i, j);
		                        cube.StartMove(1.0f);
		
		                        FallOneLevel(i + 1, j - 1);
		
		                        return true;
		                    }
						}
					}
                }
            }
        }
		
		// False means no slide happened anywhere in the window.
		return false;
	}

    public void CheckDisappearAfterBossAttack() {
		// Started by name, so the coroutine runs on this MonoBehaviour and its delay does not
		// block the caller.
		StartCoroutine("CheckDisappearAfterBossAttackCo");
	}
	
	private IEnumerator CheckDisappearAfterBossAttackCo () {
		// After 0.95 seconds the board is checked, and if CheckIfCanSwitch finds no possible
		// switch, the game is reinitialised through GameReinit.
		yield return new WaitForSeconds(0.95f);
        if (!CheckIfCanSwitch()) {
			Debug.Log("There is no swich after boss attack you can do. Should restart this game!!!");
			GameReinit();
		} 
	}

    #region Fruit OP
    /// <summary>
    /// Rows below _currentWindowStartRow count as invalid, along with out-of-range, wall,
    /// mud-trapped and bug cells.
    /// </summary>
    private bool IsValidXY(int xCo, int yCo) {
        if (xCo < _currentWindowStartRow || xCo >= row)
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
            return false;
        if (StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo))
            return false;
        if (IsCubeBug(xCo, yCo))
            return false;
		
        return true;
    }

    private void SyncCubeDatas() {
		GameCube script;
		// Asks each tracked cube to OutputUpdate. Unlike CheckBugDuplicate, there is no null check
		// on the entries.
		foreach(GameObject cube in allCubes) {
			script = cube.GetComponent(typeof(GameCube)) as GameCube;
			script.OutputUpdate();
		}
	}

    /// <summary>
    /// The same cell rules as IsValidXY, plus no mushroom. The cell must also hold a cube that is
    /// not power, enemy, bug, pig, flower, chained or diamond.
    /// </summary>
    private bool CheckFruitCanMoveTo(int xCo, int yCo) {
        if (xCo < _currentWindowStartRow || xCo >= row)
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
            return false;
        if (StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo))
            return false;
        if (IsCubeBug(xCo, yCo))
            return false;
        if (StageManager.GetInstance().BackgroundBlockMushroomAll(xCo, yCo))
            return false;
        if (_cubeData[xCo, yCo] == null)
            return false;
        GameCube script = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (script.IsPowerCube())
            return false;
        if (script.IsEnemyCube())
            return false;
        if (script.IsBugCube())
            return false;
        if (script.IsPigCube())
            return false;
        if (script.IsFlowerCube())
            return false;
        if (script.IsChained())
            return false;
        if (script.IsDiamondCube()) 
            return false;
		return true;
    }

    /// <summary>
    /// Repeats the CheckFruitCanMoveTo tests and returns silently if any of them fails.
    /// </summary>
    private void MoveFruitsTo(GameObject fruitObj, int xCo, int yCo) {
        if (xCo < _currentWindowStartRow || xCo >= row)
            return;
        if (yCo < 0 || yCo >= colum)
            return;
        if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
            return;
        if (StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo))
            return;
        if (IsCubeBug(xCo, yCo))
            return;
        if (StageManager.GetInstance().BackgroundBlockMushroomAll(xCo, yCo))
            return;
        if (_cubeData[xCo, yCo] == null)
            return;
        GameCube script = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (script.IsPowerCube())
            return;
        if (script.IsEnemyCube())
            return;
        if (script.IsBugCube())
            return;
        if (script.IsPigCube())
            return;
        if (script.IsFlowerCube())
            return;
        if (script.IsChained())
            return;
        if (script.IsDiamondCube()) 
            return;
        // The two cubes swap grid coordinates. For example, with fruitObj at (3,2) and the target
        // cube at (4,2), the target is sent to (3,2) and fruitObj to (4,2).
        int coX = script.GetCOX();
        int coY = script.GetCOY();
        GameCube script2 = fruitObj.GetComponent(typeof(GameCube)) as GameCube;
        int newCoX = script2.GetCOX();
        int newCoY = script2.GetCOY();

        // A fruitObj whose TrappedType is CUBE_TRAPPED_NONBREAKABLESMALL cancels the swap. This is
        // checked only after the target passes its tests.
        if (script2.TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
            return;

        script.SetGameCoordinate(newCoX, newCoY);
        script.StartMoveSlow();

        script2.SetGameCoordinate(coX, coY);
        script2.StartMoveSlow();
        // Set only when a swap has actually started.
        _fruitMovingFlag = true;
    }
    #endregion

    #region Bug OP

    /// <summary>
    /// Backing flag read by CheckBugDuplicate. While it is true, no bug spreads.
    /// </summary>
    public bool BugDestroyed
    {
        get { return _bugDestroyed; }
        set { _bugDestroyed = value; }
    }

    /// <summary>
    /// Source and target must both lie inside the visible window rows and the column range.
    /// </summary>
    public bool BugDuplicateToCube(int xCo, int yCo, int tX, int tY)
    {
        if (xCo < _currentWindowStartRow || xCo >= row)
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (tX < _currentWindowStartRow || tX >= row)
            return false;
        if (tY < 0 || tY >= colum)
            return false;
        // For an empty target, a new type-26 cube is created only if _data is 0 there and the cell
        // is neither wall nor mushroom.
        if (_cubeData[tX, tY] == null)
        {
            if (_data[tX, tY] == 0 && !StageManager.GetInstance().BackgroundBlockWall(tX, tY) && !StageManager.GetInstance().BackgroundBlockMushroomAll(tX, tY))
            {
                GameObject newCube = Instantiate(cubePrefab) as GameObject;
                newCube.transform.parent = _gamePanel.transform;
                newCube.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                GameCube newCubeScript = newCube.GetComponent(typeof(GameCube)) as GameCube;
                // The new cube starts at the source cell's position and is sent to the target, so
                // it slides out from the source. It is added to allCubes and reported through
                // NotifyCubeBirth.
                newCubeScript.transform.localPosition = GetCubePosition(xCo, yCo);
                newCubeScript.SetGameCoordinate(tX, tY);
                newCubeScript.SetCubeType(26, false);
                
                newCubeScript.StartMoveSlow();
                allCubes.Add(newCube);

                NotifyCubeBirth(newCube, 26, tX, tY);
                return true;
            }

            return false;
        }

        GameCube script = _cubeData[tX, tY].GetComponent(typeof(GameCube)) as GameCube;
        // An occupied target is refused if it is a special kind, trapped, chained, or still
        // moving, destroying or falling.
        if (script.IsBugCube() || script.IsPigCube() || script.IsFlowerCube() || script.IsEggCube() || script.IsPowerCube() || script.Trapped || script.IsDiamondCube() || script.IsEnemyCube())
            return false;

        if (script.IsMoving() || script.IsDestroying() || script.IsFalling())
            return false;
        if (script.IsChained())
			return false;
		
        // The existing cube is snapped to the source position, turned into type 26 and slid back
        // to its own cell.
        script.transform.localPosition = GetCubePosition(xCo, yCo);
        script.SetCubeType(26, false);
        
        script.StartMoveSlow();
        return true;
    }

    /// <summary>
    /// Tries to spread once from one bug cube into a neighbouring cell.
    /// </summary>
    public void CheckBugDuplicate()
    {
        GameCube script;
        int coX;
        int coY;
        ArrayList bugList = new ArrayList();
        if (BugDestroyed)
            return;

        foreach (GameObject cube in allCubes) {
            if (cube == null) continue;
            script = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (script.IsBugCube())
                bugList.Add(cube);
        }

        if (bugList.Count <= 0)
            return;

        // Starts at a random bug and then cycles through bugList, so each bug is tried at most
        // once. For example, with 3 bugs and rnd 2, the order is 2, 0, 1.
        int rnd = UnityEngine.Random.Range(0, bugList.Count);
        for (int i = 0; i < bugList.Count; i++)
        {
            script = (bugList[rnd] as GameObject).GetComponent(typeof(GameCube)) as GameCube;
            coX = script.GetCOX();
            coY = script.GetCOY();
            // Each bug tries all four neighbours, starting from a random direction. With iRnd 3
            // the order is row - 1, column - 1, column + 1, row + 1.
            int iRnd = UnityEngine.Random.Range(0, 4);
            for (int j = 0; j < 4; j++)
            {
                switch (iRnd)
                {
                    case 0:
                        // The first success returns, so each call adds or converts at most one
                        // cube.
                        if (BugDuplicateToCube(coX, coY, coX, coY - 1))
							return;
                        break;
                    case 1:
						if (BugDuplicateToCube(coX, coY, coX, coY + 1))
							return;
                        break;
                    case 2:
						if(BugDuplicateToCube(coX, coY, coX + 1, coY))
							return;
                        break;
                    case 3:
						if (BugDuplicateToCube(coX, coY, coX - 1, coY))
							return;
                        break;
                    default:
                        break;
                }

                iRnd++;
                if (iRnd >= 4)
                    iRnd = 0;
            }

            rnd++;
            if (rnd >= bugList.Count)
                rnd = 0;
        }
    }
    #endregion

    #region Fruit Check
    /// <summary>
    /// Checks the whole grid from row 0 rather than from the window start. Any cube whose type
    /// value is 7 or less counts as a fruit.
    /// </summary>
    public bool IsValidFruit(int xCo, int yCo) {
        if (xCo < 0 || xCo >= row)
            return false;
        if (yCo < 0 || yCo >= colum)
            return false;
        if (cubesScriptReflection[xCo, yCo] == null)
            return false;
        if (cubesScriptReflection[xCo, yCo].GetCubeType() <= 7) {
            return true;
        }

        return false;
    }
    #endregion

    #region Piggy Relative
    public bool HavePigs() {
        // Only pig-mode stages can report pigs. The scan covers the visible window, and only cells
        // with a positive type and a script are looked at.
        if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_PIG)
        {
			if(DestroyingCubes)
				return false;	// fix pig switch bug during switch time
			
			// While the game is reinitialising, no pigs are reported.
			if(IsGameReiniting())
				return false;
			
            for (int i = _currentWindowStartRow; i < row; i++)
            {
                for (int j = 0; j < colum; j++)
                {
                    if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null)
                        if (cubesScriptReflection[i, j].IsPigCube())
                            return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Calls DestoryPig on every pig in the window, and only in pig mode.
    /// </summary>
    public void DestoryAllPigs() {
        if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_PIG)
        {
            for (int i = _currentWindowStartRow; i < row; i++)
            {
                for (int j = 0; j < colum; j++)
                {
                    if (cubesTypeReflection[i, j] > 0 && cubesScriptReflection[i, j] != null)
                        if (cubesScriptReflection[i, j].IsPigCube())
							cubesScriptReflection[i, j].DestoryPig();
                }
            }
        }
    }

    /// <summary>
    /// New pigs are made only once none remain on the board.
    /// </summary>
    public void CheckPigDuplicate() {
		if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_PIG) {
			if(HavePigs())
				return;
			int dupCount = 0;
			// dupCount is the smaller of 3 and the pigs still needed. PigNum 8 with PigTarget 10
			// gives 2; PigNum 2 gives 3. A PigNum at or above the target gives 0 or less, and the
			// loop makes none.
			if ((StageManager.GetInstance().PigNum + 3) > StageManager.GetInstance().PigTarget)
				dupCount = StageManager.GetInstance().PigTarget - StageManager.GetInstance().PigNum;
			else
				dupCount = 3;

			// duplicate pig
			GameObject pickedFruit;
			GameCube pickedFruitScript;
			int _tmpX, _tmpY;
			
			for(int i = 0; i < dupCount; i++)
			{
				// The coordinates returned by GetARandomFruit are not used here.
				pickedFruit = GetARandomFruit(out _tmpX, out _tmpY);
				pickedFruitScript = pickedFruit.GetComponent(typeof(GameCube)) as GameCube;
				// The fruit is nudged 20 units down in local y, turned into type 57, and
				// StartMoveSlow is started from that offset.
				pickedFruitScript.transform.localPosition = new Vector3(pickedFruitScript.transform.localPosition.x, pickedFruitScript.transform.localPosition.y - 20, pickedFruitScript.transform.localPosition.z);
				pickedFruitScript.SetCubeType(57, false);
				pickedFruitScript.StartMoveSlow();
			}
		}
    }
    #endregion
}
