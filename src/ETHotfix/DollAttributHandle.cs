/*
 * Lets a button copy its child text when the level raises a "BodyNum" event, and, from the first
 * touch onward, clear the level's mobile-device flag when clicked. It subscribes in Start and
 * unsubscribes in OnDestroy, so the shared manager and its level reference must already be set
 * when Start runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ETHotfix
{
    public class DollAttributHandle : MonoBehaviour
    {
        //身体数值
        public string bodyNum;

        //按钮实例
        UnityEngine.UI.Button firmButton;

        //按钮注册一次
        bool buttonIsRigetst = false;

        void Start()
        {
            //投掷事件产生时的事件订阅
            DataManagerT21L1.instance.gamePrimaryT21L1.InfoEvent += EventAction;

            firmButton = this.GetComponent<Button>();
        }

        void Update()
        {
            // The flag stops the listener from being added again on later touches; without it,
            // every touched frame would stack another click handler.
            if (!Input.touchCount.Equals(0) && buttonIsRigetst == false)
            {
                //按钮只按下一次就出去计算
                buttonIsRigetst = true;
                Debug.Log("1111");

                firmButton.onClick.AddListener(ButtonDownActionHandle);
            }
        }

        public void ButtonDownActionHandle()
        {
            Debug.Log("点击按钮被按下！！！！");
            DataManagerT21L1.instance.gamePrimaryT21L1.isMobilePhoneDevice = false;
        }

        public void EventAction(string _info)
        {
            string[] temp = _info.Split('#');

            switch (temp[0])
            {
                case "BodyNum":
                    bodyNum = this.GetComponentInChildren<Text>().text;
                    break;
            }
        }

        void OnDestroy()
        {
            if (null != DataManagerT21L1.instance)
            {
                DataManagerT21L1.instance.gamePrimaryT21L1.InfoEvent -= EventAction;
            }
        }
    }
}
