using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Solraro;

using UnityEngine;
using UnityEngine.UI;
using SolraroSolute;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{

    //--------------------------------继承基类--------------------------------
    public class GamePrimaryT32L2 : GameBasePanel
    {
        #region 游戏物体

        /// <summary>
        /// Title card that ShowTitle shows for four seconds before gameContent replaces it.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// The only cursor this panel uses; HightLightTarget makes it currentCursor, and Update
        /// hides and shows it to follow the pause state.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Feedback object holding the dui and cuo images; its Animator plays dui after a correct
        /// answer and cuo after a wrong one, and Start gives those two images their own shaders.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Start only checks that a MaskArea2 is attached here and logs an error when it is
        /// missing.
        /// </summary>
        public GameObject particleArea;
        #endregion
        // 游戏题干声音名称
        // 单独播放题干声音的方法越细致越好！

        string gamePrimaryNameString = "GamePrimaryNameT32L2";
        /// <summary>
        /// Clip name for the stage instruction; PlaySoundDetal plays it and StopSoundDetal stops it
        /// by this same name, so the two must keep using this field.
        /// </summary>
        string gameIntroduceString = "PrimaryIntroduceT32L2";
        string choiceObjectString = "T7L4ChoiceItem";
        string introduceString = string.Empty;
        /// <summary>
        /// Frame-driven delay queue: DelayDo schedules actions on it and Update feeds it
        /// Time.deltaTime, so every scheduled action waits while Update returns early for a pause.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        /// <summary>
        /// Each sound helper checks for the SoundMgr singleton first, so in a scene without one the
        /// call does nothing instead of throwing.
        /// </summary>
        public void PlaySoundDetal()
        {

            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
        }

        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }
        #region 重要逻辑所需物体
        /// <summary>
        /// Filled by getCanvas on first use and reused after that.
        /// </summary>
        Canvas canvas;
        #endregion

        Stopwatch stopwatch = new Stopwatch();
        // 提示出现前等待的秒数
        float tipMaxTime = 10f;

        #region 游戏AI 状态
        /// <summary>
        /// Kept in a field so the delegate registered in Start stays referenced by the panel.
        /// </summary>
        System.Action<bool> onpauseEvent;
        /// <summary>
        /// Each InitGameSoluteMaze call replaces this, so after Start it holds the third stage's
        /// maze.
        /// </summary>
        SoluteMaze soluteMaze;
        List<Cell> game1Cells, game2Cells, game3Cells;
        /// <summary>
        /// Per stage, the runs of cells produced by the maze search; InitGameMap puts the markers
        /// on the last cell of each run.
        /// </summary>
        List<List<Cell>> game1Stacks, game2Stacks, game3Stacks;
        /// <summary>
        /// Current stage, 1 to 3; outside PK mode NextGame increments it, and reaching 4 ends the
        /// game with GameOverSendScore.
        /// </summary>
        int gameLayer;
        /// <summary>
        /// Recreated empty at every NextGame call.
        /// </summary>
        Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PKResult holds the last answer's outcome in PK mode; ReAnswer makes the next NextGame
        /// restart the same stage; tip enables the hint timer, doTip marks the hint as already
        /// shown, and tipCurrentTime counts toward tipMaxTime.
        /// </summary>
        bool PKResult; bool ReAnswer, tip, doTip; float tipCurrentTime;
        /// <summary>
        /// One-shot flag: the first StartGame2 or StartGame3 outside PK mode clears it and waits 11
        /// seconds before AfterGameInit; later stages wait 0.
        /// </summary>
        bool playPrologue = true;
        /// <summary>
        /// PK mode plays exactly one stage: the first NextGame sets this and starts the stage, and
        /// the next NextGame reports the result instead.
        /// </summary>
        bool playedPK;
        // 随机排列后的可选物体
        List<GameObject> toShowList;
        /// <summary>
        /// Object the cursor points at; a confirm passes it to the stage's OnChoiceGame handler,
        /// and RestartGame highlights it again.
        /// </summary>
        GameObject currentChoiceTarget;
        GameObject currentCursor;
        /// <summary>
        /// While true, Update still advances SDelayPlayer but skips the play timer, the repeated
        /// instruction, input and hints.
        /// </summary>
        bool isPrologue = false;

        /// <summary>
        /// Cell objects of each stage in row order; InitGameMap reads index x + y * width, so these
        /// lists need 16, 20 and 30 entries for the 4x4, 5x4 and 6x5 grids.
        /// </summary>
        public List<GameObject> ti1Presets, ti2Presets, ti3Presets;
        /// <summary>
        /// Stage roots; each StartGame turns one of them on and the other two off.
        /// </summary>
        public GameObject ti1, ti2, ti3;
        /// <summary>
        /// 开始再次说题干
        /// </summary>
        bool isReIntroduce = false;
        /// <summary>
        /// 进入第二阶段后开始说题干
        /// </summary>
        float reIntroduceTime = 0;
        /// <summary>
        /// 游戏是否开始
        /// </summary>
        bool isGameStart = false;
        /// <summary>
        /// 是否能够选择
        /// </summary>
        bool canChoice = false;
        // pk局数
        int pkRound;
        /// <summary>
        /// Set once in Start from IsPKMode, before any NextGame runs.
        /// </summary>
        bool isPKModel = false;
        // DoAndDelayShow封装
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        #endregion

        #region 游戏逻辑所需状态
        #endregion

        /// <summary>
        /// Tree node wrapping a maze Cell; the constructor starts it with an empty child list and
        /// leaves parent null until a caller links it.
        /// </summary>
        public class SoluteNode
        {
            public Cell content;
            public SoluteNode parent;
            public List<SoluteNode> childs;
            public SoluteNode(Cell content)
            {
                this.content = content; childs = new List<SoluteNode>();
            }
        }


        #region Canvas

        /// <summary>
        /// Walks up from the panel's parent until it finds a transform with a Canvas and caches
        /// that Canvas; the panel must have such an ancestor, because with none cas becomes null
        /// and the next GetComponent call throws.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform cas = gameObject.transform.parent;
                while (true)
                {
                    if (cas.GetComponent<Canvas>() != null)
                        break;
                    cas = cas.transform.parent;
                }
                canvas = cas.GetComponent<Canvas>();
                return canvas;
            }
            else return canvas;
        }
        #endregion

        #region 游戏封装函数部分


        /// <summary>
        /// Sizes g's RectTransform to cover the screen in canvas units: a 1920x1080 screen on a
        /// canvas with scaleFactor 1.5 gives a sizeDelta of 1280x720. g must have a RectTransform.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }


        /// <summary>
        /// 初始化一个游戏路线地图
        /// </summary>
        void InitGameSoluteMaze(int width, int height, int startPositionX, int startPositionY, List<ExpectPosition> expectPositions, List<Cell> gameCells, out List<List<Cell>> stacks)
        {
            // The maze goes into the shared field and replaces the one from the previous call.
            this.soluteMaze = new SoluteMaze(width, height);
            ExpectPosition startPosition = new ExpectPosition(startPositionX, startPositionY);
            // Seeds the search with the start cell and the chosen target positions; NextSearch
            // then advances it one step per call.
            soluteMaze.BeginSearchMaze(startPosition, expectPositions);
            stacks = new List<List<Cell>>();
            // Each step gets a fresh currentStack, and only the steps that set pushStack keep
            // theirs, so stacks ends with one list per run, in search order. The loop exits only
            // when NextSearch sets ok.
            while (true)
            {
                bool ok = false; Cell newCell = null; bool pushStack = false;
                List<Cell> currentStack = new List<Cell>();
                // Assigning gameCells rebinds only the parameter; the list object the caller
                // passed in is not replaced.
                gameCells = soluteMaze.NextSearch(ref ok, out newCell, ref pushStack, ref currentStack);
                if (pushStack)
                    stacks.Add(currentStack);
                if (ok)
                {
                    break;
                }
            }
        }
        #endregion


        #region 游戏流程接口

        protected override void Start()
        {
            // Stage 1 keeps 3 of the 8 cells in rows y = 3 and y = 2 of the 4x4 grid and rerolls
            // until no kept cell has all four sides blocked. A side counts as blocked when it is
            // off the grid or is another kept cell.
            List<ExpectPosition> llist = new List<ExpectPosition>();

            while (true)
            {
                ExpectPosition wp31 = new ExpectPosition(3, 3);
                ExpectPosition wp32 = new ExpectPosition(2, 3);
                ExpectPosition wp33 = new ExpectPosition(1, 3);
                ExpectPosition wp34 = new ExpectPosition(0, 3);
                ExpectPosition wp21 = new ExpectPosition(3, 2);
                ExpectPosition wp22 = new ExpectPosition(2, 2);
                ExpectPosition wp23 = new ExpectPosition(1, 2);
                ExpectPosition wp24 = new ExpectPosition(0, 2);
                // The five removals leave 3 of the 8 candidates; each index is drawn from the
                // current count, so any remaining candidate can be removed.
                llist = new List<ExpectPosition>() { wp31, wp32, wp33, wp34, wp21, wp22, wp23, wp24 };

                // randomList
                llist.RemoveAt(UnityEngine.Random.Range(0, llist.Count));
                llist.RemoveAt(UnityEngine.Random.Range(0, llist.Count));
                llist.RemoveAt(UnityEngine.Random.Range(0, llist.Count));
                llist.RemoveAt(UnityEngine.Random.Range(0, llist.Count));
                llist.RemoveAt(UnityEngine.Random.Range(0, llist.Count));

                // check
                bool isok = false;
                // Example: keeping (0,3), (1,3) and (0,2) blocks (0,3) by the grid edge on its x-1
                // and y+1 sides and by the other two cells on its x+1 and y-1 sides. That gives a
                // count of 4, so the roll is rejected.
                foreach (ExpectPosition ep in llist)
                {
                    int count = 0;
                    if (ep.x + 1 == 4)
                        count += 1;
                    if (ep.x - 1 < 0)
                        count += 1;
                    if (ep.y + 1 == 4)
                        count += 1;
                    if (ep.y - 1 < 0)
                        count += 1;
                    foreach (ExpectPosition ep2 in llist)
                    {
                        if (ep.x + 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x - 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y + 1 == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y - 1 == ep2.y)
                            count += 1;
                    }
                    // One fully blocked cell rejects the whole set; isok true here means rejected,
                    // and the outer loop exits only when no cell reaches 4.
                    if (count == 4)
                    {
                        isok = true;
                        break;
                    }
                }
                if (!isok)
                    break;
            }

            this.game1Cells = new List<Cell>();
            // Stage 1 maze: 4 wide, 4 high, searched from (3,0) toward the kept cells.
            InitGameSoluteMaze(4, 4, 3, 0, llist, this.game1Cells, out game1Stacks);
            // game2 
            List<ExpectPosition> llist1 = new List<ExpectPosition>();

            // Stage 2 repeats the roll on the 5x4 grid with 10 candidates in rows y = 3 and y = 2.
            // Six are removed, leaving 4, and the edge tests use x + 1 >= 5 and y + 1 >= 4.
            while (true)
            {
                ExpectPosition wp31 = new ExpectPosition(0, 3);
                ExpectPosition wp32 = new ExpectPosition(1, 3);
                ExpectPosition wp33 = new ExpectPosition(2, 3);
                ExpectPosition wp34 = new ExpectPosition(3, 3);
                ExpectPosition wp35 = new ExpectPosition(4, 3);
                ExpectPosition wp21 = new ExpectPosition(0, 2);
                ExpectPosition wp22 = new ExpectPosition(1, 2);
                ExpectPosition wp23 = new ExpectPosition(2, 2);
                ExpectPosition wp24 = new ExpectPosition(3, 2);
                ExpectPosition wp25 = new ExpectPosition(4, 2);
                llist1 = new List<ExpectPosition>() { wp31, wp32, wp33, wp34, wp35, wp21, wp22, wp23, wp24, wp25 };

                // randomList
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));
                llist1.RemoveAt(UnityEngine.Random.Range(0, llist1.Count));

                // check
                bool isok = false;
                foreach (ExpectPosition ep in llist1)
                {
                    int count = 0;
                    if (ep.x + 1 >= 5)
                        count += 1;
                    if (ep.x - 1 < 0)
                        count += 1;
                    if (ep.y + 1 >= 4)
                        count += 1;
                    if (ep.y - 1 < 0)
                        count += 1;
                    foreach (ExpectPosition ep2 in llist1)
                    {
                        if (ep.x + 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x - 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y + 1 == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y - 1 == ep2.y)
                            count += 1;
                    }
                    if (count == 4)
                    {
                        isok = true;
                        break;
                    }
                }
                if (!isok)
                    break;
            }
            this.game2Cells = new List<Cell>();
            // Stage 2 maze: 5 wide, 4 high, searched from (4,0).
            InitGameSoluteMaze(5, 4, 4, 0, llist1, this.game2Cells, out game2Stacks);
            // game3
            List<ExpectPosition> llist2 = new List<ExpectPosition>();

            // Stage 3 applies the same check to 12 candidates in rows y = 4 and y = 3 of the 6x5
            // grid and removes only one of them; the edge tests use x + 1 >= 6 and y + 1 >= 5.
            while (true)
            {
                ExpectPosition wp310 = new ExpectPosition(0, 4);
                ExpectPosition wp311 = new ExpectPosition(1, 4);
                ExpectPosition wp312 = new ExpectPosition(2, 4);
                ExpectPosition wp313 = new ExpectPosition(3, 4);
                ExpectPosition wp314 = new ExpectPosition(4, 4);
                ExpectPosition wp315 = new ExpectPosition(5, 4);
                ExpectPosition wp31 = new ExpectPosition(0, 3);
                ExpectPosition wp32 = new ExpectPosition(1, 3);
                ExpectPosition wp33 = new ExpectPosition(2, 3);
                ExpectPosition wp34 = new ExpectPosition(3, 3);
                ExpectPosition wp35 = new ExpectPosition(4, 3);
                ExpectPosition wp36 = new ExpectPosition(5, 3);
                llist2 = new List<ExpectPosition>() { wp310, wp311, wp312, wp313, wp314, wp315, wp31, wp32, wp33, wp34, wp35, wp36 };

                // randomList
                llist2.RemoveAt(UnityEngine.Random.Range(0, llist2.Count));
                // check
                bool isok = false;
                foreach (ExpectPosition ep in llist2)
                {
                    int count = 0;
                    if (ep.x + 1 >= 6)
                        count += 1;
                    if (ep.x - 1 < 0)
                        count += 1;
                    if (ep.y + 1 >= 5)
                        count += 1;
                    if (ep.y - 1 < 0)
                        count += 1;
                    foreach (ExpectPosition ep2 in llist2)
                    {
                        if (ep.x + 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x - 1 == ep2.x && ep.y == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y + 1 == ep2.y)
                            count += 1;
                        if (ep.x == ep2.x && ep.y - 1 == ep2.y)
                            count += 1;
                    }
                    if (count == 4)
                    {
                        isok = true;
                        break;
                    }
                }
                if (!isok)
                    break;
            }
            this.game3Cells = new List<Cell>();
            // Stage 3 maze: 6 wide, 5 high, searched from (5,0).
            InitGameSoluteMaze(6, 5, 5, 0, llist2, this.game3Cells, out game3Stacks);
            #region code
            // 初始化状态计时器（使用方法之前必须手动初始化）
            // 时间跟踪状态类的实例
            SDelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // Gives the dui and cuo images of the feedback object the UI/drawDui and UI/drawCuo
            // shaders, which the answer handlers later reveal through its Animator.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // 添加暂停监听事件
            onpauseEvent = (ispause) =>
            {
                // A time scale of 0 also makes Time.deltaTime 0, which freezes every timer Update
                // keeps; 1 restores normal speed.
                if (ispause)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            };
            // Registers the listener with the base panel; OnDestroy unregisters it.
            RegisterGetPauseEvent(onpauseEvent);
            #endregion
            // base.Start runs only after the mazes, the delay tracker and the pause listener
            // exist.
            base.Start();
            isPrologue = false;

            // The input layer table must exist before SetDefaultInputObject or AddCheckTarget use
            // it.
            InitLayerChecks();
            // 判断pk不要依赖于gameObject名字！
            isPKModel = IsPKMode();
            // isPKModel is set before ShowTitle because the NextGame that ShowTitle schedules
            // branches on it.
            ShowTitle();
        }



        /// <summary>
        /// 设置正常组件的shader（UI，默认材质）
        /// </summary>
        /// <param name="g"></param>
        void SetDefaultShader(GameObject g)
        {
            // Requires a SkeletonGraphic on g; the Spine premultiplied-alpha shader is looked up
            // by name.
            SkeletonGraphic spine = g.GetComponent<SkeletonGraphic>();
            spine.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays the looping background music at volume 0.48 and the game name clip. After four
        /// seconds of SDelayPlayer time it swaps the title for the content and runs the first
        /// NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);

            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        /// <summary>
        /// Called once before the first NextGame; its body is empty.
        /// </summary>
        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// Central step of the flow: every answer handler comes back here, and this method decides
        /// between restarting, advancing, ending, or reporting a PK result.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            this.remapCursor = new Dictionary<GameObject, GameObject>();
            // The hint timer is restarted from zero with the hint unshown, but only when it was
            // already running.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // After a wrong answer outside PK mode, ReAnswer sends control to RestartGame, which
            // repeats the same stage and leaves gameLayer unchanged.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        // pkRound 1 or 2 picks that stage, and any other value picks stage 3. The
                        // PK branch also starts the hint timer, while the normal branch leaves it
                        // stopped.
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
                        // The second NextGame in PK mode reports Win or Lose from the last answer
                        // and starts no stage.
                        if (PKResult)
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        else
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                }
                else
                {
                    // Example: after stage 3 is answered correctly, gameLayer becomes 4 and the
                    // score is sent instead of starting a stage.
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
        /// 重新开始答题
        /// </summary>
        public void RestartGame()
        {
            // Replays the instruction and clears ReAnswer so the following NextGame advances. It
            // then reopens choice and restarts the hint timer, and passes continueGame so the
            // previous target is highlighted again without a new shuffle.
            PlaySoundDetal();
            ReAnswer = false;
            // reset state
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 设定默认选中项
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            #region
            if (playEffectChoice)
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            #endregion
            currentCursor = cursor1;
            // The cursor is first placed at the target's world position, then moved 100 units
            // right and 80 down in its local space, so it sits below and to the right of the
            // target.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100f, -80f, 0f);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            // Moving the target to the last sibling draws it above its siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        public void DoGameProgress()
        {
        }


        /// <summary>
        /// 每轮初始化之后应要做的事
        /// <param name="continueGame">继续游戏，就是再次赋值但不改变选项</param>
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // DoGameProgress has no body, so the first effective step here is restarting the hint
            // timer.
            DoGameProgress();
            ReTip();
            // The three stage branches are identical: a new round highlights the first entry of
            // toShowList, and a continued round highlights currentChoiceTarget again. Any other
            // gameLayer value only re-enables choice.
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // toShowList must already be filled by InitRandomList, and its first entry
                    // must be registered in inputLayerChecks for navigation to have a layer.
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

            // Choice is enabled only after the default target and cursor are set, so Update never
            // handles input without a target.
            SetCanChoice();
        }

        #region logic code

        /// <summary>
        /// 将一组游戏物体随机排列
        /// </summary>
        /// <param name="gameObjects">物体列表</param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Records the current slot positions before the shuffle, so the objects trade places
            // among the same slots.
            List<Vector3> rectPos = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                rectPos.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            // Draws without replacement: each pass takes a random index below the remaining count,
            // so the caller's list ends empty and toShowList holds every object exactly once.
            for (int i = gameObjects.Count; i > 0; i--)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            // Example: with A, B and C at slots p0, p1 and p2 and a draw order of C, A, B, object
            // C moves to p0, A to p1 and B to p2.
            for (int i = 0; i < rectPos.Count; ++i)
            {
                toShowList[i].transform.position = rectPos[i];
            }
        }

        #endregion

        void prologue()
        {
        }

        /// <summary>
        /// Hides the laolong_spine and kongzhitai children on every cell first, so markers from an
        /// earlier call do not remain. Each baseObj entry must have both children.
        /// </summary>
        public void InitGameMap(List<List<Cell>> stacks, int width, List<GameObject> baseObj)
        {
            // 初始化地图
            foreach (var item in baseObj)
            {
                item.transform.Find("laolong_spine").gameObject.SetActive(false);
                item.transform.Find("kongzhitai").gameObject.SetActive(false);
            }
            foreach (var item in stacks)
            {
                for (int i = 0; i < item.Count; ++i)
                {
                    Cell cell = item[i];
                    // Cells map in row order: with width 4, cell (2,3) is index 2 + 3 * 4 = 14.
                    int index = cell.x + cell.y * width;
                    GameObject cellGameObject = baseObj[index];

                    // 最后一格显示老龙
                    if (i == item.Count - 1)
                    {
                        // Only the last cell of each run gets the markers; earlier cells in the
                        // run are indexed but not changed.
                        cellGameObject.transform.Find("laolong_spine").gameObject.SetActive(true);
                        cellGameObject.transform.Find("kongzhitai").gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows stage 1, marks its map, stops the hint timer and plays the instruction.
        /// </summary>
        public void StartGame1()
        {
            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);
            InitGameMap(game1Stacks, 4, ti1Presets);
            // 开始游戏
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
        }

        public void StartGame2()
        {
            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);
            InitGameMap(game2Stacks, 5, ti2Presets);
            // 开始游戏
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            // The 11-second wait applies only to the first StartGame2 or StartGame3 outside PK
            // mode, because playPrologue is cleared here and shared between them.
            float delay = 0f;
            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                delay = 11;
                prologue();
            }
            // AfterGameInit runs through SDelayPlayer, so a pause during the wait delays it as
            // well.
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(1);
            }, delay);
        }

        /// <summary>
        /// Same sequence as StartGame2 on the 6x5 grid; it shares the one-shot playPrologue flag
        /// with StartGame2.
        /// </summary>
        public void StartGame3()
        {
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);
            InitGameMap(game3Stacks, 6, ti3Presets);
            // 开始游戏
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delay = 0f;
            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                delay = 11;
                prologue();
            }
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(1);
            }, delay);
        }
        #region 核心代码

        private void Update()
        {

            // While paused, the cursor is hidden and the method returns before
            // SDelayPlayer.Update, so scheduled actions and every timer below are held until the
            // pause ends.
            if (GetPause())
            {
                // 游戏暂停就隐藏cursor
                if (currentCursor != null && currentCursor.activeSelf == true)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                if (currentCursor != null && currentCursor.activeSelf == false)
                {
                    // Showing the cursor again also sets its isPlay animation flag again.
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            SDelayPlayer.Update(Time.deltaTime);
            // The prologue check comes after SDelayPlayer.Update so the delayed AfterGameInit can
            // still fire during the prologue.
            if (isPrologue)
            {
                return;
            }
            // timerCount accumulates play time only after NextGame has set isGameStart.
            if (isGameStart)
            { timerCount += Time.deltaTime; }
            #region 重新说话效果
            if (isGameStart)
            {
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // The clip repeats every 10 seconds; subtracting 10 instead of resetting keeps
                    // the overshoot, so 10.02 leaves 0.02 toward the next repeat.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        if (SingletonMono<SoundMgr>.Instance != null)
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }
            #endregion
            //交互代码，可选
            if (canChoice)
            {
                //键盘输入代码，可选
                Vector3 v3 = Vector3.zero;
                #region inputcode
                // Arrows pressed in the same frame add up: Up and Right together give (1,1,0),
                // which GetNextInputObject normalizes into a 45-degree direction.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    v3 += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    v3 += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    v3 += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    v3 += Vector3.left;
                }
                #endregion
                if (v3 != Vector3.zero)
                {
                    // GetNextInputObject also moves lastCheck to the returned object, so the next
                    // move is measured from the new selection.
                    GameObject nextTarget = GetNextInputObject(v3);
                    currentChoiceTarget = nextTarget;
                    if (SingletonMono<SoundMgr>.Instance != null)
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextTarget);
                }
                bool isConfirm = false;
                #region myinputcode
                // Confirm uses Enter through InputMgr when that singleton exists and falls back to
                // Space only when it does not.
                if (SingletonMono<InputMgr>.Instance != null)
                {
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        isConfirm = true;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        isConfirm = true;
                    }
                }
                #endregion
                //选定目标代码，必须（选定方式可自定义）
                if (isConfirm)
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    // Choice is turned off before the handler runs, so later frames ignore
                    // confirms until SetCanChoice is called again.
                    this.SetCannotChoice();
                    PauseTip();
                    // The stage number picks the handler; a gameLayer outside 1 to 3 consumes the
                    // confirm without a handler.
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame2(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame3(currentChoiceTarget);
                    }
                }
            }

            #region 错误提示代码（循环语句和延时语句结合）
            // The hint timer advances only while tip is on, the hint has not yet fired and isTips
            // allows hints.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                // main code 
                if (isTips)
                {
                    if (tipCurrentTime >= tipMaxTime)
                    {
                        // doTip stays true after the hint, so the hint fires once per round until
                        // PauseTip or ReTip clears it.
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Stops the hint timer and clears any shown hint; ReTip below restarts the timer from zero
        /// instead.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Each OnChoiceGame handler only clears canChoice.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            /*选定某个目标之后的代码*/
            SetCannotChoice();
        }
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            /*选定某个目标之后的代码*/
            SetCannotChoice();
        }
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            /*选定某个目标之后的代码*/
            SetCannotChoice();
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from toggling the cursor with the pause state
        /// until HightLightTarget sets it again.
        /// </summary>
        public void HideAllCursor()
        {
            // hide cursor
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// 答案正确调用的函数
        /// </summary>
        public void OnAnswerCorrect()
        {
            // Stops the repeated instruction and its clip right away. In PK mode only PKResult
            // records the win; otherwise the correct count rises and ReAnswer is cleared so
            // NextGame advances.
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            this.HideAllCursor();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                this.currectCount++;
                this.ReAnswer = false;
            }
            //正确动画播放代码
            float delay = 1f;
            // Timeline from the call: at 1 s the correct sound and dui animation, at 2.5 s the
            // fade-out when another stage follows outside PK mode, and at 3.5 s NextGame.
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, delay);
            float fadeDelay = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                // gameLayer + 1 <= 3 holds for stages 1 and 2 only; after stage 3 NextGame ends
                // the game without a fade.
                if (gameLayer + 1 <= 3 && !isPKModel)
                    DoGameFadeOut();
                float nextDelay = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    this.NextGame();
                }, nextDelay);
            }, delay + fadeDelay);
        }


        /// <summary>
        /// Its body is empty, so the fade step changes nothing.
        /// </summary>
        public void DoGameFadeOut()
        {
        }

        /// <summary>
        /// 答案错误调用的函数
        /// </summary>
        public void OnAnswerError()
        {
            // Only the instruction clip is stopped; the repeated-instruction timer is not reset
            // here.
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                this.errorCount++;
                // ReAnswer makes the scheduled NextGame call RestartGame for the same stage
                // instead of advancing.
                this.ReAnswer = true;
            }
            // play sound 
            if (SingletonMono<SoundMgr>.Instance != null)
                SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            // PK mode waits 2 s instead of 1 before NextGame reports the loss.
            float delay = 1f;
            if (isPKModel)
                delay = 2f;
            SDelayPlayer.DelayDo(() =>
            {
                this.NextGame();
            }, delay);
        }

        /// <summary>
        /// 提示错误语音 
        /// </summary>       
        #region 没改


        void DoTipContent()
        {
            // Hint display only writes a log line.
            Debug.Log("do tip content");
        }

        void StopTipContent()
        {
            Debug.Log("stop tip content");
        }
        #endregion

        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Resets a Spine graphic to its setup pose and clears its animation tracks, but only once
        /// the Skeleton exists; before that it does nothing.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic g1Ani = g.GetComponent<SkeletonGraphic>();
            if (g1Ani.Skeleton != null)
            {
                g1Ani.Skeleton.SetToSetupPose();
                g1Ani.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Decides PK mode and, as a side effect, sets pkRound, which NextGame reads to pick the
        /// single PK stage.
        /// </summary>
        bool IsPKMode()
        {
            // With forceEnable set, PK mode is reported with round 3 without asking DataMgr.
            bool forceEnable = false;
            if (forceEnable)
            {
                pkRound = 3;
                return true;
            }
            // Without a DataMgr instance the game runs in normal mode.
            if (SingletonMono<DataMgr>.Instance == null)
                return false;
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    // pkRound comes from PkQuestionMgr only in Pk mode; the other modes leave it
                    // at 0.
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }

        #region DoAndDelayShow函数 使用同时提前设立初始点的方法

        /// <summary>
        /// Moves g back to a remembered start position and runs action through a DelayPlayer
        /// attached to g.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                // Only the first call stores the position, so every later call uses where g was
                // first seen, not where it is now.
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // Each call attaches another DelayPlayer component to g.
            DelayPlayer tl = g.AddComponent<DelayPlayer>();
            tl.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Same hand-off without a stored position, for objects that should stay where they are.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer tl = g.AddComponent<DelayPlayer>();
            tl.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        #endregion

        #region
        /// <summary>
        /// 延时调用函数
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        DelayPlayer DelayDo(System.Action action, float v)
        {
            // Attaches a new DelayPlayer to the panel itself and returns what its DelayDo returns;
            // separate from the SDelayPlayer queue, so a pause does not hold it.
            DelayPlayer t2 = gameObject.AddComponent<DelayPlayer>();
            return t2.DelayDo(action, v);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every running DOTween tween without completing it, including tweens that
            // belong to other objects.
            DG.Tweening.DOTween.KillAll(false);
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            // Stops any actions still scheduled on SDelayPlayer so none of them run after the
            // panel is gone.
            SDelayPlayer.StopAllState();
        }
        #endregion
        #endregion

        #region input mananger

        /// <summary>
        /// 要检测的物体
        /// - layer编号都不为0 都是无符号整数 默认是1
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Anchor for navigation: directions and distances are measured from it, and
        /// GetNextInputObject moves it to each new selection.
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds the layer that holds the default object;
        /// navigation reads only this layer.
        /// </summary>
        private int currentLayer = -1;

        /// <summary>
        /// 初始化或者重置
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the whole table, dropping every registered object.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 为这些物体添加至需要检测item中
        /// </summary>
        /// <param name="gameObjects"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// 为这个物体添加至需要检测item中
        /// </summary>
        /// <param name="gameObject"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // A layer's list is created on first use, and an object is added once per layer,
            // though the same object can sit in more than one layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> gl = inputLayerChecks[layer];
            if (!gl.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除这个物体为需要检测item中 layer附属被删除
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object only from the first layer that holds it; the layer key stays even
            // when its list becomes empty.
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(gameObject))
                {
                    inputLayerChecks[i].Remove(gameObject);
                    break;
                }
            }
        }

        private float ManhatunDistance(Vector3 dir)
        {
            // Sum of absolute components: (3, -4, 0) gives 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        private float ChebyshevDistance(Vector3 dir)
        {
            // Largest absolute component: (3, -4, 0) gives 4.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Picks the object at an edge of a layer along one axis, for example the largest x for
        /// right and the smallest x for left, with ties keeping the earlier object. An unknown
        /// layerID throws, an empty layer fails at index 0, and any other direction returns null.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            // 可用 循环算法 算距离 然后找小的 默认move到 最远距离的物体上 然后根据其与local的位置决定那个物体锁定
            List<GameObject> gameObjects = inputLayerChecks[layerID];

            // right
            if (dir == Vector3.right)
            {
                float max = gameObjects[0].transform.position.x;
                GameObject farest = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; ++i)
                {
                    float f = gameObjects[i].transform.position.x;
                    if (f > max)
                    {
                        max = f;
                        farest = gameObjects[i];
                    }
                }
                return farest;
            }
            if (dir == Vector3.left)
            {
                float min = gameObjects[0].transform.position.x;
                GameObject farest = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; ++i)
                {
                    float f = gameObjects[i].transform.position.x;
                    if (f < min)
                    {
                        min = f;
                        farest = gameObjects[i];
                    }
                }
                return farest;
            }
            if (dir == Vector3.up)
            {
                float max = gameObjects[0].transform.position.y;
                GameObject farest = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; ++i)
                {
                    float f = gameObjects[i].transform.position.y;
                    if (f < max)
                    {
                        max = f;
                        farest = gameObjects[i];
                    }
                }
                return farest;
            }
            if (dir == Vector3.down)
            {
                float max = gameObjects[0].transform.position.y;
                GameObject farest = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; ++i)
                {
                    float f = gameObjects[i].transform.position.y;
                    if (f > max)
                    {
                        max = f;
                        farest = gameObjects[i];
                    }
                }
                return farest;
            }
            return null;
        }


        /// <summary>
        /// 获取最近的遍历物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Measures from lastCheck, not from the argument, within currentLayer; both must
            // already be set by SetDefaultInputObject.
            List<GameObject> gl = inputLayerChecks[currentLayer];
            float dis = float.MaxValue;
            GameObject g = null;
            // A layer with only one object has no other object to move to, so the result is null.
            if (gl.Count == 1)
            {
                // none can choice
                g = null;
            }
            else
            {
                foreach (GameObject go in gl)
                {
                    if (go != lastCheck)
                    {
                        Vector3 move = go.transform.position - lastCheck.transform.position;
                        float f = ChebyshevDistance(move);
                        // The strict comparison keeps the first object found when two are at the
                        // same Chebyshev distance.
                        if (f < dis)
                        {
                            dis = f;
                            g = go;
                        }
                    }
                }
            }
            return g;
        }

        /// <summary>
        /// 该方法必须被先调用
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Must run before any navigation: it sets lastCheck and currentLayer from the first
            // layer that contains g. If no layer has g, those two keep their old values and only
            // currentChoiceTarget changes.
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = i;
                    break;
                }
            }
            this.currentChoiceTarget = g;
        }


        /// <summary>
        /// 获取对应离向量输入最近的一个物体缓存 并且把缓存指向他 并移除上一个物体item
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // When an object is found it becomes both the selection and the new anchor and is
            // highlighted, and the given object leaves the check table so it cannot be chosen
            // again. With no result nothing is removed and null is returned.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                this.lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// 获取最近的遍历物体
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Always searches layer 1, whatever currentLayer is.
            Vector3 ccenter = center.transform.position;
            // 遍历list
            float dis = float.MaxValue;
            GameObject g = null;
            List<GameObject> gl = inputLayerChecks[1];
            foreach (GameObject go in gl)
            {
                // Squared distance keeps the same ordering as true distance without a square root.
                float curr = Vector3.SqrMagnitude(ccenter - go.transform.position);
                if (curr < dis)
                {
                    dis = curr;
                    g = go;
                }
            }
            return g;
        }

        /// <summary>
        /// Searches a cone around the input direction from lastCheck and picks the closest object
        /// inside it, widening the cone by 15 degrees until something qualifies.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            // 遍历list
            List<GameObject> gl = inputLayerChecks[currentLayer];
            // Example at the default 30 degrees with Right pressed: an object offset by (100, 50)
            // has a cosine of about 0.894, above cos 30 = 0.866, so it qualifies. One at (100, 80)
            // has a cosine of about 0.781 and only qualifies once the cone widens to 45 degrees
            // (cos 0.707).
            float angleCos = Mathf.Cos(angle * Mathf.Deg2Rad);
            float dis = float.MaxValue;
            GameObject g = null;
            foreach (GameObject go in gl)
            {
                if (go != lastCheck)
                {
                    Vector3 currPosition = go.transform.position - lastCheck.transform.position;
                    Vector3 currMove = Vector3.Normalize(currPosition);
                    float cosresult = Vector3.Dot(currMove, inputDirection);
                    // The strict comparison leaves out an object that lies exactly on the cone's
                    // edge at this angle; it can qualify on a later, wider pass.
                    if (cosresult > angleCos)
                    {
                        // 最靠近lastCheck的
                        float curr = Vector3.SqrMagnitude(currPosition);
                        if (curr < dis)
                        {
                            dis = curr;
                            g = go;
                        }
                    }
                }
            }
            // 找不到时增大角度范围再找
            if (g != null)
            {
                lastCheck = g;
                return lastCheck;
            }
            else if (gl.Count == 1)
            {
                // With only the anchor in the layer there is nothing to move to, so the current
                // selection is returned unchanged.
                return lastCheck;
            }
            else
            {
                // Each retry adds 15 degrees to the cone, so the nearest qualifying object is the
                // one with the smallest angle band that contains any candidate.
                return GetNextInputObject(inputDirection, angle + 15f);
            }
        }


        /// <summary>
        /// 将所有物体显示状态取消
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
        /// 设置所有的gameObjects的shader为SkeletonGraphic (Premultiply Alpha);
        /// </summary>
        /// <param name="gameObjects"></param>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Every object in the list must have a SkeletonGraphic; each one gets the Spine
            // premultiplied-alpha shader.
            foreach (var item in gameObjects)
            {
                SkeletonGraphic spine = item.GetComponent<SkeletonGraphic>();
                spine.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        #endregion
    }
}
