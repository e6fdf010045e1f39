using UnityEngine;

/// <summary>
/// Holds the general game config (round, respawn and ad pacing values) for the scene.
/// </summary>
public class RemoteSettingsUtility : MonoBehaviour
{
    public static RemoteSettingsUtility Instance { get; private set; }

    public GeneralGameConfig GeneralConfig;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
