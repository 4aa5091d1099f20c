/*
 * Part of GameEngine covering pause and resume timing, stage teardown, in-app purchase results,
 * board cell queries, and an eight-row view window over taller boards. GamePause stores a
 * timestamp that GameResume uses to move the timed-mode start time forward, so paused time is not
 * counted. Each purchase result string grants its pack's reward, closes the purchase UI, turns ads
 * off, and adds to a running amount and count kept in PlayerPrefs. For the view window,
 * CheckViewWindowMoving picks a start row from the highest row that still holds a target.
 * MoveViewWindowTo only records that row and raises a slipping flag, while SetViewWindowByY shifts
 * the panels and their clip ranges together.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour {

	/// <summary>
	/// The battle is paused first, then the engine flag is set. In timed mode the pause moment goes
	/// into backupPauseTime so GameResume can later move the start time by the paused span. The
	/// hint is hidden while the game is paused.
	/// </summary>
	public void GamePause(){
		BattleEngine.GetInstance ().GamePause ();
		_gamePause = true;
		if(timeMode)backupPauseTime = System.DateTime.Now;
        lastMatchTime = System.DateTime.Now;
		GameHint.GetInstance ().Hide ();
	}

	public void GameResume(){
		BattleEngine.GetInstance ().GameResume ();
		if (timeMode) {
			System.DateTime now = System.DateTime.Now;
			// Adds the paused span to the start time so elapsed time leaves the pause out. For
			// example, start at t=0s, pause at t=60s and resume at t=90s: the start becomes t=30s,
			// so elapsed time at resume still reads 60s.
			_gameStartTime = _gameStartTime.AddMilliseconds (now.Subtract (backupPauseTime).TotalMilliseconds);
		}
		_gamePause = false;
	}

	public bool IsGamePause(){
		return _gamePause;
	}

	/// <summary>
	/// Ends the current stage in this order: stop play, clear the pending end flags, close
	/// overlays, destroy each GameCube under the game panel, destroy the board backgrounds, close
	/// the hint and training windows, and call the battle engine's GameDestroy last.
	/// </summary>
	public void GameDestroy(){
		_gamePlaying = false;
		// A stage left during its board's end (the battle ended it first) ends that too.
		_pendingGameLose = _pendingGameVictory = _splashTime = false;
		MessageWindow.GetInstance ().CloseOutMovesWindow ();

		HideGameBackgroundParticle ();
		
        MusicManager.GetInstance().PlayBGM(3, 36);
		GameTopBannerView.GetInstance ().HideWindow ();
	
		int childrenCount = _gamePanel.transform.childCount;
		// Children without a GameCube component are left in place. Only cubes get DestroyMeIm.
		for (int i = 0; i < childrenCount; i++) {
			GameObject go = _gamePanel.transform.GetChild (i).gameObject;
			if(go==null)continue;
			GameCube gc = go.GetComponent (typeof(GameCube)) as GameCube;
			if(gc != null){
				gc.DestroyMeIm ();
			}
		}

		// The cube background may be absent, so it is destroyed only when set.
		if (_cubeBackground != null) {
			Destroy (_cubeBackground);
		}
		
		DestroyGameBackground ();

        lastMatchTime = System.DateTime.Now;

		GameHint.GetInstance ().Hide ();
		// A stage left before its training window's "Got it" closes the window.
		MessageWindow.GetInstance ().CloseTraining1Window ();
		MessageWindow.GetInstance ().CloseTraining2Window ();

		BattleEngine.GetInstance ().GameDestroy ();
	}

	public void GameDestroyDelay(int frames){
	}

	/// <summary>
	/// With integer arguments, Random.Range excludes the upper bound, so damage falls between 12
	/// and 17 inclusive.
	/// </summary>
	public int GetCubeDamage(){
		return UnityEngine.Random.Range (12, 18);
	}

    /// <summary>
    /// Runs PurchaseCorns with _purchaseTestFlag set. Rewards and the local purchase totals still
    /// apply, but the external Pay report is skipped. The flag is cleared once the call returns.
    /// </summary>
    public void PurchaseCornsTest(string result){
        _purchaseTestFlag = true;
        PurchaseCorns(result);
        _purchaseTestFlag = false;
    }

    public int PurchaseTotalTimes{
        get{
            return _purchaseTotalTimes;
        }
    }

    /// <summary>
    /// Loads both totals from PlayerPrefs, using 0 for keys that were never written.
    /// </summary>
    private void ReadPurchaseRecords(){
        _purchaseTotalAmount = PlayerPrefs.GetInt(PURCHASE_TOTAL_AMT_RECORD,0);
        _purchaseTotalTimes = PlayerPrefs.GetInt(PURCHASE_TOTAL_TIMES_RECORD,0);
    }

    /// <summary>
    /// Zeroes both totals in memory and writes them back. PlayerPrefs.Save flushes them to storage
    /// at once instead of waiting for application quit.
    /// </summary>
    public void ResetPurchaseRecords(){
        _purchaseTotalAmount = 0;
        _purchaseTotalTimes = 0;

        //local reset
        PlayerPrefs.SetInt(PURCHASE_TOTAL_AMT_RECORD,_purchaseTotalAmount);
        PlayerPrefs.SetInt(PURCHASE_TOTAL_TIMES_RECORD,_purchaseTotalTimes);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds one purchase worth dollarsAmt to the running totals and saves both. For example, totals
    /// of 6 and 2 followed by PurchaseComplete(5) become 11 and 3.
    /// </summary>
    private void PurchaseComplete(int dollarsAmt){
        _purchaseTotalAmount += dollarsAmt;
        _purchaseTotalTimes ++;

        //local save
        PlayerPrefs.SetInt(PURCHASE_TOTAL_AMT_RECORD,_purchaseTotalAmount);
        PlayerPrefs.SetInt(PURCHASE_TOTAL_TIMES_RECORD,_purchaseTotalTimes);
        PlayerPrefs.Save();
    }

	
	/// <summary>
	/// Matches the result string exactly and case-sensitively. Each known pack grants its reward,
	/// closes its purchase window, shows a success warning, clears IAPConnection.Purchasing, sets
	/// AdDisabled, disables the ad banner and records the dollar amount. Outside test runs it also
	/// reports the payment. "FAIL" and "RESTORE-F" only show a warning and clear Purchasing. Any
	/// other string does nothing at all, and Purchasing keeps its value.
	/// </summary>
	public void PurchaseCorns(string result)
	{
		Debug.Log("PurchaseCorns   callback result="+result);
		if(result.Equals("dPack1"))
		{
            UserManager.GetInstance ().AddDiamonds (3200);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            // In every branch the amount passed to PurchaseComplete equals the first Pay argument,
            // so the local total and the reported payment agree.
            PurchaseComplete(1);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(1,  Umeng.GA.PaySource.AppStore, 8);
            }
		}
		else if(result.Equals("dPack2"))
		{
            UserManager.GetInstance ().AddDiamonds (29000);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(5);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(5,  Umeng.GA.PaySource.AppStore, 42);
            }
        }
		else if(result.Equals("dPack3"))
		{
            UserManager.GetInstance ().AddDiamonds (72000);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(10);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(10,  Umeng.GA.PaySource.AppStore, 88);
            }
        }
		else if(result.Equals("dPack4"))
		{
            UserManager.GetInstance ().AddDiamonds (210000);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(30);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(30,  Umeng.GA.PaySource.AppStore, 276);
            }
        }
		else if(result.Equals("dPack5"))
		{
            UserManager.GetInstance ().AddDiamonds (470000);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(50);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(50,  Umeng.GA.PaySource.AppStore, 480);
            }
        }
		else if(result.Equals("dPack6"))
		{
            UserManager.GetInstance ().AddDiamonds (910000);
			MessageWindow.GetInstance ().PurchaseDiamondsClose ();
			MessageWindow.GetInstance ().ShowWarning ("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance ().Purchasing = false;
			UserManager.GetInstance ().AdDisabled = true;
			AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(100);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(100,  Umeng.GA.PaySource.AppStore, 1000);
            }
        }
        else if(result.Equals("lifePack"))
        {
            // The life pack raises maximum lives by 5 instead of adding diamonds. It closes the
            // life purchase window, not the diamond one.
            LifeManager.GetInstance().IncreaseMaxLifeByN(5);
            MessageWindow.GetInstance().PurchaseLifeClose();
            MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
            IAPConnection.GetInstance().Purchasing = false;
            UserManager.GetInstance().AdDisabled = true;
            AdBannerManager.GetInstance().DisableAd();

            PurchaseComplete(1);
            if(_purchaseTestFlag == false){
                Umeng.GA.Pay(1, Umeng.GA.PaySource.AppStore, 1000);
            }
        }
		else if(result.Equals("FAIL"))
		{
			// Neither failure branch changes the purchase totals or ad settings.
			MessageWindow.GetInstance().ShowWarning("Purchase failed! Try it later!");
			IAPConnection.GetInstance().Purchasing = false;
		}
		else if(result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed! Try it later!");
			IAPConnection.GetInstance().Purchasing = false;
		}
	}

	public bool ChuiMode{
		get{
			return chuiMode;
		}
		// Turning the mode off parks the ChuiScript object at y 2000 and sets both coordinates to
		// -1, which lies outside any board cell. Turning it on changes only the flag.
		set{
			chuiMode = value;
			if(!chuiMode){
				ChuiScript.GetInstance().transform.localPosition = new Vector3(0f, 2000f, -2f);
				chuiX = chuiY = -1;
			}
		}
	}

	public int ChuiX{
		get{
			return chuiX;
		}
		set{
			chuiX = value;
		}
	}

	public int ChuiY{
		get{
			return chuiY;
		}
		set{
			chuiY = value;
		}
	}

	// The cube on the cell, for the hammer (GameCubeBackground).
	public GameObject GetCubeObj(int xCo, int yCo){
		// There is no bounds check here. Callers must keep 0 <= xCo < row and 0 <= yCo < colum.
		// The slot may be null for an empty cell, as IsCubeFlower's null check shows.
		return _cubeData[xCo, yCo];
	}

	public int ScoreFactorMagic{
		get{
			return scoreFactorMagic;
		}
	}


	/// <summary>
	/// The first index is checked against row and the second against colum, so out-of-range
	/// coordinates return false instead of throwing. A cell counts only if its type value is above
	/// 0 and its cube is trapped with CUBE_TRAPPED_NONBREAKABLESMALL.
	/// </summary>
	public bool IsFixedTrappedFruit (int xCo, int yCo){
		if(xCo<0 || xCo>=row) return false;
		if(yCo<0 || yCo>=colum) return false;
		if (cubesTypeReflection [xCo, yCo] <= 0)
			return false;
		if (cubesScriptReflection [xCo, yCo].Trapped && cubesScriptReflection [xCo, yCo].TrappedType == CUBE_TRAPPED_NONBREAKABLESMALL)
			return true;
		return false;
	}

	/// <summary>
	/// Returns true for an in-range, occupied cell whose cube is a bug, flower or pig cube, or is
	/// chained.
	/// </summary>
	public bool IsCubeBug(int xCo, int yCo){
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (cubesTypeReflection [xCo, yCo] <= 0)
			return false;
		return cubesScriptReflection [xCo, yCo].IsBugCube () || cubesScriptReflection [xCo, yCo].IsFlowerCube () 
				|| cubesScriptReflection [xCo, yCo].IsPigCube () || cubesScriptReflection [xCo, yCo].IsChained();
	}

	public bool IsCubeFlower(int xCo, int yCo){
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		// Reads _cubeData instead of the reflection arrays, so an empty slot is caught by the null
		// check.
		if(_cubeData[xCo, yCo]==null)return false;
		GameCube gc = _cubeData[xCo, yCo].GetComponent (typeof(GameCube)) as GameCube;
		return gc.IsFlowerCube ();
	}

	//cube enemy
	public bool HasCubeEnemy(){
		// Scans _data for the three enemy values that CubeEnemy1–3 test one by one, and returns at
		// the first hit.
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < colum; j++) {
				if(_data[i,j] == CUBE_DAMAGE || _data[i,j] == 14 || _data[i,j] == 13){
					return true;
				}
			}
		}
		return false;
	}

	public int CubeEnemyNum(){
		// Counts every cell holding any of those three values. A board with none gives 0.
		int result = 0;
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < colum; j++) {
				if(_data[i,j] == CUBE_DAMAGE || _data[i,j] == 14 || _data[i,j] == 13){
					result++;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Each CubeEnemyN checks bounds first and then compares against a single enemy value, so
	/// coordinates off the board give false.
	/// </summary>
	public bool CubeEnemy1(int xCo, int yCo){
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
        return _data[xCo, yCo] == CUBE_DAMAGE;
	}

	public bool CubeEnemy2(int xCo, int yCo){
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
        return _data[xCo, yCo] == 14;
	}

	public bool CubeEnemy3(int xCo, int yCo){
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
        return _data[xCo, yCo] == 13;
	}

	//viewable window

	public int CurrentWindowStartRow{
		get{
			return _currentWindowStartRow;
		}
	}

	public int CurrentTopRow{
		get{ 
			// The start row plus eight, the row just past the eight rows the window spans. For
			// example, a start of 4 gives 12.
			return _currentWindowStartRow + 8;
		}
	}

	
	/// <summary>
	/// Nothing happens while a move is in progress. For mud, enemy and mushroom modes, rows are
	/// scanned from the highest index down. The first row containing a target sets the new start a
	/// few rows below it: 3 for mud, 2 otherwise, clamped at 0. The window only moves toward lower
	/// rows, and other modes or boards with no target leave it where it is.
	/// </summary>
	public void CheckViewWindowMoving(){
		if (IsViewWindowMoving ())
			return;
		
		//check top most row
		int y = 0;
		int targetStartIndex = 0;
		int tempIndex = 0;
		bool selectablileChanged = false;
		bool cubeAppeared = false;
		switch(StageManager.GetInstance ().StageMode){
		    case StageManager.STAGE_MODE_MUD_CLEAR:
			    for (int i = row - 1; i >= 0; i--) {
				    for (int j = 0; j < colum; j++) {
					    if (StageManager.GetInstance ().BackgroundMud (i, j) || 
						    StageManager.GetInstance ().BackgroundMud1 (i, j) ||
						    StageManager.GetInstance ().BackgroundMud2 (i, j) || 
						    StageManager.GetInstance ().BackgroundMud3 (i, j)) {
						    // For example, the highest mud at row 10 gives a start of 7. With a
						    // current start of 9 the window moves to 7; with a current start of 5
						    // it stays.
						    targetStartIndex = i;
						    targetStartIndex -= 3;
						    if (targetStartIndex < 0)
							    targetStartIndex = 0;
						    if (targetStartIndex < _currentWindowStartRow) {
							    MoveViewWindowTo (targetStartIndex);
						    }
						    // Returning here also ends the outer loop, so only the highest row
						    // with a target counts.
						    return;
					    }
				    }
			    }
                break;

            case StageManager.STAGE_MODE_ENEMY:
                for (int i = row - 1; i >= 0; i--) {
					for (int j = 0; j < colum; j++) {
						if(CubeEnemy1(i,j) || CubeEnemy2(i,j) || CubeEnemy3(i,j)){
							targetStartIndex = i;
							targetStartIndex -= 2;
							if(targetStartIndex<0)targetStartIndex = 0;
							if (targetStartIndex < _currentWindowStartRow) {
								MoveViewWindowTo (targetStartIndex);
							}
                            return;
						}
					}
				}
                break;

            case StageManager.STAGE_MODE_MUSHROOM:
                for (int i = row - 1; i >= 0; i--) {
                    for (int j = 0; j < colum; j++) {
                        if (StageManager.GetInstance().BackgroundBlockMushroomAll(i, j)) {
                            targetStartIndex = i;
                            targetStartIndex -= 2;
                            if (targetStartIndex < 0)
                                targetStartIndex = 0;
                            if (targetStartIndex < _currentWindowStartRow) {
                                MoveViewWindowTo(targetStartIndex);
                            }
                            return;
                        }
                    }
                }
                break;
		}
	}

	/// <summary>
	/// Boards of eight rows or fewer need no scrolling, so setup finishes at once and a can-switch
	/// check is queued from frame 0. Taller boards instead begin a move to row-8, the window
	/// covering the highest-index rows.
	/// </summary>
	public void StartupViewWindowMove(){
		Debug.Log ("StartupViewWindowMove  enter");
		if (row <= 8) {
			gameInitFinished = true;
			CheckPigDuplicate ();
			CheckEmptyCubeAll ();
			_pendingCheckIfCanSwitch = true;
			_pendingCheckFrameIndex = 0;
		} else {
			MoveViewWindowTo(row-8);
		}
	}

	/// <summary>
	/// The window starts at row 0 and the panel's resulting position is kept in _orignalPosition.
	/// For taller boards the panels are first placed at y 0.
	/// </summary>
	public void InitViewWindow(){
		if (row <= 8) {
			_currentWindowStartRow = 0;
		} else {
			SetViewWindowByY(0);
			_currentWindowStartRow = 0;
		}
		_orignalPosition = _gamePanel.transform.localPosition;
	}

	/// <summary>
	/// Returns early if the window is already at startIndex. Short boards snap to 0 immediately,
	/// run CheckDisappearAll and clear the slipping flag. Taller boards store the destination,
	/// where the default of -1 means row-8, and set _viewWindowSlipping with speed
	/// VIEW_WINDOW_MOVE_INIT_SPEED. No panel moves here.
	/// </summary>
	public void MoveViewWindowTo(int startIndex = -1){
		if (startIndex == _currentWindowStartRow)
			return;
		if (row <= 8) {
			SetViewWindowByY (0f);
            Debug.Log("MoveViewWindowTo 1 _currentWindowStartRow=" + _currentWindowStartRow);
            _currentWindowStartRow = 0;
			CheckDisappearAll ();
			_viewWindowSlipping = false;
			return;
		} else {
			if(startIndex < 0){
				_currentWindowStartRow = row-8;
			}else{
				_currentWindowStartRow = startIndex;
			}
			_viewWindowSlipping = true;
			viewWindowSpeed = VIEW_WINDOW_MOVE_INIT_SPEED;
		}
	}

	/// <summary>
	/// For short boards the panels stay put and each clip center is fixed at four tile heights. For
	/// taller boards the game, power, background and tile panels move to yPos, and each clip center
	/// becomes -yPos + 8 * tileHeight / 2, so the clipped area stays in place while the content
	/// slides. For example, tileHeight 80 and yPos -160 give a clip center of 480.
	/// </summary>
	private void SetViewWindowByY(float yPos){
		if (row <= 8) {
			_gamePanel.clipRange = new Vector4 (_gamePanel.clipRange.x, 
			                                    8 * tileHeight / 2, 
			                                    _gamePanel.clipRange.z, 
			                                    _gamePanel.clipRange.w);
			_backgroundPanel.clipRange = new Vector4 (_backgroundPanel.clipRange.x, 
			                                          8 * tileHeight / 2,
			                                          _backgroundPanel.clipRange.z, 
			                                          _backgroundPanel.clipRange.w);
            _backgroundTilePanel.clipRange = new Vector4(_backgroundTilePanel.clipRange.x,
                                                      8 * tileHeight / 2,
                                                      _backgroundTilePanel.clipRange.z,
                                                      _backgroundTilePanel.clipRange.w);
			_orignalPosition = _gamePanel.transform.localPosition;
		} else {
			_gamePanel.transform.localPosition = new Vector3 (_gamePanel.transform.localPosition.x, 
			                                                  yPos,
			                                                  _gamePanel.transform.localPosition.z);
            _powerPanel.transform.localPosition = new Vector3(_powerPanel.transform.localPosition.x,
                                                              yPos,
                                                              _powerPanel.transform.localPosition.z);
			_gamePanel.clipRange = new Vector4 (_gamePanel.clipRange.x, 
			                                    -yPos + 8 * tileHeight / 2, 
			                                    _gamePanel.clipRange.z, 
			                                    _gamePanel.clipRange.w);
			_backgroundPanel.transform.localPosition = new Vector3 (_backgroundPanel.transform.localPosition.x, 
			                                                        yPos,
			                                                        _backgroundPanel.transform.localPosition.z);
			_backgroundPanel.clipRange = new Vector4 (_backgroundPanel.clipRange.x, 
			                                          -yPos + 8 * tileHeight / 2,
			                                          _backgroundPanel.clipRange.z, 
			                                          _backgroundPanel.clipRange.w);
			_backgroundTilePanel.transform.localPosition = new Vector3 (_backgroundTilePanel.transform.localPosition.x, 
			                                                        yPos,
			                                                        _backgroundTilePanel.transform.localPosition.z);
			_backgroundTilePanel.clipRange = new Vector4 (_backgroundTilePanel.clipRange.x, 
			                                          -yPos + 8 * tileHeight / 2,
			                                          _backgroundTilePanel.clipRange.z, 
			                                          _backgroundTilePanel.clipRange.w);
			_orignalPosition = _gamePanel.transform.localPosition;
		}
	}

	public bool IsViewWindowMoving(){
		return _viewWindowSlipping;
	}
}
