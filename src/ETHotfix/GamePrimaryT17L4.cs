/*
 * Runs a three-board grid puzzle: boards of 3×3, 4×3 and 4×4 stone spines, across which the
 * hutao_spine piece moves from a start position (ID 0) onto stone 1 and on to the board's last
 * stone. Start attaches a click handler to every stone, and ShowTitle calls NextGame, which picks
 * a board from gameLayer, the PK round or a retry flag. StartGame1/2/3 then shows that board,
 * rebuilds the ID maps and plays one of three randomly chosen yezhu_spine clips. Clicks and arrow
 * keys become direction codes (1 right, 2 up, 3 left, 4 down) via getNearestGameLayerID, and the
 * matching OnMove handler tweens the piece. When its animation completes, the handler either runs
 * the finish sequence or compares the code with the front of inputIDs. The canChoice flag is
 * cleared on every accepted input and restored only by AfterGameInit or PlaySoundCannotMove, so
 * one move resolves before the next is taken.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Solraro;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// No code in this class assigns the public GameObject fields, so they must be set before Start
    /// runs. Within each board, the Nth stone field receives grid ID N in StartGameN, and
    /// getNearestGameLayerID reads those IDs as row-major cells, so the field order fixes the
    /// layout.
    /// </summary>
    public class GamePrimaryT17L4 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Feedback object for both outcomes: Start gives its "dui" and "cuo" child images their
        /// own shaders, and after a round its Animator plays "dui" on success or "cuo" on failure.
        /// </summary>
        public GameObject ox_spine;
        public GameObject bg;

        /// <summary>
        /// Root of board 1; Start deactivates all three roots and each StartGameN activates its own
        /// root and deactivates the other two, so at most one board shows at a time.
        /// </summary>
        public GameObject ti1;

        /// <summary>
        /// Background spine of board 1, set to loop its "BG" animation whenever StartGame1 runs.
        /// </summary>
        public GameObject ti1_shuicao_spine;
        public GameObject ti1_shijie;
        /// <summary>
        /// Board 1 stones: on its 3-wide grid, stone 1 is the first cell of the top row and stone 9
        /// is the cell checkIsLast treats as the goal.
        /// </summary>
        public GameObject ti1_shijie_1_spine;
        public GameObject ti1_shijie_2_spine;
        public GameObject ti1_shijie_3_spine;
        public GameObject ti1_shijie_4_spine;
        public GameObject ti1_shijie_5_spine;
        public GameObject ti1_shijie_6_spine;
        public GameObject ti1_shijie_7_spine;
        public GameObject ti1_shijie_8_spine;
        public GameObject ti1_shijie_9_spine;
        
        public GameObject ti2;

        /// <summary>
        /// Background spine of board 2, looped on "BG" by StartGame2.
        /// </summary>
        public GameObject ti2_shuicao_spine;
        /// <summary>
        /// Board 2 stones: 12 IDs on a 4-wide grid (three rows), with stone 12 as the goal in
        /// checkIsLast.
        /// </summary>
        public GameObject ti2_shijie_1_spine;
        public GameObject ti2_shijie_2_spine;
        public GameObject ti2_shijie_3_spine;
        public GameObject ti2_shijie_4_spine;
        public GameObject ti2_shijie_5_spine;
        public GameObject ti2_shijie_6_spine;
        public GameObject ti2_shijie_7_spine;
        public GameObject ti2_shijie_8_spine;
        public GameObject ti2_shijie_9_spine;
        public GameObject ti2_shijie_10_spine;
        public GameObject ti2_shijie_11_spine;
        public GameObject ti2_shijie_12_spine;

        public GameObject ti3;

        /// <summary>
        /// Background spine of board 3, looped on "BG" by StartGame3.
        /// </summary>
        public GameObject ti3_shuicao_spine;
        /// <summary>
        /// Board 3 stones: 16 IDs on a 4-wide grid (four rows), with stone 16 as the goal in
        /// checkIsLast.
        /// </summary>
        public GameObject ti3_shijie_1_spine;
        public GameObject ti3_shijie_2_spine;
        public GameObject ti3_shijie_3_spine;
        public GameObject ti3_shijie_4_spine;
        public GameObject ti3_shijie_5_spine;
        public GameObject ti3_shijie_6_spine;
        public GameObject ti3_shijie_7_spine;
        public GameObject ti3_shijie_8_spine;
        public GameObject ti3_shijie_9_spine;
        public GameObject ti3_shijie_10_spine;
        public GameObject ti3_shijie_11_spine;
        public GameObject ti3_shijie_12_spine;
        public GameObject ti3_shijie_13_spine;
        public GameObject ti3_shijie_14_spine;
        public GameObject ti3_shijie_15_spine;
        public GameObject ti3_shijie_16_spine;

        /// <summary>
        /// The player piece: its SkeletonGraphic switches between the zoulu, tiao_qian, tiao_zuo,
        /// daiji and xiachen animations, and its transform is tweened onto each chosen stone.
        /// </summary>
        public GameObject hutao_spine;
        /// <summary>
        /// Animator-driven object that plays "spear" one second after a board appears, then one of
        /// three tiaoN_M clips chosen at random when the intro delay ends.
        /// </summary>
        public GameObject yezhu_spine;

        public GameObject ti2_shijie;
        public GameObject ti3_shijie;

        /// <summary>
        /// Particle effect used only by the finish sequence in checkIsLast; Start stops and hides
        /// it, and that sequence plays it, stops it after 2 s and hides it after 4 s.
        /// </summary>
        public GameObject caidai;

        /// <summary>
        /// Cache for getCanvas; it stays null until the first FullScreenTarget call.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// Current board, 1 to 3. In normal mode NextGame increments it before choosing, so 0 leads
        /// to board 1 and 4 ends the game. In PK mode it comes from pkRound, and each StartGameN
        /// writes it again when its intro delay ends.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the single PK board: true after the goal is reached and false after a wrong
        /// move; the second NextGame call in PK mode reports it to PkQuestionMgr.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Retry flag: OnAnswerError sets it outside PK mode so the following NextGame replays the
        /// same board rather than advancing. RestartGame and a finished board clear it.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip arms the idle-hint timer, doTip latches once DoTipContent has fired so the hint
        /// fires once per arming, and tipCurrentTime counts seconds toward tipMaxTime; PauseTip and
        /// ReTip keep the three in step.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Seconds of arming after which Update calls DoTipContent, provided isTips is also set.
        /// </summary>
        private float tipMaxTime = 10f;
        /// <summary>
        /// In PK mode the first NextGame call starts the board for pkRound and sets this; every
        /// later call reports PKResult instead of starting a board.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Output of InitRandomList: the caller's objects in shuffled order, each moved to the
        /// original position of the slot it now occupies.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// Stone most recently highlighted or selected by HightLightTarget and the check-target
        /// helpers.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;

        private bool playPrologue = true;
        /// <summary>
        /// Column count used by the neighbour arithmetic: 3 for board 1 and 4 for boards 2 and 3,
        /// as set by PrologueEnd. The initial values of this field and maxGameLayerCount match
        /// board 1.
        /// </summary>
        private int gameLayerWidth = 3;
        /// <summary>
        /// Grid ID under the piece; 0 means the start position before stone 1. Only a correct
        /// non-final move changes it, and only PrologueEnd resets it to 0.
        /// </summary>
        private int currentGameLayerID;
        /// <summary>
        /// Highest grid ID on the current board; getNearestGameLayerID drops any down-neighbour
        /// above it.
        /// </summary>
        private int maxGameLayerCount = 9;
        /// <summary>
        /// Neighbour map cached by the last DoGameProgress or HideGameProgressTip call; Update's
        /// arrow keys read it rather than recomputing it.
        /// </summary>
        private Dictionary<int, int> outputs;
        /// <summary>
        /// Expected direction codes for the route. Each move handler compares the code with element
        /// 0, OnAnswerCorrect removes that element after a correct step, each StartGameN replaces
        /// the list with an empty one, and AddInputID appends to it.
        /// </summary>
        private List<int> inputIDs;
        /// <summary>
        /// Only the first StartGameN call sees this as true; that call waits 4 s, the time
        /// ShowTitle keeps the title up.
        /// </summary>
        private bool isFirstGame = true;
        /// <summary>
        /// While true, clicks are ignored and Update skips timers, arrow keys and hints; Start sets
        /// it to false.
        /// </summary>
        private bool isPrologue;
        /// <summary>
        /// Stone-to-ID map for the current board only; each StartGameN rebuilds it, so a stone from
        /// another board is not a key and looking it up throws KeyNotFoundException.
        /// </summary>
        private Dictionary<GameObject, int> gameLayerContextAndIDMap;
        /// <summary>
        /// ID-to-stone inverse of gameLayerContextAndIDMap, rebuilt alongside it and used to turn
        /// neighbour IDs back into stones.
        /// </summary>
        private Dictionary<int, GameObject> idAndGameLayerContextMap;
        private bool isRestartGame;
        /// <summary>
        /// Name of the clip Update replays every 10 s while isReIntroduce is set.
        /// </summary>
        private string introduceString = string.Empty;

        /// <summary>
        /// Starts the intro voice clip; StopSoundDetal stops the same clip once an answer is
        /// decided.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L4", false, 1);
        }

        public void playSoundChoiceObjectEnter() {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT17L4");
        }

        /// <summary>
        /// Walks up from the parent transform until an ancestor carries a Canvas, then caches it;
        /// some ancestor must carry one, or the walk reaches a null transform and throws.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform obj = gameObject.transform.parent;
                while (obj.GetComponent<Canvas>() == null)
                {
                    obj = obj.transform.parent;
                }
                canvas = obj.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes a RectTransform to the screen in canvas units; for example, a 1920×1080 screen
        /// with scaleFactor 1.5 gives a sizeDelta of 1280×720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Registers a click handler whose closure captures g, so every stone carries its own
        /// handler for the life of the panel.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.AddClickEvent().OnClick(() =>
            {
                bool result = false;
                // A click is dropped while paused, while canChoice is false because an earlier
                // move or "cannot move" response is unresolved, or during the prologue.
                if (isPause)
                {
                    result = true;
                }
                if (!canChoice)
                {
                    result = true;
                }
                if (result)
                {
                    return;
                }
                if (isPrologue)
                {
                    return;
                }
                // Input is locked before the move is dispatched, so further clicks and arrow keys
                // are ignored until PlaySoundCannotMove or AfterGameInit re-enables it.
                SetCannotChoice();
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Returns the direction code whose neighbour is g, or 0 if g is not adjacent. On
                // the 3-wide board with the piece on 5, clicking 6 gives 1 (right), clicking 2
                // gives 2 (up) and clicking 9 gives 0.
                int layer = isNearGameLayerID(g);
                if (layer == 0)
                {
                    PlaySoundCannotMove();
                }
                else if (layer == 1)
                {
                    OnMoveRightGame(g);

                }
                else if (layer == 2)
                {
                    OnMoveUpGame(g);
                }
                else if (layer == 3)
                {
                    OnMoveLeftGame(g);
                }
                else if (layer == 4)
                {
                    OnMoveDownGame(g);
                }
            });
        }

        /// <summary>
        /// Setup order matters: handlers and visibility are set first, and isPKModel is computed
        /// before ShowTitle because ShowTitle calls NextGame, which branches on it.
        /// </summary>
        protected override void Start()
        {
            // The confetti is stopped and hidden before anything else, so only the finish sequence
            // ever shows it.
            caidai.GetComponent<ParticleSystem>().Stop();
            caidai.SetActive(false);
            caidai.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            // This bubbling clip loops for the panel's lifetime; OnDestroy stops it.
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4ShuichiPaopaoSheng", true, 1);
            // All 37 stones (9 + 12 + 16) get handlers once here; which board they belong to is
            // decided at click time through gameLayerContextAndIDMap.
            AddClickEvent(ti1_shijie_1_spine);
            AddClickEvent(ti1_shijie_2_spine);
            AddClickEvent(ti1_shijie_3_spine);
            AddClickEvent(ti1_shijie_4_spine);
            AddClickEvent(ti1_shijie_5_spine);
            AddClickEvent(ti1_shijie_6_spine);
            AddClickEvent(ti1_shijie_7_spine);
            AddClickEvent(ti1_shijie_8_spine);
            AddClickEvent(ti1_shijie_9_spine);

            AddClickEvent(ti2_shijie_1_spine);
            AddClickEvent(ti2_shijie_2_spine);
            AddClickEvent(ti2_shijie_3_spine);
            AddClickEvent(ti2_shijie_4_spine);
            AddClickEvent(ti2_shijie_5_spine);
            AddClickEvent(ti2_shijie_6_spine);
            AddClickEvent(ti2_shijie_7_spine);
            AddClickEvent(ti2_shijie_8_spine);
            AddClickEvent(ti2_shijie_9_spine);
            AddClickEvent(ti2_shijie_10_spine);
            AddClickEvent(ti2_shijie_11_spine);
            AddClickEvent(ti2_shijie_12_spine);

            AddClickEvent(ti3_shijie_1_spine);
            AddClickEvent(ti3_shijie_2_spine);
            AddClickEvent(ti3_shijie_3_spine);
            AddClickEvent(ti3_shijie_4_spine);
            AddClickEvent(ti3_shijie_5_spine);
            AddClickEvent(ti3_shijie_6_spine);
            AddClickEvent(ti3_shijie_7_spine);
            AddClickEvent(ti3_shijie_8_spine);
            AddClickEvent(ti3_shijie_9_spine);
            AddClickEvent(ti3_shijie_10_spine);
            AddClickEvent(ti3_shijie_11_spine);
            AddClickEvent(ti3_shijie_12_spine);
            AddClickEvent(ti3_shijie_13_spine);
            AddClickEvent(ti3_shijie_14_spine);
            AddClickEvent(ti3_shijie_15_spine);
            AddClickEvent(ti3_shijie_16_spine);
            // Gives the tick and cross images the shaders their Animator clips are drawn with.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // The piece and all three boards start hidden; StartGameN and PrologueEnd make them
            // visible.
            hutao_spine.SetActive(false);
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(false);
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Resets one stone's SkeletonGraphic material to the premultiplied-alpha Spine shader.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader =Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        #region 游戏通用步骤
        /// <summary>
        /// Shows the title, starts the music and name clip, and calls NextGame at once. The first
        /// board's own 4 s delay in StartGameN lines up with the 4 s before the title is hidden.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT17L4", false, 1);
            gameContent.SetActive(true);
            InitAllGameStates();
            NextGame();
            DelayDo(() =>
            {
                title.SetActive(false);
            }, 4f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Picks what runs next: a retry replays gameLayer's board, PK mode starts the pkRound
        /// board once and afterwards reports Win or Lose, and normal mode advances gameLayer. For
        /// example, normal mode starting at gameLayer 0 runs boards 1, 2 and 3 on successive calls,
        /// and the fourth call sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the hint timer was armed, it restarts from zero without firing.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // ReAnswer comes from OnAnswerError, so the same board is rebuilt and replayed and
            // gameLayer is left unchanged.
            if (ReAnswer)
            {
                if (gameLayer == 1)
                {
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    StartGame3();
                }
            }
            else
            {
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        // pkRound 1 and 2 select those boards; any other value, including 0, falls
                        // to board 3.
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
                        // Reached on the second NextGame call in PK mode, which OnAnswerCorrect or
                        // OnAnswerError makes after the single board ends.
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
                    // Incremented before testing, so a game that begins at 0 plays board 1 first.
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
                        // Reached once gameLayer passes 3, after the last board in normal mode.
                        GameOverSendScore();
                    }
                }
            }
        }

        /// <summary>
        /// Called after each correct step that is not the last. It does not rebuild the board: it
        /// clears ReAnswer and, through AfterGameInit, lights the new neighbours, re-arms the hint
        /// timer and re-enables input.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            AfterGameInit(gameLayer, true);
        }

        #endregion

        #region 游戏通用功能

        /// <summary>
        /// Moves cursor1 onto the target and records it as the current choice; SetAsLastSibling
        /// makes the target draw over its UI siblings.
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
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Recomputes the neighbours of currentGameLayerID and returns each existing neighbour
        /// stone to looping "daiji"; a value of 0 in the map means no neighbour in that direction.
        /// </summary>
        public void HideGameProgressTip()
        {
            outputs = getNearestGameLayerID();
            if (outputs[1] != 0)
            {
                GameObject leftGm = idAndGameLayerContextMap[outputs[1]];
                leftGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
            if (outputs[2] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[2]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
            if (outputs[3] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[3]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
            if (outputs[4] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[4]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }
        }

        /// <summary>
        /// Same traversal as HideGameProgressTip, but loops "faguang" on each neighbour to mark the
        /// stones the piece can move to; it also refreshes the outputs cache that Update reads.
        /// </summary>
        public void DoGameProgress()
        {
            outputs = getNearestGameLayerID();
            if (outputs[1] != 0)
            {
                GameObject leftGm = idAndGameLayerContextMap[outputs[1]];
                leftGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "faguang", true);
            }
            if (outputs[2] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[2]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "faguang", true);
            }
            if (outputs[3] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[3]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "faguang", true);
            }
            if (outputs[4] != 0)
            {
                GameObject currentGm = idAndGameLayerContextMap[outputs[4]];
                currentGm.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "faguang", true);
            }
        }

        /// <summary>
        /// Common re-entry point once the piece is in place: it lights the neighbours, re-arms the
        /// hint timer and unlocks input. Both parameters are unused.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles which object stands where: positions are captured first, objects are drawn at
        /// random without repetition, then the k-th drawn object takes the k-th captured position.
        /// For example, A, B, C at p0, p1, p2 drawn as C, A, B end with C at p0, A at p1 and B at
        /// p2. The caller's list is emptied.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> pos = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                pos.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();
            // Each pass takes a random index below the remaining count and removes that element,
            // so every object is drawn exactly once.
            for (int lenth = gameObjects.Count, j = 0; lenth > 0; lenth -= 1, j++)
            {
                int index = Random.Range(0, lenth);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < pos.Count; i++)
            {
                toShowList[i].transform.position = pos[i];
            }
        }

        private void prologue()
        {
        }
        /// <summary>
        /// Appends an expected direction code; the move handlers compare codes in the order they
        /// were added.
        /// </summary>
        public void AddInputID(int inputID)
        {
            inputIDs.Add(inputID);
        }

        /// <summary>
        /// Relies on gameLayerContextAndIDMap already holding g, which means g must be a stone of
        /// the board StartGameN last built.
        /// </summary>
        public int isNearGameLayerID(GameObject g)
        {
            int gamelayerID = gameLayerContextAndIDMap[g];
            Dictionary<int, int> outputs = getNearestGameLayerID();
            foreach (var key in outputs.Keys)
            {
                if (outputs[key] == gamelayerID)
                {
                    return key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds a map from direction code to neighbour ID for currentGameLayerID, with 0 where
        /// the piece cannot move. On the 3-wide, 9-stone board, stone 5 gives right 6, up 2, left
        /// 4, down 8, and stone 3 gives right 0, up 0, left 2, down 6.
        /// </summary>
        public Dictionary<int, int> getNearestGameLayerID()
        {
            Dictionary<int, int> outputIDs = new Dictionary<int, int>();
            outputIDs.Add(1, 0);//右
            outputIDs.Add(2, 0);//上
            outputIDs.Add(3, 0);//左
            outputIDs.Add(4, 0);//下

            // From the start position the only legal move is "right" onto stone 1, so the first
            // step is always handled by OnMoveRightGame.
            if (currentGameLayerID == 0)
            {
                outputIDs[1] = 1;
                return outputIDs; //开始状态
            }
            // An ID in the top row gives a result of 0 or less, which is clamped to 0 (no
            // up-neighbour); for example, 2 − 3 = −1.
            var up = currentGameLayerID - gameLayerWidth;
            up = up > 0 ? up : 0;
            // A result beyond the last ID means the bottom row; for example, on the 9-stone board
            // 8 + 3 = 11 > 9, so there is no down-neighbour.
            var down = currentGameLayerID + gameLayerWidth;
            down = down <= maxGameLayerCount ? down : 0;

            // A remainder of 0 marks the rightmost column (3, 6, 9 on width 3; 4, 8, 12, 16 on
            // width 4), which has no right-neighbour.
            var right = ((currentGameLayerID % gameLayerWidth) == 0) ? 0 : (currentGameLayerID + 1);
            // A remainder of 1 marks the leftmost column (1, 4, 7 on width 3; 1, 5, 9, 13 on width
            // 4), which has no left-neighbour.
            var left = ((currentGameLayerID % gameLayerWidth) == 1) ? 0 : (currentGameLayerID - 1);


            if (right > 0)
            {
                outputIDs[1] = right;
            }
            if (up > 0)
            {
                outputIDs[2] = (up);
            }
            if (left > 0)
            {
                outputIDs[3] = (left);
            }
            if (down > 0)
            {
                outputIDs[4] = (down);
            }
            return outputIDs;
        }

        /// <summary>
        /// Walks the piece in from local x −811 to −561.4 over 1 s with the walking sound. On
        /// arrival it sets the grid dimensions for gameLayer, puts the piece at ID 0 and calls
        /// AfterGameInit, which is the step that first unlocks input for a board.
        /// </summary>
        public void PrologueEnd()
        {
            hutao_spine.transform.localPosition = new Vector3(-811f, 138.2f, 0);
            hutao_spine.SetActive(true);
            PlaySoundHuliZoulu();
            hutao_spine.transform.DOLocalMoveX(-561.4f, 1f).OnComplete(() => {
                StopSoundHuliZoulu();
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                // Width and highest ID must match the board StartGameN built: 3/9, 4/12 and 4/16.
                // If they do not match, getNearestGameLayerID returns IDs missing from
                // idAndGameLayerContextMap.
                if (gameLayer == 1)
                {
                    gameLayerWidth = 3;
                    currentGameLayerID = 0;
                    maxGameLayerCount = 9;
                }
                else if (gameLayer == 2)
                {
                    gameLayerWidth = 4;
                    currentGameLayerID = 0;
                    maxGameLayerCount = 12;
                }
                else if (gameLayer == 3)
                {
                    gameLayerWidth = 4;
                    currentGameLayerID = 0;
                    maxGameLayerCount = 16;
                }

                AfterGameInit(gameLayer);
            });
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zoulu", true);
        }

        public void PlaySoundHuliZoulu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4HuliZoulu", true, 1);
        }

        public void StopSoundHuliZoulu()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T17L4HuliZoulu");
        }

        public void PlaySoundShikuaiFuchuShuimian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4ShikuaiFuchuShui", false, 1);
        }

        /// <summary>
        /// Builds board 1. The first call waits 4 s for the title, and later calls start at once.
        /// When the delay ends, the stones play their "shangsheng" intro, both ID maps are rebuilt
        /// and the hint timer is paused. Four seconds later the intro clip plays, inputIDs starts
        /// empty and a random yezhu clip is chosen.
        /// </summary>
        public void StartGame1()
        {
            ti2.SetActive(false);
            ti3.SetActive(false);
            ti1.SetActive(true);
            float delay = 0f;
            // Only the very first board of the session hides its stones until the title has gone;
            // retries and later boards skip this.
            if (isFirstGame)
            {
                isFirstGame = false;
                delay = 4f;
                ti1_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                ti1shijie.SetActive(false);
            }

            DelayDo(() =>
            {
                

                ti1shijie.SetActive(true);

                // yezhu_spine's "spear" clip plays one second after the stones appear.
                DelayDo(() =>
                {
                    yezhu_spine.GetComponent<Animator>().Play("spear", 0, 0);
                }, 1f);

                List<GameObject> shijies = new List<GameObject>() { ti1_shijie_1_spine, ti1_shijie_2_spine, ti1_shijie_3_spine, ti1_shijie_4_spine, ti1_shijie_5_spine, ti1_shijie_6_spine, ti1_shijie_7_spine, ti1_shijie_8_spine, ti1_shijie_9_spine };
                ti1_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                isRestartGame = true;
                if (!isRestartGame)
                {
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }
                }
                else
                {
                    // The piece is hidden while the stones play "shangsheng" once; after 1 s every
                    // stone switches to looping "daiji".
                    hutao_spine.SetActive(false);
                    isRestartGame = false;
                    PlaySoundShikuaiFuchuShuimian();
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shangsheng", false);
                    }
                    DelayDo(() =>
                    {
                        foreach (var item in shijies)
                        {
                            item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                    }, 1);
                }
                
                // Both maps are rebuilt from scratch, so IDs from a previous board cannot leak
                // into neighbour lookups or click handling.
                idAndGameLayerContextMap = new Dictionary<int, GameObject>();
                idAndGameLayerContextMap.Add(1, ti1_shijie_1_spine);
                idAndGameLayerContextMap.Add(2, ti1_shijie_2_spine);
                idAndGameLayerContextMap.Add(3, ti1_shijie_3_spine);
                idAndGameLayerContextMap.Add(4, ti1_shijie_4_spine);
                idAndGameLayerContextMap.Add(5, ti1_shijie_5_spine);
                idAndGameLayerContextMap.Add(6, ti1_shijie_6_spine);
                idAndGameLayerContextMap.Add(7, ti1_shijie_7_spine);
                idAndGameLayerContextMap.Add(8, ti1_shijie_8_spine);
                idAndGameLayerContextMap.Add(9, ti1_shijie_9_spine);

                gameLayerContextAndIDMap = new Dictionary<GameObject, int>();
                gameLayerContextAndIDMap.Add(ti1_shijie_1_spine, 1);
                gameLayerContextAndIDMap.Add(ti1_shijie_2_spine, 2);
                gameLayerContextAndIDMap.Add(ti1_shijie_3_spine, 3);
                gameLayerContextAndIDMap.Add(ti1_shijie_4_spine, 4);
                gameLayerContextAndIDMap.Add(ti1_shijie_5_spine, 5);
                gameLayerContextAndIDMap.Add(ti1_shijie_6_spine, 6);
                gameLayerContextAndIDMap.Add(ti1_shijie_7_spine, 7);
                gameLayerContextAndIDMap.Add(ti1_shijie_8_spine, 8);
                gameLayerContextAndIDMap.Add(ti1_shijie_9_spine, 9);

                // Re-introduction replay is switched off and the hint timer paused; AfterGameInit
                // re-arms the timer once the piece is in place.
                isReIntroduce = false;
                PauseTip();
                var introduceTime = 4f;
                // gameLayer is set only here, 4 s after the stones appear, so until then it keeps
                // whatever NextGame assigned.
                DelayDo(() =>
                {
                    gameLayer = 1;
                    PlaySoundDetal();
                    // A fresh empty list replaces the previous route, so direction codes must be
                    // added through AddInputID after this point.
                    inputIDs = new List<int>();
                    // The integer overload of Random.Range excludes its upper bound, so input is
                    // 1, 2 or 3, one value per case below.
                    var input = Random.Range(1, 4);
                    switch (input)
                    {
                        case 1:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao1_1", 0, 0);
                                break;
                            }
                        case 2:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao1_2", 0, 0);
                                break;
                            }
                        case 3:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao1_3", 0, 0);
                                break;
                            }
                    }
                }, introduceTime);
            }, delay);


        }
        /// <summary>
        /// Same sequence as StartGame1 for board 2: ti2 shown, 12 stones raised and mapped to IDs
        /// 1–12, and one of the tiao2 clips played after the 4 s intro delay.
        /// </summary>
        public void StartGame2()
        {
            ti1.SetActive(false);
            ti3.SetActive(false);
            ti2.SetActive(true);
            float delay = 0f;
            if (isFirstGame)
            {
                isFirstGame = false;
                delay = 4f;
                ti2_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                ti2shijie.SetActive(false);
            }
            DelayDo(() =>
            {
                ti2shijie.SetActive(true);

                DelayDo(() =>
                {
                    yezhu_spine.GetComponent<Animator>().Play("spear", 0, 0);
                }, 1f);

                // Stone order here must match the ID order in the maps below; both run 1 to 12.
                List<GameObject> shijies = new List<GameObject>() { ti2_shijie_1_spine, ti2_shijie_2_spine, ti2_shijie_3_spine, ti2_shijie_4_spine, ti2_shijie_5_spine, ti2_shijie_6_spine, ti2_shijie_7_spine, ti2_shijie_8_spine, ti2_shijie_9_spine, ti2_shijie_10_spine, ti2_shijie_11_spine, ti2_shijie_12_spine };
                ti2_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                isRestartGame = true;
                if (!isRestartGame)
                {
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }
                }
                else
                {
                    // The piece is hidden while the 12 stones play "shangsheng", then after 1 s
                    // they loop "daiji".
                    hutao_spine.SetActive(false);
                    isRestartGame = false;
                    PlaySoundShikuaiFuchuShuimian();
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shangsheng", false);
                    }
                    DelayDo(() =>
                    {
                        foreach (var item in shijies)
                        {
                            item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                    }, 1);
                }

                // Rebuilt so that only board 2 stones resolve; board 1 and 3 stones are absent
                // from both maps.
                idAndGameLayerContextMap = new Dictionary<int, GameObject>();
                idAndGameLayerContextMap.Add(1, ti2_shijie_1_spine);
                idAndGameLayerContextMap.Add(2, ti2_shijie_2_spine);
                idAndGameLayerContextMap.Add(3, ti2_shijie_3_spine);
                idAndGameLayerContextMap.Add(4, ti2_shijie_4_spine);
                idAndGameLayerContextMap.Add(5, ti2_shijie_5_spine);
                idAndGameLayerContextMap.Add(6, ti2_shijie_6_spine);
                idAndGameLayerContextMap.Add(7, ti2_shijie_7_spine);
                idAndGameLayerContextMap.Add(8, ti2_shijie_8_spine);
                idAndGameLayerContextMap.Add(9, ti2_shijie_9_spine);
                idAndGameLayerContextMap.Add(10, ti2_shijie_10_spine);
                idAndGameLayerContextMap.Add(11, ti2_shijie_11_spine);
                idAndGameLayerContextMap.Add(12, ti2_shijie_12_spine);

                gameLayerContextAndIDMap = new Dictionary<GameObject, int>();
                gameLayerContextAndIDMap.Add(ti2_shijie_1_spine, 1);
                gameLayerContextAndIDMap.Add(ti2_shijie_2_spine, 2);
                gameLayerContextAndIDMap.Add(ti2_shijie_3_spine, 3);
                gameLayerContextAndIDMap.Add(ti2_shijie_4_spine, 4);
                gameLayerContextAndIDMap.Add(ti2_shijie_5_spine, 5);
                gameLayerContextAndIDMap.Add(ti2_shijie_6_spine, 6);
                gameLayerContextAndIDMap.Add(ti2_shijie_7_spine, 7);
                gameLayerContextAndIDMap.Add(ti2_shijie_8_spine, 8);
                gameLayerContextAndIDMap.Add(ti2_shijie_9_spine, 9);
                gameLayerContextAndIDMap.Add(ti2_shijie_10_spine, 10);
                gameLayerContextAndIDMap.Add(ti2_shijie_11_spine, 11);
                gameLayerContextAndIDMap.Add(ti2_shijie_12_spine, 12);

                isReIntroduce = false;
                PauseTip();
                var introduceTime = 4f;
                DelayDo(() =>
                {
                    gameLayer = 2;
                    PlaySoundDetal();
                    inputIDs = new List<int>();
                    // Yields 1, 2 or 3, choosing among the three tiao2 clips.
                    var input = Random.Range(1, 4);
                    switch (input)
                    {
                        case 1:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao2_1", 0, 0);
                                break;
                            }
                        case 2:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao2_2", 0, 0);
                                break;
                            }
                        case 3:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao2_3", 0, 0);
                                break;
                            }
                    }
                }, introduceTime);
            }, delay);

        }
        /// <summary>
        /// Same sequence for board 3: ti3 shown, 16 stones raised and mapped to IDs 1–16, and one
        /// of the tiao3 clips played after the intro delay.
        /// </summary>
        public void StartGame3()
        {
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);
            float delay = 0f;
            if (isFirstGame)
            {
                isFirstGame = false;
                delay = 4f;
                ti3_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                ti3shijie.SetActive(false);
            }
            DelayDo(() =>
            {
                ti3shijie.SetActive(true);

                DelayDo(() =>
                {
                    yezhu_spine.GetComponent<Animator>().Play("spear", 0, 0);
                }, 1f);

                // Stone order here must match the ID order in the maps below; both run 1 to 16.
                List<GameObject> shijies = new List<GameObject>() { ti3_shijie_1_spine, ti3_shijie_2_spine, ti3_shijie_3_spine, ti3_shijie_4_spine, ti3_shijie_5_spine, ti3_shijie_6_spine, ti3_shijie_7_spine, ti3_shijie_8_spine, ti3_shijie_9_spine, ti3_shijie_10_spine, ti3_shijie_11_spine, ti3_shijie_12_spine, ti3_shijie_13_spine, ti3_shijie_14_spine, ti3_shijie_15_spine, ti3_shijie_16_spine };
                ti3_shuicao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "BG", true);
                isRestartGame = true;
                if (!isRestartGame)
                {
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }
                }
                else
                {
                    // The piece is hidden while the 16 stones play "shangsheng", then after 1 s
                    // they loop "daiji".
                    hutao_spine.SetActive(false);
                    isRestartGame = false;
                    PlaySoundShikuaiFuchuShuimian();
                    foreach (var item in shijies)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shangsheng", false);
                    }
                    DelayDo(() =>
                    {
                        foreach (var item in shijies)
                        {
                            item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }
                    }, 1);
                }

                // Rebuilt so that only board 3 stones resolve, which is what checkIsLast and the
                // move handlers expect when gameLayer is 3.
                idAndGameLayerContextMap = new Dictionary<int, GameObject>();
                idAndGameLayerContextMap.Add(1, ti3_shijie_1_spine);
                idAndGameLayerContextMap.Add(2, ti3_shijie_2_spine);
                idAndGameLayerContextMap.Add(3, ti3_shijie_3_spine);
                idAndGameLayerContextMap.Add(4, ti3_shijie_4_spine);
                idAndGameLayerContextMap.Add(5, ti3_shijie_5_spine);
                idAndGameLayerContextMap.Add(6, ti3_shijie_6_spine);
                idAndGameLayerContextMap.Add(7, ti3_shijie_7_spine);
                idAndGameLayerContextMap.Add(8, ti3_shijie_8_spine);
                idAndGameLayerContextMap.Add(9, ti3_shijie_9_spine);
                idAndGameLayerContextMap.Add(10, ti3_shijie_10_spine);
                idAndGameLayerContextMap.Add(11, ti3_shijie_11_spine);
                idAndGameLayerContextMap.Add(12, ti3_shijie_12_spine);
                idAndGameLayerContextMap.Add(13, ti3_shijie_13_spine);
                idAndGameLayerContextMap.Add(14, ti3_shijie_14_spine);
                idAndGameLayerContextMap.Add(15, ti3_shijie_15_spine);
                idAndGameLayerContextMap.Add(16, ti3_shijie_16_spine);

                gameLayerContextAndIDMap = new Dictionary<GameObject, int>();
                gameLayerContextAndIDMap.Add(ti3_shijie_1_spine, 1);
                gameLayerContextAndIDMap.Add(ti3_shijie_2_spine, 2);
                gameLayerContextAndIDMap.Add(ti3_shijie_3_spine, 3);
                gameLayerContextAndIDMap.Add(ti3_shijie_4_spine, 4);
                gameLayerContextAndIDMap.Add(ti3_shijie_5_spine, 5);
                gameLayerContextAndIDMap.Add(ti3_shijie_6_spine, 6);
                gameLayerContextAndIDMap.Add(ti3_shijie_7_spine, 7);
                gameLayerContextAndIDMap.Add(ti3_shijie_8_spine, 8);
                gameLayerContextAndIDMap.Add(ti3_shijie_9_spine, 9);
                gameLayerContextAndIDMap.Add(ti3_shijie_10_spine, 10);
                gameLayerContextAndIDMap.Add(ti3_shijie_11_spine, 11);
                gameLayerContextAndIDMap.Add(ti3_shijie_12_spine, 12);
                gameLayerContextAndIDMap.Add(ti3_shijie_13_spine, 13);
                gameLayerContextAndIDMap.Add(ti3_shijie_14_spine, 14);
                gameLayerContextAndIDMap.Add(ti3_shijie_15_spine, 15);
                gameLayerContextAndIDMap.Add(ti3_shijie_16_spine, 16);

                isReIntroduce = false;
                PauseTip();
                var introduceTime = 4f;
                DelayDo(() =>
                {
                    gameLayer = 3;
                    PlaySoundDetal();
                    inputIDs = new List<int>();
                    // Yields 1, 2 or 3, choosing among the three tiao3 clips.
                    var input = Random.Range(1, 4);
                    switch (input)
                    {
                        case 1:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao3_1", 0, 0);
                                break;
                            }
                        case 2:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao3_2", 0, 0);
                                break;
                            }
                        case 3:
                            {
                                yezhu_spine.GetComponent<Animator>().Play("tiao3_3", 0, 0);
                                break;
                            }
                    }
                }, introduceTime);
            }, delay);
        }

        /// <summary>
        /// Rejected move: input is unlocked again straight away, since the caller locked it, and
        /// the "cannot move" clip plays; the piece and currentGameLayerID stay as they were.
        /// </summary>
        private void PlaySoundCannotMove()
        {
            SetCanChoice();
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4AO", false, 1);
            UnityEngine.Debug.Log("播放语音:不能行走");
        }

        /// <summary>
        /// Per-frame driver: pause handling for the cursor, the re-introduction timer, arrow-key
        /// moves while canChoice is set, and the idle-hint timer.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and nothing else runs this frame.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            // After a pause the cursor is shown again and its animator restarted through the
            // "isPlay" flag.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                timerCount += Time.deltaTime; 
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 rather than resetting keeps the overshoot: 10.03 s becomes
                    // 0.03 s, so replays stay on a 10 s rhythm.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1);
                    }
                }
            }

            // The else-if chain takes at most one arrow per frame, and SetCannotChoice blocks
            // further arrows until the move or rejection completes.
            if (canChoice)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    SetCannotChoice();
                    // Uses the cached outputs from the last highlight refresh; 0 there means no
                    // stone in that direction.
                    var up = outputs[2];
                    if (up != 0)
                    {
                        OnMoveUpGame(idAndGameLayerContextMap[up]);
                    }
                    else
                    {
                        PlaySoundCannotMove();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    SetCannotChoice();
                    var down = outputs[4];
                    if (down != 0)
                    {
                        OnMoveDownGame(idAndGameLayerContextMap[down]);
                    }
                    else
                    {
                        PlaySoundCannotMove();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    SetCannotChoice();
                    var right = outputs[1];
                    if (right != 0)
                    {
                        OnMoveRightGame(idAndGameLayerContextMap[right]);
                    }
                    else
                    {
                        PlaySoundCannotMove();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    SetCannotChoice();
                    var left = outputs[3];
                    if (left != 0)
                    {
                        OnMoveLeftGame(idAndGameLayerContextMap[left]);
                    }
                    else
                    {
                        PlaySoundCannotMove();
                    }
                }
            }

            // The hint fires once, after tipMaxTime seconds of armed idling, and doTip stays set
            // until PauseTip or ReTip clears it.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Disarms the hint timer and calls StopTipContent; Update counts nothing until ReTip runs.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the hint timer from zero; the next DoTipContent comes tipMaxTime seconds later
        /// at the earliest.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Returns true when the target is the current board's goal (9, 12 or 16) and, in that
        /// case, starts the finish sequence. Move handlers call it first, so reaching the goal
        /// counts as correct whatever inputIDs holds.
        /// </summary>
        private bool checkIsLast(GameObject targetContext)
        {
            Spine.AnimationState animationState = hutao_spine.GetComponent<SkeletonGraphic>().AnimationState;
            var result = false;
            if (gameLayer == 1)
            {
                if (targetContext == ti1_shijie_9_spine)
                {
                    result = true;
                }
            }
            else if (gameLayer == 2)
            {
                if (targetContext == ti2_shijie_12_spine)
                {
                    result = true;
                }
            }
            else if (gameLayer == 3)
            {
                if (targetContext == ti3_shijie_16_spine)
                {
                    result = true;
                }
            }
            // The piece repeats "tiao_qian" and tweens to local (574, −203) over 0.75 s. When that
            // animation completes it idles, and 0.75 s later it walks to (800, −203) while the
            // confetti and the cheering clip play.
            if (result)
            {
                Spine.AnimationState.TrackEntryDelegate finishHandle = null;
                finishHandle = (v1) =>
                {
                    animationState.SetAnimation(0, "daiji", true);
                    // This 0.75 s wait is only a visual pause; the answer is resolved straight
                    // away below, without waiting for it.
                    DelayDo(() =>
                    {
                        PlaySoundHuliZoulu();
                        hutao_spine.transform.DOLocalMove(new Vector3(800f, -203f, 0), 1f).OnComplete(() =>
                        {
                            StopSoundHuliZoulu();
                    });
                        caidai.SetActive(true);
                        caidai.GetComponent<ParticleSystem>().Play();
                        DelayDo(() =>
                        {
                            // The confetti stops emitting after 2 s and the object is hidden after
                            // 4 s, leaving time for the particles already emitted to fade.
                            caidai.GetComponent<ParticleSystem>().Stop();
                        }, 2);

                        DelayDo(() =>
                        {
                            caidai.SetActive(false);
                        }, 4);

                        SingletonMono<SoundMgr>.Instance.PlayClip("T17L4HutaoHuanhu", false, 1);
                        animationState.SetAnimation(0, "zoulu", true);
                    }, 0.75f);
                    // The route is emptied and lastMoveOn cleared before OnAnswerCorrect, so
                    // OnAnswerCorrect takes its final-answer branch and DoGameFadeOut sinks every
                    // stone.
                    inputIDs.Clear();
                    lastMoveOn = null;
                    OnAnswerCorrect();
                };
                animationState.SetAnimation(0, "tiao_qian", false).Complete += finishHandle;

                PlaySoundHuliZoulu();
                hutao_spine.transform.DOLocalMove(new Vector3(574f, -203f, 0), 0.75f).OnComplete(() =>
                {
                    StopSoundHuliZoulu();
                });
            }
            return result;
        }

        /// <summary>
        /// Jump sound, played at the start of each of the four move handlers.
        /// </summary>
        public void PlaySoundHuliTiao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4HuliTiao", false, 1);
        }
        /// <summary>
        /// Moves the piece to a stone on the right. The outcome is decided when its jump animation
        /// completes: the goal ends the board, code 1 at the front of inputIDs is a correct step,
        /// and anything else sinks the piece and the stone.
        /// </summary>
        public void OnMoveRightGame(GameObject targetContext)
        {
            lastMoveOn = targetContext;
            PlaySoundHuliTiao();
            // Called before currentGameLayerID changes, so it dims exactly the neighbours
            // DoGameProgress lit for the old position.
            HideGameProgressTip();
            Spine.AnimationState.TrackEntryDelegate finishHandle = null;
            finishHandle = (v) =>
            {
                Spine.AnimationState animationState = hutao_spine.GetComponent<SkeletonGraphic>().AnimationState;
                // The handler removes itself first, so later animations on the same AnimationState
                // do not re-run this move's logic.
                animationState.Complete -= finishHandle;
                // The goal test comes before the route comparison, and its true branch returns
                // without touching currentGameLayerID.
                if (checkIsLast(targetContext))
                {
                    return;
                }
                // The move is correct only when the front code is 1. Only then does
                // currentGameLayerID become the target's ID and lastMoveOn return to null.
                if (inputIDs[0] == 1)
                {
                    animationState.SetAnimation(0, "daiji", true);
                    currentGameLayerID = gameLayerContextAndIDMap[targetContext];
                    lastMoveOn = null;
                    OnAnswerCorrect();
                }
                else
                {
                    // On a wrong move the piece and the target stone both play "xiachen", and
                    // lastMoveOn keeps the target, so DoGameFadeOut skips that stone later.
                    animationState.SetAnimation(0, "xiachen", false);
                    targetContext.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                    PlaySoundHuliDiaoxiaShui();
                    OnAnswerError();
                }
            };
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_qian", false).Complete += finishHandle;
            // The world-space tween runs alongside the jump animation and takes 0.75 s.
            hutao_spine.transform.DOMove(targetContext.transform.position, 0.75f);
        }
        /// <summary>
        /// Same flow as OnMoveRightGame for an upward move; code 2 counts as correct.
        /// </summary>
        public void OnMoveUpGame(GameObject targetContext)
        {
            lastMoveOn = targetContext;
            PlaySoundHuliTiao();
            HideGameProgressTip();
            Spine.AnimationState.TrackEntryDelegate finishHandle = null;
            finishHandle = (v) =>
            {
                Spine.AnimationState animationState = hutao_spine.GetComponent<SkeletonGraphic>().AnimationState;
                animationState.Complete -= finishHandle;
                if (checkIsLast(targetContext))
                {
                    return;
                }
                // Only code 2 at the front of inputIDs accepts an upward step.
                if (inputIDs[0] == 2)
                {
                    animationState.SetAnimation(0, "daiji", true);
                    currentGameLayerID = gameLayerContextAndIDMap[targetContext];
                    lastMoveOn = null;
                    OnAnswerCorrect();
                }
                else
                {
                    animationState.SetAnimation(0, "xiachen", false);
                    targetContext.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                    PlaySoundHuliDiaoxiaShui();
                    OnAnswerError();
                }
            };
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_qian", false).Complete += finishHandle;
            hutao_spine.transform.DOMove(targetContext.transform.position, 0.75f);
        }
        /// <summary>
        /// Same flow for a leftward move; code 3 counts as correct, and the piece plays "tiao_zuo"
        /// instead of "tiao_qian".
        /// </summary>
        public void OnMoveLeftGame(GameObject targetContext)
        {
            lastMoveOn = targetContext;
            PlaySoundHuliTiao();
            HideGameProgressTip();
            Spine.AnimationState.TrackEntryDelegate finishHandle = null;
            finishHandle = (v) =>
            {
                Spine.AnimationState animationState = hutao_spine.GetComponent<SkeletonGraphic>().AnimationState;
                animationState.Complete -= finishHandle;
                if (checkIsLast(targetContext))
                {
                    return;
                }

                // Only code 3 at the front of inputIDs accepts a leftward step.
                if (inputIDs[0] == 3)
                {
                    animationState.SetAnimation(0, "daiji", true);
                    currentGameLayerID = gameLayerContextAndIDMap[targetContext];
                    lastMoveOn = null;
                    OnAnswerCorrect();
                }
                else
                {
                    animationState.SetAnimation(0, "xiachen", false);
                    targetContext.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                    PlaySoundHuliDiaoxiaShui();
                    OnAnswerError();
                }
            };
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_zuo", false).Complete += finishHandle;
            hutao_spine.transform.DOMove(targetContext.transform.position, 0.75f);
        }

        /// <summary>
        /// Falling-into-water sound, played on every wrong move.
        /// </summary>
        public void PlaySoundHuliDiaoxiaShui()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4HuliDiaoxiaShui", false, 1);
        }

        /// <summary>
        /// Same flow for a downward move; code 4 counts as correct.
        /// </summary>
        public void OnMoveDownGame(GameObject targetContext)
        {
            lastMoveOn = targetContext;
            PlaySoundHuliTiao();
            HideGameProgressTip();
            Spine.AnimationState.TrackEntryDelegate finishHandle = null;
            finishHandle = (v) =>
            {
                Spine.AnimationState animationState = hutao_spine.GetComponent<SkeletonGraphic>().AnimationState;
                animationState.Complete -= finishHandle;
                if (checkIsLast(targetContext))
                {
                    return;
                }
                // Only code 4 at the front of inputIDs accepts a downward step.
                if (inputIDs[0] == 4)
                {
                    animationState.SetAnimation(0, "daiji", true);
                    currentGameLayerID = gameLayerContextAndIDMap[targetContext];
                    lastMoveOn = null;
                    OnAnswerCorrect();
                }
                else
                {
                    animationState.SetAnimation(0, "xiachen", false);
                    targetContext.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                    PlaySoundHuliDiaoxiaShui();
                    OnAnswerError();
                }
            };
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao_qian", false).Complete += finishHandle;
            hutao_spine.transform.DOMove(targetContext.transform.position, 0.75f);
        }


        /// <summary>
        /// The three OnChoiceGame methods only lock input.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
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
        /// Hides cursor1 and clears currentCursor, which also stops Update from re-showing it after
        /// a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// A non-empty inputIDs means the route continues: the front code is consumed and input
        /// reopens through RestartGame. An empty list ends the board and schedules feedback, the
        /// fade-out and NextGame.
        /// </summary>
        public void OnAnswerCorrect()
        {
            bool isLast = true; 
            if (inputIDs.Count>0)
            {
                isLast=false;
            }
            

            if (!isLast)
            {
                // Consumes the code just matched, so the next move is compared with the following
                // entry.
                inputIDs.RemoveAt(0);
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                RestartGame();
            }
            else
            {
                // End of board: re-introduction replay stops, the intro clip is cut off and the
                // cursor is hidden.
                isReIntroduce = false;
                reIntroduceTime = 0;
                StopSoundDetal();
                HideAllCursor();
                // PK mode records only the win; normal mode counts a correct board and clears any
                // retry so NextGame advances.
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    currectCount += 1;
                    ReAnswer = false;
                }
                // Timeline from this call: the correct sound and tick at 1 s, the fade-out at 2.5
                // s, and NextGame at 3.5 s.
                var delay = 1f;
                DelayDo(()=> {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
                },delay);
                var waitTime = 1.5f;
                DelayDo(() =>
                {

                    // The stones sink only when another board follows outside PK mode; for
                    // example, at gameLayer 3, 3 + 1 = 4 > 3, so board 3 stays up while the score
                    // is sent.
                    if ((gameLayer + 1) <= 3&&(!isPKModel))
                    {
                    DoGameFadeOut();
                    }


                    var delayNext = 1f;
                    DelayDo(() =>
                    {
                        NextGame();
                    },delayNext);
                }, delay + waitTime);
            }
        }

        /// <summary>
        /// Clears the board: the piece is moved far off-screen along x and every stone of the
        /// current board plays "xiachen", except lastMoveOn. After a wrong move that stone is
        /// already sinking and is not restarted; after a finished board lastMoveOn is null, so all
        /// stones sink.
        /// </summary>
        public void DoGameFadeOut()
        {
            // Setting x to float.MaxValue puts the piece outside any visible area without
            // deactivating it.
            hutao_spine.transform.localPosition = new Vector3(float.MaxValue, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L4ShikuaiLuoshui", false, 1);
            if (gameLayer == 1)
            {
                if (lastMoveOn != ti1_shijie_1_spine)
                {
                    ti1_shijie_1_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_2_spine)
                {
                    ti1_shijie_2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_3_spine)
                {
                    ti1_shijie_3_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_4_spine)
                {
                    ti1_shijie_4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_5_spine)
                {
                    ti1_shijie_5_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_6_spine)
                {
                    ti1_shijie_6_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_7_spine)
                {
                    ti1_shijie_7_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_8_spine)
                {
                    ti1_shijie_8_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti1_shijie_9_spine)
                {
                    ti1_shijie_9_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
            }
            else if (gameLayer == 2)
            {
                if (lastMoveOn != ti2_shijie_1_spine)
                {
                    ti2_shijie_1_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_2_spine)
                {
                    ti2_shijie_2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_3_spine)
                {
                    ti2_shijie_3_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_4_spine)
                {
                    ti2_shijie_4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_5_spine)
                {
                    ti2_shijie_5_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_6_spine)
                {
                    ti2_shijie_6_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_7_spine)
                {
                    ti2_shijie_7_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_8_spine)
                {
                    ti2_shijie_8_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_9_spine)
                {
                    ti2_shijie_9_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_10_spine)
                {
                    ti2_shijie_10_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_11_spine)
                {
                    ti2_shijie_11_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti2_shijie_12_spine)
                {
                    ti2_shijie_12_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
            }
            else if (gameLayer == 3)
            {
                if (lastMoveOn != ti3_shijie_1_spine)
                {
                    ti3_shijie_1_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_2_spine)
                {
                    ti3_shijie_2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_3_spine)
                {
                    ti3_shijie_3_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_4_spine)
                {
                    ti3_shijie_4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_5_spine)
                {
                    ti3_shijie_5_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_6_spine)
                {
                    ti3_shijie_6_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_7_spine)
                {
                    ti3_shijie_7_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_8_spine)
                {
                    ti3_shijie_8_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_9_spine)
                {
                    ti3_shijie_9_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_10_spine)
                {
                    ti3_shijie_10_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_11_spine)
                {
                    ti3_shijie_11_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_12_spine)
                {
                    ti3_shijie_12_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_13_spine)
                {
                    ti3_shijie_13_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_14_spine)
                {
                    ti3_shijie_14_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_15_spine)
                {
                    ti3_shijie_15_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
                if (lastMoveOn != ti3_shijie_16_spine)
                {
                    ti3_shijie_16_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiachen", false);
                }
            }
           
        }
        /// <summary>
        /// Wrong move: outside PK mode it counts an error and sets ReAnswer so NextGame replays the
        /// same board; in PK mode it records a loss. Timeline: the cross shows at once, the board
        /// fades at 1 s and NextGame runs at 3 s.
        /// </summary>
        public void OnAnswerError()
        {
            // Marks the board for a fresh start; StartGameN sets this flag again itself before
            // using it.
            isRestartGame = true;
            StopSoundDetal();

            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount += 1;
                ReAnswer = true;
            }

            // The error sound and the "cuo" cross play immediately, before the fade-out.
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
           {
               ox_spine.GetComponent<Animator>().Play("cuo");
           });
            // The wait is counted from the fade-out, which itself starts 1 s in; both branches use
            // 2 s.
            float waitToRestartGame = 2f;
            DelayDo(() =>
            {
                DoGameFadeOut();

                if (isPKModel)
                {
                    waitToRestartGame = 2f;
                }
                DelayDo(() =>
                {
                    NextGame();
                }, waitToRestartGame);
            }, 1f);
        }

        /// <summary>
        /// The hint action only logs; DoTipContent and StopTipContent are the points where hint
        /// content would be shown and removed.
        /// </summary>
        private void DoTipContent()
        {
            UnityEngine.Debug.Log("do tip content");
        }


        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }
        #endregion
        /// <summary>
        /// canChoice gates both click handling and arrow keys; only this method turns it back on.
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
        /// Returns a stone's skeleton to its setup pose and clears its animation tracks; it does
        /// nothing if the skeleton is not loaded.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Set once in Start from IsPKMode; NextGame, OnAnswerCorrect and OnAnswerError all branch
        /// on it.
        /// </summary>
        private bool isPKModel = false;
        /// <summary>
        /// Board index for PK mode, read from PkQuestionMgr; NextGame maps 1 and 2 directly and any
        /// other value to board 3.
        /// </summary>
        private int pkRound = 0;
        /// <summary>
        /// Reads the play mode from DataMgr: only Pk returns true, and then pkRound is fetched from
        /// PkQuestionMgr. Review, the day-task modes and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            var result = false;
            if (!result)
            {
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
            else
            {
                pkRound = 3;
                return true;
            }
        }
        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// The position is recorded only the first time an object is seen, so later calls keep
        /// passing that original position even if the object has moved. Each call adds a new
        /// DelayPlayer component to g.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, System.Action action)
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
        /// <summary>
        /// Variant that passes no stored position; it also adds a new DelayPlayer to g on each
        /// call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Every timed step in this class goes through here. Each call adds a new DelayPlayer
        /// component to this panel's GameObject, passing the action and the delay v, which callers
        /// treat as seconds.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// Stops the looping bubbling clip started in Start. DOTween.KillAll ends every active
        /// tween in the DOTween instance, not only this panel's, so pending piece moves cannot fire
        /// OnComplete after destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            SingletonMono<SoundMgr>.Instance.StopClip("T17L4ShuichiPaopaoSheng");
            DOTween.KillAll();
            OtherEx.Clear();
        }
        /// <summary>
        /// Input targets grouped by layer key. InitLayerChecks creates it empty, and the helpers
        /// below add, remove and search within the group selected by currentLayer.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Layer key of lastCheck, set by SetDefaultInputObject; −1 until then, and looking up −1
        /// in inputLayerChecks would throw.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Reference target for the nearest-target and direction searches.
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Half-angle of the cone GetNextInputObject searches; 60° gives a cosine of 0.5.
        /// </summary>
        private float angleOfCheck = 60f;
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }

        /// <summary>
        /// Creates the layer group on first use and skips duplicates, so each object appears at
        /// most once per layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> gameObjects = inputLayerChecks[layer];
            if (!gameObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer group that contains it, then stops searching.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the target in currentLayer closest to lastCheck, not to the argument, using
        /// squared distance to avoid a square root. A group with one entry returns null, since that
        /// entry can only be lastCheck.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            var minSqrDistance = float.MaxValue;
            GameObject result = null;
            if (gameObjects.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (var item in gameObjects)
                {
                    if (item != lastCheck)
                    {
                        Vector3 sub = item.transform.position - lastCheck.transform.position;
                        var sqrDisrance = Vector3.SqrMagnitude(sub);
                        if (sqrDisrance < minSqrDistance)
                        {
                            minSqrDistance = sqrDisrance;
                            result = item;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Makes g the reference target and selects its layer; if g is in no group, currentLayer
        /// and lastCheck keep their previous values, but currentChoiceTarget is still set.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the target nearest lastCheck, highlights it and drops the passed
        /// object from its group. If there is none, nothing is removed and null is returned.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);

            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck, false);

                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Finds the entry in layer group 1 closest to center, by squared distance; that group must
        /// exist, or the lookup throws.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPos = center.transform.position;
            float minSqrDistance = float.MaxValue;
            GameObject result = null;
            List<GameObject> gameObjects = inputLayerChecks[1];
            foreach (var item in gameObjects)
            {
                float sqrDistance = Vector3.SqrMagnitude(centerPos - item.transform.position);
                if (sqrDistance < minSqrDistance)
                {
                    minSqrDistance = sqrDistance;
                    result = item;
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the nearest target lying within 60° of the input direction. For input (1, 0, 0),
        /// an offset of (3, 4) normalises to (0.6, 0.8), dot 0.6 &gt; 0.5, and is accepted; an
        /// offset of (1, 2) gives a dot of about 0.447 and is rejected. With no candidate,
        /// lastCheck is returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> gameObjects = inputLayerChecks[currentLayer];

            float cos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minSqrDistance = float.MaxValue;
            GameObject result = null;
            foreach (var item in gameObjects)
            {
                if (item != lastCheck)
                {
                    Vector3 sub = item.transform.position - lastCheck.transform.position;
                    Vector3 subDirection = Vector3.Normalize(sub);
                    float check = Vector3.Dot(subDirection, inputDirection);
                    if (check > cos)
                    {
                        float sqrDisrance = Vector3.SqrMagnitude(sub);
                        if (sqrDisrance < minSqrDistance)
                        {
                            minSqrDistance = sqrDisrance;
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

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the premultiplied-alpha Spine shader to each object's SkeletonGraphic material;
        /// each object must have that component.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

/// <summary>
/// Stone containers for the three boards. The first StartGameN call hides its board's container for
/// the title delay, and every StartGameN shows it when the delay ends.
/// </summary>
public GameObject ti1shijie;
public GameObject ti2shijie;
public GameObject ti3shijie;

// 是否重新进入介绍阶段
private bool isReIntroduce = false;

// 重新进入介绍计时
private float reIntroduceTime = 0.0f;

// 游戏是否开始
private bool isGameStart = false;

// 记录最后一次移动到的上下文
private GameObject lastMoveOn;

// 是否可以选择
private bool canChoice;

public void ClearEvents()
{
}
    }
}
