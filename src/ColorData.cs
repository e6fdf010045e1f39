/*
 * Holds one selectable color scheme as an editor-created asset: an index, a name, body, inner and
 * trail colors, a death-particle material and a UI sprite, each exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorData", menuName = "SkinSystem/ColorData")]
public class ColorData : ScriptableObject
{
    [SerializeField] int index;
    [SerializeField] string colorName;

    /// <summary>
    /// All three colors default to white until set in the inspector.
    /// </summary>
    [SerializeField] Color color = Color.white;
    [SerializeField] Color innerColor = Color.white;
    [SerializeField] Color trailColor = Color.white;

    [SerializeField] Material deathParticleMaterial;
    [SerializeField] Sprite characterUISprite;

    public int Index => index;
    public string ColorName => colorName;
    public Color Color => color;
    public Color InnerColor => innerColor;
    public Color TrailColor => trailColor;
    public Material DeathParticleMaterial => deathParticleMaterial;
    public Sprite CharacterUISprite => characterUISprite;
}
