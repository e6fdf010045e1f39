/*
 * Shows newly unlocked skins one at a time and lets the player share each one to Instagram. Each
 * time the screen opens, ShowScreen calls ChangeStatus, which takes the next entry from
 * SkinStoreManager's SkinQueue and puts a fresh copy of its prefab under skinImage. The close
 * button calls ChangeStatus again, so each press moves through the queue. Once the queue is empty,
 * the screen opens the skin screen or the menu, depending on the previous screen. The skin mesh
 * and inner cube are tinted with the player's selected color.
 */
using DalraVo.TransportLayer;
using DalraVo.TransportLayer.TransportLayer;
using UnityEngine;
using UnityEngine.UI;

public class CongratsScreen : UIScreen
{
    public GameObject panel;

    /// <summary>
    /// Skn image
    /// </summary>
    public GameObject skinImage;

    /// <summary>
    /// Close button of congrats panel
    /// </summary>
    public Button closeButton;

    /// <summary>
    /// Instagram button
    /// </summary>
    public Button instagramButton;

    private string nameOfSkin;

    /// <summary>
    /// Current skin data
    /// </summary>
    private SkinData currentSkinData;

    /// <summary>
    /// Current index of skin list
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Shotening index
    /// </summary>
    private int shotenIndex;

    public CubeMesh SkinMesh;

    public InnerCube InnerCube;

    private int m_color_index;

    /// <summary>
    /// Skin item on congrats screen
    /// </summary>
    private Transform skinItem;

    /// <summary>
    /// Twitter sprite
    /// </summary>
    public Sprite twitterSprite;

    public Animator Animator;

    /// <summary>
    /// Starting point
    /// </summary>
    public void Awake()
    {
        // Both button listeners are added once here, so they serve every later opening of the
        // screen.
        closeButton.onClick.AddListener(ChangeStatus);
        instagramButton.onClick.AddListener(ShareOnInstagram);
        SkinMesh.Initialize();
        InnerCube.Initialize();
    }

    protected override void ShowScreen()
    {
        base.ShowScreen();
        Animator.Play("Show", -1, 0);
        currentIndex = -1;
        // Shows the first queued skin right away; if the queue is already empty, this call leaves
        // at once for the skin or menu screen.
        ChangeStatus();
        m_color_index = GameManager.Instance.ColorStore.GetSelectedColorIndex();
        SetColor(GameManager.Instance.ColorStore.GetSelectedColor());
        // 3000 is Unity's Transparent render queue value, so the skin mesh material draws with
        // transparent geometry.
        SkinMesh.GetComponent<Renderer>().material.renderQueue = 3000;
    }

    /// <summary>
    /// Changes status of congrats panel
    /// </summary>
    public void ChangeStatus()
    {
        if (SkinStoreManager.Instance.SkinQueue.Count > 0)
        {
            currentSkinData = SkinStoreManager.Instance.SkinQueue.Dequeue().SkinData;

            // Only one preview exists at a time: the previous skin's instance is destroyed before
            // the next one is created.
            if (skinItem != null)
            {
                Destroy(skinItem.gameObject);
            }
            Vector3 position = new Vector3();

            skinItem = Instantiate(currentSkinData.SkinPrefab, skinImage.transform.position, Quaternion.identity, skinImage.transform);
            // The prefab is scaled up 150 times on each axis and moved 135 units down inside
            // skinImage, with its local rotation reset.
            skinItem.localScale = new Vector3(150, 150, 150);
            position.y = -135;
            skinItem.transform.localPosition = position;
            skinItem.transform.localRotation = Quaternion.identity;
            nameOfSkin = currentSkinData.SkinName;
        }
        else
        {
            if (UIScreenController.Instance.PreviousScreenType == UIScreenType.Skin)
            {
                UIScreenController.Instance.OpenSkinScreen();
            }
            else
            {
                UIScreenController.Instance.OpenMenuScreen();
            }
        }
    }

    /// <summary>
    /// Shares skin on instagram
    /// </summary>
    public void ShareOnInstagram()
    {
        Texture2D targetShot = CaptureScreenshot.instance.SkinshotTexture;

        // A new capture is taken only when no screenshot exists or the cached texture's name
        // differs from the current skin's name; otherwise the cached texture is shared directly.
        if (targetShot == null || !targetShot.name.Equals(currentSkinData.SkinName))
        {
            CaptureScreenshot.instance.TakeSkinShoot(currentSkinData, () =>
            {
                // The callback shares and logs only if the capture produced a texture.
                if (CaptureScreenshot.instance.SkinshotTexture != null)
                {
                    ShareMediaManager.ShareOnInstagram("Choose...", "Hey! Check out #slimesio. I've got a new skin! " + Utilities.GetStorePageUrl(), CaptureScreenshot.instance.SkinshotTexture, InstagramShareType.CHOOSER);
                    instagramButton.enabled = true;

                    AppTrackingAnalyticUtility.ShareSkinEvent();
                    AnalyticUtility.SendEvent("UI_Button_UnlockedSkinPopup_Instagram_" + nameOfSkin);
                    AnalyticUtility.LogUI_ButtonEvent("UnlockedSkinPopup", "Instagram", nameOfSkin);
                }
            });
        }
        else
        {
            ShareMediaManager.ShareOnInstagram("Choose...", "Hey! Check out #slimesio. I've got a new skin! " + Utilities.GetStorePageUrl(), CaptureScreenshot.instance.SkinshotTexture, InstagramShareType.CHOOSER);
            instagramButton.enabled = true;

            AppTrackingAnalyticUtility.ShareSkinEvent();
            AnalyticUtility.SendEvent("UI_Button_UnlockedSkinPopup_Instagram_" + nameOfSkin);
            AnalyticUtility.LogUI_ButtonEvent("UnlockedSkinPopup", "Instagram", nameOfSkin);
        }
    }
    private void SetColor(ColorData data)
    {
        // Picks a cell in a 4 by 4 grid from the color index: index 6 gives column 6 % 4 = 2 and
        // row 6 / 4 = 1.
        SkinMesh.SetUVs(4, 4, data.Index % 4, Mathf.FloorToInt(data.Index / 4));   // 0.25 == 1 / material tiling
        InnerCube.SetColor(data.InnerColor);
    }
}
