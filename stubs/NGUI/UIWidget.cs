// Stand-in for the NGUI 2.x UI package (not NGUI): UIWidget.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public Transform cachedTransform
    {
        get { return transform; }
    }
}
