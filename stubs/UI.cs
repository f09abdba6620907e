// Stand-in for the Unity engine: UnityEngine.UI (graphics, text, buttons, sliders, input fields) as readable state the host drives.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        string content = "";
        public string text { get => content; set => content = value ?? ""; }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f)
        };
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Host: a tap lands only on an interactable, enabled button whose object is active.
        public bool Tap()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            // As the event system does: a handler's exception is logged, the game goes on.
            try { onClick.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        float current;

        // Like Unity: clamped to [minValue, maxValue]; listeners hear only real changes.
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        string content = "";
        public string text { get => content; set => content = value ?? ""; }
    }

    // Lays its active children out in a row, spacing apart, each frame (as the layout system would).
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        internal override void EngineUpdate()
        {
            int i = 0;
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.localPosition = new Vector3(spacing * i++, 0f, 0f);
        }
    }
}
