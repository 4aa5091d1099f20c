/*
 * Fills the stage description panel for the stage held in UserManager: thumbnail, title, life
 * cost, three sub-stage buttons with lock state and stars, six hero slots and boosters. Difficulty
 * and sub-stage clicks come back through the two Notify methods, which write StageMode and
 * SubStage into UserManager. PanelPreload resets difficulty to normal and then reloads.
 * PanelReloadEx keeps the current difficulty unless its first sub-stage is locked. GetInstance
 * returns null until Start has run.
 */
using UnityEngine;

public class StageDescPanel : MonoBehaviour {

	public UILabel _stageTargetDescLabel;
	private static StageDescPanel _instance;
	public GameObject playButtonObj;
	
	public UISprite _star1;
	public UISprite _star2;
	public UISprite _star3;
	
	public StageBTNButtonClickScript	btnButton1;
	public StageBTNButtonClickScript	btnButton2;
	public StageBTNButtonClickScript	btnButton3;
	
	public StageHardBTNClickScript hardButton1;
	public StageHardBTNClickScript hardButton2;
	public StageHardBTNClickScript hardButton3;
	
	public StageDescHeroItem heroItem1;
	public StageDescHeroItem heroItem2;
	public StageDescHeroItem heroItem3;
	public StageDescHeroItem heroItem4;
	public StageDescHeroItem heroItem5;
	public StageDescHeroItem heroItem6;
	
	public UILabel	titleLabel;
	public UILabel	lifeLabel;
	public UISprite	mapSubnailSprite;
	int	_selectedBtnIndex;
	
	/// <summary>
	/// Lives needed to play; PanelReloadEx recomputes it from the stage number, and it is 1 until
	/// then.
	/// </summary>
	private int lifeCost = 1;
	
	/// <summary>
	/// Difficulty button index: 1 normal, 2 hard, 3 hell, matching the modes set in
	/// NotifyStageHardLevelButtonClicked.
	/// </summary>
	private int _selectedHardBtnIndex = 1;
	
	public int LifeCost {
		get { return lifeCost; }
	}
	
	public int SelectedHardBtnIndex {
		get { return _selectedHardBtnIndex; }
	}
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	public static StageDescPanel GetInstance(){
		return _instance;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void PanelPreload(){
		NotifyStageHardLevelButtonClicked(1);
		PanelReloadEx();
	}
	
	public void PanelReloadEx(){
		// Sub-stage ids are (Stage-1)*3 plus 1 to 3, so stage 2 covers ids 4, 5 and 6. A locked
		// first sub-stage in hell falls back to hard. This check runs before the hard one because
		// the fallback rewrites StageMode, so one call can step from hell to hard to normal.
		if(UserManager.GetInstance().StageMode == StageManager.STAGE_HELL && StageManager.StageLocked((UserManager.GetInstance().Stage-1)*3+1,UserManager.GetInstance().StageMode)){
			NotifyStageHardLevelButtonClicked(2);
		}
		if(UserManager.GetInstance().StageMode == StageManager.STAGE_HARD && StageManager.StageLocked((UserManager.GetInstance().Stage-1)*3+1,UserManager.GetInstance().StageMode)){
			NotifyStageHardLevelButtonClicked(1);
		}
		
		// Stages 1 to 30 take thumbnails from the first map atlas; stage 31 and above take them
		// from the second.
		if(UserManager.GetInstance().Stage >30){
			mapSubnailSprite.atlas = BattleEngine.GetInstance().battleMapAtlas2;
		}else {
			mapSubnailSprite.atlas = BattleEngine.GetInstance().battleMapAtlas1;
		}
		
		// Each theme holds 15 backgrounds, and a multiple of 15 would give suffix 0, so it maps to
		// 15 instead. Stage 30 gives "BattleBgTheme2-15"; stage 17 gives "BattleBgTheme2-2".
		if(UserManager.GetInstance().Stage%15 == 0){
			mapSubnailSprite.spriteName = "BattleBgTheme"+(((UserManager.GetInstance().Stage-1)/15)+1)+"-15";
		}else {
			mapSubnailSprite.spriteName = "BattleBgTheme"+(((UserManager.GetInstance().Stage-1)/15)+1)+"-"+(UserManager.GetInstance().Stage%15);
		}
		
		// A reload leaves no sub-stage selected, so the play button stays hidden until
		// NotifyStageDescBTNClicked.
		playButtonObj.active = false;
		
		btnButton1.SetSelected(false);
		btnButton2.SetSelected(false);
		btnButton3.SetSelected(false);
		
		titleLabel.text = "Stage "+UserManager.GetInstance().Stage;
		
		// Cost rises by one every 15 stages: stages 1 to 15 cost 1, 16 to 30 cost 2, 31 to 45 cost
		// 3, and 46 upward cost 4.
		if(UserManager.GetInstance().Stage >= 46) {
			lifeCost = 4;
		}else if (UserManager.GetInstance().Stage >= 31) {
			lifeCost = 3;
		}else if (UserManager.GetInstance().Stage >= 16) {
			lifeCost = 2;
		}else {
			lifeCost = 1;
		}
		
		lifeLabel.text = lifeCost.ToString();
		
		btnButton1.SetStage(UserManager.GetInstance().Stage);
		btnButton2.SetStage(UserManager.GetInstance().Stage);
		btnButton3.SetStage(UserManager.GetInstance().Stage);
		if(StageManager.StageLocked((UserManager.GetInstance().Stage-1)*3+1,UserManager.GetInstance().StageMode)){
			btnButton1.SetEnable(false);
		}else{
			btnButton1.SetEnable(true);
		}
		if(StageManager.StageLocked((UserManager.GetInstance().Stage-1)*3+2,UserManager.GetInstance().StageMode)){
			btnButton2.SetEnable(false);
		}else{
			btnButton2.SetEnable(true);
		}
		if(StageManager.StageLocked((UserManager.GetInstance().Stage-1)*3+3,UserManager.GetInstance().StageMode)){
			btnButton3.SetEnable(false);
		}else{
			btnButton3.SetEnable(true);
		}
		btnButton1.SetStars(StageManager.StageStars((UserManager.GetInstance().Stage-1)*3+1,UserManager.GetInstance().StageMode));
		btnButton2.SetStars(StageManager.StageStars((UserManager.GetInstance().Stage-1)*3+2,UserManager.GetInstance().StageMode));
		btnButton3.SetStars(StageManager.StageStars((UserManager.GetInstance().Stage-1)*3+3,UserManager.GetInstance().StageMode));
		
		heroItem1.PreInit();
		heroItem2.PreInit();
		heroItem3.PreInit();
		heroItem4.PreInit();
		heroItem5.PreInit();
		heroItem6.PreInit();
		JMBoosterPanel.GetInstance().UpdateAllBoosterStatus();
	}
	
	/// <summary>
	/// Fills the six out parameters with each slot's hero id and returns how many ids are negative,
	/// which count as empty; with slots 2 and 5 empty it returns 2.
	/// </summary>
	public int GetSelectedHeroIds(out int h1,out int h2,out int h3,out int h4,out int h5,out int h6){
		int nUnselected = 0;
		h1 = heroItem1.GetSelectedHeroId();
		if(h1<0){
			nUnselected++;
		}
		h2 = heroItem2.GetSelectedHeroId();
		if(h2<0){
			nUnselected++;
		}
		h3 = heroItem3.GetSelectedHeroId();
		if(h3<0){
			nUnselected++;
		}
		h4 = heroItem4.GetSelectedHeroId();
		if(h4<0){
			nUnselected++;
		}
		h5 = heroItem5.GetSelectedHeroId();
		if(h5<0){
			nUnselected++;
		}
		h6 = heroItem6.GetSelectedHeroId();
		if(h6<0){
			nUnselected++;
		}
		return nUnselected;
	}
	
	/// <summary>
	/// An index outside 1 to 3 still sets SubStage and shows the play button, but changes no
	/// highlight.
	/// </summary>
	public void NotifyStageDescBTNClicked(int btnIndex){
		_selectedBtnIndex = btnIndex;
		UserManager.GetInstance().SubStage = btnIndex;
		JMBoosterPanel.GetInstance().UpdateAllBoosterStatus();
		playButtonObj.active = true;
		switch(btnIndex){
		case 1:
		btnButton1.SetSelected(true);
		btnButton2.SetSelected(false);
		btnButton3.SetSelected(false);
		break;
		case 2:
		btnButton1.SetSelected(false);
		btnButton2.SetSelected(true);
		btnButton3.SetSelected(false);
		break;
		case 3:
		btnButton1.SetSelected(false);
		btnButton2.SetSelected(false);
		btnButton3.SetSelected(true);
		break;
		}
	}
	
	/// <summary>
	/// The index is stored first; any value other than 1 to 3 is kept without changing the mode or
	/// the highlight.
	/// </summary>
	public void NotifyStageHardLevelButtonClicked(int bIndex){
		_selectedHardBtnIndex = bIndex;
		switch(bIndex){
		case 1:
		hardButton1.SetSelected(true);
		hardButton2.SetSelected(false);
		hardButton3.SetSelected(false);
		UserManager.GetInstance().StageMode = StageManager.STAGE_NORMAL;
		break;
		case 2:
		hardButton1.SetSelected(false);
		hardButton2.SetSelected(true);
		hardButton3.SetSelected(false);
		UserManager.GetInstance().StageMode = StageManager.STAGE_HARD;
		break;
		case 3:
		hardButton1.SetSelected(false);
		hardButton2.SetSelected(false);
		hardButton3.SetSelected(true);
		UserManager.GetInstance().StageMode = StageManager.STAGE_HELL;
		break;
		}
	}
}
