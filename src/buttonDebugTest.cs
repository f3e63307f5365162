using UnityEngine;

/// <summary>
/// Click handler is empty; budleId is unused here.
/// </summary>
public class buttonDebugTest : MonoBehaviour
{
    public string budleId;

	void OnClick () 
    {
	    
	}
}
