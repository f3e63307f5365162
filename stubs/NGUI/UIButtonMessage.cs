// Stand-in for the NGUI 2.x UI package (not NGUI): UIButtonMessage.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    private void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick && !string.IsNullOrEmpty(functionName))
        {
            GameObject go = target != null ? target : gameObject;
            if (includeChildren)
            {
                foreach (Transform t in go.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
