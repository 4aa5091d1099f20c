/*
 * Shows the player's base as a unit with a health bar that is laid out once, then rescaled every
 * frame to the remaining HP. Start finds the child sprite before Reinit, because InitHPBar reads
 * that sprite's scale. At zero HP during unpaused play, the game pauses and the revive window
 * opens.
 */
using UnityEngine;

public class CDPlayerBase : CDUnit
{
	public const int anchorOfffsetY = 2;
	public const int depthOfffsetY = 10;
	public UISprite hpBarBg;
	public UISprite hpBarFg;
	UISprite sprite;
	// Use this for initialization
	void Start ()
	{
		sprite = transform.FindChild("PlayerBase").GetComponent(typeof(UISprite)) as UISprite;
		Reinit();

	}

	public void InitHPBar()
	{

		hpBarBg.transform.localPosition = new  Vector3 (-hpBarLen/2, sprite.transform.localScale.y, transform.localPosition.y/depthOfffsetY + -anchorOfffsetY*10);
		hpBarBg.transform.localScale = new Vector3 (hpBarLen, 12, 1);
		// The foreground is offset by 1 and is 2 narrower than the background, which leaves a
		// one-unit border.
		hpBarFg.transform.localPosition = new  Vector3 (-hpBarLen/2+1 , sprite.transform.localScale.y+1,transform.localPosition.y/depthOfffsetY + -anchorOfffsetY*10);
		hpBarFg.transform.localScale = new Vector3 (hpBarLen-2, 10, 1);
		hpBarFg.color = new Color (0f/255f, 255f/255f, 0f/255f, 1);
		
	}

	public void UpdateHPBar()
	{
		if(currentHp <=0)
		{
			if(!GameEngine.GetInstance().IsGamePause() && GameEngine.GetInstance().GameTimePlaying())
			{
			Debug.Log("Player Base HP is zero!!");
			   GameEngine.GetInstance().GamePause();
			   MessageWindow.GetInstance().ShowReviveWindow();
			   return;
			}
			
		}

		// Depth is recomputed each frame from the base's y, e.g. y=100 gives z = 100/10 - 20 =
		// -10.
		hpBarBg.transform.localPosition = new  Vector3 (hpBarBg.transform.localPosition.x, hpBarBg.transform.localPosition.y,transform.localPosition.y/depthOfffsetY + -anchorOfffsetY*10);
		hpBarFg.transform.localPosition = new  Vector3 (hpBarFg.transform.localPosition.x,  hpBarFg.transform.localPosition.y,transform.localPosition.y/depthOfffsetY + -anchorOfffsetY*10);
		// Integer math truncates, e.g. 50 of 200 HP with hpBarLen 90 gives 50*88/200 = 22.
		int targetLen = currentHp*(hpBarLen-2)/hp;
		hpBarFg.transform.localScale = new Vector3 (targetLen, 10, 1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateHPBar();
	}

	public void SetPlayerDepth()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y-anchorOfffsetY, transform.localPosition.z);
		// The sprite depth uses the already lowered y, e.g. y=100 gives (110)/10 - 20 = -9.
		sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x,sprite.transform.localPosition.y, (transform.localPosition.y+depthOfffsetY) / depthOfffsetY + -anchorOfffsetY*10);
		Debug.Log("CDPlayerBase  SetPlayerDepth  z="+sprite.transform.localPosition);
	}

	public void Reinit()
	{
		InitParams(CDArmyUpgradeManager.GetInstance().GetBaseHPAmount(), DefenseType.DEFENSE_TYPE_NORMAL,5,42,false);
		// This is set before InitHPBar, which sizes both bars from it.
		hpBarLen = 90;
		InitHPBar();
	}
	
}
