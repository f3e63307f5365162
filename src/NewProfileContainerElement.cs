using UnityEngine;

[AddComponentMenu("Gui/Container/NewProfileContainerElement")]
public class NewProfileContainerElement : ContainerElementBase
{
	public UIInput NameInput;

	public override void Init()
	{
	}

	/// <summary>
	/// Makes a profile with the typed name the current one and shows it among the profiles; an empty
	/// name does nothing.
	/// </summary>
	public void Create()
	{
		string profileName = NameInput.text.Trim();
		if (profileName.Length > 0)
		{
			ProfileManager.CreateProfile(profileName);
			GuiManager.ShowGUIScreen(GUIScreen.AllProfilesScreeen);
		}
	}
}
