/*
 * Plays the opponent-matching animation before a PK match. OnEnter starts the side panels and
 * search sounds, shows the player's streak, head and gender, and asks PkRival for a random head
 * and nick, filling the rival slot in the callback. Update then runs four timed stages in order:
 * panel shown, finding, found, lightning, and then a push to the PK scene. Each stage is guarded
 * by its own flag and timer, and when it expires it resets its timer, clears its flag and sets the
 * next one, so only one stage counts at a time. Esc goes back to PK home only before the rival is
 * found, and only once.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PkSearchPanel:BasePanel
    {
        public Transform myPho;
        public Transform rivalPho;
        public Text phoName;
        public DOTweenAnimation panel_left;
        public DOTweenAnimation panel_right;
        public Transform vs_rival_round;
        public DOTweenAnimation vs_rival_no;
        public DOTweenAnimation vs_rival_roundline;
        public Transform text_finding;
        public DOTweenAnimation text_finded;
        public Transform sheet;
        public Transform pho_rival_pho;
        /// <summary>
        /// Filled in Start with every DOTweenAnimation on pho_pnl_trans, and all of them are
        /// restarted when the rival is found.
        /// </summary>
        private DOTweenAnimation[] pho_pnl;
        public Transform pho_pnl_trans;
        public Transform lightTrans;
        public SkeletonGraphic light_spine;
        public DOTweenAnimation V_img;
        public DOTweenAnimation S_img;
        public Transform VLetter;
        public Transform SLetter;

        public Text playerNameTxt;
        public Text rivalNameTxt;
        public Transform playerGender;
        public Transform rivalGender;


        /// <summary>
        /// Set once the rival is found. From then on Esc no longer leaves the screen.
        /// </summary>
        private bool isFinded;

        private float showingPanelUIWaitingTime = 1f;


        private bool isShowingPanelUIWaiting;
        private float showingPanelUIWaitingTimer;

        private float showFindingUIWaitingTime = 1f;

        private bool isShowFindingUIWaiting;
        private float showFindingUIWaitingTimer;

        private float showFindedUIWaitingTime = 2f;

        private bool isShowFindedUIWaiting;
        private float showFindedUIWaitingTimer;

        private float showLightWaitingTime = 3f;

        private bool isShowLightWaiting;
        private float showLightWaitingTimer;

        /// <summary>
        /// Set when Esc is first handled, so PushPkHome is called only once.
        /// </summary>
        private bool isBack;
        protected override void Start()
        {
            base.Start();
            pho_pnl = pho_pnl_trans.GetComponents<DOTweenAnimation>();
            SingletonMono<DataMgr>.Instance.IsPlayOnceFree = true;

        }

        /// <summary>
        /// Takes a Spine track entry and shows the VS letters.
        /// </summary>
        void OnlightComplete(Spine.TrackEntry trackEntry)
        {
            ShowVS();
        }
        private void ShowPanelUI()
        {

            if (null != panel_left)
            {
                panel_left.DORestart();
            }
            if (null != panel_right)
            {
                panel_right.DORestart();
            }
        }

        private void ShowFindingUI()
        {
            sheet.localScale = Vector3.one;
            text_finding.localScale = Vector3.one;
            vs_rival_no.transform.localScale = Vector3.one;
            vs_rival_roundline.transform.localScale = Vector3.one;
            vs_rival_no.DOPlay();
            vs_rival_roundline.DOPlay();

        }

        private void ShowFindedUI()
        {
            // Set before anything else in this method, so Update stops offering Esc from this
            // frame on.
            isFinded = true;
            Debug.Log("发现对手！！！");
            // Stops the looping search sound started in OnEnter before playing the found sounds.
            SingletonMono<SoundMgr>.Instance.StopClip("EffectPkSearching");
            SingletonMono<SoundMgr>.Instance.PlayClip("SoundPkFind");
            SingletonMono<SoundMgr>.Instance.PlayClip("EffectPkFinded");
            vs_rival_round.localScale = Vector3.zero;
            sheet.localScale = Vector3.zero;
            text_finding.localScale = Vector3.zero;
            pho_rival_pho.localScale = Vector3.one;
            for (int i = 0; i < pho_pnl.Length; ++i)
            {
                pho_pnl[i].DORestart();
            }

            text_finded.transform.localScale = Vector3.one;
            text_finded.DOPlayForward();
        }

        private void ShowLight()
        {
            lightTrans.localScale = Vector3.one;
            // Plays the lightning animation once on track 0, without looping.
            light_spine.AnimationState.SetAnimation(0, "shandian", false);
        }

        private void ShowVS()
        {

            VLetter.localScale = Vector3.one;
            SLetter.localScale = Vector3.one;
            V_img.DOPlayForward();
            S_img.DOPlayForward();

        }
        private void StartPKGame()
        {
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PKScene, true);

        }

        /// <summary>
        /// 界面弹出后的界面表现等待
        /// </summary>
        private void ShowingPanelUIWaiting()
        {
            if (isShowingPanelUIWaiting)
            {
                showingPanelUIWaitingTimer += Time.deltaTime;
                if (showingPanelUIWaitingTimer > showingPanelUIWaitingTime)
                {
                    if (SingletonMono<GlobalConfig>.Instance.gameAccessEnum.Equals(GameAccessTypeEnum.DeveloperPk))
                    {
                        // The finding time is re-rolled here, replacing the value set in OnEnter.
                        // The normal range is 3 to 8 seconds, so a whole match-up takes 1 + (3 to
                        // 8) + 2 + 3 = 9 to 14 seconds. DeveloperPk uses 0.5 + (1 to 2) + 1 + 1.5
                        // = 4 to 5 seconds.
                        showFindingUIWaitingTime = UnityEngine.Random.Range(1f, 2);
                    }
                    else
                    {
                        showFindingUIWaitingTime = UnityEngine.Random.Range(3f, 8);
                    }
                    ShowFindingUI();
                    isShowFindingUIWaiting = true;
                    showingPanelUIWaitingTimer = 0f;
                    isShowingPanelUIWaiting = false;
                }
            }
        }

        /// <summary>
        /// ShowFindingUI()执行后的表现等待
        /// </summary>
        private void ShowFindingUIWaiting()
        {

            if (isShowFindingUIWaiting)
            {
                showFindingUIWaitingTimer += Time.deltaTime;
                if (showFindingUIWaitingTimer > showFindingUIWaitingTime)
                {
                    ShowFindedUI();
                    isShowFindedUIWaiting = true;
                    showFindingUIWaitingTimer = 0f;
                    isShowFindingUIWaiting = false;
                }
            }
        }

        /// <summary>
        /// ShowFindedUI()表现等待
        /// </summary>
        private void ShowFindedUIWaiting()
        {
            if (isShowFindedUIWaiting)
            {
                showFindedUIWaitingTimer += Time.deltaTime;
                if (showFindedUIWaitingTimer > showFindedUIWaitingTime)
                {
                    ShowLight();
                    isShowLightWaiting = true;
                    showFindedUIWaitingTimer = 0f;
                    isShowFindedUIWaiting = false;
                }
            }
        }

        /// <summary>
        /// 开灯表现完成后等待
        /// </summary>
        private void ShowLightWaiting()
        {
            if (isShowLightWaiting)
            {
                showLightWaitingTimer += Time.deltaTime;
                if (showLightWaitingTimer > showLightWaitingTime)
                {
                    Debuger.Log("匹配完成。。。");
                    StartPKGame();
                    showLightWaitingTimer = 0f;
                    isShowLightWaiting = false;
                }
            }
        }
        private void Update()
        {
            // While the canvas is not interactable, none of the stage timers advance.
            if (!canvasGroup.interactable)
            {
                return;
            }
            // All four stages are polled every frame, but only the stage whose flag is set adds
            // time.
            ShowingPanelUIWaiting();
            ShowFindingUIWaiting();
            ShowFindedUIWaiting();
            ShowLightWaiting();

            if (!isFinded)
            {
                if (!isBack)
                {
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                    {
                        isBack = true;
                        SingletonMono<UIManager>.Instance.PushPkHome(true);

                    }
                }
            }

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        }

        void HeadImgUpdate(int index)
        {
            string tips = string.Empty;

            // A cache of 0 or more picks the first label and a negative one picks the second. The
            // absolute value is shown, so -3 is displayed as 3 followed by the second label.
            if (Singleton<PkDataMgr>.Instance.GetWinningStreakCache() >= 0)
            {
                tips = "连胜";
            }
            else
            {
                tips = "连败";
            }
            phoName.text = System.Math.Abs(Singleton<PkDataMgr>.Instance.GetWinningStreakCache()) + tips;

            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), InstanceHeadImge, -1, false, null, AssetType.REMOTE));


        }

        void InstanceHeadImge(GameObject obj, string name)
        {
            // Head images are enlarged to 1.3 times on this screen.
            ResourcesMgr.InstantiateInstance(obj.transform, myPho, Vector3.zero, 1.3f * Vector3.one);
        }

        private void RivalHeadImgUpdate()
        {
            rivalNameTxt.text = Singleton<PkRival>.Instance.nick;
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(Singleton<PkRival>.Instance.GetHeadPrefabPath(), InstanceRivalHeadImge, -1, false, null, AssetType.REMOTE));
        }

        private void InstanceRivalHeadImge(GameObject obj, string name)
        {
            ResourcesMgr.InstantiateInstance(obj.transform, rivalPho, Vector3.zero, 1.3f * Vector3.one);
        }

        private void SetGender(Transform genderTrans, int sex)
        {
            // Children missing from genderTrans are skipped.
            Transform boyTrans = genderTrans.Find("boy");
            Transform girlTrans = genderTrans.Find("girl");
            // A sex of 0 shows the girl icon, and any other value shows the boy icon. The player's
            // own value comes from IsBoy, as 1 or 0.
            if (sex == 0)
            {
                if (null != boyTrans)
                {
                    boyTrans.localScale = Vector3.zero;
                }
                if (null != girlTrans)
                {
                    girlTrans.localScale = Vector3.one;
                }
            }
            else
            {
                if (null != boyTrans)
                {
                    boyTrans.localScale = Vector3.one;
                }
                if (null != girlTrans)
                {
                    girlTrans.localScale = Vector3.zero;
                }
            }
        }


        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            // Stops earlier sounds so the search sounds do not overlap them.
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            ShowPanelUI();
            // Starts the stage chain that Update drives.
            isShowingPanelUIWaiting = true;
            SingletonMono<SoundMgr>.Instance.PlayClip("SoundPkSearch");
            SingletonMono<SoundMgr>.Instance.PlayClip("EffectPkSearching", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("EffectPkSearchIn");
            // DeveloperPk gets shorter waits. The finding wait set here is replaced by a random
            // value when the first stage ends.
            if (SingletonMono<GlobalConfig>.Instance.gameAccessEnum.Equals(GameAccessTypeEnum.DeveloperPk))
            {
                showingPanelUIWaitingTime = 0.5f;
                showFindingUIWaitingTime = 0.5f;
                showFindedUIWaitingTime = 1f;
                showLightWaitingTime = 1.5f;
            }
            else
            {
                showingPanelUIWaitingTime = 1f;
                showFindingUIWaitingTime = 1f;
                showFindedUIWaitingTime = 2f;
                showLightWaitingTime = 3f;
            }


            HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());
            playerNameTxt.text = SingletonMono<DataMgr>.Instance.GetNickName();
            SetGender(playerGender, SingletonMono<DataMgr>.Instance.IsBoy() ? 1 : 0);

            Singleton<PkRival>.Instance.RandomHead();
            // The rival's head and gender are filled in only inside the callback, once RandomNick
            // has a nick ready.
            Singleton<PkRival>.Instance.RandomNick(() =>
            {
                RivalHeadImgUpdate();
                SetGender(rivalGender, Singleton<PkRival>.Instance.sex);
            });


        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }


        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        private void OnDestroy()
        {
            light_spine = null;
            StopAllCoroutines();
        }

    }
}
