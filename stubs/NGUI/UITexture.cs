// Stand-in for the NGUI 2.x UI package (not NGUI): UITexture.
public class UITexture : UIWidget
{
    public UnityEngine.Material material;
}
