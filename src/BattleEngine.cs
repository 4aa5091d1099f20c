using UnityEngine;
using System;
using System.Collections;

public class BattleEngine : MonoBehaviour {
	private const int MESSAGE_DISPLAY_TIME = 5; // 5 seconds.
	public const int HARD_MODE_BIRTH_ENEMY_FACTOR = 20; // 20%
	public const int HELL_MODE_BIRTH_ENEMY_FACTOR = 40; // 40%
	
	// Singleton.
	private static BattleEngine _instance = null;

	public GameObject battleUnitsScaleWrapperObj;

	// Child components.
	public UIAtlas battleMapAtlas1;
	public UIAtlas battleMapAtlas2;
    public UILabel _resourceLabel1;
    public UILabel _resourceLabel2;
    public UILabel _resourceLabel3;
    public UILabel _resourceLabel4;
    public UILabel _resourceLabel5;
    public UILabel _resourceLabel6;
    int _resourceNum1;
    int _resourceNum2;
    int _resourceNum3;
    int _resourceNum4;
    int _resourceNum5;
    int _resourceNum6;

	// Child components.
	public UILabel levelLabel;
	public UILabel waveLebel;
	public GameObject messageTipObj;
	public UILabel messageTipLabel;
	public UILabel timeLabel;

	// Player's base.
	public GameObject playerBaseObj;
	public CDPlayerBase playerBase;
    public UIPanel armyListPanel;

    public GameObject battleUnitsWrapperObj;
	public GameObject enemyUnitPrefab;
	public GameObject armyUnitPrefab;
	public GameObject heroUnitPrefab;
	public GameObject heroBulletPrefab;
	public GameObject attackEffectPrefab;
	public GameObject attackStateEffectPrefab;
	public GameObject skillEffectPrefab;
	
	public ArmyUnitListPanel armyPanel;

	public UISprite _battleBgSprite;

	public GameObject battleTextPrefab;

	// Message tip.
	private DateTime messageDisplayTime;

	private ArrayList allEnemies;
	private ArrayList allArmies;
	private ArrayList allHeros;
	private int totalHeros; // The count of all heros.

	public BattleEngine() {
	}

	// Public static method, get the instance of the class.
	public static BattleEngine GetInstance() {
		return _instance;
	}
	
	// Use this for initialization.
	void Start() {
		_instance = this;

		playerBase = playerBaseObj.GetComponent(typeof(CDPlayerBase)) as CDPlayerBase;
	}
	
	// Update is called once per frame.
	void Update() {
		// Update resource panel.
        _resourceLabel1.text = _resourceNum1.ToString();
        _resourceLabel2.text = _resourceNum2.ToString();
        _resourceLabel3.text = _resourceNum3.ToString();
        _resourceLabel4.text = _resourceNum4.ToString();
        _resourceLabel5.text = _resourceNum5.ToString();
        _resourceLabel6.text = _resourceNum6.ToString();

		// The clock, wave spawning and tip expiry advance only while the game is playing and not
		// paused. Resource labels refresh every frame regardless.
		if ( GameEngine.GetInstance().GameTimePlaying() && !GameEngine.GetInstance().IsGamePause() ) {
			DateTime now = DateTime.Now;

			// Calculate the time past.
			double totalMiliseconds = (now.Subtract(GameEngine.GetInstance()._gameStartTime)).TotalMilliseconds;
			int m = (int)(totalMiliseconds / 1000 / 60);
			int s = (int)(totalMiliseconds / 1000) % 60;
			int ms = (int)(totalMiliseconds % 1000);

			if (timeLabel != null) {
				timeLabel.text = m.ToString("00") + ":" + s.ToString("00") + ":" + ms.ToString("000");
			}

			// Start to check if next wave enemy birth.
			BattleStageManager.GetInstance().CheckNextWaveEnemy((float)(totalMiliseconds / 1000));

			// Check messageTip.
			if (messageTipObj.active) {
				// The tip is hidden once more than MESSAGE_DISPLAY_TIME seconds have passed since
				// ShowBattleMessage. This check is skipped while paused, so a paused tip stays
				// visible.
				if (now.Subtract(messageDisplayTime).TotalSeconds > MESSAGE_DISPLAY_TIME) {
					messageTipObj.active = false;
				}
			}
		}
	}
	
	// Start a game play.
	public void GameStart() {
        _resourceNum1 = 0;
        _resourceNum2 = 0;
        _resourceNum3 = 0;
        _resourceNum4 = 0;
        _resourceNum5 = 0;
        _resourceNum6 = 0;
		CDEnemyManager.GetInstance().GameStartNewLevel(); // Init the kill count and exp.
		// Init the startup stages' resources.
        StageData.GetInstance().GetStartupResources(out _resourceNum1, out _resourceNum2, out _resourceNum3, out _resourceNum4, out _resourceNum5, out _resourceNum6);
		
		armyListPanel.gameObject.active = true; // Show the panel.
		
		messageTipObj.active = false; // Hide the messageTip.

		playerBaseObj.transform.localPosition = new Vector3(BattleMapManager.GetInstance().GetPlayerBaseX(), BattleMapManager.GetInstance().GetPlayerBaseY(), 0); // Reinit the position.
		playerBase.SetPlayerDepth();
		playerBase.Reinit();

		armyPanel.UpdateUnlockStatus();

		// Add a few heroes.
		allEnemies = new ArrayList();
		allArmies = new ArrayList();
		allHeros = new ArrayList();
		// Reset before the heroes spawn, because BirthAHeroWithID uses this counter as the 1-based
		// flag index.
		totalHeros = 0;
		int heroId1;
		int heroId2;
		int heroId3;
		int heroId4;
		int heroId5;
		int heroId6;
		StageDescPanel.GetInstance().GetSelectedHeroIds(out heroId1, out heroId2, out heroId3, out heroId4, out heroId5, out heroId6);
		// An id below 1 means the slot is empty and no hero spawns for it.
		if (heroId1 >= 1) {
			BirthAHeroWithID(heroId1);
		}
		if (heroId2 >= 1) {
			BirthAHeroWithID(heroId2);
		}
		if (heroId3 >= 1) {
			BirthAHeroWithID(heroId3);
		}
		if (heroId4 >= 1) {
			BirthAHeroWithID(heroId4);
		}
		if (heroId5 >= 1) {
			BirthAHeroWithID(heroId5);
		}
		if (heroId6 >= 1) {
			BirthAHeroWithID(heroId6);
		}

		// Fresh status.
		UpdateArmyStatus();
	}
	
	// Pause the game.
	public void GamePause() {
		armyListPanel.gameObject.active = false; // Hide the panel.
	}
	
	// Resume the game.
	public void GameResume() {
		armyListPanel.gameObject.active = true; // Show the panel.
	}
	
	// Destroy the objects.
	public void GameDestroy() {
		// The lists are cleared before the objects are destroyed, so no lookup finds a unit that
		// is being torn down.
		allEnemies.Clear();
		allArmies.Clear();
		allHeros.Clear();

		// Delete all children.
		int cCount = battleUnitsWrapperObj.transform.childCount;
		// Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
		// while this index loop runs.
		for (int i = 0; i < cCount; ++i) {
			GameObject c = battleUnitsWrapperObj.transform.GetChild(i).gameObject;
			if (c == null) continue;
			
			GameObject.Destroy(c);
		}
	}

	// Update the army panel status.
	public void UpdateArmyStatus() {
		// Update unlock/lock status of all armys.
		armyPanel.UpdateUnlockStatus();
	}
	
	// Get the current resources num.
    public int GetResourceNum(int rIndex) {
        switch(rIndex) {
        case 1:
        return _resourceNum1;
        case 2:
        return _resourceNum2;
        case 3:
        return _resourceNum3;
        case 4:
        return _resourceNum4;
        case 5:
        return _resourceNum5;
        case 6:
        return _resourceNum6;
        }

        // Any index outside 1 to 6 falls back to resource 1.
        return _resourceNum1;
    }

	// Gather the resources.
	public void NotifyResourceGather(int rType, int rNum) {
        // An unknown type changes nothing, but the unlock status is still refreshed below.
        switch(rType) {
        case 1:
		_resourceNum1 += rNum;
        break;
        case 2:
		_resourceNum2 += rNum;
        break;
        case 3:
		_resourceNum3 += rNum;
        break;
        case 4:
		_resourceNum4 += rNum;
        break;
        case 5:
		_resourceNum5 += rNum;
        break;
        case 6:
		_resourceNum6 += rNum;
        break;
        }

		armyPanel.UpdateUnlockStatus();
	}

	// Army unit is clicked.
	public void NotifyArmyUnitClicked(int i) {
		armyPanel.NotifyArmyUnitClicked(i);
	}

	public void ShowBattleMessage(string s) {
		messageDisplayTime = DateTime.Now;
		messageTipObj.active = true;
		messageTipLabel.text = s;
	}

	public void BirthAHeroWithID(int heroId) {
		int[] anchors = new int[4];
		// Ids above 12 are rejected before the counter increments, so rejected ids use up no flag
		// slot.
		if (heroId > 12) {
			return;
		}
		totalHeros++;

		// Birth a new hero.
		anchors[0] = BattleMapManager.GetInstance().GetHeroFlagXByIndex(totalHeros);
		anchors[1] = BattleMapManager.GetInstance().GetHeroFlagYByIndex(totalHeros);
		anchors[2] = BattleMapManager.GetInstance().GetHeroFlagXByIndex(totalHeros);
		anchors[3] = BattleMapManager.GetInstance().GetHeroFlagYByIndex(totalHeros);
		// Unity's integer Random.Range excludes the max, so the offset lies in [-r, r-1].
		int offsetX = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetHeroRandomRadis(), BattleMapManager.GetInstance().GetHeroRandomRadis());
		int offsetY = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetHeroRandomRadis(), BattleMapManager.GetInstance().GetHeroRandomRadis());
		GameObject heroObj = Instantiate(heroUnitPrefab) as GameObject;
		heroObj.transform.parent = battleUnitsWrapperObj.transform;
		heroObj.transform.localScale = new Vector3(1f, 1f, 1f);
		heroObj.transform.localPosition = new Vector3(anchors[0], anchors[1], 0);
		CDPlayerHero hero = heroObj.GetComponent(typeof(CDPlayerHero)) as CDPlayerHero;
		hero.SetHeroType(heroId);
		hero.SetAnchors(anchors);
		hero.SetOffsetRadis(offsetX, offsetY);

		allHeros.Add(heroObj);
	}

	public void BirthAEnemyWithType(int enemyType) {
		int birthNum = 1;
		// Integer Random.Range(1, 100) yields 1 to 99. So a hard-mode double spawn happens with
		// chance 20/99, and a hell-mode one with 40/99.
		if (UserManager.GetInstance().StageMode == 2 && (UnityEngine.Random.Range(1, 100) <= HARD_MODE_BIRTH_ENEMY_FACTOR)) {
			birthNum = 2; // Hard mode, some enemy will birth two.
		}
		// Both checks set the same value. Only the one that matches the current StageMode can
		// apply.
		if (UserManager.GetInstance().StageMode == 3 && (UnityEngine.Random.Range(1, 100) <= HELL_MODE_BIRTH_ENEMY_FACTOR)) {
			birthNum = 2; // Hell mode, some enemy will birth two.
		}
		// Each copy gets fresh anchors and its own random offset, so doubled enemies do not
		// overlap exactly.
		for(int cnt = 0; cnt < birthNum; ++cnt) {
			int[] anchors = BattleMapManager.GetInstance().GetMapAnchors();
			// Unlock the enemy if needed first for status display.
			CDEnemyManager.GetInstance().UnlockEnemy(enemyType);

			// Birth a new enemy.
			int offsetX = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetOffsetRadis(), BattleMapManager.GetInstance().GetOffsetRadis());
			int offsetY = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetOffsetRadis(), BattleMapManager.GetInstance().GetOffsetRadis());
			GameObject enemyObj = Instantiate(enemyUnitPrefab) as GameObject;
			enemyObj.transform.parent = battleUnitsWrapperObj.transform;
			enemyObj.transform.localScale = new Vector3(1f, 1f, 1f);
			enemyObj.transform.localPosition = new Vector3(anchors[0] + offsetX, anchors[1] + offsetY, 0);
			CDEnemyUnit enemy = enemyObj.GetComponent(typeof(CDEnemyUnit)) as CDEnemyUnit;
			enemy.SetEnemyType(enemyType);
			enemy.SetAnchors(anchors);
			enemy.SetOffsetRadis(offsetX, offsetY);
	
			allEnemies.Add(enemyObj);
		}
	}

	/// <summary>
	/// The number and lv parameters are not read here. The unit spawns exactly at v, with no
	/// offset.
	/// </summary>
	public void BirthAZombie(Vector3 v, int number, int lv) {
		int[] anchors = new int[4];
		anchors[0] = (int)v.x;
		anchors[1] = (int)v.y;
		anchors[2] = (int)v.x;
		anchors[3] = (int)v.y;
		GameObject armyObj = Instantiate(armyUnitPrefab) as GameObject;
		armyObj.transform.parent = battleUnitsWrapperObj.transform;
		armyObj.transform.localScale = new Vector3(1f, 1f, 1f);
		armyObj.transform.localPosition = new Vector3(anchors[0], anchors[1], 0);
		CDPlayerArmyUnit army = armyObj.GetComponent(typeof(CDPlayerArmyUnit)) as CDPlayerArmyUnit;
		// Type 13 is the zombie army type. BirthArmyWithType also accepts up to 13 but plays no
		// sound for it.
		army.SetArmyType(CDArmyUpgradeManager.SKELETON_ARMY_TYPE);
		army.SetAnchors(anchors);
		army.SetOffsetRadis(0, 0);

		allArmies.Add(armyObj);
	}

	// Called by the army panel when user wants to birth a new army.
	public void BirthArmyWithType(int armyType) {
		int[] anchors = new int[4];
		// Types above 13 return before any resource is spent.
		if (armyType > 13) {
			return;
		}

		// Decrease resourceNum.
        int r1, r2, r3, r4, r5, r6;
        CDArmyUpgradeManager.GetInstance().GetResourceCost(armyType, out r1, out r2, out r3, out r4, out r5, out r6);
        // The cost is subtracted unconditionally, with no check or clamp here. Whoever calls this
        // must make sure the resources cover the cost, or the totals go negative.
        _resourceNum1 -= r1;
        _resourceNum2 -= r2;
        _resourceNum3 -= r3;
        _resourceNum4 -= r4;
        _resourceNum5 -= r5;
        _resourceNum6 -= r6;
		// The panel is refreshed right after spending, so buttons the player can no longer afford
		// update in the same call.
		armyPanel.UpdateUnlockStatus();
		// Play sound effect.
		if (armyType < 13) {
			// Sound ids map from type: type 1 plays 101 and type 12 plays 112.
			MusicManager.GetInstance().PlaySE(101 + armyType - 1, 100, 4);
		}

		// Birth a new army.
		anchors[0] = BattleMapManager.GetInstance().GetArmyBirthX();
		anchors[1] = BattleMapManager.GetInstance().GetArmyBirthY();
		anchors[2] = BattleMapManager.GetInstance().GetArmyFlagX();
		anchors[3] = BattleMapManager.GetInstance().GetArmyFlagY();
		int offsetX = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetOffsetRadis(), BattleMapManager.GetInstance().GetOffsetRadis());
		int offsetY = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetOffsetRadis(), BattleMapManager.GetInstance().GetOffsetRadis());
		GameObject armyObj = Instantiate(armyUnitPrefab) as GameObject;
		armyObj.transform.parent = battleUnitsWrapperObj.transform;
		armyObj.transform.localScale = new Vector3(1f, 1f, 1f);
		armyObj.transform.localPosition = new Vector3(anchors[0], anchors[1], 0);
		CDPlayerArmyUnit army = armyObj.GetComponent(typeof(CDPlayerArmyUnit)) as CDPlayerArmyUnit;
		army.SetArmyType(armyType);
		army.SetAnchors(anchors);
		army.SetOffsetRadis(offsetX, offsetY);

		allArmies.Add(armyObj);
	}

	// Check if a position of X, Y is in player base's radis. This function is used for enemy to confirm attack.
	public bool PlayerBaseInRadis(float cX, float cY, out float dis) {
		// 101 is the "not in range" value. It is one more than the 100-unit radius, so it is
		// larger than any accepted distance.
		dis = 101;
		float d = Vector2.Distance(new Vector2(playerBase.transform.localPosition.x, playerBase.transform.localPosition.y), new Vector2(cX, cY));
		// The base counts as in range at a distance of exactly 100.
		if (d <= 100) {
			dis = d;
			return true;
		}
		return false;
	}
	
	// Check if a position of X, Y is in any army's radis. Return the most closest unit. This function is used for enemy to confirm attack.
	public CDMovableUnit GetArmyUnitInRadis(float cX, float cY, out float dis) {
		bool inR = false;
		dis = 101;
		CDMovableUnit nearest = null;
		foreach(GameObject os in allArmies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			float d = Vector2.Distance(new Vector2(u.transform.localPosition.x, u.transform.localPosition.y), new Vector2(cX, cY));
			if (d <= 100) {
				inR = true;
				// The strict comparison keeps the earlier unit in list order when two distances
				// tie.
				if (dis > d) {
					dis = d;
					nearest = u;
				}
			}
		}
		return nearest;
	}
	
	// Check if a position of X, Y is in any army's radis. Return the most closest unit. This function is used for enemy to confirm attack.
	public CDMovableUnit GetArmyNoAttackUnitInRadis(float cX, float cY, out float dis) {
		bool inR = false;
		dis = 101;
		CDMovableUnit nearest = null;
		foreach(GameObject os in allArmies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			// Units that already have attackers are skipped, which spreads enemies across free
			// targets. If none is free this returns null and dis stays 101.
			if (u.GetAttackeeCount() > 0) continue; // Skip the attacking one.
			if (u.IsDied()) continue; // Skip the died one.

			float d = Vector2.Distance(new Vector2(u.transform.localPosition.x, u.transform.localPosition.y), new Vector2(cX, cY));
			if (d <= 100) {
				inR = true;
				if (dis > d) {
					dis = d;
					nearest = u;
				}
			}
		}
		return nearest;
	}
	
	// Check if a position of X, Y is in any enemy's radis. Return the most closest enemy. This function is used for player's army attack.
	public CDMovableUnit GetEnemyUnitInRadis(float cX, float cY, out float dis) {
		bool inR = false;
		dis = 101;
		CDMovableUnit nearest = null;
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			float d = Vector2.Distance(new Vector2(u.transform.localPosition.x, u.transform.localPosition.y), new Vector2(cX, cY));
			if (d <= 100) {
				inR = true;
				if (dis > d) {
					dis = d;
					nearest = u;
				}
			}
		}
		return nearest;
	}

	// Check if a position of X, Y is in any enemy's radis. Return the most closest enemy. This function is used for player's army attack.
	public CDMovableUnit GetEnemyNoAttackUnitInRadis(float cX, float cY, out float dis) {
		bool inR = false;
		dis = 101;
		CDMovableUnit nearest = null;
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.GetAttackeeCount() > 0) continue; // Skip the attacking one.
			if (u.IsDied()) continue; // Skip the died one.

			float d = Vector2.Distance(new Vector2(u.transform.localPosition.x, u.transform.localPosition.y), new Vector2(cX, cY));
			if (d <= 100) {
				inR = true;
				if (dis > d) {
					dis = d;
					nearest = u;
				}
			}
		}
		return nearest;
	}
	
	// Check if a position of X, Y is in any enemy's radis. Return the most closest enemy. This function is used for player's army attack.
	public CDMovableUnit GetEnemyNoAttackNoWatchedUnitInRadis(float cX, float cY, out float dis) {
		bool inR = false;
		dis = 101;
		CDMovableUnit nearest = null;
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.GetAttackeeCount() > 0) continue; // Skip the attacking one.
			if (u.IsDied()) continue; // Skip the died one.
			// This also skips enemies that already have watchers, so two seekers do not pick the
			// same target.
			if (u.GetWatcheeCount() > 0) continue; // Skip the watched one.

			float d = Vector2.Distance(new Vector2(u.transform.localPosition.x, u.transform.localPosition.y), new Vector2(cX, cY));
			if (d <= 100) {
				inR = true;
				if (dis > d) {
					dis = d;
					nearest = u;
				}
			}
		}
		return nearest;
	}
	
	// Return the living enemy with the smallest X position.
	public CDMovableUnit GetFirstEnemy() {
		bool inR = false;
		CDMovableUnit first = null;
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			// On equal X the earlier enemy in the list is kept. The result is null when every
			// enemy is dead or the list is empty.
			if (first == null || u.transform.localPosition.x < first.transform.localPosition.x) {
				first = u;
			}
		}
		return first;
	}
	
	// Check if there is no enemy and no enemy will come.
	public void NotifyEnemyDisappeared() {
		// Victory needs both an empty enemy list and no pending waves. An empty list between waves
		// does not end the game.
		if (allEnemies.Count <= 0) {
			if (BattleStageManager.GetInstance().NoMoreEnemy()) { // All enemies were killed, victory
				GameEngine.GetInstance().GamePause (); // Pause the game.

				// The stage is captured before the increment below, so the victory window reports
				// the stage that was just cleared.
				int lastStage = UserManager.GetInstance ().Stage;
				int lastSubStage = UserManager.GetInstance ().SubStage;
				
				StageManager.HighestStage = UserManager.GetInstance ().RealStage;
				StageManager.SetStageLocked(UserManager.GetInstance ().RealStage+1, false, UserManager.GetInstance ().StageMode); // Unlock the next stage. 
				// Finishing the third sub-stage in a mode unlocks the matching stage one mode
				// higher. This runs before Stage and SubStage advance.
				if (UserManager.GetInstance ().SubStage == 3 && UserManager.GetInstance().StageMode == 1) {
					StageManager.SetStageLocked(UserManager.GetInstance ().RealStage-2, false, 2); // Unlock the next hard mode stage. 
				}
				if (UserManager.GetInstance ().SubStage == 3 && UserManager.GetInstance().StageMode == 2) {
					StageManager.SetStageLocked(UserManager.GetInstance ().RealStage-2, false, 3); // Unlock the next hell mode stage. 
				}
				MapPanel.GetInstance().UpdateStageStatus(UserManager.GetInstance ().Stage); // Update the stages on map.
				// The star index is (Stage-1)*3 + SubStage. For example, stage 2, sub-stage 3
				// gives index 6. All three reads must happen before the increment below, or they
				// touch the next stage.
				int curStarNumBefore = StageManager.StageStars((UserManager.GetInstance ().Stage-1)*3 + UserManager.GetInstance ().SubStage, UserManager.GetInstance().StageMode); // Record the number of stars for current stage
				StageManager.SetStageStars((UserManager.GetInstance ().Stage-1)*3 + UserManager.GetInstance ().SubStage, CalculateStars(), UserManager.GetInstance().StageMode); // Update the stars.
				// Reading the stars back after the set gives the stored value, which may differ
				// from CalculateStars. The gold reward depends on this difference.
				int curStarNumAfter = StageManager.StageStars((UserManager.GetInstance ().Stage-1)*3 + UserManager.GetInstance ().SubStage, UserManager.GetInstance().StageMode); // Record the number of stars for current stage
				// Make the stage increase.
				Debug.Log("Stage Victory  stage="+UserManager.GetInstance().Stage+",sub stage="+UserManager.GetInstance ().SubStage);
				// Sub-stages run 1 to 3. After the third, play moves to sub-stage 1 of the next
				// stage.
				if (UserManager.GetInstance ().SubStage >= 3) {
					UserManager.GetInstance ().Stage++;
					UserManager.GetInstance ().SubStage = 1;
					MapPanel.GetInstance().UpdateStageStatus(UserManager.GetInstance ().Stage);
				} else {
					UserManager.GetInstance ().SubStage++;
				}
				// The stage has been increased.
				Debug.Log("Stage Victory  stage="+UserManager.GetInstance().Stage+",sub stage="+UserManager.GetInstance ().SubStage);

				int extraGold = ExpManager.GetInstance().GetStageReward(UserManager.GetInstance ().RealStage, UserManager.GetInstance ().StageMode);
				// Gold scales with the stars newly gained. With a reward of 100 and stars going
				// from 2 to 5, the gold is 3*100/5 = 60. The multiplication comes first so the
				// integer division does not truncate to 0.
				extraGold = (curStarNumAfter - curStarNumBefore) * extraGold / 5;
				// Replaying without gaining stars gives 0, so the reward is raised to a floor of
				// 15.
				if (extraGold < 15) {
					extraGold = 15;
				}
				// CalculateStars is evaluated again here. The base HP has not changed since the
				// earlier call, so both calls give the same count.
				MessageWindow.GetInstance().ShowStageVictoryWindow(CalculateStars(), CDEnemyManager.GetInstance().CurrentStageKilledEnemy,
				                                                   extraGold, CDEnemyManager.GetInstance().CurrentStageExp, lastStage, lastSubStage); // Show victory window.

				MusicManager.GetInstance().PlaySE(113, 100, 4);
			}
		}
	}

	// Calculate current user's stars.
	private int CalculateStars() {
		// Stars follow remaining base HP. For example, with HP 200, CurrentHP 149 is below 150 but
		// at least 100, which gives 3 stars.
		if (playerBase.CurrentHP >= playerBase.HP) {
			// All health
			return 5;
		}
		if (playerBase.CurrentHP >= playerBase.HP*0.75) {
			// More than 3 stars
			return 4;
		}
		if (playerBase.CurrentHP >= playerBase.HP*0.50) {
			// More than 2 stars
			return 3;
		}
		if (playerBase.CurrentHP >= playerBase.HP*0.25) {
			// More than 1 stars
			return 2;
		}
		return 1;
	}
	
	// Called by Enemy when it will be die.
	public void NotifyEnemyDie(CDUnit u) {
		// Removing the enemy here lets NotifyEnemyDisappeared see an empty list once the last
		// enemy is gone.
		allEnemies.Remove(u.gameObject);
		CDEnemyManager.GetInstance().KilledOneEnemy(u.HP);
	}
	
	// Called by Army when it will be die.
	public void NotifyArmyDie(CDUnit u) {
		allArmies.Remove(u.gameObject);
	}
	
	// Called by UserManager when need to notify heroes.
	public void NotifyUserMatchWithType(int cubeType1, int cubeType2) {
		foreach(GameObject os in allHeros) {
			CDPlayerHero hero = os.GetComponent(typeof(CDPlayerHero)) as CDPlayerHero;
			// Notify the right match to heroes of the matched types, the wrong match to all others.
			if (hero.GetCubeType() == cubeType1 || hero.GetCubeType() == cubeType2) {
				hero.NotifyRightMatch();
			} else {
				hero.NotifyWrongMatch();
			}
		}
	}
	
	// Hero 1 attack all current armies.
	public void NotifyHeroBulletToAllArmy(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, float bulletYOffset) {
		foreach(GameObject os in allArmies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			NotifyHeroBulletToTarget(hero, heroId, prefix, frames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYOffset, u);
		}
	}

	// Hero 1 attack all current enemies.
	public void NotifyHeroBulletToAllEnemy(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, float bulletYOffset) {
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			NotifyHeroBulletToTarget(hero, heroId, prefix, frames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYOffset, u);
		}
	}

	// Fire a hero bullet from the hero at the target unit.
	private void NotifyHeroBulletToTarget(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, float bulletYFactor, CDMovableUnit unit) {
		GameObject bulletObj = Instantiate(heroBulletPrefab) as GameObject;
		bulletObj.transform.parent = battleUnitsWrapperObj.transform;
		bulletObj.transform.localScale = new Vector3(1, 1, 1);
		// z = -40 draws bullets in front of units at z 0.
		bulletObj.transform.localPosition = new Vector3(hero.transform.localPosition.x + bulletOffsetX, hero.transform.localPosition.y + bulletOffsetY, -40f);
		CDPlayerHeroBullet bullet = bulletObj.GetComponent(typeof(CDPlayerHeroBullet)) as CDPlayerHeroBullet;
		bullet.SetSpriteNamePrefix(prefix);
		bullet.SetHeroId(heroId);
		bullet.SetTotalFrame(frames);
		bullet.SetTargetUnit(unit);
		bullet.SetSpeed(bulletSpeed);
		bullet.SetYFactor(bulletYFactor); // Depends on the hero's position.
	}

	// Hero 1 attack all current enemies.
	public void NotifyHeroBulletToAllEnemyFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, float bulletYOffset) {
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.
			
			NotifyHeroBulletToTargetFromSky(hero, heroId, prefix, frames, bulletOffsetX, bulletOffsetY, bulletSpeed, bulletYOffset, u);
		}
	}
	
	// Drop a hero bullet from the sky onto the target unit.
	private void NotifyHeroBulletToTargetFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, float bulletYFactor, CDMovableUnit unit) {
		GameObject bulletObj = Instantiate(heroBulletPrefab) as GameObject;
		bulletObj.transform.parent = battleUnitsWrapperObj.transform;
		bulletObj.transform.localScale = new Vector3(1, 1, 1);
		// The bullet starts 500 units straight above the target and falls onto it, ignoring the
		// hero's position.
		bulletObj.transform.localPosition = new Vector3(unit.transform.localPosition.x, unit.transform.localPosition.y + 500, -40f);
		CDPlayerHeroBullet bullet = bulletObj.GetComponent(typeof(CDPlayerHeroBullet)) as CDPlayerHeroBullet;
		bullet.SetSpriteNamePrefix(prefix);
		bullet.SetHeroId(heroId);
		bullet.SetTotalFrame(frames);
		bullet.SetTargetUnit(unit);
		bullet.SetSpeed(bulletSpeed);
		bullet.SetYFactor(bulletYFactor); // Depends on the hero's position.
	}

	// Drop hero bullets from the sky onto the map anchors.
	public void NotifyHeroBulletToAnchorPositionFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed) {
		int[] anchors;
		int mapPaths = BattleMapManager.GetInstance().GetMapPaths();
		anchors = BattleMapManager.GetInstance().GetMapAnchors();
		int offset = BattleMapManager.GetInstance().GetOffsetRadis();
		// The anchors array is read as x,y pairs. The i++ inside the call advances i once more, so
		// each pass uses one pair.
		for(int i = 0; i < anchors.Length; ++i) {
			// The bulletOffsetX and bulletOffsetY parameters are not used on this path. Each
			// landing point is jittered by the map offset radius.
			NotifyHeroBulletToAnchorPositionFromSky(hero, heroId, prefix, frames, bulletSpeed, 0f, new Vector3(anchors[i++] + UnityEngine.Random.Range(-offset, offset), anchors[i] + UnityEngine.Random.Range(-offset, offset), 1f));
		}
	}
	
	// Drop a hero bullet from the sky onto the target position.
	private void NotifyHeroBulletToAnchorPositionFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletSpeed, float bulletYFactor, Vector3 targetPos) {
		GameObject bulletObj = Instantiate(heroBulletPrefab) as GameObject;
		bulletObj.transform.parent = battleUnitsWrapperObj.transform;
		bulletObj.transform.localScale = new Vector3(1, 1, 1);
		bulletObj.transform.localPosition = new Vector3(targetPos.x, targetPos.y + 500, -40f);
		CDPlayerHeroBullet bullet = bulletObj.GetComponent(typeof(CDPlayerHeroBullet)) as CDPlayerHeroBullet;
		bullet.SetSpriteNamePrefix(prefix);
		bullet.SetHeroId(heroId);
		bullet.SetTotalFrame(frames);
		bullet.SetTargetPosition(new Vector3(targetPos.x, targetPos.y, -40f));
		bullet.SetSpeed(bulletSpeed);
		bullet.SetYFactor(bulletYFactor); // Depends on the hero's position.
	}

	// 女巫：从天上出现冰雹散落在随机的地方
	public void NotifyHeroBulletAroundAnchorPositionFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed, int bulletNum) {
		// Each hailstone lands at a random point around the army flag, within the hero random
		// radius.
		for(int i = 0; i < bulletNum; ++i) {
			int offsetX = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetHeroRandomRadis(), BattleMapManager.GetInstance().GetHeroRandomRadis());
			int offsetY = UnityEngine.Random.Range(-BattleMapManager.GetInstance().GetHeroRandomRadis(), BattleMapManager.GetInstance().GetHeroRandomRadis());
			NotifyHeroBulletAroundAnchorPositionFromSky(hero, heroId, prefix, frames, bulletSpeed, 0f, new Vector3(BattleMapManager.GetInstance().GetArmyFlagX() + offsetX, BattleMapManager.GetInstance().GetArmyFlagY() + offsetY, 1f));
		}
	}
	
	// Drop a hero bullet from the sky onto the target position.
	private void NotifyHeroBulletAroundAnchorPositionFromSky(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletSpeed, float bulletYFactor, Vector3 targetPos) {
		GameObject bulletObj = Instantiate(heroBulletPrefab) as GameObject;
		bulletObj.transform.parent = battleUnitsWrapperObj.transform;
		bulletObj.transform.localScale = new Vector3(1, 1, 1);
		bulletObj.transform.localPosition = new Vector3(targetPos.x, targetPos.y + 500, -40f);
		CDPlayerHeroBullet bullet = bulletObj.GetComponent(typeof(CDPlayerHeroBullet)) as CDPlayerHeroBullet;
		bullet.SetSpriteNamePrefix(prefix);
		bullet.SetHeroId(heroId);
		bullet.SetTotalFrame(frames);
		bullet.SetTargetPosition(new Vector3(targetPos.x, targetPos.y, -40f));
		bullet.SetSpeed(bulletSpeed);
		bullet.SetYFactor(bulletYFactor); // Depends on the hero's position.
	}

	// Fire hero bullets from the left across the map anchors.
	public void NotifyHeroBulletToAnchorPositionFromLeft(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletOffsetX, int bulletOffsetY, int bulletSpeed) {
		int[] anchors;
		int mapPaths = BattleMapManager.GetInstance().GetMapPaths();
		anchors = BattleMapManager.GetInstance().GetMapAnchors();
		int offset = BattleMapManager.GetInstance().GetOffsetRadis();
		for(int i = 0; i < anchors.Length; ++i) {
			// The target X is set 1000 past each anchor. The private overload then starts the
			// bullet 2000 left of that, which is 1000 left of the anchor.
			NotifyHeroBulletToAnchorPositionFromLeft(hero, heroId, prefix, frames, bulletSpeed, 0f, new Vector3(anchors[i++] + 1000, anchors[i] + UnityEngine.Random.Range(-offset, offset), 1f));
		}
	}
	
	// Fire a hero bullet from the left toward the target position.
	private void NotifyHeroBulletToAnchorPositionFromLeft(CDMovableUnit hero, int heroId, string prefix, int frames, int bulletSpeed, float bulletYFactor, Vector3 targetPos) {
		GameObject bulletObj = Instantiate(heroBulletPrefab) as GameObject;
		bulletObj.transform.parent = battleUnitsWrapperObj.transform;
		bulletObj.transform.localScale = new Vector3(1, 1, 1);
		bulletObj.transform.localPosition = new Vector3(targetPos.x - 1000 * 2, targetPos.y, -40f);
		CDPlayerHeroBullet bullet = bulletObj.GetComponent(typeof(CDPlayerHeroBullet)) as CDPlayerHeroBullet;
		bullet.SetSpriteNamePrefix(prefix);
		bullet.SetHeroId(heroId);
		bullet.SetTotalFrame(frames);
		bullet.SetTargetPosition(new Vector3(targetPos.x, targetPos.y, -40f));
		bullet.SetSpeed(bulletSpeed);
		bullet.SetYFactor(bulletYFactor); // Depends on the hero's position.
	}

	// Hero 8 clear all current enemies' flag.
	public void ClearHero8EnemyFlag() {
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			// Flags are cleared only on living enemies. Dead ones keep theirs, but the skip below
			// excludes them anyway.
			u.Hero8Flag = false;
		}
	}
	
	// Hero 8 attack an enemy which wasn't hitted by itself.
	public CDMovableUnit GetHero8CrashEnemy(Vector3 pos) {
		foreach(GameObject os in allEnemies) {
			CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
			if (u.IsDied()) continue; // Skip the died one.

			// Enemies already flagged for this pass are skipped, so each enemy is hit at most once
			// until the flags are cleared.
			if (u.Hero8Flag) continue;
            // The row test accepts enemies within 20 units vertically of pos.
            if (Mathf.Abs(pos.y - u.transform.localPosition.y) <= 20) {
                if (pos.x - u.transform.localPosition.x > 0) {
                    if (pos.x - u.transform.localPosition.x < 100) {
                        return u;
                    }
                }
            }
		}
		return null;
	}

	public void InvokeSkillEffectAt(int effectId, Vector3 pos) {
		GameObject effectObj = null;
		CDSkillEffect effect = null;
		// Only effect id 7 is handled. Any other id creates nothing.
		switch(effectId) {
		case 7:
			effectObj = Instantiate(skillEffectPrefab) as GameObject;
			effectObj.transform.parent = battleUnitsWrapperObj.transform;
			effectObj.transform.localScale = new Vector3(CDSkillEffectData.GetInstance().GetEffectWidth(7), CDSkillEffectData.GetInstance().GetEffectHeight(7), 1);
			// The effect sprite is drawn 16 units above the hit point.
			effectObj.transform.localPosition = new Vector3(pos.x, pos.y + 16, pos.z);
			effect = effectObj.GetComponent(typeof(CDSkillEffect)) as CDSkillEffect;
			effect.InitParams(CDSkillEffectData.GetInstance().GetEffectSprteNamePrefix(7), CDSkillEffectData.GetInstance().GetEffectFrames(7), CDSkillEffectData.GetInstance().GetEffectFrameSpeed(7), CDSkillEffectData.GetInstance().GetLastFrames(7));

			foreach(GameObject os in allEnemies) {
				CDMovableUnit u = os.GetComponent(typeof(CDMovableUnit)) as CDMovableUnit;
				if (u.IsDied()) continue; // Skip the died one.
				// Damage covers a box of 128 units each side horizontally and 60 vertically around
				// pos. Each enemy inside gets a random amount between hero 7's min and max attack.
				if (Mathf.Abs(pos.x - u.transform.localPosition.x) <= 128) {
					if (Mathf.Abs(pos.y - u.transform.localPosition.y) <= 60) {
						u.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_7), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_7)));
					}
				}
			}
			break;
		}
	}
	
	// Called from MessageWindow.
	public void NotifyRevive() {
		// The base is restored before the game resumes, so the base is not still at zero HP when
		// the game loop runs again.
		playerBase.Reinit();

		GameEngine.GetInstance().GameResume(); // Game begin.
	}

	public void SetBattleBgBySpriteName(string spriteName, int atlasIndex) {
		// Init the battleBg.
		if (atlasIndex == 1) {
			_battleBgSprite.atlas = battleMapAtlas1;
		} else {
			_battleBgSprite.atlas = battleMapAtlas2;
		}
		_battleBgSprite.spriteName = spriteName;		
	}

	public string GetBattleMapSpriteName() {
		return _battleBgSprite.spriteName;
	}
}
