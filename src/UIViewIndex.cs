// Summary: View numbers for UIManager.ShowView.
public class UIViewIndex
{
	public const int GAME_STAGE = 2;
}
