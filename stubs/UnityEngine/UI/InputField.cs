// Stands in for UnityEngine.UI.InputField: holds the typed text; onValueChanged on change, onEndEdit when typing ends.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = value; }
        }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; }
        }

        public bool isFocused { get; private set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                {
                    v = v.Substring(0, m_CharacterLimit);
                }
                if (m_Text == v)
                {
                    return;
                }
                // Unlike Unity, the placeholder is never shown or hidden as the text becomes empty
                // or not empty.
                m_Text = v;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = v;
                }
                m_OnValueChanged.Invoke(v);
            }
        }

        // What typing does: the text is set, then editing ends.
        public void Type(string typed)
        {
            text = typed;
            m_OnEndEdit.Invoke(m_Text);
        }

        public void ActivateInputField()
        {
            // Unity focuses the field only on its next update, but here isFocused becomes true at
            // once.
            isFocused = true;
        }

        public void DeactivateInputField()
        {
            isFocused = false;
        }
    }
}
