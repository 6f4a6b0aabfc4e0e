// Stand-in for Unity's UI package (UnityEngine.UI): Graphic, Image, Text, InputField.
// Leaves out: drawing, fonts and layout, masking, raycast targets, image types, rich text, and
// typing into an InputField (the host sets InputField.text, which fires onValueChanged).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Clamped to 0..1 like Unity.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }
    }

    public class InputField : UIBehaviour
    {
        // Host-facing: stands in for UnityEvent<string>; listeners are not cloned by Instantiate.
        public class OnChangeEvent
        {
            private readonly List<Action<string>> mListeners = new List<Action<string>>();

            public void AddListener(Action<string> call)
            {
                mListeners.Add(call);
            }

            public void Invoke(string value)
            {
                foreach (Action<string> call in mListeners.ToArray()) call(value);
            }
        }

        [SerializeField] private string m_Text = "";
        private readonly OnChangeEvent mOnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return mOnValueChanged; }
        }

        // Setting a different text fires onValueChanged, as in Unity.
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                mOnValueChanged.Invoke(v);
            }
        }
    }
}
