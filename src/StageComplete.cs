using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result screen of a won stage: what was earned, and the stage's bonuses with the ones just
/// achieved marked.
/// </summary>
[AddComponentMenu("Gui/Controls/StageComplete")]
public class StageComplete : UnityBehaviour
{
    public UILabel NamesLabel;
    public UILabel ValuesLabel;
    public Transform bonusesTransform;
    public GameObject bonusesInfoPrefab;

    /// <summary>
    /// The text is "key\nkey\n...;value\nvalue\n...": localisation keys of the lines, then their
    /// values.
    /// </summary>
    public void Show(string text, List<Bonus> achieved, List<Bonus> all)
    {
        string[] parts = text.Split(';');
        string[] keys = parts[0].Split('\n');
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = Localization.instance.Get(keys[i]);
        }
        NamesLabel.text = string.Join("\n", keys);
        ValuesLabel.text = parts.Length > 1 ? parts[1] : string.Empty;

        foreach (Bonus bonus in all)
        {
            var info = InstantiateAttach<StageBonusDetailedInfo>(bonusesTransform, bonusesInfoPrefab, Vector3.zero, Quaternion.identity, false);
            info.SetInfo(achieved.Contains(bonus), bonus);
        }
        bonusesTransform.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Sent by the Next button: plays the stage after this one.
    /// </summary>
    private void Next()
    {
        MissionManager.LoadStage(MissionManager.NextStageInfo);
    }
}
