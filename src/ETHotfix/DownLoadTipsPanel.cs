/*
 * Asks the player to confirm before a download that uses mobile data. OnEnter may store a
 * callback; "yes" records the choice in DataMgr, closes the panel and then runs that callback,
 * while "no" only closes the panel.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 流量消费提示面板
    /// </summary>
    public class DownloadTipsPanel : BasePanel
    {

        public Button no_btn;
        public Button yes_btn;
		
        // 权限授权回调
        private Action download_permission_action;

        protected override void Start()
        {
            base.Start();
            no_btn.onClick.AddListener(() => 
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            yes_btn.onClick.AddListener(() => 
            {
                // The state is recorded and the panel popped before the callback runs, so the
                // callback's work happens after this panel has left the stack.
                SingletonMono<DataMgr>.Instance.SetDownLoadState();
                SingletonMono<UIManager>.Instance.PopPanel();
                download_permission_action?.Invoke();
            });
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            // With no parameter, any callback stored by an earlier entry is kept and will run on
            // the next "yes".
            if (prams != null && prams.Length > 0) {
                download_permission_action = (Action)prams[0];
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
