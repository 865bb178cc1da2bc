/*
 * Shows a seven-day sign-in track and grants the reward for the current day. OnEnter reads
 * DataMgr.SignDays and reveals the days already passed. A click plays that day's animation,
 * records the sign-in through DataMgr.SignDate, refreshes the user's learnDay from the server and,
 * 1.2 seconds later, pushes the Award panel. When a panel pushed over this one closes, OnResume
 * pops this panel after 0.1 seconds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class SignPanel : BasePanel
    {
        public Transform finger;

        public Animator[] getAnimtors;

        public Transform[] masks;

        public Button getBtn;
        
        public Transform[] sign_particles;
        
        /// <summary>
        /// Zero-based day being claimed: 0 is the first day and 6 the seventh.
        /// </summary>
        private int signDays;

        /// <summary>
        /// Set before the server calls so further clicks are ignored. OnEnter does not reset it.
        /// </summary>
        private bool isGet;

        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            getBtn.onClick.AddListener(OnSignBtnClick);
        }

        private void OnSignBtnClick()
        {
            if(isGet)
            {
                return;
            }

            // Only days 0 to 6 have a reward, so any other value makes the click do nothing.
            if(signDays < 0 || signDays >= 7)
            {
                return;
            }

            for (int i = 0; i < sign_particles.Length; i++)
            {
                sign_particles[i].gameObject.SetActive(false);
            }
            getAnimtors[signDays].gameObject.SetActive(true);
            getAnimtors[signDays].SetBool("isPlay", true);


            string awardType = "coin";
            int operation = 0;
            string txt = string.Empty;
            // Reward table: coins of 100, 150, 200, 250 and 300 on days 0, 1, 2, 4 and 5, one
            // protect on day 3 and one tips on day 6. txt is the label passed to the Award panel.
            switch(signDays)
            {
                case 0:
                    awardType = "coin";
                    operation = 100;
                    txt = "+" + 100;
                    break;
                case 1:
                    awardType = "coin";
                    operation = 150;
                    txt = "+" + 150;
                    break;
                case 2:
                    awardType = "coin";
                    operation = 200;
                    txt = "+" + 200;
                    break;
                case 3:
                    awardType = "protect";
                    operation = 1;
                    txt = "+" + 1;
                    break;
                case 4:
                    awardType = "coin";
                    operation = 250;
                    txt = "+" + 250;
                    break;
                case 5:
                    awardType = "coin";
                    operation = 300;
                    txt = "+" + 300;
                    break;
                case 6:
                    awardType = "tips";
                    operation = 1;
                    txt = "+" + 1;
                    break;
                default:
                    break;
            }
            isGet = true;
            DataMgr.Instance.SignDate(()=>{
                WebMgr.UsrInfoGet(new InfoGetRequest { userid = ID.usrId }, (InfoGetResponse response) => {
                    // The Award panel only appears when the info request returns code 0. This
                    // panel then stops taking input and hides the finger.
                    if (response.code == 0)
                    {
                        DataMgr.Instance.Player.learnDay = response.learnDay;
                        StartCoroutine(AwardPanel(awardType,operation,txt));
                        // 防止奖励界面弹出时为交互，妨碍提示弹出。
                        canvasGroup.interactable = false;
                        finger.localScale = Vector3.zero;
                    }
                });
                
            });
        }

        private IEnumerator AwardPanel(string awardType, int operation, string txt){
            yield return new WaitForSeconds(1.2f);
            UIManager.Instance.PushPanel(UIPanelType.Award, false, awardType, operation, txt);
        }

        /// <summary>
        /// Example with day 3: the particle marks slot 3, masks 0 to 3 are hidden, and animators 0
        /// to 2 play as claimed days. Out-of-range days become 0. Day 7 shows no particle but plays
        /// all seven claimed animations.
        /// </summary>
        private void ShowLoginDaysUI(int day = 0)
        {
            if(day < 0 || day > 7)
            {
                day = 0;
            }

            if(day != 7)
            {
                sign_particles[day].gameObject.SetActive(true);
            }

            for (int i = 0; i < day + 1; i++)
            {
                if(i < masks.Length)
                {
                    masks[i].gameObject.SetActive(false);
                }

                if(i - 1 >= 0)
                {
                    getAnimtors[i - 1].gameObject.SetActive(true);
                    getAnimtors[i - 1].SetBool("isPlay", true);
                }
            }
        }

        #region 生命周期
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            canvasGroup.alpha = 1f;

            finger.localScale = Vector3.one;

            getBtn.Select();

            signDays = DataMgr.Instance.SignDays;

            ShowLoginDaysUI(signDays);
        }

        public override void OnPause()
        {
            base.OnPause();

            finger.localScale = Vector3.zero;
        }

        public override void OnResume()
        {
            base.OnResume();

            finger.localScale = Vector3.one;
            StartCoroutine(PopPnl());
        }
        
        /// <summary>
        /// Pops this panel a tenth of a second after it resumes.
        /// </summary>
        IEnumerator PopPnl()
        {
            yield return new WaitForSeconds(0.1f);

            UIManager.Instance.PopPanel(true);
        }

        public override void OnExit()
        {
            base.OnExit();

            this.canvasGroup.alpha = 0f;
        }

        private void Update()
        {
            if(!canvasGroup.interactable)
            {
                return;
            }

            UITool.Instance.PointerFinger(finger);
            
            SoundMgr.Instance.PlayKeySoundUpdate();

            InputMgr.Instance.KeyCodeEnterClick();
        }
        #endregion
    }
}
