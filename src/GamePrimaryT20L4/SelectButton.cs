/*
 * An answer button holding the diamond shown on it. Clicking hands that diamond to
 * GamePrimaryT20L4.OnClick, and selecting the button moves the shared finger onto it while the
 * Button is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace GamePrimaryT20L4
{ 
    public class SelectButton : MonoBehaviour,ISelectHandler
    {
        [System.NonSerialized] public Button button;
        ValvaTo.Finger pointer;
        Animator animator;
        public Diamond currentDiamond;
        void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClidk);
        }

        void Start()
        {
            // Read in Start rather than Awake, so that GamePrimaryT20L4.Awake, which sets
            // Instance, has already run for objects loaded together.
            pointer = GamePrimaryT20L4.Instance.finger;
        }

        void Update()
        {
        }

        void OnClidk()
        {
            GamePrimaryT20L4.Instance.OnClick(currentDiamond);
        }

        public void OnSelect(BaseEventData eventData)
        {//当前选中对象
            if (button.enabled)
            {
                pointer.transform.SetParent(transform);
                pointer.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L4GuagBiao");
            }
        }

        public void Select()
        {
            if (button.enabled)
            {
                // The finger is placed here directly because selecting an object that is already
                // selected raises no OnSelect event.
                pointer.transform.SetParent(transform);
                pointer.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                button.Select();
            }
        }
    }
}
