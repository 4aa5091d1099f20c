// Stands in for NGUI 2.x UISprite: a widget showing the named sprite of an atlas.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}
