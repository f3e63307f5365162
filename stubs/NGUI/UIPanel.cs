// Stand-in for the NGUI 2.x UI package (not NGUI): UIPanel.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
