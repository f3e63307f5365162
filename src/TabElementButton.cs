using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tab of a TabContainer: a click shows its panel (a shop grid or a settings panel), removes the
/// panel of the tab shown before and makes it the tab that the container shows first next time.
/// </summary>
[AddComponentMenu("Gui/Controls/Tab element button")]
public class TabElementButton : UnityBehaviour
{
	public UILocalize NameLabel;
	/// <summary>
	/// The panel prefab of each TabElementType, at the type's number.
	/// </summary>
	public List<GameObject> TypePrefabs = new List<GameObject>();

	private static TabElementButton activeButton;
	private TabElementType type;
	private GameObject content;

	public void SetElement(string nameKey, TabElementType type)
	{
		this.type = type;
		name = nameKey;
		NameLabel.Key = nameKey;
	}

	public void Activate()
	{
		if (activeButton != null && activeButton != this)
		{
			Destroy(activeButton.content);
		}
		activeButton = this;
		if (content == null)
		{
			var container = NGUITools.FindInParents<TabContainer>(gameObject);
			content = InstantiateAttach(container.Transform, TypePrefabs[(int)type], Vector3.zero, Quaternion.identity, true);
			var grid = content.GetComponent<TabGridContainer>();
			if (grid != null)
			{
				grid.SetView(type);
			}
		}
	}

	void OnClick()
	{
		TabContainer.lastActiveTab = type;
		Activate();
	}
}
