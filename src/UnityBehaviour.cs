/*
 * Base component offering lazily cached component lookups, helpers to switch a hierarchy on or off
 * now or after a delay, a bounded rotation helper and prefab-instantiation helpers. Delayed
 * activation shares two static collections. ActivateObcjectList holds the pending target state per
 * transform, and CancelActivateObcject marks transforms whose pending change is to be dropped. A
 * coroutine on GameContent.Instance applies or discards each change when its wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class UnityBehaviour : MonoBehaviour
{
	#region Cachex

	private Transform CachedTransform;
	public Transform Transform
	{
		get
		{
			// A destroyed cached component compares equal to null under Unity's equality, so the
			// lookup is repeated.
			if (CachedTransform == null)
			{
				CachedTransform = gameObject.transform;
			}
			return CachedTransform;
		}
	}
	private Renderer CachedRenderer;
	public Renderer Renderer
	{
		get
		{
			if (CachedRenderer == null)
			{
				CachedRenderer = gameObject.renderer;
			}
			return CachedRenderer;
		}
	}
	private AudioSource CachedSource;
	public AudioSource Audio
	{
		get
		{
			if (CachedSource == null)
			{
				CachedSource = gameObject.audio;
			}
			return CachedSource;
		}
	}
	private Rigidbody CachedRigidbody;
	public Rigidbody Rigidbody
	{
		get
		{
			if (CachedRigidbody == null)
			{
				CachedRigidbody = rigidbody;
			}
			return CachedRigidbody;
		}
	}

	#endregion

	public bool IsActive
	{
		get { return gameObject.activeSelf; }
		private set { gameObject.SetActive(value); }
	}

	//Actives object with delay
	private static HashSet<Transform> CancelActivateObcject = new HashSet<Transform>();
	private static Dictionary<Transform, bool> ActivateObcjectList = new Dictionary<Transform, bool>();

	public static void Active(GameObject go, bool isActive, bool withChildrens = true)
	{
		if (go == null)
		{
			return;
		}

		Active(go.transform, isActive, withChildrens);
	}

	public static void Active(Transform goTr, bool isActive, bool withChildrens = true)
	{
		if (goTr == null)
		{
			return;
		}

		// Children are set depth-first before their parent.
		if (withChildrens)
		{
			for (int i = 0; i < goTr.childCount; i++)
			{
				Active(goTr.GetChild(i), isActive, withChildrens);
			}
		}
		goTr.gameObject.SetActive(isActive);
	}

	public static void Active(GameObject go, bool isActive, float TimeOut, bool withChildrens = true)
	{
		if (go == null)
		{
			return;
		}

		Active(go.transform, isActive, TimeOut, withChildrens);
	}

	public static void Active(Transform goTr, bool isActive, float TimeOut, bool withChildrens = true)
	{
		// Only the first request for a transform starts a timer. Later requests just replace the
		// target state without restarting the wait, so a 2 s activate followed at 1 s by a 5 s
		// deactivate deactivates at 2 s.
		if (ActivateObcjectList.ContainsKey(goTr))
		{
			ActivateObcjectList[goTr] = isActive;
		}
		else
		{
			ActivateObcjectList.Add(goTr, isActive);
			GameContent.Instance.StartCoroutine(ActiveAfterTime(goTr, withChildrens, TimeOut));
		}
	}


	public static void CancelActivate(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		CancelActivate(go.transform);
	}

	public static void CancelActivate(Transform goTr)
	{
		// Takes effect when the pending timer for the transform ends.
		CancelActivateObcject.Add(goTr);
	}


	private static IEnumerator ActiveAfterTime(Transform goTr, bool withChildrens, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// In both branches the pending entry is removed, so IsInActivateList and WouldBeActivated
		// return false afterwards.
		if (!CancelActivateObcject.Contains(goTr))
		{
			Active(goTr, ActivateObcjectList[goTr], withChildrens);
			ActivateObcjectList.Remove(goTr);
		}
		else
		{
			CancelActivateObcject.Remove(goTr);
			ActivateObcjectList.Remove(goTr);
		}
	}

	public static bool IsInActivateList(GameObject go)
	{
		if (go == null)
		{
			return false;
		}

		return IsInActivateList(go.transform);
	}

	public static bool IsInActivateList(Transform goTr)
	{
		return ActivateObcjectList.ContainsKey(goTr);
	}

	public static bool WouldBeActivated(GameObject go)
	{
		return go != null && WouldBeActivated(go.transform);
	}

	/// <summary>
	/// False both when nothing is pending and when the pending change deactivates.
	/// </summary>
	public static bool WouldBeActivated(Transform goTr)
	{
		if (ActivateObcjectList.ContainsKey(goTr))
		{
			return ActivateObcjectList[goTr];
		}
		return false;
	}

	//Other

	public static bool RotateWithLimits(ref Transform whatRotate, Vector3 whichAxis, float angle, ref float alreadyDelta,
										float minDeltaBound, float maxDeltaBound, Space s = Space.Self)
	{
		// Bounds are inclusive and tracked in alreadyDelta, not read from the transform. With 25
		// already applied and bounds -30 to 30, an angle of 10 would reach 35, so the delta is
		// restored, nothing rotates and false is returned.
		alreadyDelta += angle;


		if (alreadyDelta > maxDeltaBound || alreadyDelta < minDeltaBound)
		{
			alreadyDelta -= angle;
			return false;
		}

		whatRotate.Rotate(whichAxis, angle, s);
		return true;
	}

	public static GameObject InstantiateAttach(Transform parent,
	                                           GameObject obj,
	                                           Vector3 WsPos,
	                                           Quaternion WsRot,
	                                           Vector3 LsPos,
	                                           Quaternion LsRot,
	                                           bool applyLocalSet = true,
	                                           bool getLocalFromPrefab = false)
	{
		GameObject instant = (GameObject)Instantiate(obj, WsPos, WsRot);

		var tr = instant.transform;

		tr.parent = parent;

		// Set after parenting, so the prefab's scale is kept relative to the new parent.
		tr.localScale = obj.transform.localScale;

		if (applyLocalSet)
		{
			if (getLocalFromPrefab)
			{
				tr.localPosition = obj.transform.localPosition;
				tr.localRotation = obj.transform.localRotation;
			}
			else
			{
				tr.localPosition = LsPos;
				tr.localRotation = LsRot;
			}
		}

		return instant;
	}

	public static GameObject InstantiateAttach(Transform parent, GameObject obj, Vector3 WsPos, Quaternion WsRot, bool takeLocalFromPrefab = false)
	{
		// The one flag serves as both applyLocalSet and getLocalFromPrefab. False keeps the world
		// position and rotation, and true copies the prefab's local position and rotation.
		return InstantiateAttach(parent, obj, WsPos, WsRot, Vector3.zero, Quaternion.identity, takeLocalFromPrefab, takeLocalFromPrefab);
	}

	public static T InstantiateAttach<T>(Transform parent, GameObject obj, Vector3 pos, Quaternion rot, bool takeLocalFromPrefab = false)
		where T : Component
	{
		var instObj = InstantiateAttach(parent, obj, pos, rot, takeLocalFromPrefab);
		var comp = instObj.GetComponent<T>();

		// When the component is missing the instance is destroyed and null is returned.
		if (comp == null)
		{
			Debug.LogError("Error: Instantiated object \"" + obj.name + "\" has no attached component \"" + typeof(T) + "\". Destroying Instantiated GameObject");
			Destroy(instObj);
		}

		return comp;
	}

	public static T InstantiateAttach<T>(Transform parent, GameObject obj, Vector3 pos, Quaternion rot, Vector3 LsPos, Quaternion LsRot)
		where T : Component
	{
		// Here the local position and rotation always come from LsPos and LsRot.
		var instObj = InstantiateAttach(parent, obj, pos, rot, LsPos, LsRot);
		var comp = instObj.GetComponent<T>();

		if (comp == null)
		{
			Debug.LogError("Error: Instantiated object \"" + obj.name + "\" has no attached component \"" + typeof(T) + "\". Destroying Instantiated GameObject");
			Destroy(instObj);
		}

		return comp;
	}
}
