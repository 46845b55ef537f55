// Stand-in for the Unity engine: UI InputField; a new text fires onValueChanged and shows in textComponent (UnityEngine.UI).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private Text m_TextComponent;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
