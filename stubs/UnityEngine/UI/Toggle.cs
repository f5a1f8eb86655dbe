// Stand-in for Unity's UnityEngine.UI.Toggle: a click flips isOn; a group keeps one toggle on.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // Refusing to switch off the group's only on toggle returns without raising
                // onValueChanged. Unity's Toggle instead keeps isOn true and still raises
                // onValueChanged with true.
                if (m_IsOn == value || (!value && InGroup() && !m_Group.allowSwitchOff && !OtherOn()))
                {
                    return;
                }
                m_IsOn = value;
                if (m_IsOn && InGroup())
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (InGroup())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        private bool InGroup()
        {
            return m_Group != null && IsActive();
        }

        private bool OtherOn()
        {
            foreach (Toggle toggle in m_Group.ActiveToggles())
            {
                if (toggle != this)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }
    }
}
