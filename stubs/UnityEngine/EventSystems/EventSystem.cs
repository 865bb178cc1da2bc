// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system and the
// selected object; changing the selection sends OnDeselect / OnSelect to the handlers on the old
// and new objects. Nothing is read from a real pointer. Unity is not available here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();
        static EventSystem s_Current;

        [SerializeField]
        GameObject m_FirstSelected;
        [SerializeField]
        bool m_sendNavigationEvents = true;
        [SerializeField]
        int m_DragThreshold = 10;

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        BaseEventData m_DummyData;
        BaseInputModule m_CurrentInputModule;

        protected EventSystem()
        {
        }

        // 场景里没有 EventSystem 时（这里没有场景），第一次用到时创建一个，和 Unity 场景中默认的那个一样
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = null;
                    for (int i = m_EventSystems.Count - 1; i >= 0; i--)
                    {
                        if (m_EventSystems[i] == null) m_EventSystems.RemoveAt(i);
                    }
                    if (m_EventSystems.Count > 0)
                    {
                        s_Current = m_EventSystems[0];
                    }
                    else
                    {
                        // Unity's current getter returns null when no event system exists and does
                        // not create one.
                        GameObject go = new GameObject("EventSystem", false);
                        s_Current = go.AddComponent<EventSystem>();
                        go.AddComponent<StandaloneInputModule>();
                    }
                }
                return s_Current;
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
                s_Current = value;
            }
        }

        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        public BaseInputModule currentInputModule
        {
            get
            {
                if (m_CurrentInputModule == null) m_CurrentInputModule = GetComponent<BaseInputModule>();
                return m_CurrentInputModule;
            }
        }

        public GameObject firstSelectedGameObject
        {
            get { return m_FirstSelected; }
            set { m_FirstSelected = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        [System.Obsolete("lastSelectedGameObject is no longer supported")]
        public GameObject lastSelectedGameObject
        {
            get { return null; }
        }

        public bool isFocused
        {
            // isFocused is fixed at true, while Unity tracks whether the application has focus.
            get { return true; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        BaseEventData baseEventDataCache
        {
            get
            {
                if (m_DummyData == null) m_DummyData = new BaseEventData(this);
                return m_DummyData;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, baseEventDataCache);
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }

            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected)
                {
                    return;
                }

                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            BaseInputModule module = currentInputModule;
            return module != null && module.IsPointerOverGameObject(pointerId);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // The results list is only emptied, so no hit is ever reported. Unity's RaycastAll
            // asks every active raycaster and sorts what they return.
            raycastResults.Clear();
        }

        public void UpdateModules()
        {
            m_CurrentInputModule = GetComponent<BaseInputModule>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!m_EventSystems.Contains(this)) m_EventSystems.Add(this);
            if (s_Current == null) s_Current = this;
        }

        protected override void OnDisable()
        {
            if (m_CurrentSelected != null && s_Current == this)
            {
                // Unity 关掉 EventSystem 时会把选中对象取消
                GameObject old = m_CurrentSelected;
                m_CurrentSelected = null;
                ExecuteEvents.Execute(old, baseEventDataCache, ExecuteEvents.deselectHandler);
            }
            m_EventSystems.Remove(this);
            if (s_Current == this) s_Current = m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
        }

        public override string ToString()
        {
            return "<b>Selected:</b>" + currentSelectedGameObject;
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected BaseInputModule()
        {
        }

        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }

        public virtual bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        public virtual bool ShouldActivateModule()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        public virtual void ActivateModule()
        {
        }

        public virtual void DeactivateModule()
        {
        }

        public virtual void UpdateModule()
        {
        }

        public virtual bool IsModuleSupported()
        {
            return true;
        }

        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;
        public const int kFakeTouchesId = -4;
    }

    // 不读真实输入：选中对象的移动与点击由游戏代码（遥控器按键处理）自己完成
    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;
        public bool forceModuleActive { get; set; }

        /// <summary>
        /// Process is empty, so this module never sends pointer or navigation events.
        /// IsPointerOverGameObject keeps the base answer of false, while Unity's pointer modules
        /// check the object under the given pointer.
        /// </summary>
        public override void Process()
        {
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority
        {
            get { return int.MinValue; }
        }

        public virtual int renderOrderPriority
        {
            get { return int.MinValue; }
        }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
