/*
 * Static editor helpers that hold default layout sizes and a shared triggers transform with its
 * object name. They also clean up TriggerObject components recursively and add empty entries under
 * the lowest unused integer key.
 */
using System.Collections.Generic;
using UnityEngine;
public class StageExporterEditorGUIHelper
{
	public static float BriefingTextAreaHeight = 75f;
	public static int ButtonPlusWidth = 25;
	public static Transform triggersTransform;
	public static string triggersTransformObjectName = "Editors_triggers";
	private static void CleanUpTriggerObjects(Transform t)
	{
		TriggerObject triggerObject = t.GetComponent<TriggerObject>();
		if (triggerObject != null)
		{
			triggerObject.CleanUp();
		}
		for (int i = 0; i < t.childCount; i++)
		{
			StageExporterEditorGUIHelper.CleanUpTriggerObjects(t.GetChild(i));
		}
	}
	/// <summary>
	/// Probes upward from 0 for a free key. For example, existing keys {0, 1, 3} cause key 2 to be
	/// added.
	/// </summary>
	private static void AddSectorTriggers(ref Dictionary<int, List<TriggerInformation>> container)
	{
		int key = 0;
		while (container.ContainsKey(key))
		{
			key++;
		}
		container.Add(key, new List<TriggerInformation>());
	}
	private static void AddWaveToStage(ref Dictionary<int, List<WaveGroup>> WavesPerStage)
	{
		int key = 0;
		while (WavesPerStage.ContainsKey(key))
		{
			key++;
		}
		WavesPerStage.Add(key, new List<WaveGroup>());
	}
}
