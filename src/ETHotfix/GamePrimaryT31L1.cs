/*
 * Runs a one-stroke drawing puzzle: point objects are joined by line segments, the player moves a
 * cursor with the arrow keys, confirms a point, and may only step along segments not yet drawn.
 * ShowTitle starts NextGame after four seconds, which picks the round from gameLayer or, in PK
 * mode, from pkRound. StartGame1 draws one of four graphs into the static Point31L1 and
 * Segment31L1 tables and builds its lines. Each confirmation goes through OnChoiceGame1, which
 * updates choiceStack and connectsStack and asks RecaculateChoiceList for the next targets. A
 * finished graph leads through OnAnswerCorrect back to NextGame, and Update freezes input and
 * delays while paused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Solraro;
using DG.Tweening;

namespace ETHotfix
{
    /// <summary>
    /// Puzzle state lives in instance fields plus the static tables on Point31L1 and Segment31L1.
    /// Only one puzzle graph can be live at a time, because every graph builder replaces those
    /// tables before it creates its points. Lookups from a point object to its graph vertex
    /// therefore only work for the graph built most recently.
    /// </summary>
    public class GamePrimaryT31L1 : GameBasePanel
    {
        /// <summary>
        /// Clip names handed to SoundMgr. The name clip is played once by ShowTitle, the introduce
        /// clip is started by PlaySoundDetal and stopped by StopSoundDetal, and the choice clip is
        /// played by playSoundChoiceObjectEnter.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT31L1";
        private string gameIntroduceString = "PrimaryIntroduceT31L1";
        private string choiceObjectString = "T7L4ChoiceItem";
        /// <summary>
        /// Visible only during the four-second title phase. The delayed action in ShowTitle then
        /// turns it off and turns gameContent on in the same step.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// The only cursor in use. HightLightTarget moves it beside the highlighted target, Update
        /// hides and shows it around pauses through currentCursor, and HideAllCursor turns it off.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Answer feedback object. Its children dui and cuo get custom shaders in Start, and its
        /// Animator plays the dui state after a correct answer or the cuo state after a wrong one.
        /// </summary>
        public GameObject ox_spine;
        /// <summary>
        /// Expected to carry a MaskArea2 component; Start only logs an error when it is missing and
        /// carries on.
        /// </summary>
        public GameObject particleArea;
        /// <summary>
        /// Restart and step-back entries. Whenever a choice is pending they are appended to the
        /// selectable targets, and OnChoiceGame1 checks for them before treating a confirmation as
        /// a point.
        /// </summary>
        public GameObject restartButton;
        public GameObject backwardButton;
        /// <summary>
        /// Created in Start before ShowTitle schedules anything on it. Its delayed actions only
        /// advance when Update ticks it, and Update returns before that tick while paused, so
        /// pending delays freeze during a pause.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Filled lazily by getCanvas and reused afterwards.
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// Held in a field so the same delegate is registered with the base panel in Start. It sets
        /// Time.timeScale to 0 when paused and back to 1 on resume.
        /// </summary>
        Action<bool> onpauseEvent;

        /// <summary>
        /// Current round, 1 to 3. Outside PK mode NextGame increments it before each round, and a
        /// value above 3 ends the game; in PK mode it is set once from pkRound. BuildSegments and
        /// AfterGameInit branch on it.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Replaced by an empty dictionary on every NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the single PK round. OnAnswerCorrect sets it true and OnAnswerError false;
        /// the NextGame call after the round reports it as Win or Lose.
        /// </summary>
        private bool PKResult = false;

        /// <summary>
        /// Set by OnAnswerError outside PK mode, so the following NextGame replays the same layer
        /// through RestartGame instead of advancing gameLayer. OnAnswerCorrect and RestartGame
        /// clear it.
        /// </summary>
        private bool ReAnswer = false;

        //定时操作
        bool tip = false;

        /// <summary>
        /// Latches once DoTipContent has fired, so the tip fires only once per countdown until
        /// ReTip or PauseTip clears it.
        /// </summary>
        bool doTip = false;

        /// <summary>
        /// Seconds of idle time counted by Update while tip is on and doTip is off. It is compared
        /// against tipMaxTime.
        /// </summary>
        float tipCurrentTime = 0f;

        //允许最大提示时间
        float tipMaxTime = 10f;

        //是否已经进行了PK，PK一局则为true
        bool playedPK = false;

        /// <summary>
        /// Targets currently on offer. Index 0 is the default highlight: the first point at the
        /// start of a puzzle, or the last chosen point after a choice. When a choice is pending,
        /// restart and step-back are appended at the end. Each rebuild replaces the list object
        /// rather than clearing it.
        /// </summary>
        List<GameObject> toShowList = new List<GameObject>();

        // 在测试的当前激活的测试对象
        GameObject currentChoiceTarget;

        /// <summary>
        /// Null after HideAllCursor. Update only toggles the cursor through this reference, so a
        /// null value keeps the cursor hidden across pause and resume.
        /// </summary>
        private GameObject currentCursor;

        /// <summary>
        /// Line prefabs. BuildSegments clones segment2 when gameLayer is 2, segment3 when it is 3,
        /// and segment1 for any other value.
        /// </summary>
        public GameObject segment1;

        public GameObject segment2;

        public GameObject segment3;

        /// <summary>
        /// Line objects instantiated by BuildSegments. The next StartGame1 destroys them before a
        /// new graph is built.
        /// </summary>
        List<GameObject> segments;

        /// <summary>
        /// Built alongside segments, mapping each graph segment to its line object.
        /// RecaculateChoiceList scans its keys for unvisited links, so it must be rebuilt whenever
        /// the static segment list is replaced.
        /// </summary>
        Dictionary<Segment31L1, GameObject> segmentAndGameObjectMap;

        //是否是序言阶段
        private bool isPrologue = false;

        // 是否播放序言
        private bool playPrologue = true;

        // 可选的按钮
        private List<GameObject> buttons;

        // 已选择的目标s
        private List<GameObject> choiceStack;

        // 实际的线段
        private List<SegmentConnect> connectsStack;

        // 是否需要重介绍语音 
        private bool isReIntroduce = false;

        // 重介绍语音计时器
        private float reIntroduceTime = 0f;

        // 重介绍语音
        private string introduceString = string.Empty;

        // 是否初始化了任意的实例
        private bool isGameStart = false;

        /// <summary>
        /// Single shared line that HLightSegment stretches along a newly drawn segment and hides
        /// again once the tween completes.
        /// </summary>
        public GameObject progressSegment;

        // 上一次点击的目标
        private GameObject lastClickTarget;

        // 能不能进行选择
        private bool canChoice = false;

        //PK问题的关卡
        private int pkRound = 0;

        //是否是PK模式
        private bool isPKModel;

        /// <summary>
        /// Local position of each feedback object at the first time it was passed in. Later calls
        /// hand DelayPlayer that first position rather than wherever the object currently is.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// 各层的检测目标
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 上一次检测的对象
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// 当前检测的层级
        /// </summary>
        private int currentLayer = -1;




        #region 测试关卡1 测试物体

        /// <summary>
        /// Reused by every graph builder. Each builder overwrites only the fields it needs, so
        /// these describe just the puzzle built most recently, and higher-numbered fields may still
        /// hold objects from an earlier, larger graph.
        /// </summary>
        private GameObject button1;

        private GameObject button2;

        private GameObject button3;

        private GameObject button4;

        private GameObject button5;

        private GameObject button6;

        private GameObject button7;

        private GameObject button8;

        private GameObject button9;

        private GameObject button10;
        #endregion

        #region 测试对象
        /// <summary>
        /// Point templates: ti1Button is cloned by the first group of four graph builders and
        /// ti2Button by the rest.
        /// </summary>
        public GameObject ti1Button;

        public GameObject ti2Button;

        public GameObject ti3Button;

        /// <summary>
        /// Parent of the cloned point objects. BuildSegments places each line at a point's local
        /// position under segmentRoot, so lines only line up with points when both roots share the
        /// same placement and scale.
        /// </summary>
        public GameObject pointRoot;

        public GameObject segmentRoot;


        #endregion

        public GamePrimaryT31L1()
        {
        }

        // 播放声音
        public void PlaySoundDetal()
        {
            // Every SoundMgr call here checks the singleton first, so a missing sound manager
            // silently skips the sound.
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
            }
        }

        //播放选中物体的声音
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log(@"播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
            }
        }

        // 停止播放
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }

        /// <summary>
        /// Walks up the parent chain from this panel's parent until a transform carries a Canvas,
        /// stores that Canvas, and returns it. Later calls return the stored Canvas without
        /// searching again.
        /// </summary>
        Canvas getCanvas()
        {
            if (this.canvas == null)
            {
                Transform parent = base.gameObject.transform.parent;
                for (; ; )
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    parent = parent.transform.parent;
                }

                this.canvas = parent.GetComponent<Canvas>();
                return this.canvas;
            }

            return this.canvas;
        }

        /// <summary>
        /// Sizes the object's RectTransform to the whole screen in canvas units by dividing pixels
        /// by the canvas scale factor. Example: a 1920 x 1080 screen with scaleFactor 1.5 gives a
        /// sizeDelta of 1280 x 720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) * 1.0f / getCanvas().scaleFactor;
        }



        // Start is called before the first frame update
        protected override void Start()
        {
            // The tracker must exist before ShowTitle schedules the delayed start, and Update
            // ticks it, so it is created first.
            SDelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
             
            // Gives the dui and cuo Image materials their own shaders, looked up by name at
            // runtime with Shader.Find.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");

            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            onpauseEvent = (bool ispause) =>
            {
                if (ispause)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            };
            RegisterGetPauseEvent(onpauseEvent);
            // The pause handler is registered before base.Start runs. InitLayerChecks then gives
            // inputLayerChecks an empty map before any target is added.
            base.Start();
            this.isPrologue = false;
            InitLayerChecks();

            // IsPKMode also stores pkRound when in PK mode, so it must run before ShowTitle leads
            // to NextGame reading pkRound.
            isPKModel = IsPKMode();

            ShowTitle();
        }

        /// <summary>
        /// Puts the default premultiplied-alpha Spine shader back on the object's SkeletonGraphic
        /// material.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays background music and the title voice right away. Four seconds later on
        /// SDelayPlayer it hides the title, shows the game content, and starts the first round
        /// through NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);

            //开始播放音乐
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            }

            // 播放游戏标题
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            }


            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                this.InitAllGameStates();
                this.NextGame();

            }, 4f);
        }


        // 初始化所有的游戏状态
        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// Chooses what runs after the title and after each answer. A pending retry (ReAnswer)
        /// replays the current layer first. In PK mode the first call plays the round picked by
        /// pkRound, where 1 and 2 map to those layers and any other value to layer 3, and later
        /// calls report PKResult. Otherwise gameLayer advances by one.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Clears a running idle countdown so it does not carry over into the next round.
            if (tip)
            {
                tipCurrentTime = 0f;
                doTip = false;
            }
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    // playedPK flips on the first PK call, so that call plays the round and every
                    // later call hands the result to PkQuestionMgr.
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
                    // Example: after the title gameLayer goes from 0 to 1 and StartGame1 runs.
                    // After the third correct round it reaches 4 and GameOverSendScore is called
                    // instead of a round.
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
        }

        /// <summary>
        /// Retries the current layer after a wrong answer. It replays the introduce clip, clears
        /// ReAnswer, re-enables input and restarts the tip countdown. AfterGameInit is called with
        /// continueGame true, so the cursor returns to currentChoiceTarget rather than to the first
        /// target.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the cursor to a target and makes that target the current choice. playEffectChoice
        /// only adds the confirm sound; the gameLayer branches below carry no extra steps.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice) {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm ();
            }else{
                
            }
            // 检测游戏状态
            if (gameLayer == 1)
            {

            }
            else if (gameLayer == 2)
            {

            }
            else if (gameLayer == 3)
            {

            }

            // 设置高亮的选项
            currentCursor = cursor1;
            // The cursor is placed on the target in world space first. It is then nudged by (100,
            // -80) in its own local units, so it sits beside the point rather than on top of it.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100f, -80f, 0f);
            // Setting isPlay keeps the cursor animation running after each move.
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            // 设置当前的选项
            currentChoiceTarget = defaultTarget;
            // Moving the target to the end of its sibling list draws it above the other points
            // under the same parent.
            defaultTarget.transform.SetAsLastSibling();

        }

        public void DoGameProgress()
        {

        }

        /// <summary>
        /// Rebuilds the selectable targets after each step, all in layer 1 of inputLayerChecks,
        /// which arrow navigation reads. With nothing chosen every point is offered, and restart
        /// and step-back are not. Otherwise the last chosen point comes first, then the far ends of
        /// its unvisited segments, then restart and step-back.
        /// </summary>
        public void RecaculateChoiceList()
        {
            // Starting from an empty map drops the previous step's targets. AddCheckTarget also
            // skips duplicates, so a point added twice below is only selectable once.
            InitLayerChecks();
            List<GameObject> feasiableButton = new List<GameObject>();
            if (choiceStack.Count == 0)
            {
                feasiableButton.AddRange(buttons.ToArray());
                toShowList = new List<GameObject>();
                toShowList.AddRange(buttons.ToArray());
                AddCheckTargets(feasiableButton, 1);
            }
            else
            {
                // 获取与最后一个的选中与之能够相连的按钮
                GameObject lastChoiceTarget = choiceStack[choiceStack.Count - 1];
                Point31L1 lastPoint = Point31L1.gameObjectPointMap[lastChoiceTarget];
                foreach (var s in segmentAndGameObjectMap.Keys)
                {
                    if (!s.visited && s.ends.Contains(lastPoint))
                    {
                        for (int j = 0; j < s.ends.Count; j++)
                        {
                            if (s.ends[j] != lastPoint)
                            {
                                feasiableButton.Add(s.ends[j].target);
                            }
                        }
                    }
                }

                // 从该List中继续删除对应的segment中不包含的点
                for (int i = 0; i < feasiableButton.Count; i++)
                {
                    foreach (SegmentConnect sp in connectsStack)
                    {
                        var s1 = sp.segment1;
                        bool break1 = false;
                        if (s1 != null)
                        {
                            foreach (var p in s1.ends)
                            {
                                if (p.target == feasiableButton[i])
                                {
                                    feasiableButton.RemoveAt(i);
                                    i--;
                                    break1 = true;
                                    break;
                                }
                            }
                        }

                        if (break1)
                        {
                            break;
                        }
                    }
                }

                // 特殊处理：如果还要继续选的两个的话，倒数第二个和倒数第一个之间能连线的，肯定也可以去，但是如果三条线的情况也不拦截

                if (choiceStack.Count > 2)
                {
                    for (int i = 0; i < choiceStack.Count - 1; i++)
                    {
                        GameObject _gameObject = choiceStack[i];
                        Point31L1 _point = Point31L1.gameObjectPointMap[_gameObject];
                        foreach (var s in Segment31L1.segments)
                        {
                            if (!s.visited && s.ends.Contains(_point) && s.ends.Contains(lastPoint))
                            {
                                feasiableButton.Add(_point.target);
                            }
                        }
                    }
                }


                // Inserting the last chosen point first makes it toShowList[0], the default
                // highlight. It also stays selectable, and confirming it again is ignored by
                // OnChoiceGame1.
                feasiableButton.Insert(0, lastChoiceTarget);
                toShowList = new List<GameObject>();
                toShowList.AddRange(feasiableButton.ToArray());
                toShowList.Add(restartButton);
                toShowList.Add(backwardButton);

                feasiableButton.Add(restartButton);
                feasiableButton.Add(backwardButton);
                AddCheckTargets(feasiableButton, 1);

            }
        }

        /// <summary>
        /// Sets up input the same way for layers 1 to 3: a new round highlights toShowList[0],
        /// while a retry keeps currentChoiceTarget. SetDefaultInputObject reads inputLayerChecks to
        /// set lastCheck and currentLayer, so the targets must already be added. For any other
        /// layer value only choice is enabled.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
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

            SetCanChoice();
        }

        // 打乱对象顺序，并保留原有的位置
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> array = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                array.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--, j++)
            {
                // Each pass draws from the i objects still left, so every object is taken exactly
                // once.
                var i2 = Random.Range(0, i);
                toShowList.Add(gameObjects[i2]);
                gameObjects.RemoveAt(i2);
            }

            for (int i = 0; i < array.Count; i++)
            {
                toShowList[i].transform.position = array[i];
            }
        }

        // 序言部分
        private void prologue()
        {

        }

        /// <summary>
        /// Linear map from the range [from, to] onto [newFrom, newTo], with x clamped into the
        /// source range first. Example: remap(-π, π, 0, 2π, 0) is halfway, giving π; x = 4 is
        /// clamped to π and gives 2π.
        /// </summary>
        public static float remap(float from, float to, float newFrom, float newTo, float x)
        {
            return Mathf.Clamp01((x - from) / (to - from)) * (newTo - newFrom) + newFrom;
        }

        /// <summary>
        /// Creates one line object per entry in Segment31L1.segments, using the prefab chosen by
        /// gameLayer. Each line is stored in the segment's target and in segmentAndGameObjectMap.
        /// It must run after a graph builder has filled the static tables and each point's
        /// localposition.
        /// </summary>
        public void BuildSegments()
        {
            var _segment = segment1;
            if (gameLayer == 2)
            {
                _segment = segment2;
            }
            else if (gameLayer == 3)
            {
                _segment = segment3;
            }

            segments = new List<GameObject>();
            segmentAndGameObjectMap = new Dictionary<Segment31L1, GameObject>();
            List<Segment31L1> currentSegments = Segment31L1.segments;
            foreach (var ss in currentSegments)
            {
                Vector3 currentLocalPosition = ss.ends[0].localposition;   // 线段起点的位置
                Vector3 nextLocalPosition = ss.ends[1].localposition;   // 线段终点的位置
                GameObject segmentGameObject = GameObject.Instantiate(_segment);
                segmentGameObject.transform.parent = segmentRoot.transform;
                segmentGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                segmentGameObject.transform.localPosition = currentLocalPosition;
                // Atan2 of start minus end points from the end toward the start. Remapping [-π, π]
                // onto [0, 2π] adds π, which turns it toward the end point, and 57.29578 converts
                // radians to degrees. Example: start (0, 0) and end (0, 100) give atan2(-100, 0) =
                // -π/2, remapped to π/2, which is 90 degrees.
                float ang2 = Mathf.Atan2(currentLocalPosition.y - nextLocalPosition.y, currentLocalPosition.x - nextLocalPosition.x);
                ang2 = remap(-3.14159265f, 3.14159265f, 0, 6.2831853f, ang2);
                segmentGameObject.transform.eulerAngles = new Vector3(0f, 0f, 1 * ang2 * 57.29578f);
                // Width is the distance between the two ends, and height is a fixed 11, the same
                // thickness HLightSegment and UnLightSegment use.
                segmentGameObject.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(Vector3.Distance(currentLocalPosition, nextLocalPosition), 11);

                segments.Add(segmentGameObject);
                ss.target = segmentGameObject;
                segmentAndGameObjectMap.Add(ss, segmentGameObject);
            }
        }

        /// <summary>
        /// Destroys the previous round's points and lines first, because the graph builders create
        /// fresh points and replace the static tables. It then picks one of four builders with
        /// equal chance, builds the lines and input targets, and highlights the first point.
        /// </summary>
        public void StartGame1()
        {
            // 清空按钮信息
            if (buttons != null)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    Object.Destroy(buttons[i]);
                }

                buttons.Clear();
            }

            // 清空缓存的线段
            if (segments != null)
            {
                for (int i = 0; i < segments.Count; i++)
                {
                    Object.Destroy(segments[i]);
                }

                segments.Clear();
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            // 初始化游戏目标
            float initTime = 0f;
            List<Func<List<GameObject>>> showGameList1 = new List<Func<List<GameObject>>>();
            showGameList1.Add(InitT1L1);
            showGameList1.Add(InitT1L2);
            showGameList1.Add(InitT1L3);
            showGameList1.Add(InitT1L4);

            // Random.Range with int bounds excludes the upper bound, so chance is 0 to 3 and
            // indexes all four builders.
            var chance = UnityEngine.Random.Range(0, showGameList1.Count);
            var realChoice = showGameList1[chance];
            buttons = realChoice();

            BuildSegments();
            // 更新可选的
            InitGameInput();
            AfterGameInit(1);
        }

        /// <summary>
        /// Resets to the start of a puzzle. Every point plus restart and step-back become
        /// selectable, the first point becomes the current target and lastCheck, and both stacks
        /// are emptied. The restart branch of OnChoiceGame1 reuses this after clearing the visited
        /// flags.
        /// </summary>
        public void InitGameInput()
        {
            InitLayerChecks();
            List<GameObject> feasiableButton = new List<GameObject>();
            feasiableButton.AddRange(buttons.ToArray());
            feasiableButton.Add(restartButton);
            feasiableButton.Add(backwardButton);

            toShowList = new List<GameObject>();
            toShowList.AddRange(buttons.ToArray());
            toShowList.Add(restartButton);
            toShowList.Add(backwardButton);

            AddCheckTargets(feasiableButton, 1);
            currentChoiceTarget = toShowList[0];
            choiceStack = new List<GameObject>();
            connectsStack = new List<SegmentConnect>();

            // lastCheck must be set before any arrow key, because GetNextInputObject measures
            // directions from it.
            lastCheck = toShowList[0];
        }



        /// <summary>
        /// Plays the introduce clip and, outside PK mode, runs the prologue once. Clearing
        /// playPrologue makes that happen at most once, with an 11-second wait before
        /// AfterGameInit(1) that first time and no wait afterwards.
        /// </summary>
        public void StartGame2()
        {
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float waitTime = 0f;

            // 加载序言
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    waitTime = 11f;
                    prologue();
                }
            }

            SDelayPlayer.DelayDo(() =>
            {
                this.AfterGameInit(1);
            }, waitTime);
        }

        /// <summary>
        /// Same sequence as StartGame2, sharing the same playPrologue flag, so whichever of the two
        /// runs first outside PK mode gets the 11-second prologue wait.
        /// </summary>
        public void StartGame3()
        {
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float waitTime = 0f;

            // 加载序言
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    waitTime = 11f;
                    prologue();
                }
            }

            SDelayPlayer.DelayDo(() =>
            {
                this.AfterGameInit(1);
            }, waitTime);
        }



        void Update()
        {
            // While paused, the cursor is hidden and the rest of Update is skipped, including the
            // delay tracker. On resume the cursor is shown again and its animation restarted.
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(false);
                    }
                }
                return;
            }
            else
            {
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }

            }

            // Delays are ticked before the prologue check, so scheduled actions still fire during
            // the prologue while input and timers wait.
            SDelayPlayer.Update(Time.deltaTime);
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                // timerCount belongs to the base panel and counts play time once a round has
                // started.
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the overshoot: at 10.03 s the clip
                    // plays and the timer continues from 0.03 s, so replays stay on a steady
                    // 10-second rhythm.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }

            if (canChoice)
            {
                // 上下左右和选择
                var d = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    d += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    d += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    d += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    d += Vector3.left;
                }
                if (d != Vector3.zero)
                {
                    var t = this.GetNextInputObject(d);
                    this.currentChoiceTarget = t;
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    }
                    this.HightLightTarget(t);
                }

                var enter = false;
                // Confirmation comes from InputMgr's Enter when that singleton exists; the Space
                // key is read only when it does not.
                if (SingletonMono<InputMgr>.Instance != null)
                {
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        enter = true;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        enter = true;
                    }
                }
                if (enter)
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    }
                    // Input and the tip countdown are locked before the choice is handled. Each
                    // path through OnChoiceGame1 either re-enables choice or leads into an answer
                    // handler, and otherwise keys would stay ignored.
                    SetCannotChoice();
                    PauseTip();
                    this.OnChoiceGame1(this.currentChoiceTarget);
                }
            }

            // 计时器部分
            if (tip)
            {
                if (!doTip)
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
        }

        /// <summary>
        /// Stops the idle countdown and clears any shown tip. ReTip must be called before counting
        /// starts again.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the idle countdown from zero and clears the fired latch.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        #region 对于点与线的操作部分（2019年12月11日）

        // 取消高亮
        private void UnlightTargetPoint(GameObject pointGameObject)
        {
            // Each point object must have a lightArea child; toggling it marks or unmarks a chosen
            // point.
            pointGameObject.transform.Find("lightArea").gameObject.SetActive(false);
        }

        // 高亮指定的点
        private void HLightTargetPoint(GameObject pointGameObject)
        {
            pointGameObject.transform.Find("lightArea").gameObject.SetActive(true);
        }

        // 高亮指定的线段（根据链路，如果反链路）
        private void HLightSegment(GameObject segmentGameObject, GameObject fromPoint, GameObject toPoint)
        {
            Vector3 startPostion = fromPoint.transform.localPosition;
            Vector3 endPostion = toPoint.transform.localPosition;
            progressSegment.transform.localPosition = startPostion;
            // 位置
            float ang2 = Mathf.Atan2(startPostion.y - endPostion.y, startPostion.x - endPostion.x);
            ang2 = remap(-3.14159265f, 3.14159265f, 0, 6.2831853f, ang2);
            progressSegment.transform.eulerAngles = new Vector3(0f, 0f, 1 * ang2 * 57.29578f);
            var rectTransform = progressSegment.GetComponent<RectTransform>();
            float endValue = Vector3.Distance(startPostion, endPostion);
            float currentValue = 0f;
            progressSegment.SetActive(true);
            // The tween drives a local float, and OnUpdate copies it into the width each frame
            // with the fixed height 11.
            DOTween.To(() => currentValue, x => currentValue = x, endValue, 0.5f)
                .OnUpdate(() =>
                {
                    rectTransform.sizeDelta = new Vector2(currentValue, 11);
                })
                .OnComplete(() =>
                {
                    progressSegment.SetActive(false);
                });

            segmentGameObject.transform.Find("lightLine").GetComponent<RectTransform>().sizeDelta = segmentGameObject.GetComponent<RectTransform>().sizeDelta;
        }

        // 取消高亮
        private void UnLightSegment(GameObject segmentGameObject)
        {
            // A zero width hides the lit overlay while the base line stays visible.
            segmentGameObject.transform.Find("lightLine").GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 11);
        }

        #endregion
        /// <summary>
        /// Handles a confirmed target: restart, step-back, or a point. Update has already disabled
        /// choice, so each branch either re-enables it or hands off to an answer handler.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // 执行动作
            if (currentChoiceTarget == this.restartButton)
            {
                // 如果上一次有高亮的则取消
                if (lastClickTarget != null)
                {
                    UnlightTargetPoint(lastClickTarget);
                }

                // 取消高亮的线段
                foreach (var sp in connectsStack)
                {
                    sp.segment2.visited = false;
                    UnLightSegment(sp.segment2.target);
                }

                InitGameInput();

                SetCanChoice();
            }
            else if (currentChoiceTarget == this.backwardButton)
            {
                // 如果上一次有高亮的则取消
                if (lastClickTarget != null)
                {
                    UnlightTargetPoint(lastClickTarget);
                }

                // 取消高亮的线段
                if (connectsStack.Count > 0)
                {
                    SegmentConnect sp = connectsStack[connectsStack.Count - 1];
                    sp.segment2.visited = false;
                    UnLightSegment(sp.segment2.target);
                    connectsStack.RemoveAt(connectsStack.Count - 1);
                }

                if (choiceStack.Count > 0)
                {
                    GameObject rem = choiceStack[choiceStack.Count - 1];
                    choiceStack.RemoveAt(choiceStack.Count - 1);
                    UnlightTargetPoint(rem);

                    if (choiceStack.Count > 0)
                    {
                        lastClickTarget = choiceStack[choiceStack.Count - 1];
                        HightLightTarget(lastClickTarget);
                        lastCheck = lastClickTarget;
                        HLightTargetPoint(lastClickTarget);
                    }
                }

                RecaculateChoiceList();

                SetCanChoice();
            }
            else
            {
                GameObject lastTarget = lastClickTarget;
                // Confirming the point just chosen only re-enables choice, so no zero-length step
                // is pushed.
                if (lastClickTarget != null && lastClickTarget == currentChoiceTarget)
                {
                    SetCanChoice();
                    return;
                }

                if (lastClickTarget != null)
                {
                    UnlightTargetPoint(lastClickTarget);
                }

                HLightTargetPoint(currentChoiceTarget);

                lastClickTarget = currentChoiceTarget;
                choiceStack.Add(currentChoiceTarget);

                // A segment exists only from the second point on. The two newest points find it
                // with GetSegment, which relies on RecaculateChoiceList having offered only points
                // joined to the last one. The connect pairs it with the segment drawn before it
                // (segment2 of the top connect), or with null for the first segment.
                if (choiceStack.Count > 1)
                {
                    // 高亮
                    GameObject startTarget = choiceStack[choiceStack.Count - 2];
                    GameObject endTarget = choiceStack[choiceStack.Count - 1];
                    Point31L1 startPoint = Point31L1.gameObjectPointMap[startTarget];
                    Point31L1 endPoint = Point31L1.gameObjectPointMap[endTarget];
                    Segment31L1 theSegment = GetSegment(startPoint, endPoint);
                    if (connectsStack.Count > 0)
                    {
                        connectsStack.Add(new SegmentConnect(connectsStack[connectsStack.Count - 1].segment2, theSegment));
                    }
                    else
                    {
                        connectsStack.Add(new SegmentConnect(null, theSegment));
                    }

                    theSegment.visited = true;


                    HLightSegment(theSegment.target, lastTarget, lastClickTarget);
                }

                RecaculateChoiceList();
                // Success means every segment in the static list is visited. Example: the
                // five-point graph with six segments is solved after six steps, that is, seven
                // confirmed points including the starting one.
                int visitedc = 0;
                foreach (var s in Segment31L1.segments)
                {
                    if (s.visited)
                    {
                        visitedc++;
                    }
                }

                bool success = false;
                if (visitedc == Segment31L1.segments.Count)
                {
                    success = true;
                }

                bool failedWell = false;
                if (!success && toShowList.Count == 1)
                {
                    failedWell = true;
                }

                if (success)
                {
                    this.OnAnswerCorrect();
                }
                else if (failedWell)
                {
                    this.OnAnswerError();
                }
                else
                {
                    SetCanChoice();
                }
            }
        }

        /// <summary>
        /// Clearing currentCursor as well keeps Update from turning the cursor back on at the next
        /// pause toggle.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Counts a correct answer in normal mode or records a PK win, then hides the cursor and
        /// stops the introduce voice. Two delays follow: after 1 s the correct sound and the dui
        /// animation; after 2.5 s the fade-out step, then 1 s later NextGame.
        /// </summary>
        public void OnAnswerCorrect()
        {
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
                currectCount += 1;
                ReAnswer = false;
            }

            float initTime = 1f;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }
                // 触发动画
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, initTime);

            float waitTime2 = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                // gameLayer + 1 <= 3 holds only for layers 1 and 2, so the fade-out step is not
                // called after the last round.
                if (gameLayer + 1 <= 3)
                {
                    if (!isPKModel)
                    {
                        DoGameFadeOut();
                    }
                }

                float waitTime1 = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, waitTime1);
            }, initTime + waitTime2);
        }

        public void DoGameFadeOut()
        {
            if (gameLayer == 1)
            {

            }
            else
            {
                if (gameLayer == 2)
                {
                }
                else if (gameLayer == 3)
                {
                }
            }
        }

        /// <summary>
        /// Plays the error sound and the cuo animation at once, then calls NextGame after 1 s, or 2
        /// s in PK mode. Outside PK mode ReAnswer makes that call retry the same layer; in PK mode
        /// PKResult false makes it report a loss.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else {
                errorCount += 1;
                ReAnswer = true;
            }
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
            }

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            var waitTime = 1f;
            if (isPKModel)
            {
                waitTime = 2f;
            }

            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, waitTime);
        }

        /// <summary>
        /// Called by Update at most once per countdown, when the idle time reaches tipMaxTime.
        /// </summary>
        void DoTipContent()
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

            Debug.Log("do tip content");
        }

        void StopTipContent()
        {
            Debug.Log("stop tip content");
        }



        /// <summary>
        /// canChoice gates all arrow and confirm handling in Update.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Resets a SkeletonGraphic to its setup pose and clears its animation tracks. Nothing is
        /// done while the skeleton is not loaded.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Reads the play mode from DataMgr. Only Pk returns true, and it also stores the PK game
        /// index in pkRound as a side effect. A missing DataMgr or any other mode returns false.
        /// Setting debug to true would skip DataMgr and force PK round 3.
        /// </summary>
        private bool IsPKMode()
        {
            var debug = false;
            if (!debug)
            {
                if (DataMgr.Instance == null)
                {
                    return false;
                }

                switch (DataMgr.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        {
                            return false;
                        }
                    case GamePlayModeEnum.Pk:
                        {
                            pkRound = PkQuestionMgr.Instance.GetPkGameIndex();
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }

            pkRound = 3;
            return true;
        }

        //对特殊物体unactive后再active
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

        //对特殊物体unactive后再active
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        //延时执行
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        #region 析构函数
        /// <summary>
        /// Runs the base cleanup first, then kills every active DOTween tween without completing
        /// it, clears OtherEx, removes the pause handler registered in Start, and calls
        /// StopAllState on the tracker that holds scheduled actions such as NextGame.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();//所有dotween对象都将关闭和回收
            DOTween.KillAll(false);
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
            return;
        }
        #endregion

        #region 测试关卡3相关
        // 检测部分，是否检查

        // 初始化，标记当前的层级中的检测目标
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        // 添加一个层级的检测目标

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object already present, so
        /// duplicate candidates collapse here.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it, then stops searching.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(gameObject))
                {
                    inputLayerChecks[i].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Sum of absolute components. Example: (30, -40, 0) gives 70.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component. Example: (30, -40, 0) gives 40; GetNearestCheckTarget ranks
        /// targets by this value.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        // 计算最远的目标
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var list = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float max = list[0].transform.position.x;
                GameObject result = list[0];
                for (int j = 0; j < list.Count; j++)
                {
                    float x = list[j].transform.position.x;
                    if (x > max)
                    {
                        max = x;
                        result = list[j];
                    }
                }
                return result;
            }
            else if (dir == Vector3.left)
            {
                float min = list[0].transform.position.x;
                GameObject result = list[0];
                for (int j = 0; j < list.Count; j++)
                {
                    float x = list[j].transform.position.x;
                    if (x < min)
                    {
                        min = x;
                        result = list[j];
                    }
                }

                return result;
            }
            else if (dir == Vector3.up)
            {
                float min = list[0].transform.position.y;
                GameObject result = list[0];
                for (int j = 0; j < list.Count; j++)
                {
                    float y = list[j].transform.position.y;
                    if (y < min)
                    {
                        min = y;
                        result = list[j];
                    }
                }
                return result;
            }
            else if (dir == Vector3.down)
            {
                float max = list[0].transform.position.y;
                GameObject result = list[0];
                for (int j = 0; j < list.Count; j++)
                {
                    float y = list[j].transform.position.y;
                    if (y > max)
                    {
                        max = y;
                        result = list[j];
                    }
                }
                return result;
            }

            return null;
        }

        // 以某个点为中心，获取最近可选中目标
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var list = inputLayerChecks[currentLayer];
            float min = float.MaxValue;
            GameObject result = null;
            if (list.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (var g in list)
                {
                    if (g != lastCheck)
                    {
                        var d = (g.transform.position - lastCheck.transform.position);
                        var dis = ChebyshevDistance(d);
                        if (dis < min)
                        {
                            min = dis;
                            result = g;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the layer that holds g and makes it currentLayer, with g as lastCheck, so later
        /// arrow keys move from g within that layer. currentChoiceTarget is set even when no layer
        /// holds g; lastCheck and currentLayer then keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = i;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        // 查询下一个目标（会删除原来的数据）
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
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
        /// Searches layer 1 only, whatever currentLayer is. Squared distances keep the same order
        /// as real distances without a square root, and the first of equal distances wins.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPos = center.transform.position;
            float min = float.MaxValue;
            GameObject result = null;
            List<GameObject> objects = inputLayerChecks[1];
            foreach (var v in objects)
            {
                float t = Vector3.SqrMagnitude(centerPos - v.transform.position);
                if (t < min)
                {
                    min = t;
                    result = v;
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the nearest target inside a cone around the pressed direction, measured from
        /// lastCheck. A target qualifies when the cosine between its offset and the direction
        /// exceeds cos(angle); among those, the smallest squared distance wins. Example with angle
        /// 45 (threshold 0.707) and Right: offset (100, 50) scores 0.894 and qualifies, while (50,
        /// 100) scores 0.447 and does not. A hit becomes the new lastCheck.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 45f)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            var thre = Mathf.Cos(angle * Mathf.Deg2Rad);
            float min = float.MaxValue;
            GameObject result = null;
            foreach (var g in list)
            {
                if (g != lastCheck)
                {
                    var d = g.transform.position - lastCheck.transform.position;
                    var normalized = Vector3.Normalize(d);
                    var value = Vector3.Dot(normalized, inputDirection);
                    if (value > thre)
                    {
                        var result2 = Vector3.SqrMagnitude(d);
                        if (result2 < min)
                        {
                            min = result2;
                            result = g;
                        }
                    }
                }

            }

            if (result != null)
            {
                lastCheck = result;
                return lastCheck;
            }
            else
            {
                // A layer with a single target leaves the selection where it is.
                if (list.Count == 1)
                {
                    return lastCheck;
                }
                // Each miss widens the cone by 15 degrees, giving tries at 45, 60, 75, 90 degrees
                // and so on, until some target falls inside.
                return GetNextInputObject(inputDirection, angle + 15f);
            }
        }

        /// <summary>
        /// Deactivates every object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }




        // 设置默认的shader

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Returns the first segment whose ends include both points, visited or not, or null when
        /// none does. Every graph built here joins a pair at most once, so the match is unique.
        /// </summary>
        public Segment31L1 GetSegment(Point31L1 point1, Point31L1 point2)
        {
            foreach (var s in Segment31L1.segments)
            {
                if (s.ends.Contains(point1) && s.ends.Contains(point2))
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers a segment joining two points. The visited flag is cleared, the static lists
        /// are created if missing, and the segment is appended, so passing the same segment twice
        /// would count it twice. Ends are added without duplicates, and each point lists the other
        /// as a neighbour once. Call order fixes segment order, which BuildSegments follows.
        /// </summary>
        public void AddSegment(Segment31L1 segment, Point31L1 point1, Point31L1 point2)
        {
            segment.visited = false;
            if (Point31L1.points == null)
            {
                Point31L1.points = new List<Point31L1>();
            }
            if (Segment31L1.segments == null)
            {
                Segment31L1.segments = new List<Segment31L1>();
            }
            Segment31L1.segments.Add(segment);

            if (segment.ends == null)
            {
                segment.ends = new List<Point31L1>();
            }
            if (!segment.ends.Contains(point1))
            {
                segment.ends.Add(point1);
            }
            if (!segment.ends.Contains(point2))
            {
                segment.ends.Add(point2);
            }

            if (point1.neighbors == null)
            {
                point1.neighbors = new List<Point31L1>();
            }
            if (point2.neighbors == null)
            {
                point2.neighbors = new List<Point31L1>();
            }

            if (!point1.neighbors.Contains(point2))
            {
                point1.neighbors.Add(point2);
            }
            if (!point2.neighbors.Contains(point1))
            {
                point2.neighbors.Add(point1);
            }
        }

        // 一笔画的布局
        public class Point31L1
        {
            public List<Point31L1> neighbors;
            public GameObject target;
            public Vector3 localposition;
            public static Dictionary<GameObject, Point31L1> gameObjectPointMap;
            public static List<Point31L1> points;


            /// <summary>
            /// Links an object to a point, keeping the first mapping for an object. The point
            /// copies the object's local position at call time, so positions must be final before
            /// this call, because BuildSegments reads the copy.
            /// </summary>
            public static void MapGameObjectAndPoint(GameObject gameObject, Point31L1 point)
            {
                if (gameObjectPointMap == null)
                {
                    gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
                }
                if (!gameObjectPointMap.ContainsKey(gameObject))
                {
                    gameObjectPointMap.Add(gameObject, point);
                }

                point.localposition = gameObject.transform.localPosition;
                point.target = gameObject;
            }

            /// <summary>
            /// Returns the far ends of all unvisited segments touching point, and hands those
            /// segments back through feasiable. Example in the five-point graph before any move:
            /// point 3 yields points 2, 4, 5 and 1, with four segments.
            /// </summary>
            public static List<Point31L1> getUnvisitedNeighbors(Point31L1 point, ref List<Segment31L1> feasiable)
            {
                var l = new List<Segment31L1>();
                for (var i = 0; i < Segment31L1.segments.Count; i++)
                {
                    var s = Segment31L1.segments[i];
                    if (!s.visited && s.ends.Contains(point))
                    {
                        l.Add(s);
                    }
                }

                var result = new List<Point31L1>();
                for (var i = 0; i < l.Count; i++)
                {
                    var s = l[i];
                    var p = s.ends;
                    for (var j = 0; j < p.Count; j++)
                    {
                        var currentPoint = p[j];
                        if (currentPoint != point)
                        {
                            result.Add(currentPoint);
                        }
                    }
                }

                feasiable = l;
                return result;
            }

            /// <summary>
            /// Marks the first unvisited segment joining the two points as visited and returns
            /// true, or returns false with nothing changed. isSuccess is reset on entry and set
            /// when every segment is visited afterwards.
            /// </summary>
            public static bool moveToNeighbor(Point31L1 startPoint, Point31L1 endPoint, ref bool isSuccess)
            {
                isSuccess = false;
                Segment31L1 s = null;
                for (var i = 0; i < Segment31L1.segments.Count; i++)
                {
                    var s1 = Segment31L1.segments[i];
                    if (!s1.visited && s1.ends.Contains(startPoint) && s1.ends.Contains(endPoint))
                    {
                        s = s1;
                        break;
                    }

                }

                if (s == null)
                {
                    return false;
                }

                s.visited = true;
                var count = 0;
                for (var i = 0; i < Segment31L1.segments.Count; i++)
                {
                    if (Segment31L1.segments[i].visited)
                    {
                        count += 1;
                    }
                }

                if (count == Segment31L1.segments.Count)
                {
                    isSuccess = true;
                }

                return true;
            }
        }

        // 一笔画里面的线段
        public class Segment31L1
        {
            public List<Point31L1> ends;
            public bool visited;
            public static Dictionary<GameObject, Segment31L1> gameObjectSegmentMap;
            public static List<Segment31L1> segments;
            public GameObject target;
        }

        /// <summary>
        /// One step of the drawn path: segment2 is the segment drawn in that step and segment1 the
        /// one drawn just before it, or null for the first. Step-back and restart reset segment2,
        /// while RecaculateChoiceList reads segment1.
        /// </summary>
        public class SegmentConnect
        {
            public Segment31L1 segment1;
            public Segment31L1 segment2;
            public SegmentConnect(Segment31L1 s1, Segment31L1 s2)
            {
                segment1 = s1;
                segment2 = s2;
            }
        }

        #endregion

        #region 测试关卡1

        /// <summary>
        /// Builds a five-point graph with six segments from ti1Button clones. Point 3 touches four
        /// segments and the others two each. With no odd point, a stroke covering every segment can
        /// start anywhere and ends where it began.
        /// </summary>
        public List<GameObject> InitT1L1()
        {
            Debug.Log("T1L1");
            GameObject ti1ButtonRaw = ti1Button;

            // The static tables are replaced before any point is created, so no vertex from an
            // earlier puzzle stays reachable by lookup.
            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti1ButtonRaw);
            button2 = GameObject.Instantiate(ti1ButtonRaw);
            button3 = GameObject.Instantiate(ti1ButtonRaw);
            button4 = GameObject.Instantiate(ti1ButtonRaw);
            button5 = GameObject.Instantiate(ti1ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;

            // Reparenting through the parent property keeps world scale, so local scale is reset
            // to 1 afterwards to make each clone follow pointRoot's scale.
            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);

            // 设定按钮的位置

            button1.transform.localPosition = new Vector3(-227.7f, 114.4f, 0f);
            button2.transform.localPosition = new Vector3(-227.7f, -125.1f, 0f);
            button3.transform.localPosition = new Vector3(0f, -3.9f, 0f);
            button4.transform.localPosition = new Vector3(219f, 114.4f, 0f);
            button5.transform.localPosition = new Vector3(219f, -125.1f, 0f);

            // 添加点以及边
            Point31L1 point1 = new Point31L1();
            // Each point is mapped only after its position is set, because the mapping copies the
            // local position.
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);

            // Segment order here fixes the order of Segment31L1.segments and of the line objects
            // built from it.
            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point4, point5);
            AddSegment(new Segment31L1(), point5, point3);
            AddSegment(new Segment31L1(), point3, point1);

            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5 };
            return res;
        }

        /// <summary>
        /// Six points, seven segments. Points 1 and 4 touch three segments each and the rest two,
        /// so a stroke covering every segment must start at one of them and end at the other.
        /// </summary>
        public List<GameObject> InitT1L2()
        {
            Debug.Log("T1L2");
            GameObject ti1ButtonRaw = ti1Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti1ButtonRaw);
            button2 = GameObject.Instantiate(ti1ButtonRaw);
            button3 = GameObject.Instantiate(ti1ButtonRaw);
            button4 = GameObject.Instantiate(ti1ButtonRaw);
            button5 = GameObject.Instantiate(ti1ButtonRaw);
            button6 = GameObject.Instantiate(ti1ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);

            // 设定按钮的位置

            button1.transform.localPosition = new Vector3(0f, 199f, 0f);
            button2.transform.localPosition = new Vector3(-247f, -46f, 0f);
            button3.transform.localPosition = new Vector3(-115f, -165f, 0f);
            button4.transform.localPosition = new Vector3(0f, -46f, 0f);
            button5.transform.localPosition = new Vector3(132f, -165f, 0f);
            button6.transform.localPosition = new Vector3(246f, -46f, 0f);

            // 添加点以及边
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);

            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point4, point5);
            AddSegment(new Segment31L1(), point5, point6);
            AddSegment(new Segment31L1(), point6, point1);
            AddSegment(new Segment31L1(), point1, point4);

            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6 };
            return res;
        }


        /// <summary>
        /// Five points, six segments. Point 1 touches four and the others two each; all are even,
        /// so the stroke can start at any point.
        /// </summary>
        public List<GameObject> InitT1L3()
        {
            Debug.Log("T1L3");

            GameObject ti1ButtonRaw = ti1Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();


            button1 = GameObject.Instantiate(ti1ButtonRaw);
            button2 = GameObject.Instantiate(ti1ButtonRaw);
            button3 = GameObject.Instantiate(ti1ButtonRaw);
            button4 = GameObject.Instantiate(ti1ButtonRaw);
            button5 = GameObject.Instantiate(ti1ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);

            button1.transform.localPosition = new Vector3(0f, 199f, 0f);
            button2.transform.localPosition = new Vector3(-227f, 47f, 0f);
            button3.transform.localPosition = new Vector3(-102f, -145f, 0f);
            button4.transform.localPosition = new Vector3(103f, -145f, 0f);
            button5.transform.localPosition = new Vector3(227.7f, 47f, 0f);

            // 添加点以及边

            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);

            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point4);
            AddSegment(new Segment31L1(), point1, point5);
            AddSegment(new Segment31L1(), point2, point5);
            AddSegment(new Segment31L1(), point3, point4);

            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5 };
            return res;
        }

        /// <summary>
        /// Six points, seven segments. Points 3 and 4 touch three each and are the only odd ones,
        /// so the stroke must run between them.
        /// </summary>
        public List<GameObject> InitT1L4()
        {
            Debug.Log("T1L4");
            GameObject ti1ButtonRaw = ti1Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti1ButtonRaw);
            button2 = GameObject.Instantiate(ti1ButtonRaw);
            button3 = GameObject.Instantiate(ti1ButtonRaw);
            button4 = GameObject.Instantiate(ti1ButtonRaw);
            button5 = GameObject.Instantiate(ti1ButtonRaw);
            button6 = GameObject.Instantiate(ti1ButtonRaw);
            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);

            // 设置按钮位置
            button1.transform.localPosition = new Vector3(227.7f, 214f, 0f);
            button2.transform.localPosition = new Vector3(-234f, 115, 0f);
            button3.transform.localPosition = new Vector3(-41f, -6f, 0f);
            button4.transform.localPosition = new Vector3(144f, -130f, 0f);
            button5.transform.localPosition = new Vector3(-245f, -217f, 0f);
            button6.transform.localPosition = new Vector3(291f, -233f, 0f);

            // 添加点
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);

            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point4);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point2, point5);
            AddSegment(new Segment31L1(), point6, point5);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6 };
            return res;
        }
        #endregion

        #region 测试关卡2

        /// <summary>
        /// Eight points cloned from ti2Button, twelve segments. Points 3 to 6 touch four each and
        /// the others two; all are even.
        /// </summary>
        public List<GameObject> InitT2L1()
        {
            Debug.Log("T2L1");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);


            // 设定按钮的位置

            button1.transform.localPosition = new Vector3(-252f, 229f, 0f);
            button2.transform.localPosition = new Vector3(200f, 172f, 0f);
            button3.transform.localPosition = new Vector3(-89f, 57f, 0f);
            button4.transform.localPosition = new Vector3(87f, 57f, 0f);
            button5.transform.localPosition = new Vector3(-89f, -69f, 0f);
            button6.transform.localPosition = new Vector3(87f, -69f, 0f);
            button7.transform.localPosition = new Vector3(-180f, -181f, 0f);
            button8.transform.localPosition = new Vector3(294f, -238f, 0f);

            // 添加点以及边
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);

            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point4);
            AddSegment(new Segment31L1(), point2, point4);
            AddSegment(new Segment31L1(), point2, point6);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point3, point5);
            AddSegment(new Segment31L1(), point3, point7);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point5, point6);
            AddSegment(new Segment31L1(), point5, point7);
            AddSegment(new Segment31L1(), point5, point8);
            AddSegment(new Segment31L1(), point6, point8);


            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8 };
            return res;
        }


        /// <summary>
        /// Eight points, eleven segments. Points 5 and 6 touch three each and are the only odd
        /// ones, so a full stroke starts at one and ends at the other.
        /// </summary>
        public List<GameObject> InitT2L2()
        {

            Debug.Log("T2L2");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);
            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;
            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);

            // 设定按钮位置
            button1.transform.localPosition = new Vector3(38f, 232f, 0f);
            button2.transform.localPosition = new Vector3(229f, 119f, 0f);
            button3.transform.localPosition = new Vector3(-144f, 137f, 0f);
            button4.transform.localPosition = new Vector3(-263f, 10f, 0f);
            button5.transform.localPosition = new Vector3(-35f, -22f, 0f);
            button6.transform.localPosition = new Vector3(222f, -122f, 0f);
            button7.transform.localPosition = new Vector3(-232f, -157f, 0f);
            button8.transform.localPosition = new Vector3(5f, -225f, 0f);

            // 添加点
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);
            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point2, point6);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point3, point5);
            AddSegment(new Segment31L1(), point3, point7);
            AddSegment(new Segment31L1(), point4, point7);
            AddSegment(new Segment31L1(), point5, point7);
            AddSegment(new Segment31L1(), point5, point6);
            AddSegment(new Segment31L1(), point7, point8);
            AddSegment(new Segment31L1(), point6, point8);

            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8 };
            return res;

        }


        /// <summary>
        /// Ten points, thirteen segments. Points 2 and 9 touch three each and are the only odd
        /// ones; points 4 and 7 touch four.
        /// </summary>
        public List<GameObject> InitT2L3()
        {
            Debug.Log("T2L3");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);
            button9 = GameObject.Instantiate(ti2ButtonRaw);
            button10 = GameObject.Instantiate(ti2ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;
            button9.transform.parent = pointRoot.transform;
            button10.transform.parent = pointRoot.transform;

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);
            button9.transform.localScale = new Vector3(1f, 1f, 1f);
            button10.transform.localScale = new Vector3(1f, 1f, 1f);



            // 设置按钮的位置
            button1.transform.localPosition = new Vector3(-259f, 232f, 0f);
            button2.transform.localPosition = new Vector3(2f, 232f, 0f);
            button3.transform.localPosition = new Vector3(266f, 232f, 0f);
            button4.transform.localPosition = new Vector3(2f, 109f, 0f);
            button5.transform.localPosition = new Vector3(-100f, -1f, 0f);
            button6.transform.localPosition = new Vector3(128.5f, -1f, 0f);
            button7.transform.localPosition = new Vector3(2f, -110f, 0f);
            button8.transform.localPosition = new Vector3(-259f, -217f, 0f);
            button9.transform.localPosition = new Vector3(2f, -217f, 0f);
            button10.transform.localPosition = new Vector3(266f, -217f, 0f);

            // 添加点和边
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);
            Point31L1 point9 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button9, point9);
            Point31L1 point10 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button10, point10);

            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point1, point8);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point2, point4);
            AddSegment(new Segment31L1(), point3, point10);
            AddSegment(new Segment31L1(), point4, point5);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point4, point7);
            AddSegment(new Segment31L1(), point5, point7);
            AddSegment(new Segment31L1(), point6, point7);
            AddSegment(new Segment31L1(), point7, point9);
            AddSegment(new Segment31L1(), point8, point9);
            AddSegment(new Segment31L1(), point9, point10);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8, button9, button10 };
            return res;
        }


        /// <summary>
        /// Seven points, ten segments. Point 4 touches five segments and point 5 three; they are
        /// the only odd ones.
        /// </summary>
        public List<GameObject> InitT2L4()
        {
            Debug.Log("T2L4");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);

            // 设置按钮位置
            button1.transform.localPosition = new Vector3(-241f, 159f, 0f);
            button2.transform.localPosition = new Vector3(266f, 159f, 0f);
            button3.transform.localPosition = new Vector3(-241, -20, 0f);
            button4.transform.localPosition = new Vector3(-2f, -21f, 0f);
            button5.transform.localPosition = new Vector3(264f, -20, 0f);
            button6.transform.localPosition = new Vector3(-240f, -191, 0f);
            button7.transform.localPosition = new Vector3(263f, -189, 0f);


            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;

            // 添加点和边

            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);



            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point4);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point2, point5);
            AddSegment(new Segment31L1(), point3, point4);
            AddSegment(new Segment31L1(), point3, point6);
            AddSegment(new Segment31L1(), point4, point5);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point4, point7);
            AddSegment(new Segment31L1(), point5, point7);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7 };
            return res;
        }
        #endregion

        #region 测试关卡3
        /// <summary>
        /// Ten points, fifteen segments. Points 2 and 9 touch three each and are the only odd ones;
        /// points 3, 5, 6 and 8 touch four.
        /// </summary>
        public List<GameObject> InitT3L1()
        {
            Debug.Log("T3L1");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);
            button9 = GameObject.Instantiate(ti2ButtonRaw);
            button10 = GameObject.Instantiate(ti2ButtonRaw);

            // 设定按钮位置

            button1.transform.localPosition = new Vector3(83f, 205f, 0f);
            button2.transform.localPosition = new Vector3(-84f, 122f, 0f);
            button3.transform.localPosition = new Vector3(255f, 125f, 0f);
            button4.transform.localPosition = new Vector3(-253f, 0f, 0f);
            button5.transform.localPosition = new Vector3(-84, 0f, 0f);
            button6.transform.localPosition = new Vector3(80f, 0f, 0f);
            button7.transform.localPosition = new Vector3(255f, 0f, 0f);
            button8.transform.localPosition = new Vector3(-254, -123f, 0f);
            button9.transform.localPosition = new Vector3(80, -123f, 0f);
            button10.transform.localPosition = new Vector3(-86, -216f, 0f);

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);
            button9.transform.localScale = new Vector3(1f, 1f, 1f);
            button10.transform.localScale = new Vector3(1f, 1f, 1f);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;
            button9.transform.parent = pointRoot.transform;
            button10.transform.parent = pointRoot.transform;

            // 添加点和边
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);
            Point31L1 point9 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button9, point9);
            Point31L1 point10 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button10, point10);

            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point2, point3);
            AddSegment(new Segment31L1(), point2, point5);
            AddSegment(new Segment31L1(), point3, point5);
            AddSegment(new Segment31L1(), point3, point7);
            AddSegment(new Segment31L1(), point4, point5);
            AddSegment(new Segment31L1(), point4, point8);
            AddSegment(new Segment31L1(), point5, point6);
            AddSegment(new Segment31L1(), point6, point7);
            AddSegment(new Segment31L1(), point6, point8);
            AddSegment(new Segment31L1(), point6, point9);
            AddSegment(new Segment31L1(), point8, point9);
            AddSegment(new Segment31L1(), point8, point10);
            AddSegment(new Segment31L1(), point9, point10);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8, button9, button10 };
            return res;

        }

        /// <summary>
        /// Ten points, twelve segments. Points 1 and 9 touch four each and the rest two; all are
        /// even.
        /// </summary>
        public List<GameObject> InitT3L2()
        {

            Debug.Log("T3L2");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);
            button9 = GameObject.Instantiate(ti2ButtonRaw);
            button10 = GameObject.Instantiate(ti2ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;
            button9.transform.parent = pointRoot.transform;
            button10.transform.parent = pointRoot.transform;
            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);
            button9.transform.localScale = new Vector3(1f, 1f, 1f);
            button10.transform.localScale = new Vector3(1f, 1f, 1f);

            // 设定按钮位置
            button1.transform.localPosition = new Vector3(0f, 255f, 0f);
            button2.transform.localPosition = new Vector3(-108f, 163f, 0f);
            button3.transform.localPosition = new Vector3(107f, 162f, 0f);
            button4.transform.localPosition = new Vector3(0f, 75f, 0f);
            button5.transform.localPosition = new Vector3(1f, -28f, 0f);
            button6.transform.localPosition = new Vector3(-163f, -85f, 0f);
            button7.transform.localPosition = new Vector3(164f, -86f, 0f);
            button8.transform.localPosition = new Vector3(0f, -134f, 0f);
            button9.transform.localPosition = new Vector3(-92f, -234f, 0f);
            button10.transform.localPosition = new Vector3(87f, -233f, 0f);

            // 添加点边缘
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);
            Point31L1 point9 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button9, point9);
            Point31L1 point10 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button10, point10);


            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point6);
            AddSegment(new Segment31L1(), point1, point7);
            AddSegment(new Segment31L1(), point2, point9);
            AddSegment(new Segment31L1(), point3, point9);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point4, point7);
            AddSegment(new Segment31L1(), point5, point8);
            AddSegment(new Segment31L1(), point5, point10);
            AddSegment(new Segment31L1(), point8, point9);
            AddSegment(new Segment31L1(), point9, point10);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8, button9, button10 };
            return res;
        }


        /// <summary>
        /// Ten points, seventeen segments, the largest graph here. Points 5 and 6 touch six each,
        /// points 1 and 10 four, and points 2 and 9 three; those two are the only odd ones.
        /// </summary>
        public List<GameObject> InitT3L3()
        {
            Debug.Log("T3L3");
            GameObject ti2ButtonRaw = ti2Button;

            Point31L1.gameObjectPointMap = new Dictionary<GameObject, Point31L1>();
            Point31L1.points = new List<Point31L1>();
            Segment31L1.gameObjectSegmentMap = new Dictionary<GameObject, Segment31L1>();
            Segment31L1.segments = new List<Segment31L1>();

            button1 = GameObject.Instantiate(ti2ButtonRaw);
            button2 = GameObject.Instantiate(ti2ButtonRaw);
            button3 = GameObject.Instantiate(ti2ButtonRaw);
            button4 = GameObject.Instantiate(ti2ButtonRaw);
            button5 = GameObject.Instantiate(ti2ButtonRaw);
            button6 = GameObject.Instantiate(ti2ButtonRaw);
            button7 = GameObject.Instantiate(ti2ButtonRaw);
            button8 = GameObject.Instantiate(ti2ButtonRaw);
            button9 = GameObject.Instantiate(ti2ButtonRaw);
            button10 = GameObject.Instantiate(ti2ButtonRaw);

            button1.transform.parent = pointRoot.transform;
            button2.transform.parent = pointRoot.transform;
            button3.transform.parent = pointRoot.transform;
            button4.transform.parent = pointRoot.transform;
            button5.transform.parent = pointRoot.transform;
            button6.transform.parent = pointRoot.transform;
            button7.transform.parent = pointRoot.transform;
            button8.transform.parent = pointRoot.transform;
            button9.transform.parent = pointRoot.transform;
            button10.transform.parent = pointRoot.transform;

            button1.transform.localScale = new Vector3(1f, 1f, 1f);
            button2.transform.localScale = new Vector3(1f, 1f, 1f);
            button3.transform.localScale = new Vector3(1f, 1f, 1f);
            button4.transform.localScale = new Vector3(1f, 1f, 1f);
            button5.transform.localScale = new Vector3(1f, 1f, 1f);
            button6.transform.localScale = new Vector3(1f, 1f, 1f);
            button7.transform.localScale = new Vector3(1f, 1f, 1f);
            button8.transform.localScale = new Vector3(1f, 1f, 1f);
            button9.transform.localScale = new Vector3(1f, 1f, 1f);
            button10.transform.localScale = new Vector3(1f, 1f, 1f);


            // 设定按钮位置
            button1.transform.localPosition = new Vector3(-145, 205, 0f);
            button2.transform.localPosition = new Vector3(94, 204, 0f);
            button3.transform.localPosition = new Vector3(-285f, 97, 0f);
            button4.transform.localPosition = new Vector3(253f, 98, 0f);
            button5.transform.localPosition = new Vector3(-145, 5, 0f);
            button6.transform.localPosition = new Vector3(93, 5, 0f);
            button7.transform.localPosition = new Vector3(-258f, -128, 0f);
            button8.transform.localPosition = new Vector3(251f, -127, 0f);
            button9.transform.localPosition = new Vector3(-146f, -223, 0f);
            button10.transform.localPosition = new Vector3(92, -223, 0f);

            // 添加点和边缘
            Point31L1 point1 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button1, point1);
            Point31L1 point2 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button2, point2);
            Point31L1 point3 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button3, point3);
            Point31L1 point4 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button4, point4);
            Point31L1 point5 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button5, point5);
            Point31L1 point6 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button6, point6);
            Point31L1 point7 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button7, point7);
            Point31L1 point8 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button8, point8);
            Point31L1 point9 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button9, point9);
            Point31L1 point10 = new Point31L1();
            Point31L1.MapGameObjectAndPoint(button10, point10);

            AddSegment(new Segment31L1(), point1, point2);
            AddSegment(new Segment31L1(), point1, point3);
            AddSegment(new Segment31L1(), point1, point5);
            AddSegment(new Segment31L1(), point1, point6);
            AddSegment(new Segment31L1(), point2, point4);
            AddSegment(new Segment31L1(), point2, point6);
            AddSegment(new Segment31L1(), point3, point5);
            AddSegment(new Segment31L1(), point4, point6);
            AddSegment(new Segment31L1(), point5, point6);
            AddSegment(new Segment31L1(), point5, point7);
            AddSegment(new Segment31L1(), point5, point9);
            AddSegment(new Segment31L1(), point5, point10);
            AddSegment(new Segment31L1(), point6, point8);
            AddSegment(new Segment31L1(), point6, point10);
            AddSegment(new Segment31L1(), point7, point9);
            AddSegment(new Segment31L1(), point8, point10);
            AddSegment(new Segment31L1(), point9, point10);
            List<GameObject> res = new List<GameObject> { button1, button2, button3, button4, button5, button6, button7, button8, button9, button10 };
            return res;
        }



        #endregion
    }
}
