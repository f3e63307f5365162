using UnityEngine;

/// <summary>
/// The button of a stage in the stage list: an opened stage shows its briefing, a locked one does nothing.
/// </summary>
[AddComponentMenu("Gui/Controls/SmallStageInfoButton")]
public class SmallStageInfoButton : UnityBehaviour
{
	private StageSmallContainer owner;
	private bool isOpen;

	public void Init(StageSmallContainer owner, bool isOpen)
	{
		this.owner = owner;
		this.isOpen = isOpen;
	}

	void OnClick()
	{
		if (isOpen)
		{
			owner.click();
		}
	}
}
