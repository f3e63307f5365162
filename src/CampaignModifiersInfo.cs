using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The briefing's list of the ammo modifiers that a campaign stage gives, one line each.
/// </summary>
[AddComponentMenu("Gui/Container/CampaignModifiersInfo")]
public class CampaignModifiersInfo : UnityBehaviour
{
	public UILabel Text;

	public void Init(List<KeyValuePair<ModifierEffect, int>> stageModifiers)
	{
		var sb = new StringBuilder();
		if (stageModifiers != null)
		{
			foreach (var modifier in stageModifiers)
			{
				sb.Append("+").Append(modifier.Value).Append(" ").Append(Localization.instance.Get(Modifier.GetModifierName(modifier.Key) + "_name")).Append("\n");
			}
		}
		Text.text = sb.ToString();
	}
}
