/*
 * Button that sets its label key on its first UILocalize child, inactive ones included. On click
 * it runs the assigned action, then hides the alert unless SkipHideAfterClick is set.
 */
using System;


public class UILocalizeButton : UnityBehaviour
{
	public Action OnClickAction
	{
		get;
		set;
	}

	public bool SkipHideAfterClick
	{
		get;
		set;
	}

	public void SetLanguageKey(string key)
	{
		UILocalize[] locals = GetComponentsInChildren<UILocalize>(true);
		if (locals.Length > 0)
		{
			locals[0].Key = key;
		}
	}

	private void OnClick()
	{
		if (OnClickAction != null)
		{
			OnClickAction();
		}
		if (!SkipHideAfterClick)
		{
			GuiManager.HideAlert();
		}
	}
}
