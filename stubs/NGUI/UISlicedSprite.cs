// Stands in for NGUI 2.x UISlicedSprite: a nine-sliced UISprite.
public class UISlicedSprite : UISprite
{
}
