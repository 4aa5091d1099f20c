/*
 * Plays the timed particle sequences for the fish powers and applies the cross power's effect on
 * the board. Each public entry point copies its cell coordinates into the shared fields fpx1..fpx5
 * and fpy1..fpy5, plus disType for the five-cell power, and then starts a coroutine by name. Each
 * coroutine copies those fields into locals before its first yield and places every effect under
 * _powerPanel at a GetCubePosition cell. fishPowerDisplayCount goes up when a sequence starts and
 * down after its last wait, so it counts sequences still playing. ResetBackgroundBlockFlags clears
 * the per-cell and per-cube power flags between steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameEngine:MonoBehaviour{
	
	/// <summary>
	/// Takes five cells but passes them through the shared fp fields, because the coroutine is
	/// started by name and so takes no arguments; a later call overwrites those fields, which is
	/// why the coroutine copies them first.
	/// </summary>
	public void InvokeFishPowerCrossAt(int x1,int y1,int x2,int y2,int x3,int y3,int x4,int y4,int x5,int y5) 
	{
		fpx1= x1;
		fpx2= x2;
		fpx3= x3;
		fpx4= x4;
		fpx5= x5;
		fpy1= y1;
		fpy2= y2;
		fpy3= y3;
		fpy4= y4;
		fpy5= y5;	
		// Unity runs a started coroutine up to its first yield inside this call. The copies into
		// locals therefore finish here, before any other call can change the fields.
		StartCoroutine("InvokeFishPowerCrossAtCo");
	}
	
	/// <summary>
	/// Gathers effects on the first cell and then bumps OutputNum on gather-type cubes in that
	/// cell's row and column. Timeline: a burst, a wait of SPEED_FACTOR_ACC, two rounds of bubbles
	/// and lines each followed by the same wait, a c_1 effect, 0.15s, the row and column pass, then
	/// a final wait.
	/// </summary>
	private IEnumerator InvokeFishPowerCrossAtCo() 
	{
		int x1 = fpx1;
		int x2 = fpx2;
		int x3 = fpx3;
		int x4 = fpx4;		
		int x5 = fpx5;
		int y1 = fpy1;
		int y2 = fpy2;
		int y3 = fpy3;
		int y4 = fpy4;		
		int y5 = fpy5;
		
		// This must pair with the decrement at the end. Code reading the counter sees this
		// sequence as playing until then.
		fishPowerDisplayCount ++;
		GameObject powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		// The parent is set before localPosition so the cell position is read in the panel's local
		// space.
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		
		// Five bubble particles start elsewhere and are told to move to the first cell; their
		// start point is decided by FishPower_4_2_2, not here.
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_2) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_2 bubbleScript = powerParticle.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		// Five line particles follow the bubbles in the same frame, all aimed at the first cell.
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_1) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_1 lineScript = powerParticle.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		// A second identical round of bubbles and lines, one SPEED_FACTOR_ACC after the first.
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_2) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_2 bubbleScript = powerParticle.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_1) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_1 lineScript = powerParticle.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		powerParticle = Instantiate(fishPowerPrefab_c_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		
		
		
		yield return new WaitForSeconds(0.15f);
		
		// This walks the first index over 0..row-1 with y1 fixed. With row = 9 and x1 = 3, eight
		// cells are checked, and the centre cell is skipped by the continue.
		for(int i=0;i<row;i++){
			if(i==x1) continue;
			// A cell may have no cube, so the null check comes before the type test.
			GameCube cubeScript = GetCubeScriptWithTarget(i,y1);
			// Only cube types that StageManager reports as in the gather set get the burst and the
			// extra output. Other cubes in the line are left alone.
			if(cubeScript!=null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())){
				powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
				powerParticle.transform.parent = _powerPanel.transform;
				powerParticle.transform.localPosition = GetCubePosition(i,y1);
				// Each qualifying cube gains exactly one OutputNum per cross. A cube that lies in
				// both the row and the column can only be the centre, which both loops skip.
				cubeScript.OutputNum += 1;
			}
		}
		// This is the same pass along the second index with x1 fixed, again skipping the centre
		// cell.
		for(int j=0;j<colum;j++){
			if(j==y1) continue;
			GameCube cubeScript = GetCubeScriptWithTarget(x1,j);
			if(cubeScript!=null && StageManager.GetInstance().CubeTypeInGather(cubeScript.GetCubeType())){
				powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
				powerParticle.transform.parent = _powerPanel.transform;
				powerParticle.transform.localPosition = GetCubePosition(x1,j);
				cubeScript.OutputNum += 1;
			}
		}
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		// This is reached only after the final wait, so the counter covers the whole row and
		// column burst as well.
		fishPowerDisplayCount --;
		
	}
	
	/// <summary>
	/// Started by InvokeFishPower4At (GameEngine_CUBE_SPAWN) with the four cells of the run in
	/// fpx1..4/fpy1..4: one burst on each cell, then bubbles and lines gather on the first one.
	/// </summary>
	private IEnumerator InvokeFishPower4AtCo() 
	{
		// The locals are copied before the first yield for the same reason as in the cross
		// coroutine: the shared fields may be rewritten by the next power.
		int x1 = fpx1;
		int x2 = fpx2;
		int x3 = fpx3;
		int x4 = fpx4;
		int y1 = fpy1;
		int y2 = fpy2;
		int y3 = fpy3;
		int y4 = fpy4;
		fishPowerDisplayCount ++;
		
		// All four bursts appear in the same frame, one on each cell of the run.
		GameObject powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x2,y2);
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x3,y3);
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x4,y4);
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		// The gather stage targets only the first cell, as in the cross sequence, and stops after
		// one round.
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_2) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_2 bubbleScript = powerParticle.GetComponent(typeof(FishPower_4_2_2)) as FishPower_4_2_2;
			bubbleScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		for(int i= 0;i<5;i++){
			powerParticle = Instantiate(fishPowerPrefab_4_2_1) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			FishPower_4_2_1 lineScript = powerParticle.GetComponent(typeof(FishPower_4_2_1)) as FishPower_4_2_1;
			lineScript.SetTarget(GetCubePosition(x1,y1));
		}
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		fishPowerDisplayCount --;
	}
	
	/// <summary>
	/// tt is the cube type that the bullets will hunt; it is kept in disType alongside the five
	/// cells read by the coroutine.
	/// </summary>
	public void InvokeFishPower5At(int x1,int y1,int x2,int y2,int x3,int y3,int x4,int y4,int x5,int y5,int tt) 
	{
		fpx1= x1;
		fpx2= x2;
		fpx3= x3;
		fpx4= x4;
		fpx5= x5;
		fpy1= y1;
		fpy2= y2;
		fpy3= y3;
		fpy4= y4;
		fpy5= y5;
		disType = tt;
		StartCoroutine("InvokeFishPower5AtCo");
	}
	
	/// <summary>
	/// Timeline: five bursts, 0.15s, a 5_1 effect on the first cell, 0.2s, a 5_2 effect and one
	/// bullet per matching cube, SPEED_FACTOR_ACC, twelve rays, then 0.6s before the counter drops.
	/// </summary>
	private IEnumerator InvokeFishPower5AtCo() 
	{
		int x1 = fpx1;
		int x2 = fpx2;
		int x3 = fpx3;
		int x4 = fpx4;		
		int x5 = fpx5;
		int y1 = fpy1;
		int y2 = fpy2;
		int y3 = fpy3;
		int y4 = fpy4;		
		int y5 = fpy5;
		fishPowerDisplayCount ++;
		
		// One burst on each of the five run cells, all in the same frame.
		GameObject powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x2,y2);
		
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x3,y3);
		
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x4,y4);
		
		
		powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x5,y5);
		
		yield return new WaitForSeconds(0.15f);
		powerParticle = Instantiate(fishPowerPrefab_5_1) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		
		yield return new WaitForSeconds(0.2f);
		
		powerParticle = Instantiate(fishPowerPrefab_5_2) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);

		
		// Every object in allCubes is expected to carry a GameCube, since targetScript is used
		// without a null check.
		foreach(GameObject cube in allCubes){
			GameCube targetScript = cube.GetComponent(typeof(GameCube)) as GameCube;
			// Only cubes of type disType get a bullet.
			if(targetScript.GetCubeType() != disType) continue;
			// The five run cells are excluded by their coordinates, so the run's own cubes never
			// get a bullet even when they match disType.
			if(targetScript.GetCOX() == x1 && targetScript.GetCOY() == y1) continue;
			if(targetScript.GetCOX() == x2 && targetScript.GetCOY() == y2) continue;
			if(targetScript.GetCOX() == x3 && targetScript.GetCOY() == y3) continue;
			if(targetScript.GetCOX() == x4 && targetScript.GetCOY() == y4) continue;
			if(targetScript.GetCOX() == x5 && targetScript.GetCOY() == y5) continue;
			// Every bullet starts at the first cell and is handed its target cube. How it flies
			// and what it does on arrival is left to FishPower_5_4.
			powerParticle = Instantiate(fishPowerPrefab_5_4) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			powerParticle.transform.localPosition = GetCubePosition(x1,y1);
			FishPower_5_4 bulletScript = powerParticle.GetComponent(typeof(FishPower_5_4)) as FishPower_5_4;
			bulletScript.SetTargetCube(targetScript);
			
		}
		
		yield return new WaitForSeconds(SPEED_FACTOR_ACC);
		
		// Twelve ray sticks start at the first cell, one every 30 degrees. The four at 0, 90, 180
		// and 270 grow to end size 340,400. The eight in between grow to 200,320.
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		FishPower_5_3 stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		// Every stick shares the same start size, alpha step and phase frames; only the end size
		// and start rotation differ.
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(340,400);
		stickScript.SetStartRotation(0);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(340,400);
		stickScript.SetStartRotation(90);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(340,400);
		stickScript.SetStartRotation(180);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(340,400);
		stickScript.SetStartRotation(270);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		// From here the start angles skip the multiples of 90 already used: 30, 60, 120, 150, 210,
		// 240, 300 and 330.
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(30);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(60);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(120);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(150);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(210);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(240);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(300);
		
		powerParticle = Instantiate(fishPowerPrefab_5_3) as GameObject;
		powerParticle.transform.parent = _powerPanel.transform;
		powerParticle.transform.localPosition = GetCubePosition(x1,y1);
		stickScript = powerParticle.GetComponent(typeof(FishPower_5_3)) as FishPower_5_3;
		
		stickScript.SetStartSize(50,16);
		stickScript.SetAlphaStep(0.04f);
		stickScript.SetPhaseFrame(25,40);
		
		stickScript.SetEndSize(200,320);
		stickScript.SetStartRotation(330);
		
		// The 0.6s wait keeps fishPowerDisplayCount raised while the rays play out.
		yield return new WaitForSeconds(0.6f);
		fishPowerDisplayCount --;
		
	}
	
	/// <summary>
	/// This is a plain read and write of fishPower5BulletNum, with no checks on the value.
	/// </summary>
	public int FishPower5BulletNum
	{
		get{return fishPower5BulletNum;}
		set{fishPower5BulletNum = value;}
	}
	
	
	
	/// <summary>
	/// A null cube is ignored. The burst uses the cube's own transform localPosition rather than
	/// GetCubePosition, so it appears where the cube object is now, not at a computed grid cell.
	/// </summary>
	public void NotifyFishPower5CrushAt(GameCube tScript)
	{
		if(tScript!=null){
			GameObject powerParticle = Instantiate(fishPowerPrefab_4_1) as GameObject;
			powerParticle.transform.parent = _powerPanel.transform;
			powerParticle.transform.localPosition = tScript.gameObject.transform.localPosition;
		}
	}
	
	
	/// <summary>
	/// This resets per-step power state. Every row × colum cell's destroy flag is cleared, every
	/// cube's PowerFruitsLiveOneStepFlag is set to true and every cube's HaveDestroyedByPower is
	/// set to false.
	/// </summary>
	public void ResetBackgroundBlockFlags()
	{
		// The loop bounds assume backgroundBlockDestroyFlag is at least row by colum; a smaller
		// array would throw.
		for(int i=0;i<row ;i++){
			for(int j=0;j<colum;j++){
				backgroundBlockDestroyFlag[i,j] = false;
			}
		}
		
		// This pass, like the next one, fetches the GameCube from each entry in allCubes without a
		// null check, so each entry must carry that component.
		foreach(GameObject cube in allCubes){
			GameCube targetScript = cube.GetComponent(typeof(GameCube)) as GameCube;
			targetScript.PowerFruitsLiveOneStepFlag = true;
		}
		
		foreach(GameObject cube in allCubes){
			GameCube targetScript = cube.GetComponent(typeof(GameCube)) as GameCube;
			targetScript.HaveDestroyedByPower = false;
		}
		
	}
}
