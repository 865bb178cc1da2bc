/*
 * Runs a change-giving mini-game on a UI panel. A customer brings two goods whose random prices
 * add up in yinshou, pays 10 or 20, and the player adds notes and coins (20, 10, 5, 1, 0.5) until
 * the given amount in shizhao matches the expected change, then picks the OK target. Input arrives
 * through pointer drag-and-drop wired in Start, the onClickYuan handlers, and arrow keys plus
 * Enter polled in Update, and all of it ends in OnChoiceGame1. Timing is built from nested DelayDo
 * and DoAndDelayShowGameObject callbacks, so fields such as gameLayer, canChoice and the three
 * money floats are shared between callbacks that run seconds apart. NextGame moves through rounds
 * 1 to 3, or runs one PK round. The answer handlers call NextGame again once their animations
 * finish.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;

using System.Diagnostics;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Members used here but not declared in this class, such as isPause, isTips, timerCount,
    /// currectCount, errorCount, GetPause and GameOverSendScore, come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT13L1 : GameBasePanel
    {
        /// <summary>
        /// The title is shown for 4 seconds by ShowTitle, then it is swapped for gameContent.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        #region 游戏物体
        /// <summary>
        /// This is the only highlight cursor. HightLightTarget moves it onto the selected target,
        /// and Update hides it while the game is paused.
        /// </summary>
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject bg;

        public GameObject gou_spine;
        public GameObject bao_spine;
        public GameObject xiong_spine;
        public GameObject zhuozi;
        public GameObject shouyinji_spine;
        public GameObject ok_spine;
        public GameObject baicai;
        public GameObject wanjuche;
        public GameObject regou;
        public GameObject niunai;
        public GameObject qiu;
        public GameObject chengzhi;
        public GameObject qian_spine;
        public GameObject tumeimei_spine;
        public GameObject yinshou;
        public GameObject shishou;
        public GameObject zhaoling;
        public GameObject shizhao;
        /// <summary>
        /// Hidden in Start and shown only when the OK spine appears in a round.
        /// </summary>
        public GameObject clearIcon;
        /// <summary>
        /// The five money targets each get their EventTrigger entries replaced in Start. Their
        /// localPosition values are also the reference points for the pointer-enter nearest test
        /// and the drag-back tween.
        /// </summary>
        public GameObject yuan20;
        public GameObject yuan10;
        public GameObject yuan5;
        public GameObject yuan0d5;
        public GameObject yuan1;
        public GameObject okbutton;
        public GameObject lizidonghua;
        public GameObject clearButton;
        /// <summary>
        /// The three Daizi objects are flashed for 0.5 seconds by OnAnswerCorrect, one for each
        /// round.
        /// </summary>
        public GameObject ti1Daizi;
        public GameObject ti2Daizi;
        public GameObject ti3Daizi;
        /// <summary>
        /// Set lazily by getCanvas and reused on later calls.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// These floating templates are hidden at Start and never moved themselves. Pointer enter
        /// clones one of them, and the clone is what follows the pointer.
        /// </summary>
        public GameObject floatingYuan20;
        public GameObject floatingYuan10;
        public GameObject floatingYuan5;
        public GameObject floatingYuan1;
        public GameObject floatingYuan0d5;
        /// <summary>
        /// The clone that is following the pointer, or null when none is active. Its name ("20",
        /// "10", "5", "1", "05") is how onPointUp tells which denomination was dropped.
        /// </summary>
        private GameObject floatingTarget;

        #endregion

        #region 游戏状态


        /// <summary>
        /// The current round, 1 to 3. Outside PK it starts at 0 and NextGame increments it, so the
        /// first call gives round 1. In PK it is set straight from pkRound.
        /// </summary>
        private int gameLayer;
        /// <summary>
        /// Recreated empty at the start of each NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set by OnAnswerCorrect or OnAnswerError in PK mode. The second PK call to NextGame reads
        /// it and reports Win or Lose.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set true by a wrong answer outside PK. It makes the next NextGame call replay the same
        /// round through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer;
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Update counts tipCurrentTime while tip is true and doTip is false. Once the count
        /// reaches tipMaxTime (10 seconds) and isTips is set, doTip is latched and DoTipContent
        /// runs once.
        /// </summary>
        private float tipMaxTime = 10f;
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// In PK mode the first NextGame starts the PK round and sets this flag. Every later call
        /// reports the result instead of starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// The character prologue plays at most once per panel, and never in PK mode, whichever
        /// round starts first.
        /// </summary>
        private bool playPrologue = true;
        /// <summary>
        /// Starts at -1, so the first StartGame call raises it to 0. Each round start adds one.
        /// </summary>
        private float count = -1;
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Clip name that Update replays every 10 seconds while isReIntroduce is true.
        /// </summary>
        private string introduceString = string.Empty;
        private int currentLayer = -1;
        /// <summary>
        /// shizhaoFloat is the amount the player has handed over so far. yinzhaoFloat is the
        /// expected change, which is the payment minus yinshouFloat. yinshouFloat is the total
        /// price of the two goods.
        /// </summary>
        private float shizhaoFloat;
        private float yinzhaoFloat;
        private float yinshouFloat;
        private bool isReIntroduce;
        private float reIntroduceTime;
        private bool isGameStart;
        /// <summary>
        /// Arrow navigation accepts only targets within this many degrees of the pressed direction.
        /// Its cosine, 0.5 for 60 degrees, is the threshold used in GetNextInputObject.
        /// </summary>
        private float angleOfCheck = 60f;
        /// <summary>
        /// Gates every input path. SetCanChoice and SetCannotChoice toggle it, and AfterGameInit
        /// and RestartGame turn it on.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// Filled by IsPKMode from PkQuestionMgr. A value of 1 or 2 selects that round, and any
        /// other value selects round 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Maps each object ever passed to DoAndDelayShowGameObject to the localPosition it had on
        /// its first call. That first position is handed to DelayPlayer on every later call too.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        
        #endregion

        #region 控制逻辑

        #region 音乐播放
        public void PlaySoundDetal()
        {
            // StopSoundDetal stops this same clip name when an answer is given.
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L1");
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT13L1");
        }
        #endregion
        private Canvas getCanvas()
        {
            // Walks up the parent chain until a Canvas is found, then caches it. Some ancestor
            // must carry a Canvas, because the loop stops only on finding one.
            if (canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
                while (parent.GetComponent<Canvas>() == null)
                {
                    parent = parent.transform.parent;
                }
                canvas = parent.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }

        }
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();
            // Converts screen pixels to canvas units. For example, a 1920x1080 screen with
            // scaleFactor 2 gives a sizeDelta of 960x540.
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        protected override void Start()
        {
            UnityEngine.Debug.Log("zxc");
            // Needs children named "dui" and "cuo" under ox_spine. Their shaders are switched to
            // the custom draw shaders used by the "dui" and "cuo" animator states in the answer
            // handlers.
            Image dui = ox_spine.transform.Find("dui").GetComponent<Image>();
            Image cuo = ox_spine.transform.Find("cuo").GetComponent<Image>();
            dui.material.shader = Shader.Find("UI/drawDui");
            cuo.material.shader = Shader.Find("UI/drawCuo");
            yinshou.GetComponent<Text>().text = "0";
            shishou.GetComponent<Text>().text = "0";
            zhaoling.GetComponent<Text>().text = "0";
            shizhao.GetComponent<Text>().text = "0";
            // 注意这里的处理方式严格依赖顺序，如果有问题，改变代码的相对顺序试试看
            #region 开始对所有可选物体添加事件
            //步骤1 先添加所有事件的回调
            #region 设置回调
            //当鼠标进入的时候
            EventTrigger.Entry onPointEnter = new EventTrigger.Entry();
            // Three entries are built below: pointer enter, drag and pointer up. The same three
            // instances are shared by all five money targets.
            onPointEnter.eventID = EventTriggerType.PointerEnter;
            
            onPointEnter.callback.AddListener ((arg0 => {
                // Every pointer callback first checks isPause and canChoice. If input is blocked,
                // it hides the live clone, parks it far off-screen and drops the reference, so a
                // later drag or release has nothing to act on.
                bool cannotDo = false;
                if (isPause)
                    cannotDo = true;
                if (!canChoice)
                    cannotDo = true;
                if (cannotDo)
                {
                    if (floatingTarget != null)
                    {
                        floatingTarget.SetActive(false);
                        floatingTarget.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, 0);
                        floatingTarget = null;
                    }
                    return;
                }
                // Converts the pointer to this panel's local space and compares it with each
                // coin's localPosition. The comparison is in matching units when the coins sit
                // directly under this panel.
                Vector2 screenPos = ((PointerEventData)arg0).position;
                Vector2 worldPos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    this.gameObject.GetComponent<RectTransform>(), screenPos, ((PointerEventData)arg0).enterEventCamera,
                    out worldPos);
                
                GameObject choiceTarget = null;
                float minDistance = float.MaxValue;
                float 距离20 = Vector2.SqrMagnitude(worldPos - new Vector2(yuan20.transform.localPosition.x, yuan20.transform.localPosition.y));
                float 距离10 = Vector2.SqrMagnitude(worldPos - new Vector2(yuan10.transform.localPosition.x, yuan10.transform.localPosition.y));
                float 距离1 = Vector2.SqrMagnitude(worldPos - new Vector2(yuan1.transform.localPosition.x, yuan1.transform.localPosition.y));
                float 距离0点5 = Vector2.SqrMagnitude(worldPos - new Vector2(yuan0d5.transform.localPosition.x, yuan0d5.transform.localPosition.y));
                float 距离5 = Vector2.SqrMagnitude(worldPos - new Vector2(yuan5.transform.localPosition.x, yuan5.transform.localPosition.y));
                // Squared distances avoid a square root. The tests use strict "<" in the order 20,
                // 10, 1, 5, 0.5, so on an exact tie the denomination tested earlier wins.
                if (距离20 < minDistance)
                {
                    choiceTarget = yuan20;
                    minDistance = 距离20;
                }
                if (距离10 < minDistance)
                {
                    choiceTarget = yuan10;
                    minDistance = 距离10;
                }
                if (距离1 < minDistance)
                {
                    choiceTarget = yuan1;
                    minDistance = 距离1;
                }
                if (距离5 < minDistance)
                {
                    choiceTarget = yuan5;
                    minDistance = 距离5;
                }
                if (距离0点5 < minDistance)
                {
                    choiceTarget = yuan0d5;
                    minDistance = 距离0点5;
                }
                // The winning denomination becomes the current choice and lastCheck. It is then
                // highlighted and its floating template is cloned beside it. The clone's name is
                // the tag that onPointUp reads back.
                if (choiceTarget == yuan20)
                {
                    currentChoiceTarget = yuan20;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(yuan20);
                    floatingTarget = Instantiate(floatingYuan20, floatingYuan20.transform.parent);
                    floatingTarget.name = "20";
                }
                else if (choiceTarget == yuan10)
                {
                    currentChoiceTarget = yuan10;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(yuan10);
                    floatingTarget = Instantiate(floatingYuan10, floatingYuan10.transform.parent);
                    floatingTarget.name = "10";
                }
                else if (choiceTarget == yuan5)
                {
                    currentChoiceTarget = yuan5;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(yuan5);
                    floatingTarget = Instantiate(floatingYuan5, floatingYuan5.transform.parent);
                    floatingTarget.name = "5";
                }
                else if (choiceTarget == yuan1)
                {
                    currentChoiceTarget = yuan1;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(yuan1);
                    floatingTarget = Instantiate(floatingYuan1, floatingYuan1.transform.parent);
                    floatingTarget.name = "1";
                }
                else
                {
                    // The remaining case is yuan0d5, the only candidate left after the four tests
                    // above.
                    HightLightTarget(yuan0d5);
                    lastCheck = currentChoiceTarget ;
                    floatingTarget = Instantiate(floatingYuan0d5, floatingYuan0d5.transform.parent);
                    floatingTarget.name = "05";
                } 
                // The clone is activated explicitly because the template it was copied from was
                // hidden in Start.
                floatingTarget.SetActive(true);
            }));

            //当鼠标放开的时候
            
            EventTrigger.Entry onPointUp = new EventTrigger.Entry();
            // On release, a drop inside a circle of radius 250 around (360,100) in panel space
            // applies the choice. Any other release sends the clone back to its coin.
            onPointUp.eventID = EventTriggerType.PointerUp;
            onPointUp.callback.AddListener((arg0 => {
                bool cannotDo = false;
                if (isPause)
                    cannotDo = true;
                if (!canChoice)
                    cannotDo = true;
                if (cannotDo)
                {
                    if (floatingTarget != null)
                    {
                        floatingTarget.SetActive(false);
                        floatingTarget.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, 0);
                        floatingTarget = null;
                    }
                    return;
                }
                Vector2 screenPos = ((PointerEventData)arg0).position;
                Vector2 worldPos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    this.gameObject.GetComponent<RectTransform>(), screenPos, ((PointerEventData)arg0).enterEventCamera,
                    out worldPos);
                
                // The test compares against 250 squared, which is 62500. A release at (500,200)
                // gives 140 squared plus 100 squared, or 29600, so it counts as a drop.
                Vector2 targetPosition = new Vector2(360, 100);
                if (Vector2.SqrMagnitude(worldPos - targetPosition) < 250 * 250)
                {
                    if (floatingTarget.name == "05")
                    {
                        OnChoiceGame1(yuan0d5);
                    }
                    else if (floatingTarget.name == "1")
                    {
                        OnChoiceGame1(yuan1);
                    }
                    else if (floatingTarget.name == "10")
                    {
                        OnChoiceGame1(yuan10);
                    }
                    else if (floatingTarget.name == "5")
                    {
                        OnChoiceGame1(yuan5);
                    }
                    else if (floatingTarget.name == "20")
                    {
                        OnChoiceGame1(yuan20);
                    }
                    // After OnChoiceGame1 has used the clone's denomination, the clone is removed
                    // at once.
                    Destroy(floatingTarget);
                }
                else
                {
                    if (floatingTarget.name == "05")
                    {
                        // The clone tweens back to its source coin over 0.5 seconds and is
                        // destroyed when that time ends. The field is cleared immediately, so the
                        // next pointer enter starts a fresh clone.
                        floatingTarget.transform.DOLocalMove(yuan0d5.transform.localPosition, 0.5f);
                        Destroy(floatingTarget, 0.5f);
                        floatingTarget = null;
                    }
                    else if (floatingTarget.name == "1")
                    {
                        floatingTarget.transform.DOLocalMove(yuan1.transform.localPosition, 0.5f);
                        Destroy(floatingTarget, 0.5f);
                        floatingTarget = null;
                    }
                    else if (floatingTarget.name == "10")
                    {
                        floatingTarget.transform.DOLocalMove(yuan10.transform.localPosition, 0.5f);
                        Destroy(floatingTarget, 0.5f);
                        floatingTarget = null;
                    }
                    else if (floatingTarget.name == "5")
                    {
                        floatingTarget.transform.DOLocalMove(yuan5.transform.localPosition, 0.5f);
                        Destroy(floatingTarget, 0.5f);
                        floatingTarget = null;
                    }
                    else if (floatingTarget.name == "20")
                    {
                        floatingTarget.transform.DOLocalMove(yuan20.transform.localPosition, 0.5f);
                        Destroy(floatingTarget, 0.5f);
                        floatingTarget = null;
                    }
                }
                
            }));


            // 设置拖拽逻辑
            EventTrigger.Entry onDrag = new EventTrigger.Entry();
            // While dragging, the clone is placed at the pointer's position in this panel's local
            // space on every drag event.
            onDrag.eventID = EventTriggerType.Drag;
            onDrag.callback.AddListener((arg0 => {
                bool cannotDo = false;
                if (isPause)
                    cannotDo = true;
                if (!canChoice)
                    cannotDo = true;
                if (cannotDo)
                {
                    if (floatingTarget != null)
                    {
                        floatingTarget.SetActive(false);
                        floatingTarget.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, 0);
                        floatingTarget = null;
                    }
                    return;
                }
                Vector2 screenPos = ((PointerEventData)arg0).position;
                Vector2 worldPos = new Vector2(0, 0);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    this.gameObject.GetComponent<RectTransform>(), screenPos, ((PointerEventData)arg0).enterEventCamera,
                    out worldPos);
                floatingTarget.transform.localPosition = worldPos;
            }));
            #endregion
            #region 将回调函数连接到具体的物体上去
            //步骤2 对所有可选物体添加点击事件
            yuan20.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            yuan20.GetComponent<EventTrigger>().triggers.Add(onPointEnter);
            yuan20.GetComponent<EventTrigger>().triggers.Add(onDrag);
            yuan20.GetComponent<EventTrigger>().triggers.Add(onPointUp);
            yuan10.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            yuan10.GetComponent<EventTrigger>().triggers.Add(onPointEnter);
            yuan10.GetComponent<EventTrigger>().triggers.Add(onDrag);
            yuan10.GetComponent<EventTrigger>().triggers.Add(onPointUp);
            yuan5.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            yuan5.GetComponent<EventTrigger>().triggers.Add(onPointEnter);
            yuan5.GetComponent<EventTrigger>().triggers.Add(onDrag);
            yuan5.GetComponent<EventTrigger>().triggers.Add(onPointUp);
            yuan1.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            yuan1.GetComponent<EventTrigger>().triggers.Add(onPointEnter);
            yuan1.GetComponent<EventTrigger>().triggers.Add(onDrag);
            yuan1.GetComponent<EventTrigger>().triggers.Add(onPointUp);
            yuan0d5.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            yuan0d5.GetComponent<EventTrigger>().triggers.Add(onPointEnter);
            yuan0d5.GetComponent<EventTrigger>().triggers.Add(onDrag);
            yuan0d5.GetComponent<EventTrigger>().triggers.Add(onPointUp);
            // The OK and clear buttons also have listeners. Their choices are otherwise evaluated
            // by OnChoiceGame1 when okbutton or clearButton is the selected target.
            okbutton.GetComponent<Button>().onClick.AddListener(onClickOk);
            clearButton.GetComponent<Button>().onClick.AddListener(onClickClear);
            #endregion

            #endregion

            
            #region 隐藏所有物体 准备入场
            // Everything that enters during a round starts hidden, including the floating
            // templates, so only their clones are ever seen.
            HideGameObjects(new List<GameObject>() { 
                clearIcon,
                tumeimei_spine,
                baicai,
                wanjuche,
                regou,
                niunai,
                qiu,
                chengzhi,
                qian_spine,
                ok_spine,
                xiong_spine,
                bao_spine,
                gou_spine,
                lizidonghua,
                floatingYuan0d5,
                floatingYuan1,
                floatingYuan10,
                floatingYuan20,
                floatingYuan5});
            #endregion

            // InitLayerChecks must run before any AddCheckTargets call. IsPKMode must run before
            // NextGame reads isPKModel and pkRound, and ShowTitle delays that call by 4 seconds.
            base.Start();
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }
        private void SetDefaultShader(GameObject g)
        {
            // Resets the SkeletonGraphic material to the premultiplied-alpha Spine shader.
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        public void ShowTitle()
        {
            title.SetActive(true);

            // Background music loops at volume 0.48 while the title clip plays. After 4 seconds
            // the content is shown and the first round is requested.
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT13L1");
            this.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        public void InitAllGameStates()
        {
        }
        #region 按钮回调函数
        /// <summary>
        /// 当选择20时调用
        /// </summary>

        public void onClickYuan20()
        {
            // Each click handler is ignored while paused or while choice is disabled. Otherwise it
            // highlights the money target and applies it exactly as a drop would.
            if (isPause)
                return;
            if (!canChoice)
                return;
            HightLightTarget(yuan20);
            OnChoiceGame1(yuan20);
        }
        public void onClickYuan10()
        {
            // Same guards and flow as the 20 handler, applied to the 10 note.
            if (isPause)
                return;
            if (!canChoice)
                return;
            HightLightTarget(yuan10);
            OnChoiceGame1(yuan10);
        }
        public void onClickYuan5()
        {
            // Same guards and flow, applied to the 5 note.
            if (isPause)
                return;
            if (!canChoice)
                return;
            HightLightTarget(yuan5);
            OnChoiceGame1(yuan5);
        }
        public void onClickYuan1()
        {
            // Same guards and flow, applied to the 1 coin.
            if (isPause)
                return;
            if (!canChoice)
                return;
            HightLightTarget(yuan1);
            OnChoiceGame1(yuan1);
        }
        public void onClickYuan0d5()
        {
            // Same guards and flow, applied to the 0.5 coin.
            if (isPause)
                return;
            if (!canChoice)
                return;
            HightLightTarget(yuan0d5);
            OnChoiceGame1(yuan0d5);
        }
        public void onClickOk()
        {
        }
        public void onClickClear()
        {
        }
        #endregion

        /// <summary>
        /// 进入下一局游戏 因为GameBasePanel里有gameLayer所以层数，题目进度由本类负责
        /// </summary>
        public void NextGame()
        {
            // NextGame is the single entry point after the title and after every answer. A pending
            // re-answer replays the current round. PK mode runs one round and then reports the
            // result. Otherwise it advances to rounds 1, 2 and 3 and then sends the score.
            isGameStart = true;//随便哪开始设置为true都行
            remapCursor = new Dictionary<GameObject, GameObject>();

            #region 先暂停提示 再处理其他情况
            // Any running tip countdown is reset before the next round or replay begins.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // 需要重新回答的时候，依然进入下一局游戏，但是currentState设置为了0
            // 也能保证所有的计数都是对的
            if (ReAnswer)
            {
                // gameLayer is left unchanged here, so the same round resumes with the answer
                // input reset. ReAnswer stays true until a correct answer clears it.
                RestartGame();
                return;
            }
            #endregion

            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
                    // pkRound picks the single round to play. Values other than 1 and 2 fall
                    // through to round 3.
                    if (pkRound == 1)
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 1;
                        StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 2;
                        StartGame2();
                    }
                    else
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 3;
                        StartGame3();
                    }
                }
                else
                {
                    // Reached on the second PK call, after an answer. The stored result is passed
                    // to PkQuestionMgr.
                    if (PKResult)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                }
            }
            else
            {
                // For example, starting from 0 the calls give 1, 2 and 3. A fourth call reaches
                // GameOverSendScore.
                gameLayer++;
                if (gameLayer == 1)
                {
                    PauseTip();
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    StartGame3();
                }
                else
                {
                    GameOverSendScore();
                }
            }
        }
        #region 游戏初始化 第一层游戏 使用 GameX 中的X代指游戏层数

        public void RestartGame()
        {
            // Used after every money choice, after clearing, and for a replay. It re-enables
            // input, restarts the tip timer and re-highlights the target, keeping gameLayer and
            // the amount given.
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }
        /// <summary>
        /// 高亮一个物体 ， 之前高亮的物体去掉
        /// 广义的回退
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget)
        {
            // Moves the cursor onto the target in world space, then shifts it 50 units right and
            // 50 down in local space. For clearButton it adds a further (50, 10), for a total of
            // (+100, -40).
            currentChoiceTarget = defaultTarget;
            UnityEngine.Debug.Log(currentChoiceTarget.name + " be choice");
            //highLight target
            cursor1.transform.position = defaultTarget.transform.position;
            // 相对 cursor 的原点 而且 需要放在唯一的一个canvas下面
            cursor1.transform.localPosition -= new Vector3(-50, 50, 0);
            if (currentChoiceTarget == clearButton)
                cursor1.transform.localPosition += new Vector3(50, 10, 0);

            cursor1.SetActive(true);
            cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            currentCursor = cursor1;
            // Putting the target last among its siblings makes it draw above its siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        public void AfterGameInit(int gameLayer,bool continueGame=false)
        {
            // 只有开始提示计时的时候才应该再提示
            ReTip();

            // All three rounds act the same way. A fresh start selects yuan5 as the default. A
            // replay keeps the current choice. A gameLayer outside 1 to 3 skips highlighting but
            // still enables input.
            if (gameLayer == 1)
            {
                // 规定是默认为 5
                if (!continueGame)
                {
                    SetDefaultInputObject(yuan5);
                    HightLightTarget(yuan5);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 2)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(yuan5);
                    HightLightTarget(yuan5);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 3)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(yuan5);
                    HightLightTarget(yuan5);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            SetCanChoice();
        }

        public void InitRandomList(List<GameObject> gameObjects)
        {
            // 保存生成物体的具体位置
            List<Vector3> objectPos = new List<Vector3>();
            // Shuffles the given objects by removing a random remaining one each step. The objects
            // then take the original positions in the new order. The caller's list is emptied. For
            // example, A, B, C at p0, p1, p2, drawn as B, C, A, end with B at p0, C at p1 and A at
            // p2.
            foreach (GameObject g in gameObjects)
            {
                objectPos.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            // 随机生成
            int i, j;
            int k = gameObjects.Count;
            for (i = k, j = 0; i > 0; i--, j--)
            {
                //随机生成一个数
                int r = UnityEngine.Random.Range(0, i);
                //将该位置的物体放入新列表
                toShowList.Add(gameObjects[r]);
                //从原列表中移除该物体
                gameObjects.RemoveAt(r);
            }

            for (int m = 0; m < objectPos.Count; m++)
            {
                toShowList[m].transform.position = objectPos[m];
            }
        }
        
        private void PlaySoundRenwuZoulu()
        {
            // Each of these helpers plays one named clip through SoundMgr.
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1RenwuZoulu");
        }
        private void PlaySoundNanrenKu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1NanShibaiKu");
        }
        private void PlaySoundNvrenKu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1NvShibaiKu");
        }
        private void PlaySoundSaoma()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1ShangpinSaoma");
        }
        private void PlaySoundQianguiDakai()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1ShouyinguiDakai");
        }
        private void PlaySoundQianChuxian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1QianChuxian");
        }
        private void PlaySoundZhaoZhiqian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1QianFei");
        }
        private void PlaySoundZhaoYingbi()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L1YingbiFei");
        }
        /// <summary>
        /// 开场角色演出
        /// </summary>
        private void prologue()
        {
            // The character slides in from x 1200 to 219 over 1 second, plays a talk animation,
            // and walks back out 3 seconds later. About 4 seconds in total, which matches the
            // 4-second delay the StartGame methods use after calling it.
            tumeimei_spine.transform.localPosition = new Vector3(1200, -462, 0);
            tumeimei_spine.SetActive(true);
            tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterEnter");
            tumeimei_spine.transform.DOLocalMove(new Vector3(219, -462, 0), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua01", false);
                this.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterQuit");
                    tumeimei_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    tumeimei_spine.transform.DOLocalMove(new Vector3(1200, -462, 0), 1f).SetEase(Ease.InQuad);
                }, 3f);
            });

        }
        public void StartGame1()
        {
            // Round 1 timeline. After an optional 4-second prologue, the customer enters. Two
            // seconds later the goods slide in one after the other and their prices are added.
            // Then the payment animation plays, and when it completes the expected change is
            // computed. Input is enabled only after the till opens, via AfterGameInit(1).
            count++;
            yinshouFloat = 0f;
            isReIntroduce = false;
            PauseTip();
            float delay = 0f;
            // 同一关卡PK不开场
            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                prologue();
                this.DelayDo(() =>
                {
                    PlaySoundDetal();
                }, 1f);
                delay = 4f;
            }
            else
            {
                PlaySoundDetal();
            }
            #region 正式游戏演出
            this.DelayDo(() =>
            {
                this.DoAndDelayShowGameObject(gou_spine, () =>
                {
                    PlaySoundRenwuZoulu();
                    gou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                this.DelayDo(() =>
                {
                    gou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    baicai.transform.localPosition = new Vector3(1000, 0, 0);
                    baicai.SetActive(true);
                    baicai.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad);
                    this.DelayDo(() =>
                    {
                        PlaySoundSaoma();
                    }, 0.7f);
                    this.DelayDo(() =>
                    {
                        baicai.transform.DOLocalMove(new Vector3(225, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                    }, 1f);
                    this.DelayDo(() =>
                    {
                        // Range(1, 6) gives 1 to 5, so this adds 0.5 to 2.5 in steps of 0.5. For
                        // example, 3 becomes 15 and adds 1.5.
                        float temp = UnityEngine.Random.Range(1, 6) * 5;
                        yinshouFloat += temp * 0.1f;
                        yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                    }, 0.7f);
                    wanjuche.transform.localPosition = new Vector3(1000, 0, 0);
                    wanjuche.SetActive(true);
                    this.DelayDo(() =>
                    {
                        wanjuche.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad);
                        this.DelayDo(() =>
                        {
                            PlaySoundSaoma();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            wanjuche.transform.DOLocalMove(new Vector3(360, -38, 0), 0.5f).SetEase(Ease.OutQuad);
                        }, 1f);
                        this.DelayDo(() =>
                        {
                            // Range(1, 4) adds a whole 1, 2 or 3. The round's total is therefore
                            // 1.5 to 5.5, and with a payment of 10 the change is 4.5 to 8.5.
                            float temp = UnityEngine.Random.Range(1, 4);
                            yinshouFloat += temp;
                            yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            this.DoAndDelayShowGameObject(qian_spine, () =>
                            {
                                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                                // Runs when the payment animation entry completes. It sets the
                                // paid amount and derives the expected change, then opens the till
                                // a second later.
                                trackEntryDelegate = (TrackEntry v) =>
                                {
                                    
                                    shishou.GetComponent<Text>().text = "10";
                                    shizhaoFloat = 0f;
                                    // For example, a yinshou of 3.5 gives an expected change of
                                    // 6.5, which the OK check compares against shizhaoFloat.
                                    yinzhaoFloat = 10f - yinshouFloat;
                                    zhaoling.GetComponent<Text>().text = yinzhaoFloat.ToString();
                                    qian_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                                    this.DelayDo(() =>
                                    {
                                        qian_spine.SetActive(false);
                                        PlaySoundQianguiDakai();
                                        shouyinji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dakai", false);
                                        this.DoAndDelayShowGameObject(ok_spine, () =>
                                        {
                                            clearIcon.SetActive(true);
                                            ok_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "OK", false);
                                        });
                                        this.DelayDo(() =>
                                        {
                                            
                                            // The 0.5-second wait lets the OK spine start before
                                            // input is enabled.
                                            AfterGameInit(1);
                                        }, 0.5f);
                                    }, 1f);
                                };
                                PlaySoundQianChuxian();
                                qian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "geiqian10", false).Complete += trackEntryDelegate;
                            });
                        }, 1.5f);
                    }, 1f);
                    // The check list is rebuilt with all seven targets under layer 1, 2 seconds
                    // into the round. That is well before AfterGameInit calls
                    // SetDefaultInputObject, which looks the default up and sets currentLayer to
                    // 1.
                    InitLayerChecks();
                    toShowList = new List<GameObject>() { 
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton
                    };
                    AddCheckTargets(new List<GameObject>() {
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton
                   }, 1);
                }, 2f);
            }, delay);
                #endregion
        }
        public void StartGame2()
        {
            // Rounds 2 and 3 zero the four labels themselves. For round 1, Start has already
            // zeroed them.
            yinshou.GetComponent<Text>().text = "0";
            shishou.GetComponent<Text>().text = "0";
            zhaoling.GetComponent<Text>().text = "0";
            shizhao.GetComponent<Text>().text = "0";
            count++;
            yinshouFloat = 0f;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delay = 0f;
            if (!isPKModel&&playPrologue)
            {
                playPrologue = false;
                prologue();
                delay = 4f;
            }
            this.DelayDo(() =>
            {
                #region   正式游戏内容
                this.DoAndDelayShowGameObject(bao_spine, () =>
                {
                    PlaySoundRenwuZoulu();
                    bao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                this.DelayDo(() =>
                {
                    bao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    regou.transform.localPosition = new Vector3(1000, 0, 0);
                    regou.SetActive(true);
                    regou.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad); this.DelayDo(() =>
                    {
                        PlaySoundSaoma();
                    }, 0.7f);
                    this.DelayDo(() =>
                    {
                        regou.transform.DOLocalMove(new Vector3(225, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                    }, 1f);
                    this.DelayDo(() =>
                    {
                        // Range(1, 7) gives 1 to 6, adding 0.5 to 3.0. The next item adds Range(6,
                        // 12) times 0.5, which is 3.0 to 5.5. The total is 3.5 to 8.5, so with a
                        // payment of 10 the change is 1.5 to 6.5.
                        float temp = UnityEngine.Random.Range(1, 7) * 5;
                        yinshouFloat += temp * 0.1f;
                        yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                    },   0.7f);

                    niunai.transform.localPosition = new Vector3(1000, 0, 0);
                    niunai.SetActive(true);
                    this.DelayDo(() =>
                    {
                        niunai.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad);
                        this.DelayDo(() =>
                        {
                            PlaySoundSaoma();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            niunai.transform.DOLocalMove(new Vector3(360, -38, 0), 0.5f).SetEase(Ease.OutQuad);
                        }, 1f);
                        this.DelayDo(() =>
                        {
                            float temp = UnityEngine.Random.Range(6, 12) * 5;
                            yinshouFloat += temp * 0.1f;
                            yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            this.DoAndDelayShowGameObject(qian_spine,
                            () =>
                            {
                                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                                trackEntryDelegate = (TrackEntry v) =>
                                {
                                    shishou.GetComponent<Text>().text = "10";
                                    shizhaoFloat = 0f;
                                    // The same derivation as round 1, with a payment of 10.
                                    yinzhaoFloat = 10f - yinshouFloat;
                                    zhaoling.GetComponent<Text>().text = yinzhaoFloat.ToString();
                                    qian_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                                    this.DelayDo(() =>
                                    {
                                        qian_spine.SetActive(false);
                                        PlaySoundQianguiDakai();
                                        shouyinji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dakai", false);
                                        this.DoAndDelayShowGameObject(ok_spine, () =>
                                        {
                                            clearIcon.SetActive(true);
                                            ok_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "OK", false);
                                        });
                                        this.DelayDo(() =>
                                        {
                                            AfterGameInit(2);
                                        }, 0.5f);
                                    }, 1f);
                                };
                                PlaySoundQianChuxian();
                                qian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "geiqian10", false).Complete += trackEntryDelegate;
                            });
                        }, 1.5f);
                    }, 1f);
                    InitLayerChecks();
                    toShowList = new List<GameObject>() { 
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton,
                    };
                    AddCheckTargets(new List<GameObject>() {
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton,
                    }, 1);
                }, 2f);
                #endregion
            },delay);
        }
        public void StartGame3()
        {
            // Round 3 has the same timeline as round 1, with different goods, whole-unit prices
            // and a payment of 20.
            yinshou.GetComponent<Text>().text = "0";
            shishou.GetComponent<Text>().text = "0";
            zhaoling.GetComponent<Text>().text = "0";
            shizhao.GetComponent<Text>().text = "0";
            count++;
            yinshouFloat = 0f;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delay = 0;
            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                prologue();
                delay = 4f;
            }
            this.DelayDo(() =>
            {
                #region
                this.DoAndDelayShowGameObject(xiong_spine, () =>
                {
                    PlaySoundRenwuZoulu();
                    xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                this.DelayDo(() =>
                {
                    xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    qiu.transform.localPosition = new Vector3(1000, 0, 0);
                    qiu.SetActive(true);
                    qiu.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad);
                    this.DelayDo(() =>
                    {
                        PlaySoundSaoma();
                    }, 0.7f);
                    this.DelayDo(() =>
                    {
                        qiu.transform.DOLocalMove(new Vector3(225, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                    }, 1f);
                    this.DelayDo(() =>
                    {
                        // Range(2, 5) adds 2 to 4, and the second item adds Range(4, 7), which is
                        // 4 to 6. The total is 6 to 10, so the change from 20 is 10 to 14.
                        float temp = UnityEngine.Random.Range(2, 5);
                        yinshouFloat += temp;
                        yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                    }, 0.7f);
                    // ------------------------
                    chengzhi.transform.localPosition =new Vector3(1000, 0, 0) ;
                    chengzhi.SetActive(true);
                    this.DelayDo(() =>
                    {
                        chengzhi.transform.DOLocalMove(new Vector3(367, -150, 0), 0.5f).SetEase(Ease.OutQuad);
                        this.DelayDo(() =>
                        {
                            PlaySoundSaoma();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            chengzhi.transform.DOLocalMove(new Vector3(360, -38, 0), 0.5f).SetEase(Ease.OutQuad);
                        }, 1f);
                        this.DelayDo(() =>
                        {
                            float temp = UnityEngine.Random.Range(4, 7);
                            yinshouFloat += temp;
                            yinshou.GetComponent<Text>().text = yinshouFloat.ToString();
                        }, 0.7f);
                        this.DelayDo(() =>
                        {
                            this.DoAndDelayShowGameObject(qian_spine, () =>
                            {
                                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                                trackEntryDelegate = (TrackEntry v) =>
                                {
                                    shishou.GetComponent<Text>().text = "20";
                                    shizhaoFloat = 0f;
                                    // For example, a total of 7 gives an expected change of 13.
                                    yinzhaoFloat = 20f - yinshouFloat;
                                    zhaoling.GetComponent<Text>().text = yinzhaoFloat.ToString();
                                    qian_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                                    // 播放音效
                                    this.DelayDo(() =>
                                    {
                                        qian_spine.SetActive(false);
                                        PlaySoundQianguiDakai();
                                        shouyinji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dakai", false);
                                        this.DoAndDelayShowGameObject(ok_spine, () =>
                                        {
                                            clearIcon.SetActive(true);
                                            ok_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "OK", false);
                                        });
                                        this.DelayDo(() =>
                                        {
                                            AfterGameInit(3);
                                        }, 0.5f);
                                    }, 1f);
                                };
                                PlaySoundQianChuxian();
                                qian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "geiqian20", false).Complete += trackEntryDelegate;
                            });
                        }, 1.5f);
                    }, 1f);
                    InitLayerChecks();
                    toShowList = new List<GameObject>() { 
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton,
                    };
                    AddCheckTargets(new List<GameObject>() {
                        yuan20,
                        yuan10,
                        yuan5,
                        yuan1,
                        yuan0d5,
                        okbutton,
                        clearButton,
                    }, 1);
                }, 2f);
                #endregion
            },delay);

        }

        #endregion

        private void Update()
        {
            // While paused the cursor is hidden and the frame ends early, so no timers, keys or
            // tips advance. On resume the cursor is shown again and its animation restarted,
            // unless HideAllCursor cleared currentCursor.
            if (GetPause())
            {
                // 关闭光标
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            if (isGameStart)
            {
                // Time is accumulated only after the first round has begun.
                timerCount += Time.deltaTime;
                // 说出题目
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 keeps the overshoot, so the replay cadence does not drift
                    // with frame timing.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            if (canChoice)
            {
                //控制可选物体的选择
                Vector3 inputDirection = Vector3.zero;
                // The else-if chain takes at most one arrow key, or Enter, per frame.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection += Vector3.up;
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection += Vector3.down;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection += Vector3.right;
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection += Vector3.left;
                } 
                else if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // Enter disables input before applying the current target. For money and clear
                    // choices, RestartGame turns input back on. For OK, input stays off until the
                    // next round or replay enables it.
                    SetCannotChoice();
                    PauseTip();
                    //游戏逻辑
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);

                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }

                if (inputDirection != Vector3.zero)
                {

                    // 不要忘记归一化
                    GameObject nearestChoice = GetNextInputObject(inputDirection);
                    currentChoiceTarget = nearestChoice;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nearestChoice);
                }
            }

            // A tip fires once per countdown. PauseTip and ReTip reset doTip so a new countdown
            // can start.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips)
                {
                    if (tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }
        #endregion
        #region 关卡逻辑处理 主要是对cursor 和提示相关 核心操作来自于较为底层的HightLightTarget 所以上面和这里重合的不多
        public void PauseTip()
        {
            // PauseTip stops the countdown entirely and calls StopTipContent. ReTip restarts it
            // from zero.
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // Each money target adds its value to the given amount, refreshes the label and resets
            // input via RestartGame. It then plays a throwaway copy of the money spine. Notes use
            // the paper sound, and the 1 and 0.5 coins use the coin sound.
            if (currentChoiceTarget == yuan20)
            {
                shizhaoFloat = shizhaoFloat + 20;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
                // A fresh clone per choice, so overlapping choices each animate. Each clone is a
                // new key in doAndDelayShowGameObjectDictionary. The clone is destroyed when its
                // animation entry completes.
                GameObject tempQian = GameObject.Instantiate(qian_spine, qian_spine.transform.parent);
                tempQian.transform.SetAsLastSibling();
                DoAndDelayShowGameObject(tempQian, () =>
                {
                    PlaySoundZhaoZhiqian();
                    tempQian.GetComponent<SkeletonGraphic>().AnimationState.
                    SetAnimation(0, "zhaoqian20", false).Complete += (v) =>
                    {
                        GameObject.Destroy(tempQian);
                    };
                });
            }
            else if (currentChoiceTarget == yuan10)
            {
                shizhaoFloat = shizhaoFloat + 10;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
                GameObject tempQian = GameObject.Instantiate(qian_spine, qian_spine.transform.parent);
                tempQian.transform.SetAsLastSibling();
                DoAndDelayShowGameObject(tempQian, () =>
                {
                    PlaySoundZhaoZhiqian();
                    tempQian.GetComponent<SkeletonGraphic>().AnimationState.
                    SetAnimation(0, "zhaoqian10", false).Complete += (v) =>
                    {
                        GameObject.Destroy(tempQian);
                    };
                });
            }
            else if (currentChoiceTarget == yuan5)
            {
                shizhaoFloat = shizhaoFloat + 5;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
                GameObject tempQian = GameObject.Instantiate(qian_spine, qian_spine.transform.parent);
                tempQian.transform.SetAsLastSibling();
                DoAndDelayShowGameObject(tempQian, () =>
                {
                    PlaySoundZhaoZhiqian();
                    tempQian.GetComponent<SkeletonGraphic>().AnimationState.
                    SetAnimation(0, "zhaoqian5", false).Complete += (v) =>
                    {
                        GameObject.Destroy(tempQian);
                    };
                });
            }
            else if (currentChoiceTarget == yuan1)
            {
                shizhaoFloat = shizhaoFloat + 1f;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
                GameObject tempQian = GameObject.Instantiate(qian_spine, qian_spine.transform.parent);
                tempQian.transform.SetAsLastSibling();
                DoAndDelayShowGameObject(tempQian, () =>
                {
                    PlaySoundZhaoYingbi();
                    tempQian.GetComponent<SkeletonGraphic>().AnimationState.
                    SetAnimation(0, "zhaoqian1", false).Complete += (v) =>
                    {
                        GameObject.Destroy(tempQian);
                    };
                });
            }
            else if (currentChoiceTarget == yuan0d5)
            {
                shizhaoFloat = shizhaoFloat + 0.5f;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
                GameObject tempQian = GameObject.Instantiate(qian_spine, qian_spine.transform.parent);
                tempQian.transform.SetAsLastSibling();
                DoAndDelayShowGameObject(tempQian, () =>
                {
                    PlaySoundZhaoYingbi();
                    tempQian.GetComponent<SkeletonGraphic>().AnimationState.
                    SetAnimation(0, "zhaoqian0.5", false).Complete += (v) =>
                    {
                        GameObject.Destroy(tempQian);
                    };
                });
            }
            else if (currentChoiceTarget == okbutton)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // The tolerance of 0.1 absorbs float rounding in sums of 0.5 steps. For example,
                // an expected 6.5 given as 5 + 1 + 0.5 passes.
                if (Mathf.Abs(shizhaoFloat - yinzhaoFloat) < 0.1f)
                {
                    OnAnswerCorrect();
                }
                else
                {
                    OnAnswerError();
                }
            }
            else if (currentChoiceTarget == clearButton)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // Clearing resets only the given amount. The expected change and prices stay as
                // they are.
                shizhaoFloat = 0f;
                shizhao.GetComponent<Text>().text = shizhaoFloat.ToString();
                RestartGame();
            }
        }
        #endregion
        #region 动画 和答案统计系统
        public void HideAllCursor()
        {
            // Clearing currentCursor also keeps Update's unpause branch from showing the cursor
            // again.
            cursor1.SetActive(false);
            currentCursor = null;
        }

        public void OnAnswerCorrect()
        {
            // 正确动画
            this.DoAndDelayShowGameObject(lizidonghua,()=> {
                SingletonMono<SoundMgr>.Instance.PlayClip("T13L1ZhengqueLizi");
                lizidonghua.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                this.DelayDo(() => { lizidonghua.SetActive(false); }, 2f);
            });
            isReIntroduce = false;
            reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();
            
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                // Outside PK the correct counter rises and any pending replay is cancelled, so
                // NextGame advances the round.
                currectCount++;
                ReAnswer = false;
            }
            if (gameLayer == 1)
            {
                baicai.SetActive(false);
                wanjuche.SetActive(false);
                PlaySoundRenwuZoulu();
                gou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                ti1Daizi.SetActive(true);
                this.DelayDo(() => {
                    ti1Daizi.SetActive(false);
                }, 0.5f);
            }
            else if (gameLayer == 2)
            {
                regou.SetActive(false);
                niunai.SetActive(false);
                PlaySoundRenwuZoulu();
                bao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                ti2Daizi.SetActive(true);
                this.DelayDo(() => {
                    ti2Daizi.SetActive(false);
                }, 0.5f );
            }
            else if (gameLayer == 3)
            {
                chengzhi.SetActive(false);
                qiu.SetActive(false);
                PlaySoundRenwuZoulu();
                xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                ti3Daizi.SetActive(true);
                this.DelayDo(() => {
                    ti3Daizi.SetActive(false);
                }, 0.5f);
            }

            float delay = 1f;
            this.DelayDo(() => {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
                }, delay);
            float delay2 = 1.5f;
            this.DelayDo(() => {
                // gameLayer + 1 <= 3 holds only for rounds 1 and 2, so the till stays open after
                // the last round and in PK.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    shouyinji_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanbi", false);
                }
                    
                float delay3 = 1f;
                this.DelayDo(() => { 
                    shizhaoFloat =0f;
                    shizhao.GetComponent<Text>().text = "0";
                    NextGame();
                }, delay3);
            }, delay + delay2);
        }

        public void OnAnswerError()
        {
            // A wrong answer leaves the cursor and the round's goods in place. After 2 seconds, or
            // 3 in PK, the given amount is reset and NextGame runs. Outside PK, NextGame then
            // replays the same round because ReAnswer is set.
            StopSoundDetal();
            
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            if (gameLayer == 1)
            {
                PlaySoundNanrenKu();
                gou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                this.DelayDo(() => {
                    gou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                },2f);
            }
            else if(gameLayer == 2)
            {
                // Round 2 plays the female cry clip, and rounds 1 and 3 play the male one. The
                // customer returns to idle after 2 seconds.
                PlaySoundNvrenKu();
                bao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                this.DelayDo(() => {
                    bao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                },2f);
            }
            else if(gameLayer==3)
            {
                PlaySoundNanrenKu();
                xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                this.DelayDo(() => {
                    xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                },2f);
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            float delay = 2f;
            if (isPKModel)
            {
                delay = 3f;
            }
            this.DelayDo(() => {
            shizhaoFloat =0f;
            shizhao.GetComponent<Text>().text = "0";
            NextGame();
            }, delay);
        }

        #endregion
        #region 其他处理逻辑
        private void DoTipContent()
        {
            // DoTipContent and StopTipContent only write log lines.
            UnityEngine.Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        #endregion



        #region 骨骼动画处理
        public void SetCanChoice()
        {
            // canChoice is the single switch that Update and every pointer or click handler check
            // before acting.
            canChoice = true;
        }
        public void SetCannotChoice()
        {
            canChoice = false;
        }
        private void SetDefaultSpineAnimation(GameObject g)
        {
            // Returns the skeleton to its setup pose and clears all tracks. It does nothing when
            // the SkeletonGraphic has no Skeleton yet.
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }
        #endregion
        #region PK模式
        private bool IsPKMode()
        {
            // Besides returning the mode, the PK branch stores the round index in pkRound. Review,
            // daily task and unlisted modes all count as non-PK.
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }
        #endregion
        #region 动画播放辅助函数

        private void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            // The first localPosition seen for an object is stored and passed on every later call.
            // A new DelayPlayer component is added to the object on each call.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            // This variant adds its own DelayPlayer but passes no stored position.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        // 考虑到GameBasePanel是继承于Monobehaviour的，所以使用扩展方法就不可以了，我们需要一个对象去执行协程方法

        private DelayPlayer DelayDo(System.Action action, float v)
        {
            // Each call adds another DelayPlayer component to the panel. The returned component is
            // the one running this callback.
            DelayPlayer delayplayer = base.gameObject.AddComponent<DelayPlayer>();
            return delayplayer.DelayDo(action, v);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // DOTween.KillAll stops every active tween, not only those started by this panel.
            DOTween.KillAll();
            OtherEx.Clear();
        }
        #endregion
        #region 通用游戏逻辑 识别指向物体 对有规律的物体
        /// <summary>
        /// 所有可被光标点击的物体数据
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// 上一次选择的物体
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// 初始化做题的数据
        /// </summary>
        private void InitLayerChecks()
        {
            // Must be called before AddCheckTarget, which indexes this dictionary. Each StartGame
            // method rebuilds it.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // The layer list is created on first use. A target already in the list is not added
            // twice.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        private void RemoveCheckTarget(GameObject gameObject)
        {
            // The target is removed from the first layer found to contain it, and the loop stops
            // there.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Requires currentLayer to be a key, which SetDefaultInputObject sets. Returns the
            // target nearest to lastCheck by squared world distance, or null when lastCheck is the
            // layer's only entry.
            List<GameObject> allOtherTargets = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;
            foreach (GameObject candidate in allOtherTargets)
            {
                if (candidate != lastCheck)
                {
                    Vector3 direct = candidate.transform.position - lastCheck.transform.position;
                    float distance = Vector3.SqrMagnitude(direct);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestTarget = candidate;
                    }
                }
            }
            return nearestTarget;
        }

        private void SetDefaultInputObject(GameObject g)
        {
            // and lastCheck 
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
            currentChoiceTarget = g;

        }

        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Same nearest search as GetNearestCheckTarget, but it also makes the result the
            // current choice, which may be null.
            List<GameObject> allOtherTargets = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;
            foreach (GameObject candidate in allOtherTargets)
            {
                if (candidate != lastCheck)
                {
                    Vector3 direct = candidate.transform.position - lastCheck.transform.position;
                    float distance = Vector3.SqrMagnitude(direct);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestTarget = candidate;
                    }
                }
            }
            // 设置高亮物体
            currentChoiceTarget = nearestTarget;
            return nearestTarget;
        }

        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> allOtherTargets = inputLayerChecks[currentLayer];
            // Candidates must lie within angleOfCheck of the pressed direction, and the nearest of
            // those wins. With lastCheck at (0,0) and Right pressed, (100,50) normalises to
            // (0.894, 0.447), and its dot of 0.894 beats 0.5. (30,100) gives 0.287 and is skipped.
            float constrainAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;
            foreach (GameObject candidate in allOtherTargets)
            {
                if (candidate != lastCheck)
                {
                    Vector3 direct = candidate.transform.position - lastCheck.transform.position;
                    Vector3 normDirect = Vector3.Normalize(direct);
                    float cos = Vector3.Dot(normDirect, inputDirection);

                    if (cos > constrainAngle)
                    {
                        float distance = Vector3.SqrMagnitude(direct);

                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearestTarget = candidate;
                        }
                    }
                }
            }
            // lastCheck becomes the new selection. When nothing qualifies, Up falls back to
            // okbutton, and any other direction returns the unchanged lastCheck.
            if (nearestTarget != null)
                lastCheck = nearestTarget;
            else if (inputDirection == Vector3.up)
            {
                lastCheck = okbutton;
            }
            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates each listed object. Start uses it to hide everything that enters during
            // the rounds.
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                // Applies the premultiplied-alpha Spine shader to every listed object, each of
                // which needs a SkeletonGraphic.
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        #endregion
    }

}
