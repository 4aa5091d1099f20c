/*
 * Starts a stage from the boss selector and sets the boss's starting life fraction according to
 * which button was pressed.
 */
using UnityEngine;
public class JMBossSelectorPlayButton : MonoBehaviour
{
	public int buttonIndex = 1;

	public const int BOSS_2_BASE_PRICE = 300;

	public const int BOSS_3_BASE_PRICE = 500;

	public const int BOSS_PRICE_FACTOR = 50;

	public UILabel _priceLabel;

	private int price;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		// A price of zero or less starts the boss at full life (1.0) and skips the per-button
		// values.
		if (this.price <= 0)
		{
			MessageWindow.GetInstance().CloseBossSelectorWindow();
			StageManager.GetInstance().BossLifePercent = 1f;
			UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
			return;
		}
		MessageWindow.GetInstance().CloseBossSelectorWindow();
		// Button 2 starts the boss at 85% life and button 3 at 70%; any other index leaves
		// BossLifePercent as it was.
		if (this.buttonIndex == 2)
		{
			StageManager.GetInstance().BossLifePercent = 0.85f;
		}
		else if (this.buttonIndex == 3)
		{
			StageManager.GetInstance().BossLifePercent = 0.7f;
		}
		UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
	}
}
