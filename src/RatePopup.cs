/*
 * Popup that MenuScreen activates. Close deactivates its own GameObject, and Rate hands off to the
 * transport layer's rating system.
 */
using DalraVo.TransportLayer;
using UnityEngine;
using UnityEngine.UI;

public class RatePopup : MonoBehaviour
{
    public Button Close;
    public Button Rate;

    private void Start()
    {
        Close.onClick.AddListener(Handle_Close);
        Rate.onClick.AddListener(Handle_Rate);
    }

    private void Handle_Close()
    {
        gameObject.SetActive(false);
    }

    private void Handle_Rate()
    {
        TransportLayer.RatingSystem.Rate();
    }
}
