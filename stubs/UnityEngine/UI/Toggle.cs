// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup: isOn fires onValueChanged, a
// click flips it, and a group keeps at most one toggle on. The graphic is shown or hidden by
// its CanvasRenderer alpha. Unity is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition
        {
            None = 0,
            Fade = 1
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        ToggleGroup m_Group;
        [SerializeField]
        bool m_IsOn;

        protected Toggle()
        {
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                JoinGroup();
                PlayEffect(true);
            }
        }

        void JoinGroup()
        {
            if (m_Group == null || !IsActive()) return;
            m_Group.RegisterToggle(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            JoinGroup();
            PlayEffect(true);
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            base.OnDisable();
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            bool inGroup = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
            // 组里不许全关时，最后一个开着的不能被关掉
            if (!value && inGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
            {
                // Refused silently with no callback; Unity instead keeps the toggle on, calls
                // NotifyToggleOn and still raises onValueChanged with true.
                return;
            }
            m_IsOn = value;
            if (value && inGroup) m_Group.NotifyToggleOn(this, notify);
            PlayEffect(toggleTransition == ToggleTransition.None);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        void PlayEffect(bool instant)
        {
            if (graphic == null) return;
            graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);
        }

        protected override void Start()
        {
            PlayEffect(true);
        }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        bool m_AllowSwitchOff;

        protected List<Toggle> m_Toggles = new List<Toggle>();

        protected ToggleGroup()
        {
        }

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
            base.OnEnable();
        }

        // 一个开了，其余全关
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
            {
                throw new ArgumentException("Toggle " + toggle + " is not part of ToggleGroup " + this);
            }
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other == toggle || !other.isOn) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles)
            {
                if (t != toggle && t.isOn) return true;
            }
            return false;
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (toggle != null && !m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        // 不许全关时保证有一个开着；多个开着时只留第一个
        public void EnsureValidState()
        {
            if (m_Toggles.Count == 0) return;
            Toggle first = GetFirstActiveToggle();
            if (first == null)
            {
                if (!m_AllowSwitchOff) m_Toggles[0].isOn = true;
                return;
            }
            NotifyToggleOn(first);
        }

        public bool AnyTogglesOn()
        {
            return GetFirstActiveToggle() != null;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.Where(t => t.isOn).ToList();
        }

        public Toggle GetFirstActiveToggle()
        {
            foreach (Toggle t in m_Toggles)
            {
                if (t.isOn) return t;
            }
            return null;
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool keep = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = keep;
        }
    }
}
