/*
 * Maps a selected language name to the current profile's language; the other members do nothing.
 */
using System;

using UnityEngine;

[AddComponentMenu("Gui/Container/SettingsLocaleContainer ")]
public class SettingsLocaleContainer : ContainerElementBase
{
	public override void Init()
	{
	}

	public void SetInfo()
	{
	}
	
	/// <summary>
	/// Receives the chosen item text and matches it case-insensitively against five display names;
	/// any other text leaves the language unchanged. Profile.Current must be set when a known name
	/// arrives.
	/// </summary>
	private void OnSelectionChange(string item)
	{
		if(string.Equals(item, "English", StringComparison.InvariantCultureIgnoreCase))
		{
			Profile.Current.SetLanguage(Language.English);
		}
		else if(string.Equals(item, "Русский", StringComparison.InvariantCultureIgnoreCase))
		{
			Profile.Current.SetLanguage(Language.Russian);
		}
		else if(string.Equals(item, "Español", StringComparison.InvariantCultureIgnoreCase))
		{
			Profile.Current.SetLanguage(Language.Spanish);
		}
		else if(string.Equals(item, "Chinese", StringComparison.InvariantCultureIgnoreCase))
		{
			Profile.Current.SetLanguage(Language.Chinese);
		}
		else if(string.Equals(item, "German", StringComparison.InvariantCultureIgnoreCase))
		{
			Profile.Current.SetLanguage(Language.German);
		}
	}
}
