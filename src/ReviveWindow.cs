/*
 * Counts down from 5 seconds after the window starts. When time runs out, it closes the window,
 * reports the stage as failed and plays the failure sound.
 */
using UnityEngine ; 
using System ;

public class ReviveWindow : MonoBehaviour
{
	public const int REVIVE_LAST_WINDOW = 4;
	
	public UILabel				timeLabel;
	
	private DateTime			startTime;
	
	/// Use this for initialization
	void Start ()
	{
		startTime = DateTime.Now;
	} 

	/// Update is called once per frame 
	void Update ()
	{
		DateTime	current = DateTime.Now;
		int			diff = (int)current.Subtract(startTime).TotalSeconds;
		
		// Whole elapsed seconds are subtracted, so the label runs 5 to 0. At 6.2 seconds reminder
		// is -1, which takes the failure path.
		int		reminder = 5 - diff;
		
		if(reminder < 0){
			reminder = 0;
			MessageWindow.GetInstance().CloseReviveWindow();
			MessageWindow.GetInstance().StageFailed(false);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BATTLE_STAGE_FAILED, 100, 4);
		}
		
		timeLabel.text = reminder.ToString();
	}
}
