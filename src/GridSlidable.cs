using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content panel's paged grid: it holds the current view's elements, lays each page out in cells
/// and shows one page; a drag across it turns the page.
/// </summary>
[AddComponentMenu("Gui/Container/GridSlidable")]
public class GridSlidable : UnityBehaviour
{
	public float DragToSlide = 100f;

	private List<ContainerElementBase> elements = new List<ContainerElementBase>();
	private UIGrid.Arrangement arrangement;
	private int cellWidth;
	private int cellHeight;
	private int perLine = 1;
	private int perScreen = 1;
	private Vector3 offset;
	private float drag;

	public bool IsReady { get; private set; }

	public int ScreenIndex { get; private set; }

	private int ScreensCount
	{
		get { return Mathf.Max(1, (elements.Count + perScreen - 1) / perScreen); }
	}

	public void Init()
	{
		IsReady = true;
	}

	/// <summary>
	/// The offset is a fraction of the screen size: (-0.3, 0.3) puts the first cell left of and above the centre.
	/// </summary>
	public void SetInfo(UIGrid.Arrangement arrangement, int cellWidth, int cellHeight, int perLine, int perScreen, Vector3 offset)
	{
		this.arrangement = arrangement;
		this.cellWidth = cellWidth;
		this.cellHeight = cellHeight;
		this.perLine = Mathf.Max(1, perLine);
		this.perScreen = Mathf.Max(1, perScreen);
		this.offset = offset;
	}

	/// <summary>
	/// The elements of the previous view that are not in the new list are destroyed; destroyed or null
	/// items in the list are skipped.
	/// </summary>
	public void SetViewElements(List<ContainerElementBase> items, int screenIndex)
	{
		var old = elements;
		elements = new List<ContainerElementBase>();
		if (items != null)
		{
			foreach (var item in items)
			{
				if (item != null && !elements.Contains(item))
				{
					elements.Add(item);
				}
			}
		}
		foreach (var item in old)
		{
			if (item != null && !elements.Contains(item))
			{
				Destroy(item.gameObject);
			}
		}

		for (int i = 0; i < elements.Count; i++)
		{
			int cell = i % perScreen;
			int line = cell / perLine;
			int column = cell % perLine;
			if (arrangement == UIGrid.Arrangement.Vertical)
			{
				line = cell % perLine;
				column = cell / perLine;
			}
			var tr = elements[i].Transform;
			tr.parent = Transform;
			tr.localPosition = new Vector3(offset.x * Screen.width + column * cellWidth, offset.y * Screen.height - line * cellHeight, 0);
		}
		ShowScreen(screenIndex);
	}

	private void ShowScreen(int index)
	{
		ScreenIndex = Mathf.Clamp(index, 0, ScreensCount - 1);
		drag = 0;
		for (int i = 0; i < elements.Count; i++)
		{
			Active(elements[i].Transform, i / perScreen == ScreenIndex);
		}
	}

	/// <summary>
	/// Elements pass their drags up to here (TabGridElement); dragging left turns to the next page.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		drag += delta.x;
		if (Mathf.Abs(drag) >= DragToSlide)
		{
			ShowScreen(ScreenIndex + (drag < 0 ? 1 : -1));
		}
	}
}
