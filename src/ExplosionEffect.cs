/*
 * Pooled particle explosion. Get reuses a free instance from a shared static set, or instantiates
 * one from the given prefab and adds it to the set. Init places and activates the instance, plays
 * its particles and optional sound, and schedules deactivation after the particle duration. It can
 * also apply flat damage to ground units or jammers within radius. OnDestroy removes the instance
 * from the set, so destroyed objects are not handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Audio;

using ExtensionMethods;

[RequireComponent(typeof(ParticleSystem))]
public class ExplosionEffect : UnityBehaviour
{
	public bool hitUnitsWithCollider;

	public bool playSound = true;
	public float damage = 50;
	public float radius = 20;

	private ParticleSystem effParticleSystem;

	private static HashSet<ExplosionEffect> cachedExplosionEffects = new HashSet<ExplosionEffect>();
	
	public void Init(Vector3 position)
	{
		Transform.position = position;
		Active(Transform, true, true);
		
		// The ParticleSystem is looked up only on an instance's first Init and then kept across
		// reuses from the pool.
		if (effParticleSystem == null)
		{
			effParticleSystem = GetComponent<ParticleSystem>();
		}

		if (playSound)
		{
			AudioManager.PlayAudioClipAtPosition(AudioEvent.ExplosionObject, Transform.position);
		}

		effParticleSystem.Play();
		Active(Transform, false, effParticleSystem.duration, true);
		if (hitUnitsWithCollider)
		{
			Collider[] cols = Physics.OverlapSphere(Transform.position, radius, 10240);
			// A collider that carries both a GroundUnitBase and a Jammer is damaged once, as a
			// ground unit.
			foreach (var col in cols)
			{
				GroundUnitBase targetUnit = col.gameObject.GetComponent<GroundUnitBase>();
				if (targetUnit != null)
				{
					targetUnit.Hit(damage);
				}
				else
				{
					Jammer targetJammer = col.gameObject.GetComponent<Jammer>();
					if (targetJammer != null)
					{
						targetJammer.Hit(damage);
					}
				}
			}
		}
	}

	public void StopnClear()
	{
		effParticleSystem.Stop();
		effParticleSystem.Clear();
	}

	public static ExplosionEffect Get(GameObject defaultObject)
	{
		ExplosionEffect rslt = cachedExplosionEffects.FirstFree();
		
		// When no cached instance is free, a new one is created and added, so the set grows to the
		// peak number of explosions needed at once.
		if (rslt == null)
		{
			rslt = InstantiateAttach<ExplosionEffect>(null, defaultObject, Vector3.zero, Quaternion.identity);
			cachedExplosionEffects.Add(rslt);
		}
		
		return rslt;
	}

	private void OnDestroy()
	{
		Remove(this);
	}

	private static void Remove(ExplosionEffect eff)
	{
		cachedExplosionEffects.Remove(eff);
	}
}
