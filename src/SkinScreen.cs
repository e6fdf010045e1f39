/*
 * Screen for choosing skins. On show it scales the background plane to the camera view,
 * initialises the SkinSelector and requests a rewarded video. It tracks the selected SkinItem
 * through the static SkinItem.OnItemSelected event. Close returns to the menu screen.
 */
using DalraVo.TransportLayer;
using UnityEngine;
using UnityEngine.UI;

public class SkinScreen : UIScreen
{
    public Camera UICamera;
    public Transform BackgroundPlane;
    private Vector2 resolution;

    public Button CloseButton;
    public SkinSelector SkinSelector;

    // Private members
    private SkinItem selectedSkinItem;

    void Start()
    {
        CloseButton.onClick.AddListener(Handle_Close);
        resolution = new Vector2(Screen.width, Screen.height);
        int copiedSkinIndex = 0;
        int selectedSkinIndex = GameManager.Instance.SkinStore.GetSelectedSkinIndex();
        SkinItem.OnItemSelected += OnItemSelected;
    }

    #region Related to BackgroundPlane

    private void UpdateBackground()
    {
        // The same frustum-at-distance-100 sizing as the menu: a 60° field of view gives h ≈ 115.5
        // and, on 1080×1920, w ≈ 65.0.
        float h = 2.0f * Mathf.Tan(0.5f * UICamera.fieldOfView * Mathf.Deg2Rad) * 100;
        float w = h * Screen.width / Screen.height;
        BackgroundPlane.localScale = new Vector3(w, 1f, h);
    }

    #endregion

    #region Related to SkinScreen

    public void OnItemSelected(SkinItem skinItem)
    {
        // Reselecting the current item does nothing, so the selector is not updated twice.
        if (selectedSkinItem == skinItem)
        {
            return;
        }

        if (selectedSkinItem != null)
        {
            // Only the previous item is deselected here; the new item is only stored before the
            // selector updates.
            selectedSkinItem.SetUISelected(false);
        }

        selectedSkinItem = skinItem;

        this.SkinSelector.UpdateSkin();
    }

    #region Events

    protected override void ShowScreen()
    {
        UpdateBackground();
        this.SkinSelector.Init();
        TransportLayer.AdManager.RequestRewardedVideo(AdUtility.RewardedAdUnitId);
    }

    private void Handle_Close()
    {
        UIScreenController.Instance.OpenMenuScreen();
    }
    #endregion

    #endregion
}
