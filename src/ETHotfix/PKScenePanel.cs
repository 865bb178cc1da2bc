/*
 * Runs the PK match screen. OnEnter resets the match flags. If the player holds at least one tips
 * prop, it pushes the prop-tips panel first; the game then starts when OnResume later sees
 * isNeedToUseProp set. Otherwise the game starts one frame later. Start hands PkQuestionMgr this
 * panel, the game view and two callbacks: RestartGame re-runs OnEnter, and PlayerClimb moves the
 * user avatar. After a one-second delay both avatars are placed on ladder rungs and the questions
 * and rival begin. Each frame Update advances the simulated rival, watches the loading timer, and
 * on Esc opens the quit panel. Match state is shared through PkQuestionMgr flags and PkRival
 * fields.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PKScenePanel : BasePanel
    {
        public Transform myPho;
        public Transform rivalPho;
        public Text myPhoName;
        public Text rivalPhoName;
        public Text proTipsNumTxt;


        /// <summary>
        /// Control that was focused when Esc opened the quit panel. OnResume selects it again if
        /// the match is running.
        /// </summary>
        private Selectable currentSelectable;
        public Transform gameView;
        /// <summary>
        /// Ladder rungs: level n uses locations[n - 1], so levels 1 to 6 need six entries.
        /// </summary>
        public Transform[] locations;
        public Transform user_pho;
        public Transform rival_pho;
        enum PkPlayerType
        {
            User, Rival
        }

        /// <summary>
        /// Set by CheckPropTips when the prop panel is offered. It tells OnResume to start the game
        /// once that panel is gone, and StartGameCrt clears it.
        /// </summary>
        private bool isNeedToUseProp;

        public Transform loadingSpine;
        private bool isRestart;
        public Text debugTxt;
        public Transform loadingTrans;
        /// <summary>
        /// Blocks Esc while the quit panel is being opened and for 0.3 seconds after resuming.
        /// </summary>
        private bool isPopQuit; //处理ESC连续响应


        protected override void Start()
        {
            base.Start();
            Debuger.Log("PK Scene OnEnter:start");
            SingletonMono<PkQuestionMgr>.Instance.SetScenePnl(this);
            // These callbacks let PkQuestionMgr restart the round and move the user avatar without
            // a direct reference to this panel's private methods.
            SingletonMono<PkQuestionMgr>.Instance.Register(RestartGame, PlayerClimb);
            SingletonMono<PkQuestionMgr>.Instance.SetGameView(gameView);
        }

        public void ShowLoding(bool isShow)
        {


            // Scaling to zero hides the loading view without deactivating it.
            loadingTrans.localScale = isShow ? Vector3.one : Vector3.zero; ;
        }

        public void DebugTxt(string str)
        {
            if (null != debugTxt)
            {
                debugTxt.text = str;
            }
        }

        private void MoveLevel(PkPlayerType userType, int level)
        {

            // Out-of-range levels fall back to the bottom rung: for example, 0 or 7 both become 1
            // and use locations[0].
            if (level < 1 || level > 6)
            {
                level = 1;
            }
            // Defaults to the user avatar if the type matches neither case.
            Transform trans = user_pho;
            switch (userType)
            {
                case PkPlayerType.User:
                    trans = user_pho;
                    break;
                case PkPlayerType.Rival:
                    trans = rival_pho;
                    break;
                default:
                    break;
            }
            Debuger.Log("trans.DOLocalMoveY:" + locations[level - 1]);
            Debuger.Log("trans:" + trans);
            // Only Y is taken from the rung, so the avatar keeps its own column (x) and depth (z).
            trans.localPosition = new Vector3(trans.localPosition.x, locations[level - 1].localPosition.y, trans.localPosition.z);
        }

        private void PlayerClimb(int lv)
        {
            Debuger.Log("正在爬升到" + lv + "级");
            MoveLevel(PkPlayerType.User, lv);
        }

        /// <summary>
        /// Resets the question manager and rival before the head images are loaded, so the rival
        /// name and head path are read after PkRival.Init.
        /// </summary>
        private void Init()
        {
            SingletonMono<PkQuestionMgr>.Instance.Init();
            Singleton<PkRival>.Instance.Init();
            HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());
            RivalHeadImgUpdate();

            ProInit();
        }

        private void StartGame()
        {

            SingletonMono<SoundMgr>.Instance.PlayClip("SoundPkStart");
            StartCoroutine(StartGamePanel());
        }

        IEnumerator StartGamePanel()
        {
            // The one-second wait leaves time for the start sound before anything moves.
            yield return new WaitForSeconds(1f);
            MoveLevel(PkPlayerType.Rival, Singleton<PkRival>.Instance.count);
            PlayerClimb(SingletonMono<PkQuestionMgr>.Instance.CurrectCount);
            SingletonMono<PkQuestionMgr>.Instance.PlayNextPKGame();
            Singleton<PkRival>.Instance.Play();
            // Set last, so Update and PkRivalUpdate stay idle until both avatars are placed and
            // play has begun.
            SingletonMono<PkQuestionMgr>.Instance.isStartPk = true;
        }

        private void RestartGame()
        {
            OnEnter();
        }

        /// <summary>
        /// 每局开始都会响应Update
        /// </summary>
        public void PkRivalUpdate()
        {
            if (SingletonMono<PkQuestionMgr>.Instance.IsPkOver)
            {
                return;
            }

            if (!SingletonMono<PkQuestionMgr>.Instance.isStartPk)
            {
                return;
            }

            // Simulated rival: time builds up in answerTimer until it passes answerTime, and then
            // the rival's answer is applied.
            Singleton<PkRival>.Instance.answerTimer += Time.deltaTime;
            if (Singleton<PkRival>.Instance.answerTimer > Singleton<PkRival>.Instance.answerTime)
            {
                if (Singleton<PkRival>.Instance.isCurrect)
                {
                    ++Singleton<PkRival>.Instance.count;
                    // Climbing past the top rung means the rival has won. For example, a correct
                    // answer at count 6 makes 7, the current game is unloaded and the result is
                    // set to Lose.
                    if (Singleton<PkRival>.Instance.count > 6)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.UnloadGame(SingletonMono<PkQuestionMgr>.Instance.CurrentIndex);
                        SingletonMono<PkQuestionMgr>.Instance.PkResult = PkResultTypeEnum.Lose;
                        SingletonMono<PkQuestionMgr>.Instance.ShowPKResultUI();
                    }
                    else
                    {
                        MoveLevel(PkPlayerType.Rival, Singleton<PkRival>.Instance.count);
                        Singleton<PkRival>.Instance.Play();
                    }

                }
                else
                {
                    // A wrong answer starts the rival on the next question without climbing.
                    Singleton<PkRival>.Instance.Play();
                }
            }
        }
        #region 头像流程

        private void HeadImgUpdate(int index)
        {
            myPhoName.text = "我是" + SingletonMono<DataMgr>.Instance.GetNickName();
            // Loads the head prefab from a remote asset bundle in a coroutine, and
            // InstanceHeadImge places it under myPho.
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), InstanceHeadImge, -1, false, null, AssetType.REMOTE));
        }

        private void InstanceHeadImge(GameObject obj, string name)
        {
            ResourcesMgr.InstantiateInstance(obj.transform, myPho, Vector3.zero, Vector3.one);
        }


        private void RivalHeadImgUpdate()
        {
            rivalPhoName.text = Singleton<PkRival>.Instance.GetRivalName();
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(Singleton<PkRival>.Instance.GetHeadPrefabPath(), InstanceRivalHeadImge, -1, false, null, AssetType.REMOTE));
        }

        private void InstanceRivalHeadImge(GameObject obj, string name)
        {
            ResourcesMgr.InstantiateInstance(obj.transform, rivalPho, Vector3.zero, Vector3.one);
        }
        #endregion

        /// <summary>
        /// 道具初始化
        /// </summary>
        private void ProInit()
        {
            proTipsNumTxt.text = SingletonMono<PropDataMgr>.Instance.ToolTips.ToString();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // Alpha is restored here because OnExit sets it to 0.
            canvasGroup.alpha = 1;
            loadingSpine.localScale = Vector3.one;

            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Pk;

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMPKScene", false, 0.48f);
            // Cleared first, so Update ignores input and the rival until StartGamePanel sets it
            // again.
            SingletonMono<PkQuestionMgr>.Instance.isStartPk = false;

            // Reset every round. The prop-tips panel sets it to true only if the player confirms
            // using a prop.
            SingletonMono<PkQuestionMgr>.Instance.isNeedTips = false;
            if (CheckPropTips())
            {
                //道具:提示
                Debuger.Log("PK Scene OnEnter:CheckPropTips()");
                StartCoroutine(PushPropTipsPnl());
                // Returns without starting. The game starts from OnResume once the prop panel is
                // closed.
                return;
            }
            Debuger.Log("PK Scene OnEnter:Init()");
            StartCoroutine(StartGameCrt());
        }

        IEnumerator PushPropTipsPnl()
        {
            // Waits one frame so the push happens after OnEnter has returned.
            yield return null;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PropTips, false);
        }

        private bool CheckPropTips()
        {
            bool val = false;
            // This is a Unity null check on the singleton. Without the manager, no prop is
            // offered.
            if (null == SingletonMono<PropDataMgr>.Instance)
            {
                return false;
            }
            // For example, ToolTips 0 means no panel is shown and the game starts right away,
            // while 2 means the panel is offered first.
            if (SingletonMono<PropDataMgr>.Instance.ToolTips >= 1)
            {
                val = true;
            }
            else
            {
                val = false;
            }
            isNeedToUseProp = val;
            return val;
        }

        public override void OnPause()
        {
            base.OnPause();
            loadingSpine.localScale = Vector3.zero;
            SingletonMono<UIManager>.Instance.PauseGame(true);

        }

        public override void OnResume()
        {
            base.OnResume();
            loadingSpine.localScale = Vector3.one;
            // Ignores Esc for 0.3 seconds after coming back, so a key press arriving within that
            // window does not reopen the quit panel.
            isPopQuit = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
            {
                isPopQuit = false;
            });
            Debug.Log("PK Scene OnResume PkQuestionMgr.Instance.isStartPk:" + SingletonMono<PkQuestionMgr>.Instance.isStartPk);
            // A running match is unpaused and gets its focus back. Before the match starts, the
            // game starts only if the prop panel was the reason for the pause. If neither case
            // applies, the PauseGame(true) call from OnPause is left in place.
            if (SingletonMono<PkQuestionMgr>.Instance.isStartPk)
            {
                SingletonMono<UIManager>.Instance.PauseGame(false);
                if (null != currentSelectable)
                {
                    currentSelectable.Select();
                }
            }
            else
            {
                if (isNeedToUseProp)
                {
                    Debuger.Log("PK Scene OnResume:isNeedToUseProp:" + isNeedToUseProp);
                    StartCoroutine(StartGameCrt());
                }
            }

        }

        IEnumerator StartGameCrt()
        {
            yield return null;
            Init();
            StartGame();

            // Cleared after starting, so a later resume does not start the round a second time.
            isNeedToUseProp = false;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        #region Updates
        private void Update()
        {
            //判断游戏结束
            if (SingletonMono<PkQuestionMgr>.Instance.IsPkOver)
            {
                return;
            }

            // Runs before the interactable check, so the rival keeps advancing while the match is
            // started and not over, whether or not the canvas accepts input.
            PkRivalUpdate();
            if (!canvasGroup.interactable)
            {
                return;
            }

            if (!SingletonMono<PkQuestionMgr>.Instance.isStartPk)
            {

                return;
            }
            //卡顿检测
            if (SingletonMono<PkQuestionMgr>.Instance.isLoadingGame)
            {
                SingletonMono<PkQuestionMgr>.Instance.loadingTimer += Time.deltaTime;
                // Once loading time built up while isLoadingGame is set passes 180 seconds, the
                // no-network panel is pushed. Nothing below runs while loading.
                if (SingletonMono<PkQuestionMgr>.Instance.loadingTimer > 180)
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet, false);
                    Debuger.Log("网络超时！！！！");
                }
                return;
            }

            SingletonMono<PkQuestionMgr>.Instance.PlayIntervalWaiting();

            //快捷键
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                if (isPopQuit)
                {
                    return;
                }
                Debug.Log("pkscencepanel-esc");
                // Remembers the focused control so OnResume can select it again after the quit
                // panel closes.
                GameObject pkPauseObj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                Debug.Log("pkscencepanel-obj:" + pkPauseObj);
                if (null == pkPauseObj)
                {
                    currentSelectable = null;
                }
                else
                {
                    currentSelectable = pkPauseObj.GetComponent<Selectable>();
                    if (null != currentSelectable)
                    {
                        Debug.Log("pkPauseObj: " + currentSelectable.gameObject.name + " parent name: " + currentSelectable.transform.parent.name);
                    }
                }
                //停止动画
                ResStopCoroutine();
                // Blocks further Esc presses until OnResume clears the flag after its delay.
                isPopQuit = true;
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.QuitPKGame, false);
            }
        }
        #endregion

        private void ResStopCoroutine()
        {
            // The check uses Unity's object truthiness, so the call is skipped once the manager
            // has been destroyed.
            if (SingletonMono<PkQuestionMgr>.Instance)
            {
                Debug.Log("pkscencepanel-ResStopCoroutine");
                SingletonMono<PkQuestionMgr>.Instance.ResStopAllCoroutine();
            }
        }

        private void OnDestroy()
        {
            myPho = null;
            rivalPho = null;
            myPhoName = null;
            rivalPhoName = null;
            proTipsNumTxt = null;
            gameView = null;
            locations = null;
            user_pho = null;
            rival_pho = null;
            loadingSpine = null;
            // Lets the question manager tear itself down along with this panel.
            SingletonMono<PkQuestionMgr>.Instance.OnDestroy();
        }

    }
}
