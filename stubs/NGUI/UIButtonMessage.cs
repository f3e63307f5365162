// Stand-in for the NGUI 2.x UI package (not NGUI): UIButtonMessage.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            GameObject go = target != null ? target : gameObject;
            go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
