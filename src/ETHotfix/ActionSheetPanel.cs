/*
 * A panel that closes itself by popping the top panel from UIManager when its close button is
 * clicked. It also has a helper that gives the number of days in a month.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ETHotfix
{
    public class ActionSheetPanel : BasePanel
    {
        Toggle currentTgl;
        public Button closeBtn;

        int[] monthDay = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };



        /// <summary>
        /// Returns -1 for a month outside 1 to 12. Otherwise it reads the table, but February gives
        /// 29 in a leap year: (2, 2008) gives 29, while (2) with the default year 2007 gives 28.
        /// </summary>
        int GetMonthDay(int month, int year = 2007)
        {
            if (month < 1 || month > 12) return -1;   //月份不合法  
            return month == 2 && DateTime.IsLeapYear(year) ? 29 : monthDay[month - 1];
        }

        protected override void Start()
        {
            base.Start();
            closeBtn.onClick.AddListener(OnCloseClick);
        }

        void OnCloseClick()
        {
            UIManager.Instance.PopPanel(true);
        }
    }
}
