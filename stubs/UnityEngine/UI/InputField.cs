// Stand-in for the Unity engine: UI InputField; a new text fires onValueChanged (UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : UIBehaviour
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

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
                // No content validation, character limit or single-line stripping is applied
                // before storing, unlike Unity's setter.
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
