/*
 * Resolves hits on board cells and answers the questions the falling logic asks about each cell,
 * with xCo as the row index checked against row and yCo as the column index checked against colum.
 * CheckDestroyTypeWall reads the cell's background state from StageManager, lowers the first
 * matching block by one stage, swaps the cell's UISprite, and plays an effect and a sound. A cell
 * with no matching block has the hit passed on to the enemy, bug, flower, pumpkin and fruit
 * handlers. NotifyFalling and NotifyDestroying let cubes clear their entries in _cubeData and
 * _data, and AddFalling and RemoveFalling maintain fallingCubes. CanSlideFromRight,
 * CanSlideFromLeft and DoNotHaveCubesAbove call each other to decide whether a cell can be fed
 * from above or diagonally, and each call in that cycle looks at a strictly higher row.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour {

	// target is the target wall
	private void CheckDestroyTypeWall(int xCo, int yCo)
	{
		// Rows below _currentWindowStartRow are ignored as well as those past row, so a hit
		// outside the current window changes nothing.
		if (xCo < _currentWindowStartRow || xCo >= row) {
			return;
		}
		if (yCo < 0 || yCo >= colum) {
			return;
		}
		
		// The branches form one chain and only the first match runs, so each call lowers a block
		// by at most one stage. For example, a Mushroom2Mud cell becomes Mushroom1Mud on this
		// call, and only a later call can take it to MushroomMud. The Wall2 branch does not read
		// backgroundBlockDestroyFlag, but every mushroom branch does.
		if (StageManager.GetInstance().BackgroundBlockWall2(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
			// MarkAsChanged makes NGUI rebuild the widget, so the new sprite name and full alpha
			// appear on screen.
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "cubeBackground7";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			GameObject effect = GameObject.Instantiate( DestroyWallEffectPrefab ) as GameObject;
			// The effect is not parented here and is placed 0.1 along negative z from the wall's
			// world position.
			effect.transform.position = new Vector3 (targetWall.transform.position.x, targetWall.transform.position.y, targetWall.transform.position.z - 0.1f);
		}

		else if(StageManager.GetInstance().BackgroundBlockMushroom2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			// The flag is set first. While it stays true for this cell, every mushroom branch is
			// skipped and a repeat hit falls through to the final else branch instead of lowering
			// the block again.
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlockMushroom1(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroom1";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			// Mushroom downgrades play PlayMushroomDowngradeEffect at the sprite's position
			// instead of instantiating DestroyWallEffectPrefab.
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroom1Mud";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud1(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroom1Mud1";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom2Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud2(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroom1Mud2";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlockMushroom1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			// The cell's stored state is set with SetBackgroundWall1. Later checks in this file
			// read that state through StageManager, not the sprite name.
			StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroom";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroomMud";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud1(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud1(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroomMud1";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroom1Mud2(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud2(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "CubeMushroomMud2";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			this.PlayMushroomDowngradeEffect(targetWall.transform.position);
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
		}
		
		else if(StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo) && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			// This is the final mushroom stage: the cell becomes blank, its sprite object is
			// destroyed, and the wall-destroyed notification runs.
			StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "cubeBackground";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			GameObject effect = GameObject.Instantiate( DestroyWallEffectPrefab ) as GameObject;
			// The effect is parented to _gamePanel rather than to the cell sprite, so it survives
			// the Destroy of that sprite's object below.
			effect.transform.parent = _gamePanel.transform;
			// The effect is shifted half a tile right and up, with tile size converted to world
			// units by PixelDist. For example, PixelDist 0.01 and tileWidth 60 move it 0.3 along
			// x. It also sits 0.01 along negative z from the sprite.
			effect.transform.position = new Vector3 (targetWall.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth/2, targetWall.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight/2, targetWall.transform.position.z - 0.01f);
			// Scale is taken from tileWidth and tileHeight, read through GetInstance().
			effect.transform.localScale = new Vector3(GetInstance().tileWidth, GetInstance().tileHeight, 1.0f);
			// Unity removes the object at the end of the frame, so the sprite's transform read
			// above was still valid when the effect was placed.
			GameObject.Destroy(targetWall.gameObject);
			
			// The effect's sprite is switched to "splitMushroom" after it is created, so the wall
			// effect prefab is reused with mushroom art.
			UISprite effectSprite = (effect.GetComponent(typeof(UISprite))) as UISprite;
			effectSprite.spriteName = "splitMushroom";
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
			
			// The same cell is passed as both coordinate pairs.
			this.NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}

		else if(StageManager.GetInstance().BackgroundBlankMushroomMud(xCo, yCo)  && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			// Mud variants keep the cell's sprite and turn it into mud art instead of destroying
			// it. They play the same split effect as the blank case but call
			// NotifyMushroomDestroyed.
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundMud(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "FruitBgMud1";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			targetWall.transform.localPosition = new Vector3( targetWall.transform.localPosition.x,
			                                 targetWall.transform.localPosition.y,
			                                 targetWall.transform.localPosition.z);
			
			// The mud sprite stays on the board at NGUI depth GAME_BACKGROUND_SPLASH_GAP (10).
			targetWall.depth = GAME_BACKGROUND_SPLASH_GAP;
			
			GameObject effect2 = GameObject.Instantiate( DestroyWallEffectPrefab ) as GameObject;
			effect2.transform.parent = _gamePanel.transform;
			effect2.transform.position = new Vector3 (targetWall.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth/2, targetWall.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight/2, targetWall.transform.position.z - 0.01f);
			effect2.transform.localScale = new Vector3(GetInstance().tileWidth, GetInstance().tileHeight, 1.0f);
			
			UISprite effectSprite = (effect2.GetComponent(typeof(UISprite))) as UISprite;
			effectSprite.spriteName = "splitMushroom";
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
			
			this.NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroomMud1(xCo, yCo)  && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			// This branch follows the same pattern as the MushroomMud branch: the Mud1 variant
			// becomes Mud1 with the "FruitBgMud2" sprite.
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundMud1(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "FruitBgMud2";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			targetWall.transform.localPosition = new Vector3( targetWall.transform.localPosition.x,
			                                 targetWall.transform.localPosition.y,
			                                 targetWall.transform.localPosition.z);
			
			targetWall.depth = GAME_BACKGROUND_SPLASH_GAP;
			
			GameObject effect2 = GameObject.Instantiate( DestroyWallEffectPrefab ) as GameObject;
			effect2.transform.parent = _gamePanel.transform;
			effect2.transform.position = new Vector3 (targetWall.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth/2, targetWall.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight/2, targetWall.transform.position.z - 0.01f);
			effect2.transform.localScale = new Vector3(GetInstance().tileWidth, GetInstance().tileHeight, 1.0f);
			
			UISprite effectSprite = (effect2.GetComponent(typeof(UISprite))) as UISprite;
			effectSprite.spriteName = "splitMushroom";
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
			
			this.NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
		}
		else if(StageManager.GetInstance().BackgroundBlankMushroomMud2(xCo, yCo)  && backgroundBlockDestroyFlag[xCo, yCo] == false)
		{
			// This branch follows the same pattern again: the Mud2 variant becomes Mud2 with the
			// "FruitBgMud3" sprite.
			backgroundBlockDestroyFlag[xCo, yCo] = true;
			StageManager.GetInstance().SetBackgroundMud2(xCo, yCo);
			UISprite targetWall = (_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite))) as UISprite;
			targetWall.spriteName = "FruitBgMud3";
			targetWall.alpha = 1.0F;
			targetWall.MarkAsChanged();
			
			targetWall.transform.localPosition = new Vector3( targetWall.transform.localPosition.x,
			                                 targetWall.transform.localPosition.y,
			                                 targetWall.transform.localPosition.z);
			
			targetWall.depth = GAME_BACKGROUND_SPLASH_GAP;
			
			GameObject effect2 = GameObject.Instantiate( DestroyWallEffectPrefab ) as GameObject;
			effect2.transform.parent = _gamePanel.transform;
			effect2.transform.position = new Vector3 (targetWall.transform.position.x + MyUIRoot.GetInstance().PixelDist * tileWidth/2, targetWall.transform.position.y + MyUIRoot.GetInstance().PixelDist * tileHeight/2, targetWall.transform.position.z - 0.01f);
			effect2.transform.localScale = new Vector3(GetInstance().tileWidth, GetInstance().tileHeight, 1.0f);
			
			UISprite effectSprite = (effect2.GetComponent(typeof(UISprite))) as UISprite;
			effectSprite.spriteName = "splitMushroom";
			MusicManager.GetInstance().PlaySE(1, GAME_BACKGROUND_SPLASH_GAP, 1);
			
			this.NotifyMushroomDestroyed(xCo, yCo, xCo, yCo);
		}
		else
		{
			// This branch is reached when no block branch matched, including a mushroom cell whose
			// destroy flag is already set. Each handler receives the same cell, in this fixed
			// order.
			DestroyEnemyWithTarget(xCo, yCo);
			DestroyBugWithTarget(xCo, yCo);
			GrowFlowerWithTarget(xCo, yCo);
			GrowPumpkinWithTarget(xCo, yCo);
			IncreaseFruitsOutputWithTarget(xCo, yCo);
		}
		
	}

	private void UpdateCubeObject(int xCo, int yCo)
	{
	}
	
	// Call by CubeManager if a cube is falling
	public void NotifyFalling(int xCo, int yCo, GameObject cube)
	{
		// Unlike CheckDestroyTypeWall, the lower row bound here is 0, not the window start.
		if (xCo < 0 || xCo >= row) {
			return;
		}
		if (yCo < 0 || yCo >= colum) {
			return;
		}
		
		// The slot is cleared only if it still holds this cube, so a cube leaving a slot that
		// another cube already occupies does not wipe the newcomer. The cube must not be null,
		// because Equals is called on it.
		if (cube.Equals(_cubeData[xCo, yCo])) {
			_cubeData[xCo, yCo] = null;
		}
	}
	
	public void NotifyDestroying(int xCo, int yCo, GameObject cube)
	{
		// There is no range check here, so callers must pass coordinates inside _data. The cube
		// argument is not read.
		_data[xCo,yCo] = -1;
	}
	

	
	
	private void birthOneCube( int colum )
	{

	}
	
	
	private void birthOneCubeDo( int colum )
	{

	}
	




	
	/// <summary>
	/// Add countable falling cubes 
	/// </summary>
	/// <param name="obj">Object.</param>
	private void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}
	
	/// <summary>
	/// Removes the falling cubes recorder 
	/// </summary>
	/// <param name="obj">Object.</param>
	private void RemoveFalling(GameObject obj)
	{
		// Removing an object that was never recorded does nothing.
		if (fallingCubes.Contains(obj)) {
			fallingCubes.Remove(obj);
		}
	}
	
	// Call this API before you move a cube
	// target is the target wall of the cube
	private bool CanSlideFromRight (int xCo, int yCo) {
		
		// The limits keep the diagonal source (xCo+1, yCo+1) on the board. For example, with row 9
		// and colum 7, xCo can reach 7 and yCo can reach 5.
		if (xCo < 0 || xCo >= row - 1) {
			return false;
		}
		if (yCo < 0 || yCo >= colum - 1) {
			return false;
		}
		//	1    0
		//	2    *
		if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo) || IsCubeBug(xCo, yCo) || StageManager.GetInstance().BackgroundBlockMushroomAll(xCo, yCo))
		{
			return false;
		}
		// A blocked source cell cannot feed the target, whatever lies above it.
		if (StageManager.GetInstance().BackgroundBlockWall(xCo + 1, yCo + 1) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo + 1, yCo + 1) || IsCubeBug(xCo + 1, yCo + 1) || StageManager.GetInstance().BackgroundBlockMushroomAll(xCo + 1, yCo + 1))
		{
			return false;
		}
		// A slide is allowed only when the source has a cube or something that can still supply
		// one. A true result means nothing would arrive from there.
		if (DoNotHaveCubesAbove(xCo + 1, yCo + 1))
		{
			return false;
		}
		return true;
	}
	
	private bool CanSlideFromLeft (int xCo, int yCo) {
		
		if (xCo < 0 || xCo >= row - 1) {
			return false;
		}
		// yCo starts at 1 so the source column yCo-1 is never negative. The upper bound is colum,
		// because only the lower column is used.
		if (yCo < 1 || yCo >= colum) {
			return false;
		}
		
		//	0   1
		//	*   2
		if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo) || IsCubeBug(xCo, yCo) || StageManager.GetInstance().BackgroundBlockMushroomAll(xCo, yCo))
		{
			return false;
		}
		if (StageManager.GetInstance().BackgroundBlockWall(xCo + 1, yCo - 1) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo + 1, yCo - 1) || IsCubeBug(xCo + 1, yCo - 1) || StageManager.GetInstance().BackgroundBlockMushroomAll(xCo + 1, yCo - 1))
		{
			return false;
		}
		// This uses the same supply test as CanSlideFromRight, applied to the source at (xCo+1,
		// yCo-1).
		if (DoNotHaveCubesAbove(xCo + 1, yCo - 1))
		{
			return false;
		}
		return true;
	}
	
	private bool DoNotHaveCubesAbove(int xCo, int yCo)
	{
		bool isDebug = false;
		
		if (isDebug)
		{
			Debug.Log("DoNotHaveCubesAbove   enter [" + xCo + "," + yCo + "]");
		}
		
		bool result = true; // assume pass the test
		// Out-of-range cells return false, the same answer as when cubes are present.
		if (xCo < 0 || xCo >= row) {
			return false;
		}
		if (yCo < 0 || yCo >= colum) {
			return false;
		}
			
			// A blocked cell counts as having cubes, so no caller treats it as an empty,
			// unsupplied source.
			if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(xCo, yCo)  || IsCubeBug(xCo, yCo) || StageManager.GetInstance().BackgroundBlockMushroomAll(xCo, yCo))
			{
				if (isDebug)
				{
					Debug.Log("DoNotHaveCubesAbove  FALSE  wall block");
				}
				return false; // have cubes
			}
			
			// A cube at the cell itself means something is present.
			if (HaveCubeWithTargetExChained(xCo, yCo) == true)
			{
				if (isDebug)
				{
					Debug.Log("DoNotHaveCubesAbove  FALSE  HaveCubeWithTarget");
				}
			
				return false; // have cubes
			}
			
			
			bool blockerFound = false;
			
			// The scan walks up the same column row by row and stops at the first blocker. For
			// example, with row 9 and cell (3,2), a wall at (5,2) ends the scan after checking
			// (4,2) only.
			for (int ii = xCo + 1; ii < row; ii++)
			{
				if (HaveCubeWithTargetExChained(ii, yCo) == true)
				{
					if (isDebug)
					{
						Debug.Log("DoNotHaveCubesAbove  HaveCubeWithTarget [" + ii + "," + yCo + "]");
					}
		
					return false;
				}
				
				if (StageManager.GetInstance().BackgroundBlockWall(ii, yCo) || StageManager.GetInstance().BackgroundBlockTrappedInMudFruit(ii, yCo)  || IsCubeBug(ii, yCo) || StageManager.GetInstance().BackgroundBlockMushroomAll(ii, yCo))
				{
					blockerFound = true;
					break;
				}
				
				// An empty cell above that could receive a cube diagonally counts as a supply.
				// This calls back into the slide checks, which test DoNotHaveCubesAbove at row
				// ii+1 and scan from ii+2, so the recursion climbs strictly upward and stops at
				// row.
				if (CanSlideFromLeft(ii, yCo) || CanSlideFromRight(ii, yCo))
				{
					if (isDebug)
					{
						Debug.Log("DoNotHaveCubesAbove  FALSE  CanSlideFromLeft or right");
					}
		
					return false;
				}
			}
			
			// Whether the scan hit a blocker or reached the top row, the result is true, because
			// no cube and no diagonal supply was found along the way.
			if (blockerFound == false)
			{
				return true;
			}
			else
			{
				return true;
			}
	}
}
