// Stand-in for the NGUI 2.x UI package (not NGUI): UIRoot.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
