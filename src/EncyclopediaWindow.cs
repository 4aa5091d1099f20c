/*
 * Switches among three encyclopedia panels through three tab buttons and marks each of twelve
 * armies as locked or unlocked. Start selects the first tab. It then caches each army item's lock
 * and icon sprites and sets their alpha once from CDArmyUpgradeManager, so later unlocks only show
 * after Start runs again.
 */
using UnityEngine;

public class EncyclopediaWindow : MonoBehaviour {
	// Use this for initialization

	public EncyclopediaTapsButton tapButton1;
	public EncyclopediaTapsButton tapButton2;
	public EncyclopediaTapsButton tapButton3;
	
	public GameObject enemyListobj;
	public GameObject armyListObj;
	public GameObject damageObj;
	
	private UISprite[] armyLockSprites = null;
	private UISprite[] armyIconSprites = null;

	int tapIndex = 1;
	
	void Start () {
		NotifyTapButtonClicked(1);
	
		armyLockSprites = new UISprite[12];
		armyIconSprites = new UISprite[12];
		for(int i = 0; i < 12; ++ i)
		{
			// Items must be named EnemyItem1 to EnemyItem12 under armyListObj, and each needs lock
			// and icon children.
			GameObject obj =  armyListObj.transform.FindChild("EnemyItem" + (i + 1)).gameObject;
			armyLockSprites[i] = obj.transform.FindChild("lock").GetComponent(typeof(UISprite)) as UISprite;
			armyIconSprites[i] = obj.transform.FindChild("icon").GetComponent(typeof(UISprite)) as UISprite;
			if(CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(i + 1) == true)
			{
				armyLockSprites[i].alpha = 0;
				armyIconSprites[i].alpha = 1;
			}
			else
			{
				armyLockSprites[i].alpha = 1;
				// Locked armies show the lock sprite and a half-transparent icon.
				armyIconSprites[i].alpha = 0.5f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void NotifyTapButtonClicked(int tapButtonIndex)
	{
		// Panels are hidden by scaling them to zero rather than deactivating them, so they stay
		// active; an index outside 1 to 3 changes nothing.
		switch(tapButtonIndex)
		{
		case 1:
			tapIndex = 1;
			tapButton1.SetSelected(true);
			tapButton2.SetSelected(false);
			tapButton3.SetSelected(false);
			enemyListobj.transform.localScale = new Vector3(1, 1, 1);
			armyListObj.transform.localScale = new Vector3(0, 0, 0);
			damageObj.transform.localScale = new Vector3(0, 0, 0);
			break;	
		case 2:
			tapIndex = 2;
			tapButton1.SetSelected(false);
			tapButton2.SetSelected(true);
			tapButton3.SetSelected(false);
			enemyListobj.transform.localScale = new Vector3(0, 0, 0);
			armyListObj.transform.localScale = new Vector3(1, 1, 1);
			damageObj.transform.localScale = new Vector3(0, 0, 0);
			break;	
		case 3:
			tapIndex = 3;
			tapButton1.SetSelected(false);
			tapButton2.SetSelected(false);
			tapButton3.SetSelected(true);
			enemyListobj.transform.localScale = new Vector3(0, 0, 0);
			armyListObj.transform.localScale = new Vector3(0, 0, 0);
			damageObj.transform.localScale = new Vector3(1, 1, 1);
			break;		
		}
	}
}
