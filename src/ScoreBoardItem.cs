/*
 * Shows one scoreboard row: write-only properties push rank, name, percentage, color and user flag
 * into text, images and a cube skin. Position and IsUser both rerun SetColor and UpdateWidth,
 * because colors and width depend on both values; colors and widths come from
 * GameManager.Instance.GameValues. UserColor reads the current position for the skin animation
 * offset, so setting Position first keeps that offset in step with the rank.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardItem : MonoBehaviour {
    public int position;
    string userName;
    float percentage;
    bool isUser;
    public MeshRenderer m_OuterSkin;
    public CubeMesh SkinMesh;
    public Image LabelBG;
    public Image ColorBG;
    public RectTransform Background;
    public TextMeshProUGUI PositionText;
    public TextMeshProUGUI PercentageText;
    public Text UserNameText;
    public Text Ellipsis;
    public InnerCube InnerCube;
    public Animator SkinAnimator;

    /// <summary>
    /// Readies both cube meshes so SetSkinColor can later change their UVs and inner color.
    /// </summary>
    private void Awake() {
        InnerCube.Initialize();
        SkinMesh.Initialize();
    }

    public int Position {
        set {
            position = value;
            PositionText.text = position.ToString();
            SetColor();
            UpdateWidth();
        }
    }

    public ColorData UserColor {
        set {
            // A null color leaves the background and skin as they were.
            if (value == null) return;
            ColorBG.color = value.Color;
            SetSkinColor(value);
        }
    }

    public string UserName {
        set {
            userName = value;
            UserNameText.text = userName;
        }
    }

    public float Percentage {
        set {
            percentage = value;
            // "F1" rounds to one decimal, so 42.37 shows as "42.4%", with the current culture's
            // decimal separator.
            PercentageText.text = percentage.ToString("F1") + "%";
        }
    }

    public bool IsUser {
        set {
            isUser = value;
            SetColor();
            UpdateWidth();
        }
    }

    /// <summary>
    /// The user's row gets the highlight background with odd-color text. Other rows alternate
    /// backgrounds by rank parity and use highlight-colored text; for example, rank 4 gets the even
    /// color and rank 5 gets the odd color.
    /// </summary>
    void SetColor() {
        if (isUser) {
            LabelBG.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
            PositionText.color = GameManager.Instance.GameValues.ScoreBoardOddColor;
            UserNameText.color = GameManager.Instance.GameValues.ScoreBoardOddColor;
            Ellipsis.color = GameManager.Instance.GameValues.ScoreBoardOddColor;
            PercentageText.color = GameManager.Instance.GameValues.ScoreBoardOddColor;
        } else {
            if (position % 2 == 0) {
                LabelBG.color = GameManager.Instance.GameValues.ScoreBoardEvenColor;
                PositionText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                UserNameText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                Ellipsis.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                PercentageText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
            } else {
                LabelBG.color = GameManager.Instance.GameValues.ScoreBoardOddColor;
                PositionText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                UserNameText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                Ellipsis.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
                PercentageText.color = GameManager.Instance.GameValues.ScoreBoardHighLightColor;
            }
        }
    }

    /// <summary>
    /// Ranks 1 to 3 use widths 0 to 2. Any other rank uses width 3, except the user's row, which
    /// takes index 2; a user at rank 7 gets ScoreBoardWidths[2].
    /// </summary>
    void UpdateWidth() {
        switch (position) {
            case 1:
                Background.sizeDelta = new Vector2(GameManager.Instance.GameValues.ScoreBoardWidths[0], Background.sizeDelta.y);
                break;
            case 2:
                Background.sizeDelta = new Vector2(GameManager.Instance.GameValues.ScoreBoardWidths[1], Background.sizeDelta.y);
                break;
            case 3:
                Background.sizeDelta = new Vector2(GameManager.Instance.GameValues.ScoreBoardWidths[2], Background.sizeDelta.y);
                break;
            default:
                if (isUser)
                    Background.sizeDelta = new Vector2(GameManager.Instance.GameValues.ScoreBoardWidths[2], Background.sizeDelta.y);
                else
                    Background.sizeDelta = new Vector2(GameManager.Instance.GameValues.ScoreBoardWidths[3], Background.sizeDelta.y);
                break;
        }
    }

    void SetSkinColor(ColorData data) {
        // Index picks a cell in a 4×4 UV grid, with column Index % 4 and row Index / 4; Index 6
        // gives column 2, row 1.
        SkinMesh.SetUVs(4, 4, data.Index % 4, Mathf.FloorToInt(data.Index / 4));
        InnerCube.SetColor(data.InnerColor);
        // Starts "Rotate" at normalized time position × 0.05, so rows spin out of phase; rank 3
        // starts 15% into the clip.
        SkinAnimator.Play("Rotate", -1, position * 0.05f);
    }
}
