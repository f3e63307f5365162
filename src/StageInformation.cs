/*
 * Holds one stage's settings and converts it to and from XML. Serealize finds or creates the Stage
 * element whose stageId matches the stage index, then writes it in three passes: scalar attributes
 * and ';'-joined enum lists, one Wave child per wave key holding Group children, and one Triggers
 * child. Deserialize reads the same element back, parsing each attribute on its own so a missing
 * or unparseable one keeps the field's default. The find-or-create helpers match existing nodes by
 * id, so saving into a parent that already holds the stage updates its nodes in place rather than
 * adding copies. The campaign flag decides whether missing weapon, support and modifier lists come
 * back empty or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Xml;
using ExtensionMethods;

public class StageInformation
{
	#region Static Serealization Members
	public static string TagStage = "Stage";
	public static string TagWave = "Wave";
	public static string TagGroup = "Group";
	public static string TagTriggers = "Triggers";

	public static string StageIdAttr = "stageId";
	public static string WaveIndAttr = "waveInd";
	public static string GroupIdAttr = "groupId";
	public static string BriefingAttr = "briefingText";
	public static string StageAchievAttr = "achievements";
	public static string StageWeaponsAttr = "stageWeapons";
	public static string StageSupportAttr = "stageSupport";
	public static string StageModifsAttr = "stageModifs";
	public static string StageRankAttr = "stageRank";
	public static string StageNameAttr = "stageName";
	public static string StageAtlasPrefabPathAtt = "atlasprefabpath";
	public static string StageSpriteNameAtt = "spritename";
	public static string StageLevelNameAtt = "levelname";

	public static string DeathSectorAtt = "ds";
	public static string IsCampaignStageAtt = "ics";
	#endregion

	/// <summary>
	/// Written as the achievements attribute, one integer per bonus followed by ';'; when read
	/// back, duplicates and unparseable entries are dropped.
	/// </summary>
	public List<Bonus> stageBonuses = new List<Bonus>();

	/// <summary>
	/// Key of the stage's XML element: Serealize reuses the Stage node whose stageId equals this
	/// value.
	/// </summary>
	public int stageIndex;

	public int startWave;

	/// <summary>
	/// Key is the wave index written to waveInd; a group's position in its list becomes its
	/// groupId.
	/// </summary>
	public Dictionary<int, List<WaveGroup>> StageWaves = new Dictionary<int, List<WaveGroup>>();
	/// <summary>
	/// All lists are written under a single Triggers element; reading rebuilds the keys from each
	/// child's sector id attribute.
	/// </summary>
	public Dictionary<int, List<TriggerInformation>> StageTriggersPerSector = new Dictionary<int, List<TriggerInformation>>();

	/* Death Unit */
	public int DeathSector = int.MaxValue;

	public string briefingInfo = "Enter briefing here";

	public StageRank Rank;

	//Atlas to select good image among it in Stages Editor:
	public UIAtlas atlas;
	public string atlasPrefabPath;
	public string selectedSpriteName;

	public string stageName = "EnterNameHere";

	public Level StageLevel;

	public bool isCampaignStage = false;

	public bool isTimekillerStage = false;

	public List<PlayersWeapons> StageWeapons;

	public List<AircraftSupportWeaponType> StageSupport;

	public List<KeyValuePair<ModifierEffect, int>> StageModifiers;

	/// <summary>
	/// Campaign stages start with empty weapon and support lists; other stages leave them null, and
	/// serialization then omits their attributes.
	/// </summary>
	public StageInformation(bool isCampaign, Level levelName)
	{
		if (isCampaign)
		{
			StageWeapons = new List<PlayersWeapons>();
			StageSupport = new List<AircraftSupportWeaponType>();
		}

		isCampaignStage = isCampaign;
		StageLevel = levelName;
	}

	/// <summary>
	/// Picks the lowest index not yet used in alreadyHave; for example, existing indices 0, 1 and 3
	/// give 2, and an empty list gives 0.
	/// </summary>
	public StageInformation(List<StageInformation> alreadyHave, bool isCampaign, Level levelName)
	{
		int i = 0;
		//skip number already taken:
		List<int> indexTaken = new List<int>(alreadyHave.Count);
		foreach (StageInformation si in alreadyHave)
		{
			indexTaken.Add(si.stageIndex);
		}

		for (; indexTaken.Contains(i); i++) ;

		stageIndex = i;

		if (isCampaign)
		{
			StageWeapons = new List<PlayersWeapons>();
			StageSupport = new List<AircraftSupportWeaponType>();
		}

		isCampaignStage = isCampaign;
		StageLevel = levelName;
	}

	public List<Bonus> GetBonuses()
	{
		return stageBonuses;
	}

	#region SerealizationMethods
	/// <summary>
	/// Fills the Stage node for StageInfo.stageIndex under parent, creating it if absent:
	/// attributes first, then Wave children, then the Triggers child.
	/// </summary>
	public static void Serealize(ref XmlDocument document, ref XmlElement parent, StageInformation StageInfo)
	{
		XmlElement StageElement = FindOrCreateStageNode(ref document, ref parent, StageInfo.stageIndex);

		SerealizeInfo(ref StageElement, StageInfo);
		SerealizeWaves(ref document, ref StageElement, StageInfo.StageWaves);
		SerealizeTriggers(ref document, ref StageElement, StageInfo.StageTriggersPerSector);
	}

	/// <summary>
	/// Builds the stage as non-campaign first, then sets isCampaignStage from the ics attribute, or
	/// from isCampaign when that attribute is absent or not a bool.
	/// </summary>
	public static StageInformation Deserialize(XmlElement stageInfoNode, bool isCampaign)
	{
		StageInformation StageInfo = new StageInformation(false, Level.Menu);

		// An absent or unparseable stageId leaves the index at 0, since TryParse writes 0 on
		// failure.
		int.TryParse(stageInfoNode.GetAttribute(StageIdAttr), out StageInfo.stageIndex);
		
		StageInfo.briefingInfo = stageInfoNode.GetAttribute(BriefingAttr);
		StageInfo.stageName = stageInfoNode.GetAttribute(StageNameAttr);

		string atgasPrefabPath = stageInfoNode.GetAttribute(StageAtlasPrefabPathAtt);
		StageInfo.atlasPrefabPath = atgasPrefabPath;
		// The stored path is relative to a Resources folder and has no extension, as SerealizeInfo
		// writes it, so Resources.Load can take it directly.
		if (atgasPrefabPath != string.Empty)
		{
			GameObject atlasPrefabGO = (GameObject)Resources.Load(atgasPrefabPath, typeof(GameObject));
			if(atlasPrefabGO != null)
			{
				StageInfo.atlas = atlasPrefabGO.GetComponent<UIAtlas>();
			}
			else
			{
				Debug.LogError("Can't locate atlas form path: \"" + atgasPrefabPath + "\"!!! Check its path! must be in any \"/Resources/\" folder");
			}
		}

		StageInfo.selectedSpriteName = stageInfoNode.GetAttribute(StageSpriteNameAtt);

		// buf is reused for rank, level and death sector; each assignment happens only when its
		// own parse succeeds.
		int buf =-1; bool isCamp = false;
		if (int.TryParse(stageInfoNode.GetAttribute(StageRankAttr), out buf))
		{
			StageInfo.Rank = (StageRank)buf;
		}

		if (int.TryParse(stageInfoNode.GetAttribute(StageLevelNameAtt), out buf))
		{
			StageInfo.StageLevel = (Level)buf;
		}

		if (int.TryParse(stageInfoNode.GetAttribute(DeathSectorAtt), out buf))
		{
			StageInfo.DeathSector = buf;
		}
		// bool.TryParse accepts the "True"/"False" text that bool.ToString writes in
		// SerealizeInfo.
		if (bool.TryParse(stageInfoNode.GetAttribute(IsCampaignStageAtt), out isCamp))
		{
			StageInfo.isCampaignStage = isCamp;
		}
		else
		{
			StageInfo.isCampaignStage = isCampaign;
		}
		
		StageInfo.stageBonuses = DeserializeAchievements(stageInfoNode);
		
		// Any waves or triggers held before are replaced by the dictionaries read from the node.
		StageInfo.StageWaves = DeserializeStageWaves(stageInfoNode);
		StageInfo.StageTriggersPerSector = DeserializeStageTriggers(stageInfoNode);

		// A null result means the attribute was absent; only campaign stages turn that into an
		// empty list.
		StageInfo.StageWeapons = DeserializeWeapons(stageInfoNode);
		if(StageInfo.StageWeapons == null && StageInfo.isCampaignStage)
		{
			StageInfo.StageWeapons = new List<PlayersWeapons>();
		}
		
		StageInfo.StageSupport = DeserializeSupport(stageInfoNode);
		if (StageInfo.StageSupport == null && StageInfo.isCampaignStage)
		{
			StageInfo.StageSupport = new List<AircraftSupportWeaponType>();
		}
		
		StageInfo.StageModifiers = DeserializeModifiers(stageInfoNode);
		if (StageInfo.StageModifiers == null && StageInfo.isCampaignStage)
		{
			StageInfo.StageModifiers = new List<KeyValuePair<ModifierEffect, int>>();
		}
		
		return StageInfo;
	}

	public override string ToString()
	{
		// The campaign flag is checked first, so a stage flagged as both campaign and time killer
		// prints as campaign.
		return (isCampaignStage ? "campaign: " : (isTimekillerStage ? "Time killer: " : "survival: ")) + stageName + " " + stageIndex;
	}

	static void SerealizeWaves(ref XmlDocument document, ref XmlElement StageElement, Dictionary<int, List<WaveGroup>> StageWaves)
	{
		foreach (var WaveGroups in StageWaves)
		{
			// Existing Wave nodes are matched by waveInd, so each dictionary key maps to at most
			// one Wave element.
			XmlElement WaveElement = FindOrCreateWaveNode(ref document, ref StageElement, WaveGroups.Key);
			SerealizeWaveGroups(ref document, ref WaveElement, WaveGroups.Value);
		}
    }

	static void SerealizeWaveGroups(ref XmlDocument document, ref XmlElement waveElement, List<WaveGroup> WaveGroups)
	{
		// The group's list index is written as its groupId, which DeserializeWaveGroup later reads
		// to place it.
		for (int i = 0; i < WaveGroups.Count; i++)
		{
			XmlElement GroupNode = FindOrCreateGroupNode(ref document, ref waveElement, i);
			WaveGroup.Serealize(ref GroupNode, WaveGroups[i]);
		}
    }

	static void SerealizeTriggers(ref XmlDocument document, ref XmlElement StageElement, Dictionary<int, List<TriggerInformation>> StageTriggersPerSector)
	{
		// All sectors share one Triggers child; TriggerInformation.Serialize writes each trigger
		// beneath it.
		XmlElement TriggersNode = FindOrCreateStageTriggersParent(ref document, ref StageElement);

		foreach (var triggerSectors in StageTriggersPerSector)
		{
			foreach (TriggerInformation triggerInfo in triggerSectors.Value)
			{
				TriggerInformation.Serialize(ref document, ref TriggersNode, triggerInfo);
			}
		}
	}

	static void SerealizeInfo(ref XmlElement StageElement, StageInformation StageInfo)
	{
		StageElement.SetAttribute(BriefingAttr, StageInfo.briefingInfo);
		StageElement.SetAttribute(StageNameAttr, StageInfo.stageName);
		// The stage's atlas path, an asset path or already relative to a Resources folder.
		string prefabPath = StageInfo.atlasPrefabPath ?? string.Empty;
		if(prefabPath != string.Empty)
		{
			string resFolderPath = "Resources/";
			int startInd = prefabPath.IndexOf(resFolderPath, StringComparison.InvariantCultureIgnoreCase);
			// A path without "Resources/" is already relative to it and is kept whole.
			if (startInd >= 0)
				prefabPath = prefabPath.Substring(startInd + resFolderPath.Length);
			// ChangeExtension with an empty string leaves a trailing period, which the next line
			// removes: "Assets/UI/Resources/Atlases/Main.prefab" becomes "Atlases/Main." and then
			// "Atlases/Main". A path without an extension gets a period added and then removed, so
			// it stays the same.
			prefabPath = Path.ChangeExtension(prefabPath, string.Empty);
			prefabPath = prefabPath.Substring(0, prefabPath.Length - 1);

		}
		StageElement.SetAttribute(StageAtlasPrefabPathAtt, prefabPath);

		StageElement.SetAttribute(StageSpriteNameAtt, StageInfo.selectedSpriteName);
		// Enums are stored as their integer values, which Deserialize casts back.
		StageElement.SetAttribute(StageRankAttr, ((int)StageInfo.Rank).ToString());
		StageElement.SetAttribute(StageLevelNameAtt, ((int)StageInfo.StageLevel).ToString());
		StageElement.SetAttribute(DeathSectorAtt, StageInfo.DeathSector.ToString());
		StageElement.SetAttribute(IsCampaignStageAtt, StageInfo.isCampaignStage.ToString());

		SerealizeAchievements(ref StageElement, StageInfo.stageBonuses);

		// A null weapon, support or modifier list writes no attribute, so reading gives null
		// again; an empty list writes an empty attribute and reads back as an empty list.
		SerealizeWeapons(ref StageElement, StageInfo.StageWeapons);

		SerealizeSupports(ref StageElement, StageInfo.StageSupport);

		SerealizeModifiers(ref StageElement, StageInfo.StageModifiers);
	}

	static void SerealizeAchievements(ref XmlElement StageElement, List<Bonus> achievements)
	{
		StringBuilder sb = new StringBuilder();
		foreach (Bonus bon in achievements)
		{
			// Every entry ends with ';', so two bonuses with values 2 and 5 give "2;5;"; the
			// reader drops the empty piece after the last separator.
			sb.Append(((int)bon).ToString() + ";");
		}
		StageElement.SetAttribute(StageAchievAttr, sb.ToString());
	}

	static void SerealizeWeapons(ref XmlElement StageElement, List<PlayersWeapons> weapons)
	{
		if (weapons != null)
		{
			StringBuilder sb = new StringBuilder();
			foreach (PlayersWeapons weap in weapons)
			{
				sb.Append(((int)weap).ToString() + ";");
			}

			StageElement.SetAttribute(StageWeaponsAttr, sb.ToString());
		}
	}

	static void SerealizeSupports(ref XmlElement StageElement, List<AircraftSupportWeaponType> supports)
	{
		if (supports != null)
		{
			StringBuilder sb = new StringBuilder();
			foreach (AircraftSupportWeaponType sup in supports)
			{
				sb.Append(((int)sup).ToString() + ";");
			}

			StageElement.SetAttribute(StageSupportAttr, sb.ToString());
		}
	}

	static void SerealizeModifiers(ref XmlElement StageElement, List<KeyValuePair<ModifierEffect, int>> modifiers)
	{
		if (modifiers != null)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<ModifierEffect, int> modif in modifiers)
			{
				// Each pair is written as "type:count;", so values (3,5) and (7,1) give
				// "3:5;7:1;".
				sb.Append(((int)modif.Key).ToString() + ":" + modif.Value.ToString() + ";");
			}
			
			StageElement.SetAttribute(StageModifsAttr, sb.ToString());
		}
	}

	#region SerealizeUtilityMethods
	/// <summary>
	/// Children without a parseable stageId are passed over; when no child matches, a new Stage
	/// element with that id is appended last.
	/// </summary>
	static XmlElement FindOrCreateStageNode(ref XmlDocument document, ref XmlElement AllStagesParent, int stageId)
	{
		XmlNodeList existedStages = AllStagesParent.ChildNodes;
		foreach (XmlNode existedStageNode in existedStages)
		{
			int existedId = -1;
			if (existedStageNode.Attributes[StageIdAttr] != null && int.TryParse(existedStageNode.Attributes[StageIdAttr].Value, out existedId))
			{
				//and if current node have same stageIndex with our 
				if (existedId == stageId)
				{
					return (XmlElement)existedStageNode;
				}
			}
		}

		//ok - we do not found node with stageIndex equals our
		//so its our unique node - we need to add it

		XmlElement newNode = document.CreateElement(TagStage);
		newNode.SetAttribute(StageIdAttr, stageId.ToString());

		AllStagesParent.AppendChild(newNode);

		return newNode;
	}

	/// <summary>
	/// Matches by element name only, so a stage node holds one Triggers child however often it is
	/// saved.
	/// </summary>
	static XmlElement FindOrCreateStageTriggersParent(ref XmlDocument document, ref XmlElement StageElement)
    {
        XmlNodeList existedElements = StageElement.ChildNodes;
        foreach (XmlNode existedNode in existedElements)
        {
            if (existedNode.Name == TagTriggers)
            {
                return (XmlElement)existedNode;
            }
        }

        XmlElement newNode = document.CreateElement(TagTriggers);

        StageElement.AppendChild(newNode);

        return newNode;
    }

    /// <summary>
    /// Non-wave children such as Triggers have no waveInd, so their parse fails and they never
    /// match.
    /// </summary>
    static XmlElement FindOrCreateWaveNode(ref XmlDocument document, ref XmlElement StageElement, int waveInd)
	{
		XmlNodeList existedWaves = StageElement.ChildNodes;
		foreach (XmlElement waveNode in existedWaves)
		{
			int existedWaveIndex = -1;
			if (int.TryParse(waveNode.GetAttribute(WaveIndAttr), out existedWaveIndex))
			{
				if (waveInd == existedWaveIndex)
				{
					return waveNode;
				}
			}
		}

		XmlElement newWaveNode = document.CreateElement(TagWave);
		newWaveNode.SetAttribute(WaveIndAttr, waveInd.ToString());

		StageElement.AppendChild(newWaveNode);

		return newWaveNode;
	}

	/// <summary>
	/// Matches on the groupId attribute; a new Group element is appended after existing ones.
	/// </summary>
	static XmlElement FindOrCreateGroupNode(ref XmlDocument document, ref XmlElement waveElement, int groupId)
	{
		XmlNodeList existedGroupNodes = waveElement.ChildNodes;
		foreach (XmlNode existedGroupNode in existedGroupNodes)
		{
			int existedGroupIndex = -1;
			if (existedGroupNode.Attributes[GroupIdAttr] != null && int.TryParse(existedGroupNode.Attributes[GroupIdAttr].Value, out existedGroupIndex))
			{
				if (groupId == existedGroupIndex)
				{
					return (XmlElement)existedGroupNode;
				}
			}
		}

		XmlElement newGroupNode = document.CreateElement(TagGroup);
		newGroupNode.SetAttribute(GroupIdAttr, groupId.ToString());
		waveElement.AppendChild(newGroupNode);
		return newGroupNode;
	}
	#endregion
	#endregion

	#region DeserializationMethods
	/// <summary>
	/// Wave children with a missing or unparseable waveInd are skipped; other child elements are
	/// ignored by name.
	/// </summary>
	static Dictionary<int, List<WaveGroup>> DeserializeStageWaves(XmlElement stageInfoNode)
	{
		Dictionary<int, List<WaveGroup>> stageWaves = new Dictionary<int, List<WaveGroup>>();

		XmlNodeList stageChilds = stageInfoNode.ChildNodes;
		foreach (XmlNode stageChild in stageChilds)
		{
			if (stageChild.Name == TagWave)
			{
				XmlElement waveElement = (XmlElement)stageChild;

				int waveInd;
				if (int.TryParse(waveElement.GetAttribute(WaveIndAttr), out waveInd))
				{
					stageWaves.Add(waveInd, DeserializeWaveGroup(waveElement));
				}
			}
		}

		return stageWaves;
	}

    static Dictionary<int, List<TriggerInformation>> DeserializeStageTriggers(XmlElement stageInfoNode)
    {
		// Selects the first direct child named Triggers.
		XmlElement triggerSectorsNode = (XmlElement)stageInfoNode.SelectSingleNode(String.Format("{0}", TagTriggers));
		
		// A stage with no Triggers node yields an empty dictionary, as a new stage holds.
		if(triggerSectorsNode == null)
		{
			return new Dictionary<int, List<TriggerInformation>>();
		}

        Dictionary<int, List<TriggerInformation>> stageTriggers = new Dictionary<int, List<TriggerInformation>>(triggerSectorsNode.ChildNodes.Count);
        // Each child is one sector; children whose sector id does not parse are skipped.
        foreach (XmlElement sectorNode in triggerSectorsNode.ChildNodes)
        {
            int index;
            if (int.TryParse(sectorNode.GetAttribute(TriggerInformation.SectorIdAttr), out index))
            {
                stageTriggers.Add(index, DeserializeTriggersSector(sectorNode));
            }
        }

        return stageTriggers;
    }

	static List<WaveGroup> DeserializeWaveGroup(XmlElement waveElement)
	{
		XmlNodeList waveChilds = waveElement.ChildNodes;
		List<WaveGroup> waveGroups = new List<WaveGroup>(waveChilds.Count);
		foreach (XmlElement waveChild in waveChilds)
		{
			int index;
			if (int.TryParse(waveChild.GetAttribute(GroupIdAttr), out index))
			{
				// The group is inserted at its groupId, so groups written in order 0, 1, 2 come
				// back in the same list positions.
				waveGroups.Insert(index, WaveGroup.Deserialize(waveChild));
			}
		}
		return waveGroups;
	}

    static List<TriggerInformation> DeserializeTriggersSector(XmlElement sectorNode)
    {
        List<TriggerInformation> triggers = new List<TriggerInformation>(sectorNode.ChildNodes.Count);
        // Each trigger is parsed by TriggerInformation.Deserialize and kept in document order.
        foreach (XmlElement triggerNode in sectorNode)
        {
            triggers.Add(TriggerInformation.Deserialize(triggerNode));
        }

        return triggers;
    }

	static List<Bonus> DeserializeAchievements(XmlElement StageElement)
	{
		string reatAchievements = StageElement.GetAttribute(StageAchievAttr);

		// Removing empty entries handles the trailing ';' and an absent attribute, which
		// GetAttribute returns as an empty string, giving an empty list.
		string[] splited = reatAchievements.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		List<Bonus> achievements = new List<Bonus>(splited.Length);

		foreach (string ss in splited)
		{
			int bonusInd = -1;
			if (int.TryParse(ss, out bonusInd))
			{
				Bonus newBonus = (Bonus)bonusInd;
				// The first occurrence is kept, so "2;2;5;" yields the two bonuses 2 and 5.
				if (!achievements.Contains(newBonus))
				{
					achievements.Add(newBonus);
				}
			}
		}

		return achievements;
	}

	static List<PlayersWeapons> DeserializeWeapons(XmlElement StageElement)
	{
		string rawWeapons = StageElement.GetAttribute(StageWeaponsAttr);

		string[] splited = rawWeapons.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		// HasAttribute separates "absent" (null) from "present but empty" (empty list), which
		// Deserialize relies on to decide campaign defaults.
		List<PlayersWeapons> availableWeapons = StageElement.HasAttribute(StageWeaponsAttr) ? new List<PlayersWeapons>(splited.Length) : null;
		
		foreach (string ss in splited)
		{
			if(availableWeapons == null)
			{
				availableWeapons = new List<PlayersWeapons>(splited.Length);
			}

			int weaponInd = -1;
			if (int.TryParse(ss, out weaponInd))
			{
				PlayersWeapons newWeapon = (PlayersWeapons)weaponInd;
				if (!availableWeapons.Contains(newWeapon))
				{
					availableWeapons.Add(newWeapon);
				}
			}
		}

		return availableWeapons;
	}

	static List<AircraftSupportWeaponType> DeserializeSupport(XmlElement StageElement)
	{
		string rawSupports = StageElement.GetAttribute(StageSupportAttr);

		string[] splited = rawSupports.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		// Same absent versus empty rule as weapons, with duplicates dropped and order kept.
		List<AircraftSupportWeaponType> supportWeapons = StageElement.HasAttribute(StageSupportAttr) ? new List<AircraftSupportWeaponType>(splited.Length) : null;
		
		foreach (string ss in splited)
		{
			if (supportWeapons == null)
			{
				supportWeapons = new List<AircraftSupportWeaponType>(splited.Length);
			}

			int supportInd = -1;
			if (int.TryParse(ss, out supportInd))
			{
				AircraftSupportWeaponType newSupport = (AircraftSupportWeaponType)supportInd;
				if (!supportWeapons.Contains(newSupport))
				{
					supportWeapons.Add(newSupport);
				}
			}
		}
		

		return supportWeapons;
	}

	static List<KeyValuePair<ModifierEffect, int>> DeserializeModifiers(XmlElement StageElement)
	{
		string rawModifiers = StageElement.GetAttribute(StageModifsAttr);

		string[] splited = rawModifiers.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		// Null when the attribute is absent, an empty list when it is present but empty.
		List<KeyValuePair<ModifierEffect, int>> availableModifiers = StageElement.HasAttribute(StageModifsAttr) ? new List<KeyValuePair<ModifierEffect,int>>(splited.Length) : null;

		foreach (string ss in splited)
		{
			if (availableModifiers == null)
			{
				availableModifiers = new List<KeyValuePair<ModifierEffect, int>>(splited.Length);
			}

			ModifierEffect modifType = ModifierEffect.none;
			int modifTypeInd = -1;
			int count = -1;

			string[] typeSplited = ss.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			// An entry such as "4" or "4:" splits into fewer than two pieces and is logged and
			// skipped.
			if (typeSplited.Length < 2)
			{
				Debug.LogWarning("Warning: cannot parse modifiers cause split of: \"" + ss + "\" return less than 2 entries");
			}
			else
			{
				if (int.TryParse(typeSplited[0], out modifTypeInd))
				{
					modifType = (ModifierEffect)modifTypeInd;
				}
				else
				{
					Debug.LogWarning("Warning: cannot parse modifier type: \"" + typeSplited[0] + "\"");
					// A bad type skips the entry before its count is read.
					continue;
				}

				if (int.TryParse(typeSplited[1], out count))
				{
					// Type none is rejected with a warning; only a parsed count and a type other
					// than none add a pair.
					if (modifType != ModifierEffect.none)
					{
						// When ContainsKey reports the type as already held, the later entry is
						// logged and dropped, so "3:5;3:9;" keeps (3,5).
						if (!availableModifiers.ContainsKey(modifType))
						{
							availableModifiers.Add(new KeyValuePair<ModifierEffect, int>(modifType, count));
						}
						else
						{
							Debug.LogWarning("Warning: already have modifier \"" + modifType + "\" in modifiers collection - ignoring");
						}
					}
					else
					{
						Debug.LogWarning("Warning: DO NOT SET MODIFIER Type \"none\" it will not take any affect");
					}
				}
				else
				{
					Debug.LogWarning("Warning: cannot parse modifier count: \"" + typeSplited[1] + "\"");
				}
			}
		}
		
		return availableModifiers;
	}
    #endregion

	#region Fields and Methods dedicated to StageEditor
	/// <summary>
	/// Fold-out state for the stage editor: main section, waves and triggers.
	/// </summary>
	bool foldOutMain = false ,foldOutSW = false, foldOutTR = false;

	/// <summary>
	/// -1 means no sector is expanded in the editor.
	/// </summary>
	int foldOutedSectorIndex = -1;

	/// <summary>
	/// -1 means no wave group is expanded in the editor.
	/// </summary>
	int foldOutWGIndex = -1;

	GUIContent triggerGUIContent;

	float stExp = 0, stMoney = 0;
	#endregion
}
