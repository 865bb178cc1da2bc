/*
 * Runs a three-layer number game on a Unity UI canvas. Six eyu objects walk left along three
 * lines, and each carries a number; the player picks the eyu whose number matches the expected
 * entry of the current xs/ys/zs/ws tuple shown on tiban, by clicking or by arrow keys plus Enter.
 * Start wires the input and shaders, ShowTitle calls NextGame, and NextGame starts StartGame1/2/3,
 * which place the spines and eyus, generate one tuple per eyu through ActiveEyuNumber, shuffle the
 * tuples and hand over to AfterGameInit. A choice flows through OnChoiceGame1, then the spine
 * attack on that line, then LastCheckGame, which leads to OnAnswerCorrect or a timed retry; an eyu
 * that crosses x = -400 attacks and calls OnAnswerError. Three hits win the layer, DoGameFadeOut
 * clears the remaining eyus and NextGame advances, while shared flags (canChoice, isGameOver,
 * isWin, ReAnswer) decide what each DelayDo callback still does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solraro;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using TrackEntryDelegate = Spine.AnimationState.TrackEntryDelegate;
using System.Reflection;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// Keeps its game state in the instance fields below. It uses isPause, errorCount,
    /// currectCount, timerCount, isTips, GetPause, GameOverSendScore, RegisterGetPauseEvent and
    /// UnRegisterGetPauseEvent without declaring them, so these come from GameBasePanel or its
    /// bases. Start and OnDestroy override the base versions and call them.
    /// </summary>
    public class GamePrimaryT24L2 : GameBasePanel
    {
        /// <summary>
        /// Start sets this material's shader to "UI/t24l2eyuNumber" by name at runtime.
        /// </summary>
        public UnityEngine.Material EyuNumberMaterial;
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;

        /// <summary>
        /// 题板上大于10的数字图片
        /// </summary>
        public List<Texture2D> tibanTenNumbers;
        /// <summary>
        /// Cache filled on first use by getCanvas and reused by FullScreenTarget afterwards.
        /// </summary>
        Canvas canvas;

        /// <summary>
        /// Start reassigns the particle shaders of the renderers at children a, a/a, a/b, a/c and
        /// a/d by path, so those child names must exist under both effect objects. For a line2
        /// shot, xiongguo_gongji_texiao is also moved onto the hit eyu, lifted 50 units and shown
        /// for 0.75 s.
        /// </summary>
        public GameObject xiongguo_gongji_texiao;
        public GameObject eyu_gongji_texiao;
        /// <summary>
        /// Attacker spines: OnChoiceGame1 and kill send yali_spine at an eyu whose parent is named
        /// line1, xiongguo_spine at line2 and hutao_spine at line3. yali_shandian_spine is the
        /// line1 lightning, which is stretched from yali_spine to the target and then parked at x =
        /// float.MaxValue.
        /// </summary>
        public GameObject yali_spine;
        public GameObject yali_shandian_spine;
        public GameObject xiongguo_spine;
        public GameObject xiongguo_spine_zidan;
        public GameObject hutao_spine;

        #region 题板
        /// <summary>
        /// StartGame1/2/3 activate tiban and play its Animator state "enter". DoGameProgress and
        /// OnChoiceGame1 find the number slots by the child names "1" to "7" under tiban_type1 or
        /// tiban_type2, not through the type1_* and type2_* fields.
        /// </summary>
        public GameObject tiban;
        public GameObject tiban_ban;
        #region 题板一式
        public GameObject tiban_type1;
        public GameObject type1_1;
        public GameObject type1_2;
        public GameObject type1_3;
        public GameObject type1_4;
        public GameObject type1_5;
        public GameObject type1_6;
        public GameObject type1_7;
        #endregion

        #region 题板二式
        public GameObject tiban_type2;
        public GameObject type2_1;
        public GameObject type2_2;
        public GameObject type2_3;
        public GameObject type2_4;
        public GameObject type2_5;
        public GameObject type2_6;
        public GameObject type2_7;

        #endregion

        #endregion

        #region 道具
        /// <summary>
        /// Each eyu needs a child "button" for clicks and a child "shuzi" for its number image,
        /// which follows a bone through BoneFollowerGraphic. It also needs an Animator in its
        /// children, used for the hint states "scale" and "idle", and a parent named line1, line2
        /// or line3. The attack handlers built in StartGame1/2/3 tie eyu1 and eyu2 to YaliDeath,
        /// eyu3 and eyu4 to XiongguoDeath, and eyu5 and eyu6 to HutaoDeath by field, so moving an
        /// eyu to another line parent changes only the attacker chosen in OnChoiceGame1.
        /// </summary>
        public GameObject eyu1;
        public GameObject eyu2;
        public GameObject eyu3;
        public GameObject eyu4;
        public GameObject eyu5;
        public GameObject eyu6;
        #endregion
        /// <summary>
        /// 数字材质图片
        /// </summary>
        public List<Texture2D> numberTextures;
        /// <summary>
        /// 题板数字材质图片
        /// </summary>
        public List<Texture2D> tiban_numberTextures;


        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Seconds that Update counts after ReTip before DoTipContent highlights the right eyu. The
        /// count only runs while tip is true and doTip is false, and the hint only fires when
        /// isTips is set.
        /// </summary>
        private float tipMaxTime = 10f;
        /// <summary>
        /// Current layer, 1 to 3. Outside PK it starts at -1 and NextGame increments it; in PK mode
        /// NextGame sets it from pkRound. DoGameProgress, ActiveEyuNumber, OnChoiceGame1 and
        /// DoTipContent all branch on this field.
        /// </summary>
        private int gameLayer = -1;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set true by OnAnswerCorrect on a win and false by OnAnswerError, both only in PK mode.
        /// NextGame reads it on the call after the single PK layer and reports Win or Lose to
        /// PkQuestionMgr.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// Makes the next NextGame call stay on the current layer. After an error (isGameOver is
        /// true), the whole layer is rebuilt through StartGameN. After a correct but non-final
        /// answer (isGameOver is false), RestartGame shows the next question. RestartGame clears
        /// the flag.
        /// </summary>
        private bool ReAnswer = false;
        /// <summary>
        /// tip arms the hint countdown, doTip marks the hint as already shown, and tipCurrentTime
        /// accumulates seconds toward tipMaxTime. PauseTip and ReTip set all three together.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0f;
        /// <summary>
        /// Limits PK mode to one layer: the first NextGame call in PK mode starts the layer chosen
        /// by pkRound, and every later call reports PKResult.
        /// </summary>
        private bool playedPK = false;
        /// <summary>
        /// StartGame1/2/3 fill this list in eyu1..eyu6 order, so toShowList[1], which AfterGameInit
        /// highlights first, is eyu2 unless InitRandomList has reordered it.
        /// </summary>
        private List<GameObject> toShowList;
        private bool playPrologue = true;
        /// <summary>
        /// Walk-in path of the three spines: from x -751 to -526 over 3 s, which is 225 units at 75
        /// units per second. It is played only while isFistGame is 0.
        /// </summary>
        private float enterPosx = -751f;
        private float idlePosx = -526f;
        /// <summary>
        /// StartGame1/2/3 pass this to DOLocalMove as the duration in seconds of an eyu's whole
        /// walk, not as a speed. At 75, eyu1 covers 865.2 to -908 (1773.2 units) at about 23.6
        /// units per second and crosses x = -400 after about 53.5 s of unpaused play.
        /// </summary>
        private float game1EyuSpeed = 60f;
        /// <summary>
        /// Update moves currentCursor onto currentChoiceTarget every frame. HideAllCursor sets
        /// currentCursor to null, which stops that and keeps the cursor hidden until
        /// HightLightTarget assigns cursor1 again.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Index of the tuple in xs/ys/zs/ws that tiban currently shows. StartGame1/2/3 reset it to
        /// 0 and OnAnswerCorrect increments it after each hit, so at most three of the six tuples
        /// are asked per layer.
        /// </summary>
        private int gameProgress = 0;
        /// <summary>
        /// Parallel lists with one entry per eyu, appended by ActiveEyuNumber and shuffled in
        /// lockstep by RandomEyeNumber. Index i across all four lists is one question.
        /// </summary>
        private List<int> xs;
        private List<int> ys;
        private List<int> zs;
        private List<int> ws;// z = w- y - x
        /// <summary>
        /// Number shown on each eyu. OnChoiceGame1 and DoTipContent compare it with
        /// ws[gameProgress] on layer 1 and with zs[gameProgress] on layers 2 and 3.
        /// </summary>
        private Dictionary<GameObject, int> eyuNumberMap;
        private bool isPrologue = false;
        /// <summary>
        /// Pool of unused eyu numbers. Each ActiveEyuNumber call removes the value it draws, so the
        /// six eyus of a layer get six distinct numbers. StartGame1 refills the pool with 10..20
        /// and StartGame2/3 refill it with 1..9.
        /// </summary>
        private List<int> numbersW = new List<int>() { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
        private string introduceString = string.Empty;
        public float realX = 1f;
        #region game1

        /// <summary>
        /// 场景内6个道具
        /// </summary>
        private List<GameObject> eyus;
        /// <summary>
        /// 道具移动的tween，key:道具，value:移动tween
        /// </summary>
        private Dictionary<GameObject, Tween> eyuTweens;
        /// <summary>
        /// 道具防御动画的延时播放器key:道具，value:延时播放器
        /// </summary>
        private Dictionary<GameObject, Solraro.DelayPlayer> eyuFangyus;
        /// <summary>
        /// 道具攻击委托事件
        /// </summary>
        private Dictionary<GameObject, TrackEntryDelegate> eyuAttackEvents;

        /// <summary>
        /// 是否已经游戏结束
        /// </summary>
        private bool isGameOver;
        /// <summary>
        /// 雅鹿是否播放死亡
        /// </summary>
        private bool YaliDeath = false;
        /// <summary>
        /// 熊果是否播放死亡
        /// </summary>
        private bool XiongguoDeath = false;
        /// <summary>
        /// 胡桃是否播放死亡
        /// </summary>
        private bool HutaoDeath = false;
        /// <summary>
        /// 是否第一次进入游戏
        /// </summary>
        private int isFistGame = 0;
        /// <summary>
        /// 是否已经说过重听说法。
        /// </summary>
        private bool isReIntroduce = false;
        /// <summary>
        /// 时间计数器，重说接口触发
        /// </summary>
        private float reIntroduceTime = 0f;
        /// <summary>
        /// 开始游戏标志位，仅决定是否能启动重说接口
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// 过关所需正确点击次数
        /// </summary>
        private int currentCorrectCount;
        /// <summary>
        /// Each StartGame sets this to 3. OnAnswerCorrect ends the layer as a win once
        /// currentCorrectCount reaches it, so three of the six eyus have to be hit before any eyu's
        /// attack lands.
        /// </summary>
        private int maxCorrectCount;
        /// <summary>
        /// 雅鹿闪电延时播放器
        /// </summary>
        private Solraro.DelayPlayer shandianDelayDo;
        /// <summary>
        /// 检查点击结果延时播发器
        /// </summary>
        private Solraro.DelayPlayer checkDealyDO;
        /// <summary>
        /// 当前答题是否正确
        /// </summary>
        private bool isCorrectAnswer;
        /// <summary>
        /// 是否赢了本轮游戏
        /// </summary>
        private bool isWin = false;

        #endregion

        /// <summary>
        /// Gates both click and keyboard input. SetCannotChoice closes it at each choice and at
        /// each eyu attack; SetCanChoice reopens it after the attack and reset delays.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// Read from PkQuestionMgr in IsPKMode. In NextGame, 1 selects layer 1, 2 selects layer 2
        /// and any other value selects layer 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Remembers each object's local position from its first DoAndDelayShowGameObject call, so
        /// later calls pass that original position even if the object has since moved.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary = null;

        #region 自动判题系统
        /// <summary>
        /// 按层划分的检查对象
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// 上一个检查的对象
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Key into inputLayerChecks, set by SetDefaultInputObject. All three games register their
        /// eyus under layer 1, so it holds 1 once a layer has started.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-angle in degrees of the cone that GetNextInputObject searches around an arrow
        /// direction; cos 45° ≈ 0.707.
        /// </summary>
        private float angleOfCheck = 45f;
        #endregion

        /// <summary>
        /// Projectile for line2 attacks: it is placed at (-442.6, 47.8), tweened toward the target,
        /// and then parked at x = float.MaxValue so it is off screen rather than inactive.
        /// </summary>
        public GameObject zidan;
        /// <summary>
        /// Full-screen overlay that PlayEffect animates through the "UI/qipan" shader when a layer
        /// restarts after an error.
        /// </summary>
        public GameObject front;

        public GamePrimaryT24L2()
        {

        }
        /// <summary>
        /// Started at each layer start and stopped by StopSoundDetal on every correct answer and on
        /// the error that ends a round.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L2");
        }

        /// <summary>
        /// 播放可选物体入场声音
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L2");
        }


        /// <summary>
        /// Walks up from the parent transform until one carries a Canvas, then caches it. The loop
        /// exits only when a Canvas is found, so the panel must sit under one.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform p1 = this.gameObject.transform.parent;
                while (true)
                {
                    if (p1.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    p1 = p1.transform.parent;
                }
                canvas = p1.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// 在canvas模式下使目标适应屏幕大小
        /// </summary>
        /// <param name="g"></param>
        private void FullScreenTarget(GameObject g)
        {
            Canvas parentCanvas = this.getCanvas();
            RectTransform rect = g.GetComponent<RectTransform>();
            // sizeDelta is in canvas units, so dividing the pixel size by scaleFactor fills the
            // screen. For example, at 1920×1080 with scaleFactor 2 the rect becomes 960×540.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / parentCanvas.scaleFactor;
        }




        /// <summary>
        /// Order matters here. Input and shaders are set up first and the tiban parts are hidden
        /// before base.Start runs. Only afterwards are the layer checks created, PK mode read and
        /// the title shown, so ShowTitle's delayed NextGame already sees isPKModel and pkRound.
        /// </summary>
        protected override void Start()
        {
            // Pausing sets Time.timeScale to 0, which freezes scaled-time work such as DOTween
            // tweens on default settings and the Time.deltaTime counters in Update. OnDestroy sets
            // it back to 1.
            this.RegisterGetPauseEvent((bool isPause) =>
            {
                if (isPause)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            });
            eyu1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/Skeleton");
            List<GameObject> eyus = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
            foreach (GameObject eyu in eyus)
            {
                GameObject eyu_button = eyu.transform.Find("button").gameObject;
                // foreach gives each iteration its own eyu variable, so each button's closure
                // selects the eyu it belongs to.
                eyu_button.AddClickEvent().OnClick(() =>
                {
                    // Clicks are ignored while paused, while canChoice is false (an attack or a
                    // reset is running), or during the prologue. Only after these checks are input
                    // closed and the hint stopped before the choice is judged.
                    bool isStop = false;
                    if (isPause)
                        isStop = true;
                    if (!canChoice)
                        isStop = true;
                    if (isStop)
                        return;
                    if (this.isPrologue)
                        return;
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    // Setting lastCheck to the clicked eyu makes later arrow-key moves and the
                    // nearest-target search in LastCheckGame start from it, the same state the
                    // keyboard path reaches through GetNextInputObject.
                    currentChoiceTarget = eyu;
                    lastCheck = eyu;
                    HightLightTarget(currentChoiceTarget);
                    this.OnChoiceGame1(currentChoiceTarget);
                });
            }
            // Shader.Find resolves shaders by name at runtime, so each named shader here must be
            // available in the built player.
            EyuNumberMaterial.shader = Shader.Find("UI/t24l2eyuNumber");
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            xiongguo_gongji_texiao.transform.Find("a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiongguo_gongji_texiao.transform.Find("a/a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiongguo_gongji_texiao.transform.Find("a/b").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            xiongguo_gongji_texiao.transform.Find("a/c").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            xiongguo_gongji_texiao.transform.Find("a/d").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            eyu_gongji_texiao.transform.Find("a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            eyu_gongji_texiao.transform.Find("a/a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            eyu_gongji_texiao.transform.Find("a/b").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            eyu_gongji_texiao.transform.Find("a/c").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            eyu_gongji_texiao.transform.Find("a/d").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            // All tiban parts stay hidden until a StartGame call activates tiban and
            // DoGameProgress activates the type1 or type2 board.
            tiban.SetActive(false);
            tiban_type1.SetActive(false);
            tiban_type2.SetActive(false);
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays the title with its music and voice clip, then after 4 s swaps to gameContent and
        /// calls NextGame, which starts the first layer or the PK layer.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT24L2");
            DelayDo(()=> {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                this.NextGame();
            }, 4f);
        }

        public void InitAllGameStates()
        {

        }

        public void PlaySoundEyuGongji()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuGongji");
        }

        /// <summary>
        /// Chooses what runs next from ReAnswer, isGameOver, isPKModel and gameLayer. ReAnswer with
        /// isGameOver rebuilds the current layer after an error, and ReAnswer alone continues the
        /// layer with the next question. Otherwise PK mode plays the one layer picked by pkRound
        /// and reports Win or Lose on the following call, while normal mode increments gameLayer
        /// and starts that layer; any value other than 1, 2 or 3 goes to GameOverSendScore.
        /// </summary>
        public void NextGame()
        {
            // Lets Update advance timerCount and the re-introduce timer from here on.
            this.isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets an armed hint countdown so a hint timed in the previous question does not
            // carry over.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {
                if (isGameOver)
                {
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
                }
                else
                    RestartGame();
            }
            else
            {
                if (isPKModel)
                {

                    // playedPK flips on the first PK call, so only one layer is played. ReTip arms
                    // the hint timer straight away, unlike the normal path, where AfterGameInit
                    // arms it.
                    if (!playedPK)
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
                            this.gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();
                            ReTip();
                            this.gameLayer = 3;
                            StartGame3();
                        }
                    }
                    else
                    {
                        // PKResult was set by OnAnswerCorrect on a win or by OnAnswerError on a
                        // loss in the PK layer just played.
                        if (PKResult)
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        else
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                }
                else
                {
                    // Outside PK mode, each finished layer advances by one. For example, after a
                    // win on layer 2 this yields 3 and StartGame3 runs; after layer 3 it yields 4
                    // and the score is sent.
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
                        GameOverSendScore();
                }
            }

        }

        /// <summary>
        /// Continues the current layer with the next question instead of rebuilding it.
        /// AfterGameInit with continueGame true redraws tiban for the already incremented
        /// gameProgress and keeps the cursor on currentChoiceTarget, which LastCheckGame has moved
        /// to the remaining eyu nearest the one just hit.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();
            SetCanChoice();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 高亮目标选中物
        /// </summary>
        /// <param name="defaultTarget">要高亮的目标</param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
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
            // Uses cursor1 whatever the layer. Update then moves it onto currentChoiceTarget every
            // frame, and the child Animator's "isPlay" bool starts its animation.
            currentCursor = cursor1;
            currentChoiceTarget = defaultTarget;
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        /// <summary>
        /// 展示数字在题板上
        /// </summary>
        /// <param name="tiban">题板数字占位符</param>
        /// <param name="numberIndex">数字图片索引</param>
        /// <param name="maxThanTen">是不是大于10的数</param>
        public void ShowTibanImage(Transform tiban, int numberIndex, bool maxThanTen = false)
        {
            // Plays "ruchang" on the slot's own skeleton and then shows its child "Image". The
            // number is used directly as the texture index, e.g. 15 with maxThanTen reads
            // tibanTenNumbers[15], so tibanTenNumbers needs entries up to index 20 and
            // tiban_numberTextures up to index 13.
            SkeletonGraphic skeleton = tiban.GetComponent<SkeletonGraphic>();
            skeleton.AnimationState.SetAnimation(0, "ruchang", false);

            Transform dt = tiban.transform.Find("Image");
            dt.gameObject.SetActive(true);
            if (!maxThanTen)
            {
                Texture2D texture = tiban_numberTextures[numberIndex];

                // Sprite.Create makes a new Sprite on every call. SetNativeSize then sizes the
                // image to the texture, replacing any sizeDelta set before the call.
                dt.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                dt.GetComponent<Image>().SetNativeSize();
            }
            else
            {
                Texture2D texture = tibanTenNumbers[numberIndex];
                dt.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                dt.GetComponent<Image>().SetNativeSize();
            }

            // BoneFollowerGraphic makes the image follow a bone of the slot skeleton while
            // "ruchang" plays.
            dt.GetComponent<BoneFollowerGraphic>().enabled = true;
        }
        /// <summary>
        /// Draws the question at gameProgress on the slots named "1" to "7". Fixed indexes 10, 12
        /// and 13 are drawn from tiban_numberTextures as they stand. The slot holding index 13 is
        /// the one OnChoiceGame1 overwrites with the chosen eyu's number when the answer is right.
        /// </summary>
        public void DoGameProgress()
        {
            Debug.Log("gamelayer :" + gameLayer);
            if (gameLayer == 1)
            {
                tiban_type1.SetActive(true);
                Transform type1_1 = tiban_type1.transform.Find("1");
                // Layer 1 puts xs, ys and zs in slots 1, 3 and 5, and the answer is ws, written
                // into slot 7. For example, the tuple (9, 2, 9, 20) shows 9, 2 and 9, and the
                // right eyu is the one carrying 20.
                ShowTibanImage(type1_1, xs[gameProgress]);
                Transform type1_2 = tiban_type1.transform.Find("2");
                ShowTibanImage(type1_2, 10);
                Transform type1_3 = tiban_type1.transform.Find("3");
                ShowTibanImage(type1_3, ys[gameProgress]);
                Transform type1_4 = tiban_type1.transform.Find("4");
                ShowTibanImage(type1_4, 10);
                Transform type1_5 = tiban_type1.transform.Find("5");
                ShowTibanImage(type1_5, zs[gameProgress]);
                Transform type1_6 = tiban_type1.transform.Find("6");
                ShowTibanImage(type1_6, 12);
                Transform type1_7 = tiban_type1.transform.Find("7");
                ShowTibanImage(type1_7, 13);
            }
            else if (gameLayer == 2)
            {
                // Layer 2 shows xs and ys in slots 1 and 3 and ws, which is above 10, in slot 7
                // through tibanTenNumbers. It moves slots 5 to 7 to fixed local positions, and
                // slot 5 starts with index 13 and takes the zs answer.
                tiban_type1.SetActive(true);
                Transform type1_1 = tiban_type1.transform.Find("1");
                ShowTibanImage(type1_1, xs[gameProgress]);
                Transform type1_2 = tiban_type1.transform.Find("2");
                ShowTibanImage(type1_2, 10);
                Transform type1_3 = tiban_type1.transform.Find("3");
                ShowTibanImage(type1_3, ys[gameProgress]);
                Transform type1_4 = tiban_type1.transform.Find("4");
                ShowTibanImage(type1_4, 10);
                Transform type1_5 = tiban_type1.transform.Find("5");
                type1_5.transform.localPosition = new Vector3(57.78f, -6.6f, 0);
                ShowTibanImage(type1_5, 13);
                Transform type1_6 = tiban_type1.transform.Find("6");
                type1_6.transform.localPosition = new Vector3(151f, -6.6f, 0);
                ShowTibanImage(type1_6, 12);
                Transform type1_7 = tiban_type1.transform.Find("7");
                type1_7.transform.localPosition = new Vector3(237f, -6.6f, 0);
                Transform image = type1_7.transform.Find("Image");
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 80f);
                ShowTibanImage(type1_7, ws[gameProgress], true);
            }
            else if (gameLayer == 3)
            {
                // Layer 3 switches to tiban_type2. It shows xs, ys and ws in slots 1, 3 and 5, and
                // slot 7 starts with index 13 and takes the zs answer. For example, the tuple (7,
                // 0, 5, 2) shows 7, 0 and 2, and the right eyu carries 5.
                tiban_type1.SetActive(false);
                tiban_type2.SetActive(true);
                Transform type1_1 = tiban_type2.transform.Find("1");
                ShowTibanImage(type1_1, xs[gameProgress]);
                Transform type1_2 = tiban_type2.transform.Find("2");
                ShowTibanImage(type1_2, 10);
                Transform type1_3 = tiban_type2.transform.Find("3");
                ShowTibanImage(type1_3, ys[gameProgress]);
                Transform type1_4 = tiban_type2.transform.Find("4");
                ShowTibanImage(type1_4, 12);
                Transform type1_5 = tiban_type2.transform.Find("5");
                ShowTibanImage(type1_5, ws[gameProgress]);
                Transform type1_6 = tiban_type2.transform.Find("6");
                ShowTibanImage(type1_6, 10);
                Transform type1_7 = tiban_type2.transform.Find("7");
                Transform image = type1_7.transform.Find("Image");
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 80f);
                ShowTibanImage(type1_7, 13);
            }
        }
        /// <summary>
        /// The gameLayer parameter hides the field of the same name. DoGameProgress still draws
        /// according to the field, while the branch below follows the argument, and each branch
        /// makes the same pair of calls. ReTip arms the hint countdown for the new question.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // A fresh layer starts the cursor on toShowList[1]. A continued layer keeps
                    // the target that LastCheckGame picked.
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1]);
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
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1]);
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
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
        }

        /// <summary>
        /// 初始化一组对象的随机层级
        /// </summary>
        /// <param name="gameObjects"></param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Shuffles the objects' places. It records each object's world position in list order,
            // draws the objects randomly into toShowList while emptying the caller's list through
            // RemoveAt, and then gives the k-th drawn object the k-th recorded position. For
            // example, [A, B, C] at p0, p1, p2 drawn as C, A, B leaves C at p0, A at p1 and B at
            // p2.
            List<Vector3> choicePosition = new List<Vector3>();

            foreach (GameObject obj in gameObjects)
            {
                choicePosition.Add(obj.transform.position);
            }

            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count; i > 0; i--)
            {
                // Random.Range with int arguments excludes the upper bound, so rChoice is a valid
                // index into the i objects still left.
                int rChoice = UnityEngine.Random.Range(0, i);

                toShowList.Add(gameObjects[rChoice]);

                gameObjects.RemoveAt(rChoice);
            }

            for (int i = 0; i < choicePosition.Count; i++)
            {
                toShowList[i].transform.position = choicePosition[i];
            }
        }

        private void prologue()
        {

        }


        /// <summary>
        /// 打乱各题数字的顺序
        /// </summary>
        private void RandomEyeNumber()
        {

            // Swaps the tuple at index with the one at a random tindex, using the same tindex in
            // all four lists. Each tuple (xs[i], ys[i], zs[i], ws[i]) therefore stays intact, and
            // only the question order changes relative to the eyu order in which the tuples were
            // generated. tindex may equal index, which leaves that tuple in place.
            for (int index = 0; index < xs.Count; index++)
            {
                int tindex = UnityEngine.Random.Range(0, xs.Count);

                int tn = xs[tindex];
                xs[tindex] = xs[index];
                xs[index] = tn;

                tn = ys[tindex];
                ys[tindex] = ys[index];
                ys[index] = tn;

                tn = zs[tindex];
                zs[tindex] = zs[index];
                zs[index] = tn;

                tn = ws[tindex];
                ws[tindex] = ws[index];
                ws[index] = tn;
            }
        }
        private void ActiveEyuNumber(GameObject eyu)
        {
            // Starts a new map when none exists or when it is empty. The StartGame methods already
            // pass a fresh one, so tuples from an earlier layer are not mixed in.
            if (eyuNumberMap == null || eyuNumberMap.Keys.Count == 0)
            {
                eyuNumberMap = new Dictionary<GameObject, int>();
            }
            // The "shuzi" child shows the eyu's number, taken from numberTextures at the number's
            // own value.
            GameObject m = eyu.transform.Find("shuzi").gameObject;
            m.SetActive(true);
            m.GetComponent<BoneFollowerGraphic>().enabled = true;

            // Layer 1 draws rk from 10..20 as the eyu's number and splits it into three parts,
            // each between 1 and 9, stored as xs, ys and zs with ws = rk. The right answer for the
            // tuple is therefore the eyu whose number equals ws.
            if (gameLayer == 1)
            {
                int rindex = UnityEngine.Random.Range(0, numbersW.Count);
                int rk = numbersW[rindex];
                numbersW.RemoveAt(rindex);

                // layer1Number1 is 1..5 and layer1Number2 is 1..rk-layer1Number1-1, so
                // layer1Number3 = rk - layer1Number1 - layer1Number2 is at least 1 and the three
                // parts sum to rk.
                int layer1Number1 = UnityEngine.Random.Range(1, 6);
                int layer1Number2 = UnityEngine.Random.Range(1, rk - layer1Number1);
                int layer1Number3 = rk - layer1Number1 - layer1Number2;
                // Moves one unit at a time out of any part above 9 into another part, which keeps
                // the sum. For example, rk 20 split as 3, 2, 15 becomes 4, 2, 14, then 5, 2, 13,
                // and so on until 9, 2, 9, and then all parts are at most 9 and the loop ends. Any
                // rk up to 27 can be balanced this way, and the pool tops out at 20.
                while (true)
                {
                    if (layer1Number1 > 9)
                    {
                        layer1Number1--;
                        if (layer1Number2 < 9)
                        {
                            layer1Number2++;
                        }
                        else
                        {
                            layer1Number3++;
                        }
                    }
                    if (layer1Number3 > 9)
                    {
                        layer1Number3--;
                        if (layer1Number1 < 9)
                        {
                            layer1Number1++;
                        }
                        else
                        {
                            layer1Number2++;
                        }
                    }
                    if (layer1Number2 > 9)
                    {
                        layer1Number2--;
                        if (layer1Number1 < 9)
                        {
                            layer1Number1++;
                        }
                        else
                        {
                            layer1Number3++;
                        }
                    }
                    if (layer1Number1 <= 9 && layer1Number2 <= 9 && layer1Number3 <= 9)
                        break;
                }

                // numberTextures is indexed by the number itself, so it needs entries up to index
                // 20 for layer 1.
                Texture2D texture = numberTextures[rk];
                Image im = m.GetComponent<Image>();
                im.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                im.SetNativeSize();
                // Appends this eyu's tuple, with xs + ys + zs = ws. Before RandomEyeNumber runs,
                // index i holds the tuple generated for the i-th eyu passed in.
                xs.Add(layer1Number1);
                ys.Add(layer1Number2);
                zs.Add(layer1Number3);
                ws.Add(rk);
                eyuNumberMap.Add(eyu, rk);
            }
            else if (gameLayer == 2)
            {
                // Layer 2 draws rk from 1..9 as the eyu's number and builds a tuple in which ws is
                // 11..20 and ws = xs + ys + rk, with xs and ys kept between 0 and 9. The right
                // answer is zs = rk.
                int rindex = UnityEngine.Random.Range(0, numbersW.Count);
                int rk = numbersW[rindex];
                numbersW.RemoveAt(rindex);


                int layer2Number1 = 0; // z = w- y - x
                int layer2Number2 = 0;
                int layer2Number3 = 0;
                while (true)
                {
                    layer2Number1 = UnityEngine.Random.Range(11, 21);
                    layer2Number2 = UnityEngine.Random.Range(1, 6);

                    // layer2Number3 can come out from 11-5-9 = -3 up to 20-1-1 = 18. The single
                    // one-step corrections below cannot always bring it into range, so the loop
                    // draws again until the check below passes.
                    layer2Number3 = layer2Number1 - layer2Number2 - rk;

                    // Each correction moves one unit between layer2Number2 and layer2Number3, so
                    // layer2Number1 - rk stays equal to their sum.
                    if (layer2Number2 > 9)
                    {
                        layer2Number2--;
                        layer2Number3++;
                    }
                    if (layer2Number2 < 0)
                    {
                        layer2Number2++;
                        layer2Number3--;
                    }
                    if (layer2Number3 > 9)
                    {
                        layer2Number3--;
                        layer2Number2++;
                    }
                    if (layer2Number3 < 0)
                    {
                        layer2Number3++;
                        layer2Number2--;
                    }


                    // Passes only when both parts lie in 0..9. The rk <= 9 term holds for the 1..9
                    // pool that StartGame2 and StartGame3 use.
                    if (layer2Number2 <= 9 && layer2Number3 <= 9 && rk <= 9 && layer2Number2 >= 0 && layer2Number3 >= 0)
                        break;
                }

                Texture2D texture = numberTextures[rk];
                Image im = m.GetComponent<Image>();
                im.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                im.SetNativeSize();
                // Worked example: rk 4, layer2Number1 15 and layer2Number2 3 give layer2Number3 8,
                // which is stored as xs 3, ys 8, zs 4, ws 15, and 3 + 8 + 4 = 15.
                xs.Add(layer2Number2);
                ys.Add(layer2Number3);
                zs.Add(rk);
                ws.Add(layer2Number1);
                eyuNumberMap.Add(eyu, rk);
            }
            else if (gameLayer == 3)
            {
                // Layer 3 draws rk from 1..9 and builds a tuple with xs + ys = ws + zs and zs =
                // rk. The right answer is zs, and xs and ys both differ from rk and from ws.
                int rindex = UnityEngine.Random.Range(0, numbersW.Count);
                int rk = numbersW[rindex];
                numbersW.RemoveAt(rindex);
                // Range(rk+1, rk+5) gives rk+1..rk+4, so layer3Number3 (stored as ws) is 1..4.
                int layer3Number2 = UnityEngine.Random.Range(rk + 1, rk + 5);
                int layer3Number3 = layer3Number2 - rk;
                int layer3Number1 = 1;
                int layer3Number4 = 1;
                while (true)
                {
                    layer3Number1 = UnityEngine.Random.Range(1, 10);
                    layer3Number4 = layer3Number3 + rk - layer3Number1;
                    // If layer3Number4 is negative, units move from layer3Number1 into
                    // layer3Number4 until it reaches 0. Their sum, layer3Number3 + rk, stays the
                    // same.
                    while (true)
                    {
                        if (layer3Number4 < 0)
                        {
                            layer3Number4++;
                            layer3Number1--;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The check rejects tuples in which xs or ys repeats rk or ws, or in which
                    // either falls outside 0..9. A rejected tuple is drawn again with a new
                    // layer3Number1, while rk and layer3Number3 stay fixed.
                    if (layer3Number1 != rk && layer3Number1 != layer3Number3 &&
                        layer3Number4 != rk && layer3Number4 != layer3Number3 && layer3Number1 <= 9 &&
                        layer3Number4 <= 9 && layer3Number1 >= 0 && layer3Number4 >= 0)
                    {
                        break;
                    }
                }

                Texture2D texture = numberTextures[rk];
                Image im = m.GetComponent<Image>();
                im.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                im.SetNativeSize();
                // Worked example: rk 5 and layer3Number2 7 give layer3Number3 2. A draw of
                // layer3Number1 8 gives layer3Number4 -1, which adjusts to 0 and 7. The stored
                // tuple is xs 7, ys 0, zs 5, ws 2, and 7 + 0 = 2 + 5.
                xs.Add(layer3Number1);
                ys.Add(layer3Number4);
                zs.Add(rk);
                ws.Add(layer3Number3);
                eyuNumberMap.Add(eyu, rk);
            }
        }

        /// <summary>
        /// 胡桃的死亡播放片段
        /// </summary>
        public void PlaySoundHutaoSiwang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2HutaoSiwang");
        }
        /// <summary>
        /// 熊果的死亡播放片段
        /// </summary>
        public void PlaySoundXiongguoSiwang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2XiongguoSiwang");
        }
        /// <summary>
        /// 雅鹿的死亡播放片段
        /// </summary>
        public void PlaySoundYaliSiwang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2YaliSiwang");
        }


        /// <summary>
        /// Resets per-layer state and, on the first run, walks the spines in for 3 s before the
        /// delayed setup. The setup places the eyus, starts one walk tween with an attack trigger
        /// per eyu, generates their numbers, registers them for keyboard navigation, and then,
        /// after a zero-delay DelayDo, shuffles the tuples, opens input and calls AfterGameInit.
        /// </summary>
        public void StartGame1()
        {

            this.game1EyuSpeed = 75f;
            gameProgress = 0;
            isGameOver = false;
            currentCorrectCount = 0;
            maxCorrectCount = 3;
            this.YaliDeath = false;
            this.XiongguoDeath = false;
            this.HutaoDeath = false;
            this.isWin = false;
            eyuNumberMap = new Dictionary<GameObject, int>();
            // Layer 1 numbers come from 10..20. Which generation branch ActiveEyuNumber takes
            // depends on the gameLayer field, not on which StartGame method runs.
            numbersW = new List<int>() { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
            xs = new List<int>();
            ys = new List<int>();
            zs = new List<int>();
            ws = new List<int>();
            float startTime = 0f;
            // isFistGame is 0 at first and again after OnAnswerError outside PK mode, so the
            // walk-in replays after every lost round. A won round leaves it at 1, and the next
            // layer starts without the walk.
            if (isFistGame == 0)
            {

                isFistGame++;
                yali_spine.transform.localPosition = new Vector3(this.enterPosx, yali_spine.transform.localPosition.y, yali_spine.transform.localPosition.z);
                yali_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                xiongguo_spine.transform.localPosition = new Vector3(this.enterPosx, xiongguo_spine.transform.localPosition.y, xiongguo_spine.transform.localPosition.z);
                xiongguo_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                hutao_spine.transform.localPosition = new Vector3(this.enterPosx, hutao_spine.transform.localPosition.y, hutao_spine.transform.localPosition.z);
                hutao_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                // Delays the setup by the 3 s walk, so it begins when the spines reach idlePosx.
                startTime = 3f;
            }


            DelayDo(() =>
            {
                // Snaps the spines to fixed spots and to "daiji", whether or not they walked in,
                // which also undoes any position left by a hutao jump.
                yali_spine.transform.localPosition = new Vector3(this.idlePosx, 129.5f, 0);
                xiongguo_spine.transform.localPosition = new Vector3(this.idlePosx, -16.2f, 0);
                hutao_spine.transform.localPosition = new Vector3(this.idlePosx, -188f, 0);

                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                // Start positions to the right of the spines, two eyus on each of the three rows.
                eyu1.transform.localPosition = new Vector3(865.2f, 129f, 0);
                eyu2.transform.localPosition = new Vector3(719f, 129f, 0);
                eyu3.transform.localPosition = new Vector3(882f, -19f, 0);
                eyu4.transform.localPosition = new Vector3(729f, -19f, 0);
                eyu5.transform.localPosition = new Vector3(891f, -179f, 0);
                eyu6.transform.localPosition = new Vector3(744f, -179f, 0);
                eyus = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                // Fresh dictionaries per start. The previous layer's tweens and handlers are no
                // longer reachable through them.
                eyuTweens = new Dictionary<GameObject, Tween>();
                eyuFangyus = new Dictionary<GameObject, Solraro.DelayPlayer>();
                eyuAttackEvents = new Dictionary<GameObject, TrackEntryDelegate>();

                eyu1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                // Tweens eyu1 to x -908 over game1EyuSpeed seconds. OnUpdate checks each step
                // whether it has passed x = -400, the point where it stops walking and attacks.
                Tweener tr1 = eyu1.transform.DOLocalMove(new Vector3(-908f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu1.transform.localPosition.x < -400f)
                    {
                        // Kills the walk tween so OnUpdate stops firing and the attack starts only
                        // once. The dictionary entry already exists, because it is added right
                        // after the tween is created.
                        eyuTweens[eyu1]?.Kill();
                        GameObject eyu = eyu1;
                        // Completion handler for the attack. It unsubscribes itself, idles the
                        // eyu, and unless the round was already won it closes input, plays this
                        // line's spine death once per round and calls OnAnswerError, which acts
                        // only for the first such call. Several eyus can therefore kill several
                        // spines within a single lost round.
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        // Drawing the attacking eyu last puts it on top of its siblings during
                        // "gongji".
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                // Generates eyu1's tuple and number before its tween is stored. The null entries
                // below are placeholders that LastCheckGame and the attack trigger overwrite
                // later.
                ActiveEyuNumber(eyu1);
                eyuTweens.Add(eyu1, tr1);
                eyuFangyus.Add(eyu1, null);
                eyuAttackEvents.Add(eyu1, null);


                eyu2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr2 = eyu2.transform.DOLocalMove(new Vector3(-1055f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu2.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu2]?.Kill();
                        GameObject eyu = eyu2;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];

                    }
                });
                ActiveEyuNumber(eyu2);
                eyuTweens.Add(eyu2, tr2);
                eyuFangyus.Add(eyu2, null);
                eyuAttackEvents.Add(eyu2, null);

                eyu3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr3 = eyu3.transform.DOLocalMove(new Vector3(-903f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu3.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu3]?.Kill();
                        GameObject eyu = eyu3;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];

                    }
                });
                ActiveEyuNumber(eyu3);
                eyuTweens.Add(eyu3, tr3);
                eyuFangyus.Add(eyu3, null);
                eyuAttackEvents.Add(eyu3, null);

                eyu4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr4 = eyu4.transform.DOLocalMove(new Vector3(-1056f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu4.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu4]?.Kill();
                        GameObject eyu = eyu4;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu4);
                eyuTweens.Add(eyu4, tr4);
                eyuFangyus.Add(eyu4, null);
                eyuAttackEvents.Add(eyu4, null);

                eyu5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr5 = eyu5.transform.DOLocalMove(new Vector3(-867f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu5.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu5]?.Kill();
                        GameObject eyu = eyu5;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu5);
                eyuTweens.Add(eyu5, tr5);
                eyuFangyus.Add(eyu5, null);
                eyuAttackEvents.Add(eyu5, null);

                eyu6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr6 = eyu6.transform.DOLocalMove(new Vector3(-1044f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu6.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu6]?.Kill();
                        GameObject eyu = eyu6;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu6);
                eyuTweens.Add(eyu6, tr6);
                eyuFangyus.Add(eyu6, null);
                eyuAttackEvents.Add(eyu6, null);

                // Input and the hint stay off until the zero-delay callback below opens them, and
                // the intro clip starts with the board.
                this.isReIntroduce = false;
                PauseTip();

                this.PlaySoundDetal();
                float delayBeginTime = 0f;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");

                // Creates a new navigation table and registers all six eyus under layer 1, which
                // GetNextInputObject and GetNearestCheckTarget search.
                InitLayerChecks();
                toShowList = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                List<GameObject> the1Layer = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                AddCheckTargets(the1Layer, 1);
                // The shuffle, SetCanChoice and AfterGameInit run in a separate DelayDo even with
                // a delay of 0, so they happen after this setup has finished.
                DelayDo(() =>
                {
                    RandomEyeNumber();
                    this.SetCanChoice();
                    AfterGameInit(1, false);
                }, delayBeginTime);
            }, startTime);
        }
        /// <summary>
        /// Same flow as StartGame1, but with the number pool 1..9 for the layer-2 branch of
        /// ActiveEyuNumber. The final call passes 2 to AfterGameInit.
        /// </summary>
        public void StartGame2()
        {
            gameProgress = 0;
            this.game1EyuSpeed = 75f;
            isGameOver = false;
            currentCorrectCount = 0;
            maxCorrectCount = 3;
            this.YaliDeath = false;
            this.XiongguoDeath = false;
            this.HutaoDeath = false;
            this.isWin = false;
            eyuNumberMap = new Dictionary<GameObject, int>();
            numbersW = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            xs = new List<int>();
            ys = new List<int>();
            zs = new List<int>();
            ws = new List<int>();
            float startTime = 0f;
            // Walks the spines in only if isFistGame is still 0, which happens when this layer is
            // the first one played, as in PK round 2, or after a lost round.
            if (isFistGame == 0)
            {
                isFistGame++;
                yali_spine.transform.localPosition = new Vector3(this.enterPosx, yali_spine.transform.localPosition.y, yali_spine.transform.localPosition.z);
                yali_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                xiongguo_spine.transform.localPosition = new Vector3(this.enterPosx, xiongguo_spine.transform.localPosition.y, xiongguo_spine.transform.localPosition.z);
                xiongguo_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                hutao_spine.transform.localPosition = new Vector3(this.enterPosx, hutao_spine.transform.localPosition.y, hutao_spine.transform.localPosition.z);
                hutao_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                startTime = 3f;
            }

            // From here on the body matches StartGame1: the same positions, tween targets, attack
            // handlers and line-to-spine pairing, while gameLayer decides what ActiveEyuNumber
            // generates.
            DelayDo(() =>
            {
                yali_spine.transform.localPosition = new Vector3(this.idlePosx, 129.5f, 0);
                xiongguo_spine.transform.localPosition = new Vector3(this.idlePosx, -16.2f, 0);
                hutao_spine.transform.localPosition = new Vector3(this.idlePosx, -188f, 0);

                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                eyu1.transform.localPosition = new Vector3(865.2f, 129, 0);
                eyu2.transform.localPosition = new Vector3(719, 129, 0);
                eyu3.transform.localPosition = new Vector3(882, -19, 0);
                eyu4.transform.localPosition = new Vector3(729, -19, 0);
                eyu5.transform.localPosition = new Vector3(891, -179, 0);
                eyu6.transform.localPosition = new Vector3(744, -179, 0);
                eyus = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                eyuTweens = new Dictionary<GameObject, Tween>();
                eyuFangyus = new Dictionary<GameObject, Solraro.DelayPlayer>();
                eyuAttackEvents = new Dictionary<GameObject, TrackEntryDelegate>();

                eyu1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr1 = eyu1.transform.DOLocalMove(new Vector3(-908f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu1.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu1]?.Kill();
                        GameObject eyu = eyu1;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];

                    }
                });
                ActiveEyuNumber(eyu1);
                eyuTweens.Add(eyu1, tr1);
                eyuFangyus.Add(eyu1, null);
                eyuAttackEvents.Add(eyu1, null);


                eyu2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr2 = eyu2.transform.DOLocalMove(new Vector3(-1055f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu2.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu2]?.Kill();
                        GameObject eyu = eyu2;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu2);
                eyuTweens.Add(eyu2, tr2);
                eyuFangyus.Add(eyu2, null);
                eyuAttackEvents.Add(eyu2, null);

                eyu3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr3 = eyu3.transform.DOLocalMove(new Vector3(-903f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu3.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu3]?.Kill();
                        GameObject eyu = eyu3;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {

                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];


                    }
                });
                ActiveEyuNumber(eyu3);
                eyuTweens.Add(eyu3, tr3);
                eyuFangyus.Add(eyu3, null);
                eyuAttackEvents.Add(eyu3, null);

                eyu4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr4 = eyu4.transform.DOLocalMove(new Vector3(-1056f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu4.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu4]?.Kill();
                        GameObject eyu = eyu4;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu4);
                eyuTweens.Add(eyu4, tr4);
                eyuFangyus.Add(eyu4, null);
                eyuAttackEvents.Add(eyu4, null);

                eyu5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr5 = eyu5.transform.DOLocalMove(new Vector3(-867f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu5.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu5]?.Kill();
                        GameObject eyu = eyu5;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu5);
                eyuTweens.Add(eyu5, tr5);
                eyuFangyus.Add(eyu5, null);
                eyuAttackEvents.Add(eyu5, null);

                eyu6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr6 = eyu6.transform.DOLocalMove(new Vector3(-1044f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu6.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu6]?.Kill();
                        GameObject eyu = eyu6;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();

                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu6);
                eyuTweens.Add(eyu6, tr6);
                eyuFangyus.Add(eyu6, null);
                eyuAttackEvents.Add(eyu6, null);

                this.isReIntroduce = false;
                PauseTip();

                this.PlaySoundDetal();
                float delayBeginTime = 0f;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");

                InitLayerChecks();
                toShowList = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                List<GameObject> the1Layer = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                AddCheckTargets(the1Layer, 1);
                DelayDo(() =>
                {
                    RandomEyeNumber();
                    SetCanChoice();
                    // The argument only selects which branch of AfterGameInit runs, and all its
                    // branches behave the same.
                    AfterGameInit(2, false);

                }, delayBeginTime);
            }, startTime);
        }
        /// <summary>
        /// Same flow as StartGame2 with the 1..9 pool. The layer-3 tuples come from ActiveEyuNumber
        /// because gameLayer is 3. AfterGameInit receives 2, and DoGameProgress still draws the
        /// tiban_type2 layout from the gameLayer field.
        /// </summary>
        public void StartGame3()
        {
            gameProgress = 0;
            this.game1EyuSpeed = 75f;
            isGameOver = false;
            currentCorrectCount = 0;
            maxCorrectCount = 3;
            this.YaliDeath = false;
            this.XiongguoDeath = false;
            this.HutaoDeath = false;
            this.isWin = false;
            eyuNumberMap = new Dictionary<GameObject, int>();
            numbersW = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            xs = new List<int>();
            ys = new List<int>();
            zs = new List<int>();
            ws = new List<int>();
            float startTime = 0f;
            if (isFistGame == 0)
            {
                isFistGame++;
                yali_spine.transform.localPosition = new Vector3(this.enterPosx, yali_spine.transform.localPosition.y, yali_spine.transform.localPosition.z);
                yali_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                xiongguo_spine.transform.localPosition = new Vector3(this.enterPosx, xiongguo_spine.transform.localPosition.y, xiongguo_spine.transform.localPosition.z);
                xiongguo_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);

                hutao_spine.transform.localPosition = new Vector3(this.enterPosx, hutao_spine.transform.localPosition.y, hutao_spine.transform.localPosition.z);
                hutao_spine.transform.DOLocalMoveX(idlePosx, 3f).SetEase(Ease.Linear);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                startTime = 3f;
            }
            DelayDo(() =>
            {
                yali_spine.transform.localPosition = new Vector3(this.idlePosx, 129.5f, 0);
                xiongguo_spine.transform.localPosition = new Vector3(this.idlePosx, -16.2f, 0);
                hutao_spine.transform.localPosition = new Vector3(this.idlePosx, -188f, 0);

                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                eyu1.transform.localPosition = new Vector3(865.2f, 129, 0);
                eyu2.transform.localPosition = new Vector3(719, 129, 0);
                eyu3.transform.localPosition = new Vector3(882, -19, 0);
                eyu4.transform.localPosition = new Vector3(729, -19, 0);
                eyu5.transform.localPosition = new Vector3(891, -179, 0);
                eyu6.transform.localPosition = new Vector3(744, -179, 0);
                eyus = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                eyuTweens = new Dictionary<GameObject, Tween>();
                eyuFangyus = new Dictionary<GameObject, Solraro.DelayPlayer>();
                eyuAttackEvents = new Dictionary<GameObject, TrackEntryDelegate>();

                eyu1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr1 = eyu1.transform.DOLocalMove(new Vector3(-908f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu1.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu1]?.Kill();
                        GameObject eyu = eyu1;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];

                    }
                });
                ActiveEyuNumber(eyu1);
                eyuTweens.Add(eyu1, tr1);
                eyuFangyus.Add(eyu1, null);
                eyuAttackEvents.Add(eyu1, null);


                eyu2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr2 = eyu2.transform.DOLocalMove(new Vector3(-1055f, 129f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu2.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu2]?.Kill();
                        GameObject eyu = eyu2;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!YaliDeath)
                                {
                                    YaliDeath = true;
                                    this.PlaySoundYaliSiwang();
                                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];


                    }
                });
                ActiveEyuNumber(eyu2);
                eyuTweens.Add(eyu2, tr2);
                eyuFangyus.Add(eyu2, null);
                eyuAttackEvents.Add(eyu2, null);

                eyu3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr3 = eyu3.transform.DOLocalMove(new Vector3(-903f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu3.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu3]?.Kill();
                        GameObject eyu = eyu3;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {

                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu3);
                eyuTweens.Add(eyu3, tr3);
                eyuFangyus.Add(eyu3, null);
                eyuAttackEvents.Add(eyu3, null);

                eyu4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr4 = eyu4.transform.DOLocalMove(new Vector3(-1056f, -19f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu4.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu4]?.Kill();
                        GameObject eyu = eyu4;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!XiongguoDeath)
                                {
                                    XiongguoDeath = true;
                                    this.PlaySoundXiongguoSiwang();
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu4);
                eyuTweens.Add(eyu4, tr4);
                eyuFangyus.Add(eyu4, null);
                eyuAttackEvents.Add(eyu4, null);

                eyu5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr5 = eyu5.transform.DOLocalMove(new Vector3(-867f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu5.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu5]?.Kill();
                        GameObject eyu = eyu5;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();
                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu5);
                eyuTweens.Add(eyu5, tr5);
                eyuFangyus.Add(eyu5, null);
                eyuAttackEvents.Add(eyu5, null);

                eyu6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                Tweener tr6 = eyu6.transform.DOLocalMove(new Vector3(-1044f, -179f, 0), game1EyuSpeed).OnUpdate(() =>
                {
                    if (eyu6.transform.localPosition.x < -400f)
                    {
                        eyuTweens[eyu6]?.Kill();
                        GameObject eyu = eyu6;
                        eyuAttackEvents[eyu] = (v) =>
                        {
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                            eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            if (!isGameOver || !this.isWin)
                            {
                                SetCannotChoice();
                                if (!HutaoDeath)
                                {
                                    HutaoDeath = true;
                                    this.PlaySoundHutaoSiwang();

                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                OnAnswerError();

                            }

                        };
                        eyu.transform.SetAsLastSibling();
                        this.PlaySoundEyuGongji();
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eyuAttackEvents[eyu];
                    }
                });
                ActiveEyuNumber(eyu6);
                eyuTweens.Add(eyu6, tr6);
                eyuFangyus.Add(eyu6, null);
                eyuAttackEvents.Add(eyu6, null);

                this.isReIntroduce = false;
                PauseTip();

                this.PlaySoundDetal();
                float delayBeginTime = 0f;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");

                InitLayerChecks();
                toShowList = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                List<GameObject> the1Layer = new List<GameObject>() { eyu1, eyu2, eyu3, eyu4, eyu5, eyu6 };
                AddCheckTargets(the1Layer, 1);
                DelayDo(() =>
                {
                    // Here SetCanChoice resumes the eyus before the tuples are shuffled; both run
                    // in the same frame, before AfterGameInit draws the board.
                    this.SetCanChoice();
                    RandomEyeNumber();
                    AfterGameInit(2, false);
                }, delayBeginTime);
            }, startTime);
        }
        /// <summary>
        /// Per-frame driver, in this order: pause handling, cursor follow, prologue guard, timers,
        /// keyboard input while canChoice is true, and the hint countdown. While paused, only the
        /// cursor is hidden and everything after the pause check is skipped.
        /// </summary>
        void Update()
        {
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
                // After a pause, the cursor reappears and its animation restarts. This happens
                // only while currentCursor is set, so a cursor hidden by HideAllCursor stays
                // hidden.
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            if (currentChoiceTarget != null && currentCursor != null)
            {
                currentCursor.transform.position = currentChoiceTarget.transform.position;
            }

            if (isPrologue)
            {
                return;
            }
            if (this.isGameStart)
            {
                timerCount += Time.deltaTime;
                // Replays introduceString every 10 s while isReIntroduce is true. Subtracting 10
                // keeps the overshoot, e.g. 10.02 s leaves 0.02 s toward the next replay.
                if (this.isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }
            if (canChoice)
            {
                // Arrow presses in the same frame add up. For example, Up and Right give (1, 1,
                // 0), which GetNextInputObject normalises into a diagonal search direction.
                Vector3 userInput = Vector3.zero;

                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    userInput = userInput + Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    userInput = userInput + Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    userInput = userInput + Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    userInput = userInput + Vector3.left;
                }

                if (userInput != Vector3.zero)
                {
                    // GetNextInputObject returns the current lastCheck when no eyu lies in the
                    // searched cone, so the select sound still plays and the cursor stays where it
                    // is.
                    GameObject target = GetNextInputObject(userInput);
                    currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }
                // Enter judges whatever currentChoiceTarget holds, which was last set by arrow
                // navigation, by AfterGameInit or by LastCheckGame.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }
            }

            // The hint fires once per question: doTip stays true until PauseTip, ReTip or NextGame
            // clears it.
            if (tip && !doTip)
            {
                this.tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }





        /// <summary>
        /// Disarms the hint countdown and returns every eyu's hint Animator to "idle". It runs
        /// before each choice and at each layer start.
        /// </summary>
        public void PauseTip()
        {
            this.tip = false;
            this.doTip = false;
            this.tipCurrentTime = 0;
            this.StopTipContent();
        }

        /// <summary>
        /// Arms the hint countdown from 0 without touching the animators.
        /// </summary>
        public void ReTip()
        {
            this.tipCurrentTime = 0;
            this.doTip = false;
            this.tip = true;
        }

        private void PauseAllMove()
        {

        }

        /// <summary>
        /// Finishes a choice after the attack animation. attackType is 1, 2 or 3 for the line1,
        /// line2 or line3 attacker. isCorrectAnswer was set by OnChoiceGame1 beforehand, and
        /// currentChoiceTarget is still the eyu that was attacked.
        /// </summary>
        private void LastCheckGame(int attackType)
        {
            if (isCorrectAnswer)
            {
                currentCorrectCount++;
                // Kill(false) stops the walk tween without jumping to its end position, so the eyu
                // is hit where it stands.
                eyuTweens[currentChoiceTarget].Kill(false);
                // A line1 hit reacts at once, while line2 and line3 hits react 0.3 s later. Each
                // drops the eyu's tween entry, detaches any stored attack handler so the eyu can
                // no longer trigger OnAnswerError, and hides its hint Animator object.
                if (attackType == 1)
                {
                    eyuTweens.Remove(currentChoiceTarget);
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[currentChoiceTarget];
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiYaliGongji");
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beiyaligongji", false);
                    currentChoiceTarget.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                }
                else if (attackType == 2)
                {
                    // Copies the target into a local so the delayed callback uses this eyu even
                    // after currentChoiceTarget moves to the next target below.
                    GameObject eyu = currentChoiceTarget;
                    DelayDo(() =>
                    {
                        eyuTweens.Remove(eyu);
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiGongji");
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                        eyu.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                    }, 0.3f);
                }
                else
                {
                    GameObject eyu = currentChoiceTarget;
                    DelayDo(() =>
                    {
                        eyuTweens.Remove(eyu);
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiGongji");
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                        eyu.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                    }, 0.3f);
                }
                // Moves the selection to the remaining registered eyu nearest to lastCheck and
                // removes the hit eyu from navigation. With six eyus, five remain after the first
                // hit.
                currentChoiceTarget = GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);

                OnAnswerCorrect();
            }
            else
            {
                float delayTime = 2f;
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
                if (!isGameOver)
                {
                    if (attackType != 3)
                    {
                        DelayDo(() =>
                        {
                            SetCanChoice();
                        }, 2f);
                    }
                }
                // Destroys the stored DelayPlayer component of an earlier reset for the same eyu
                // before a new one is stored.
                if (eyuFangyus[currentChoiceTarget] != null)
                {
                    GameObject.Destroy(eyuFangyus[currentChoiceTarget]);
                }
                GameObject gt = currentChoiceTarget;
                // Two seconds later, the eyu resumes "zou" if input has reopened, or stays in
                // "daiji" if input is still closed or the round is over.
                eyuFangyus[currentChoiceTarget] = DelayDo(() =>
                {
                    if (gt != null)
                    {

                        if (!isGameOver)
                        {
                            if (canChoice == false)
                            {
                                gt.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            }
                            else
                            {
                                gt.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                            }
                        }
                        else
                        {
                            gt.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                    }
                }, delayTime);
                // An eyu already in "gongji" keeps its attack animation. For any other eyu,
                // "fangyu" plays and the error sound follows 0.5 s later.
                if (currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "gongji")
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuFangyu");
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangyu", false);
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    }, 0.5f);
                }
            }
        }

        public void PlaySoundXiongguoGongji()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2XiongguoGongji");
        }

        /// <summary>
        /// 游戏1，选择目标结束
        /// </summary>
        /// <param name="currentChoiceTarget"></param>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // Pauses the other eyus, judges the choice, shows the chosen number on tiban when it
            // is right, and then starts the attack of the spine on the chosen eyu's line.
            // LastCheckGame runs when that attack finishes. An active attacker is required, and no
            // attack starts if its spine is inactive.
            HideAllCursor();
            // Eyus being hit or attacking keep their animation. All others switch to "daiji" and
            // their walk tweens pause, which stops their approach toward x = -400 until
            // SetCanChoice resumes them.
            foreach (GameObject eyu in eyuTweens.Keys)
            {
                string eyuState = eyu.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString();
                if (eyuState != "beigongji" && eyuState != "beiyaligongji" && eyuState != "gongji")
                {
                    eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    Tween tween = eyuTweens[eyu];
                    tween?.Pause();
                }
            }

            // Draws the three spines above the eyus while they attack.
            yali_spine.transform.SetAsLastSibling();
            xiongguo_spine.transform.SetAsLastSibling();
            hutao_spine.transform.SetAsLastSibling();
            SetCannotChoice();
            isCorrectAnswer = false;
            // Layer 1 expects ws[gameProgress] and layers 2 and 3 expect zs[gameProgress],
            // matching where DoGameProgress leaves the index 13 slot.
            if (gameLayer == 1)
            {
                if (eyuNumberMap[currentChoiceTarget] == ws[gameProgress])
                {
                    isCorrectAnswer = true;
                }
                else
                {
                    isCorrectAnswer = false;
                }
            }
            else if (gameLayer == 2)
            {
                if (eyuNumberMap[currentChoiceTarget] == zs[gameProgress])
                {
                    isCorrectAnswer = true;
                }
                else
                {
                    isCorrectAnswer = false;
                }
            }
            else if (gameLayer == 3)
            {
                Debug.Log("choice:" + eyuNumberMap[currentChoiceTarget] +
                    "  targetzs [gameProgress]:" + zs[gameProgress] + " target xs [gameProgress] "
                    + xs[gameProgress] + " target ys:" + ys[gameProgress] + " target ws:" + ws[gameProgress]);

                if (eyuNumberMap[currentChoiceTarget] == zs[gameProgress])
                {
                    isCorrectAnswer = true;
                }
                else
                {
                    isCorrectAnswer = false;
                }
            }

            // errorCount counts every wrong pick. OnAnswerError adds one more, outside PK mode,
            // when an eyu's attack ends the round.
            if (!isCorrectAnswer)
            {
                errorCount++;
            }
            else
            {
                // A right answer fills the answer slot that DoGameProgress left showing index 13:
                // slot 7 on layer 1, from tibanTenNumbers because the value is 10 or more, slot 5
                // on layer 2, and slot 7 of tiban_type2 on layer 3.
                if (gameLayer == 1)
                {
                    Transform tba7 = tiban_type1.transform.Find("7");
                    ShowTibanImage(tba7, eyuNumberMap[currentChoiceTarget], true);
                    tba7.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                }
                else if (gameLayer == 2)
                {
                    Transform tba5 = tiban_type1.transform.Find("5");
                    tba5.transform.localPosition = new Vector3(57.78f, -6.6f, 0);
                    ShowTibanImage(tba5, eyuNumberMap[currentChoiceTarget]);
                    tba5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                }
                else if (gameLayer == 3)
                {
                    Transform tba7 = tiban_type2.transform.Find("7");
                    Transform image = tba7.transform.Find("Image");
                    image.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 80f);
                    ShowTibanImage(tba7, eyuNumberMap[currentChoiceTarget]);
                    tba7.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                }
            }

            bool founded = false;
            if (currentChoiceTarget.transform.parent.name == "line1")
            {
                if (yali_spine.activeSelf == true)
                {
                    founded = true;
                    // td is declared before it is assigned so the handler can unsubscribe itself
                    // by reference once "gongji" completes. It leaves yali in "siwang" if a death
                    // animation has started meanwhile.
                    TrackEntryDelegate td = null;
                    td = (v) =>
                    {
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                        if (isGameOver)
                        {
                            return;
                        }
                        if (yali_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                        {
                            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L2YaliGongji");
                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += td;
                    // Half a second into yali's attack, the lightning is placed 50 units above
                    // yali and stretched toward the target. The stored DelayPlayer is kept in
                    // shandianDelayDo, and every step checks isGameOver so an ended round skips
                    // the hit.
                    shandianDelayDo = DelayDo(() =>
                    {
                        if (isGameOver)
                        {
                            return;
                        }
                        // Scale is reset to 1 first, so the child "targetPosition" gives the
                        // lightning's unscaled reach for the ratio below.
                        yali_shandian_spine.transform.localScale = new Vector3(1, 1, 1);
                        yali_shandian_spine.SetActive(true);


                        yali_shandian_spine.transform.position = yali_spine.transform.position;

                        yali_shandian_spine.transform.localPosition = yali_shandian_spine.transform.localPosition + new Vector3(0, 50, 0);
                        float offset = 1f;
                        offset = 0f;
                        Vector3 targetPosition = currentChoiceTarget.transform.position - new Vector3(realX * offset, 0, 0);
                        Vector3 length = targetPosition - yali_shandian_spine.transform.position;
                        Vector3 emptyObjectPosition = yali_shandian_spine.transform.Find("targetPosition").transform.position;
                        Vector3 emptyLength = emptyObjectPosition - yali_shandian_spine.transform.position;
                        // The x scale is the target distance divided by the unscaled reach, and y
                        // and z use the same value but no less than 0.5. For example, a target 600
                        // units away with a reach of 300 gives (2, 2, 2), and a ratio of 0.3 gives
                        // (0.3, 0.5, 0.5).
                        Vector3 scale = new Vector3(((length.x / emptyLength.x)), 1f, 1f);
                        yali_shandian_spine.transform.localScale = new Vector3(scale.x, scale.x > 0.5f ? scale.x : 0.5f, scale.x > 0.5f ? scale.x : 0.5f);

                        yali_shandian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shandian", true);
                        // After 1.5 s of "shandian", the lightning is parked at x = float.MaxValue
                        // and the choice is judged as a line1 attack.
                        checkDealyDO = DelayDo(() =>
                        {
                            yali_shandian_spine.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                            if (isGameOver)
                            {
                                return;
                            }
                            this.LastCheckGame(1);
                        }, 1.5f);
                    }, 0.5f);
                }
            }
            else if (currentChoiceTarget.transform.parent.name == "line2")
            {
                if (xiongguo_spine.activeSelf == true)
                {
                    founded = true;
                    TrackEntryDelegate td = null;
                    td = (v) =>
                    {
                        // When xiongguo's "gongji" completes, zidan starts from its fixed muzzle
                        // point and flies to 100 units short of the target. The flight time comes
                        // from remap1d, e.g. a target at x 151.7 gives (151.7 + 442.6) / 1188.6 ×
                        // 0.5 = 0.25 s.
                        zidan.transform.localPosition = new Vector3(-442.6f, 47.8f, 0);
                        float fuLpurple = remap1d(-442.6f, 746, 0, 0.5f, currentChoiceTarget.transform.localPosition.x);
                        zidan.transform.DOLocalMove(new Vector3(currentChoiceTarget.transform.localPosition.x - 100f, 47.8f, 0), fuLpurple).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            zidan.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                            xiongguo_gongji_texiao.transform.position = currentChoiceTarget.transform.position;
                            xiongguo_gongji_texiao.transform.localPosition = xiongguo_gongji_texiao.transform.localPosition + new Vector3(0, 50, 0);
                            xiongguo_gongji_texiao.SetActive(true);
                            DelayDo(() => { xiongguo_gongji_texiao.SetActive(false); }, 0.75f);
                        });
                        zidan.GetComponent<Animator>().Play("fly");

                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                        if (xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                        {
                            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                        // Judges the choice right after the gongji animation, without waiting for
                        // the bullet. On a correct answer the eyu's hit reaction in LastCheckGame
                        // is itself delayed 0.3 s.
                        checkDealyDO = DelayDo(() =>
                        {
                            this.LastCheckGame(2);
                        }, 0f);
                    };
                    this.PlaySoundXiongguoGongji();
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += td;
                }
            }
            else if (currentChoiceTarget.transform.parent.name == "line3")
            {
                if (hutao_spine.activeSelf == true)
                {
                    founded = true;
                    TrackEntryDelegate td = null;
                    td = (v) =>
                    {
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                        // When "gongjiA" completes, hutao jumps to 110 units left of the target to
                        // strike.
                        hutao_spine.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3(-110, 0, 0);

                        TrackEntryDelegate td2 = null;
                        // When "gongjiB" completes, hutao shows "siwang" if it died during the
                        // strike and otherwise "daiji", returns to its idle spot and reopens input
                        // after 1 s. td2 is attached only when hutao is not already in "siwang".
                        td2 = (v1) =>
                        {
                            if (hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                            {
                                if (HutaoDeath)
                                {
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                }
                                else
                                {
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                                }
                            }
                            hutao_spine.transform.localPosition = new Vector3(idlePosx, -188f, 0);
                            DelayDo(() => { SetCanChoice(); }, 1f);
                        };
                        if (hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2HutaoGongjiB");
                            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiB", false).Complete += td2;
                        }

                        // Judges the line3 choice as soon as "gongjiA" completes, while gongjiB is
                        // still playing.
                        checkDealyDO = DelayDo(() =>
                        {
                            this.LastCheckGame(3);
                        }, 0f);
                    };
                    hutao_spine.transform.SetAsLastSibling();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L2HutaoGongjiA");
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiA", false).Complete += td;
                }
            }


        }

        /// <summary>
        /// Linear map of x from [oldFrom, oldTo] onto [newFrom, newTo]. For example,
        /// remap1d(-442.6, 746, 0, 0.5, 151.7) gives 0.25. Values of x outside the old range map
        /// outside the new one.
        /// </summary>
        public float remap1d(float oldFrom, float oldTo, float newFrom, float newTo, float x)
        {
            return (x - oldFrom) / (oldTo - oldFrom) * (newTo - newFrom) + newFrom;
        }

        /// <summary>
        /// 游戏2，选择目标结束
        /// </summary>
        /// <param name="currentChoiceTarget"></param>
        public void OnChoiceGame2(GameObject currentChoiceTarget) { SetCannotChoice(); }

        ///<summary>
        ///游戏3，选择目标结束
        ///</summary>
        ///<param name="currentChoiceTarget"></param>
        public void OnChoiceGame3(GameObject currentChoiceTarget) { SetCannotChoice(); }

        /// <summary>
        /// 隐藏光标
        /// </summary>
        public void HideAllCursor()
        {
            // Hides cursor1 and clears currentCursor, so neither Update's pause handling nor its
            // cursor follow shows it again until HightLightTarget runs.
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// 得到一个正确答案
        /// </summary>
        public void OnAnswerCorrect()
        {

            // Ignored once the round is over, so a hit landing after the final win or after an
            // error has no effect.
            if (isGameOver)
            {
                return;
            }
            // Advances to the next tuple and stops the intro clip and the re-introduce timer.
            gameProgress++;
            isReIntroduce = false;
            this.reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();
            bool isover = false;
            // Win when currentCorrectCount reaches maxCorrectCount. Stopping every walk tween and
            // detaching every attack handler keeps an eyu that is mid-attack from ending the won
            // round.
            if (currentCorrectCount == maxCorrectCount)
            {
                isover = true;

                isWin = true;

                isGameOver = true;
                this.StopAllEyu();
                this.StopAllAttackEvent();
            }
            else
            {
                //播放一个答对语音
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
            }


            if (isover)
            {
                if (isPKModel)
                {
                    PKResult = true;
                }
            }
            else
            {
                // A non-final hit counts toward currectCount and sets ReAnswer, so NextGame routes
                // to RestartGame for the next question instead of the next layer.
                currectCount++;
                ReAnswer = true;
            }
            // Timeline on a win: at 1 s the correct sound plays and ox_spine shows "dui"; at 2.5 s
            // input closes and DoGameFadeOut starts; NextGame follows 1 s after the fade-out
            // callback. Without a win, all delays are 0 and NextGame runs after two chained
            // zero-delay DelayDo calls.
            float delayBeginTime = 1f;
            float delayDoDuiHua = 1.5f;
            float delayToPlayNextGame = 1f;

            if (isover)
            {

                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    this.DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, delayBeginTime);
            }
            else
            {
                delayBeginTime = 0f;
                delayDoDuiHua = 0f;
                delayToPlayNextGame = 0f;
            }
            DelayDo(() =>
            {
                if (isover)
                {
                    SetCannotChoice();
                    HideAllCursor();
                    DoGameFadeOut(() =>
                    {
                        DelayDo(() =>
                        {
                            this.NextGame();
                        }, delayToPlayNextGame);
                    });
                }
                else
                {
                    DelayDo(() =>
                    {
                        this.NextGame();
                    }, delayToPlayNextGame);
                }

            }, delayBeginTime + delayDoDuiHua);
        }

        /// <summary>
        /// Plays the full attack of the line's spine on one remaining eyu and then calls callBack,
        /// which DoGameFadeOut uses to chain the clearing. A line1 kill calls back about 2 s after
        /// it starts, a line2 kill 0.3 s after xiongguo's "gongji" completes, and a line3 kill only
        /// when gongjiB completes.
        /// </summary>
        private void kill(GameObject currentChoiceTarget, Action callBack)
        {
            if (currentChoiceTarget.transform.parent.name == "line1")
            {
                TrackEntryDelegate td = null;
                td = (v) =>
                {
                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                    if (yali_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                    {
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L2YaliGongji");
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += td;
                shandianDelayDo = DelayDo(() =>
                {
                    yali_shandian_spine.transform.localScale = new Vector3(1, 1, 1);
                    yali_shandian_spine.SetActive(true);
                    yali_shandian_spine.transform.position = yali_spine.transform.position;

                    yali_shandian_spine.transform.localPosition = yali_shandian_spine.transform.localPosition + new Vector3(0, 50, 0);
                    Vector3 targetPosition = currentChoiceTarget.transform.position;
                    Vector3 length = targetPosition - yali_shandian_spine.transform.position;
                    Vector3 emptyObjectPosition = yali_shandian_spine.transform.Find("targetPosition").transform.position;
                    Vector3 emptyLength = emptyObjectPosition - yali_shandian_spine.transform.position;
                    Vector3 scale = new Vector3(((length.x / emptyLength.x)), 1f, 1f);
                    yali_shandian_spine.transform.localScale = new Vector3(scale.x, scale.x > 0.5f ? scale.x : 0.5f, scale.x > 0.5f ? scale.x : 0.5f);

                    yali_shandian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shandian", true);
                    DelayDo(() =>
                    {
                        yali_shandian_spine.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiYaliGongji");
                        currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beiyaligongji", false);
                        currentChoiceTarget.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                        callBack();
                    }, 1.5f);
                }, 0.5f);
            }
            else if (currentChoiceTarget.transform.parent.name == "line2")
            {
                TrackEntryDelegate td = null;
                td = (v) =>
                {
                    zidan.transform.localPosition = new Vector3(-442.6f, 47.8f, 0);
                    float fuLpurple = remap1d(-442.6f, 746, 0, 0.5f, currentChoiceTarget.transform.localPosition.x);

                    // Unlike the line2 path in OnChoiceGame1, this bullet flies all the way to the
                    // target's x.
                    zidan.transform.DOLocalMove(new Vector3(currentChoiceTarget.transform.localPosition.x, 47.8f, 0), fuLpurple).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        zidan.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                        xiongguo_gongji_texiao.transform.position = currentChoiceTarget.transform.position;
                        xiongguo_gongji_texiao.transform.localPosition = xiongguo_gongji_texiao.transform.localPosition + new Vector3(0, 50, 0);
                        xiongguo_gongji_texiao.SetActive(true);
                        DelayDo(() => { xiongguo_gongji_texiao.SetActive(false); }, 0.75f);
                    });
                    zidan.GetComponent<Animator>().Play("fly");

                    // This line2 path sets xiongguo to "daiji" without checking for "siwang".
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    GameObject eyu = currentChoiceTarget;
                    DelayDo(() =>
                    {
                        eyuTweens.Remove(eyu);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiGongji");

                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                        eyu.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                        callBack();
                    }, 0.3f);
                };
                this.PlaySoundXiongguoGongji();
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += td;
            }
            else if (currentChoiceTarget.transform.parent.name == "line3")
            {
                TrackEntryDelegate td = null;
                td = (v) =>
                {
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= td;
                    hutao_spine.transform.localPosition = currentChoiceTarget.transform.localPosition + new Vector3(-110, 0, 0);

                    TrackEntryDelegate td2 = null;
                    td2 = (v1) =>
                      {
                          if (hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                          {
                              if (HutaoDeath)
                              {
                                  hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                              }
                              else
                              {
                                  hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                              }
                          }
                          hutao_spine.transform.localPosition = new Vector3(idlePosx, -188f, 0);
                          callBack();
                      };
                    // callBack for line3 is reached only through td2, which is attached only when
                    // hutao is not in "siwang" at that moment.
                    if (hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString() != "siwang")
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2HutaoGongjiB");
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiB", false).Complete += td2;
                    }
                    // The eyu's hit reaction follows 0.3 s after gongjiA completes, independent of
                    // the callback chain.
                    GameObject eyu = currentChoiceTarget;
                    DelayDo(() =>
                    {
                        eyuTweens.Remove(eyu);
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L2EyuBeiGongji");
                        eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                        eyu.GetComponentInChildren<Animator>().gameObject.SetActive(false);
                    }, 0.3f);

                };
                hutao_spine.transform.SetAsLastSibling();
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L2HutaoGongjiA");
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiA", false).Complete += td;
            }
        }
        /// <summary>
        /// Clears the eyus still standing after a win. Each spine gets its own chain of kill calls
        /// over the eyus on its line, the three chains run side by side, and callback runs with the
        /// kill of whichever line reaches its last eyu while the other two flags are already true.
        /// </summary>
        public void DoGameFadeOut(Action callback)
        {
            yali_spine.transform.SetAsLastSibling();
            xiongguo_spine.transform.SetAsLastSibling();
            hutao_spine.transform.SetAsLastSibling();

            bool yaliOver = false;
            bool xiongguoOver = false;
            bool hutaoOver = false;

            List<Action> YaliActions = new List<Action>();
            List<Action> xiongguoActions = new List<Action>();
            List<Action> hutaoActions = new List<Action>();
            int yaliIndex = -1;
            // The loop only builds the per-line action lists, and nothing runs until the calls
            // after it.
            for (int i = 0; i < eyus.Count; i++)
            {

                GameObject eyu = eyus[i];
                int index = -100;
                string eyuState = eyu.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString();
                // Eyus already in a hit animation are skipped. Every other eyu is idled and
                // queued, including one still in "gongji".
                if (eyuState != "beigongji" && eyuState != "beiyaligongji")
                {
                    // yaliIndex and index only mark that the eyu was queued; the position in each
                    // line's chain comes from index1.
                    yaliIndex++;
                    index = yaliIndex;
                    eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                if (index != -100)
                {
                    if (eyu.transform.parent.name == "line1")
                    {
                        // Each action kills its eyu and passes the next action as callBack. Count
                        // is read when the action runs, after the lists are complete, so index1 <
                        // Count - 1 means more eyus follow on this line.
                        int index1 = YaliActions.Count;
                        YaliActions.Add(() =>
                        {
                            if (index1 < YaliActions.Count - 1)
                            {
                                kill(eyu, YaliActions[index1 + 1]);
                            }
                            else
                            {
                                // Reaching a line's last eyu sets that line's flag before the kill
                                // starts. If all three flags are set, the flags reset and callback
                                // rides on this kill; otherwise this kill gets an empty callback.
                                yaliOver = true;
                                if (yaliOver && xiongguoOver && hutaoOver)
                                {
                                    yaliOver = false;
                                    xiongguoOver = false;
                                    hutaoOver = false;
                                    kill(eyu, callback);
                                }
                                else
                                {
                                    kill(eyu, () =>
                                    {
                                    });
                                }
                            }
                        });
                    }
                    else if (eyu.transform.parent.name == "line2")
                    {
                        int index1 = xiongguoActions.Count;
                        xiongguoActions.Add(() =>
                        {
                            if (index1 < xiongguoActions.Count - 1)
                            {
                                kill(eyu, xiongguoActions[index1 + 1]);
                            }
                            else
                            {
                                xiongguoOver = true;
                                if (yaliOver && xiongguoOver && hutaoOver)
                                {
                                    yaliOver = false;
                                    xiongguoOver = false;
                                    hutaoOver = false;
                                    kill(eyu, callback);
                                }
                                else
                                {
                                    kill(eyu, () =>
                                    {
                                    });
                                }
                            }

                        });
                    }
                    else if (eyu.transform.parent.name == "line3")
                    {
                        int index1 = hutaoActions.Count;
                        hutaoActions.Add(() =>
                        {
                            if (index1 < hutaoActions.Count - 1)
                            {
                                kill(eyu, hutaoActions[index1 + 1]);
                            }
                            else
                            {
                                hutaoOver = true;
                                if (yaliOver && xiongguoOver && hutaoOver)
                                {
                                    yaliOver = false;
                                    xiongguoOver = false;
                                    hutaoOver = false;
                                    kill(eyu, callback);
                                }
                                else
                                {
                                    kill(eyu, () =>
                                    {
                                    });
                                }
                            }

                        });
                    }
                }
            }
            // Starts each non-empty chain, in line1, line2, line3 order, and marks an empty line
            // as finished. An action that runs synchronously here sees only the flags already set
            // at that moment.
            if (YaliActions.Count > 0)
            {
                YaliActions[0]();
            }
            else
            {
                yaliOver = true;
            }
            if (xiongguoActions.Count > 0)
            {
                xiongguoActions[0]();
            }
            else
            {
                xiongguoOver = true;

            }
            if (hutaoActions.Count > 0)
            {
                hutaoActions[0]();
            }
            else
            {
                hutaoOver = true;

            }
        }


        /// <summary>
        /// Sets every tracked eyu to "daiji" unless it is attacking or in "siwang", and kills every
        /// walk tween in eyuTweens without completing it. Entries removed by LastCheckGame or kill
        /// are not touched.
        /// </summary>
        public void StopAllEyu()
        {
            foreach (GameObject eyu in eyuTweens.Keys)
            {
                string eyuState = eyu.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString();
                if (eyuState != "gongji" && eyuState != "siwang")
                {
                    eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                Tween tween = eyuTweens[eyu];
                tween.Kill(false);
            }
        }


        /// <summary>
        /// Detaches each stored attack handler from its eyu. Null placeholders are skipped because
        /// the eyu never reached x = -400.
        /// </summary>
        public void StopAllAttackEvent()
        {
            foreach (GameObject eyu in eyuAttackEvents.Keys)
            {
                if (eyuAttackEvents[eyu] != null)
                {
                    eyu.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eyuAttackEvents[eyu];
                }
            }
        }

        /// <summary>
        /// 一次回答错误
        /// </summary>
        /// 
        public void OnAnswerError()
        {
            // The isGameOver guard makes only the first call per round count, although every
            // attacking eyu's handler calls this method.
            if (isGameOver)
                return;
            isGameOver = true;
            StopAllEyu();
            StopSoundDetal();
            // In PK mode, a loss is only recorded in PKResult. Outside PK mode, the error is
            // counted and ReAnswer makes NextGame rebuild this layer.
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            // ox_spine shows the "cuo" state through a DelayPlayer that is given ox_spine's first
            // recorded local position.
            this.DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float delayTime = 2f;
            if (isPKModel)
            {
                delayTime = 2f;
            }

            // After 2 s outside PK mode, the layer is prepared to replay from scratch: the walk-in
            // is re-armed, PlayEffect runs, the spines go back to the setup pose off the left
            // edge, and the eyus are parked at x = float.MaxValue until StartGameN places them. In
            // PK mode, NextGame reports the loss.
            DelayDo(() =>
            {
                if (!isPKModel)
                {
                    this.isFistGame = 0;
                    PlayEffect();
                    yali_spine.transform.localPosition = new Vector3(-973f, 129.5f, 0);
                    SetDefaultSpineAnimation(yali_spine);
                    xiongguo_spine.transform.localPosition = new Vector3(-988f, -16.2f, 0);
                    SetDefaultSpineAnimation(xiongguo_spine);
                    hutao_spine.transform.localPosition = new Vector3(-995f, -188f, 0);
                    SetDefaultSpineAnimation(hutao_spine);
                    Vector3 p = new Vector3(float.MaxValue, 0, 0);

                    eyu1.transform.localPosition = p;
                    eyu2.transform.localPosition = p;
                    eyu3.transform.localPosition = p;
                    eyu4.transform.localPosition = p;
                    eyu5.transform.localPosition = p;
                    eyu6.transform.localPosition = p;
                }
                NextGame();
            }, delayTime);
        }
        /// <summary>
        /// Plays the hint clip and triggers "scale" on the Animator of the eyu whose number matches
        /// the expected answer for the current layer. It returns early while eyuNumberMap is null,
        /// i.e. before any layer has started.
        /// </summary>
        private void DoTipContent()
        {
            if (eyuNumberMap == null)
            {
                return;
            }
            Debug.Log("do tip content");
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L2DaanTishi");
            GameObject target = null;
            if (gameLayer == 1)
            {
                foreach (GameObject eyu in eyuNumberMap.Keys)
                {
                    if (eyuNumberMap[eyu] == ws[gameProgress])
                    {
                        target = eyu;
                        break;
                    }
                }
            }
            else if (gameLayer == 2)
            {
                foreach (GameObject eyu in eyuNumberMap.Keys)
                {
                    if (eyuNumberMap[eyu] == zs[gameProgress])
                    {
                        target = eyu;
                        break;
                    }
                }
            }
            else if (gameLayer == 3)
            {
                foreach (GameObject eyu in eyuNumberMap.Keys)
                {
                    if (eyuNumberMap[eyu] == zs[gameProgress])
                    {
                        target = eyu;
                        break;
                    }
                }
            }

            if (target != null)
            {

                Animator ta = target.GetComponentInChildren<Animator>();
                if (ta != null)
                {
                    ta.Play("scale");
                }
            }
        }
        /// <summary>
        /// Returns every mapped eyu's hint Animator to "idle". Null entries are skipped.
        /// </summary>
        private void StopTipContent()
        {
            if (eyuNumberMap != null)
            {
                foreach (GameObject eyu in eyuNumberMap.Keys)
                {
                    if (eyu != null)
                    {
                        Animator ta = eyu.GetComponentInChildren<Animator>();
                        if (ta != null)
                        {
                            ta.Play("idle");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens input and restarts the walk of every tracked eyu that is not being hit or
        /// attacking. The current target is highlighted again as each such eyu resumes.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            foreach (GameObject eyu in eyuTweens.Keys)
            {
                string eyuState = eyu.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString();
                if (eyuState != "beigongji" && eyuState != "beiyaligongji" && eyuState != "gongji")
                {
                    eyu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                    Tween tween = eyuTweens[eyu];
                    tween?.Play();
                    if (currentChoiceTarget != null)
                    {
                        HightLightTarget(currentChoiceTarget);
                    }
                }


            }
        }

        public void SetCannotChoice()
        {
            canChoice = false;

        }
        /// <summary>
        /// Resets the skeleton to its setup pose and clears all animation tracks. It does nothing
        /// while the SkeletonGraphic has no Skeleton yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeleton = g.GetComponent<SkeletonGraphic>();
            if (skeleton.Skeleton != null)
            {
                skeleton.Skeleton.SetToSetupPose();
                skeleton.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// Returns true only for GamePlayModeEnum.Pk, reading pkRound from PkQuestionMgr at the
        /// same time. isDebug is a local set to false, so the fixed pkRound 3 branch does not run.
        /// </summary>
        private bool IsPKMode()
        {
            bool isDebug = false;

            if (isDebug)
            {
                pkRound = 3;
                return true;
            }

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
        /// <summary>
        /// Adds a new DelayPlayer component to g on every call and passes it the position stored on
        /// the first call for g, together with the action to run.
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
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }


        /// <summary>
        /// Every delayed action adds its own DelayPlayer component to this gameObject. The returned
        /// instance is what shandianDelayDo, checkDealyDO and eyuFangyus hold.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = this.gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// Unregisters the pause handler and restores timeScale to 1 in case the panel is destroyed
        /// while paused. DOTween.KillAll then kills every active tween, not only this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.UnRegisterGetPauseEvent();
            Time.timeScale = 1f;
            DOTween.KillAll();
            OtherEx.Clear();
        }



        #region 自动判题系统
        /// <summary>
        /// 初始化检查层
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the whole table, so objects registered by an earlier layer are dropped.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 增加一组检查对象
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject obj in gameObjects)
            {
                AddCheckTarget(obj, layer);
            }
        }

        /// <summary>
        /// 增加一个检查对象
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer's list on first use and ignores duplicates, so registering the
            // same eyu twice leaves one entry.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> targetsInLayer = inputLayerChecks[layer];
            if (!targetsInLayer.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除一个目标
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer list that contains it and stops there.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 找到距离目标最近的目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Measures from lastCheck, excludes lastCheck itself, and returns the object with the
            // smallest squared distance. It returns null when the layer holds a single object.
            List<GameObject> gameObjectsInLayer = inputLayerChecks[this.currentLayer];
            float minLength = float.MaxValue;
            GameObject result = null;
            if (gameObjectsInLayer.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (GameObject obj in gameObjectsInLayer)
                {
                    if (obj != lastCheck)
                    {
                        Vector3 length = obj.transform.position - lastCheck.transform.position;
                        float length2 = Vector3.SqrMagnitude(length);
                        if (length2 < minLength)
                        {
                            minLength = length2;
                            result = obj;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 设置默认游戏对象
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Records the layer that contains g as currentLayer and makes g the navigation origin.
            // currentChoiceTarget is set to g even when no layer contains it.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    this.lastCheck = g;
                    this.currentLayer = layer;
                    break;
                }
            }
            this.currentChoiceTarget = g;
        }

        /// <summary>
        /// 找到距离目标最近的目标并设置最后检查的目标和选中目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // When a next target exists, it becomes the navigation origin and gets the cursor, and
            // only then is the old object removed. When none exists, the old object stays
            // registered and null is returned.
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
        /// 找到距离目标最近的检查对象
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Returns the layer-1 object nearest to center. This can be center itself when center
            // is registered there, at distance 0.
            Vector3 centerPosition = center.transform.position;
            float minLength = float.MaxValue;
            GameObject result = null;
            List<GameObject> g1Layer = inputLayerChecks[1];
            foreach (GameObject obj in g1Layer)
            {
                Vector3 length = centerPosition - obj.transform.position;
                float length2 = Vector3.SqrMagnitude(length);
                if (length2 < minLength)
                {
                    minLength = length2;
                    result = obj;
                }
            }
            return result;
        }

        /// <summary>
        /// 找到距离输入最近的检查对象
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Keeps only objects whose direction from lastCheck lies within angleOfCheck of the
            // input, i.e. the dot product of the unit vectors is above cos 45° ≈ 0.707, and takes
            // the nearest of them. For example, with Right pressed, an offset of (100, 50) gives
            // 0.894 and qualifies, while (50, 100) gives 0.447 and does not.
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gameObjectsInLayer = inputLayerChecks[this.currentLayer];
            float cosValue = Mathf.Cos(angleOfCheck * Mathf.PI / 180);
            float minLength = float.MaxValue;
            GameObject result = null;
            foreach (GameObject obj in gameObjectsInLayer)
            {
                if (obj != lastCheck)
                {
                    Vector3 directionToOtherObj = obj.transform.position - lastCheck.transform.position;
                    Vector3 directionToOtherObjNormalized = Vector3.Normalize(directionToOtherObj);
                    float cos = Vector3.Dot(directionToOtherObjNormalized, inputDirection);
                    if (cos > cosValue)
                    {
                        float length2 = Vector3.SqrMagnitude(directionToOtherObj);
                        if (length2 < minLength)
                        {
                            minLength = length2;
                            result = obj;
                        }
                    }
                }
            }
            // With no candidate in the cone, lastCheck is returned unchanged, so the selection
            // stays put.
            if (result != null)
            {
                lastCheck = result;
            }
            return lastCheck;
        }


        /// <summary>
        /// 隐藏游戏对象组
        /// </summary>
        /// <param name="gameObjects"></param>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 设置默认骨骼图片shader
        /// </summary>
        /// <param name="gameObjects"></param>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }


        #endregion

        /// <summary>
        /// Opens the "UI/qipan" overlay with open = 1 and startTime = Time.time for the shader to
        /// animate from. It sets the image alpha to 0 after 1.2 s and deactivates front after 3 s.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            Material m = front.GetComponent<Image>().material;
            m.shader = Shader.Find("UI/qipan");
            m.SetFloat("open", 1);
            m.SetFloat("startTime", Time.time);
            Image image = front.GetComponent<Image>();
            DelayDo(() =>
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            }, 1.2f);
            DelayDo(() =>
            {
                front.SetActive(false);
            }, 3f);
        }

        /// <summary>
        /// 清除对象上指定事件的所有委托
        /// </summary>
        /// <param name="objectHasEvents">对象</param>
        /// <param name="eventName">事件名/委托名</param>
        public void ClearAllEvents(object objectHasEvents, string eventName)
        {
            // Clears an event's delegates through reflection. It finds the event by name among the
            // public and non-public instance events of the object's type, then sets the field of
            // the same name on the declaring type to null, as field-like C# events have. A null
            // object, an unknown name or a missing field leaves everything unchanged, and any
            // exception is swallowed.
            if (objectHasEvents == null)
                return;
            try
            {
                EventInfo[] ei = objectHasEvents.GetType().GetEvents(BindingFlags.Public |
                                                                     BindingFlags.NonPublic |
                                                                     BindingFlags.Instance);
                if (ei == null || ei.Length < 1) return;
                for (int i = 0; i < ei.Length; i++)
                {
                    EventInfo ie = ei[i];
                    if (ie.Name == eventName)
                    {
                        FieldInfo ff = ie.DeclaringType.GetField(eventName, BindingFlags.Public |
                                                                             BindingFlags.NonPublic |
                                                                             BindingFlags.Instance);
                        if (ff != null)
                        {
                            ff.SetValue(objectHasEvents, null);
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
        }


    }
}
