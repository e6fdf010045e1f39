using System;
using UnityEngine;

/// <summary>
/// The skin's display name and its two prefabs: the costume worn in game and the preview shown in the UI.
/// </summary>
[Serializable]
public class SkinData
{
    public string SkinName;
    public Transform SkinPrefab;
    public Transform UIPrefab;
}
