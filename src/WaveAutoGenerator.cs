/*
 * Defines wave data and the running wave built from it. WaveGroup holds per-unit-type counts, a
 * rank and a delay, and converts to and from XML attributes. StandartWave.Init turns each group
 * into inactive spawned units queued with their delay. Update then releases the queued groups one
 * at a time, and the wave destroys itself once every unit it spawned has died or it is forced to
 * end. WaveAutoGenerator builds the fixed StageInformation for the time-killer stage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Plain data for one group of a wave; each count is how many units of one type Init spawns for the
/// group, and DelayFromPrevious is how long the running wave waits after the previous release
/// before releasing this group.
/// </summary>
[Serializable]
public class WaveGroup
{
    /// <summary>
    /// Short XML attribute names shared by Serealize and Deserialize; renaming one stops already
    /// written data from being read back into that field.
    /// </summary>
    private static string InfantryCountAtt = "ic";
    private static string EngineerCountAtt = "mc";
    private static string HummerCountAtt = "hc";
    private static string LPTV7CountAtt = "apcc";
    private static string AbramsCountAtt = "tc";
    private static string M109CountAtt = "acsc";
    private static string DestroyersCountAtt = "dc";
    private static string HeliCountAtt = "hec";
    private static string GepardCountAtt = "gepc";
    private static string GiantCountAtt = "gic";
    private static string DelayFromPreviousAtt = "dfp";
    private static string GroupRankAtt = "grr";

    public int TotalUnitsCount
    {
        get
        {
            return this.InfantryCount + this.EngineerCount + this.HummerCount + this.LPTV7Count + this.AbramsCount + this.M109Count + this.DestroyersCount + this.HeliCount + this.GepardCount + this.GiantCount;
        }
    }

    public StageRank GroupRank;
    public int InfantryCount;
    public int EngineerCount;
    public int HummerCount;
    public int LPTV7Count;
    public int AbramsCount;
    public int M109Count;
    public int DestroyersCount;
    public int GepardCount;
    public int GiantCount;
    public int HeliCount;
    public float DelayFromPrevious;

    private bool foldOuted;

    public WaveGroup(StageRank rank)
    {
        this.GroupRank = rank;
    }

    public static void Serealize(ref XmlElement node, WaveGroup wg)
    {
        node.SetAttribute(InfantryCountAtt, wg.InfantryCount.ToString());
        node.SetAttribute(EngineerCountAtt, wg.EngineerCount.ToString());
        node.SetAttribute(HummerCountAtt, wg.HummerCount.ToString());
        node.SetAttribute(LPTV7CountAtt, wg.LPTV7Count.ToString());
        node.SetAttribute(AbramsCountAtt, wg.AbramsCount.ToString());
        node.SetAttribute(M109CountAtt, wg.M109Count.ToString());
        node.SetAttribute(DestroyersCountAtt, wg.DestroyersCount.ToString());
        node.SetAttribute(HeliCountAtt, wg.HeliCount.ToString());
        node.SetAttribute(GepardCountAtt, wg.GepardCount.ToString());
        node.SetAttribute(GiantCountAtt, wg.GiantCount.ToString());
        // Written with the invariant float format, and read back with float.TryParse under the same
        // culture, whatever the machine's locale.
        node.SetAttribute(DelayFromPreviousAtt, wg.DelayFromPrevious.ToString(CultureInfo.InvariantCulture));
        node.SetAttribute(GroupRankAtt, ((int)wg.GroupRank).ToString());
    }

    public static WaveGroup Deserialize(XmlElement node)
    {
        // Starts from Rank1 so a missing or unreadable rank attribute leaves that rank; each
        // TryParse below sets its field to 0 when the attribute is absent or not a number.
        WaveGroup retGroup = new WaveGroup(StageRank.Rank1);
        int.TryParse(node.GetAttribute(InfantryCountAtt), out retGroup.InfantryCount);
        int.TryParse(node.GetAttribute(EngineerCountAtt), out retGroup.EngineerCount);
        int.TryParse(node.GetAttribute(HummerCountAtt), out retGroup.HummerCount);
        int.TryParse(node.GetAttribute(LPTV7CountAtt), out retGroup.LPTV7Count);
        int.TryParse(node.GetAttribute(AbramsCountAtt), out retGroup.AbramsCount);
        int.TryParse(node.GetAttribute(M109CountAtt), out retGroup.M109Count);
        int.TryParse(node.GetAttribute(DestroyersCountAtt), out retGroup.DestroyersCount);
        int.TryParse(node.GetAttribute(HeliCountAtt), out retGroup.HeliCount);
        int.TryParse(node.GetAttribute(GepardCountAtt), out retGroup.GepardCount);
        int.TryParse(node.GetAttribute(GiantCountAtt), out retGroup.GiantCount);
        float.TryParse(node.GetAttribute(DelayFromPreviousAtt), NumberStyles.Float, CultureInfo.InvariantCulture, out retGroup.DelayFromPrevious);
        // The rank is stored as its integer value; any parsed integer is cast, even one that
        // matches no StageRank member.
        int rankValue = -1;
        if (int.TryParse(node.GetAttribute(GroupRankAtt), out rankValue))
        {
            retGroup.GroupRank = (StageRank) rankValue;
        }
        return retGroup;
    }
}

/// <summary>
/// Init must run before Update, which otherwise logs an error every frame and does nothing.
/// </summary>
public class StandartWave : WaveBase
{
    public WaveGroup[] Groups;

    private bool Inited;

    /// <summary>
    /// Queue of pending groups in Groups order, each pairing its delay with the inactive units to
    /// switch on; Update releases and removes the front entry.
    /// </summary>
    private List<KeyValuePair<float, List<GameObject>>> ActivationOverTime = new List<KeyValuePair<float, List<GameObject>>>();

    public StandartWave()
    {
    }

    public event EventHandler OnWaveEnded;

    /// <summary>
    /// True only once no spawned unit is left, including units still held back in a pending group,
    /// since Init adds those to AliveUnits too.
    /// </summary>
    public override bool IsEnded{get { return AliveUnits.Count == 0; }}

    public override int TotalUnitsInWave
    {
        get
        {
            return AliveUnits.Count;
        }
    }

    public override float UnitsInWavePercentOfAll
    {
        get
        {
            if (AliveUnits == null || AliveUnits.Count == 0)
            {
                return 0f;
            }
            // Share of spawned units still alive, measured against every unit added to the wave:
            // 10 added and 4 left gives 0.4.
            return (float)AliveUnits.Count/(float) this.wholeGroungUnits;
        }
    }

    /// <summary>
    /// Seconds left before the front pending group's delay runs out, or -1 when none is pending;
    /// Update may release that group sooner when no active unit is alive.
    /// </summary>
    public float UntilNextGroup
    {
        get
        {
            if (ActivationOverTime.Count > 0)
            {
                return ActivationOverTime[0].Key - this.ElapsedDelayTime;
            }
            return -1f;
        }
    }

    public override void Init()
    {
        AliveUnits = new HashSet<UnitBase>();

        wholeGroungUnits = 0;

        this.Transform.parent = MissionManager.Instance.EnemyRespawnObject.transform;
        this.Transform.position = Vector3.zero;

        // One queue entry per group, created first so the spawn loop below can fill each entry's
        // list by the same index.
        this.ActivationOverTime = new List<KeyValuePair<float, List<GameObject>>>(this.Groups.Length);
        var totalWaveUnitsCount = 0;
        for (int i = 0; i < this.Groups.Length; i++)
        {
            var g = this.Groups[i];
            var guGroupCount = g.M109Count + g.LPTV7Count + g.DestroyersCount + g.HummerCount + g.InfantryCount + g.EngineerCount + g.AbramsCount;
            totalWaveUnitsCount += guGroupCount;
            this.ActivationOverTime.Add(new KeyValuePair<float, List<GameObject>>(g.DelayFromPrevious, new List<GameObject>(guGroupCount)));
        }

        AliveUnits = new HashSet<UnitBase>();

        for (int i = 0; i < this.Groups.Length; i++)
        {
            var wg = this.Groups[i];
            List<GameObject> GroupUnits = this.ActivationOverTime[i].Value;

            // Each batch spawns its units inactive, appends them to this group's list and
            // registers them in AliveUnits, so they count toward the wave before they are
            // released.
            this.InstantiateGroundUnitBatch(UnitName.M109,wg.M109Count, GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.LPTV7, wg.LPTV7Count, GroupUnits,wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Destroyer, wg.DestroyersCount, GroupUnits,wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Hummer, wg.HummerCount,GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Engineer, wg.EngineerCount, GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Soldier, wg.InfantryCount, GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Abrams, wg.AbramsCount, GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Gepard, wg.GepardCount, GroupUnits, wg.GroupRank);
            this.InstantiateGroundUnitBatch(UnitName.Giant, wg.GiantCount, GroupUnits, wg.GroupRank);
            this.InstantiateHelicopterBatch(wg.HeliCount, GroupUnits);
        }

        this.Inited = true;
    }

    /// <summary>
    /// Tears the wave down without raising OnWaveEnded.
    /// </summary>
    public override void ForceEndWave()
    {
        this.EndWave();
    }

    /// <summary>
    /// Called from GroundUnitDied after a unit is removed; when none remain the wave is torn down
    /// first and OnWaveEnded is raised afterwards, with null event args.
    /// </summary>
    protected override void CheckWaveEnd()
    {
        if (AliveUnits.Count == 0)
        {
            this.EndWave();
            if (this.OnWaveEnded != null)
            {
                this.OnWaveEnded(this,null);
            }
        }
    }
    

    void Update()
    {
        if (!this.Inited)
        {
            Debug.LogError("Uninitialized wave!");
            return;
        }
        // Outside InGame the timer stands still and no group is released.
        if (GameStateManager.CurrentState == GameState.InGame)
        {
            if (this.ActivationOverTime.Count > 0)
            {
                this.ElapsedDelayTime += Time.deltaTime;
                // Releases the front group once its delay has passed or no active unit is alive,
                // so an empty field pulls the next group in early. Example: delays 0 and 5 release
                // group one on the first in-game frame, then group two 5 seconds later, or sooner
                // once all active units are dead.
                if (this.ElapsedDelayTime > this.ActivationOverTime[0].Key || AliveUnitsNow < 1)
                {
                    foreach (GameObject o in this.ActivationOverTime[0].Value)
                    {
                        UnityBehaviour.Active(o, true, true);
                    }
                    this.ActivationOverTime.RemoveAt(0);
                    // Resetting the timer makes each delay count from the previous release, not
                    // from the start of the wave.
                    this.ElapsedDelayTime = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Reports every remaining unit, pending or active, to MissionManager as exploded with 0, then
    /// clears the set and destroys this wave's game object.
    /// </summary>
    private void EndWave()
    {
        foreach (UnitBase unit in AliveUnits)
        {
            // Unsubscribing before reporting the unit means no OnDied raised for it afterwards
            // reaches GroundUnitDied while this loop walks AliveUnits.
            unit.OnDied -= GroundUnitDied;
            if (unit is GroundUnitBase)
            {
                MissionManager.GroundUnitExploded(unit as GroundUnitBase, 0);
            }
            else if (unit is Helicopter)
            {
                MissionManager.HelicopterExploded(unit as Helicopter, 0);
            }
        }
        AliveUnits.Clear();
        Destroy(gameObject);
    }
}

public class WaveAutoGenerator
{
    /// <summary>
    /// Builds the time-killer stage with fixed name, briefing and icon keys, Rank1 and DeathSector
    /// 3; the atlas prefab is loaded from Resources at the given path and its UIAtlas component is
    /// taken.
    /// </summary>
    public static StageInformation GetTimeKillerStageInformation(Level level)
    {
        var stageInformation = new StageInformation(false,level);
        stageInformation.StageLevel = level;
        stageInformation.stageName = "MissionInfo_s_killtime_name";
        stageInformation.briefingInfo = "MissionInfo_s_killtime";
        stageInformation.atlasPrefabPath = "Atlases/icons/Icons_atlas_1";
        stageInformation.atlas = ((GameObject) Resources.Load(stageInformation.atlasPrefabPath, typeof(GameObject))).GetComponent<UIAtlas>();
        stageInformation.selectedSpriteName = "icon_camp_st2";
        stageInformation.Rank = StageRank.Rank1;
        stageInformation.isTimekillerStage = true;
        stageInformation.DeathSector = 3;
        // StageWaves holds a single key 0 mapped to null, so no WaveGroup list is given for this
        // stage.
        stageInformation.StageWaves = new Dictionary<int, List<WaveGroup>>();
        stageInformation.StageWaves.Add(0, null);
        return stageInformation;
    }
}
