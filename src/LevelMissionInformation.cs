/*
 * Holds one level's survival stages, campaign stages and per-sector global triggers, and converts
 * them to and from an XML tree. Serealize finds or appends the Level element whose LevelName
 * attribute holds the level's integer value, then finds or creates its Stages, Campaign and
 * GlobalLevelTriggers children and passes each stage or trigger to StageInformation or
 * TriggerInformation for writing. Deserialize reads a Level element back. It parses the level
 * number, fills each collection from the child with the matching tag, and sorts both stage lists
 * by stageIndex. The find-or-create helpers reuse an existing node with the same name, so repeated
 * calls on one document share nodes instead of duplicating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
public class LevelMissionInformation
{
	public static string TagLevel = "Level";
	private static string TagStages = "Stages";
	private static string TagCampaign = "Campaign";
	private static string TagLevelTriggers = "GlobalLevelTriggers";
	public static string LevelNameAtt = "LevelName";
	public Level LevelName;
	public List<StageInformation> SurvivalStages = new List<StageInformation>();
	public List<StageInformation> CampaignStages = new List<StageInformation>();
	public Dictionary<int, List<TriggerInformation>> GlobalLevelTriggers = new Dictionary<int, List<TriggerInformation>>();
	private bool foldOutMain;
	private bool foldOutLS;
	private bool foldOutCS;
	private bool foldOutGT;
	private int foldOutedSectorIndex = -1;
	private GUIContent levelGUIContent;
	private GUIContent triggerGUIContent;
	private GUIContent csGUIContent;
	private GUIContent lsGUIContent;
	public static GUIStyle FoldedOutStyle;
	/// <summary>
	/// The level node is resolved first because the stage, campaign and trigger nodes are all
	/// created beneath it.
	/// </summary>
	public static void Serealize(ref XmlDocument document, ref XmlElement root, LevelMissionInformation lmi)
	{
		XmlElement xmlElement = LevelMissionInformation.FindOrCreateLevelNode(ref document, ref root, lmi.LevelName);
		LevelMissionInformation.SerealizeStages(ref document, ref xmlElement, lmi.SurvivalStages);
		LevelMissionInformation.SerealizeCampaign(ref document, ref xmlElement, lmi.CampaignStages);
		LevelMissionInformation.SerealizeTriggers(ref document, ref xmlElement, lmi.GlobalLevelTriggers);
	}
	public static LevelMissionInformation Deserialize(XmlElement levelElement)
	{
		LevelMissionInformation levelMissionInformation = new LevelMissionInformation();
		// If the attribute is missing or not an integer, LevelName keeps its default value, which
		// casts from 0. For example, LevelName="3" yields (Level)3.
		int levelIndex = -1;
		if (int.TryParse(levelElement.GetAttribute(LevelMissionInformation.LevelNameAtt), out levelIndex))
		{
			levelMissionInformation.LevelName = (Level)levelIndex;
		}
		// Every child is cast to XmlElement by the foreach, so any other node type under the
		// level, such as a comment, throws InvalidCastException. Children with unknown tags are
		// ignored.
		foreach (XmlElement xmlElement in levelElement.ChildNodes)
		{
			if (xmlElement.Name == LevelMissionInformation.TagStages)
			{
				levelMissionInformation.SurvivalStages = new List<StageInformation>(xmlElement.ChildNodes.Count);
				foreach (XmlElement element in xmlElement.ChildNodes)
				{
					// Survival stages are read with false and campaign stages with true. A stage
					// whose level reads as 0 inherits the enclosing level's value.
					StageInformation stageInformation = StageInformation.Deserialize(element, false);
					if ((int)stageInformation.StageLevel == 0)
					{
						stageInformation.StageLevel = levelMissionInformation.LevelName;
					}
					levelMissionInformation.SurvivalStages.Add(stageInformation);
				}
				// Sorting makes list order follow stageIndex rather than document order. For
				// example, elements with indices 2, 0, 1 end up as 0, 1, 2.
				levelMissionInformation.SurvivalStages.Sort((StageInformation r1, StageInformation r2) => r1.stageIndex.CompareTo(r2.stageIndex));
			}
			else if (xmlElement.Name == LevelMissionInformation.TagLevelTriggers)
			{
				levelMissionInformation.GlobalLevelTriggers = new Dictionary<int, List<TriggerInformation>>(xmlElement.ChildNodes.Count);
				foreach (XmlElement sectorElement in xmlElement.ChildNodes)
				{
					int key = -1;
					// A sector element without a parseable sector id is skipped. A repeated id
					// makes Dictionary.Add throw ArgumentException.
					if (int.TryParse(sectorElement.GetAttribute(TriggerInformation.SectorIdAttr), out key))
					{
						levelMissionInformation.GlobalLevelTriggers.Add(key, LevelMissionInformation.DeserializeTriggersSector(sectorElement));
					}
				}
			}
			else if (xmlElement.Name == LevelMissionInformation.TagCampaign)
			{
				levelMissionInformation.CampaignStages = new List<StageInformation>(xmlElement.ChildNodes.Count);
				foreach (XmlElement element in xmlElement.ChildNodes)
				{
					StageInformation stageInformation = StageInformation.Deserialize(element, true);
					levelMissionInformation.CampaignStages.Add(stageInformation);
					if ((int)stageInformation.StageLevel == 0)
					{
						stageInformation.StageLevel = levelMissionInformation.LevelName;
					}
				}
				levelMissionInformation.CampaignStages.Sort((StageInformation r1, StageInformation r2) => r1.stageIndex.CompareTo(r2.stageIndex));
			}
		}
		return levelMissionInformation;
	}
	private static void SerealizeStages(ref XmlDocument document, ref XmlElement LevelNode, List<StageInformation> stages)
	{
		XmlElement xmlElement = LevelMissionInformation.FindOrCreateStageParentNode(ref document, ref LevelNode);
		foreach (StageInformation stageToSerealize in stages)
		{
			StageInformation.Serealize(ref document, ref xmlElement, stageToSerealize);
		}
	}
	private static void SerealizeCampaign(ref XmlDocument document, ref XmlElement LevelNode, List<StageInformation> CampaignStages)
	{
		XmlElement xmlElement = LevelMissionInformation.FindOrCreateCampaignParentNode(ref document, ref LevelNode);
		foreach (StageInformation stageToSerealize in CampaignStages)
		{
			StageInformation.Serealize(ref document, ref xmlElement, stageToSerealize);
		}
	}
	/// <summary>
	/// The dictionary key is not passed on. Triggers from every sector go through
	/// TriggerInformation.Serialize into the same GlobalLevelTriggers node.
	/// </summary>
	private static void SerealizeTriggers(ref XmlDocument document, ref XmlElement LevelNode, Dictionary<int, List<TriggerInformation>> GlobalLevelTriggers)
	{
		XmlElement xmlElement = LevelMissionInformation.FindOrCreateGlobalTriggersNode(ref document, ref LevelNode);
		foreach (KeyValuePair<int, List<TriggerInformation>> keyValuePair in GlobalLevelTriggers)
		{
			foreach (TriggerInformation trigger in keyValuePair.Value)
			{
				TriggerInformation.Serialize(ref document, ref xmlElement, trigger);
			}
		}
	}
	/// <summary>
	/// Matching is done on the parsed integer, and children without a LevelName attribute are
	/// skipped. If nothing matches, a new Level element is appended, for example with LevelName="5"
	/// for (Level)5.
	/// </summary>
	private static XmlElement FindOrCreateLevelNode(ref XmlDocument document, ref XmlElement rootNode, Level desiredLevelName)
	{
		foreach (XmlNode xmlNode in rootNode.ChildNodes)
		{
			int levelIndex = -1;
			if (xmlNode.Attributes[LevelMissionInformation.LevelNameAtt] != null && int.TryParse(xmlNode.Attributes[LevelMissionInformation.LevelNameAtt].Value, out levelIndex))
			{
				Level level = (Level)levelIndex;
				if (desiredLevelName == level)
				{
					return (XmlElement)xmlNode;
				}
			}
		}
		XmlElement xmlElement = document.CreateElement(LevelMissionInformation.TagLevel);
		xmlElement.SetAttribute(LevelMissionInformation.LevelNameAtt, ((int)desiredLevelName).ToString());
		rootNode.AppendChild(xmlElement);
		return xmlElement;
	}
	/// <summary>
	/// Returns the first child named Stages. The two helpers below repeat this pattern for the
	/// Campaign and GlobalLevelTriggers tags.
	/// </summary>
	private static XmlElement FindOrCreateStageParentNode(ref XmlDocument document, ref XmlElement levelNode)
	{
		foreach (XmlNode xmlNode in levelNode.ChildNodes)
		{
			if (xmlNode.Name == LevelMissionInformation.TagStages)
			{
				return (XmlElement)xmlNode;
			}
		}
		XmlElement xmlElement = document.CreateElement(LevelMissionInformation.TagStages);
		levelNode.AppendChild(xmlElement);
		return xmlElement;
	}
	private static XmlElement FindOrCreateCampaignParentNode(ref XmlDocument document, ref XmlElement levelNode)
	{
		foreach (XmlNode xmlNode in levelNode.ChildNodes)
		{
			if (xmlNode.Name == LevelMissionInformation.TagCampaign)
			{
				return (XmlElement)xmlNode;
			}
		}
		XmlElement xmlElement = document.CreateElement(LevelMissionInformation.TagCampaign);
		levelNode.AppendChild(xmlElement);
		return xmlElement;
	}
	private static XmlElement FindOrCreateGlobalTriggersNode(ref XmlDocument document, ref XmlElement levelNode)
	{
		foreach (XmlNode xmlNode in levelNode.ChildNodes)
		{
			if (xmlNode.Name == LevelMissionInformation.TagLevelTriggers)
			{
				return (XmlElement)xmlNode;
			}
		}
		XmlElement xmlElement = document.CreateElement(LevelMissionInformation.TagLevelTriggers);
		levelNode.AppendChild(xmlElement);
		return xmlElement;
	}
	/// <summary>
	/// Enumerating the element walks its child nodes. Each one is cast to XmlElement and handed to
	/// TriggerInformation.Deserialize, keeping document order.
	/// </summary>
	private static List<TriggerInformation> DeserializeTriggersSector(XmlElement sectorNode)
	{
		List<TriggerInformation> list = new List<TriggerInformation>(sectorNode.ChildNodes.Count);
		foreach (XmlElement element in sectorNode)
		{
			list.Add(TriggerInformation.Deserialize(element));
		}
		return list;
	}
}
