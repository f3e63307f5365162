/*
 * Hit effect that first runs the base hit-effect setup. It then calls Hit with the projectile on
 * every ground unit or jammer overlapping a sphere at the hit point. OverLifeFloatStruct is a
 * serializable time/value pair.
 */
using System;
using UnityEngine;

[Serializable]
public class OverLifeFloatStruct
{
	public float time, value;
}

[RequireComponent(typeof(SphereCollider))]
public class FShellsHitEffect : HitEffectBase
{
	private SphereCollider CachedCollider;
	
	public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
	{
		base.Init(parent, layerHit, position, normal);
		
		if (CachedCollider == null)
		{
			CachedCollider = (SphereCollider)collider;
		}

		// The radius comes from the required SphereCollider, which is cached on first use; 20 is
		// used only if that cast yielded null.
		Collider[] cols = Physics.OverlapSphere(Transform.position, CachedCollider == null ? 20 : CachedCollider.radius,
			10240);
		foreach (var col in cols)
		{
			GroundUnitBase targetUnit = col.gameObject.GetComponent<GroundUnitBase>();
			if (targetUnit != null)
			{
				targetUnit.Hit(parent);
			}
			else
			{
				Jammer targetJammer = col.gameObject.GetComponent<Jammer>();
				if (targetJammer != null)
				{
					targetJammer.Hit(parent);
				}
			}
		}
	}
}
