/*
 * Endless wave: IsEnded is always false, and whenever AliveUnits and the activation queue are both
 * empty, Update launches a new, larger random group. LaunchNewGroup raises the group number and
 * rank, fills GroupUnitsAvaitingActivation through RandomGeneration, records the queue size for
 * UnitsInWavePercentOfAll and fires OnNextGroupLaunch. Update then activates queued units in
 * batches of at most five, once every three seconds of InGame time. ForceEndWave reports each
 * alive unit as exploded and destroys the wave object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class InfinityWave : WaveBase
{
	public override bool IsEnded { get {return false; } }
	public override int TotalUnitsInWave { get { return AliveUnits.Count; } }
	/// <summary>
	/// Share of the group still alive: the alive count over the queue size recorded at launch, so 6
	/// of 20 gives 0.3.
	/// </summary>
	public override float UnitsInWavePercentOfAll { get { return ((float)TotalUnitsInWave/(float)currentGroupInitialCountUnits); } }
	public StageRank currentGroupRank;
	public int currentGroup;
	private int currentGroupInitialCountUnits;
	
	private List<GameObject> GroupUnitsAvaitingActivation = new List<GameObject>();
	
	public static event Action OnNextGroupLaunch;
	
	public override void Init() 
	{
		AliveUnits = new HashSet<UnitBase>();
		currentGroup = 0;
	}
	
	public void Update()
	{
		if(GameStateManager.CurrentState == GameState.InGame)
		{
			// The timer advances only in the InGame state, so pauses delay activation; the launch
			// check below runs in any state.
			ElapsedDelayTime += Time.deltaTime;
			if(ElapsedDelayTime > 3f)
			{
				int activated = 0;
				while (GroupUnitsAvaitingActivation.Count > 0)
				{
					// Takes from the front of the queue, so units activate in the order they were
					// generated.
					UnityBehaviour.Active(GroupUnitsAvaitingActivation[0],true,true);
					GroupUnitsAvaitingActivation.RemoveAt(0);
					activated++;
					if(activated >= 5)
						break;
				}
				ElapsedDelayTime = 0;
			}
		}
		
		if(TotalUnitsInWave == 0 && GroupUnitsAvaitingActivation.Count == 0)
			LaunchNewGroup();
	}
	
	public override void ForceEndWave() 
	{
		foreach (var unit in AliveUnits)
		{
			unit.OnDied -= GroundUnitDied;
			if (unit is GroundUnitBase)
				MissionManager.GroundUnitExploded(unit as GroundUnitBase, 0);
			else if (unit is Helicopter)
				MissionManager.HelicopterExploded(unit as Helicopter, 0);
		}
		
		AliveUnits.Clear();
		UnityEngine.Object.Destroy(gameObject);
	}
	
	private void LaunchNewGroup()
	{
		MissionManager.InitTurretObjectives();
		AliveUnits.Clear();
		currentGroup++;
		currentGroupInitialCountUnits = 0;
		// Rank rises every five groups and caps at 9: groups 1 to 4 give 0, groups 5 to 9 give 1,
		// and group 45 and later give 9.
		currentGroupRank = (StageRank)Mathf.Clamp(currentGroup / 5, 0, 9);
		
		RandomGeneration(currentGroup, GroupUnitsAvaitingActivation, currentGroupRank);
		
		currentGroupInitialCountUnits = GroupUnitsAvaitingActivation.Count;
		
		if(OnNextGroupLaunch != null)
			OnNextGroupLaunch();
	}
	
	/// <summary>
	/// Per-group probability that a unit type appears at all. Random.value is compared against it,
	/// so entries of 0 never spawn.
	/// </summary>
	private static Dictionary<UnitName, float> unitChance = new Dictionary<UnitName, float>() 
	{
		{UnitName.Hummer, 1.0f},
		{UnitName.Engineer, 0.8f},
		{UnitName.LPTV7, 0.7f},
		{UnitName.Abrams, 0.6f},
		{UnitName.M109, 0.6f},
		{UnitName.Destroyer, 0.5f},
		{UnitName.Gepard, 0.3f},
		{UnitName.Apache, 0.4f},
		{UnitName.Giant, 0.02f},
		{UnitName.Soldier, 0f},
		{UnitName.NavySoldier, 0f},
		{UnitName.Any, 0f}
	};
	
	private static Dictionary<UnitName, int> unitInitialCount = new Dictionary<UnitName, int>() 
	{
		{UnitName.Hummer, 7},
		{UnitName.Engineer, 5},
		{UnitName.LPTV7, 5},
		{UnitName.Abrams, 4},
		{UnitName.M109, 3},
		{UnitName.Destroyer, 2},
		{UnitName.Gepard, 2},
		{UnitName.Apache, 2},
		{UnitName.Giant, 1},
		{UnitName.Soldier, 0},
		{UnitName.NavySoldier, 0},
		{UnitName.Any, 0}
	};
	
	/// <summary>
	/// Extra units per group number, truncated to an int. At group 3, Hummer gets 7 + 3 = 10 and
	/// Abrams gets 4 + (int)(3 × 1/3) = 5; at group 50, Giant gets 1 + (int)0.5 = 1.
	/// </summary>
	private static Dictionary<UnitName, float> unitAdditionalForGroup = new Dictionary<UnitName, float>() 
	{
		{UnitName.Hummer, 1.0f},
		{UnitName.Engineer, 1.0f},
		{UnitName.LPTV7, 1f/2f},
		{UnitName.Abrams, 1f/3f},
		{UnitName.M109, 1f/4f},
		{UnitName.Destroyer, 1f/6f},
		{UnitName.Gepard, 1f/8f},
		{UnitName.Apache, 1f/8f},
		{UnitName.Giant, 1f/100/1f},
		{UnitName.Soldier, 0f},
		{UnitName.NavySoldier, 0f},
		{UnitName.Any, 0f}
	};
	
	private void RandomGeneration(int currentGroup, List<GameObject> groupUnitsAvaitingActivation, StageRank stageRank)
	{
		var unitNames = Enum.GetValues(typeof(UnitName));
		foreach (UnitName unitName in unitNames)
		{
			// Engineer is skipped here and rolled after the loop, so its batch lands at the end of
			// the queue and activates last; None has no table entry.
			if(unitName == UnitName.Engineer || unitName == UnitName.None)
				continue;
			
			if(UnityEngine.Random.value < unitChance[unitName])
			{
				var count = unitInitialCount[unitName] + (int)(unitAdditionalForGroup[unitName] * currentGroup);
				// Apache goes through the helicopter batch, while other types use the ground batch
				// with the group rank.
				if(unitName == UnitName.Apache)
					InstantiateHelicopterBatch(count, groupUnitsAvaitingActivation);
				else
					InstantiateGroundUnitBatch(unitName, count, groupUnitsAvaitingActivation, currentGroupRank);
			}
		}
		
		if(UnityEngine.Random.value < unitChance[UnitName.Engineer])
		{
			var count = unitInitialCount[UnitName.Engineer] + (int)(unitAdditionalForGroup[UnitName.Engineer] * currentGroup);
			InstantiateGroundUnitBatch(UnitName.Engineer, count, groupUnitsAvaitingActivation, currentGroupRank);
		}
	}
}
