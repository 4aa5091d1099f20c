/*
 * Applies power blasts to the board and holds the engine's shared status checks.
 * DestroyCubeByPower peels one background layer (a mushroom level or a mud variant) from a cell,
 * or passes the hit to the cube there when no layer applies. MoveCubePowerTo places the bomb
 * object and records its power and cell in _cubePower, _cubePowerX and _cubePowerY.
 * NotifyCubePowerInvoked reads those fields and turns the bomb into row and column pieces through
 * InvokeRowPowerAt and InvokeColumPowerAt, so it does nothing until MoveCubePowerTo has run. The
 * rest of the file keeps flying-object counters, Covered flags over allCubes, pending win/lose
 * flags, and random or neighbouring cube picks over the grids _data and _cubeData.
 */
using System;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Handles one power hit on a cell. The first matching background state wins and the method
	/// returns, so one hit removes at most one layer. The backgroundBlockDestroyFlag test stops a
	/// second hit on the same cell from peeling another layer while the flag is set. The cube
	/// itself is reached only when no background branch matched.
	/// </summary>
	public void DestroyCubeByPower( int xCo, int yCo ){
		// Only the 8-row visible window is hit. For example, with _currentWindowStartRow = 3, rows
		// 3 to 10 pass and row 11 returns.
		if(xCo<_currentWindowStartRow || xCo>_currentWindowStartRow + 8-1){
			return;
		}
		// Rejects columns outside 0..colum-1 before any array is indexed.
		if(yCo<0||yCo>=colum){
			return;
		}
		// A level-2 mushroom drops to level 1. The stage model is updated first, then the sprite
		// is renamed, forced fully visible with alpha 1 and marked changed so the UI redraws. The
		// cube under it is left alone.
		if(StageManager.GetInstance().BackgroundBlockMushroom2(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlockMushroom1(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroom1";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();

			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		// Each level-2 mud variant (Mud, Mud1, Mud2) steps down to the matching level-1 variant in
		// the same way.
		if(StageManager.GetInstance().BackgroundBlankMushroom2Mud(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroom1Mud";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		if(StageManager.GetInstance().BackgroundBlankMushroom2Mud1(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud1(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroom1Mud1";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);

			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		if(StageManager.GetInstance().BackgroundBlankMushroom2Mud2(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroom1Mud2(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroom1Mud2";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		// A level-1 mushroom is moved to the stage state set by SetBackgroundWall1, and its sprite
		// shows "CubeMushroom".
		if(StageManager.GetInstance().BackgroundBlockMushroom1(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundWall1(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroom";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		// Each level-1 mud variant steps down to its plain mushroom mud counterpart, keeping the
		// same suffix.
		if(StageManager.GetInstance().BackgroundBlankMushroom1Mud(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroomMud";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		if(StageManager.GetInstance().BackgroundBlankMushroom1Mud1(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud1(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroomMud1";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		if(StageManager.GetInstance().BackgroundBlankMushroom1Mud2(xCo,yCo) && backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlankMushroomMud2(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="CubeMushroomMud2";
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			
			//特效
			PlayMushroomDowngradeEffect(tmpSpirite.transform.position);
			MusicManager.GetInstance().PlaySE(1,10,1);
			return;
		}
		
		// The last mushroom layer clears the cell to blank. It spawns the wall-destroy effect,
		// removes the background sprite object and reports the cell through NotifyWallDestroyed,
		// passing the same cell as both pairs of coordinates.
		if(StageManager.GetInstance().BackgroundBlockMushroom(xCo,yCo)&& backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="cubeBackground";

			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			//特效
			GameObject tmp;
			tmp=(GameObject)Instantiate(DestroyWallEffectPrefab);
			tmp.transform.parent=_gamePanel.transform;
			// Offsets the effect half a tile on x and y from the sprite's world position,
			// converted through PixelDist. For example, tileWidth 80 and PixelDist 0.0025 give
			// +0.1 on x. The z of -0.01 draws it just in front of the tile.
			tmp.transform.position=new Vector3(tmpSpirite.transform.position.x+MyUIRoot.GetInstance().PixelDist*tileWidth/2,tmpSpirite.transform.position.y+MyUIRoot.GetInstance().PixelDist*tileHeight/2,tmpSpirite.transform.position.z-0.01f);
			tmp.transform.localScale=new Vector3(GameEngine.GetInstance().tileWidth,GameEngine.GetInstance().tileHeight,1);
			// Only this branch destroys the background sprite object; the mud branches below keep
			// it and rename it.
			Destroy(tmpSpirite.gameObject);
			UISprite tmpEffectSpirite2=tmp.GetComponent(typeof(UISprite))as UISprite;
			tmpEffectSpirite2.spriteName="splitMushroom";
			MusicManager.GetInstance().PlaySE(1,10,1);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
			return ;
		}
		
		// A mud mushroom drops to plain mud. The existing sprite is reused as "FruitBgMud1", and
		// its depth is set to GAME_BACKGROUND_SPLASH_GAP. The effect and NotifyWallDestroyed call
		// match the blank case.
		if(StageManager.GetInstance().BackgroundBlankMushroomMud(xCo,yCo)&& backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundMud(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="FruitBgMud1";
			
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			tmpSpirite.transform.localPosition=new Vector3(tmpSpirite.transform.localPosition.x,tmpSpirite.transform.localPosition.y,tmpSpirite.transform.localPosition.z);
			tmpSpirite.depth=GAME_BACKGROUND_SPLASH_GAP;
			//特效
			GameObject tmp;
			tmp=(GameObject)Instantiate(DestroyWallEffectPrefab);
			tmp.transform.parent=_gamePanel.transform;
			tmp.transform.position=new Vector3(tmpSpirite.transform.position.x+MyUIRoot.GetInstance().PixelDist*tileWidth/2,tmpSpirite.transform.position.y+MyUIRoot.GetInstance().PixelDist*tileHeight/2,tmpSpirite.transform.position.z-0.01f);
			tmp.transform.localScale=new Vector3(GameEngine.GetInstance().tileWidth,GameEngine.GetInstance().tileHeight,1);

			UISprite tmpEffectSpirite2=tmp.GetComponent(typeof(UISprite))as UISprite;
			tmpEffectSpirite2.spriteName="splitMushroom";
			MusicManager.GetInstance().PlaySE(1,10,1);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
			return ;
		}

		// Mud1 variant: the cell becomes Mud1 with sprite "FruitBgMud2".
		if(StageManager.GetInstance().BackgroundBlankMushroomMud1(xCo,yCo)&& backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundMud1(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="FruitBgMud2";
			
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			tmpSpirite.transform.localPosition=new Vector3(tmpSpirite.transform.localPosition.x,tmpSpirite.transform.localPosition.y,tmpSpirite.transform.localPosition.z);
			tmpSpirite.depth=GAME_BACKGROUND_SPLASH_GAP;
			//特效
			GameObject tmp;
			tmp=(GameObject)Instantiate(DestroyWallEffectPrefab);
			tmp.transform.parent=_gamePanel.transform;
			tmp.transform.position=new Vector3(tmpSpirite.transform.position.x+MyUIRoot.GetInstance().PixelDist*tileWidth/2,tmpSpirite.transform.position.y+MyUIRoot.GetInstance().PixelDist*tileHeight/2,tmpSpirite.transform.position.z-0.01f);
			tmp.transform.localScale=new Vector3(GameEngine.GetInstance().tileWidth,GameEngine.GetInstance().tileHeight,1);
			
			UISprite tmpEffectSpirite2=tmp.GetComponent(typeof(UISprite))as UISprite;
			tmpEffectSpirite2.spriteName="splitMushroom";
			MusicManager.GetInstance().PlaySE(1,10,1);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
			return ;
		}

		// Mud2 variant: the cell becomes Mud2 with sprite "FruitBgMud3".
		if(StageManager.GetInstance().BackgroundBlankMushroomMud2(xCo,yCo)&& backgroundBlockDestroyFlag[xCo,yCo]==false){
			backgroundBlockDestroyFlag[xCo,yCo]=true;
			StageManager.GetInstance().SetBackgroundMud2(xCo,yCo);			
			UISprite tmpSpirite=_backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite))as UISprite;	
			tmpSpirite.spriteName="FruitBgMud3";
			
			tmpSpirite.alpha=1;
			tmpSpirite.MarkAsChanged();
			tmpSpirite.transform.localPosition=new Vector3(tmpSpirite.transform.localPosition.x,tmpSpirite.transform.localPosition.y,tmpSpirite.transform.localPosition.z);
			tmpSpirite.depth=GAME_BACKGROUND_SPLASH_GAP;
			//特效
			GameObject tmp;
			tmp=(GameObject)Instantiate(DestroyWallEffectPrefab);
			tmp.transform.parent=_gamePanel.transform;
			tmp.transform.position=new Vector3(tmpSpirite.transform.position.x+MyUIRoot.GetInstance().PixelDist*tileWidth/2,tmpSpirite.transform.position.y+MyUIRoot.GetInstance().PixelDist*tileHeight/2,tmpSpirite.transform.position.z-0.01f);
			tmp.transform.localScale=new Vector3(GameEngine.GetInstance().tileWidth,GameEngine.GetInstance().tileHeight,1);
			
			UISprite tmpEffectSpirite2=tmp.GetComponent(typeof(UISprite))as UISprite;
			tmpEffectSpirite2.spriteName="splitMushroom";
			MusicManager.GetInstance().PlaySE(1,10,1);
			NotifyWallDestroyed(xCo,yCo,xCo,yCo);
			return ;
		}
		
		// The cube handles its own destruction, but only when the cell type is non-negative, a
		// script exists and the cube is not already destroying. This keeps overlapping blasts from
		// destroying one cube twice.
		if(cubesTypeReflection[xCo,yCo]>=0 && cubesScriptReflection[xCo,yCo]!=null && !cubesScriptReflection[xCo,yCo].IsDestroying()){
			cubesScriptReflection[xCo,yCo].DestroyMeByPower();
		}
	}

	/// <summary>
	/// Records both the type and the GameObject for a cell and runs no disappear check.
	/// Out-of-range coordinates are ignored silently.
	/// </summary>
	public void NotifyCubeReinitAtPosition(int xCo,int yCo,int t,GameObject cube){
		if(xCo<0 || xCo >= row){
			return ;
		}
		if(yCo<0 || yCo >= colum){
			return ;
		}
		_data[xCo,yCo]=t;
		_cubeData[xCo,yCo]=cube;
	}
	
	/// <summary>
	/// Updates only the type in _data. It leaves _cubeData untouched and skips CheckDisappear.
	/// </summary>
	public void NotifyCubeTypeChangedNoCheck(int xCo, int yCo,int t){
		if(xCo<0 || xCo >= row){
			return ;
		}
		if(yCo<0 || yCo >= colum){
			return ;
		}
		_data[xCo,yCo]=t;
	}

	/// <summary>
	/// Stores the new type before calling CheckDisappear, so the check sees the changed value at
	/// that cell.
	/// </summary>
	public void NotifyCubeTypeChanged(int xCo, int yCo,int t){
		if(xCo<0 || xCo >= row){
			return ;
		}
		if(yCo<0 || yCo >= colum){
			return ;
		}
		_data[xCo,yCo]=t;
		CheckDisappear(xCo,yCo);
	}

	/// <summary>
	/// Fires the placed bomb if one exists. Power 1 sends one line, a row or a column depending on
	/// _cubePower1Direction. Power 2 sends a cross. Power 3 sends a cross plus a second cross on a
	/// diagonal neighbour. Power 4 sends three crosses along the diagonal. Any other value fires
	/// nothing, but the bomb is still removed.
	/// </summary>
	private void NotifyCubePowerInvoked(){
		if(cubePowerObj!=null){
			//3x3		FFF
			//power=4   FFF
			//			FFF
			//扩散
			switch(_cubePower){
			case 1:
				if(_cubePower1Direction==0){
					InvokeRowPowerAt(_cubePowerX,_cubePowerY);
				}
				else{
					InvokeColumPowerAt(_cubePowerX,_cubePowerY);
				}
				break;
			case 2:
				InvokeRowPowerAt(_cubePowerX,_cubePowerY);
				InvokeColumPowerAt(_cubePowerX,_cubePowerY);
				break;
			case 3:
				InvokeRowPowerAt(_cubePowerX,_cubePowerY);
				InvokeColumPowerAt(_cubePowerX,_cubePowerY);
				// The neighbour steps toward lower indices when possible and toward higher ones at
				// an edge. For example, bomb (0,0) gives (1,1), bomb (2,0) gives (1,1) and bomb
				// (2,3) gives (1,2).
				if(_cubePowerX>0){
					if(_cubePowerY>0){
						InvokeRowPowerAt(_cubePowerX-1,_cubePowerY-1);
						InvokeColumPowerAt(_cubePowerX-1,_cubePowerY-1);
					}
					else{
						InvokeRowPowerAt(_cubePowerX-1,_cubePowerY+1);
						InvokeColumPowerAt(_cubePowerX-1,_cubePowerY+1);
					}
				}
				else{
					if(_cubePowerY>0){
						InvokeRowPowerAt(_cubePowerX+1,_cubePowerY-1);
						InvokeColumPowerAt(_cubePowerX+1,_cubePowerY-1);
					}
					else{
						InvokeRowPowerAt(_cubePowerX+1,_cubePowerY+1);
						InvokeColumPowerAt(_cubePowerX+1,_cubePowerY+1);
					}
				}
				break;
			case 4:
			{
				// Unlike case 3, both diagonal neighbours are used here with no bounds test.
				InvokeRowPowerAt(_cubePowerX-1,_cubePowerY-1);
				InvokeColumPowerAt(_cubePowerX-1,_cubePowerY-1);
				InvokeRowPowerAt(_cubePowerX,_cubePowerY);
				InvokeColumPowerAt(_cubePowerX,_cubePowerY);
				InvokeRowPowerAt(_cubePowerX+1,_cubePowerY+1);
				InvokeColumPowerAt(_cubePowerX+1,_cubePowerY+1);
			}
				break;
			}
				

			
			// Destroying and nulling the bomb makes repeat calls do nothing. Random.Range with
			// ints excludes the maximum, so the direction rerolls to 0 or 1 for the next power-1
			// bomb.
			Destroy(cubePowerObj);
			cubePowerObj=null;
			_cubePower1Direction=UnityEngine.Random.Range(0,2);

			MusicManager.GetInstance().PlaySE(11,100,2);

		}
	}
	public int EggFlyingNum{
		get{return _eggFlyingNum;}
		set{_eggFlyingNum=value;}
	}
	public int FlyingBeansNum{
		get{return _flyingBeansNum;}
		set{_flyingBeansNum=value;}
	}
	/// <summary>
	/// Counters are plain public values; each Have... check reports true only while its count is
	/// above zero, so a negative count reads as none.
	/// </summary>
	public bool HaveBeansFlying(){
		if(_flyingBeansNum>0){
			return true;
		}
		else{
			return false;
		}

	}
	public bool HaveEggFlying(){
		if(_eggFlyingNum>0){
			return true;
		}
		else {
			return false;
		}
	}

	public int FlyingPropsNum{
		get{return flyingPropsNum;}
		set{flyingPropsNum=value;}
	}
	public bool HavePropsFlying(){
		if(flyingPropsNum > 0){
			return true;
		}
		else{
			return false;
		}
	}

	/// <summary>
	/// Each call moves the count by exactly one, so births and destroys must be paired for
	/// HavePowerFlying to fall back to false.
	/// </summary>
	public void PowerBirth(){
		_powerFlyNum+=1;
	}
	public void PowerDestroy(){
		_powerFlyNum-=1;
	}
	public bool HavePowerFlying(){
		if(_powerFlyNum>0){
			return true;
		}
		else{
			return false;
		}
	}

	/// <summary>
	/// Spawns two pieces at the cell's board position, both named "powerTag": direction 3
	/// unrotated, and direction 4 rotated 180°. While Splashing, each gets DestroyFlag set.
	/// </summary>
	private void InvokeRowPowerAt(int xCo, int yCo){
		//力x,	o   -x
		//
		//  |    3
		//		|
		//		0
		//		|
		//		4
		//		v
		GameObject tmp=(GameObject)Instantiate(cubePowerPiecePrefab);
		tmp.transform.parent=_gamePanel.transform;
		tmp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		tmp.transform.localPosition=GetCubePosition(xCo, yCo);

		CubePowerPieceScript power=(CubePowerPieceScript)tmp.GetComponent(typeof(CubePowerPieceScript));
		power.SetDirection(3);
		if(Splashing){
			power.DestroyFlag=true;
		}
		tmp.name="powerTag";

		tmp=(GameObject)Instantiate(cubePowerPiecePrefab);
		tmp.transform.parent=_gamePanel.transform;
		tmp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		tmp.transform.localPosition=GetCubePosition(xCo, yCo);
		tmp.transform.Rotate(new Vector3(0,0,1),180);

		power=(CubePowerPieceScript)tmp.GetComponent(typeof(CubePowerPieceScript));
		power.SetDirection(4);
		if(Splashing){
			power.DestroyFlag=true;
		}
		tmp.name="powerTag";
	}
	
	/// <summary>
	/// The column counterpart spawns direction 1 rotated 90° and direction 2 rotated 270°. It uses
	/// the same naming and the same Splashing rule.
	/// </summary>
	private void InvokeColumPowerAt(int xCo, int yCo){
		// 力x,	o   -x
		//
		//	   |    2
		//		|
		//		0
		//		|
		//		1
		//		v
		GameObject tmp=(GameObject)Instantiate(cubePowerPiecePrefab);
		tmp.transform.parent=_gamePanel.transform;
		tmp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		tmp.transform.localPosition=GetCubePosition(xCo, yCo);
		tmp.transform.Rotate(new Vector3(0,0,1),90);

		CubePowerPieceScript power=(CubePowerPieceScript)tmp.GetComponent(typeof(CubePowerPieceScript));
		power.SetDirection(1);
		tmp.name="powerTag";
		if(Splashing){
			power.DestroyFlag=true;
		}

		tmp=(GameObject)Instantiate(cubePowerPiecePrefab);
		tmp.transform.parent=_gamePanel.transform;
		tmp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		tmp.transform.localPosition=GetCubePosition(xCo, yCo);
		tmp.transform.Rotate(new Vector3(0,0,1),270);

		power=(CubePowerPieceScript)tmp.GetComponent(typeof(CubePowerPieceScript));
		power.SetDirection(2);
		tmp.name="powerTag";
		if(Splashing){
			power.DestroyFlag=true;
		}
	}
	
	//在选中的这格放置气球炸弹
	private void MoveCubePowerTo(int xCo, int yCo,int power){
		// The bomb object is created once. Its 90° rotation is applied only at creation, when
		// power is 1 and _cubePower1Direction is 1. Later calls reuse the object without changing
		// its rotation.
		if(cubePowerObj==null){
			cubePowerObj=(GameObject)Instantiate (cubePowerPrefab);
		    if(power==1 && _cubePower1Direction==0){

			}
			else if(power==1 && _cubePower1Direction==1){
			cubePowerObj.transform.Rotate(new Vector3(0,0,1),90);
			}
			else{
			}
		    cubePowerObj.transform.parent=_gamePanel.transform;
			UISprite sprite=(UISprite)(cubePowerObj.GetComponent(typeof(UISprite)));
			sprite.MakePixelPerfect();
		}

		UISprite mySpirite=(UISprite)(cubePowerObj.GetComponent(typeof(UISprite)));
		// Sprite index is one below power, so power 1 shows "power0" and power 4 shows "power3".
		mySpirite.spriteName="power"+(power-1);
		cubePowerObj.transform.localPosition=GetCubePosition(xCo, yCo);
		// These fields are what NotifyCubePowerInvoked later reads to decide the blast shape and
		// origin.
		_cubePower=power;
		_cubePowerX=xCo;
		_cubePowerY=yCo;
	}
	
	private void NotifyCubeSelected(int xCo, int yCo){
	}
	
	private void NotifyCubeDeselected(int xCo, int yCo){
	}
	/// <summary>
	/// ppos is a flat list of x,y pairs. Every cube is covered first, then each listed cell with a
	/// cube is uncovered. The loop stops at Length-1, so a trailing odd value is ignored; a length
	/// of 5 visits i = 0 and 2.
	/// </summary>
	public void CoverCubesExceptPos(int[] ppos){
		//ppos将不被cover
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			script.Covered=true;
		}
		//不cover指定的块
		for(int i=0;i<ppos.Length-1;i+=2){
			if(_cubeData[ppos[i],ppos[i+1]]==null){
				continue;
			}
			script = _cubeData[ppos[i],ppos[i+1]].GetComponent (typeof(GameCube)) as GameCube;
			script.Covered=false;
		}
	}
	
	/// <summary>
	/// Covers every cube whose type differs from t. Cubes of type t keep whatever Covered value
	/// they already had.
	/// </summary>
	public void CoverCubesExceptType(int t){
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			if(script.GetCubeType()==t){
				continue;
			}
			script.Covered=true;
		}
	}
	
	public void UnCoverAllCubes(){
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			script.Covered=false;
		}
	}
	/// <summary>
	/// Sets Covered to false for each cube whose coordinates match the given cell.
	/// </summary>
	public void CoverCube(int xCo,int yCo){
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			if(script.GetCOX()==xCo&&script.GetCOY()==yCo){
				script.Covered=false;
			}
		}
	}
	/// <summary>
	/// Sets Covered to true for each cube whose coordinates match the given cell.
	/// </summary>
	public void UnCoverCube(int xCo,int yCo){
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			if(script.GetCOX()==xCo&&script.GetCOY()==yCo){
				script.Covered=true;
			}
		}
	}
	public void CoverAllCubes(){
		GameCube script;
		foreach(GameObject obj in allCubes){
			script=obj.GetComponent(typeof(GameCube))as GameCube;
			script.Covered=true;
		}
	}

	
	public static GameEngine GetInstance(){
		return _instance;
	}
	public bool GameTimePlaying(){
		return _gamePlaying;
	}
	/// <summary>
	/// Raises the training-check flag and restarts its frame index at 0.
	/// </summary>
	public void CheckTrainingPending(){
		_checkTraningPending=true;
		_checkTraningPendingFrameIndex=0;
	}
	/// <summary>
	/// True once a loss or a victory is pending.
	/// </summary>
	public bool GamePendingEnd(){
		return _pendingGameLose||_pendingGameVictory||_gamePendingV;
	}
	/// <summary>
	/// A loss is pended only when no end is already pending, no cubes are moving and no gather
	/// bullets are flying. Otherwise the call just returns and must be made again later.
	/// _pendingFrameCount restarts at 0.
	/// </summary>
	public void GameLosePending(){
		if(_pendingGameLose || _pendingGameVictory){
			return ;
		}
		if(HaveMovingCubes()){
			return ;
		}
		if(HaveGatherBulletFlying()){
			return ;
		}

		_pendingFrameCount=0;
		this._pendingGameLose=true;
	}

	/// <summary>
	/// A victory overrides a pending loss: the loss flag is cleared and the out-of-moves window is
	/// closed. That path returns before the time bonus is computed.
	/// </summary>
	public void GameVictoryPending(){
		if(_pendingGameLose){
			_pendingGameLose=false;
			MessageWindow.GetInstance().CloseOutMovesWindow();			
			_pendingFrameCount=0;
			this._pendingGameVictory=true;
			this._gamePendingV=true;
			return ;
		}
		// _pendingGameLose is always false here, so only a victory that is already pending stops
		// the call.
		if(_pendingGameLose || _pendingGameVictory){
			return ;
		}
		MessageWindow.GetInstance().CloseOutMovesWindow();
		_pendingFrameCount=0;
		this._pendingGameVictory=true;
		this._gamePendingV=true;
		DateTime endTime=DateTime.Now;
		double timeSpanTotalMillion=endTime.Subtract(_gameStartTime).TotalMilliseconds;
		// The bonus is timeLimit minus whole elapsed seconds, using integer division. For example,
		// 120 and 45,600 ms give 120 - 45 = 75, and it goes negative past the limit.
		_timeBonusValue=this.timeLimit-(int)(timeSpanTotalMillion)/1000;
	}
	/// <summary>
	/// Draws random indices, recursing until it finds a cube that is not an enemy, egg, pig, bug,
	/// chained or flower. Its row must also lie in [_currentWindowStartRow, row).
	/// </summary>
	private GameObject GetARandomFruitR(){
		GameCube script;
		int index;
		index=UnityEngine.Random.Range(0,allCubes.Count);
		script=(allCubes[index]as GameObject).GetComponent(typeof(GameCube))as GameCube;
		if(script.IsEnemyCube()||script.IsEggCube()||script.IsPigCube()||script.IsBugCube()
			||script.IsChained()||script.IsFlowerCube()||script.GetCOX()>=this.row||script.GetCOX()<_currentWindowStartRow){
			return GetARandomFruitR();
		}
		else{
			return allCubes[index]as GameObject;
		}
	}
	//保证上下左右旋转,直到返回一个可用的邻居
	private GameObject GetAdjcentFruitsR(int xCo,int yCo,int d){
		GameCube script;
		int count;	
		for(count=0;count<7;count+=1){
			d+=1;
			if(d>8){
				d=1;
			}
			switch(d){
				// Codes map to offsets: 1 (0,-1), 2 (0,+1), 3 (+1,0), 4 (+1,-1), 5 (+1,+1), 6
				// (-1,0), 7 (-1,-1), 8 (-1,+1). Each case tests bounds before indexing _cubeData.
				case 6:
					if(xCo>0 && _cubeData[xCo-1,yCo]!=null){
						script=_cubeData[xCo-1,yCo].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo-1,yCo];
						}
					}
					break;
				case 1:
					if(yCo>0 && _cubeData[xCo,yCo-1]!=null){
						script=_cubeData[xCo,yCo-1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo,yCo-1];
						}
					}
					break;
				case 7:
					if(xCo>0 && yCo>0 && _cubeData[xCo-1,yCo-1]!=null){
						script=_cubeData[xCo-1,yCo-1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo-1,yCo-1];
						}
					}
					break;
				case 4:
					if(xCo < this.row-1 && yCo >0 && _cubeData[xCo+1,yCo-1]!=null){
						script=_cubeData[xCo+1,yCo-1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo+1,yCo-1];
						}
					}
					break;
				case 2:
					if(yCo<this.colum-1 && _cubeData[xCo,yCo+1]!=null){
						script=_cubeData[xCo,yCo+1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo,yCo+1];
						}
					}
					break;
				case 8:
					if(xCo>0&&yCo<this.colum-1 && _cubeData[xCo-1,yCo+1]!=null){
						script=_cubeData[xCo-1,yCo+1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo-1,yCo+1];
						}
					}
					break;
				case 5:
					if(xCo<this.row-1&&yCo<this.colum-1 && _cubeData[xCo+1,yCo+1]!=null){
						script=_cubeData[xCo+1,yCo+1].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo+1,yCo+1];
						}
					}
					break;
				case 3:
					if(xCo <row-1 && _cubeData[xCo+1,yCo]!=null){
						script=_cubeData[xCo+1,yCo].GetComponent(typeof(GameCube))as GameCube;
						if(!script.IsPigCube()&&!script.IsEnemyCube()&&!script.IsEggCube()&&!script.IsDiamondCube()&&!script.IsBugCube()
							&&!script.IsChained()&&!script.IsFlowerCube()){
							return _cubeData[xCo+1,yCo];
						}	
					}
					break;
			}		
		}
		return null;
	}
}
