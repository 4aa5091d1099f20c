// Stands in for NGUI 2.x UILabel: a text widget.
public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
}
