using UnityEngine;

/// <summary>
/// The select button of a profile row. Its UIButtonMessage loads the row's profile; the click then
/// highlights the row, which hides this button.
/// </summary>
[AddComponentMenu("Gui/Controls/SelectProfileButton")]
public class SelectProfileButton : UnityBehaviour
{
	public void Show(bool show)
	{
		Active(gameObject, show);
	}

	void OnClick()
	{
		NGUITools.FindInParents<ProfileContainer>(gameObject).SetActive(true);
	}
}
