/*
 * Shows one avatar sprite from an atlas and reacts to clicks on it. A click runs OnClickAction
 * when one is set; otherwise it stores the shown avatar index on the current profile, saves, and
 * goes back one screen.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/AvatarContainer")]
public class AvatarContainer : ContainerElementBase 
{

	public UISprite Avatar;

	private int avatar;
	public System.Action OnClickAction { get; set; }

	public override void Init()
	{
	}
	
	/// <summary>
	/// Moves the container's own scale onto its parts. For example, a container at (2, 1.5, 1) is
	/// reset to (1, 1, 1), while the background, the avatar sprite and the collider size are
	/// multiplied by those factors and the avatar's y offset by 1.5.
	/// </summary>
	public void FixScale()
	{
		var scale = Transform.localScale;
		Transform.localScale = new Vector3(1, 1, 1);

		var bg = GetComponentInChildren<UISlicedSprite>();
		var collider = GetComponentInChildren<BoxCollider>();

		bg.cachedTransform.localScale = new Vector3(bg.cachedTransform.localScale.x * scale.x, bg.cachedTransform.localScale.y * scale.y, bg.cachedTransform.localScale.z * scale.z);
		Avatar.transform.localScale = new Vector3(Avatar.transform.localScale.x * scale.x, Avatar.transform.localScale.y * scale.y, Avatar.transform.localScale.z * scale.z);
		
		
		Avatar.transform.localPosition = new Vector3(Avatar.transform.localPosition.x, Avatar.transform.localPosition.y * scale.y, Avatar.transform.localPosition.z);
		
		if(collider != null)
		{
			collider.size = new Vector3(collider.size.x * scale.x, collider.size.y * scale.y);
		}
	}
	
	public void SetAvatar(int avatar)
	{
		this.avatar = avatar;
		Avatar.spriteName = "avatar_" + avatar;
	}

	public string GetAvatar()
	{
		return Avatar.spriteName;
	}

	public string[] GetAvatarNames()
	{
		var list = Avatar.atlas.spriteList;

		var res = new string[list.Count];
		for(int i = 0; i < list.Count; i++) {
			res[i] = list[i].name;
		}

		return res;
	}

	void OnClick()
	{
		if (OnClickAction != null)
		{
			OnClickAction();
		}
		else
		{
			Profile.Current.Avatar = avatar;
			Profile.Current.Save();
			GuiManager.HistoryBack();
		}
	}
}
