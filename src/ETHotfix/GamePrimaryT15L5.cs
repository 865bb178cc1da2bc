/*
 * Runs a three-stage matching game on a Unity UI panel. Each stage slides in a pan of target
 * suipian pieces and, for one target at a time, deals three candidate pieces into the datiban1–3
 * slots, one of which carries the target's number. Start wires drag handlers on the slots, and
 * ShowTitle starts the flow. NextGame picks the stage (1 to 3 in order, or one stage chosen by the
 * PK round), StartGameN builds the piece lists, and AfterGameInit with DoGameProgress deals each
 * target. A choice made by Enter or by dropping a piece goes through OnChoiceGame1, whose
 * animations end in OnAnswerCorrect or OnAnswerError; these call RestartGame or NextGame again,
 * with GameObject names "1".."N" as the match key and the fields gameLayer, rightNumber,
 * leftAnswers and the two reanswer flags carrying state between delayed callbacks.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// Inherits from GameBasePanel the pause state, tip flag, play timer and score counters that
    /// this class reads and updates.
    /// </summary>
    public class GamePrimaryT15L5 : GameBasePanel
    {
        #region Public Variable

        public GameObject title;//题目标题
        public GameObject gameContent;//游戏内容节点
        public GameObject cursor1;//光标
        public GameObject ox_spine;//结果spine动画物体
        public GameObject bg;//背景图片
        public GameObject datiban;//右侧题面板
        /// <summary>
        /// Each of datiban1–3 holds one candidate piece at a time; InitALeftSuipian renames the
        /// slot to its piece's number, so a slot's name is later read as the chosen answer.
        /// </summary>
        public GameObject datiban1;
        public GameObject datiban2;
        public GameObject datiban3;
        /// <summary>
        /// Stage 1 candidates; StartGame1 renames them "1" to "5" in this order, and that name is
        /// the number matched against the target.
        /// </summary>
        public GameObject datiban_ti1_suipian1;
        public GameObject datiban_ti1_suipian2;
        public GameObject datiban_ti1_suipian3;
        public GameObject datiban_ti1_suipian4;
        public GameObject datiban_ti1_suipian5;
        /// <summary>
        /// Stage 2 candidates, renamed "1" to "6" by StartGame2.
        /// </summary>
        public GameObject datiban_ti2_suipian1;
        public GameObject datiban_ti2_suipian2;
        public GameObject datiban_ti2_suipian3;
        public GameObject datiban_ti2_suipian4;
        public GameObject datiban_ti2_suipian5;
        public GameObject datiban_ti2_suipian6;
        /// <summary>
        /// Stage 3 candidates, renamed "1" to "7" by StartGame3.
        /// </summary>
        public GameObject datiban_ti3_suipian1;
        public GameObject datiban_ti3_suipian2;
        public GameObject datiban_ti3_suipian3;
        public GameObject datiban_ti3_suipian4;
        public GameObject datiban_ti3_suipian5;
        public GameObject datiban_ti3_suipian6;
        public GameObject datiban_ti3_suipian7;
        public GameObject pan;//右侧碎片面板
        /// <summary>
        /// Each pan_N holds the targets of stage N; its StartGame method slides it in from local x
        /// -820 to 0, and DoGameFadeOut slides it back out.
        /// </summary>
        public GameObject pan_1;
        /// <summary>
        /// Each target has a child "b", shown while waiting, whose Animator plays "shanshuo" when
        /// it is the current target, and a child "a", a Spine graphic revealed when it is matched.
        /// </summary>
        public GameObject pan_1_suipian1;//右侧碎片
        public GameObject pan_1_suipian2;
        public GameObject pan_1_suipian3;
        public GameObject pan_1_suipian4;
        public GameObject pan_1_suipian5;
        public GameObject pan_2;
        public GameObject pan_2_suipian1;//右侧碎片
        public GameObject pan_2_suipian2;
        public GameObject pan_2_suipian3;
        public GameObject pan_2_suipian4;
        public GameObject pan_2_suipian5;
        public GameObject pan_2_suipian6;
        public GameObject pan_3;
        public GameObject pan_3_suipian1;//右侧碎片
        public GameObject pan_3_suipian2;
        public GameObject pan_3_suipian3;
        public GameObject pan_3_suipian4;
        public GameObject pan_3_suipian5;
        public GameObject pan_3_suipian6;
        /// <summary>
        /// Seventh target of stage 3, listed last in StartGame3 after pan_3_suipian1 to 6.
        /// </summary>
        public GameObject pan3_suipian7;
        public GameObject dizuo;
        #endregion

        #region Inner Variales

        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        Canvas canvas;
        /// <summary>
        /// Front object of the slot last released, read only to test the drop distance.
        /// </summary>
        GameObject dragTarget;
        /// <summary>
        /// Handlers returned by OtherEx.AddRoundAreaEvent for each slot in Start; InitALeftSuipian
        /// sets each one's front object to the piece placed in that slot.
        /// </summary>
        RoundContent datiban1RoundContent;
        RoundContent datiban2RoundContent;
        RoundContent datiban3RoundContent;

        #endregion

        #region Game Variable

        /// <summary>
        /// Current stage, 1 to 3 while playing; 0 before the first NextGame, and 4 in normal mode
        /// once every stage is done, which is when the score is sent.
        /// </summary>
        private int gameLayer = 0;
        Stopwatch stopwatch = new Stopwatch();
        Dictionary<GameObject, GameObject> remapCursor; //光标映射字典
        private bool PKResult; //PK结果
        private bool ReAnswer; //需要重新答题
        private bool tip = false; //是否执行提示
        private bool doTip = false; //是否正在执行提示
        private float tipMaxTime = 10f; //提示最大时间
        private bool playPrologue = true; //是否播放序言
        private float tipCurrentTime = 0f; //提示当前时间
        private bool playedPK = false; //是否已经PK过题目
        private List<GameObject> toShowList; //重新排序过的光标列表
        private GameObject currentChoiceTarget; //当前选择的按钮
        private GameObject currentCursor; //当前光标
        private string introduceString = string.Empty;
        /// <summary>
        /// Key into inputLayerChecks for keyboard navigation; stays -1 until SetDefaultInputObject
        /// finds the chosen object in a layer.
        /// </summary>
        private int currentLayer = -1;

        /// <summary>
        /// Number of the current target, parsed from its name; a choice is right when the chosen
        /// slot's name parses to this value.
        /// </summary>
        private int rightNumber;
        private Tweener rightHightlight;
        private Animator lastHightLightAnimator;
        /// <summary>
        /// Target being asked; the chosen candidate flies to its position, and a drag counts only
        /// if released near it.
        /// </summary>
        private GameObject currentRightSuipian;

        /// <summary>
        /// Set once the datiban panel has slid in, so later stages leave it in place.
        /// </summary>
        private bool panziMoved;

        /// <summary>
        /// Three local offsets 235 apart vertically, reset at each stage start.
        /// </summary>
        private List<Vector3> datibanPositions;
        /// <summary>
        /// Maps each of datiban1–3 to the candidate it shows, or null when empty; InitALeftSuipian
        /// fills the first null slot and LeftSuipianOuts empties all three.
        /// </summary>
        private Dictionary<GameObject, GameObject> leftAnswers;
        /// <summary>
        /// Candidates of the current stage, indexed by number minus one.
        /// </summary>
        private List<GameObject> leftSuipians;
        /// <summary>
        /// Targets not yet asked in the current stage, in shuffled order; DoGameProgress takes and
        /// removes the first.
        /// </summary>
        private List<GameObject> rightSuipians;

        /// <summary>
        /// When true, Update replays introduceString every 10 seconds of play; each StartGame and
        /// each right answer set it false.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;
        private bool isGameStart;

        /// <summary>
        /// Number of the slot last chosen, parsed when the flying piece lands.
        /// </summary>
        private int leftChoiceID;



        /// <summary>
        /// Set by a wrong answer so the next DoGameProgress keeps the same target instead of taking
        /// a new one; a right answer clears it.
        /// </summary>
        private bool isReanswer;
        /// <summary>
        /// Gates both keyboard input in Update and the slot pointer handlers; SetCanChoice and
        /// SetCannotChoice keep it in step with the slots' raycastTarget.
        /// </summary>
        private bool canChoice;
        #endregion

        /// <summary>
        /// PK按钮状态下的PK轮数
        /// </summary>
        int pkRound;

        /// <summary>
        /// 是否为答题模式
        /// </summary>
        bool isPKModel;
        /// <summary>
        /// While true, Update returns before timing, navigation and tips; Start sets it false.
        /// </summary>
        bool isPrologue = false;

        /// <summary>
        /// Plays the stage instruction clip; each StartGame calls it and both answer handlers stop
        /// it.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT15L5");
        }

        public void playSoundChoiceObjectEnter()
        {

            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }


        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT15L5");
        }

        #region canvas

        /// <summary>
        /// 获取Canvas组件对象
        /// </summary>
        /// <returns></returns>
        Canvas getCanvas() {
            // Walks up from the parent transform to the first ancestor with a Canvas and caches
            // it, so later calls return the cached component without searching.
            if (canvas == null)
            {
                //得到Canvas
                Transform  root = gameObject.transform.parent;
                while(true){
                    if(root.GetComponent<Canvas>() != null){
                        break;
                    }
                    root = root.transform.parent;
                }
                canvas = root.GetComponent<Canvas>();
                return canvas;
            }
            else {
                return canvas;
            }
        }

        /// <summary>
        /// 全屏化目标物体
        /// </summary>
        /// <param name="g">目标物体</param>
        void FullScreenTarget(GameObject g){
            
            // Divides the screen size in pixels by the canvas scale factor so the rect fills the
            // screen in canvas units; at 1920x1080 with scale factor 2 it becomes 960x540.
            var rect = g.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width,Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Looks up the UI/shanshuo shader by name and assigns it to the object's Image material.
        /// </summary>
        void SetDefaultTweenShader(GameObject g){
            //设置资源的shader
            g.GetComponent<Image>().material.shader = Shader.Find("UI/shanshuo");
        }

        #endregion

        #region 游戏逻辑

        protected override void Start() {
            // Gives every target's "b" child the shanshuo shader before any stage shows it.
            SetDefaultTweenShader(pan_1_suipian1.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_1_suipian2.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_1_suipian3.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_1_suipian4.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_1_suipian5.transform.Find("b").gameObject);

            SetDefaultTweenShader(pan_2_suipian1.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_2_suipian2.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_2_suipian3.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_2_suipian4.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_2_suipian5.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_2_suipian6.transform.Find("b").gameObject);

            SetDefaultTweenShader(pan_3_suipian1.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_3_suipian2.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_3_suipian3.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_3_suipian4.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_3_suipian5.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan_3_suipian6.transform.Find("b").gameObject);
            SetDefaultTweenShader(pan3_suipian7.transform.Find("b").gameObject);

            // The result marks get their own shaders; they are played later through the ox_spine
            // Animator states "dui" and "cuo".
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Each slot gets a pointer-up and a pointer-down callback, and both do nothing while
            // paused or while canChoice is false.
            datiban1RoundContent = OtherEx.AddRoundAreaEvent(datiban1)
                .SetAutoReturn(true, 0.2f)
                .SetMaxDistance(float.MaxValue)
                .OnPointerUp(() =>
                {
                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    dragTarget = datiban1RoundContent.frontObject;
                    // A drop counts only if the dragged piece ends within a squared world distance
                    // of 2 of the current target, about 1.41 units; the front object is cleared
                    // before OnChoiceGame1 flies the piece with the 0.2 second drag timing.
                    if (Vector3.SqrMagnitude(dragTarget.transform.position - currentRightSuipian.transform.position) < 2)
                    {
                        datiban1RoundContent.frontObject = null;
                        OnChoiceGame1(datiban1, true);

                    }
                })
                .OnPointerDown(() =>
                {
                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    // Pressing on a slot also makes it the keyboard selection: lastCheck moves
                    // here so arrow keys continue from this slot.
                    currentChoiceTarget = datiban1;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(currentChoiceTarget);
                });

            // Same handler pair as datiban1, bound to datiban2.
            datiban2RoundContent = OtherEx.AddRoundAreaEvent(datiban2)
                .SetAutoReturn(true, 0.2f)
                .SetMaxDistance(float.MaxValue)
                .OnPointerUp(() =>
                {

                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    dragTarget = datiban2RoundContent.frontObject;
                    if (Vector3.SqrMagnitude(dragTarget.transform.position - currentRightSuipian.transform.position) < 2)
                    {
                        datiban2RoundContent.frontObject = null;
                        OnChoiceGame1(datiban2, true);

                    }
                })
                .OnPointerDown(() =>
                {
                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    currentChoiceTarget = datiban2;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(currentChoiceTarget);
                });

            // Same handler pair as datiban1, bound to datiban3.
            datiban3RoundContent = OtherEx.AddRoundAreaEvent(datiban3)
                .SetAutoReturn(true, 0.2f)
                .SetMaxDistance(float.MaxValue)
                .OnPointerUp(() =>
                {

                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    dragTarget = datiban3RoundContent.frontObject;
                    if (Vector3.SqrMagnitude(dragTarget.transform.position - currentRightSuipian.transform.position) < 2)
                    {
                        datiban3RoundContent.frontObject = null;
                        OnChoiceGame1(datiban3, true);

                    }
                })
                .OnPointerDown(() =>
                {
                    bool restrict = false;
                    if (isPause) {
                        restrict = true;
                    }
                    if (!canChoice) {
                        restrict = true;
                    }
                    if (restrict)
                        return;
                    currentChoiceTarget = datiban3;
                    lastCheck = currentChoiceTarget;
                    HightLightTarget(currentChoiceTarget);
                });

            pan_1_suipian1.transform.Find("b").GetComponent<Image>().material.shader = Shader.Find("UI/shanshuo");
            // The slots panel and all pans start hidden; each StartGame shows and slides in its
            // own.
            datiban.SetActive(false);
            panziMoved = false;
            pan_1.SetActive(false);
            pan_2.SetActive(false);
            pan_3.SetActive(false);

            // IsPKMode runs here, well before the 4 second delayed NextGame in ShowTitle reads
            // isPKModel and pkRound.
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Assigns the premultiplied-alpha SkeletonGraphic shader, found by name, to the object's
        /// Spine graphic.
        /// </summary>
        void SetDefaultShader(GameObject g){
            //设置资源的shader
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// 显示标题
        /// </summary> 
        public void ShowTitle()
        { 
            // Shows the title with its music and name clip; after 4 seconds it swaps to the game
            // content and makes the first NextGame call.
            title.SetActive(true);         
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT15L5");
            DelayDo(
                () =>
                {
                    title.SetActive(false);
                    gameContent.SetActive(true);
                    InitAllGameStates();
                    NextGame();
                },4f);
        }

        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// 下一关
        /// </summary>
        public void NextGame()
        {
            // Every stage transition lands here: after the title, after a finished stage and after
            // any wrong answer.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>(); //初始化光标映射
            // Tip timing is reset only if it was running.
            if (tip) //是否提示
            {
                tipCurrentTime = 0; //重置提示计时
                doTip = false;
            }
            // In normal mode a wrong answer sets ReAnswer, so the same stage resumes with the same
            // target instead of advancing.
            if (ReAnswer)//需要重新答题
            {
                RestartGame();//重新开始游戏
            }
            else
            {
                // PK mode plays one stage only: the first call picks it from pkRound (1, 2, or any
                // other value for 3), and the second call reports the result instead of playing.
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        if (pkRound == 1)
                        {
                            PauseTip();//重置计时器
                            ReTip();//启动计时器
                            gameLayer = 1;
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            PauseTip();//重置计时器
                            ReTip();//启动计时器
                            gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();//重置计时器
                            ReTip();//启动计时器
                            gameLayer = 3;
                            StartGame3();
                        }
                    }
                    else
                    {
                        //上报PK结果
                        if (PKResult)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);//调用PK系统
                        }
                        else
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);//调用PK系统
                        }
                    }

                }
                else
                {
                    //正常流程的游戏逻辑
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
                        GameOverSendScore();//游戏结束，发送成绩
                    }
                }
            }
        }

        /// <summary>
        /// Deals the next target of the current stage, or the same target again after an error,
        /// keeping the cursor on the current selection; OnAnswerCorrect also calls it while targets
        /// remain.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();//重置计时器
            ReTip();//启动计时器
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves cursor1 onto the target in world space, then shifts it by (100, -70) in local
        /// units so it sits beside the target; the offset must come after the world move, which
        /// would otherwise overwrite it.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            currentCursor = cursor1;            
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            currentCursor.transform.localPosition += new Vector3(100f, -70f, 0);
        }

        /// <summary>
        /// Unless reanswering, the first entry of rightSuipians becomes currentRightSuipian, its
        /// name gives rightNumber and its "b" child starts flashing; then one candidate with that
        /// number and two others fill the slots, and input opens after 0.5 seconds.
        /// </summary>
        public void DoGameProgress()
        {
            if (!isReanswer)
            {
                if (rightSuipians.Count > 0)
                {
                    var rightSuipian = rightSuipians[0];
                    currentRightSuipian = rightSuipian;
                    // Target names were set to "1".."N" by the StartGame method, so this parse
                    // gives the number to match.
                    rightNumber = int.Parse(rightSuipian.name);
                    lastHightLightAnimator = rightSuipian.transform.Find("b").GetComponent<Animator>();
                    lastHightLightAnimator.Play("shanshuo");
                    rightSuipians.RemoveAt(0);
                }
            }
            // In stage 1 with rightNumber 3, ids could be [4, 3, 1], filling datiban1, datiban2
            // and datiban3 in that order, so datiban2 holds the right answer.
            var ids = Init3RandomNumbersWithTargetID(rightNumber);
            InitALeftSuipian(ids[0]);
            InitALeftSuipian(ids[1]);
            InitALeftSuipian(ids[2]);
            PlaySoundSuipianActive();
            DelayDo(() =>
            {
                SetCanChoice();
            },0.5f);

        }

        /// <summary>
        /// The gameLayer parameter hides the field, and all three stage branches do the same thing.
        /// A fresh stage selects toShowList[0], which is datiban1, while continueGame keeps
        /// whichever slot was last selected.
        /// </summary>
        public void AfterGameInit(int gameLayer,bool continueGame = false)
        {
            DoGameProgress();
            // Tip timing restarts right after dealing, while input opens only after
            // DoGameProgress's 0.5 second delay.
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
        }

        /// <summary>
        /// 将物体内置优质顺序打乱
        /// </summary>
        /// <param name="gameObjects">物体数组</param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Shuffles by repeatedly taking a random item out of the input list, then puts the
            // shuffled objects at the original positions in order, so the objects trade places on
            // screen; the input list is left empty.
            List<Vector3> oringals = new List<Vector3>();
            foreach (GameObject go in gameObjects)
            {
                oringals.Add(go.transform.position);
            }
            toShowList = new List<GameObject>();
            int count = gameObjects.Count;
            // i is incremented and decremented together, so it stays 0 while count drops by one
            // each pass; with 3 items it draws from 3, then 2, then 1.
            for (int i = 0; i < count; i++, count--, i--)
            {
                int pos = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[pos]);
                gameObjects.RemoveAt(pos);
            }
            for (int i = 0; i < oringals.Count; i++)
            {
                toShowList[i].transform.position = oringals[i];
            }

        }

        #endregion

        #region 游戏逻辑(1)

        private void prologue()
        {

        }

        /// <summary>
        /// Clears all keyboard layers, registers the three slots as layer 1, and lists datiban1
        /// first as the default selection.
        /// </summary>
        private void InitGame1RightButtons()
        {
            InitLayerChecks();
            AddCheckTargets(new List<GameObject> {
                datiban1,
                datiban2,
                datiban3
            },1);
            toShowList = new List<GameObject> {
                datiban1,
                datiban2,
                datiban3           
            };

        }

        /// <summary>
        /// Returns the target number plus two other distinct numbers from 1 to the candidate count,
        /// each drawn again until it differs, then mixes them with five random swaps (a swap with a
        /// equal to b changes nothing). With count 5 and id 2, n1 might be 5 and n2 1, giving an
        /// order such as [1, 2, 5].
        /// </summary>
        private List<int> Init3RandomNumbersWithTargetID(int id)
        {
            var count = leftSuipians.Count;
            int n1 = 0;
            while (true)
            {
                n1 = UnityEngine.Random.Range(1, count + 1);
                if (n1 != id)
                {
                    break;
                }
            }
            int n2 = 0;
            while (true)
            {
                n2 = UnityEngine.Random.Range(1, count + 1);
                if (n2 != n1 && n2 != id)
                {
                    break;
                }
            }
            var list = new List<int> { id, n1, n2 };
            for (int i = 0; i < 5; i++)
            {
                int a = UnityEngine.Random.Range(0, list.Count);
                int b = UnityEngine.Random.Range(0, list.Count);
                var temp = list[a];
                list[a] = list[b];
                list[b] = temp;
            }
            return list;
        }

        /// <summary>
        /// Takes a 1-based number, places that candidate in the first empty slot of datiban1,
        /// datiban2, datiban3, and renames the slot to the piece's number so the slot name records
        /// what it shows.
        /// </summary>
        private void InitALeftSuipian(int rid)
        {
            rid--;
            Debug.Log(rid);
            var suipian = leftSuipians[rid];
            if (leftAnswers[datiban1] == null)
            {
                leftAnswers[datiban1] = suipian;
                datiban1.name = suipian.name;
                suipian.transform.position = datiban1.transform.position;
                datiban1RoundContent.SetFrontObject(suipian);
            }
            else if (leftAnswers[datiban2] == null)
            {
                leftAnswers[datiban2] = suipian;
                datiban2.name = suipian.name;
                suipian.transform.position = datiban2.transform.position;
                datiban2RoundContent.SetFrontObject(suipian);
            }
            else if (leftAnswers[datiban3] == null)
            {
                leftAnswers[datiban3] = suipian;
                datiban3.name = suipian.name;
                suipian.transform.position = datiban3.transform.position;
                datiban3RoundContent.SetFrontObject(suipian);
            }

            // The piece is moved to x = float.MaxValue while its "ruchang" entry animation is set,
            // then put back at its saved local position.
            var localPos = suipian.transform.localPosition;
            suipian.transform.localPosition = new Vector3(float.MaxValue, 0f, 0f);
            suipian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            suipian.transform.localPosition = localPos;
        }

        private void PlaySoundPanActive()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L5WupingChuxian");
        }

        private void PlaySoundSuipianActive()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L5SuipianChuxian");
        }

        /// <summary>
        /// Sets up stage 1: five candidates and five targets numbered by list order, targets reset
        /// to show "b", pan_1 slid in over 1 second, and the datiban panel slid from x 850 to 423
        /// the first time only.
        /// </summary>
        public void StartGame1()
        {
            datibanPositions = new List<Vector3> { 
                new Vector3(0f,235f,0f),
                new Vector3(0f,0f,0f),
                new Vector3(0f,-235f,0f),
            };
            leftSuipians = new List<GameObject> {
                datiban_ti1_suipian1,
                datiban_ti1_suipian2,
                datiban_ti1_suipian3,
                datiban_ti1_suipian4,
                datiban_ti1_suipian5
            };
            for (int i = 0; i < leftSuipians.Count; i++)
            {
                // Names are the match key: candidate "k" is right for target "k".
                leftSuipians[i].name = (i + 1).ToString();
            }
            leftAnswers = new Dictionary<GameObject, GameObject>();
            leftAnswers.Add(datiban1,null);
            leftAnswers.Add(datiban2,null);
            leftAnswers.Add(datiban3,null);
            pan_1.transform.localPosition = new Vector3(-820f, 0f, 0f);
            pan_1.SetActive(true);
            List<GameObject> rightSuipians = new List<GameObject> {
                pan_1_suipian1,
                pan_1_suipian2,
                pan_1_suipian3,
                pan_1_suipian4,
                pan_1_suipian5
            };
            foreach (GameObject suipian in rightSuipians)
            {
                // Hides "a" and shows "b" on every target, undoing the reveal left by an earlier
                // play of this stage.
                suipian.transform.Find("a").gameObject.SetActive(false);
                suipian.transform.Find("b").gameObject.SetActive(true);
            }
            for (int i = 0; i < rightSuipians.Count; i++)
            {
                rightSuipians[i].name = (i + 1).ToString();
            }
            PlaySoundPanActive();
            pan_1.transform.DOLocalMove(new Vector3(0f, 0, 0), 1f).SetEase(Ease.InOutSine);
            pan_2.SetActive(false);
            pan_3.SetActive(false);
            if (!panziMoved)
            {
                panziMoved = true;
                datiban.transform.localPosition = new Vector3(850f, 0, 0f);
                datiban.SetActive(true);
                datiban.transform.DOLocalMove(new Vector3(423f, 0, 0f), 1f).SetEase(Ease.InOutSine);
            }
            // The local list becomes the field, and five random swaps then set the order in which
            // targets are asked.
            this.rightSuipians = rightSuipians;
            for (int i = 0; i < 5; i++)
            {
                int a = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                int b = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                var temp = this.rightSuipians[a];
                this.rightSuipians[a] = this.rightSuipians[b];
                this.rightSuipians[b] = temp;
            }
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();//播放第一层指导语音
            // Keyboard layers are rebuilt before AfterGameInit, which needs layer 1 to contain the
            // slots.
            InitGame1RightButtons();//初始化第一层射击按钮
            // Dealing waits 1.5 seconds, so the 1 second slide-ins have finished.
            DelayDo(() =>
            {
                AfterGameInit(1,false);
            },1.5f);
        }

        /// <summary>
        /// 第二关开始
        /// </summary> 
        public void StartGame2()
        {
            // Same setup as StartGame1 with six candidates and targets on pan_2; pan_1 and pan_3
            // are hidden.
            datibanPositions = new List<Vector3> {
                new Vector3(0f,235f,0f),
                new Vector3(0f,0f,0f),
                new Vector3(0f,-235f,0f),
            };
            leftSuipians = new List<GameObject> {
                datiban_ti2_suipian1,
                datiban_ti2_suipian2,
                datiban_ti2_suipian3,
                datiban_ti2_suipian4,
                datiban_ti2_suipian5,
                datiban_ti2_suipian6
            };
            for (int i = 0; i < leftSuipians.Count; i++)
            {
                leftSuipians[i].name = (i + 1).ToString();
            }
            leftAnswers = new Dictionary<GameObject, GameObject>();
            leftAnswers.Add(datiban1,null);
            leftAnswers.Add(datiban2,null);
            leftAnswers.Add(datiban3,null);

            pan_2.transform.localPosition = new Vector3(-820f,0f,0f);
            pan_2.SetActive(true);

            List<GameObject> rightSuipians = new List<GameObject> {
                pan_2_suipian1,
                pan_2_suipian2,
                pan_2_suipian3,
                pan_2_suipian4,
                pan_2_suipian5,
                pan_2_suipian6
            };
            foreach (GameObject suipian in rightSuipians)
            {
                suipian.transform.Find("a").gameObject.SetActive(false);
                suipian.transform.Find("b").gameObject.SetActive(true);
            }

            for (int i = 0; i < rightSuipians.Count; i++)
            {
                rightSuipians[i].name = (i + 1).ToString();
            }

            PlaySoundPanActive();
            pan_2.transform.DOLocalMove(new Vector3(0f, 0, 0), 1f).SetEase(Ease.InOutSine);
            pan_1.SetActive(false);
            pan_3.SetActive(false);

            if (!panziMoved)
            {
                panziMoved = true;
                datiban.transform.localPosition = new Vector3(850f, 0, 0f);
                datiban.SetActive(true);
                datiban.transform.DOLocalMove(new Vector3(423f, 0, 0f), 1f).SetEase(Ease.InOutSine);
            }

            this.rightSuipians = rightSuipians;
            for (int i = 0; i < 5; i++)
            {
                int a = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                int b = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                var temp = this.rightSuipians[a];
                this.rightSuipians[a] = this.rightSuipians[b];
                this.rightSuipians[b] = temp;
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();//播放指导语音
            InitGame1RightButtons();//初始化选择按钮
            DelayDo(() =>
            {
                AfterGameInit(2,false);
            },1.5f);
        }

        /// <summary>
        /// 第三关开始
        /// </summary> 
        public void StartGame3()
        {
            // Stage 3 follows the same steps with seven candidates and targets on pan_3.
            datibanPositions = new List<Vector3> {
                new Vector3(0f,235f,0f),
                new Vector3(0f,0f,0f),
                new Vector3(0f,-235f,0f),
            };
            leftSuipians = new List<GameObject> {
                datiban_ti3_suipian1,
                datiban_ti3_suipian2,
                datiban_ti3_suipian3,
                datiban_ti3_suipian4,
                datiban_ti3_suipian5,
                datiban_ti3_suipian6,
                datiban_ti3_suipian7
            };
            for (int i = 0; i < leftSuipians.Count; i++)
            {
                leftSuipians[i].name = (i + 1).ToString();
            }
            leftAnswers = new Dictionary<GameObject, GameObject>();
            leftAnswers.Add(datiban1,null);
            leftAnswers.Add(datiban2,null);
            leftAnswers.Add(datiban3,null);

            pan_3.transform.localPosition = new Vector3(-820f,0f,0f);
            pan_3.SetActive(true);

            List<GameObject> rightSuipians = new List<GameObject> {
                pan_3_suipian1,
                pan_3_suipian2,
                pan_3_suipian3,
                pan_3_suipian4,
                pan_3_suipian5,
                pan_3_suipian6,
                pan3_suipian7
            };
            foreach (GameObject suipian in rightSuipians)
            {
                suipian.transform.Find("a").gameObject.SetActive(false);
                suipian.transform.Find("b").gameObject.SetActive(true);
            }

            for (int i = 0; i < rightSuipians.Count; i++)
            {
                rightSuipians[i].name = (i + 1).ToString();
            }

            PlaySoundPanActive();
            pan_3.transform.DOLocalMove(new Vector3(0f, 0, 0), 1f).SetEase(Ease.InOutSine);
            pan_1.SetActive(false);
            pan_2.SetActive(false);

            if (!panziMoved)
            {
                panziMoved = true;
                datiban.transform.localPosition = new Vector3(850f, 0, 0f);
                datiban.SetActive(true);
                datiban.transform.DOLocalMove(new Vector3(423f, 0, 0f), 1f).SetEase(Ease.InOutSine);
            }

            this.rightSuipians = rightSuipians;
            for (int i = 0; i < 5; i++)
            {
                int a = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                int b = UnityEngine.Random.Range(0, this.rightSuipians.Count);
                var temp = this.rightSuipians[a];
                this.rightSuipians[a] = this.rightSuipians[b];
                this.rightSuipians[b] = temp;
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();//播放指导语音
            InitGame1RightButtons();//初始化选择按钮
            DelayDo(() =>
            {
                AfterGameInit(3,false);
            },1.5f);
        }

        #endregion

        #region 交互

        /// <summary>
        /// Each frame: hides the cursor while paused and restores it afterwards, advances the
        /// timers, handles arrow keys and Enter while canChoice is true, and counts toward a tip.
        /// </summary>
        private void Update()
        {
            if(GetPause())
            {
                if(currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }

            if(currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                // Reactivating the cursor after a pause or after HideAllCursor also restarts its
                // Animator through the isPlay flag.
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay",true);
            }

            if (isPrologue)
                return;

            #region 游戏进度时长计时
            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)//如果过去了10秒
                    {
                        // Subtracting 10 instead of resetting keeps the overshoot, so a reading of
                        // 10.3 leaves 0.3 toward the next replay.
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }
            #endregion

            if (canChoice)
            {
                // Keys pressed in the same frame add up: Up with Right gives a diagonal, and Up
                // with Down cancels to zero and moves nothing.
                Vector3 direction = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    direction += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    direction += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    direction += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    direction += Vector3.left;
                }
                if(direction != Vector3.zero)
                {
                    // If no slot lies in that direction, GetNextInputObject returns the current
                    // one, and the select sound still plays.
                    var nextInput = GetNextInputObject(direction);
                    currentChoiceTarget = nextInput;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextInput);
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // Input closes and tip timing stops before the choice animates, so a second
                    // Enter cannot start another choice.
                    SetCannotChoice();
                    PauseTip();
                    if(gameLayer == 1){
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if(gameLayer == 2){
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if(gameLayer == 3){
                        OnChoiceGame1(currentChoiceTarget);
                    }

                }
            }

            #region 游戏逻辑
            // The tip timer advances only while tip is on and no tip has run; after 10 seconds
            // with the base isTips flag set, DoTipContent runs once, until PauseTip or ReTip
            // clears doTip.
            if (tip && !doTip) //提示机制
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime) //标记提示且未执行提示时且需要计时
                {
                    doTip = true;
                    DoTipContent();//执行提示
                }
            }
            #endregion
        }

        /// <summary>
        /// 暂停计时器
        /// </summary>
        public void PauseTip()
        {
            // Clears all tip state and calls StopTipContent; ReTip must follow for timing to
            // resume.
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();//停止提示内容
        }

        /// <summary>
        /// 重新打开计时器
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Turns the slot's piece to a fixed angle for its number and stage, then flies it to the
        /// current target over 1 second, or 0.2 seconds when dropped by drag. The parameter hides
        /// the field of the same name, and the landing callback reads the slot's name to get the
        /// chosen number.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool byDrag = false)
        {
            //选择了一个方块
            SetCannotChoice();
            // Reads the piece from leftAnswers, so the slot must still hold one when a choice is
            // made.
            var leftSuipian = leftAnswers[currentChoiceTarget];
            var rightSuipian = currentRightSuipian;
            float time = 1f;
            if (byDrag)
            {
                time = 0.2f;
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("T15L5WupingFei");

            // Each stage and number has its own Z rotation; for example, stage 1 piece "3" turns
            // to 131 degrees. A name outside the listed ones is not rotated.
            if(gameLayer == 1)
            {
                if (leftSuipian.name == "1")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 27f), time);
                }
                else if (leftSuipian.name == "2")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -76f), time);
                }
                else if (leftSuipian.name == "3")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 131f), time);
                }
                else if (leftSuipian.name == "4")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 60.364f), time);
                }
                else if (leftSuipian.name == "5")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -93f), time);
                }
            }
            else if(gameLayer == 2)
            {
                if (leftSuipian.name == "1")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -60f), time);
                }
                else if (leftSuipian.name == "2")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 65f), time);
                }
                else if (leftSuipian.name == "3")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -98f), time);
                }
                else if (leftSuipian.name == "4")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 50f), time);
                }
                else if (leftSuipian.name == "5")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -50f), time);
                }
                else if (leftSuipian.name == "6")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 60f), time);
                }
            }
            else if(gameLayer == 3)
            {
                if (leftSuipian.name == "1")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -50f), time);
                }
                else if (leftSuipian.name == "2")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 20f), time);
                }
                else if (leftSuipian.name == "3")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -73f), time);
                }
                else if (leftSuipian.name == "4")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -50f), time);
                }
                else if (leftSuipian.name == "5")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -67f), time);
                }
                else if (leftSuipian.name == "6")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, 72f), time);
                }
                else if (leftSuipian.name == "7")
                {
                    leftSuipian.transform.DOLocalRotate(new Vector3(0, 0, -104f), time);
                }
            }



            // When the flight ends, the chosen slot's number is compared with rightNumber to
            // decide the outcome.
            leftSuipian.transform.DOMove(rightSuipian.transform.position, time).SetEase(Ease.InOutSine).OnComplete(()=>{
                leftChoiceID = int.Parse(currentChoiceTarget.name);
                // Right answer: the slot is emptied first so LeftSuipianOuts leaves this piece
                // alone, the piece moves off to a far x, and the target's "b" is hidden while "a"
                // is revealed and plays "huidazhengque".
                if(leftChoiceID == rightNumber){
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    leftAnswers[currentChoiceTarget] = null;
                    leftSuipian.transform.localPosition = new Vector3(float.MaxValue,0f,0f);
                    var bs = rightSuipian.transform.Find("a").gameObject;
                    var bsInvoke =rightSuipian.transform.Find("b").gameObject;
                    bsInvoke.SetActive(false);
                    DoAndDelayShowGameObject(bs,()=>{
                        // The handler is declared null first so the lambda can refer to itself and
                        // unsubscribe on its first Complete; later animations on the same state
                        // then do not call it again.
                        Spine.AnimationState.TrackEntryDelegate correctTick = null;
                        correctTick += (TrackEntry v) =>{
                            bs.GetComponent<SkeletonGraphic>().AnimationState.Complete -= correctTick;
                            LeftSuipianOuts();
                            OnAnswerCorrect();
                        };
                        bs.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false).Complete += correctTick;
                    });
                }
                else{
                    // Wrong answer: the piece plays "huidacuowu", then turns back to 0 degrees and
                    // returns to its slot over 1 second before all candidates leave and
                    // OnAnswerError runs.
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    Spine.AnimationState.TrackEntryDelegate tick = null;
                    tick += (TrackEntry v) =>{
                        leftSuipian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tick;
                        leftSuipian.transform.DOLocalRotate(Vector3.zero,1);
                        leftSuipian.transform.DOMove(currentChoiceTarget.transform.position,1).SetEase(Ease.InOutSine).OnComplete(()=>
                        {
                            LeftSuipianOuts();
                            OnAnswerError();
                        });   
                    };
                    leftSuipian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += tick;
                }
            });
        }

        /// <summary>
        /// Hides the cursor and drops the reference; the next HightLightTarget sets cursor1 as
        /// current again and Update reactivates it.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        private void PlaySoundSuipianUnactive()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L5SuipianXiaoshi");
        }

        /// <summary>
        /// Plays "xiaoshi" on every piece still in a slot and moves each one off to a far x when
        /// its animation completes, then empties all three slots at once. After a right answer the
        /// chosen slot is already empty, so only the other two leave.
        /// </summary>
        private void LeftSuipianOuts()
        {
            foreach (var dizuo in leftAnswers.Keys)
            {
                if (leftAnswers[dizuo] != null)
                {

                    var g = leftAnswers[dizuo];
                    Spine.AnimationState.TrackEntryDelegate tick = null;
                    tick += (TrackEntry v) =>{
                        g.GetComponent<SkeletonGraphic>().AnimationState.Complete -= tick;
                        g.transform.localPosition = new Vector3(float.MaxValue,0f,0f);
                    };
                    g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += tick;
                }
            }
            leftAnswers[datiban1] = null;
            leftAnswers[datiban2] = null;
            leftAnswers[datiban3] = null;
            PlaySoundSuipianUnactive();
        }

        /// <summary>
        /// While targets remain, deals the next one after 1 second and returns. After the last
        /// target it records the result, plays the correct sound and the "dui" mark at 1 second,
        /// slides the pan out at 2.5 seconds unless it is stage 3 or PK mode, and calls NextGame at
        /// 3.5 seconds.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReanswer = false;
            isReIntroduce = false;//重指导停止
            reIntroduceTime = 0;//清零计时器
            StopSoundDetal();
            HideAllCursor();
            if (rightSuipians.Count > 0)
            {
                DelayDo(() =>
                {
                    RestartGame();
                },1f);
                return;
            }
            else
            {
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    // The correct count rises once per finished stage, not once per target.
                    currectCount++;
                    ReAnswer = false;
                }
            }

            float howLongAfterPlaySound = 1f;
            DelayDo(()=>{
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            },howLongAfterPlaySound);

            float waitForOxActionsComplete = 1.5f;
            DelayDo(()=>{
                // gameLayer + 1 <= 3 holds for stages 1 and 2 only, so the stage 3 pan stays on
                // screen when the game ends.
                if (gameLayer +1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float waitForSlideLeft = 1;
                DelayDo(() =>
                {
                    NextGame();//进入下一关
                },waitForSlideLeft);
            },howLongAfterPlaySound+waitForOxActionsComplete);
        }

        /// <summary>
        /// Slides the current stage's pan back to local x -820 over 1 second.
        /// </summary>
        public void DoGameFadeOut()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L5WupingTuichu");
            if (gameLayer == 1)
            {
                pan_1.transform.DOLocalMove(new Vector3(-820f, 0f, 0f), 1f).SetEase(Ease.OutSine);
            }
            else if (gameLayer == 2)
            {
                pan_2.transform.DOLocalMove(new Vector3(-820f, 0f, 0f), 1f).SetEase(Ease.OutSine);
            }
            else if (gameLayer == 3)
            {
                pan_3.transform.DOLocalMove(new Vector3(-820f, 0f, 0f), 1f).SetEase(Ease.OutSine);
            }
        }

        /// <summary>
        /// Marks the target for reanswer, counts the error in normal mode or records a PK loss,
        /// plays the "cuo" mark, and calls NextGame after 1 second, or 2 in PK mode. In normal mode
        /// ReAnswer makes that call restart with the same target; in PK mode playedPK is already
        /// true, so the call reports the loss.
        /// </summary>
        public void OnAnswerError()
        {
            HideAllCursor();
            isReanswer = true;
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
            SingletonMono<SoundMgr>.Instance.PlaySoundError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            float waitForOxComplete = 1;
            if(isPKModel){
                waitForOxComplete = 2f;
            }
            DelayDo(() =>
            {
                NextGame();//进入下一关
            }, waitForOxComplete);
        }

        /// <summary>
        /// 执行提示
        /// </summary>
        private void DoTipContent()
        {
            // Runs when the tip timer expires and only logs a message.
            UnityEngine.Debug.Log("do tip content");
        }

        /// <summary>
        /// 停止提示内容
        /// </summary>
        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }
        
        /// <summary>
        /// 禁用输入
        /// </summary>
        public void SetCannotChoice()
        {
            // Turning off raycastTarget on the slot images stops them receiving pointer events,
            // matching the canChoice flag that the handlers also check.
            canChoice = false;
            datiban1.GetComponent<Image>().raycastTarget = false;
            datiban2.GetComponent<Image>().raycastTarget = false;
            datiban3.GetComponent<Image>().raycastTarget = false;
        }

        /// <summary>
        /// 允许输入
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            datiban1.GetComponent<Image>().raycastTarget = true;
            datiban2.GetComponent<Image>().raycastTarget = true;
            datiban3.GetComponent<Image>().raycastTarget = true;
        }

        #endregion

        #region 工具方法

        /// <summary>
        /// 设置默认动画
        /// </summary>
        /// <param name="g"></param>
        void SetDefaultSpineAnimation(GameObject g){
            // Resets the skeleton to its setup pose and clears all animation tracks, only when a
            // skeleton exists.
            var skg = g.GetComponent<SkeletonGraphic>();
            if(skg.Skeleton != null){
                skg.Skeleton.SetToSetupPose();//设置默认姿势
                skg.AnimationState.ClearTracks();
            }
        }

        public void ClearEvents()
        {

        }

        /// <summary>
        /// Review, daily-task and any unlisted mode return false; PK returns true and stores the
        /// round index from PkQuestionMgr in pkRound. The local test flag, when true, forces PK
        /// round 3.
        /// </summary>
        private bool IsPKMode()
        {
            bool test = false;
            if (!test)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review: //温习
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                    case GamePlayModeEnum.Pk: //PK
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex(); //第几轮
                        return true;
                    default: //其他（当前包含答题模式）
                        return false;
                }
            }
            else
            {
                pkRound = 3;
                return true;
            }
        }

        /// <summary>
        /// 设置图片，并重定向目录实现滑块效果
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Remembers each object's local position the first time it is seen, so later calls
            // pass that first position even if the object has moved since; each call adds a new
            // DelayPlayer component.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }


        /// <summary>
        /// Adds a DelayPlayer to the object and forwards the action without a stored position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 延迟执行
        /// </summary>
        /// <param name="action">执行动作</param>
        /// <param name="v">延迟秒数</param>
        /// <returns></returns>
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Each call adds a fresh DelayPlayer to this panel's GameObject and returns it.
            var dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        private GameObject lastCheck;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every running DOTween tween, not only this panel's, and clears OtherEx state.
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// Replaces all layers with an empty map; runs in Start and whenever a stage registers its
        /// slots.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach(var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject,layer);
            }
        }

        /// <summary>
        /// Creates the layer list on demand and skips an object already in that layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if(!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var gs = inputLayerChecks[layer];
            if(!gs.Contains(gameObject))
            {
                (inputLayerChecks[layer]).Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object only from the first layer that contains it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach(int layerKey in inputLayerChecks.Keys)
            {
                if(inputLayerChecks[layerKey].Contains(gameObject))
                {
                    inputLayerChecks[layerKey].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Within currentLayer, returns the object nearest to lastCheck by squared world distance,
        /// excluding lastCheck itself, or null when the layer holds a single object.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var gs = inputLayerChecks[currentLayer];
            float minDis = float.MaxValue;
            GameObject ret = null;
            if (gs.Count == 1)
            {
                ret = null;
            }
            else
            {
                foreach (var go in gs)
                {
                    if (go != lastCheck)
                    {
                        Vector3 dirMag = go.transform.position - lastCheck.transform.position;
                        var dis = Vector3.SqrMagnitude(dirMag);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            ret = go;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Makes g the selection; lastCheck and currentLayer change only if some layer contains g,
        /// while currentChoiceTarget is set in every case.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach(int layerKey in inputLayerChecks.Keys)
            {
                if(inputLayerChecks[layerKey].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layerKey;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the nearest other object in the current layer, highlights it and
        /// removes the given object from its layer; when none is found, nothing is removed and null
        /// is returned.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if(currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }
        /// <summary>
        /// Half-width in degrees of the cone searched by GetNextInputObject; its cosine is 0.5.
        /// </summary>
        private float angleOfCheck = 60f;

        /// <summary>
        /// Returns the layer 1 object nearest to center by squared distance; center itself, if it
        /// is in layer 1, wins with distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPos = center.transform.position;
            float minDis = float.MaxValue;
            GameObject ret = null;
            var gs = inputLayerChecks[1];
            foreach (var go in gs)
            {
                var dis = Vector3.SqrMagnitude(centerPos - go.transform.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    ret = go;
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the nearest object in currentLayer whose direction from lastCheck is within 60
        /// degrees of the input. For Up with another slot straight above, the dot product is 1,
        /// over the 0.5 cutoff, so that slot is picked; one off at 70 degrees gives about 0.34 and
        /// is skipped. With no match lastCheck is returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var gs = inputLayerChecks[currentLayer];

            float angleCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject ret = null;
            foreach (var go in gs)
            {
                if (go != lastCheck)
                {
                    Vector3 dirMag = go.transform.position - lastCheck.transform.position;
                    Vector3 normalizedDir = Vector3.Normalize(dirMag);
                    float inputOrntation = Vector3.Dot(normalizedDir, inputDirection);

                    if (inputOrntation > angleCos)
                    {
                        var dis = Vector3.SqrMagnitude(dirMag);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            ret = go;
                        }
                    }
                }
            }
            if(ret != null)
            {
                lastCheck = ret;
            }
            return lastCheck;
        }

        /// <summary>
        /// Deactivates each object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach(var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Gives each listed Spine graphic the premultiplied-alpha SkeletonGraphic shader, as
        /// SetDefaultShader does for one object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach(var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }


        #endregion
        }
}
