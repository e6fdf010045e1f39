using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manager class for mini map in game scene
/// </summary>
public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Image components of different players
    /// </summary>
    private Image[] pointers;

    /// <summary>
    /// Position pointer object
    /// </summary>
    public Image positionPointer;

    /// <summary>
    /// Container object for minimap stuffs
    /// </summary>
    public Transform pointerList;

    /// <summary>
    /// Raw image component   
    /// </summary>
    public RawImage MiniMapRawImage;

    /// <summary>
    /// Rect transform component of raw image
    /// </summary>
    public RectTransform MiniMapContainer;

    /// <summary>
    /// Subscribing on enable and removing on disable keeps a disabled minimap from receiving
    /// game-ready events.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnGameReady += SetMiniMapValues;
    }

    private void OnDisable()
    {
        GameManager.OnGameReady -= SetMiniMapValues;
    }

    /// <summary>
    /// Starting point
    /// </summary>
    private void Start()
    {
        // One pointer per character, indexed in the same order as GameManager.Instance.Characters;
        // the existing pointer serves index 0 and the rest are copies.
        pointers = new Image[GameManager.Instance.Characters.Length];
        pointers[0] = positionPointer;

        for (int i = 1; i < GameManager.Instance.Characters.Length; i++)
        {
            pointers[i] = Instantiate(positionPointer, pointerList);
        }
    }

    /// <summary>
    /// Update value of minimap
    /// </summary>
    private void Update()
    {
        int i = 0;
        // Relies on Characters keeping the length and order it had in Start, since i indexes the
        // pointer array directly.
        foreach (Character character in GameManager.Instance.Characters)
        {
            if (character.Status != CharacterStatus.Dead)
            {
                pointers[i].enabled = true;
                Vector3 characterPosition = character.CharacterMovement.Position;
                // The world X/Z plane maps to minimap X/Y.
                Vector2 currentPosition = new Vector2(characterPosition.x, characterPosition.z);
                // Position is normalised by the arena size, then scaled to the container width
                // minus 20 so pointers stay inside a margin; for example x = 25 in an area of 50
                // on a 220-wide map gives 100.
                currentPosition /= GameManager.Instance.GameValues.CurrentAreaSize;
                currentPosition *= MiniMapContainer.sizeDelta.x - 20;
                pointers[i].rectTransform.anchoredPosition = currentPosition;
            }
            else
            {
                pointers[i].enabled = false;
            }
            i++;
        }
    }

    /// <summary>
    /// Updates information of minimap
    /// </summary>
    private void SetMiniMapValues()
    {
        // Runs on game ready, which needs pointers already created in Start.
        MiniMapRawImage.texture = GameManager.Instance.PaintableTexture.Current;
        MiniMapRawImage.material.SetColor("_Color", GameManager.Instance.PlayerCharacter.Team.Color);
        int i = 0;
        foreach (Character character in GameManager.Instance.Characters)
        {
            pointers[i].color = character.Team.Color;
            i++;
        }
    }
}
