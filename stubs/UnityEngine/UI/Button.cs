// Stands in for UnityEngine.UI.Button: onClick really calls its listeners; Press is what a touch does.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // A touch: invokes onClick when the button is active and interactable, like Unity's pointer click.
        public void Press()
        {
            if (IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }
}
