using System;
using UnityEngine;

/// <summary>
/// Counts a new session when the app starts. Counting in Start lets every Awake subscribe first.
/// </summary>
public class SessionCounter : MonoBehaviour
{
    public static Action OnSessionCountChanged;

    public static int SessionCount
    {
        get { return PlayerPrefs.GetInt("SessionCount", 0); }
        private set { PlayerPrefs.SetInt("SessionCount", value); }
    }

    private void Start()
    {
        SessionCount++;
        OnSessionCountChanged?.Invoke();
    }
}
