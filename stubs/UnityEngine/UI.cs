// Stand-in for the Unity engine: UI components as data (canvas, graphics, buttons, toggles, sliders, dropdowns, input fields).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public string text = "";
    }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class Selectable : UIBehaviour
    {
        public bool interactable = true;
        protected bool Usable { get { return isActiveAndEnabled && interactable; } }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && Usable) onClick.Invoke();
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && Usable) isOn = !isOn;
        }
    }

    public partial class Slider : Selectable
    {
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public partial class Dropdown : Selectable
    {
        [Serializable]
        public partial class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public partial class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        [SerializeField] int m_Value;

        // With options, a new value is clamped to them, shown in the caption, then reported.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (options.Count == 0) return;
                value = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value) return;
                m_Value = value;
                if (captionText != null) captionText.text = options[value].text;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class InputField : Selectable
    {
        /// <summary>
        /// In this stub, text is a plain field, so setting it raises no onValueChanged or other
        /// event. In Unity's InputField, the text setter reports the change to its listeners.
        /// </summary>
        public string text = "";
    }
}
