/*
 * Holds the settings of one trigger zone, writes them into an XML tree grouped by sector, reads
 * them back, and builds the zone in the scene. Serialize finds or creates the Sector element whose
 * sectorId matches the trigger's sector and appends a Trigger element with the name, the unit type
 * as an int, the three vectors and one child per objective. Deserialize reverses this, taking the
 * sector from the parent element and sorting the objectives by index. It also records each
 * objective's prefab path in a static map shared by every instance, which GetPrefabAssetPath then
 * reads. InstantiateMe turns the settings into a GameObject with a trigger collider and a
 * TriggerObject.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// A trigger zone of a sector: a box the units of AffectUnits drive into, the point they then move
/// to and the objectives they are given there. Saved as a Trigger element inside its Sector element.
/// </summary>
public class TriggerInformation
{
    /// <summary>
    /// The sector number is kept only on the enclosing Sector element and never on the Trigger
    /// element itself.
    /// </summary>
    public static string SectorIdAttr = "sectorId";
    private static string TagSector = "Sector";
    private static string TagTrigger = "Trigger";
    private static string NameAttr = "name";
    private static string AffectUnitsAttr = "au";
    private static string PositionAttr = "pos";
    private static string SizeAttr = "size";
    private static string MoveTargetAttr = "mt";

    /// <summary>
    /// Resources paths of the prefabs read with objectives, so they are written back the same.
    /// </summary>
    private static Dictionary<GameObject, string> prefabPaths = new Dictionary<GameObject, string>();

    public string Name = string.Empty;
    /// <summary>
    /// Stays Any when the saved value is missing or is not a number.
    /// </summary>
    public UnitName AffectUnits = UnitName.Any;
    public int Sector;
    public Vector3 Position;
    public Vector3 Size = Vector3.one;
    public Vector3 MoveTarget;
    public List<GroundUnitObjective> Objectives = new List<GroundUnitObjective>();

    /// <summary>
    /// Triggers of the same sector share one Sector element: the first call for a sector creates
    /// it, and later calls append to it. Every child of parent is cast to XmlElement, so parent
    /// must hold only elements; a text or comment node throws InvalidCastException.
    /// </summary>
    public static void Serialize(ref XmlDocument doc, ref XmlElement parent, TriggerInformation trigger)
    {
        XmlElement sector = null;
        foreach (XmlElement e in parent.ChildNodes)
        {
            // Matching is by exact text, so sector 3 matches sectorId "3" but not "03". If several
            // children match, the last one is used.
            if (e.GetAttribute(SectorIdAttr) == trigger.Sector.ToString())
            {
                sector = e;
            }
        }
        if (sector == null)
        {
            sector = doc.CreateElement(TagSector);
            sector.SetAttribute(SectorIdAttr, trigger.Sector.ToString());
            parent.AppendChild(sector);
        }

        XmlElement element = doc.CreateElement(TagTrigger);
        element.SetAttribute(NameAttr, trigger.Name);
        // Stored as the enum's int, so Hummer is written as 5; changing the order of UnitName
        // changes what saved files mean.
        element.SetAttribute(AffectUnitsAttr, ((int)trigger.AffectUnits).ToString());
        element.SetAttribute(PositionAttr, trigger.Position.ToString());
        element.SetAttribute(SizeAttr, trigger.Size.ToString());
        element.SetAttribute(MoveTargetAttr, trigger.MoveTarget.ToString());
        for (int i = 0; i < trigger.Objectives.Count; i++)
        {
            // Each objective is given its position in the list, and Deserialize restores the order
            // from ObjectiveIndex.
            element.AppendChild(trigger.Objectives[i].Serealize(ref doc, i));
        }
        sector.AppendChild(element);
    }

    /// <summary>
    /// The element must still sit inside its Sector element: with no parent, the cast gives null
    /// and GetAttribute throws NullReferenceException.
    /// </summary>
    public static TriggerInformation Deserialize(XmlElement element)
    {
        var trigger = new TriggerInformation();
        trigger.Name = element.GetAttribute(NameAttr);
        int value;
        // Any number is cast, even one outside the enum.
        if (int.TryParse(element.GetAttribute(AffectUnitsAttr), out value))
        {
            trigger.AffectUnits = (UnitName)value;
        }
        // If sectorId is missing or not a number, TryParse sets Sector to 0.
        int.TryParse(((XmlElement)element.ParentNode).GetAttribute(SectorIdAttr), out trigger.Sector);
        trigger.Position = ParseVector3(element.GetAttribute(PositionAttr));
        trigger.Size = ParseVector3(element.GetAttribute(SizeAttr));
        trigger.MoveTarget = ParseVector3(element.GetAttribute(MoveTargetAttr));
        // Every child element is read as an objective, and a non-element child throws as it does
        // in Serialize.
        foreach (XmlElement e in element.ChildNodes)
        {
            GroundUnitObjective objective = GroundUnitObjective.Deserealize(e);
            // The map is static and is never cleared here, so entries from earlier loads stay. A
            // prefab that is read twice keeps the last path.
            if (objective.CrafingGameObjectPrefab != null)
            {
                prefabPaths[objective.CrafingGameObjectPrefab] = objective.CrafingGameObjectPrefabPath;
            }
            trigger.Objectives.Add(objective);
        }
        // Objectives are handed out in index order.
        trigger.Objectives.Sort((a, b) => a.ObjectiveIndex.CompareTo(b.ObjectiveIndex));
        return trigger;
    }

    public static string GetPrefabAssetPath(GameObject prefab)
    {
        string path;
        // Falls back to the prefab's name when no path was recorded. A null prefab makes
        // TryGetValue throw ArgumentNullException.
        return prefabPaths.TryGetValue(prefab, out path) ? path : prefab.name;
    }

    /// <summary>
    /// Reads Vector3.ToString text such as "(1.0, 2.0, 3.0)", as the routes are read.
    /// </summary>
    public static Vector3 ParseVector3(string text)
    {
        return Navigation.Route.ParseVector3(text);
    }

    public void InstantiateMe(Transform parent)
    {
        var zone = new GameObject(Name);
        // The parent is set before the position, so Position is a world position whatever the
        // parent's transform is. Size is local, though, so it is scaled by the parent.
        zone.transform.parent = parent;
        zone.transform.position = Position;
        var box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Size;
        zone.AddComponent<TriggerObject>().Init(this);
    }
}
