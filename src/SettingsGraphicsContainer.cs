/*
 * Graphics settings panel: when Version.IsHd is false, the antialiasing controls are destroyed on
 * Awake, and the current profile's graphics settings are applied whenever the panel is disabled or
 * destroyed.
 */
using UnityEngine;
using System;

[AddComponentMenu("Gui/Container/SettingsGraphicsContainer ")]
public class SettingsGraphicsContainer : ContainerElementBase
{
	public GameObject AntialiasingSettingsParent;
	
	void Awake()
	{
		if(!Version.IsHd)
		{
			if(AntialiasingSettingsParent != null)
			{
				Destroy(AntialiasingSettingsParent);
			}
		}
	}

	public override void Init()
	{
    }

	public void OnDestroy()
	{
		if(Profile.Current != null)
		{
			Profile.Current.GraphicsSettings.Apply(true);
		}
	}

	public void OnDisable()
	{
		if(Profile.Current != null)
		{
			Profile.Current.GraphicsSettings.Apply(true);
		}
    }

}
