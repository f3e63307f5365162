using UnityEngine;

/// <summary>
/// An element that the content panel's grid shows: a profile row, a stage, a tab panel, a shop item...
/// </summary>
public abstract class ContainerElementBase : UnityBehaviour
{
	public abstract void Init();
}
