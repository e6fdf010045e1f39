/*
 * Hands game events to the transport layer's analytics service. Plain events pass the name, with
 * or without a value, straight through. Design events get an id that starts with "GD:Player",
 * "UI:Button" or "UI:Popup" and joins the parts with ':'. The high score and highest kill count
 * are set as custom dimensions in string form.
 */
using DalraVo.TransportLayer;

/// <summary>
/// Game events handed to the SDK's analytics: plain named events, and design events whose id joins
/// the parts with ':' (for example "UI:Button:MainMenu:Play").
/// </summary>
public static class AnalyticUtility
{
    /// <summary>
    /// These names are sent as plain events with underscores, not as ':'-joined design ids.
    /// </summary>
    public const string MainMenuPlay = "UI_Button_MainMenu_Play";
    public const string MainMenuNoAds = "UI_Button_MainMenu_NoAds";
    public const string MainMenuSettings = "UI_Button_MainMenu_Settings";
    public const string RespawnQuit = "UI_Button_Respawn_Quit";

    public static void SendEvent(string name)
    {
        TransportLayer.Analytics.SendEvent(name);
    }

    public static void SendEvent(string name, float value)
    {
        TransportLayer.Analytics.SendEvent(name, value);
    }

    public static void LogGD_PlayerEvent(string category, string name, float value)
    {
        // Only this design event carries a value, passed beside the id.
        TransportLayer.Analytics.LogDesignEvent(Join("GD", "Player", category, name), value);
    }

    public static void LogGD_PlayerSkinEvent(string category, string name, string skinName)
    {
        // The skin name is the last part of the id; an empty skin name is dropped.
        TransportLayer.Analytics.LogDesignEvent(Join("GD", "Player", category, name, skinName));
    }

    public static void LogUI_ButtonEvent(string screen, string button)
    {
        TransportLayer.Analytics.LogDesignEvent(Join("UI", "Button", screen, button));
    }

    public static void LogUI_ButtonEvent(string screen, string button, string detail)
    {
        TransportLayer.Analytics.LogDesignEvent(Join("UI", "Button", screen, button, detail));
    }

    public static void LogUI_PopupEvent(string popup, string detail)
    {
        TransportLayer.Analytics.LogDesignEvent(Join("UI", "Popup", popup, detail));
    }

    public static void SetScoreDimension(int highScore)
    {
        TransportLayer.Analytics.SetCustomDimension("Score", highScore.ToString());
    }

    public static void SetKillDimension(int highestKillCount)
    {
        TransportLayer.Analytics.SetCustomDimension("Kill", highestKillCount.ToString());
    }

    /// <summary>
    /// Empty parts (such as a popup event without detail) are left out.
    /// </summary>
    private static string Join(params string[] parts)
    {
        // Null parts are dropped as well: Join("UI", "Popup", "Respawn", "") gives
        // "UI:Popup:Respawn".
        return string.Join(":", System.Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
    }
}
