using UnityEngine;

/// <summary>
/// A dialog's text panel that can be dragged up and down; new content puts it back at its start.
/// </summary>
[AddComponentMenu("Gui/Controls/DraggablePanel")]
public class DraggablePanel : UnityBehaviour
{
	public Transform Content;

	private Vector3 startPosition;
	private bool needReinit;

	void Awake()
	{
		startPosition = Content.localPosition;
	}

	public void SetNeedReinit()
	{
		needReinit = true;
	}

	void LateUpdate()
	{
		if (needReinit)
		{
			Content.localPosition = startPosition;
			needReinit = false;
		}
	}

	void OnDrag(Vector2 delta)
	{
		Content.localPosition += new Vector3(0, delta.y, 0);
	}
}
