/*
 * Runs a three-round ordering game on a UI panel. ShowTitle plays the title and, four seconds
 * later, calls NextGame, which dispatches to StartGame1, StartGame2 or StartGame3 by gameLayer.
 * Each round draws four distinct increasing integers, decides whether they must be picked in
 * ascending or descending order, and shuffles them onto four clickable texts. The player picks by
 * click or by arrow keys plus Enter, and after four picks OnChoiceGame1 compares the pick order
 * with rightAnswerList. A correct order calls OnAnswerCorrect, which advances the round, and a
 * wrong one calls OnAnswerError, which replays it; meanwhile Update makes the active diji objects
 * fire bullets on random timers. All delays run through SDelayPlayer, which Update advances only
 * while the game isn't paused, and PK mode plays one round chosen by pkRound and then reports Win
 * or Lose to PkQuestionMgr.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// 19.空中射击快速比较
    /// </summary>
    public class GamePrimaryT27L4 : GameBasePanel
    {
        #region Parameters

        /// <summary>
        /// title is shown alone while ShowTitle plays the name clip; four seconds later it is
        /// hidden and gameContent is activated in its place.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// The only cursor object. HightLightTarget moves it onto the current selection,
        /// HideAllCursor deactivates it and clears currentCursor, and Update hides or shows
        /// whatever currentCursor holds when the pause state changes.
        /// </summary>
        public GameObject cursor1;

        /// <summary>
        /// Sound keys passed to SoundMgr. gameIntroduceString starts as a fixed key but each
        /// StartGame method overwrites it with tipString, so PlaySoundDetal and StopSoundDetal then
        /// address the current round's rule clip.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT27L4";//游戏名字
        private string gameIntroduceString = "PrimaryIntroduceT27L4";//游戏介绍语音
        private string choiceObjectString = "T7L4ChoiceItem";//T27L4 选择对象播放
        private Stopwatch stopwatch = new Stopwatch ();

        #region Shader动画 参数与相关函数 和 共享参数,全局性质。
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// Shared delay scheduler. Start replaces any assigned value with a new instance, and
        /// Update advances it with Time.deltaTime only after its pause check. Every DelayDo
        /// callback in this class therefore freezes while the game is paused, and OnDestroy stops
        /// all pending states.
        /// </summary>
        public STimeStateTracker SDelayPlayer;//全局的延时执行类

        /// <summary>
        /// Shown for two seconds by OnAnswerError after a wrong order; gongxiGuoguan below is shown
        /// for two seconds by OnAnswerCorrect.
        /// </summary>
        public GameObject tiaozhanShibai;//失败图片(流程必需)
        public GameObject gongxiGuoguan;//祝贺过关图片(流程必需)

        private Canvas canvas;
        /// <summary>
        /// Kept in a field so the same delegate can be passed to RegisterGetPauseEvent; it sets
        /// Time.timeScale to 0 on pause and back to 1 on resume.
        /// </summary>
        private Action<bool> onpauseEvent;

        /// <summary>
        /// Seconds of idle time before DoTipContent runs. Update counts tipCurrentTime while tip is
        /// on and doTip is off, so the tip fires at most once until PauseTip or ReTip resets the
        /// counters.
        /// </summary>
        private float tipMaxTime = 10.0f;

        /// <summary>
        /// bg1 and bg2 are the two halves of the scrolling background driven by backgroundMove;
        /// each is 1280 local units wide in that layout.
        /// </summary>
        public GameObject bg;
        public GameObject bg1;
        public GameObject bg2;

        public GameObject shuzi1Text;
        public GameObject shuzi2Text;
        public GameObject shuzi3Text;
        public GameObject shuzi4Text;

        /// <summary>
        /// Local positions of the health bars captured once in Start. Each StartGame method writes
        /// them back so shakes applied by ReduceHealth don't carry over into the next round.
        /// </summary>
        private List<Vector3> basePositions;
        /// <summary>
        /// Objects faded by HideAllSceneObjs and restored by ShowAllSceneObjs. Start fills it,
        /// SpwanBullet appends every bullet, and destroyed entries are removed lazily when either
        /// fade method meets them as null.
        /// </summary>
        private List<GameObject> sceneObjs;
        /// <summary>
        /// One ClickContent per clickable text, created by AddClickEvent. SetCanChoice and
        /// SetCannotChoice switch all of them together with canChoice.
        /// </summary>
        private List<ClickContent> clickContents;

        /// <summary>
        /// Rule clip key chosen per round by the ascending or descending draw; it is copied into
        /// introduceString and gameIntroduceString when the round's intro completes.
        /// </summary>
        private string tipString = string.Empty;
        private string introduceString = string.Empty;
        /// <summary>
        /// Current round, 1 to 3. NextGame increments it in normal mode, so the failure paths
        /// decrement it first to make NextGame replay the same round; a value of 4 or more makes
        /// NextGame end the game.
        /// </summary>
        private int gameLayer = 0;

        /// <summary>
        /// PKResult is written by the answer and health paths and read by NextGame on its second
        /// call in PK mode. When ReAnswer is set, NextGame routes to RestartGame instead of
        /// starting a round; the answer paths here clear it.
        /// </summary>
        bool PKResult;
        bool ReAnswer;

        /// <summary>
        /// Tip timer state: tip enables counting, doTip marks that the tip already fired, and
        /// tipCurrentTime accumulates seconds toward tipMaxTime.
        /// </summary>
        bool tip = false;
        bool doTip = false;
        float tipCurrentTime;

        /// <summary>
        /// PK mode calls NextGame twice: the first call (playedPK false) starts the chosen round,
        /// the second reports PKResult.
        /// </summary>
        bool playedPK = false;

        private Dictionary<GameObject,GameObject> remapCursor;

        /// <summary>
        /// Key into inputLayerChecks used for arrow navigation; it stays -1 until
        /// SetDefaultInputObject finds the object in some layer.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// The four number texts in fixed order; AfterGameInit highlights element 0 when a fresh
        /// round becomes choosable.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// lastCheck is the origin for arrow navigation, updated by clicks, SetDefaultInputObject
        /// and GetNextInputObject. currentChoiceTarget is what Enter submits.
        /// </summary>
        private GameObject lastCheck;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;

        /// <summary>
        /// Half-angle in degrees of the cone arrow keys search in. cos 60° is 0.5, so a candidate
        /// counts only when the normalized offset's dot product with the key direction exceeds 0.5.
        /// </summary>
        private float angleOfCheck = 60;
        /// <summary>
        /// While true, Update stops after ticking the scheduler and clicks are ignored; Start sets
        /// it false before the first round.
        /// </summary>
        private bool isPrologue;
        private bool playPrologue = true;
        /// <summary>
        /// Created on the first round only; the null check in each StartGame method keeps later
        /// rounds from stacking more looping tweens.
        /// </summary>
        private List<Tweener> backgroundTweens;
        private float backgroundMoveSpeed = 1000;

        public GameObject feichuan;
        public GameObject shuzi1;
        public GameObject shuzi2;
        public GameObject shuzi3;
        public GameObject shuzi4;

        public GameObject diji1;
        public GameObject diji2;
        public GameObject diji3;
        public GameObject diji4;
        public GameObject diji5;
        public GameObject diji6;
        /// <summary>
        /// The diji objects taking part in the current round: 4 in round 1, 5 in round 2, all 6 in
        /// round 3. OnAnswerCorrect explodes, hides and then clears them.
        /// </summary>
        List<GameObject> currentDijis;

        public GameObject baozha;
        public GameObject tishi;

        /// <summary>
        /// Health bar root and its segments. ReduceHealth shows the first hp/5 segments, so 20
        /// segments cover hp 100.
        /// </summary>
        public GameObject shengmingRoot;
        public List<GameObject> shengmingValues;
        private int hp = 100;

        /// <summary>
        /// Parallel lists: index i in all three refers to the same firing object, its elapsed time
        /// since the last shot, and the random threshold for its next shot. maxHitTime is the
        /// per-round base interval those thresholds scatter around.
        /// </summary>
        List<GameObject> startHitMap;
        List<float> startHitTime;
        List<float> startMaxHitTime;
        float maxHitTime;

        /// <summary>
        /// rightAnswerList holds the four values in the order they must be picked; rightChoicedList
        /// records the distinct values picked so far, in pick order.
        /// </summary>
        private List<int> rightAnswerList;
        private List<int> rightChoicedList;

        /// <summary>
        /// Frame textures and text colors for unpicked (Weixuan) and picked (Yixuan) options; new
        /// sprites are built from the textures each round and on each pick.
        /// </summary>
        public Texture2D kuangWeixuan;
        public Texture2D kuangYixuan;


        public Color yanseWeixuan;
        public Color yanseYixuan;

        /// <summary>
        /// Gates bullet firing in Update; DoGameProgress sets it when a round becomes choosable,
        /// and the answer paths clear it.
        /// </summary>
        bool startFire;

        /// <summary>
        /// When set, Update replays introduceString every 10 seconds of game time; reIntroduceTime
        /// carries the remainder between replays.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0;

        public bool isGameStart = false;

        /// <summary>
        /// Template cloned by SpwanBullet; the template itself is never moved.
        /// </summary>
        public GameObject jiguang;


        public GameObject huidazhengque_texiao;
        public GameObject huidacuowu_texiao;
        public GameObject feichuan_spine;

        public List<GameObject> yanwus;

        /// <summary>
        /// ReduceHealth runs its zero-health failure sequence only while this is false.
        /// OnAnswerError sets it true and each StartGame method resets it.
        /// </summary>
        private bool isdeath = false;

        /// <summary>
        /// Master input switch for both clicks and keyboard; changed only through SetCanChoice and
        /// SetCannotChoice.
        /// </summary>
        private bool canChoice = false;

        /// <summary>
        /// Round index from PkQuestionMgr: 1 plays round 1, 2 plays round 2, any other value plays
        /// round 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel = false;

        /// <summary>
        /// Remembers the first local position seen for each object passed to
        /// DoAndDelayShowGameObject, so later calls reuse that position rather than wherever the
        /// object has since moved.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        //检查的层次
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        #endregion

        #endregion

        #region Functions

        /// <summary>
        /// 语音播报
        /// </summary>
        public void PlaySoundDetal()
        {
            // Plays gameIntroduceString once at full volume; because the StartGame intros assign
            // tipString to it first, this plays the current round's rule clip.
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false, 1);
        }
        /// <summary>
        /// 播放选择物体入场声音（流程必须，缺少此函数方法编译时）
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false, 1);
        }
        /// <summary>
        /// 关闭语音播报
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        /// <summary>
        /// 获取Canvas组件,因为UI元素层级关系复杂，可能遇到多层canvas的情况，所以找到父节点的时候，找不到继续找，直到找到Canvas组件.
        /// </summary>
        /// <returns></returns>
        private Canvas getCanvas()
        {
            // Walks up the parent chain until a Canvas is found and caches it. Precondition: some
            // ancestor must carry a Canvas, since the loop has no other exit.
            if (canvas == null)
            {
                var p = gameObject.transform.parent;
                while (true)
                {
                    var canvasComponent = p.GetComponent<Canvas>();
                    if (canvasComponent != null)
                    {
                        break;
                    }
                    else
                    {
                        p = p.transform.parent;
                    }
                }
                canvas = p.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }

        }

        /// <summary>
        /// 全屏显示对象
        /// </summary>
        /// <param name="g"></param>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            // Divides screen pixels by the canvas scale so the rect fills the screen in canvas
            // units; a 1920x1080 screen at scaleFactor 1.5 gives a sizeDelta of 1280x720.
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / (getCanvas().scaleFactor);
        }

        /// <summary>
        /// 背景移动方法
        /// </summary>
        /// <param name="moveSpeed"></param>
        public List<Tweener> backgroundMove(float moveSpeed)
        {
            // Builds two looping linear tweens, each moving one background from x -1280 to 1280 in
            // 2560/moveSpeed seconds; at speed 300 one pass takes about 8.53 seconds. Both are
            // played before returning so the caller can keep them.
            List<Tweener> tweeners = new List<Tweener>();
            float t1 = 0;
            Tweener tween1 = null;
            bg1.transform.localPosition = new Vector3(-1280, 0, 0);
            t1 = (2560) / moveSpeed;
            tween1 = bg1.transform.DOLocalMove(new Vector3(1280, 0, 0), t1)
                .SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1);
            // Jumps the first tween to its midpoint, x 0, while the second starts at -1280. The
            // halves stay 1280 apart, so when one restarts at -1280 the other sits at 0 and the
            // view stays covered.
            tween1.Goto(t1 * 0.5f, true);
            tweeners.Add(tween1);

            bg2.transform.localPosition = new Vector3(-1280, 0, 0);
            t1 = (2560) / moveSpeed;
            Tweener tween2 = bg2.transform.DOLocalMove(new Vector3(1280, 0, 0), t1)
                .SetEase(Ease.Linear).SetEase(Ease.Linear).SetLoops(-1);
            tweeners.Add(tween2);

            for (int i = 0; i < tweeners.Count; i++)
            {
                tweeners[i].Play();
            }
            return tweeners;
        }

        /// <summary>
        /// 全部对象隐藏
        /// </summary>
        public void HideAllSceneObjs()
        {
            // Fades every live entry's Graphic to alpha 0 over one second; each entry needs a
            // Graphic component. A destroyed entry compares equal to null, is removed, and i is
            // stepped back so the element shifted into its slot is not skipped.
            for (int i = 0; i < sceneObjs.Count; i++)
            {
                if (sceneObjs[i] != null)
                {
                    sceneObjs[i].GetComponent<Graphic>().DOFade(0, 1);
                }
                else
                {
                    sceneObjs.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// 全部对象恢复
        /// </summary>
        public void ShowAllSceneObjs()
        {
            for (int i = 0; i < sceneObjs.Count; i++)
            {
                if (sceneObjs[i] != null)
                {
                    // Same traversal as HideAllSceneObjs, but with zero duration so alpha returns
                    // to 1 at once.
                    sceneObjs[i].GetComponent<Graphic>().DOFade(1, 0);
                }
                else
                {
                    sceneObjs.RemoveAt(i);
                    i--;
                }
            }
        }

        #endregion

        /// <summary>
        /// Attaches a click handler to a number text. Clicks are dropped while paused, while choice
        /// is locked, or during the prologue; otherwise the text becomes lastCheck and the current
        /// selection, is highlighted, and 0.2 seconds later is submitted to OnChoiceGame1. The
        /// clickable starts disabled until SetCanChoice runs.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            if (clickContents == null)
            {
                clickContents = new List<ClickContent>();
            }
            ClickContent clickContent = g.AddClickEvent().OnClick(() =>
            {
                // canLogicClick is set when the click must be rejected, despite its name.
                var canLogicClick = false;
                {
                    if (isPause)
                    {
                        canLogicClick = true;
                    }
                    if (!canChoice)
                    {
                        canLogicClick = true;
                    }
                    if (canLogicClick)
                    {
                        return;
                    }
                }
                {
                    if (isPrologue)
                    {
                        return;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    lastCheck = g;
                    currentChoiceTarget = g;
                    HightLightTarget(g);
                }


                // Input is locked before the delayed submission so a second click in the 0.2
                // second gap cannot queue another pick.
                SetCannotChoice();
                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.2f);

            }).SetCanClick(false);
            this.clickContents.Add(clickContent);
        }
        protected override void Start()
        {
            // The four number texts are the only clickables; their handlers exist from the start
            // but stay disabled until a round calls SetCanChoice.
            AddClickEvent(shuzi1Text);
            AddClickEvent(shuzi2Text);
            AddClickEvent(shuzi3Text);
            AddClickEvent(shuzi4Text);

            // Everything the failure paths fade out and the StartGame methods fade back in; yanwus
            // objects are hidden here and only shown on failure.
            sceneObjs = new List<GameObject>();
            sceneObjs.Add(feichuan_spine);
            foreach (var item in yanwus)
            {
                item.SetActive(false);
                sceneObjs.Add(item);
            }
            sceneObjs.Add(shuzi1);
            sceneObjs.Add(shuzi2);
            sceneObjs.Add(shuzi3);
            sceneObjs.Add(shuzi4);
            sceneObjs.Add(shuzi1Text);
            sceneObjs.Add(shuzi2Text);
            sceneObjs.Add(shuzi3Text);
            sceneObjs.Add(shuzi4Text);
            sceneObjs.Add(diji1);
            sceneObjs.Add(diji2);
            sceneObjs.Add(diji3);
            sceneObjs.Add(diji4);
            sceneObjs.Add(diji5);
            sceneObjs.Add(diji6);

            // Captured before any shake can move the segments.
            basePositions = new List<Vector3>();
            for (int i = 0; i < shengmingValues.Count; i++)
            {
                basePositions.Add(shengmingValues[i].transform.localPosition);
            }

            #region Shader动画流程执行
            // Must exist before ShowTitle schedules its first delayed call.
            SDelayPlayer = new STimeStateTracker();//游戏执行.
            // Only logs when the MaskArea2 component is absent; startup continues either way.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            //Shader动画参数
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            #endregion

            // Timescale 0 also halts DOTween tweens that run on scaled time, alongside the
            // scheduler freeze in Update.
            onpauseEvent = (ispause) =>
            {
                if (ispause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            };
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();

            isPrologue = false;
            InitLayerChecks();

            // IsPKMode also sets pkRound, so it has to run before ShowTitle leads into NextGame.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// 点击事件开启.
        /// </summary>
        public void ShowTitle()
        {
            // Starts looping background music and the name clip, then after four scheduler seconds
            // swaps the title for the game content and calls NextGame, which starts round 1 in
            // normal mode.
            title.SetActive(true);
            //播放游戏名称
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false, 1);
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4);
        }

        /// <summary>
        /// 初始化全部游戏状态
        /// </summary>
        public void InitAllGameStates()
        {

        }


        /// <summary>
        /// Central round dispatcher, called after the title and after every correct or failed
        /// round. In normal mode gameLayer counts up: 0→1 starts round 1, a win on round 3 makes it
        /// 4 and sends the score. Failure paths decrement first, so 2→1→2 replays round 2.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // A fresh cursor map is created on every call.
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Restarts the idle tip countdown if tips were running when the round changed.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {
                RestartGame();
            }
            else if (isPKModel)
            {
                // First PK call: starts exactly one round chosen by pkRound and fixes gameLayer to
                // match, so that round's difficulty settings apply.
                if (playedPK == false)
                {
                    playedPK = true;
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
                    // Second PK call, after a round ends, hands the outcome to PkQuestionMgr
                    // instead of starting another round.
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
                    // Reached once gameLayer passes 3 in normal mode.
                    GameOverSendScore();
                }

            }
        }


        /// <summary>
        /// 重做游戏
        /// </summary>
        public void RestartGame()
        {
            // Resumes the same round without drawing new numbers: replays the rule clip,
            // re-enables choice and tips, and re-highlights currentChoiceTarget through
            // AfterGameInit's continue branch.
            PlaySoundDetal();
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 高亮显示默认游戏对象
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            // Plays the confirm sound only on request, then moves cursor1 onto the target, starts
            // its animation and records the target as the current selection. The per-layer
            // branches do nothing.
            if (!playEffectChoice)
            {

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }

            if (gameLayer == 1)
            {

            }
            if (gameLayer == 2)
            {

            }
            if (gameLayer == 3)
            {

            }

            currentCursor = cursor1;
            // World position is copied first and the offset applied in local units, so the cursor
            // sits 80 right and 70 below the target in its parent's space.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(80, -70, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            // Moving the target to last sibling makes the UI draw it above the other options.
            defaultTarget.transform.SetAsLastSibling();

        }
        public void DoGameProgress()
        {
            startFire = true;
        }
        /// <summary>
        /// 发光结束，允许做选择
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // Starts bullet firing and the tip timer, sets the arrow-navigation origin and
            // highlights it, then unlocks input. A fresh round highlights toShowList[0];
            // continueGame keeps currentChoiceTarget. The parameter hides the field, and the
            // StartGame methods pass 1 here in every round.
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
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
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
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
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            // A value outside 1 to 3 skips the highlight but still unlocks input.
            SetCanChoice();

        }
        //小工具lib
        //随机打乱游戏对象的顺序
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Shuffles objects by swapping their positions. Random draws move items from the
            // caller's list into toShowList, which empties the caller's list, then each slot's
            // original position is handed out in draw order: A,B,C at p1,p2,p3 drawn as C,A,B puts
            // C at p1, A at p2 and B at p3.
            var oldPosition = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                oldPosition.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int j = gameObjects.Count, k = 0; j > 0; j--, k--, k++)
            {
                int index = UnityEngine.Random.Range(0, j);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < oldPosition.Count; i++)
            {
                toShowList[i].transform.position = oldPosition[i];
            }
        }

        private void prologue()
        {

        }
        /// <summary>
        /// 扣血使用的方法
        /// </summary>
        public void ReduceHealth(Vector3 baozhaPoint)
        {
            // Spawns an explosion clone at the given point, plays its sound, and destroys the
            // clone three scheduler seconds later; the health bar is activated on first hit.
            GameObject newBaozha = GameObject.Instantiate(baozha, baozha.transform.parent);
            newBaozha.transform.position = baozhaPoint;
            newBaozha.SetActive(true);
            newBaozha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Baozha", false, 0.3f);
            SDelayPlayer.DelayDo(() =>
            {
                GameObject.Destroy(newBaozha);
            }, 3);
            //启用血量判断
            if (!shengmingRoot.activeSelf)
            {
                shengmingRoot.SetActive(true);
            }

            // Each hit costs 2 hp in every round, clamped at 0. Segments up to index hp/5-1 stay
            // visible: hp 100 shows indices 0–19, hp 98 gives 98/5-1 = 18 so index 19 hides, and
            // hp 0 gives -1 so all hide. The last visible segment shakes.
            if (isGameStart)
            {
                if (gameLayer == 1)
                {
                    hp = hp - (2);
                }
                else if (gameLayer == 2)
                {
                    hp = hp - (2);

                }
                else if (gameLayer == 3)
                {
                    hp = hp - (2);
                }
                if (hp < 0)
                {
                    hp = 0;
                }
                int hp1 = hp / 5 - 1;
                for (int i = 0; i < shengmingValues.Count; i++)
                {
                    if (i <= hp1)
                    {
                        shengmingValues[i].SetActive(true);
                    }
                    else
                    {
                        shengmingValues[i].SetActive(false);
                    }
                    if (i == hp1)
                    {
                        shengmingValues[i].transform.DOShakePosition(0.3f, new Vector3(1, 0, 0) * 10, 10, 90, false, true);
                    }
                }
            }
            // Zero health ends the round as a failure, but only once: isdeath blocks it after an
            // answer error, and isGameStart is cleared here so later hits skip both blocks.
            if (isdeath == false)
            {
                if (isGameStart == true)
                {
                    if (hp == 0)
                    {
                        // The image starts at near-zero red alpha and pulses toward 0.5 for four
                        // yoyo loops, two visible flashes.
                        particleArea.GetComponent<Image>().color = new Color(1, 0, 0, 0.01f);
                        particleArea.GetComponent<Image>().DOFade(0.5f, 0.5f).SetLoops(4, LoopType.Yoyo);
                        SetCannotChoice();
                        HideAllCursor();
                        for (int i = 0; i < yanwus.Count; i++)
                        {
                            yanwus[i].SetActive(true);
                            yanwus[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "yanwu", true);
                        }
                        isGameStart = false;
                        errorCount++;
                        StopSoundDetal();
                        if (isPKModel)
                        {
                            PKResult = false;
                        }
                        else
                        {
                            errorCount++;
                            ReAnswer = false;
                        }
                        SingletonMono<SoundMgr>.Instance.PlayError();

                        // Plays the cuo animation on ox_spine through a DelayPlayer component
                        // added to it.
                        DoAndDelayShowGameObject(ox_spine, () =>
                        {
                            ox_spine.GetComponent<Animator>().Play("cuo");
                        });
                        // 1.5 seconds after death: in normal mode wait 1 second, hide health and
                        // fade the scene, then after 2 more seconds decrement gameLayer so
                        // NextGame replays the round. In PK mode, after 2 seconds NextGame reports
                        // Lose, since playedPK is already set.
                        SDelayPlayer.DelayDo(() =>
                        {
                            float waitToRestartGame = 2;
                            {
                                if (isPKModel)
                                {
                                    waitToRestartGame = 2;
                                }
                                else
                                {

                                }
                            }
                            {
                                if (!isPKModel)
                                {
                                    SDelayPlayer.DelayDo(() =>
                                    {
                                        shengmingRoot.SetActive(false);
                                        HideAllSceneObjs();
                                        SDelayPlayer.DelayDo(() =>
                                        {
                                            gameLayer--;
                                            NextGame();
                                        }, waitToRestartGame);
                                    }, 1f);
                                }
                                else
                                {
                                    SDelayPlayer.DelayDo(() =>
                                    {
                                        shengmingRoot.SetActive(false);
                                        HideAllSceneObjs();
                                        NextGame();
                                    }, waitToRestartGame);
                                }
                            }
                        }, 1.5f);

                    }
                }
            }
        }
        /// <summary>
        /// 游戏进行的声音1
        /// </summary>
        private void PrologueSound()
        {
            // Four plays of the same clip at 1.0, 1.3, 1.6 and 1.9 seconds after the call, timed
            // on the pausable scheduler.
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Jiguang", false, 1.0f);
            }, 1f);
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Jiguang", false, 1.0f);
            }, 1.300f);
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Jiguang", false, 1.0f);
            }, 1.600f);
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Jiguang", false, 1.0f);
            }, 1.900f);
        }
        /// <summary>
        /// 第一阶段起始地方
        /// </summary>
        public void StartGame1()
        {
            // Round 1 setup, in order: reset effects and positions, draw numbers, reset option
            // visuals, register navigation targets, set timing, start the background once.
            // Everything that moves or plays sound waits for the tishi animation to finish.
            PrologueSound();
            startFire = false;
            for (int i = 0; i < yanwus.Count; i++)
            {
                yanwus[i].SetActive(false);
            }
            SetDefaultSpineAnimation(tishi);
            // float.MaxValue on x parks every diji off view while leaving it active; the intro
            // callback then places the ones used this round.
            Vector3 awayFromScreen = new Vector3(float.MaxValue, 0, 0);
            feichuan.transform.localPosition = new Vector3(-577f, 0,0);
            diji1.transform.localPosition = awayFromScreen;
            diji2.transform.localPosition = awayFromScreen;
            diji3.transform.localPosition = awayFromScreen;
            diji4.transform.localPosition = awayFromScreen;
            diji5.transform.localPosition = awayFromScreen;
            diji6.transform.localPosition = awayFromScreen;
            diji1.SetActive(true);
            diji2.SetActive(true);
            diji3.SetActive(true);
            diji4.SetActive(true);
            diji5.SetActive(true);
            diji6.SetActive(true);
            ShowAllSceneObjs();

            isdeath = false;

            for (int i = 0; i < shengmingValues.Count; i++)
            {
                shengmingValues[i].transform.localPosition = basePositions[i];
            }


            rightChoicedList = new List<int>();
            rightAnswerList = new List<int>();

            // Unity's integer Random.Range excludes its maximum, so randomrisk is 1 or 2 and
            // option1 is 10–17. Each next value starts one above the last and its cap rises by
            // one, so the four are always distinct and increasing; option1 = 17 forces 18, 19, 20.
            int randomrisk = UnityEngine.Random.Range(1, 3);
            int option1 = UnityEngine.Random.Range(10, 18);
            int option2 = UnityEngine.Random.Range(option1 + 1, 19);
            int option3 = UnityEngine.Random.Range(option2 + 1, 20);
            int option4 = UnityEngine.Random.Range(option3 + 1, 21);

            // randomrisk 1 means ascending order with one rule clip; 2 means descending order with
            // the other clip.
            if (randomrisk == 1)
            {
                tipString = "PrimaryIntroduceT27L4_3";
                rightAnswerList.Add(option1);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option4);
            }
            else
            {
                tipString = "PrimaryIntroduceT27L4_2";
                rightAnswerList.Add(option4);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option1);
            }

            // The display order is a copy of the answer order in which each slot i is swapped with
            // a random slot anywhere in the list, so the texts don't reveal the answer order.
            List<int> oldOptionarray = new List<int>();
            oldOptionarray.AddRange(rightAnswerList.ToArray());

            for (int i = 0; i < 4; i++)
            {
                int before = UnityEngine.Random.Range(0, oldOptionarray.Count);
                int temp = oldOptionarray[before];
                oldOptionarray[before] = oldOptionarray[i];
                oldOptionarray[i] = temp;
            }

            shuzi1Text.GetComponent<Text>().text = oldOptionarray[0].ToString();
            shuzi2Text.GetComponent<Text>().text = oldOptionarray[1].ToString();
            shuzi3Text.GetComponent<Text>().text = oldOptionarray[2].ToString();
            shuzi4Text.GetComponent<Text>().text = oldOptionarray[3].ToString();

            // Every option frame gets a fresh unpicked sprite with a centered pivot, undoing the
            // picked sprites from the last attempt; BoneFollowerGraphic is re-enabled on frames
            // and texts.
            shuzi1.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi1.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi2.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi3.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi4.GetComponent<BoneFollowerGraphic>().enabled = true;

            shuzi1Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi1Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi2Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi3Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi4Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4Text.GetComponent<Text>().color = yanseWeixuan;

            // Navigation data is rebuilt from scratch so removals or stale entries from the last
            // round can't leak in.
            InitLayerChecks();

            toShowList = new List<GameObject>() { shuzi1Text, shuzi2Text, shuzi3Text, shuzi4Text };
            List<GameObject> telfList = new List<GameObject>();
            telfList.AddRange(toShowList.ToArray());

            AddCheckTargets(telfList, 1);
            SetDefaultInputObject(toShowList[0]);
            // Base firing interval by round: 2 seconds in round 1, 1.5 in round 2, 1 otherwise. It
            // is read when each diji joins the firing lists.
            if (gameLayer == 1)
            {
                maxHitTime = 2;
            }
            else if (gameLayer == 2)
            {
                maxHitTime = 1.5f;
            }
            else
            {
                maxHitTime = 1f;
            }

            isGameStart = true;
            if (backgroundTweens == null)
            {
                bg1.transform.localPosition = new Vector3(0, 0, 0);
                bg2.transform.localPosition = new Vector3(-1280, 0, 0);
                backgroundTweens = backgroundMove(300);
            }

            // Runs when the non-looping tishi animation completes. It unsubscribes itself first so
            // a later completion on the same animation state cannot rerun the round intro.
            Spine.AnimationState.TrackEntryDelegate animationFinish1 = null;
            animationFinish1 = (v) =>
            {
                tishi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= animationFinish1;

                // Full health for the round; ReduceHealth draws it down from here.
                hp = 100;

                Vector3 yy1;
                Vector3 yy2;
                Vector3 yy3;
                Vector3 yy4;
                if (gameLayer == 1)
                {
                    yy1 = new Vector3(290, 192, 0);
                    yy2 = new Vector3(475, 75, 0);
                    yy3 = new Vector3(281, -46, 0);
                    yy4 = new Vector3(394, -207, 0);
                }

                else if (gameLayer == 2)
                {
                    yy1 = new Vector3(346, 247, 0);
                    yy2 = new Vector3(440, 87, 0);
                    yy3 = new Vector3(281, -17, 0);
                    yy4 = new Vector3(443, -124, 0);
                    Vector3 yy5 = new Vector3(201, -223, 0);
                    
                }
                else
                {
                    yy1 = new Vector3(347, 271, 0);
                    yy2 = new Vector3(446, 142, 0);
                    yy3 = new Vector3(281, 86, 0);
                    yy4 = new Vector3(449, -51, 0);
                    Vector3 yy5 = new Vector3(249, -102, 0);
                    Vector3 yy6 = new Vector3(371, -217, 0);
                }

                // Round 1 uses four of the six: two random removals. Survivors keep their list
                // order and are paired by index with the four target positions.
                currentDijis = new List<GameObject>() { diji1, diji2, diji3, diji4, diji5, diji6 };
                for (int i = 0; i < 2; i++)
                {
                    int index = UnityEngine.Random.Range(0, currentDijis.Count);
                    currentDijis.RemoveAt(index);
                }

                List<Vector3> yys = new List<Vector3>() { yy1, yy2, yy3, yy4};

                startHitMap = new List<GameObject>();
                startHitTime = new List<float>();
                startMaxHitTime = new List<float>();

                // Each diji starts 720 units right of its target and eases in over 2 seconds,
                // staggered 0.5 seconds apart. After arriving and a random 0–1 second wait it
                // joins the firing lists, with elapsed time already at maxHitTime and a threshold
                // within ±0.5 of it.
                for (int i = 0; i < currentDijis.Count; i++)
                {
                    var diji = currentDijis[i];
                    diji.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    Vector3 yy = yys[i];
                    diji.transform.localPosition = yy + new Vector3(720, 0, 0);
                    diji.transform.DOLocalMove(yy, 2)
                        .SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            SDelayPlayer.DelayDo(() =>
                            {
                                // Starting the elapsed time at maxHitTime means about half the
                                // diji fire on the next Update: with maxHitTime 2, a threshold of
                                // 1.7 fires at once, one of 2.3 fires after 0.3 seconds.
                                startHitMap.Add(diji);
                                startHitTime.Add(maxHitTime);
                                startMaxHitTime.Add(UnityEngine.Random.Range(maxHitTime - 0.5f, maxHitTime + 0.5f));
                            }, UnityEngine.Random.Range(0f, 1f));
                        }).SetDelay(i * 0.5f);
                }

                Debug.Log("播放游戏规则:" + tipString);
                // Three seconds after the intro the options fade in and AfterGameInit unlocks
                // input and starts firing.
                SDelayPlayer.DelayDo(() =>
                {
                    shuzi1.GetComponent<Animator>().Play("fadeIn");
                    shuzi2.GetComponent<Animator>().Play("fadeIn");
                    shuzi3.GetComponent<Animator>().Play("fadeIn");
                    shuzi4.GetComponent<Animator>().Play("fadeIn");

                    shuzi1Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi2Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi3Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi4Text.GetComponent<Animator>().Play("fadeIn");

                    AfterGameInit(1);
                }, 3);
                // The ship restarts further left than the parked position set earlier and eases to
                // the center over 2 seconds, then loops its idle animation.
                feichuan.transform.localPosition = new Vector3(-707f, 0, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4HuojianFei", false, 1);
                feichuan.transform.DOLocalMove(new Vector3(0, 0, 0), 2)
                    .SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        feichuan.transform.Find("feichuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    });
                {
                    // Publishes the round's rule clip to the fields used for replay and playback,
                    // clears pending tips and plays the rule clip.
                    isReIntroduce = false;
                    introduceString = tipString;
                    gameIntroduceString = tipString;
                    PauseTip();
                    PlaySoundDetal();
                    var bgm_t = 0f;
                    bg1.transform.localPosition = new Vector3(0, 0, 0);
                    bg2.transform.localPosition = new Vector3(1280, 0, 0);
                }
            };
            // Starts the chain: two flight sounds and the one-shot tishi animation whose
            // completion runs the intro callback above.
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly", false, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly2", false, 1);
            tishi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tishi", false).Complete += animationFinish1;
        }

        /// <summary>
        /// 第二阶段起始地点
        /// </summary>
        public void StartGame2()
        {
            // Same flow as StartGame1 with larger numbers, five active diji and a later option
            // fade-in.
            PrologueSound();
            for (int i = 0; i < yanwus.Count; i++)
            {
                yanwus[i].SetActive(false);
            }
            SetDefaultSpineAnimation(tishi);
            Vector3 awayFromScreen = new Vector3(float.MaxValue, 0, 0);
            feichuan.transform.localPosition = new Vector3(-577f, 0,0);
            diji1.transform.localPosition = awayFromScreen;
            diji2.transform.localPosition = awayFromScreen;
            diji3.transform.localPosition = awayFromScreen;
            diji4.transform.localPosition = awayFromScreen;
            diji5.transform.localPosition = awayFromScreen;
            diji6.transform.localPosition = awayFromScreen;
            diji1.SetActive(true);
            diji2.SetActive(true);
            diji3.SetActive(true);
            diji4.SetActive(true);
            diji5.SetActive(true);
            diji6.SetActive(true);
            ShowAllSceneObjs();

            isdeath = false;

            for (int i = 0; i < shengmingValues.Count; i++)
            {
                shengmingValues[i].transform.localPosition = basePositions[i];
            }

            rightChoicedList = new List<int>();
            rightAnswerList = new List<int>();

            int randomrisk = UnityEngine.Random.Range(1, 3);
            // Range 20–47 for option1; the cascade gives at most 48, 49, 50 for the others, so
            // values never exceed 50.
            int option1 = UnityEngine.Random.Range(20, 48);
            int option2 = UnityEngine.Random.Range(option1 + 1, 49);
            int option3 = UnityEngine.Random.Range(option2 + 1, 50);
            int option4 = UnityEngine.Random.Range(option3 + 1, 51);

            if (randomrisk == 1)
            {
                tipString = "PrimaryIntroduceT27L4_3";
                rightAnswerList.Add(option1);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option4);
            }
            else
            {
                tipString = "PrimaryIntroduceT27L4_2";
                rightAnswerList.Add(option4);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option1);
            }

            List<int> oldOptionarray = new List<int>();
            oldOptionarray.AddRange(rightAnswerList.ToArray());

            for (int i = 0; i < 4; i++)
            {
                int before = UnityEngine.Random.Range(0, oldOptionarray.Count);
                int temp = oldOptionarray[before];
                oldOptionarray[before] = oldOptionarray[i];
                oldOptionarray[i] = temp;
            }

            shuzi1Text.GetComponent<Text>().text = oldOptionarray[0].ToString();
            shuzi2Text.GetComponent<Text>().text = oldOptionarray[1].ToString();
            shuzi3Text.GetComponent<Text>().text = oldOptionarray[2].ToString();
            shuzi4Text.GetComponent<Text>().text = oldOptionarray[3].ToString();

            shuzi1.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi1.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi2.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi3.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi4.GetComponent<BoneFollowerGraphic>().enabled = true;

            shuzi1Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi1Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi2Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi3Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi4Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4Text.GetComponent<Text>().color = yanseWeixuan;

            InitLayerChecks();

            toShowList = new List<GameObject>() { shuzi1Text, shuzi2Text, shuzi3Text, shuzi4Text };
            List<GameObject> telfList = new List<GameObject>();
            telfList.AddRange(toShowList.ToArray());

            AddCheckTargets(telfList, 1);
            SetDefaultInputObject(toShowList[0]);
            if (gameLayer == 1)
            {
                maxHitTime = 2;
            }
            else if (gameLayer == 2)
            {
                maxHitTime = 1.5f;
            }
            else
            {
                maxHitTime = 1f;
            }

            isGameStart = true;
            if (backgroundTweens == null)
            {
                bg1.transform.localPosition = new Vector3(0, 0, 0);
                bg2.transform.localPosition = new Vector3(-1280, 0, 0);
                backgroundTweens = backgroundMove(300);
            }
            Spine.AnimationState.TrackEntryDelegate animationFinish1 = null;
            animationFinish1 = (v) =>
            {
                tishi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= animationFinish1;

                // Health restarts at 100 for this round.
                hp = 100;

                Vector3 yy1 = Vector3.zero;
                Vector3 yy2 = Vector3.zero;
                Vector3 yy3 = Vector3.zero;
                Vector3 yy4 = Vector3.zero;
                Vector3 yy5 = Vector3.zero;
                Vector3 yy6 = Vector3.zero;
                if (gameLayer == 1)
                {
                    yy1 = new Vector3(290, 192, 0);
                    yy2 = new Vector3(475, 75, 0);
                    yy3 = new Vector3(281, -46, 0);
                    yy4 = new Vector3(394, -207, 0);

                }
                else if (gameLayer == 2)
                {
                    yy1 = new Vector3(346, 247, 0);
                    yy2 = new Vector3(440, 87, 0);
                    yy3 = new Vector3(281, -17, 0);
                    yy4 = new Vector3(443, -124, 0);
                    yy5 = new Vector3(201, -223, 0);
                    
                }
                else
                {
                    yy1 = new Vector3(347, 271, 0);
                    yy2 = new Vector3(446, 142, 0);
                    yy3 = new Vector3(281, 86, 0);
                    yy4 = new Vector3(449, -51, 0);
                    yy5 = new Vector3(249, -102, 0);
                    yy6 = new Vector3(371, -217, 0);
                }

                // One random removal leaves five diji, paired by index with five positions; yy5 is
                // zero unless gameLayer is 2 or more.
                currentDijis = new List<GameObject>() { diji1, diji2, diji3, diji4, diji5, diji6 };
                for (int i = 0; i < 1; i++)
                {
                    int index = UnityEngine.Random.Range(0, currentDijis.Count);
                    currentDijis.RemoveAt(index);
                }
                List<Vector3> yys = new List<Vector3>() { yy1, yy2, yy3, yy4, yy5 };

                startHitMap = new List<GameObject>();
                startHitTime = new List<float>();
                startMaxHitTime = new List<float>();

                for (int i = 0; i < currentDijis.Count; i++)
                {
                    var diji = currentDijis[i];
                    diji.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    Vector3 yy = yys[i];
                    diji.transform.localPosition = yy + new Vector3(720, 0, 0);
                    diji.transform.DOLocalMove(yy, 2)
                        .SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            SDelayPlayer.DelayDo(() =>
                            {
                                startHitMap.Add(diji);
                                startHitTime.Add(maxHitTime);
                                startMaxHitTime.Add(UnityEngine.Random.Range(maxHitTime - 0.5f, maxHitTime + 0.5f));
                            }, UnityEngine.Random.Range(0f, 1f));
                        }).SetDelay(i * 0.5f);
                }

                SDelayPlayer.DelayDo(() =>
                {
                    shuzi1.GetComponent<Animator>().Play("fadeIn");
                    shuzi2.GetComponent<Animator>().Play("fadeIn");
                    shuzi3.GetComponent<Animator>().Play("fadeIn");
                    shuzi4.GetComponent<Animator>().Play("fadeIn");

                    shuzi1Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi2Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi3Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi4Text.GetComponent<Animator>().Play("fadeIn");

                    // Fade-in and unlock happen five seconds after the intro here, two seconds
                    // later than in round 1.
                    AfterGameInit(1);
                }, 5);
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4HuojianFei", false, 1);
                feichuan.transform.localPosition = new Vector3(-707f, 0, 0);
                feichuan.transform.DOLocalMove(new Vector3(0, 0, 0), 2)
                    .SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        feichuan.transform.Find("feichuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    });
                {
                    isReIntroduce = false;
                    introduceString = tipString;
                    gameIntroduceString = tipString;
                    PauseTip();
                    PlaySoundDetal();
                    var bgm_t = 0f;
                    bg1.transform.localPosition = new Vector3(0, 0, 0);
                    bg2.transform.localPosition = new Vector3(1280, 0, 0);
                }
            };
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly", false, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly2", false, 1);
            tishi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tishi", false).Complete += animationFinish1;
        }

        /// <summary>
        /// 第三阶段起始地点
        /// </summary>
        public void StartGame3()
        {
            // Same flow as StartGame1 with numbers up to 100 and all six diji.
            PrologueSound();
            for (int i = 0; i < yanwus.Count; i++)
            {
                yanwus[i].SetActive(false);
            }
            SetDefaultSpineAnimation(tishi);
            Vector3 awayFromScreen = new Vector3(float.MaxValue, 0, 0);
            feichuan.transform.localPosition = new Vector3(-577f, 0,0);
            diji1.transform.localPosition = awayFromScreen;
            diji2.transform.localPosition = awayFromScreen;
            diji3.transform.localPosition = awayFromScreen;
            diji4.transform.localPosition = awayFromScreen;
            diji5.transform.localPosition = awayFromScreen;
            diji6.transform.localPosition = awayFromScreen;
            diji1.SetActive(true);
            diji2.SetActive(true);
            diji3.SetActive(true);
            diji4.SetActive(true);
            diji5.SetActive(true);
            diji6.SetActive(true);
            ShowAllSceneObjs();

            isdeath = false;

            for (int i = 0; i < shengmingValues.Count; i++)
            {
                shengmingValues[i].transform.localPosition = basePositions[i];
            }

            rightChoicedList = new List<int>();
            rightAnswerList = new List<int>();

            int randomrisk = UnityEngine.Random.Range(1, 3);
            // option1 is 50–97 and the cascade caps the others at 98, 99 and 100.
            int option1 = UnityEngine.Random.Range(50, 98);
            int option2 = UnityEngine.Random.Range(option1 + 1, 99);
            int option3 = UnityEngine.Random.Range(option2 + 1, 100);
            int option4 = UnityEngine.Random.Range(option3 + 1, 101);

            if (randomrisk == 1)
            {
                tipString = "PrimaryIntroduceT27L4_3";
                rightAnswerList.Add(option1);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option4);
            }
            else
            {
                tipString = "PrimaryIntroduceT27L4_2";
                rightAnswerList.Add(option4);
                rightAnswerList.Add(option3);
                rightAnswerList.Add(option2);
                rightAnswerList.Add(option1);
            }

            List<int> oldOptionarray = new List<int>();
            oldOptionarray.AddRange(rightAnswerList.ToArray());

            for (int i = 0; i < 4; i++)
            {
                int before = UnityEngine.Random.Range(0, oldOptionarray.Count);
                int temp = oldOptionarray[before];
                oldOptionarray[before] = oldOptionarray[i];
                oldOptionarray[i] = temp;
            }

            shuzi1Text.GetComponent<Text>().text = oldOptionarray[0].ToString();
            shuzi2Text.GetComponent<Text>().text = oldOptionarray[1].ToString();
            shuzi3Text.GetComponent<Text>().text = oldOptionarray[2].ToString();
            shuzi4Text.GetComponent<Text>().text = oldOptionarray[3].ToString();

            shuzi1.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi1.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi2.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi3.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4.GetComponent<Image>().sprite = Sprite.Create(kuangWeixuan, new Rect(0, 0, kuangWeixuan.width, kuangWeixuan.height), new Vector2(0.5f, 0.5f));
            shuzi4.GetComponent<BoneFollowerGraphic>().enabled = true;

            shuzi1Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi1Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi2Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi2Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi3Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi3Text.GetComponent<Text>().color = yanseWeixuan;
            shuzi4Text.GetComponent<BoneFollowerGraphic>().enabled = true;
            shuzi4Text.GetComponent<Text>().color = yanseWeixuan;

            InitLayerChecks();

            toShowList = new List<GameObject>() { shuzi1Text, shuzi2Text, shuzi3Text, shuzi4Text };
            List<GameObject> telfList = new List<GameObject>();
            telfList.AddRange(toShowList.ToArray());

            AddCheckTargets(telfList, 1);
            SetDefaultInputObject(toShowList[0]);
            if (gameLayer == 1)
            {
                maxHitTime = 2;
            }
            else if (gameLayer == 2)
            {
                maxHitTime = 1.5f;
            }
            else
            {
                // Unlike the other round methods, the fallback branch here uses 1.5 seconds.
                maxHitTime = 1.5f;
            }

            isGameStart = true;
            if (backgroundTweens == null)
            {
                bg1.transform.localPosition = new Vector3(0, 0, 0);
                bg2.transform.localPosition = new Vector3(-1280, 0, 0);
                backgroundTweens = backgroundMove(300);
            }

            Spine.AnimationState.TrackEntryDelegate animationFinish1 = null;
            animationFinish1 = (v) =>
            {
                tishi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= animationFinish1;

                hp = 100;

                Vector3 yy1 = Vector3.zero;
                Vector3 yy2 = Vector3.zero;
                Vector3 yy3 = Vector3.zero;
                Vector3 yy4 = Vector3.zero;
                Vector3 yy5 = Vector3.zero;
                Vector3 yy6 = Vector3.zero;
                if (gameLayer == 1)
                {
                    yy1 = new Vector3(290, 192, 0);
                    yy2 = new Vector3(475, 75, 0);
                    yy3 = new Vector3(281, -46, 0);
                    yy4 = new Vector3(394, -207, 0);

                }
                else if (gameLayer == 2)
                {
                    yy1 = new Vector3(346, 247, 0);
                    yy2 = new Vector3(440, 87, 0);
                    yy3 = new Vector3(281, -17, 0);
                    yy4 = new Vector3(443, -124, 0);
                    yy5 = new Vector3(201, -223, 0);
                    
                }
                else
                {
                    yy1 = new Vector3(347, 271, 0);
                    yy2 = new Vector3(446, 142, 0);
                    yy3 = new Vector3(281, 86, 0);
                    yy4 = new Vector3(449, -51, 0);
                    yy5 = new Vector3(249, -102, 0);
                    yy6 = new Vector3(371, -217, 0);
                }

                // No removals: all six diji take part, matched with six positions.
                currentDijis = new List<GameObject>() { diji1, diji2, diji3, diji4, diji5, diji6 };

                List<Vector3> yys = new List<Vector3>() { yy1, yy2, yy3, yy4, yy5, yy6 };

                startHitMap = new List<GameObject>();
                startHitTime = new List<float>();
                startMaxHitTime = new List<float>();

                for (int i = 0; i < currentDijis.Count; i++)
                {
                    var diji = currentDijis[i];
                    diji.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    Vector3 yy = yys[i];
                    diji.transform.localPosition = yy + new Vector3(720, 0, 0);
                    diji.transform.DOLocalMove(yy, 2)
                        .SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            SDelayPlayer.DelayDo(() =>
                            {
                                startHitMap.Add(diji);
                                startHitTime.Add(maxHitTime);
                                startMaxHitTime.Add(UnityEngine.Random.Range(maxHitTime - 0.5f, maxHitTime + 0.5f));
                            }, UnityEngine.Random.Range(0f, 1f));
                        }).SetDelay(i * 0.5f);
                }

                SDelayPlayer.DelayDo(() =>
                {
                    shuzi1.GetComponent<Animator>().Play("fadeIn");
                    shuzi2.GetComponent<Animator>().Play("fadeIn");
                    shuzi3.GetComponent<Animator>().Play("fadeIn");
                    shuzi4.GetComponent<Animator>().Play("fadeIn");

                    shuzi1Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi2Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi3Text.GetComponent<Animator>().Play("fadeIn");
                    shuzi4Text.GetComponent<Animator>().Play("fadeIn");

                    AfterGameInit(1);
                }, 5);
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4HuojianFei", false, 1);
                feichuan.transform.localPosition = new Vector3(-707f, 0, 0);
                feichuan.transform.DOLocalMove(new Vector3(0, 0, 0), 2)
                    .SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        feichuan.transform.Find("feichuan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    });
                {
                    isReIntroduce = false;
                    introduceString = tipString;
                    gameIntroduceString = tipString;
                    PauseTip();
                    PlaySoundDetal();
                    var bgm_t = 0f;
                    bg1.transform.localPosition = new Vector3(0, 0, 0);
                    bg2.transform.localPosition = new Vector3(1280, 0, 0);
                }
            };
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly", false, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4PlaneFly2", false, 1);
            tishi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tishi", false).Complete += animationFinish1;
        }

        #region Unity中的事件

        /// <summary>
        /// Per-frame driver: pause handling, scheduler tick, game timers, keyboard selection, idle
        /// tips and diji firing, in that order.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and everything below is skipped, including the
            // scheduler tick, so pending delays and firing timers don't advance.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                // On resume the cursor reappears with its animation restarted.
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }

            #region 游戏总时间
            if (isGameStart)
            {
                // timerCount accumulates play time only while a round is running.
                timerCount += Time.deltaTime;
                //重新介绍
                if (isReIntroduce)
                {
                    // Subtracting 10 instead of zeroing keeps the overshoot: 10.03 seconds replays
                    // the clip and leaves 0.03.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1);
                    }
                }

            }

            #endregion

            #region 点击逻辑
            if (canChoice)
            {
                var inputDirection = Vector3.zero;
                // Keys pressed in the same frame add up, so Up and Right together give (1,1,0),
                // which GetNextInputObject normalizes to a diagonal.
                if (Input.GetKeyDown(KeyCode.UpArrow)) { inputDirection += Vector3.up; }
                if (Input.GetKeyDown(KeyCode.DownArrow)) { inputDirection += Vector3.down; }
                if (Input.GetKeyDown(KeyCode.RightArrow)) { inputDirection += Vector3.right; }
                if (Input.GetKeyDown(KeyCode.LeftArrow)) { inputDirection += Vector3.left; }
                if (inputDirection != Vector3.zero)
                {
                    GameObject nextTarget = GetNextInputObject(inputDirection);
                    currentChoiceTarget = nextTarget;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextTarget);
                }
                // Enter submits the highlighted text immediately, without the 0.2 second delay
                // clicks use.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }

            }
            #endregion

            #region 提示
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
            #endregion

            #region 小怪开火
            // Each registered diji fires whenever its elapsed time passes its threshold; the time
            // then resets and a new threshold is drawn within ±0.5 of maxHitTime, or ±0.4 in round
            // 3.
            if (isGameStart && startFire && startHitMap != null)
            {
                for (int i = 0; i < startHitMap.Count; i++)
                {
                    startHitTime[i] += Time.deltaTime;
                    if (startHitTime[i] > startMaxHitTime[i])
                    {
                        startHitTime[i] = 0;
                        if (gameLayer != 3)
                        {
                            startMaxHitTime[i] = UnityEngine.Random.Range(maxHitTime - 0.5f, maxHitTime + 0.5f);
                        }
                        else
                        {
                            startMaxHitTime[i] = UnityEngine.Random.Range(maxHitTime - 0.4f, maxHitTime + 0.4f);
                        }
                        SpwanBullet(startHitMap[i]);
                    }
                }
            }
            #endregion

        }
        #endregion

        /// <summary>
        /// 发射子弹方法
        /// </summary>
        /// <param name="diji"></param>
        public void SpwanBullet(GameObject diji)
        {
            // Clones the bullet template at the diji's child named f and moves it left 2400 local
            // units over 2 seconds, 1200 per second, then destroys it. Each bullet joins sceneObjs
            // so scene fades include it.
            if (isGameStart == false)
            {
                return;
            }
            var f = diji.transform.Find("f");
            GameObject bullet = GameObject.Instantiate(jiguang, jiguang.transform.parent);
            bullet.transform.position = f.transform.position;
            bullet.SetActive(true);
            float x1 = bullet.transform.localPosition.x;
            float t1 = 2;
            float v1 = 1200;
            float x2 = x1 - t1 * v1;
            bullet.transform.DOLocalMoveX(x2, t1).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (bullet != null)
                {
                    GameObject.Destroy(bullet);
                }
            });
            SingletonMono<SoundMgr>.Instance.PlayClip("T27L4Jiguang", false, 0.5f);
            sceneObjs.Add(bullet);
        }
        /// <summary>
        /// 暂停提示
        /// </summary>
        public void PauseTip()
        {
            // Stops the idle tip countdown and clears any shown tip; ReTip is its counterpart and
            // restarts the countdown from zero.
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }
        /// <summary>
        /// 重启提示
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }
        /// <summary>
        /// Handles one pick. The picked text's integer is appended once; a value already picked
        /// changes nothing but re-enables input. Since the four values are distinct, a repeat means
        /// the same text was picked again. After four distinct picks the order is checked.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            int guess = int.Parse(currentChoiceTarget.GetComponent<Text>().text);
            if (rightChoicedList.Contains(guess))
            {
            }
            else
            {
                rightChoicedList.Add(guess);
                if (currentChoiceTarget == shuzi1Text)
                {
                    shuzi1Text.GetComponent<Text>().color = yanseYixuan;
                    shuzi1.GetComponent<Image>().sprite = Sprite.Create(kuangYixuan, new Rect(0, 0, kuangYixuan.width, kuangYixuan.height), new Vector2(0.5f, 0.5f));
                }
                else if (currentChoiceTarget == shuzi2Text)
                {
                    shuzi2Text.GetComponent<Text>().color = yanseYixuan;
                    shuzi2.GetComponent<Image>().sprite = Sprite.Create(kuangYixuan, new Rect(0, 0, kuangYixuan.width, kuangYixuan.height), new Vector2(0.5f, 0.5f));
                }
                else if (currentChoiceTarget == shuzi3Text)
                {
                    shuzi3Text.GetComponent<Text>().color = yanseYixuan;
                    shuzi3.GetComponent<Image>().sprite = Sprite.Create(kuangYixuan, new Rect(0, 0, kuangYixuan.width, kuangYixuan.height), new Vector2(0.5f, 0.5f));
                }
                else
                {
                    // This branch covers the fourth text; it recolors through currentChoiceTarget
                    // but always swaps shuzi4's frame.
                    currentChoiceTarget.GetComponent<Text>().color = yanseYixuan;
                    shuzi4.GetComponent<Image>().sprite = Sprite.Create(kuangYixuan, new Rect(0, 0, kuangYixuan.width, kuangYixuan.height), new Vector2(0.5f, 0.5f));
                }
            }
            // Element-wise comparison against the answer order. Example ascending round
            // [12,14,15,19]: picks 12,15,14,19 differ at index 1, so the answer is wrong.
            if (rightChoicedList.Count == 4)
            {
                // If the round already ended, for example through zero health, the pick is neither
                // judged nor allowed to unlock input.
                if (isGameStart == true)
                {
                    var result = true;
                    for (int i = 0; i < rightChoicedList.Count; i++)
                    {
                        if (rightChoicedList[i] != rightAnswerList[i])
                        {
                            result = false;
                        }
                    }
                    if (result)
                    {
                        OnAnswerCorrect();
                    }
                    else
                    {
                        OnAnswerError();
                    }
                }
            }
            else
            {
                if (isGameStart == true)
                {
                    SetCanChoice();
                }
            }
        }
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {

            SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }
        /// <summary>
        /// Leaves currentCursor null so Update stops toggling the cursor with pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        #region 辅助函数
        //作答正确
        public void OnAnswerCorrect()
        {
            // Success timeline: firing stops now, at 0.5 seconds the ship attacks, at 1.3 seconds
            // every active diji explodes and hides, at 2.7 seconds the pass image shows, and two
            // seconds after that NextGame runs.
            startHitMap = null;
            startFire = false;
            HideAllCursor();
            isGameStart = false;
            isReIntroduce = false;
            reIntroduceTime = 0;

            StopSoundDetal();
            HideAllCursor();

            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T27L4NengliangpaoFashe", false, 1);
            }, 0.5f);

            huidazhengque_texiao.SetActive(false);
            huidazhengque_texiao.SetActive(true);

            huidazhengque_texiao.GetComponentInChildren<ParticleSystem>().Play(true);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false);
            }, 0.5f);

            SDelayPlayer.DelayDo(() =>
            {
                // Each explosion clone is destroyed three scheduler seconds after it appears,
                // independent of the round change.
                for (int i = 0; i < currentDijis.Count; i++)
                {
                    GameObject newBaozha = GameObject.Instantiate(baozha, baozha.transform.parent);
                    newBaozha.transform.position = currentDijis[i].transform.position;
                    newBaozha.SetActive(true);
                    newBaozha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        GameObject.Destroy(newBaozha);
                    }, 3);
                    currentDijis[i].SetActive(false);
                }
                if (gameLayer == 1)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.2f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.3f);
                }
                else if (gameLayer == 2)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.2f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.3f);

                }
                else if (gameLayer == 3)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.2f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T27L4B", false, 1);
                    }, 0.3f);
                }
                // Cleared after hiding so a later success or ReduceHealth path cannot reach stale
                // diji.
                currentDijis.Clear();
            }, 1.3f);

            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T20L5PassLevel", false, 1);
                }
                gongxiGuoguan.SetActive(true);
                gongxiGuoguan.GetComponent<DOTweenAnimation>().DORestart();
                SDelayPlayer.DelayDo(() =>
                {
                    gongxiGuoguan.SetActive(false);
                }, 2);
                // True only after rounds 1 and 2 in normal mode, so the last round and PK rounds
                // keep the ship in place.
                if (gameLayer + 1 <= 3 && isPKModel == false)
                {
                    shengmingRoot.SetActive(false);
                    DoGameFadeOut();
                }
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();

                }, 2);

            }, 2.7f);
        }

        /// <summary>
        /// Eases the ship back to its parked x of -577 over one second and stops the rocket clip on
        /// arrival.
        /// </summary>
        public void DoGameFadeOut()
        {
            feichuan.transform.DOLocalMove(new Vector3(-577f, 0,0), 1)
                .SetEase(Ease.InQuad).OnComplete(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T27L4HuojianFei");
                });

            if (gameLayer == 1)
            {

            }
            else if (gameLayer == 2)
            {

            }
            else if (gameLayer == 3)
            {

            }
        }
        /// <summary>
        /// Failure timeline: firing stops and the ship attacks at once; at 0.7 seconds the error
        /// effect plays for 2 seconds; at 1.5 seconds smoke and the fail image show. Normal mode
        /// then waits 1 plus 2 seconds and replays the round; PK mode waits 2 seconds and reports
        /// Lose.
        /// </summary>
        public void OnAnswerError()
        {
            startHitMap = null;
            startFire = false;
            HideAllCursor();
            // Set first so a zero-health hit during this sequence cannot start the parallel
            // failure path in ReduceHealth.
            isdeath = true;
            SetCannotChoice();
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = false;
            }
            //主角开火
            feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false);

            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
                huidacuowu_texiao.SetActive(true);
                var particleSystem = huidacuowu_texiao.GetComponent<ParticleSystem>();
                
                particleSystem.Play(true);
                SDelayPlayer.DelayDo(() =>
                {
                    huidacuowu_texiao.SetActive(false);
                }, 2);
            }, 0.7f);

            SDelayPlayer.DelayDo(() =>
            {
                isGameStart = false;
                for (int i = 0; i < yanwus.Count; i++)
                {
                    yanwus[i].SetActive(true);
                    yanwus[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "yanwu", true);
                }
                float waitToRestartGame = 2;
                {
                    if (isPKModel)
                    {
                        waitToRestartGame = 2;
                    }
                    else
                    {

                    }
                }
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T20L5FailLevel", false, 1);
                }
                tiaozhanShibai.SetActive(true);
                tiaozhanShibai.GetComponent<DOTweenAnimation>().DORestart();
                SDelayPlayer.DelayDo(() =>
                {
                    tiaozhanShibai.SetActive(false);
                }, 2);
                {
                    if (!isPKModel)
                    {
                        SDelayPlayer.DelayDo(() =>
                        {
                            shengmingRoot.SetActive(false);
                            HideAllSceneObjs();
                            SDelayPlayer.DelayDo(() =>
                            {
                                // NextGame increments gameLayer, so this decrement makes it
                                // restart the same round with new numbers.
                                gameLayer--;
                                NextGame();
                            }, waitToRestartGame);
                        }, 1f);
                    }
                    else
                    {
                        SDelayPlayer.DelayDo(() =>
                        {
                            shengmingRoot.SetActive(false);
                            HideAllSceneObjs();
                            NextGame();
                        }, waitToRestartGame);
                    }
                }
            }, 1.5f);
        }
        private void DoTipContent()
        {
            if (gameLayer == 1)
            {

            }
            else if (gameLayer == 2)
            {

            }
            else if (gameLayer == 3)
            {

            }
            else
            {

            }
            Debug.Log("do tip content");
        }
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }
        /// <summary>
        /// 设置可以选择的状态
        /// </summary>
        public void SetCanChoice()
        {
            // Sets the flag that Update's keyboard block checks and enables every registered
            // clickable; safe before any clickable exists.
            canChoice = true;
            if (clickContents == null)
            {
                return;
            }
            foreach (var item in clickContents)
            {
                item.SetCanClick(true);

            }
        }
        /// <summary>
        /// 设置不可选择状态
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
            if (clickContents == null)
            {
                return;
            }
            foreach (var item in clickContents)
            {
                item.SetCanClick(false);
            }
        }

        private void SetDefaultSpineAnimation(GameObject g)
        {
            // Resets the Spine object to its setup pose and clears all tracks, but only once its
            // skeleton exists.
            var sk = g.GetComponent<SkeletonGraphic>();
            if (sk.Skeleton != null)
            {
                sk.Skeleton.SetToSetupPose();
                sk.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// 是否激活PK模式
        /// </summary>
        /// <returns></returns>
        private bool IsPKMode()
        {
            // Normal play modes return false; Pk reads the round index from PkQuestionMgr and
            // returns true, and unknown modes count as normal.
            var isPKMode = false;
            if (isPKMode)
            {
                pkRound = 3;
                return true;
            }
            else
            {
                var gamePlayMode = SingletonMono<DataMgr>.Instance.GamePlayMode;

                switch (gamePlayMode)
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
        }
        /// <summary>
        /// Adds a new DelayPlayer component on each call and passes it the object's first recorded
        /// local position.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// Same pattern without the position record: a fresh DelayPlayer per call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // !Please attention This Code. DoTween Important.This code must before the clear API.
            // !请注意这个代码.DoTween 相关的清理代码,重要代码,销毁前需要调用(切换游戏会调用该API接口).
            DOTween.KillAll();
            // After tweens are killed, the pause handler is unregistered and every pending
            // scheduler callback is stopped, so none runs against destroyed objects.
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// 装置检查层次
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the map instead of clearing it; references held by earlier callers keep the
            // old lists.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }

        /// <summary>
        /// 增加可检查的物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer's list on first use and ignores an object already in that layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var oldChecks = inputLayerChecks[layer];

            if (!oldChecks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// 所有层次里面移除检查对象
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it and stops there, so copies in
            // other layers stay.
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(gameObject))
                {
                    inputLayerChecks[item].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// 曼哈顿距离
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ManhatunDistance(Vector3 dir)
        {
            // Sum of absolute components: (3,-4,0) gives 7.
            var d = Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
            return d;
        }
        /// <summary>
        /// 切比雪夫距离
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ChebyshevDistance(Vector3 dir)
        {
            // Largest absolute component: (3,-4,0) gives 4.
            var d = Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
            return d;
        }
        /// <summary>
        /// 获取指定方向最远的物体
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            // Scans the layer's list, which must not be empty: right keeps the largest x, left the
            // smallest x, up the smallest y, down the largest y. Ties keep the earlier object, and
            // any other direction returns null.
            var value = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {

                var pos = value[0].transform.position.x;
                var result = value[0];
                for (int i = 0; i < value.Count; i++)
                {
                    var newPos = value[i].transform.position.x;
                    if (newPos > pos)
                    {
                        pos = newPos;
                        result = value[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.left)
            {
                var pos = value[0].transform.position.x;
                var result = value[0];
                for (int i = 0; i < value.Count; i++)
                {
                    var newPos = value[i].transform.position.x;
                    if (newPos < pos)
                    {
                        pos = newPos;
                        result = value[i];
                    }
                }

                return result;
            }
            else if (dir == Vector3.up)
            {
                var pos = value[0].transform.position.y;
                var result = value[0];
                for (int i = 0; i < value.Count; i++)
                {
                    var newPos = value[i].transform.position.y;
                    if (newPos < pos)
                    {
                        pos = newPos;
                        result = value[i];
                    }
                }

                return result;

            }
            else if (dir == Vector3.down)
            {
                var pos = value[0].transform.position.y;
                var result = value[0];
                for (int i = 0; i < value.Count; i++)
                {
                    var newPos = value[i].transform.position.y;
                    if (newPos > pos)
                    {
                        pos = newPos;
                        result = value[i];
                    }
                }

                return result;
            }
            return null;
        }
        /// <summary>
        /// 获取理潮流最近的目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Picks the object in currentLayer closest to lastCheck by Chebyshev distance,
            // excluding lastCheck itself. A layer of one returns null, and so does a layer whose
            // other entries are all lastCheck.
            var value = inputLayerChecks[currentLayer];

            var d = float.MaxValue;
            GameObject result = null;

            if (value.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (var item in value)
                {
                    if (item != lastCheck)
                    {
                        var dir = item.transform.position - lastCheck.transform.position;
                        var dnew = ChebyshevDistance(dir);

                        if (dnew < d)
                        {
                            d = dnew;
                            result = item;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 设置默认被输入对象
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Records g as the navigation origin and takes the first layer containing it as
            // currentLayer. currentChoiceTarget is set even when g is in no layer.
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Moves the selection to the nearest remaining target and highlights it, then drops
            // the given object from navigation. With no candidate nothing is removed.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// 选择离中心最近的对象
        /// </summary>
        /// <param name="center"></param>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Returns the object in layer 1 with the smallest squared distance to the given
            // object's position, which may be that object itself.
            var pos = center.transform.position;
            var distance = float.MaxValue;
            GameObject result = null;
            var gameObjects = inputLayerChecks[1];
            foreach (var item in gameObjects)
            {
                var d = Vector3.SqrMagnitude(pos - item.transform.position);
                if (d < distance)
                {
                    distance = d;
                    result = item;
                }
            }
            return result;
        }
        /// <summary>
        /// 选择指定方向最近的物体
        /// </summary>
        /// <param name="inputDirection">the key direction to choice</param>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Picks the nearest object inside a 60 degree cone around the key direction. From
            // lastCheck at (0,0), pressing right: (100,20) has dot 0.98 and squared distance
            // 10400, (100,-150) has dot 0.55 and 32500, so (100,20) wins. With nothing in the
            // cone, lastCheck is returned unchanged.
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            var maxDot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var distance = float.MaxValue;
            GameObject result = null;

            foreach (var item in gameObjects)
            {
                if (item != lastCheck)
                {
                    var pos = item.transform.position - lastCheck.transform.position;
                    var directionInLayer = Vector3.Normalize(pos);
                    var dot = Vector3.Dot(directionInLayer, inputDirection);

                    if (dot > maxDot)
                    {
                        var d = Vector3.SqrMagnitude(pos);
                        if (d < distance)
                        {
                            distance = d;
                            result = item;
                        }
                    }
                }
            }
            if (result != null)
            {
                lastCheck = result;
            }
            return lastCheck;
        }

        /// <summary>
        /// 置其隐藏
        /// </summary>
        /// <param name="gameObjects"></param>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates every object in the list.
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }
        /// <summary>
        /// 体统的默认小怪
        /// </summary>
        /// <param name="gameObjects"></param>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Same shader swap as SetDefaultShader applied to each object in the list; each must
            // have a SkeletonGraphic.
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {

        }
    }
}
