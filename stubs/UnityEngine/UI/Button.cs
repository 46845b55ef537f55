// Stand-in for the Unity engine: UI Button; the player presses it with onClick.Invoke() (UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : UIBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
