/*
 * Sets up a modal alert. AlertDialogInitParams bundles a caption key, a message key, button keys
 * and actions. AlertDialog.InitData applies such values directly: it sets the caption and message
 * keys, shows only the buttons whose key is non-null, and gives each button its click action and
 * hide-after-click flag. It then asks the optional draggable panel to reinitialise for the new
 * content.
 */
using System;


using UnityEngine;

public class AlertDialogInitParams
{
	public string captionKey
	{
		get;
		private set;
	}

	public string messageKey
	{
		get;
		private set;
	}

	public string[] btnKeys
	{
		get;
		private set;
	}

	public Action[] actions
	{
		get;
		private set;
	}

	public AlertDialogInitParams(string captionKey, string messageKey, string[] btnKeys, Action[] actions)
	{
		this.captionKey = captionKey;
		this.messageKey = messageKey;
		this.btnKeys = btnKeys;
		this.actions = actions;
	}
}

public class AlertDialog : UnityBehaviour
{
	public UILocalizeButton buttonCenter;
	public UILocalizeButton buttonLeft;
	public UILocalizeButton buttonRigdth;
	public UILocalize label;
	public UILocalize message;
	public DraggablePanel panel;

	/// <summary>
	/// A null label key hides the caption, and a null button key hides that button. Its action and
	/// skip-hide flag are still assigned. A skip-hide value of true keeps the alert open after that
	/// button's click, because UILocalizeButton.OnClick calls GuiManager.HideAlert only when the
	/// flag is false.
	/// </summary>
	public void InitData(string labelKey, string messageKey, string leftBtnKey, string centerBtnKey, string rigthBtnKey, Action leftAction, Action centerAction, Action rigthAction, bool leftSkipHide, bool centerSkipHide, bool rigthSkipHide)
	{
		label.Key = labelKey;
		message.Key = messageKey;

		UnityBehaviour.Active(label.gameObject, labelKey != null);
		UnityBehaviour.Active(buttonLeft.gameObject, leftBtnKey != null);
		UnityBehaviour.Active(buttonCenter.gameObject, centerBtnKey != null);
		UnityBehaviour.Active(buttonRigdth.gameObject, rigthBtnKey != null);

		buttonLeft.OnClickAction = leftAction;
		buttonCenter.OnClickAction = centerAction;
		buttonRigdth.OnClickAction = rigthAction;

		buttonLeft.SkipHideAfterClick = leftSkipHide;
		buttonCenter.SkipHideAfterClick = centerSkipHide;
		buttonRigdth.SkipHideAfterClick = rigthSkipHide;

		// Language keys are set only for buttons that are shown, so a hidden button keeps whatever
		// label it had.
		if (leftBtnKey != null)
		{
			buttonLeft.SetLanguageKey(leftBtnKey);
		}

		if (centerBtnKey != null)
		{
			buttonCenter.SetLanguageKey(centerBtnKey);
		}

		if (rigthBtnKey != null)
		{
			buttonRigdth.SetLanguageKey(rigthBtnKey);
		}

		// The panel is optional; when it is assigned, it is flagged to reinitialise after the
		// content change.
		if (panel != null)
		{
			panel.SetNeedReinit();
		}
	}
}
