using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger zone in the scene. A ground unit of the zone's kind that drives in leaves its route
/// for the zone's target point and takes the first open objective; when an objective is complete
/// its units take the next one, or go back to their route.
/// </summary>
public class TriggerObject : UnityBehaviour
{
    public int Sector;
    public TriggerInformation Info { get; private set; }

    private List<GroundUnitObjective> objectives = new List<GroundUnitObjective>();
    private HashSet<GroundUnitBase> units = new HashSet<GroundUnitBase>();

    public void Init(TriggerInformation info)
    {
        Info = info;
        Sector = info.Sector;
        foreach (GroundUnitObjective template in info.Objectives)
        {
            // Each zone gets its own objectives, bound to its sector.
            GroundUnitObjective objective = template.Clone();
            objective.ObjectiveSector = Sector;
            objective.Init(Sector);
            objective.OnUnitCompleteObjective += ObjectiveCompleted;
            objectives.Add(objective);
        }
    }

    public void CleanUp()
    {
        foreach (GroundUnitObjective objective in objectives)
        {
            objective.CleanUp();
        }
        objectives.Clear();
        units.Clear();
    }

    private void OnTriggerEnter(Collider other)
    {
        GroundUnitBase unit = other.GetComponent<GroundUnitBase>();
        if (unit == null || unit.IsDead || (Info.AffectUnits != UnitName.Any && Info.AffectUnits != unit.UnitType))
        {
            return;
        }
        units.Add(unit);
        unit.TriggerZoneReached(Info.MoveTarget, this);
        GiveObjective(unit);
    }

    private void GiveObjective(GroundUnitBase unit)
    {
        foreach (GroundUnitObjective objective in objectives)
        {
            if (unit.SetObjective(objective))
            {
                // The player is warned of a unit that goes for the turret he sits in.
                if (objective.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget
                    && TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.Sector == Sector)
                {
                    WarningEngage.Show(unit);
                }
                return;
            }
        }
        unit.SetObjective(null);
    }

    private void ObjectiveCompleted(GroundUnitObjective objective)
    {
        foreach (GroundUnitBase unit in new List<GroundUnitBase>(units))
        {
            if (unit.IsDead || unit.CurrentTriggerObject != this)
            {
                units.Remove(unit);
            }
            else if (unit.Objective == objective)
            {
                unit.MakeObjectiveComplete(objective);
                GiveObjective(unit);
            }
        }
    }

    private void OnDestroy()
    {
        CleanUp();
    }
}
