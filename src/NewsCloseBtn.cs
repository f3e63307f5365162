/*
 * Click handler that closes the news dialog through GuiManager.
 */
using UnityEngine;


using ExtensionMethods;

public class NewsCloseBtn : UnityBehaviour
{
	void OnClick()
	{
		GuiManager.HideNews();
	}
}
