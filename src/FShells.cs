/*
 * Flies a shell typed FShells in a straight line: Init offsets the spawn point and scales damage
 * by difficulty, and Update moves the shell each frame and raycasts ahead by the distance moved.
 */
using UnityEngine;

public class FShells : ProjectileBase
{
    [SerializeField]
    private int forwardOffset;

	private static bool effectRegistered = false;

	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		this.ProjectileType = ProjectileType.FShells;
		base.Init(owner, from + direction * forwardOffset, direction, speed, damage * Difficulty.DamageMultiplier);

		transform.forward = Direction;
		// The flag is static and shared by every FShells, so registration happens once, from the
		// first instance with RegisterEffects set.
		if (RegisterEffects && !effectRegistered)
		{
			effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType,this.HitEffects);
		}
	}

	protected override void Update()
	{
		base.Update();  // first call: checks if projectile is out of world and deactivates it
		Vector3 shift = Direction * speed * Time.deltaTime;
		transform.Translate(shift, Space.World);

        UpdatePhysics(shift.magnitude);
	}
}
