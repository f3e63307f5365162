/*
 * Shows one stage as a small tile with its one-based number, level image and one full or empty
 * star per stage bonus, and greys the tile out when the stage is locked. SetInfo stores the
 * StageInformation and works out whether the stage is open. It also passes that open state to the
 * button. click then copies the stored info into the static SelectedDetailedInfo and opens the
 * detailed stage screen, so SetInfo has to run before any click.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/stage small container")]
public class StageSmallContainer : ContainerElementBase
{
    //hold the instance info
    private StageInformation data;

    /// <summary>
    /// Static, so it is shared by every tile; it holds whichever tile was clicked last.
    /// </summary>
    public static StageInformation SelectedDetailedInfo { get; set; }

    //render the info
    public UILabel StageIndexText;
    public UIFilledSprite LevelImage;
    public GameObject StarFullSprite;
    public GameObject StarEmptySprite;
    public Transform StarParent;
    public SmallStageInfoButton Button;

    private float xOffset = -25f;

    //initialize
    public override void Init()
    {}

    //instance info is being set
    public void SetInfo(StageInformation info, int LastOpenedStage)
    {
        data = info;
        // A stage counts as open if the profile marks it open, or if its index is at most
        // LastOpenedStage, or if everything is unlocked. For example, LastOpenedStage 3 opens
        // indices 0 to 3.
        bool isOpen = Profile.Current.IsStageOpened(info.StageLevel, info.stageIndex, info.isCampaignStage) ||
            (LastOpenedStage + 1) > data.stageIndex || Profile.Current.UnlockAll;
        // The index is shown one-based, so stageIndex 0 displays "1".
        StageIndexText.text = (info.stageIndex + 1).ToString();

        // The scale is read before the sprite and atlas change and written back afterwards, so the
        // tile keeps the size it already had.
        Vector3 scale = LevelImage.cachedTransform.localScale;
        LevelImage.spriteName = info.selectedSpriteName;
        LevelImage.atlas = info.atlas;
        LevelImage.cachedTransform.localScale = scale;
        // This adds one unit along z on every call, so calling SetInfo twice on the same tile
        // moves the image by two.
        LevelImage.cachedTransform.localPosition += Vector3.forward;

        Button.Init(this, isOpen);

        if (!isOpen)
        {
            // Locked tiles are tinted gray, both the label and the image.
            StageIndexText.color = LevelImage.color = Color.gray;
        }

        //create the stars ...
        for (int i = 0; i < data.stageBonuses.Count; i++)
        {
            UISprite sprite;
            if (Profile.Current.HasBonus(data.stageIndex, data.stageBonuses[i]))
            {
                // Vector3.left times (-25 * i) gives x = 25 * i, so the stars sit at 0, 25, 50 and
                // so on, left to right.
                sprite = UnityBehaviour.InstantiateAttach<UISprite>(StarParent, StarFullSprite, Vector3.zero, Quaternion.identity, Vector3.zero + Vector3.left*(xOffset * i), Quaternion.identity);
            } 
            else
            {
                sprite = UnityBehaviour.InstantiateAttach<UISprite>(StarParent, StarEmptySprite, Vector3.zero, Quaternion.identity, Vector3.zero + Vector3.left*(xOffset * i), Quaternion.identity);
            }

            // Every star gets the same draw depth, whether it is full or empty.
            sprite.depth = 120;
        }
    }

    //small is clicked
    public void click()
    {
        SelectedDetailedInfo = data;
        GuiManager.ShowGUIScreen(GUIScreen.StageDetailedInfo);
    }

}
