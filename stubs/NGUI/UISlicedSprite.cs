// Stand-in for the NGUI 2.x UI package (not NGUI): UISlicedSprite.
public class UISlicedSprite : UISprite
{
}
