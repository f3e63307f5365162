/*
 * Base for a wave that tracks its spawned units: the batch methods create units inactive through
 * MissionManager and register each one, and GroundUnitDied drops dead units and lets the subclass
 * check whether the wave has ended. ElapsedDelayTime is the group-release timer shared with
 * subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class WaveBase : UnityBehaviour
{
    protected float ElapsedDelayTime = 0.0f;
    /// <summary>
    /// Counts every distinct unit added and is not lowered when a unit dies, so it serves as the
    /// denominator for the share still alive.
    /// </summary>
    protected int wholeGroungUnits;
    /// <summary>
    /// The living units out on the field; units held back for their group are not counted.
    /// </summary>
    public int AliveUnitsNow { get { return AliveUnits.Count(u => u.IsActive); } }

    public HashSet<UnitBase> AliveUnits { get; protected set; }   
    public abstract bool IsEnded { get; }
    public abstract int TotalUnitsInWave { get; }
    public abstract float UnitsInWavePercentOfAll { get; }

    public void AddNewGroundUnitToWave(GameObject unit)
    {
        UnitBase GUb = unit.GetComponent<UnitBase>();

        // A game object without a UnitBase, or one already in the set, is ignored, so the count
        // and the OnDied subscription happen once per unit.
        if (GUb != null && !AliveUnits.Contains(GUb))
        {
            wholeGroungUnits++;
            AliveUnits.Add(GUb);
            GUb.OnDied += GroundUnitDied;
        }
    }
    public void AffectEMP(float empTime)
    {
        foreach (var unit in AliveUnits)
        {
            if(unit.UnitType == UnitName.Apache) continue;

            if (!unit.IsDead && unit.gameObject.activeSelf)
            {
                unit.StartCoroutine(((GroundUnitBase) unit).AffectEMP(empTime));
            }
        }
        // Pushes the next group release back by the EMP time: 2 seconds elapsed minus a 3-second
        // EMP gives -1, so a 5-second delay now needs 6 more seconds.
        this.ElapsedDelayTime -= empTime;
    }
    protected virtual void CheckWaveEnd() { }

    protected void GroundUnitDied(object sender, System.EventArgs e)
    {
        UnitBase DiedUnit = (UnitBase)sender;
        AliveUnits.Remove(DiedUnit);
        CheckWaveEnd();
        DiedUnit.OnDied -= GroundUnitDied;
    }
    
    protected virtual void InstantiateHelicopterBatch(int Count, List<GameObject> GroupUnits)
    {
        for (int i = 0; i < Count; i++)
        {
            GameObject GU = MissionManager.AddHelicopter(UnitName.Apache);
            GroupUnits.Add(GU);
            Active(GU, false, true);
            AddNewGroundUnitToWave(GU);
        }
    }

    protected virtual void InstantiateGroundUnitBatch(UnitName UnitType, int Count, List<GameObject> GroupUnits, StageRank stageRank)
    {
        for (int i = 0; i < Count; i++)
        {
            GameObject GU = MissionManager.AddGroundUnit(UnitType, stageRank);
            GroupUnits.Add(GU);
            Active(GU, false, true);
            AddNewGroundUnitToWave(GU);
        }
    }

    public abstract void Init();
    public abstract void ForceEndWave();
}
