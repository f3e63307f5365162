/*
 * Runs a structure that ground units build in stages by calling Craft each frame. Update plays the
 * build clips in order and scales their speed by the number of units still crafting. When the last
 * clip ends, the jammer's sector is added to the shared EngagedSectors list. Damage can destroy
 * the jammer at any stage; its death takes the sector out of the list and plays an explosion. Init
 * resets the jammer so it can be used again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Jammer :UnityBehaviour
{
	public GameObject JammerObject;
	public GameObject DieEffectPrfab;
	

	public float MaxHitPoints = 100;
	public float oneUnitsIncreaseSpeed = 0.25f;

	protected float currentHitPoints = 100.0f;
	private int animationStage = -1;
	private int MaxAnimations = -1;
	int sector = -1; 

	private ExplosionEffect dieEffect;
	private Animation cachedAnimation;
	
	private AnimationClip[] buildingAnimations;
	private string AnimationBuildPrefix = "build_stage";

	public bool Died { get; private set; }
	public bool Builded { get; private set; }

	/// <summary>
	/// Shared by all jammers; a sector appears here once per finished, living jammer, and Remove
	/// takes out one occurrence.
	/// </summary>
	public static List<int> EngagedSectors { get; private set;}
	private HashSet<GroundUnitBase> UnitsInCraft = new HashSet<GroundUnitBase>();

	static Jammer()
	{
		EngagedSectors = new List<int>();
	}

	/// <summary>
	/// Fraction of health left; for example 25 of 100 gives 0.25. Overkill damage can make it
	/// negative.
	/// </summary>
	public float HitPoints01
	{
		get
		{
			return currentHitPoints / MaxHitPoints;
		}
	}

	public void Init()
	{
		// Releases the old sector before it is reset to -1, so a reused jammer does not leave its
		// sector engaged; an unfinished jammer never engaged it.
		if (Builded)
			EngagedSectors.Remove(sector);
		animationStage = -1;
		Builded = false;
		Died = false;
		sector = -1;
		UnitsInCraft = new HashSet<GroundUnitBase>();

		if (cachedAnimation == null) 
		{
			cachedAnimation = JammerObject.animation; 
			MaxAnimations = cachedAnimation.GetClipCount(); 
			buildingAnimations = new AnimationClip[MaxAnimations];
			// The clips are looked up as build_stage1 to build_stageN and stored at indices 0 to
			// N-1; with 3 clips, index 2 holds build_stage3.
			for (int i=1;i<=MaxAnimations;i++) 
			{
				buildingAnimations[i-1] = cachedAnimation.GetClip(AnimationBuildPrefix + i.ToString());
			}
		}

		Active(Transform, false);

		currentHitPoints = MaxHitPoints;
	}
	
	public void Craft(GroundUnitBase unit, int buildingSector)
	{
		if (!Died) 
		{
			// The first Craft call fixes the sector and starts stage 0; later calls only add
			// units.
			if (animationStage < 0) 
			{
				sector = buildingSector;

				Active(Transform, true);
				animationStage = 0;

				cachedAnimation.Play(buildingAnimations[animationStage].name ,PlayMode.StopAll);
			}
			
			if (!UnitsInCraft.Contains(unit)) 
			{
				UnitsInCraft.Add(unit);
				unit.OnDied -= unit_OnDied;
				unit.OnDied += unit_OnDied;
			}
		}
	}
	
	public void Hit(float damage)
	{
		currentHitPoints -= damage;
		if (currentHitPoints <= 0) 
		{
			if (Builded)
				EngagedSectors.Remove(sector);
			Died = true;
			Builded = false;
			LifeBarIndicator.Die(this);

			if (dieEffect == null)
			{
				dieEffect = InstantiateAttach<ExplosionEffect>(null, DieEffectPrfab, Transform.position, Quaternion.identity);
			}
			if (dieEffect != null)
			{
				dieEffect.Init(Transform.position);
			}
			Active(Transform, false);
		}
	}
	
	public void Hit(ProjectileBase proj)
	{
		Hit(proj.Damage);
	}
	
	
	void Awake()
	{
		Builded = false;
	}
	
	void unit_OnDied(object sender, System.EventArgs e)
	{
		GroundUnitBase unit = (GroundUnitBase)sender;
		unit.OnDied -= unit_OnDied;

		UnitsInCraft.Remove(unit);
	}

	void Update()
	{
		if (!Died) 
		{
			if (Builded)
			{
				return;
			}

			// The build stage advances only while at least one unit is crafting.
			if (animationStage >= 0 && UnitsInCraft.Count > 0) 
			{
				if (!cachedAnimation.IsPlaying(buildingAnimations[animationStage].name))
				{
					animationStage++;
					if (animationStage == MaxAnimations) 
					{
						// Completion stops tracking the builders' deaths, so units dying
						// afterwards no longer change UnitsInCraft.
						Builded = true;
						LifeBarIndicator.Assign (this);

						foreach (GroundUnitBase unit in UnitsInCraft) 
						{
							unit.OnDied -= unit_OnDied;
						}

						EngagedSectors.Add(sector);
						return;
					}
					
					cachedAnimation.Play(buildingAnimations[animationStage].name ,PlayMode.StopAll);
				}
				
				// For example three crafting units with the default 0.25 play the clip at 0.75
				// speed.
				cachedAnimation[buildingAnimations[animationStage].name].speed = oneUnitsIncreaseSpeed * UnitsInCraft.Count;
			}
		}
	}


	void OnDestroy()
	{
		if (Builded)
			EngagedSectors.Remove(sector);
	}
}
