/*
 * Keeps one ground-unit objective whose behaviour is set by ObjectiveState. It either tracks a
 * named scene object's ObjectiveForEnemy, takes the sector's static turret objective from
 * MissionManager, or crafts a Jammer spawned at CraftPostion; reinforcement waves come through
 * InstantiateNewUnits and a delayed coroutine. Init must run first, since it resolves targets,
 * subscribes to their destruction and creates the jammer that Craft uses. Completion is reported
 * through OnUnitCompleteObjective from the destroy handler, Craft, the spawn coroutine or
 * EngageSector. Serealize and Deserealize carry the settings through short XML attribute names,
 * and Clone copies settings but no runtime state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

[Serializable()]
public class GroundUnitObjective
{
    public event Action<GroundUnitObjective> OnUnitCompleteObjective;

    /// <summary>
    /// Element tag and short attribute keys shared by Serealize and Deserealize. Renaming any of
    /// them stops earlier saved XML from reading back.
    /// </summary>
    public static string TagObjective = "Objective";//Tag
    public static string ObjectiveStateAtt = "obs";
    public static string ObjectiveIsCriticalAtt = "oic";
    public static string ObjectiveGameObjectNameAtt = "ogon";
    public static string CrafingGameObjectPrefabPathAtt = "cgopp";
    public static string CraftingTimeAtt = "ct";
    public static string CraftPostionAtt = "cpos";
    public static string UnitsForCreationAtt = "ufc";
    public static string UnitCreationCountAtt = "ucc";
    public static string UnitCreationLimitAtt = "ucl";
    public static string ObjectiveIndexAtt = "oindx";

    public GroundUnitObjectiveState ObjectiveState;
    public bool IsCritical;
    public int ObjectiveIndex;


    /// <summary>
    /// Assigned in Init. When present, IsComplete is worked out from its hit points instead of the
    /// cached flag.
    /// </summary>
    public ObjectiveForEnemy ObjectiveScript { get; private set; }
    public int ObjectiveSector = -1;
    private bool isObjectiveComplete;
    /// <summary>
    /// The getter also refreshes the cached flag: with a script, HitPoints01 of 0.0 or below means
    /// complete. Without one it returns whatever Craft, the coroutine or the destroy handler last
    /// stored.
    /// </summary>
    public bool IsComplete
    {
        get
        {
            if (ObjectiveScript != null)
            {
                isObjectiveComplete = ObjectiveScript.HitPoints01 <= 0.0f;
            }
            return isObjectiveComplete;
        }
    }

    public GameObject ObjectiveGameObject;
    public GameObject CrafingGameObjectPrefab;
    public string CrafingGameObjectPrefabPath;
    public string ObjectiveGameObjectName = String.Empty;
    private Jammer buildingJammer;

    public UnitName UnitsForCreation;
    public Vector3 CraftPostion = Vector3.zero;
    /// <summary>
    /// Each scheduled wave spawns UnitCreationCount units, and AlreadyInstantiatedCount adds them
    /// up until it reaches UnitCreationLimit. With the defaults 10 and 60, the sixth wave completes
    /// the objective.
    /// </summary>
    public int UnitCreationCount = 10;
    public int UnitCreationLimit = 60;
    private int AlreadyInstantiatedCount = 0;
    /// <summary>
    /// Static, so it is shared by every objective. A unit in the set already has a wave pending,
    /// and further requests for it are ignored until the delay ends.
    /// </summary>
    private static HashSet<GroundUnitBase> AwaitingInstantiation = new HashSet<GroundUnitBase>();
    private Coroutine coroutineInstantiate;

    /// <summary>
    /// Clears the completion flag and the wave counter, then wires the objective for its state.
    /// Unsubscribing before subscribing keeps repeated Init calls from attaching the handler twice.
    /// </summary>
    public void Init(int sector)
    {
        isObjectiveComplete = false;
        AlreadyInstantiatedCount = 0;
        if (this.ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets)
        {
            // The name is looked up only when no reference is held and a name was stored.
            if (ObjectiveGameObject == null && ObjectiveGameObjectName != String.Empty)
            {
                ObjectiveGameObject = GameObject.Find(ObjectiveGameObjectName);
            }
            if (ObjectiveGameObject != null)
            {
                if (ObjectiveScript == null)
                {
                    ObjectiveScript = ObjectiveGameObject.GetComponent<ObjectiveForEnemy>();
                }
                if (ObjectiveScript != null)
                {
                    ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
                    ObjectiveScript.OnDestroyed += ObjectiveScript_OnDestroyed;
                    ObjectiveScript.Init();
                }
            }
        }
        else if (this.ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget)
        {
            // Replaced on every Init by the sector's static objective. If that is null, nothing
            // subscribes.
            ObjectiveScript = MissionManager.GetStaticObjective(sector);
            if (ObjectiveScript != null)
            {
                ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
                ObjectiveScript.OnDestroyed += ObjectiveScript_OnDestroyed;
            }
        }
        else if (this.ObjectiveState == GroundUnitObjectiveState.Crafting)
        {
            if (buildingJammer == null)
            {
                // Created only once and reused across Init calls; CleanUp is what destroys it.
                buildingJammer = UnityBehaviour.InstantiateAttach<Jammer>(null, CrafingGameObjectPrefab, CraftPostion,
                    Quaternion.identity, false);
            }
            if (buildingJammer != null && buildingJammer.Builded == false)
            {
                buildingJammer.Init();//reset jammer if unit skiped active state
            }
        }
    }

    /// <summary>
    /// Needs Init to have created the jammer in the Crafting state. Returns true only on the call
    /// that completes the objective, and a dying jammer counts as completion just as a built one
    /// does.
    /// </summary>
    public bool Craft(GroundUnitBase unit, int buildingSector)
    {
        if (ObjectiveState != GroundUnitObjectiveState.Crafting)
        {
            Debug.LogError("Error: craft method called for non crafting objective");
            return false;
        }
        if (this.isObjectiveComplete == false)
        {
            buildingJammer.Craft(unit, buildingSector);
            if (buildingJammer.Builded || buildingJammer.Died)
            {
                isObjectiveComplete = true;
                if (OnUnitCompleteObjective != null)
                {
                    OnUnitCompleteObjective(this);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true while the objective is incomplete, even when no wave is scheduled because
    /// GameContent is absent or the unit is already waiting.
    /// </summary>
    public bool InstantiateNewUnits(GroundUnitBase gu)
    {
        if (isObjectiveComplete == false)
        {
            if (GameContent.Instance != null && !AwaitingInstantiation.Contains(gu))
            {
                // Counted when the wave is scheduled, before any unit appears, so the limit is
                // judged by scheduled waves and not by units that were really spawned.
                AlreadyInstantiatedCount += this.UnitCreationCount;
                // This class is not a MonoBehaviour, so the coroutine runs on GameContent's
                // instance, with a 2 second delay.
                GameContent.Instance.StartCoroutine(GroundUnitObjective.InstantiateUnits(this, gu, 2));
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises the event without setting the completion flag, so completion can still be reported
    /// again later.
    /// </summary>
    public void EngageSector(int sector)
    {
        MissionManager.SectorEngaged(sector);
        if (OnUnitCompleteObjective != null)
        {
            OnUnitCompleteObjective(this);
        }
    }

    public XmlElement Serealize(ref XmlDocument doc, int index)
    {
        // doc is taken by ref but never reassigned. The index argument, not the ObjectiveIndex
        // field, is what gets written.
        XmlElement tmpElement = doc.CreateElement(TagObjective);
        tmpElement.SetAttribute(ObjectiveStateAtt, ((int)ObjectiveState).ToString());
        tmpElement.SetAttribute(ObjectiveIsCriticalAtt, this.IsCritical.ToString());
        // Live references win over the stored strings, so the name and prefab path survive even
        // when only the object fields were set.
        tmpElement.SetAttribute(ObjectiveGameObjectNameAtt, (this.ObjectiveGameObject == null) ?
                (this.ObjectiveGameObjectName) : this.ObjectiveGameObject.name);
        tmpElement.SetAttribute(CrafingGameObjectPrefabPathAtt, (this.CrafingGameObjectPrefab == null) ?
                (this.CrafingGameObjectPrefabPath) : TriggerInformation.GetPrefabAssetPath(this.CrafingGameObjectPrefab));
        // Round-trip "R" format with the invariant culture writes the position the same way in any
        // locale.
        tmpElement.SetAttribute(CraftPostionAtt, string.Format(CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", CraftPostion.x, CraftPostion.y, CraftPostion.z));
        tmpElement.SetAttribute(UnitsForCreationAtt, ((int)UnitsForCreation).ToString());
        tmpElement.SetAttribute(UnitCreationCountAtt, UnitCreationCount.ToString());
        tmpElement.SetAttribute(UnitCreationLimitAtt, UnitCreationLimit.ToString());
        tmpElement.SetAttribute(ObjectiveIndexAtt, index.ToString());
        return tmpElement;
    }

    /// <summary>
    /// Enum fields keep their defaults when their attribute is missing or not numeric. The int and
    /// bool TryParse calls write straight into the fields, so a missing count becomes 0 and not 10,
    /// and a missing flag becomes false.
    /// </summary>
    public static GroundUnitObjective Deserealize(XmlElement ObjectiveElement)
    {
        GroundUnitObjective tmpObjective = new GroundUnitObjective();
        int tmpInt = 0;
        if (int.TryParse(ObjectiveElement.GetAttribute(ObjectiveStateAtt), out tmpInt))
        {
            tmpObjective.ObjectiveState = (GroundUnitObjectiveState)tmpInt;
        }
        if (int.TryParse(ObjectiveElement.GetAttribute(UnitsForCreationAtt), out tmpInt))
        {
            tmpObjective.UnitsForCreation = (UnitName)tmpInt;
        }
        tmpObjective.ObjectiveGameObjectName = ObjectiveElement.GetAttribute(ObjectiveGameObjectNameAtt);
        // Both lookups happen at once, so the scene object has to exist when this runs. An empty
        // or missing path makes Resources.Load return null.
        tmpObjective.ObjectiveGameObject = GameObject.Find(tmpObjective.ObjectiveGameObjectName);
        tmpObjective.CrafingGameObjectPrefabPath = ObjectiveElement.GetAttribute(CrafingGameObjectPrefabPathAtt);
        tmpObjective.CrafingGameObjectPrefab = (GameObject)Resources.Load(tmpObjective.CrafingGameObjectPrefabPath);
        tmpObjective.CraftPostion = TriggerInformation.ParseVector3(ObjectiveElement.GetAttribute(CraftPostionAtt));
        int.TryParse(ObjectiveElement.GetAttribute(UnitCreationCountAtt), out tmpObjective.UnitCreationCount);
        int.TryParse(ObjectiveElement.GetAttribute(UnitCreationLimitAtt), out tmpObjective.UnitCreationLimit);
        int.TryParse(ObjectiveElement.GetAttribute(ObjectiveIndexAtt), out tmpObjective.ObjectiveIndex);
        bool.TryParse(ObjectiveElement.GetAttribute(ObjectiveIsCriticalAtt), out tmpObjective.IsCritical);        
        return tmpObjective;
    }

    public override string ToString()
    {
        return this.ObjectiveState + "; completed: " + isObjectiveComplete + String.Empty + 
            (this.ObjectiveScript == null ? String.Empty : this.ObjectiveScript.name);
    }

    /// <summary>
    /// Drops every listener, destroys the jammer and unsubscribes from the target. The target
    /// object itself stays; only its crash models are removed.
    /// </summary>
    public void CleanUp()
    {
        OnUnitCompleteObjective = null;
        if (buildingJammer != null)
        {
            GameObject.Destroy(this.buildingJammer.gameObject);
            this.buildingJammer = null;
        }
        if (ObjectiveScript != null)
        {
            ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
            ObjectiveScript.DestroyCrashModels();
        }
    }

    /// <summary>
    /// The clone shares the GameObject and prefab references but has no ObjectiveScript, jammer,
    /// listeners or wave count, so it needs its own Init.
    /// </summary>
    public GroundUnitObjective Clone()
    {
        GroundUnitObjective clone = new GroundUnitObjective();
        clone.ObjectiveState = this.ObjectiveState;
        clone.UnitsForCreation = this.UnitsForCreation;
        clone.ObjectiveGameObjectName = this.ObjectiveGameObjectName;
        clone.ObjectiveGameObject = this.ObjectiveGameObject;
        clone.CrafingGameObjectPrefabPath = this.CrafingGameObjectPrefabPath;
        clone.CrafingGameObjectPrefab = this.CrafingGameObjectPrefab;
        clone.CraftPostion = this.CraftPostion;
        clone.UnitCreationCount = this.UnitCreationCount;
        clone.UnitCreationLimit = this.UnitCreationLimit;
        clone.ObjectiveIndex = this.ObjectiveIndex;
        clone.IsCritical = this.IsCritical;
        clone.ObjectiveSector = this.ObjectiveSector;
        return clone;
    }

    /// <summary>
    /// Marks the unit as waiting for the timeout, then spawns a wave at the unit's current trigger
    /// object. This happens only if the unit is still alive, active and on a trigger.
    /// </summary>
    private static IEnumerator InstantiateUnits(GroundUnitObjective guo, GroundUnitBase gu, float timeout)
    {
        AwaitingInstantiation.Add(gu);
        yield return new WaitForSeconds(timeout);
        AwaitingInstantiation.Remove(gu);
        if (gu.IsDead == false && gu.IsActive && gu.CurrentTriggerObject != null)
        {
            for (int i = 0; i < guo.UnitCreationCount; i++)
            {
                MissionManager.AddGroundUnit(guo.UnitsForCreation, gu.CurrentTriggerObject.Transform.position, gu.UnitRank);
            }
            if (guo.OnUnitCompleteObjective != null)
            {
                guo.OnUnitCompleteObjective(guo);
            }
            gu.MakeObjectiveComplete(guo);
        }
        // Updated whether or not a wave spawned. With a limit of 60 and a count of 10, the sixth
        // call makes the counter 60, and later InstantiateNewUnits calls return false.
        guo.isObjectiveComplete = (guo.AlreadyInstantiatedCount >= guo.UnitCreationLimit);
    }

    /// <summary>
    /// The flag guard lets this report completion once. Only Init resets the flag.
    /// </summary>
    private void ObjectiveScript_OnDestroyed(object sender, EventArgs e)
    {
        if (isObjectiveComplete == false)
        {
            isObjectiveComplete = true;
            if (OnUnitCompleteObjective != null)
            {
                OnUnitCompleteObjective(this);
            }
        }
    }
}
