// Stand-in for the Unity engine: UI Toggle; setting isOn to a new value fires onValueChanged (UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : UIBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
