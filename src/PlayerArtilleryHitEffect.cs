using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class PlayerArtilleryHitEffect : HitEffectBase
{
	private TrailRenderer TrailRend;
	private SphereCollider CachedCollider;

	public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
	{
		base.Init(parent, layerHit, position, normal);
		
		if (CachedCollider == null)
		{
			CachedCollider = (SphereCollider)collider;
		}

		// The random yaw varies the look of repeated hits.
		Transform.RotateAroundLocal(Vector3.up, Random.Range(0, 360));

		// A short upward sphere cast of length 1 on mask 2048; every ground unit touched takes the
		// projectile damage once per hit.
		RaycastHit[] hits = Physics.SphereCastAll(Transform.position, CachedCollider.radius, Vector3.up, 1, 2048);
		foreach (var hit in hits)
		{
			GroundUnitBase target = hit.collider.gameObject.GetComponent<GroundUnitBase>();
			if (target != null)
			{
				target.Hit(parent.Damage);
			}
		}
	}
}
