/*
 * Debug label that shows each frame the mission mode, stage briefing, wave index and unit count,
 * unless SetText has forced other text. The last instance to start is held statically so that
 * SetText can reach it; SetText does nothing before any Start.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/LabelMissionInfo")]
public class LabelMissionInfo : UnityBehaviour
{
    static LabelMissionInfo instance;
    UILabel label;
    string forcetext=string.Empty;


    void Start()
    {
        label = gameObject.GetComponent<UILabel>();
        if (label == null)
        {
            Active(gameObject, false);
            Debug.LogError("Game object \"" + name + "\" doesn't contains attached UIlabel");
        }
        instance = this;
    }

    void Update()
    {
        var wave =MissionManager.CurrentWave;
       
        // Forced text wins until SetText is called with an empty string; with no forced text and
        // no stage info, the label is left as it was.
        if (forcetext != string.Empty)
        {
            label.text = forcetext;
        }
        else if (MissionManager.CurrentStageInfo!=null)
            label.text = (MissionManager.IsCampaign ? "Campaign " : "Survival ") + "stage: " + MissionManager.CurrentStageInfo.briefingInfo + ", Wave: " + MissionManager.CurrentWaveIndex + (wave == null ? ";" : " Units: " + MissionManager.CurrentWave.TotalUnitsInWave);
    }

   public static void SetText(string text)
    {
        if (instance != null)
            instance.forcetext = text;
    }
}
