using UnityEngine;

/// <summary>
/// Buys the product budleId through the store.
/// </summary>
public class buttonDebugTest : MonoBehaviour
{
    public string budleId;

	void OnClick () 
    {
	    InApp.Purchase(budleId);
	}
}
