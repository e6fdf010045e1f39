// Stand-in for Unity UI (UnityEngine.UI, CanvasGroup in UnityEngine): graphics keep their values; selectables check interactability.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        Material m_Material;
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
        public virtual Material material
        {
            // Unity returns the shared default UI material when none is set and leaves the field
            // empty; this stub creates and stores a new material for each graphic.
            get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;

        // Own flag, enabled and active, and no CanvasGroup on this object or a parent turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            // Unity stops this walk at a group with ignoreParentGroups set; this CanvasGroup has
            // no such flag, so every ancestor counts.
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onValueChange { get => onValueChanged; set => onValueChanged = value; }

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (value == m_Text) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : Behaviour { }

    public static class LayoutUtility
    {
        // Width of the Text on that object with its font at its size; without a font 0.6 of the size per character.
        public static float GetPreferredWidth(RectTransform rect)
        {
            Text t = rect.GetComponent<Text>();
            if (t == null) return 0;
            if (t.font == null) return t.text.Length * t.fontSize * 0.6f;
            float w = 0;
            foreach (char c in t.text)
                w += t.font.GetCharacterInfo(c, out CharacterInfo info, t.fontSize) ? info.advance : t.fontSize * 0.6f;
            return w;
        }
    }
}
