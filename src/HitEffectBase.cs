/*
 * Base for projectile hit effects. Init moves the effect to the hit point, records the projectile
 * and hit layer, activates it, and plays any particle system with deactivation scheduled after its
 * duration. OnDestroy reports the effect to ProjectileHelper. OnDisable clears particles, so a
 * reused effect starts empty.
 */
using UnityEngine;

public class HitEffectBase : UnityBehaviour
{
	private float Duration;
	private int layerHit;
	private ProjectileBase parent;

	public virtual void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
	{
		Transform.position = position;
		
		this.parent = parent;
		this.layerHit = layerHit;

		Active(Transform, true, true);

		if (particleSystem != null)
		{
			Duration = particleSystem.duration;
			particleSystem.Play(true);
			Active(Transform, false, Duration, true);
		}
	}

	protected virtual void OnDestroy()
	{
		ProjectileHelper.HitEffectOnDestroy(parent.ProjectileType, layerHit, this);
	}

	protected virtual void OnDisable()
	{
		if (particleSystem != null)
		{
			particleSystem.Clear(true);
		}
	}
}
