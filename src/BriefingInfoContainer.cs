/*
 * Fills the briefing screen for one stage and starts that stage. SetInfo must run first, because
 * it stores the stage and the last reached wave that Play and Continue use.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/BriefingInfoContainer")]
public class BriefingInfoContainer : ContainerElementBase
{
	public UISlicedSprite iconBriefing;
	public UILocalize BriefingText;
	
	public Transform ContinueButton;
	
	public Transform bonusesTransform;
	public GameObject bonusesInfoPrefab;
	public GameObject campaignModifiersInfoPrefab;
	
	private StageInformation info;
	
	int lastWave;
	
	public override void Init()
	{
	}

	public void SetInfo(StageInformation info)
	{
		this.info = info;
		
		BriefingText.Key = info.briefingInfo;
	
		iconBriefing.atlas = info.atlas;
		iconBriefing.spriteName = info.selectedSpriteName + "_brief";
		
		lastWave = Profile.Current.GetStageLastWave(info.StageLevel, info.stageIndex, info.isCampaignStage);
		
		// Continue is offered only for campaign stages with a recorded wave above zero; otherwise
		// its button is removed.
		if(lastWave <= 0 || !info.isCampaignStage )
		{
			Destroy(ContinueButton.gameObject);
		}
		
		if(info.isCampaignStage)
		{
			var modifiersInfo = InstantiateAttach<CampaignModifiersInfo>(bonusesTransform, campaignModifiersInfoPrefab, Vector3.zero, Quaternion.identity, false);
			
			modifiersInfo.Init(info.StageModifiers);
		}
		else
		{
			// Survival stages get one bonus row per stage bonus, each marked by whether the
			// profile owns that bonus.
			for (int i = 0; i < info.stageBonuses.Count; i++) 
			{
				var bonusInfo = InstantiateAttach<StageBonusDetailedInfo>(bonusesTransform, bonusesInfoPrefab, Vector3.zero, Quaternion.identity, false);
				
				bonusInfo.SetInfo(Profile.Current.HasBonus(info.stageIndex, info.stageBonuses[i]), info.stageBonuses[i]);
			}

			bonusesTransform.GetComponent<UIGrid>().Reposition();
		}
	}

	public void Play()
	{
		info.startWave = 0;
		MissionManager.LoadStage(info);
	}
	
	
	public void Continue()
	{
		// Resumes at the stored wave, kept inside the wave list: a last wave of 7 with 5 waves
		// starts at index 4.
		info.startWave = Mathf.Clamp(lastWave, 0, info.StageWaves.Count - 1);
		MissionManager.LoadStage(info);
	}
}
