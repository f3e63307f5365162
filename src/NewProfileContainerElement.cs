using UnityEngine;

[AddComponentMenu("Gui/Container/NewProfileContainerElement")]
public class NewProfileContainerElement : ContainerElementBase
{
	public override void Init()
	{
	}
}
