/*
 * One row in a skin list. Initialize stores the skin settings and list index, spawns a UI preview
 * and lets CheckConditionAndUpdateUI wire the single action button. On a locked skin that button
 * opens a platform page, shows the rewarded popup or shows the try popup. On an unlocked skin it
 * toggles equip state through the shared skin store. Selection changes are written to the store by
 * index and broadcast through the static OnItemSelected event. OnEnable re-reads the store so the
 * row matches selections made elsewhere.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DalraVo.TransportLayer;

public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// Shared by every row. It is raised with the newly equipped row, or with null when a row
    /// unequips and the store index becomes -1.
    /// </summary>
    public static Action<SkinItem> OnItemSelected;

    public TextMeshProUGUI Description;
    public Button ActionButton;
    public Image ActionButtonImage;
    public Image Background;
    public Sprite SelectedBackground;
    public Sprite NormalBackground;

    public Sprite EquipSprite;
    public Sprite EquipPushedSprite;
    public Sprite UnEquipSprite;
    public Sprite UnEquipPushedSprite;

    public Sprite LockedSprite;
    public Sprite LockedPushedSprite;

    public Sprite TrySprite;
    public Sprite TryPushedSprite;

    public Sprite WatchSprite;
    public Sprite WatchPushedSprite;

    /// <summary>
    /// Each array is read at [0] for the normal sprite and at [1] for the pressed one, so both need
    /// at least two entries.
    /// </summary>
    public Sprite[] AndroidButtonImagesWatch;
    public Sprite[] AndroidButtonImagesTry;

    //buttons of platform Skins
    public Sprite FacebookSprite;
    public Sprite InstagramSprite;
    public Sprite TwitterSprite;
    public Sprite YoutubeSprite;

    public Sprite FacebookPushedSprite;
    public Sprite InstagramPushedSprite;
    public Sprite TwitterPushedSprite;
    public Sprite YoutubePushedSprite;

    public GameObject SkinContainer;

    public TrySkinPopup TryPopUp;
    public RewardedSkinPopup RewardedPopUp;

    /// <summary>
    /// Position in the list; it is compared with, and written to, the store's selected skin index.
    /// </summary>
    private int index;
    private SkinSettings skinSettings;

    /// <summary>
    /// Both properties read skinSettings, so they can only be used after Initialize received a
    /// non-null skin.
    /// </summary>
    public bool Opened { get { return skinSettings.Opened; } }
    public SkinSettings SkinSettings { get { return skinSettings; } }

    public void Initialize(SkinSettings skin, int i, bool selected = false)
    {
        // A null skin leaves the row uninitialized, and OnEnable then skips its refresh.
        if (skin != null)
        {
            index = i;
            skinSettings = skin;
            Transform preview = Instantiate(skin.SkinData.UIPrefab, SkinContainer.transform.position, Quaternion.identity, SkinContainer.transform);
            // The preview prefab is scaled 150 times and dropped to a local y of -250 inside
            // SkinContainer, keeping its x and z.
            preview.localScale = new Vector3(150, 150, 150);
            preview.transform.localPosition = new Vector3(preview.transform.localPosition.x, -250, preview.transform.localPosition.z);

            CheckConditionAndUpdateUI(selected);
        }
    }

    private void OnEnable()
    {
        if (skinSettings != null && gameObject.activeInHierarchy)
        {
            // Rebuilds the row on each enable so its equip state matches the store, for example
            // after another row was equipped while this one was hidden.
            if (GameManager.Instance.SkinStore.GetSelectedSkinIndex() == index)
            {
                CheckConditionAndUpdateUI(true);
            }
            else
            {
                CheckConditionAndUpdateUI(false);
            }
        }
    }

    public void CheckConditionAndUpdateUI(bool selected = false)
    {
        SpriteState spriteState = new SpriteState();

        // Listeners are cleared first so repeated refreshes never stack several handlers on the
        // button.
        ActionButton.onClick.RemoveAllListeners();
        if (skinSettings.IsConditionSatisfied())
        {
            // Unlocked skins return here. SetUISelected sets the sprite state itself, so the final
            // assignment below is skipped.
            SetUISelected(selected);
            return;
        }
        else
        {
            if (skinSettings.SkinType == SkinType.Platform)
            {
                Description.text = SkinStoreManager.platformLabelTexts[skinSettings.SkinPlatform];
                // There is no default case: a platform other than these four keeps the previous
                // button sprite and gets an empty pressed sprite.
                switch (skinSettings.SkinPlatform)
                {
                    case SkinPlatform.Facebook:
                        ActionButtonImage.sprite = FacebookSprite;
                        spriteState.pressedSprite = FacebookPushedSprite;
                        break;
                    case SkinPlatform.Instagram:
                        ActionButtonImage.sprite = InstagramSprite;
                        spriteState.pressedSprite = InstagramPushedSprite;
                        break;
                    case SkinPlatform.Twitter:
                        ActionButtonImage.sprite = TwitterSprite;
                        spriteState.pressedSprite = TwitterPushedSprite;
                        break;
                    case SkinPlatform.Youtube:
                        ActionButtonImage.sprite = YoutubeSprite;
                        spriteState.pressedSprite = YoutubePushedSprite;
                        break;
                }
                ActionButton.onClick.AddListener(OpenPlatform);

            }
            else
            {
                if (skinSettings.SkinCondition == SkinCondition.WatchAd)
                {
                    // The label format receives both the limit and the current score for the
                    // condition.
                    Description.text = string.Format
                    (
                        SkinStoreManager.conditionLabelTexts[skinSettings.SkinCondition],
                        skinSettings.Limit,
                        skinSettings.GetScoreByCondition()
                    );
                    ActionButtonImage.sprite = AndroidButtonImagesWatch[0];
                    spriteState.pressedSprite = AndroidButtonImagesWatch[1];

                    ActionButton.onClick.AddListener(WatchAd);


                }
                else
                {
                    // These three conditions format their label with the limit only. Every other
                    // condition also gets the current score, as WatchAd does.
                    if (skinSettings.SkinCondition == SkinCondition.Kill ||
                        skinSettings.SkinCondition == SkinCondition.HighScore ||
                        skinSettings.SkinCondition == SkinCondition.ComeBackTomorrow)
                    {
                        Description.text = string.Format
                        (
                            SkinStoreManager.conditionLabelTexts[skinSettings.SkinCondition],
                            skinSettings.Limit
                        );
                    }
                    else
                    {
                        Description.text = string.Format
                        (
                            SkinStoreManager.conditionLabelTexts[skinSettings.SkinCondition],
                            skinSettings.Limit,
                            skinSettings.GetScoreByCondition()
                        );
                    }

                    ActionButtonImage.sprite = AndroidButtonImagesTry[0];
                    spriteState.pressedSprite = AndroidButtonImagesTry[1];

                    ActionButton.onClick.AddListener(TrySkin);
                }
            }
        }

        // Applied once for every locked branch, after the pressed sprite was chosen above.
        ActionButton.spriteState = spriteState;
    }

    private void OpenPlatform()
    {
        switch (skinSettings.SkinPlatform)
        {
            case SkinPlatform.Facebook:
                SocialMediaUtils.Instance.OpenFacebookPage(this);
                break;
            case SkinPlatform.Twitter:
                SocialMediaUtils.Instance.OpenTwitterPage(this);
                break;
            case SkinPlatform.Youtube:
                SocialMediaUtils.Instance.OpenYoutubePage(this);
                break;
            case SkinPlatform.Instagram:
                SocialMediaUtils.Instance.OpenInstagramPage(this);
                break;
        }


    }

    /// <summary>
    /// Also reached from CheckConditionAndUpdateUI for unlocked skins. It shows the skin name and
    /// switches the background and button between unequip when selected and equip when not.
    /// </summary>
    public void SetUISelected(bool selected)
    {
        Description.text = skinSettings.SkinData.SkinName;
        SpriteState spriteState = new SpriteState();
        ActionButton.onClick.RemoveAllListeners();
        if (selected)
        {
            Background.sprite = SelectedBackground;
            ActionButtonImage.sprite = UnEquipSprite;
            spriteState.pressedSprite = UnEquipPushedSprite;
            ActionButton.onClick.AddListener(DeselectSkin);
        }
        else
        {
            Background.sprite = NormalBackground;
            ActionButtonImage.sprite = EquipSprite;
            spriteState.pressedSprite = EquipPushedSprite;
            ActionButton.onClick.AddListener(SetSkinSelected);
        }

        ActionButton.spriteState = spriteState;
    }

    /// <summary>
    /// Writes this row's index to the store before updating its own UI and notifying listeners.
    /// </summary>
    public void SetSkinSelected()
    {
        GameManager.Instance.SkinStore.SetSelectedSkinIndex(index);
        SetUISelected(true);
        if (OnItemSelected != null)
        {
            OnItemSelected(this);
        }
    }

    /// <summary>
    /// Marks the skin opened, equips it, then sends two analytics events carrying the skin name.
    /// </summary>
    public void OpenItem()
    {
        SkinSettings.SetOpenStatus(true);
        SetSkinSelected();
        AnalyticUtility.SendEvent("GD_Player_Progress_Skins_Unlocked_" + skinSettings.Name);
        AnalyticUtility.LogGD_PlayerSkinEvent("Progress", "Skins_Unlocked", skinSettings.Name);
    }

    private void DeselectSkin()
    {
        // -1 clears the selection in the store, and listeners receive null.
        GameManager.Instance.SkinStore.SetSelectedSkinIndex(-1);
        SetUISelected(false);
        if (OnItemSelected != null)
        {
            OnItemSelected(null);
        }
    }

    private void TrySkin()
    {
        TryPopUp.ShowScreen(skinSettings);
    }

    private void WatchAd()
    {
        RewardedPopUp.ShowScreen(this);
    }
}
