using UnityEngine;

/// <summary>
/// Enabling the GameObject calls ShowScreen and disabling it calls HideScreen; subclasses override
/// these empty hooks.
/// </summary>
public class UIScreen : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        ShowScreen();
    }

    protected virtual void OnDisable()
    {
        HideScreen();
    }

    protected virtual void ShowScreen()
    {
    }

    protected virtual void HideScreen()
    {
    }
}
