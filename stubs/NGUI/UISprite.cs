// Stand-in for the NGUI 2.x UI package (not NGUI): UISprite.
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}
