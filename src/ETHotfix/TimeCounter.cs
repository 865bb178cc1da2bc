/*
 * Shows the milliseconds elapsed since Start on screen. It also records the elapsed time once at
 * the first login panel call and once at the first login call.
 */
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix {
    public class TimeCounter :SingletonMono<TimeCounter>
    {
        System.Diagnostics.Stopwatch sw;
        public Text timeTxt;
        public Text loginPnlTimeTxt;
        public Text loginTimeTxt;
        public Text timeInfoTxt;

        bool isLoginPnl = false;
        bool isLogin = false;

        /// <summary>
        /// The stopwatch is created here, so the Set methods need Start to have run before they are
        /// called.
        /// </summary>
        void Start()
        {
            sw = new System.Diagnostics.Stopwatch();
            sw.Start();
        }

        // Update is called once per frame
        void Update()
        {
            timeTxt.text = sw.ElapsedMilliseconds.ToString();
        }

        public void SetPnlTime(string info)
        {
            timeInfoTxt.text = info;
        }

        public void SetLoginPnlTime()
        {
            // The flag lets only the first call write the time; later calls leave the first value
            // on screen.
            if (isLoginPnl) {
                return;
            }

            loginPnlTimeTxt.text = "loginPnlTime:" + sw.ElapsedMilliseconds.ToString();
            isLoginPnl = true;
        }

        public void SetLoginTime()
        {
            if (isLogin) {
                return;
            }

            loginTimeTxt.text = "loginTime:" + sw.ElapsedMilliseconds.ToString();
            isLogin = true;
        }
    }
}
