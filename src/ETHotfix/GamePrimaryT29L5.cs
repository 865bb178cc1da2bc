/*
 * Runs a three-level maze game. The player steers a ship with the arrow keys or an on-screen
 * direction pad, fires lasers, and must reach an exit cell before a countdown ends while enemies
 * step through the maze. Start wires input and the pause hook, and ShowTitle waits four seconds
 * before calling NextGame. NextGame dispatches to StartGame1, StartGame2 or StartGame3, each of
 * which generates a Maze, lays rock walls, places the ship, exit area and enemies, then enables
 * input after a one-second staged intro. Update handles input, laser cooldown, the countdown and a
 * timed step in which MoveNext moves each enemy one cell and tests it against the ship. Arrive,
 * DestroyFeichuan or the timeout end a level through OnAnswerCorrect or OnAnswerError, which call
 * NextGame again: normal mode advances or repeats the level and finishes with GameOverSendScore,
 * while PK mode plays one level and reports the result to PkQuestionMgr.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using ETHotfix;
using Debug = UnityEngine.Debug;
using Solraro;
using Spine.Unity;
using Random = UnityEngine.Random;

namespace ETHotfix
{
    /// <summary>
    /// Members used here but not declared, such as timerCount, currectCount, errorCount, isPause,
    /// isTips, GetPause, RegisterGetPauseEvent and GameOverSendScore, come from GameBasePanel,
    /// since the class isn't partial.
    /// </summary>
    public class GamePrimaryT29L5 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Holds child images named "dui" and "cuo", whose material shaders Start replaces.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Start only checks that this object carries a MaskArea2 and logs an error when it
        /// doesn't.
        /// </summary>
        public GameObject particleArea;
        /// <summary>
        /// rockPreset1 is the prefab cloned twice for every closed cell side when a level's walls
        /// are built.
        /// </summary>
        public GameObject rockPreset1;
        public GameObject rockPreset2;
        public GameObject rockPreset3;
        /// <summary>
        /// Map roots for levels one to three. Each StartGame shows one root, parents that level's
        /// walls and enemies under it and resets it to the origin, and DoGameFadeOut slides it
        /// away.
        /// </summary>
        public GameObject ditu1Root;
        public GameObject ditu2Root;
        public GameObject ditu3Root;
        /// <summary>
        /// Exit trigger, placed half a cell to the right of the exit cell when a level starts.
        /// </summary>
        public GameObject correctArea;
        /// <summary>
        /// Failure banner shown when the ship is destroyed. It is restarted through its
        /// DOTweenAnimation and hidden two seconds later.
        /// </summary>
        public GameObject tiaozhanshibai;
        /// <summary>
        /// Success banner shown by OnAnswerCorrect for two seconds.
        /// </summary>
        public GameObject gongxiguoguan;
        /// <summary>
        /// Time-up banner shown instead of the failure banner when the countdown runs out.
        /// </summary>
        public GameObject shijiandao;
        /// <summary>
        /// Template for enemy explosions. DestryAEnemy clones it under the same parent and destroys
        /// the clone after five seconds.
        /// </summary>
        public GameObject enemyBaozha;
        /// <summary>
        /// Carries the on-screen direction pad whose hover handlers are wired in Start.
        /// </summary>
        public GameObject crossArea;
        /// <summary>
        /// Carries the tap area that fires a laser.
        /// </summary>
        public GameObject clickArea;

        /// <summary>
        /// Set in Start to the ship's GetInstanceID value.
        /// </summary>
        public int feichuanInstanceID = 0;

        /// <summary>
        /// Clip names for the level name, the level introduction and the choice-object entrance,
        /// played and stopped by the sound helpers below.
        /// </summary>
        string gamePrimaryNameString = "GamePrimaryNameT29L5";
        string gameIntroduceString = "PrimaryIntroduceT29L5";
        string choiceObjectString = "T7L4ChoiceItem";

        Stopwatch stopwatch = new Stopwatch ();

        private Canvas canvas;

        /// <summary>
        /// Delayed-action tracker behind most scheduled steps. It only advances when Update reaches
        /// its Update call, so its queued actions wait while the game is paused. OnDestroy calls
        /// StopAllState on it.
        /// </summary>
        public STimeStateTracker SDelayPlayer;

        /// <summary>
        /// Kept in a field so the same delegate is registered in Start. It sets Time.timeScale to 0
        /// while paused and back to 1 otherwise.
        /// </summary>
        System.Action<bool> onpauseEvent;

        /// <summary>
        /// Its velocity is zeroed at the top of every Update, so the ship keeps no speed from the
        /// physics step. Movement goes through the CharacterController instead.
        /// </summary>
        Rigidbody feichuanRigidbody;

        CrossAreaContent crossAreaContent;
        ClickContent clickAreaContent;

        // 当前允许输入的层
        private int gameLayer = 0;
        /// <summary>
        /// Recreated empty on every NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Squared world-space distance below which MoveNext treats an enemy as touching the ship.
        /// Start sets it to 0.7 in normal play and 1 in PK mode.
        /// </summary>
        float dst = 1f;
        /// <summary>
        /// Seconds the tip timer must reach before DoTipContent runs, provided isTips is set.
        /// </summary>
        float tipMaxTime = 10f;

        /// <summary>
        /// Outcome of the single PK level. The answer handlers write it, and the second NextGame
        /// call in PK mode reads it.
        /// </summary>
        private bool PKResult = false;

        /// <summary>
        /// When set, NextGame restarts the current level through RestartGame instead of advancing.
        /// Both answer handlers clear it in normal mode.
        /// </summary>
        private bool ReAnswer = false;

        // 提示答案
        private bool tip = false;

        /// <summary>
        /// Set once the tip has fired, so Update stops counting until ReTip or PauseTip clears it.
        /// </summary>
        private bool doTip = false;

        float tipCurrentTime = 0f;

        /// <summary>
        /// Marks that the PK level has been started, so the following NextGame call reports
        /// PKResult instead of starting another level.
        /// </summary>
        private bool playedPK = false;

        // 随机需要列出来的东西
        private List<GameObject> toShowList;

        // 当前选择的目标
        private GameObject currentChoiceTarget;

        // 当前使用的光标
        private GameObject currentCursor;

        // 序章
        private bool playPrologue = true;
        /// <summary>
        /// While set, the pad and tap handlers ignore input and Update returns right after
        /// advancing SDelayPlayer. Start clears it.
        /// </summary>
        private bool isPrologue = false;

        /// <summary>
        /// Cells of the current maze from the final NextSearch call. The code indexes them as x + y
        /// * mazeWidth.
        /// </summary>
        private List<Cell> cells;

        /// <summary>
        /// Size of one maze cell in map-root local units. Cell (x, y) sits at (x, y) * width +
        /// offset.
        /// </summary>
        private float width = 100f;

        private List<GameObject> tempWalls;
        /// <summary>
        /// Grid size of the current level. The StartGame methods overwrite it with 7x4, 8x5 and
        /// 9x6.
        /// </summary>
        private int mazeWidth = 8;
        private int mazeHeight = 6;

        public GameObject feichuan;

        /// <summary>
        /// Enemies still in play. enemysMoveID, enemysLastDir, enemysIDs and, once the intro
        /// callback has run, enemysBasePositions are parallel lists with the same indices, which is
        /// why DestryAEnemy removes one index from each.
        /// </summary>
        private List<GameObject> enemys;

        /// <summary>
        /// Cell each enemy stands in, or is tweening toward after its latest step.
        /// </summary>
        private List<Cell> enemysMoveID;

        /// <summary>
        /// Cells that can't be entered in the current enemy step. Update refills it with every
        /// enemy's cell. MoveNext then adds each free neighbour it finds, so an enemy processed
        /// later can't choose a cell an earlier one already found.
        /// </summary>
        private List<Cell> unMoveAbleIDs;
        private List<Vector3> enemysBasePositions;
        /// <summary>
        /// Unit direction of each enemy's previous step, zero before the first step. MoveNext uses
        /// it to avoid turning straight back.
        /// </summary>
        private List<Vector3> enemysLastDir;

        /// <summary>
        /// Instance IDs of the enemies, in the same order as enemys.
        /// </summary>
        [HideInInspector] public List<int> enemysIDs;

        /// <summary>
        /// Local position of cell (0, 0). Each StartGame replaces this default with its own value.
        /// </summary>
        public Vector3 offset = new Vector3(-400, -250f);

        public GameObject diji1;
        public GameObject diji2;
        public GameObject diji3;
        public GameObject diji4;
        /// <summary>
        /// Seconds between enemy steps, and also the length of each step's tween. The intro
        /// callbacks reset it to 1.
        /// </summary>
        private float enemyMoveTime = 1f;

        /// <summary>
        /// Seconds since the last enemy step.
        /// </summary>
        float caculateEnemyMoveTime = 0;

        /// <summary>
        /// Only the first level started in this panel's lifetime positions the exit teleporter and
        /// plays its entrance animation.
        /// </summary>
        bool isFirstGame = true;
        /// <summary>
        /// World position from which lasers are launched.
        /// </summary>
        public GameObject spwanPoint;
        /// <summary>
        /// Exit teleporter. Arrive flies the ship to it.
        /// </summary>
        public GameObject chuansongdian_spine;

        // 墙壁列表
        private List<GameObject> walls;
        /// <summary>
        /// Seconds elapsed in the current level. DoGameProgress resets it.
        /// </summary>
        private float currentCaculateTime;
        /// <summary>
        /// Countdown length, set to 40, 50 and 60 seconds by levels one to three.
        /// </summary>
        private float maxCaculateTime = 60.0f;
        /// <summary>
        /// Clip name replayed every 10 seconds by Update while isReIntroduce is set.
        /// </summary>
        private string introduceString = string.Empty;

        private bool isReIntroduce = false;

        private float reIntroduceTime;
        /// <summary>
        /// True from the end of a level's intro until the level is won, lost or timed out. It gates
        /// the countdown, the enemy steps, Arrive and DestroyFeichuan, so each level ends only
        /// once.
        /// </summary>
        private bool isGameStart = false;

        public float feichuanMoveSpeed = 300;

        /// <summary>
        /// Fetched from the ship by the first real move in MoveFeichuan, which also sets its
        /// stepOffset.
        /// </summary>
        CharacterController characterController;

        /// <summary>
        /// Arrow direction read on the previous frame. A key counts as held only while it matches
        /// this.
        /// </summary>
        Vector3 lastDir = Vector3.zero;

        /// <summary>
        /// Hold tracking: currentHodingTime accumulates while the same arrow stays down. Once it
        /// passes maxHodingTime (0.1 s), continuous movement begins and hasHold is set, so the key
        /// release doesn't add a nudge.
        /// </summary>
        bool isHolding = false;

        float currentHodingTime = 0f;
        float maxHodingTime = 0.1f;

        /// <summary>
        /// Amount per second by which addOnMoveSpeed grows while an arrow is held.
        /// </summary>
        float dFeichuanSpeed = 3f;

        /// <summary>
        /// Speed factor for continuous moves. Keyboard holds ramp it from 3.5 up to a cap of 5,
        /// while every on-screen pad hover sets it to 500.
        /// </summary>
        float addOnMoveSpeed = 0;

        bool hasHold = false;

        /// <summary>
        /// Laser template cloned for each shot.
        /// </summary>
        public GameObject jiguang;

        /// <summary>
        /// Seconds since the last keyboard shot. While the fire keys are up it is held at
        /// maxReActJiguangTime (0.5 s), so the first frame of a new press fires at once.
        /// </summary>
        float reActJiguangTime;
        float maxReActJiguangTime = 0.5f;
        /// <summary>
        /// Shows the whole seconds left in the countdown.
        /// </summary>
        public Text timeText;

        /// <summary>
        /// Particle effect played where the ship was destroyed. It is hidden and moved away three
        /// seconds later.
        /// </summary>
        public GameObject feichuanBaozhaTexiao;

        /// <summary>
        /// Input layer of lastCheck. SetDefaultInputObject sets it, and the nearest and next target
        /// searches read it.
        /// </summary>
        int currentLayer = -1;

        /// <summary>
        /// Master input switch, changed only by SetCanChoice and SetCannotChoice, which also enable
        /// or disable the tap and pad components.
        /// </summary>
        bool canChoice = false;

        /// <summary>
        /// PK level index from PkQuestionMgr. Values 1 and 2 pick those levels, and any other value
        /// picks level three.
        /// </summary>
        int pkRound = 0;

        /// <summary>
        /// Read once in Start from IsPKMode and then used for the rest of the session.
        /// </summary>
        bool isPKModel = false;

        /// <summary>
        /// Half-angle in degrees of the cone that GetNextInputObject searches, 60 degrees giving a
        /// cosine of 0.5.
        /// </summary>
        float angleOfCheck = 60f;

        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject, so repeated
        /// calls reuse the original spot.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        #region Private Method

        /// <summary>
        /// Plays the level introduction clip once at full volume, if a SoundMgr exists.
        /// StopSoundDetal stops the same clip.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(gameIntroduceString, false, 1f);
            }
        }

        /// <summary>
        /// Logs, then plays the choice-object entrance clip once.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(choiceObjectString, false, 1f);
            }
        }

        public void StopSoundDetal()
        {
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.StopClip(gameIntroduceString);
            }
        }

        /// <summary>
        /// Walks up the parents from this object's parent until one carries a Canvas, then caches
        /// it, so later calls return the cached Canvas without walking again.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;

                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    parent = parent.transform.parent;
                }

                canvas = parent.GetComponent<Canvas>();

                return canvas;
            }

            return canvas;
        }

        /// <summary>
        /// Sizes g to the whole screen in canvas units by dividing the pixel size by the canvas
        /// scale factor. For example, a 1920x1080 screen at scale 1.5 gives 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform tfm = g.GetComponent<RectTransform>();
            tfm.sizeDelta = new Vector2((float) Screen.width, (float) Screen.height) / getCanvas().scaleFactor;
        }

        protected override void Start()
        {
            // The ship gets a T29L5Feichuan component pointing back at this panel, and any
            // SphereCollider on it is destroyed.
            var u_feichuan = feichuan.AddComponent<T29L5Feichuan>();
            u_feichuan.instance = this;
            if (feichuan.GetComponent<SphereCollider>() != null)
            {
                GameObject.Destroy(feichuan.GetComponent<SphereCollider>());
            }

            // Each of the four hover handlers ignores input while paused, while input is disabled
            // or during the prologue. Otherwise it sets the pad speed and moves the ship in its
            // direction. The press and release handlers only log, and pressing starts disabled
            // until SetCanChoice enables it.
            crossAreaContent = crossArea.AddCrossAreaEvent().OnUpHover(
                () =>
                {
                    Debug.Log("up hover");
                    bool checkToReturn = false;
                    if (isPause)
                    {
                        checkToReturn = true;
                    }

                    if (!canChoice)
                    {
                        checkToReturn = true;
                    }

                    if (checkToReturn)
                    {
                        return;
                    }

                    if (isPrologue)
                    {
                        return;
                    }

                    // A pad hover moves at 500 times the frame time per call, far above the
                    // keyboard's 3.5 to 5. A hover in a new direction only turns the ship, as
                    // MoveFeichuan explains.
                    addOnMoveSpeed = 500;
                    MoveFeichuan(Vector3.up);
                }).OnDownHover(() =>
            {
                Debug.Log("down hover");
                bool checkToReturn = false;
                if (isPause)
                {
                    checkToReturn = true;
                }

                if (!canChoice)
                {
                    checkToReturn = true;
                }

                if (checkToReturn)
                {
                    return;
                }

                if (isPrologue)
                {
                    return;
                }

                addOnMoveSpeed = 500;
                MoveFeichuan(Vector3.down);
            }).OnRightHover(() =>
            {
                Debug.Log("right hover");
                bool checkToReturn = false;
                if (isPause)
                {
                    checkToReturn = true;
                }

                if (!canChoice)
                {
                    checkToReturn = true;
                }

                if (checkToReturn)
                {
                    return;
                }

                if (isPrologue)
                {
                    return;
                }

                addOnMoveSpeed = 500;
                MoveFeichuan(Vector3.right);
            }).OnLeftHover(
                () =>
                {
                    Debug.Log("left hover");
                    bool checkToReturn = false;
                    if (isPause)
                    {
                        checkToReturn = true;
                    }

                    if (!canChoice)
                    {
                        checkToReturn = true;
                    }

                    if (checkToReturn)
                    {
                        return;
                    }

                    if (isPrologue)
                    {
                        return;
                    }

                    addOnMoveSpeed = 500;
                    MoveFeichuan(Vector3.left);
                }).OnUpUp(() => { Debug.Log("up up"); }).OnUpPressed(() => { Debug.Log("up pressed"); })
                .OnDownUp(() => { Debug.Log("down up"); }).OnDownPressed(() => { Debug.Log("down pressed"); })
                .OnRightPressed(() => { Debug.Log("right pressed"); }).OnRightUp(() => { Debug.Log("right up"); })
                .OnLeftPressed(() => { Debug.Log("left pressed"); }).OnLeftUp(() => { Debug.Log("left up"); })
                .SetCanPress(false);

            // A tap passes the same gates as the pad and fires a laser like the keyboard fire
            // keys, but without their cooldown or firing sound.
            clickAreaContent = clickArea.AddClickEvent().OnClick(
                () =>
                {
                    bool checkToReturn = false;
                    if (isPause)
                    {
                        checkToReturn = true;
                    }

                    if (!canChoice)
                    {
                        checkToReturn = true;
                    }

                    if (checkToReturn)
                    {
                        return;
                    }

                    if (isPrologue)
                    {
                        return;
                    }

                    {
                        // The laser is inserted at the ship's sibling index, which moves the ship
                        // one slot later so it draws over the laser. It points along the ship's
                        // facing, travels 1200 units that way in 1.8 s at constant speed, and is
                        // destroyed when the tween completes.
                        var u_jiguang = Instantiate(jiguang, feichuan.transform.parent);
                        u_jiguang.SetActive(true);
                        u_jiguang.transform.position = spwanPoint.transform.position;
                        u_jiguang.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());

                        u_jiguang.transform.up = feichuan.transform.right;
                        float time = 1.8f;
                        u_jiguang.transform.DOLocalMove(u_jiguang.transform.localPosition + feichuan.transform.right * 1200,
                                time)
                            .SetEase(Ease.Linear).OnComplete(() =>
                            {
                                if (u_jiguang != null)
                                {
                                    Destroy(u_jiguang);
                                }
                            });
                    }
                });

            feichuanInstanceID = feichuan.GetInstanceID();
            feichuanRigidbody = feichuan.GetComponent<Rigidbody>();

            // A fresh tracker is created on every Start. Everything scheduled through it depends
            // on Update advancing it.
            SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // Replaces the shaders on the tick and cross images' materials with the named UI
            // shaders.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // The pause delegate is registered before base.Start runs.
            onpauseEvent = new Action<bool>((ispause =>
            {
                if (ispause)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                }
            }));
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();

            isPrologue = false;

            InitLayerChecks();


            // PK mode is decided once here, and it also sets the collision threshold dst.
            isPKModel = IsPKMode();
            if (!isPKModel)
            {
                dst = 0.7f;
            }
            else
            {
                dst = 1f;
            }

            // The title sequence ends by calling NextGame, which starts the first level.
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)")
                ;
        }

        /// <summary>
        /// Shows the title, starts the looping background music at 0.48 volume and plays the
        /// level-name clip. Four seconds later, on SDelayPlayer, it swaps to the game content and
        /// calls NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(gamePrimaryNameString, false, 1f);
            }

            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        /// <summary>
        /// Has no body. ShowTitle calls it just before NextGame.
        /// </summary>
        public void InitAllGameStates()
        {
        }


        /// <summary>
        /// Central dispatcher after the title and after every level result. In normal mode it
        /// increments gameLayer, starts levels 1 to 3 and calls GameOverSendScore once the value
        /// passes 3. OnAnswerError decrements gameLayer first, so the same level is rebuilt. In PK
        /// mode the first call starts the level chosen by pkRound, and the second call reports
        /// PKResult.
        /// </summary>
        public void NextGame()
        {
            remapCursor = new Dictionary<GameObject, GameObject>();

            // A running tip timer is restarted from zero.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }


            // ReAnswer takes priority over both modes and restarts the current level in place.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;

                    // pkRound 1 and 2 select those levels, and every other value falls through to
                    // level three. gameLayer is set directly so the movement bounds and fade-out
                    // match the chosen level.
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
                    // Second PK call: only the single level's result is passed on, and no further
                    // level is started here.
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
                // Normal mode: for example, after level 2 is won gameLayer becomes 3. After level
                // 3 is won it becomes 4, and the game ends with GameOverSendScore.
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

        /// <summary>
        /// Resumes the current level without rebuilding the maze. It replays the intro clip, clears
        /// ReAnswer, re-enables input, restarts the tip timer and resets the countdown through
        /// AfterGameInit.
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
        /// Moves cursor1 onto the target, shifted by (100, -80) in local units, starts its "isPlay"
        /// animation and records the target as the current choice. SetAsLastSibling makes the
        /// target draw above its siblings.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                // 播放音效
                SoundMgr.Instance.PlayEffectConfirm();
            }

            currentCursor = cursor1;
            // 将光标设置到想要设置的目标
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            currentChoiceTarget = defaultTarget;

            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Resets the countdown for the current level.
        /// </summary>
        public void DoGameProgress()
        {
            currentCaculateTime = 0;
        }

        /// <summary>
        /// Runs at the end of each level intro and from RestartGame. It resets the countdown,
        /// restarts the tip timer and enables input.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// 随机一个目标列表
        /// </summary>
        /// <param name="gameObjects">初始化坐标列表,会乱序</param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Positions are captured before shuffling so they can be handed back out afterwards.
            List<Vector3> randomData = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                randomData.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();

            // j is decremented and incremented again on every pass, so it stays 0. The loop
            // therefore runs until gameObjects is empty, with i tracking the remaining count. For
            // three items, picks come from ranges of 3, 2 and 1. The caller's list is left empty.
            for (int i = gameObjects.Count, j = 0; j < gameObjects.Count; i--, j--, j++)
            {
                int rdpos = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[rdpos]);
                gameObjects.RemoveAt(rdpos);
            }

            // The shuffled objects are moved onto the saved positions in order, so the set of
            // positions is unchanged and only which object sits where changes.
            for (int i = 0; i < randomData.Count; i++)
            {
                toShowList[i].transform.position = randomData[i];
            }
        }

        /// <summary>
        /// Has no body.
        /// </summary>
        private void prologue()
        {
        }

        /// <summary>
        /// isReview一定是false
        /// </summary>
        public void StartGame1()
        {
            // Builds level one on a 7x4 grid with a 40-second limit. Only this level's map root is
            // shown.
            ditu1Root.SetActive(true);
            ditu2Root.SetActive(false);
            ditu3Root.SetActive(false);

            maxCaculateTime = 40;

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L5FeichuanFei", false, 0.5f);

            // Enemies and the ship are parked far outside the map (x = 99999) until the delayed
            // placement below. The map root is brought back to the origin after a previous
            // fade-out slid it away.
            diji1.transform.localPosition = new Vector3(99999, 0, 0);
            diji2.transform.localPosition = new Vector3(99999, 0, 0);
            diji3.transform.localPosition = new Vector3(99999, 0, 0);
            diji4.transform.localPosition = new Vector3(99999, 0, 0);
            ditu1Root.transform.localPosition = new Vector3(0, 0, 0);
            // A new walls list is created rather than clearing the old one, because a pending
            // DoGameFadeOut still holds the previous level's list and destroys those walls when
            // its tween ends.
            walls = new List<GameObject>();

            feichuan.transform.localPosition = new Vector3(99999, 0, 0);
            feichuan.transform.localScale = new Vector3(1, 1, 1);
            feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
            feichuan.SetActive(true);
            // The teleporter's entrance animation is followed a second later by its looping idle
            // animation.
            if (isFirstGame)
            {
                chuansongdian_spine.transform.localPosition = new Vector3(573.5f, -31, 0);
                chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SDelayPlayer.DelayDo(() =>
                {
                    chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdian",
                        true);
                }, 1f);

                isFirstGame = false;
            }

            Vector3 feichuanPosition = Vector3.zero;

            Vector3 correctAreaPosition = Vector3.zero;

            // Switches off repeated introductions, stops the tip timer and plays the intro clip
            // before the maze is built.
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            // Passed by reference to each NextSearch call of this level's maze.
            List<Cell> ignoreCells = new List<Cell>();

            // Level-one layout: 100-unit cells, with cell (0, 0) at local (-300, -140). For
            // example, cell (2, 1) centres at (-100, -40).
            width = 100;
            offset = new Vector3(-300f, -140);
            mazeWidth = 7;
            mazeHeight = 4;
            Maze maze = new Maze(mazeWidth, mazeHeight);
            // The start cell is in column 0 at a random row, and the exit is in column 6 at the
            // mirrored row: with 4 rows, toY = 1 gives beginY = 2. The wall loop below treats
            // (toX, toY) as the ship's start and (beginX, beginY) as the exit.
            int toX = 0;
            int toY = Random.Range(0, mazeHeight);
            int beginX = 6;
            int beginY = mazeHeight - 1 - toY;
            maze.BeginSearchMaze(toX, toY, beginX, beginY);
            // NextSearch is called repeatedly until it reports isFinish. cells keeps the list from
            // the last call.
            while (true)
            {
                bool isFinish = false;
                Cell last = null;
                cells = maze.NextSearch(ref isFinish, out last, ref ignoreCells);
                if (isFinish)
                {
                    break;
                }
            }

            var parentGameObject = ditu1Root;
            //需要用到的墙的预设体 
            tempWalls = new List<GameObject>();
            // Each closed side of a cell gets two rock clones a quarter cell either side of that
            // side's midpoint. For example, a closed right side of cell (2, 1) places rocks at
            // (-50, -65) and (-50, -15).
            for (int i = 0; i < cells.Count; i++)
            {
                Cell current = cells[i];
                // mapBegin and mapEnd compare the flat index x + y * mazeWidth with the start and
                // exit cells.
                bool mapBegin = toX + toY * mazeWidth == i ? true : false;
                bool mapEnd = beginX + beginY * mazeWidth == i ? true : false;

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.right && !mapEnd)
                {
                    Vector3 center1 = new Vector3(current.x + 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x + 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapEnd)
                {
                    correctAreaPosition = new Vector3(current.x + 0.5f, current.y, 0) * width + offset;
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.left && !mapBegin)
                {
                    Vector3 center1 = new Vector3(current.x - 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x - 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;


                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapBegin)
                {
                    feichuanPosition = new Vector3(current.x, current.y, 0) * width + offset;
                }


                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.up)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y + 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y + 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.down)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y - 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y - 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;
                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    walls.Add(wall1);
                    walls.Add(wall2);
                }
            }

            // All per-enemy lists are recreated for the new level.
            enemys = new List<GameObject>();
            enemysMoveID = new List<Cell>();
            enemysBasePositions = new List<Vector3>();
            unMoveAbleIDs = new List<Cell>();
            enemysLastDir = new List<Vector3>();
            enemysIDs = new List<int>();

            // Integer Random.Range excludes its upper bound, so there are 2 to 4 enemies. diji1
            // and diji2 are used in every case, and diji3 and diji4 are added for counts of 3 and
            // 4.
            int enemyCount = Random.Range(2, 5);
            if (enemyCount >= 2)
            {
                enemys.Add(diji1);
                diji1.SetActive(true);
                enemys.Add(diji2);
                diji2.SetActive(true);

                // Enemies are reparented under the map root so they share its coordinates and
                // slide out with it.
                diji1.transform.parent = parentGameObject.transform;
                diji2.transform.parent = parentGameObject.transform;
            }

            if (enemyCount >= 3)
            {
                enemys.Add(diji3);
                diji3.SetActive(true);

                diji3.transform.parent = parentGameObject.transform;
            }

            if (enemyCount == 4)
            {
                enemys.Add(diji4);
                diji4.SetActive(true);

                diji4.transform.parent = parentGameObject.transform;
            }

            int moveLength = cells.Count / (enemyCount + 2);

            List<Vector3> spwanPositions = new List<Vector3>();

            // Spawn cells cluster around the grid centre (3, 2). Random.Range(2, 4) yields 2 or 3,
            // so here slots 1 and 3 sit in column 2, slots 2 and 4 in column 4, rows above are 3
            // or 2 and rows below are 1 or 2.
            int posTox = mazeWidth / 2;
            int posToy = mazeHeight / 2;

            // 飞船自己占了一个
            int xFeichuan = posTox;
            int yFeichuan = posToy;

            int pos1x = posTox - posTox / Random.Range(2, 4);
            int pos1y = posToy + posToy / Random.Range(2, 4);

            int pos2x = posTox + posTox / Random.Range(2, 4);
            int pos2y = posToy + posToy / Random.Range(2, 4);

            int pos3x = posTox - posTox / Random.Range(2, 4);
            int pos3y = posToy - posToy / Random.Range(2, 4);

            // Slot 3 shares slot 1's column, so its row is re-rolled until the two rows differ;
            // slot 4 is handled the same way against slot 2. The four slots therefore never share
            // a cell.
            while (pos3y == pos1y)
            {
                pos3y = posToy - posToy / Random.Range(2, 4);
            }

            int pos4x = posTox + posTox / Random.Range(2, 4);
            int pos4y = posToy - posToy / Random.Range(2, 4);

            while (pos4y == pos2y)
            {
                pos4y = posToy - posToy / Random.Range(2, 4);
            }


            List<int> movePathx = new List<int>();
            List<int> movePathy = new List<int>();
            movePathx.Add(pos1x);
            movePathx.Add(pos2x);
            movePathx.Add(pos3x);
            movePathx.Add(pos4x);

            movePathy.Add(pos1y);
            movePathy.Add(pos2y);
            movePathy.Add(pos3y);
            movePathy.Add(pos4y);
            // Each slot is swapped with a random slot, moving x and y together, so which enemies
            // get which spawn cells varies.
            for (int i = 0; i < 4; i++)
            {
                int rdpos = Random.Range(0, 4);
                int temp = movePathx[rdpos];
                movePathx[rdpos] = movePathx[i];
                movePathx[i] = temp;

                int temp2 = movePathy[rdpos];
                movePathy[rdpos] = movePathy[i];
                movePathy[i] = temp2;
            }

            // The first enemys.Count slots are used. Each enemy's spawn cell becomes its current
            // cell and is marked as taken, and its previous direction starts at zero.
            for (int i = 0; i < enemys.Count; i++)
            {
                Cell cell = cells[movePathx[i] + movePathy[i] * mazeWidth];
                spwanPositions.Add(new Vector3(cell.x, cell.y, 0) * width + offset);
                enemysMoveID.Add(cell);
                unMoveAbleIDs.Add(cell);
                enemysLastDir.Add(Vector3.zero);
                enemysIDs.Add(enemys[i].GetInstanceID());
            }

            // Intro timeline on SDelayPlayer. At 0 s the ship, exit area and enemies are placed
            // and play their entrance animations. At 0.5 s the ship plays its ignition animation.
            // At 1 s everything idles, timers reset, isGameStart is set and AfterGameInit enables
            // input.
            float reverseMoveTime = 0f;

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.transform.localPosition = feichuanPosition;
                correctArea.transform.localPosition = correctAreaPosition;
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);


                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];
                    enemy.transform.localPosition = spwanPositions[i];
                    // enemysBasePositions is filled only here, so it lines up with enemys only
                    // after this callback has run.
                    enemysBasePositions.Add(spwanPositions[i]);

                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);
                }
            }, reverseMoveTime);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dianhuo", false);
            }, reverseMoveTime + 0.5f);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];

                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }

                caculateEnemyMoveTime = 0;
                enemyMoveTime = 1;
                isGameStart = true;
                // The laser cooldown starts full, so the first fire press of the level shoots at
                // once.
                reActJiguangTime = maxReActJiguangTime;
                AfterGameInit(1, false);
            }, reverseMoveTime + 1f);
        }

        /// <summary>
        /// Moves enemy id one cell. Each neighbour that the current cell opens onto, that lies
        /// inside the grid and that isn't already taken becomes a candidate and is marked taken at
        /// once. One candidate is then chosen and tweened to over moveTime. Afterwards the enemy is
        /// tested against the ship.
        /// </summary>
        public void MoveNext(int id, float moveTime)
        {
            GameObject enemy = enemys[id];
            Cell mycell = enemysMoveID[id];
            int x = mycell.x;
            int y = mycell.y;
            List<Cell> nextMoveID = new List<Cell>();
            Vector3 position = enemysBasePositions[id];
            // Neighbours are looked up in cells at toY * mazeWidth + toX, for example (x + 1, y)
            // for the right side.
            if (mycell.right && x + 1 < mazeWidth)
            {
                int toX = x + 1;
                int toY = y;
                Cell cell = cells[toY * mazeWidth + toX];
                Vector3 next = new Vector3(cell.x, cell.y, 0) * width + offset;
                if (!unMoveAbleIDs.Contains(cell))
                {
                    nextMoveID.Add(cell);
                    unMoveAbleIDs.Add(cell);
                }
            }

            if (mycell.left && x - 1 >= 0)
            {
                int toX = x - 1;
                int toY = y;
                Cell cell = cells[toY * mazeWidth + toX];
                Vector3 next = new Vector3(cell.x, cell.y, 0) * width + offset;
                if (!unMoveAbleIDs.Contains(cell))
                {
                    nextMoveID.Add(cell);
                    unMoveAbleIDs.Add(cell);
                }
            }

            if (mycell.up && y + 1 < mazeHeight)
            {
                int toX = x;
                int toY = y + 1;
                Cell cell = cells[toY * mazeWidth + toX];
                Vector3 next = new Vector3(cell.x, cell.y, 0) * width + offset;
                if (!unMoveAbleIDs.Contains(cell))
                {
                    nextMoveID.Add(cell);
                    unMoveAbleIDs.Add(cell);
                }
            }

            if (mycell.down && y - 1 >= 0)
            {
                int toX = x;
                int toY = y - 1;
                Cell cell = cells[toY * mazeWidth + toX];
                Vector3 next = new Vector3(cell.x, cell.y, 0) * width + offset;
                if (!unMoveAbleIDs.Contains(cell))
                {
                    nextMoveID.Add(cell);
                    unMoveAbleIDs.Add(cell);
                }
            }

            Vector3 localPosition = enemy.transform.localPosition;
            Vector3 lastDir = enemysLastDir[id];
            // 如果至少有1个可以走的
            if (nextMoveID.Count > 0)
            {
                // 不能走上个点
                if (nextMoveID.Count > 1)
                {
                    // With two or more candidates, the first one lying exactly opposite the
                    // previous step (dot product of -1) is dropped, so an enemy with another
                    // option doesn't turn back. A lone candidate is kept even if it reverses. The
                    // direction is measured from the enemy's current local position.
                    for (int i = 0; i < nextMoveID.Count; i++)
                    {
                        Cell cell = nextMoveID[i];
                        Vector3 next = new Vector3(cell.x, cell.y, 0) * width + offset;
                        Vector3 dir = Vector3.Normalize(next - localPosition);
                        if (Vector3.Dot(dir, lastDir) == -1)
                        {
                            nextMoveID.RemoveAt(i);
                            break;
                        }
                    }
                }

                // A remaining candidate is picked at random and becomes the enemy's cell. The
                // sprite is turned to face it, its direction is stored, and a linear tween moves
                // it there. With no candidates the enemy stays where it is.
                int randomIndex = Random.Range(0, nextMoveID.Count);
                Cell move = nextMoveID[randomIndex];
                Vector3 pos = new Vector3(move.x, move.y, 0) * width + offset;
                enemysMoveID[id] = move;
                enemy.transform.right = pos - localPosition;
                enemysLastDir[id] = Vector3.Normalize(pos - localPosition);
                enemy.transform.DOLocalMove(pos, moveTime).SetEase(Ease.Linear);
            }

            // The collision test runs once per step, comparing the squared world distance between
            // enemy and ship with dst. A hit ends the level through DestroyFeichuan.
            if (Vector3.SqrMagnitude(enemy.transform.position - feichuan.transform.position) < dst)
            {
                DestroyFeichuan();
            }
        }

        /// <summary>
        /// Builds level two the same way as StartGame1, on an 8x5 grid with a 50-second limit. Cell
        /// (0, 0) is at (-380, -190), the exit is in column 7, and entities are parked at x = 10000
        /// until placed.
        /// </summary>
        public void StartGame2()
        {
            ditu1Root.SetActive(false);
            ditu2Root.SetActive(true);
            ditu3Root.SetActive(false);

            maxCaculateTime = 50;

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L5FeichuanFei", false, 0.5f);

            diji1.transform.localPosition = new Vector3(10000, 0, 0);
            diji2.transform.localPosition = new Vector3(10000, 0, 0);
            diji3.transform.localPosition = new Vector3(10000, 0, 0);
            diji4.transform.localPosition = new Vector3(10000, 0, 0);
            ditu2Root.transform.localPosition = new Vector3(0, 0, 0);
            walls = new List<GameObject>();


            feichuan.transform.localPosition = new Vector3(10000, 0, 0);
            feichuan.transform.localScale = new Vector3(1, 1, 1);
            feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
            feichuan.SetActive(true);
            if (isFirstGame)
            {
                chuansongdian_spine.transform.localPosition = new Vector3(573.5f, -31, 0);
                chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SDelayPlayer.DelayDo(() =>
                {
                    chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdian",
                        true);
                }, 1f);

                isFirstGame = false;
            }

            Vector3 feichuanPosition = Vector3.zero;

            Vector3 correctAreaPosition = Vector3.zero;

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            List<Cell> ignoreCells = new List<Cell>();

            width = 100;


            // For example, with toY = 3 on 5 rows the ship starts at cell (0, 3), at local (-380,
            // 110), and the exit is cell (7, 1).
            offset = new Vector3(-380f, -190f);
            mazeWidth = 8;
            mazeHeight = 5;
            Maze maze = new Maze(mazeWidth, mazeHeight);
            int toX = 0;
            int toY = Random.Range(0, mazeHeight);
            int beginX = 7;
            int beginY = mazeHeight - 1 - toY;
            maze.BeginSearchMaze(toX, toY, beginX, beginY);
            while (true)
            {
                bool isFinish = false;
                Cell last = null;
                cells = maze.NextSearch(ref isFinish, out last, ref ignoreCells);
                if (isFinish)
                {
                    break;
                }
            }

            var parentGameObject = ditu2Root;
            //需要用到的墙的预设体 
            tempWalls = new List<GameObject>();
            for (int i = 0; i < cells.Count; i++)
            {
                Cell current = cells[i];
                bool mapBegin = toX + toY * mazeWidth == i ? true : false;
                bool mapEnd = beginX + beginY * mazeWidth == i ? true : false;

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.right && !mapEnd)
                {
                    Vector3 center1 = new Vector3(current.x + 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x + 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapEnd)
                {
                    correctAreaPosition = new Vector3(current.x + 0.5f, current.y, 0) * width + offset;
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.left && !mapBegin)
                {
                    Vector3 center1 = new Vector3(current.x - 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x - 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;


                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapBegin)
                {
                    feichuanPosition = new Vector3(current.x, current.y, 0) * width + offset;
                }


                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.up)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y + 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y + 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.down)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y - 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y - 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;
                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    walls.Add(wall1);
                    walls.Add(wall2);
                }
            }

            enemys = new List<GameObject>();
            enemysMoveID = new List<Cell>();
            enemysBasePositions = new List<Vector3>();
            unMoveAbleIDs = new List<Cell>();
            enemysLastDir = new List<Vector3>();
            enemysIDs = new List<int>();

            // Two to four enemies, as in level one.
            int enemyCount = Random.Range(2, 5);
            if (enemyCount >= 2)
            {
                enemys.Add(diji1);
                diji1.SetActive(true);
                enemys.Add(diji2);
                diji2.SetActive(true);

                diji1.transform.parent = parentGameObject.transform;
                diji2.transform.parent = parentGameObject.transform;
            }

            if (enemyCount >= 3)
            {
                enemys.Add(diji3);
                diji3.SetActive(true);

                diji3.transform.parent = parentGameObject.transform;
            }

            if (enemyCount == 4)
            {
                enemys.Add(diji4);
                diji4.SetActive(true);

                diji4.transform.parent = parentGameObject.transform;
            }

            int moveLength = cells.Count / (enemyCount + 2);

            List<Vector3> spwanPositions = new List<Vector3>();

            // Centre is (4, 2): slots 1 and 3 use column 2 or 3, slots 2 and 4 use column 6 or 5,
            // rows above are 3 or 2 and rows below are 1 or 2.
            int posTox = mazeWidth / 2;
            int posToy = mazeHeight / 2;

            // 飞船自己占了一个
            int xFeichuan = posTox;
            int yFeichuan = posToy;

            int pos1x = posTox - posTox / Random.Range(2, 4);
            int pos1y = posToy + posToy / Random.Range(2, 4);

            int pos2x = posTox + posTox / Random.Range(2, 4);
            int pos2y = posToy + posToy / Random.Range(2, 4);

            int pos3x = posTox - posTox / Random.Range(2, 4);
            int pos3y = posToy - posToy / Random.Range(2, 4);

            while (pos3y == pos1y)
            {
                pos3y = posToy - posToy / Random.Range(2, 4);
            }

            int pos4x = posTox + posTox / Random.Range(2, 4);
            int pos4y = posToy - posToy / Random.Range(2, 4);

            while (pos4y == pos2y)
            {
                pos4y = posToy - posToy / Random.Range(2, 4);
            }


            List<int> movePathx = new List<int>();
            List<int> movePathy = new List<int>();
            movePathx.Add(pos1x);
            movePathx.Add(pos2x);
            movePathx.Add(pos3x);
            movePathx.Add(pos4x);

            movePathy.Add(pos1y);
            movePathy.Add(pos2y);
            movePathy.Add(pos3y);
            movePathy.Add(pos4y);
            for (int i = 0; i < 4; i++)
            {
                int rdpos = Random.Range(0, 4);
                int temp = movePathx[rdpos];
                movePathx[rdpos] = movePathx[i];
                movePathx[i] = temp;

                int temp2 = movePathy[rdpos];
                movePathy[rdpos] = movePathy[i];
                movePathy[i] = temp2;
            }

            for (int i = 0; i < enemys.Count; i++)
            {
                Cell cell = cells[movePathx[i] + movePathy[i] * mazeWidth];
                spwanPositions.Add(new Vector3(cell.x, cell.y, 0) * width + offset);
                enemysMoveID.Add(cell);
                unMoveAbleIDs.Add(cell);
                enemysLastDir.Add(Vector3.zero);
                enemysIDs.Add(enemys[i].GetInstanceID());
            }

            float reverseMoveTime = 0f;

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.transform.localPosition = feichuanPosition;
                correctArea.transform.localPosition = correctAreaPosition;
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];
                    enemy.transform.localPosition = spwanPositions[i];
                    enemysBasePositions.Add(spwanPositions[i]);
                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);
                }
            }, reverseMoveTime);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dianhuo", false);
            }, reverseMoveTime + 0.5f);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];

                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }

                caculateEnemyMoveTime = 0;
                enemyMoveTime = 1;
                isGameStart = true;
                reActJiguangTime = maxReActJiguangTime;
                AfterGameInit(2, false);
            }, reverseMoveTime + 1f);
        }

        /// <summary>
        /// Builds level three the same way on a 9x6 grid with a 60-second limit. Cell (0, 0) is at
        /// (-395, -240), the exit is in column 8, and all four enemies are used.
        /// </summary>
        public void StartGame3()
        {
            ditu1Root.SetActive(false);
            ditu2Root.SetActive(false);
            ditu3Root.SetActive(true);
            maxCaculateTime = 60;

            SingletonMono<SoundMgr>.Instance.PlayClip("T29L5FeichuanFei", false, 0.5f);

            diji1.transform.localPosition = new Vector3(10000, 0, 0);
            diji2.transform.localPosition = new Vector3(10000, 0, 0);
            diji3.transform.localPosition = new Vector3(10000, 0, 0);
            diji4.transform.localPosition = new Vector3(10000, 0, 0);
            ditu3Root.transform.localPosition = new Vector3(0, 0, 0);
            walls = new List<GameObject>();


            feichuan.transform.localPosition = new Vector3(10000, 0, 0);
            feichuan.transform.localScale = new Vector3(1, 1, 1);
            feichuan.transform.eulerAngles = new Vector3(0, 0, 0);
            feichuan.SetActive(true);
            if (isFirstGame)
            {
                chuansongdian_spine.transform.localPosition = new Vector3(573.5f, -31, 0);
                chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SDelayPlayer.DelayDo(() =>
                {
                    chuansongdian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdian",
                        true);
                }, 1f);
                isFirstGame = false;
            }

            Vector3 feichuanPosition = Vector3.zero;

            Vector3 correctAreaPosition = Vector3.zero;

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            List<Cell> ignoreCells = new List<Cell>();

            width = 100;


            offset = new Vector3(-395f, -240f);
            mazeWidth = 9;
            mazeHeight = 6;
            Maze maze = new Maze(mazeWidth, mazeHeight);
            int toX = 0;
            int toY = Random.Range(0, mazeHeight);
            int beginX = 8;
            int beginY = mazeHeight - 1 - toY;
            maze.BeginSearchMaze(toX, toY, beginX, beginY);
            while (true)
            {
                bool isFinish = false;
                Cell last = null;
                cells = maze.NextSearch(ref isFinish, out last, ref ignoreCells);
                if (isFinish)
                {
                    break;
                }
            }

            var parentGameObject = ditu3Root;
            //需要用到的墙的预设体 
            tempWalls = new List<GameObject>();
            for (int i = 0; i < cells.Count; i++)
            {
                Cell current = cells[i];
                bool mapBegin = toX + toY * mazeWidth == i ? true : false;
                bool mapEnd = beginX + beginY * mazeWidth == i ? true : false;

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.right && !mapEnd)
                {
                    Vector3 center1 = new Vector3(current.x + 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x + 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapEnd)
                {
                    correctAreaPosition = new Vector3(current.x + 0.5f, current.y, 0) * width + offset;
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.left && !mapBegin)
                {
                    Vector3 center1 = new Vector3(current.x - 0.5f, current.y - 0.25f, 0) * width +
                                      offset;
                    Vector3 center2 = new Vector3(current.x - 0.5f, current.y + 0.25f, 0) * width +
                                      offset;
                    GameObject prototype = rockPreset1;


                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }
                else if (mapBegin)
                {
                    feichuanPosition = new Vector3(current.x, current.y, 0) * width + offset;
                }


                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.up)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y + 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y + 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;

                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall2.transform.localPosition = center2;

                    walls.Add(wall1);
                    walls.Add(wall2);
                }

                //只是创建两个对称的障碍物，这个坐标代表的位置是中心点
                if (!current.down)
                {
                    Vector3 center1 = new Vector3(current.x - 0.25f, current.y - 0.5f, 0) * width + offset;
                    Vector3 center2 = new Vector3(current.x + 0.25f, current.y - 0.5f, 0) * width + offset;
                    GameObject prototype = rockPreset1;
                    GameObject wall1 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall1.transform.eulerAngles = new Vector3(0, 0, 90);
                    wall1.transform.localPosition = center1;
                    GameObject wall2 = GameObject.Instantiate(prototype, parentGameObject.transform);
                    wall2.transform.localPosition = center2;
                    wall2.transform.eulerAngles = new Vector3(0, 0, 90);
                    walls.Add(wall1);
                    walls.Add(wall2);
                }
            }

            enemys = new List<GameObject>();
            enemysMoveID = new List<Cell>();
            enemysBasePositions = new List<Vector3>();
            unMoveAbleIDs = new List<Cell>();
            enemysLastDir = new List<Vector3>();
            enemysIDs = new List<int>();

            // Level three fixes the enemy count at 4, so every branch below runs.
            int enemyCount = 4;
            if (enemyCount >= 2)
            {
                enemys.Add(diji1);
                diji1.SetActive(true);
                enemys.Add(diji2);
                diji2.SetActive(true);

                diji1.transform.parent = parentGameObject.transform;
                diji2.transform.parent = parentGameObject.transform;
            }

            if (enemyCount >= 3)
            {
                enemys.Add(diji3);
                diji3.SetActive(true);

                diji3.transform.parent = parentGameObject.transform;
            }

            if (enemyCount == 4)
            {
                enemys.Add(diji4);
                diji4.SetActive(true);

                diji4.transform.parent = parentGameObject.transform;
            }

            int moveLength = cells.Count / (enemyCount + 2);

            List<Vector3> spwanPositions = new List<Vector3>();

            // Centre is (4, 3). Both 3 / 2 and 3 / 3 round to 1, so the upper slots sit in row 4
            // and the lower ones in row 2, and the re-roll loops end at their first check.
            int posTox = mazeWidth / 2;
            int posToy = mazeHeight / 2;

            // 飞船自己占了一个
            int xFeichuan = posTox;
            int yFeichuan = posToy;

            int pos1x = posTox - posTox / Random.Range(2, 4);
            int pos1y = posToy + posToy / Random.Range(2, 4);

            int pos2x = posTox + posTox / Random.Range(2, 4);
            int pos2y = posToy + posToy / Random.Range(2, 4);

            int pos3x = posTox - posTox / Random.Range(2, 4);
            int pos3y = posToy - posToy / Random.Range(2, 4);

            while (pos3y == pos1y)
            {
                pos3y = posToy - posToy / Random.Range(2, 4);
            }

            int pos4x = posTox + posTox / Random.Range(2, 4);
            int pos4y = posToy - posToy / Random.Range(2, 4);

            while (pos4y == pos2y)
            {
                pos4y = posToy - posToy / Random.Range(2, 4);
            }


            List<int> movePathx = new List<int>();
            List<int> movePathy = new List<int>();
            movePathx.Add(pos1x);
            movePathx.Add(pos2x);
            movePathx.Add(pos3x);
            movePathx.Add(pos4x);

            movePathy.Add(pos1y);
            movePathy.Add(pos2y);
            movePathy.Add(pos3y);
            movePathy.Add(pos4y);
            for (int i = 0; i < 4; i++)
            {
                int rdpos = Random.Range(0, 4);
                int temp = movePathx[rdpos];
                movePathx[rdpos] = movePathx[i];
                movePathx[i] = temp;

                int temp2 = movePathy[rdpos];
                movePathy[rdpos] = movePathy[i];
                movePathy[i] = temp2;
            }

            for (int i = 0; i < enemys.Count; i++)
            {
                Cell cell = cells[movePathx[i] + movePathy[i] * mazeWidth];
                spwanPositions.Add(new Vector3(cell.x, cell.y, 0) * width + offset);
                enemysMoveID.Add(cell);
                unMoveAbleIDs.Add(cell);
                enemysLastDir.Add(Vector3.zero);
                enemysIDs.Add(enemys[i].GetInstanceID());
            }

            float reverseMoveTime = 0f;

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.transform.localPosition = feichuanPosition;
                correctArea.transform.localPosition = correctAreaPosition;
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];
                    enemy.transform.localPosition = spwanPositions[i];
                    enemysBasePositions.Add(spwanPositions[i]);
                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shanshuo", false);
                }
            }, reverseMoveTime);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dianhuo", false);
            }, reverseMoveTime + 0.5f);

            SDelayPlayer.DelayDo(() =>
            {
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                for (int i = 0; i < spwanPositions.Count; i++)
                {
                    GameObject enemy = enemys[i];

                    enemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }

                caculateEnemyMoveTime = 0;
                enemyMoveTime = 1;
                isGameStart = true;
                reActJiguangTime = maxReActJiguangTime;
                AfterGameInit(3, false);
            }, reverseMoveTime + 1f);
        }

        /// <summary>
        /// 移动飞船
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="delta">位移增量，0~1之间的浮点数</param>
        public void MoveFeichuan(Vector3 dir, float delta = 1)
        {
            // Moves or turns the ship. It first refuses left or right moves once the ship is at
            // that level's horizontal limit: for example, on level 1 a left move is ignored at x =
            // -350 or less, and a right move at x = 367 or more.
            if (dir == Vector3.left)
            {
                if (gameLayer == 1)
                {
                    if (feichuan.transform.localPosition.x <= -350)
                    {
                        return;
                    }
                }
                else if (gameLayer == 2) 
                {
                    if (feichuan.transform.localPosition.x <= -402)
                    {
                        return;
                    }
                }
                else if (gameLayer == 3)
                {
                    if (feichuan.transform.localPosition.x <= -423)
                    {
                        return;
                    }
                }
            }
            else if (dir == Vector3.right)
            {
                if (gameLayer == 1)
                {
                    if (feichuan.transform.localPosition.x >= 367)
                    {
                        return;
                    }
                }
                else if (gameLayer == 2) 
                {
                    if (feichuan.transform.localPosition.x >= 389)
                    {
                        return;
                    }
                }
                else if (gameLayer == 3)
                {
                    if (feichuan.transform.localPosition.x >= 470)
                    {
                        return;
                    }
                }
            }

            // A direction different from the ship's current facing only turns it. Actual movement
            // happens on later calls in the same direction.
            if (feichuan.transform.right != dir)
            {
                feichuan.transform.right = dir;
            }
            else
            {
                if (characterController == null)
                {
                    characterController = feichuan.GetComponent<CharacterController>();
                    characterController.stepOffset = 0.1f;
                }

                // A delta of exactly 1 moves by addOnMoveSpeed times the frame time. Any other
                // value moves a fixed 0.2 units, so the 0.042 passed on key release only selects
                // this branch.
                if (delta == 1)
                {
                    characterController.Move(dir * addOnMoveSpeed * Time.deltaTime);
                }
                else
                {
                    characterController.Move(dir * 0.2f);
                }

                float x = feichuan.transform.localPosition.x;

                // 近似为中心点由于把当做中心点之外会回弹的问题，只需要判断2个边界
                if (x < -550)
                {
                    feichuan.transform.localPosition = new Vector3(-550, feichuan.transform.localPosition.y, 0);
                }

                if (x > 550)
                {
                    feichuan.transform.localPosition = new Vector3(550, feichuan.transform.localPosition.y, 0);
                }

                // After the ±550 clamp, z is forced back to 0, keeping the ship in the UI plane.
                Vector3 framelocalPosition = feichuan.transform.localPosition;
                feichuan.transform.localPosition = new Vector3(framelocalPosition.x, framelocalPosition.y, 0);
            }
        }

        /// <summary>
        /// Removes an enemy and its entries at the same index in the parallel lists, hides it,
        /// spawns an explosion clone at its position with a sound, and destroys the clone after 5
        /// seconds. The enemy must be in enemys. Its cell stays in unMoveAbleIDs until the next
        /// step refills that list.
        /// </summary>
        public void DestryAEnemy(GameObject enemy)
        {
            int index = enemys.IndexOf(enemy);
            enemys.Remove(enemy);
            enemysBasePositions.RemoveAt(index);
            enemysIDs.RemoveAt(index);
            enemysLastDir.RemoveAt(index);
            enemysMoveID.RemoveAt(index);
            enemy.SetActive(false);
            var u_baozha = Instantiate(enemyBaozha, enemyBaozha.transform.parent);
            u_baozha.transform.position = enemy.transform.position;
            u_baozha.SetActive(true);
            u_baozha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T29L5Baozha", false, 1f);
            Destroy(u_baozha, 5f);
        }

        private void Update()
        {
            // Zeroed before the pause check, so this happens even on paused frames.
            feichuanRigidbody.velocity = Vector3.zero;


            // While paused, the cursor is hidden and Update returns before advancing SDelayPlayer,
            // so delayed actions, the countdown, enemy steps and input all wait. On resume the
            // cursor is shown and its animation restarted.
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
                if (currentCursor != null && currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            SDelayPlayer.Update(Time.deltaTime);

            // During the prologue only delayed actions advance.
            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                // 重复介绍逻辑
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the leftover time: 10.02 s leaves
                    // 0.02 s toward the next repeat.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        // 重复播放语音
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }

            if (canChoice)
            {
                // Only one arrow counts per frame, checked in the order right, left, up, down, so
                // diagonals aren't possible.
                Vector3 dir = Vector3.zero;
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    dir += Vector3.right;
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    dir += Vector3.left;
                }
                else if (Input.GetKey(KeyCode.UpArrow))
                {
                    dir += Vector3.up;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    dir += Vector3.down;
                }


                // A release is detected by GetKeyUp with the same priority order, and it takes
                // precedence over a held key in the branch below.
                Vector3 dir2 = Vector3.zero;
                if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    dir2 += Vector3.right;
                }
                else if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    dir2 += Vector3.left;
                }
                else if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    dir2 += Vector3.up;
                }
                else if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    dir2 += Vector3.down;
                }

                //方向键起
                if (dir2 != Vector3.zero)
                {
                    // Releasing a key that never reached the hold threshold gives one small nudge,
                    // or just a turn if the ship faced another way. After a hold, the release only
                    // clears hasHold.
                    isHolding = false;
                    currentHodingTime = 0;

                    if (hasHold == false)
                    {
                        MoveFeichuan(dir2, 0.042f);
                    }
                    else
                    {
                        hasHold = false;
                    }
                }
                //方向键下不持续静置
                else if (dir != Vector3.zero && dir == lastDir)
                {
                    // The direction must match last frame's, so the first frame of a press goes to
                    // the reset branch. After 0.1 s of holding, the speed grows by 3 per second
                    // from 3.5 to the cap of 5, which takes about 0.5 s.
                    isHolding = true;
                    currentHodingTime += Time.deltaTime;
                    if (currentHodingTime > maxHodingTime)
                    {
                        hasHold = true;
                        addOnMoveSpeed += dFeichuanSpeed * Time.deltaTime;
                        if (addOnMoveSpeed > 5)
                        {
                            addOnMoveSpeed = 5;
                        }

                        MoveFeichuan(dir, 1);
                    }
                }
                else
                {
                    // Any frame without a matching held arrow resets the speed and hold timer,
                    // cancelling a ramp in progress.
                    addOnMoveSpeed = 3.5f;
                    isHolding = false;
                    currentHodingTime = 0;
                }

                lastDir = dir;

                // While any fire key is held, the cooldown counts up, and a laser fires each time
                // it passes 0.5 s.
                if (Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey((KeyCode) 10) ||
                    Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0))
                {
                    reActJiguangTime += Time.deltaTime;
                    if (reActJiguangTime > maxReActJiguangTime)
                    {
                        // Resetting to 0 rather than subtracting means a long frame doesn't
                        // shorten the next interval.
                        reActJiguangTime = 0f;
                        var u_jiguang = Instantiate(jiguang, feichuan.transform.parent);
                        u_jiguang.SetActive(true);
                        u_jiguang.transform.position = spwanPoint.transform.position;
                        u_jiguang.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());

                        u_jiguang.transform.up = feichuan.transform.right;
                        float time = 1.8f;
                        u_jiguang.transform.DOLocalMove(u_jiguang.transform.localPosition + feichuan.transform.right * 1200,
                                time)
                            .SetEase(Ease.Linear).OnComplete(() =>
                            {
                                if (u_jiguang != null)
                                {
                                    Destroy(u_jiguang);
                                }
                            });
                        SingletonMono<SoundMgr>.Instance.PlayClip("T29L5JiguangQiu", false, 1f);
                    }

                    jiguang.SetActive(true);
                }
                else
                {
                    // Releasing the fire keys refills the cooldown, so quick separate presses each
                    // fire immediately.
                    reActJiguangTime = maxReActJiguangTime;
                }
            }

            // 提示
            if (tip && !doTip)
            {
                // 自动加时
                tipCurrentTime += Time.deltaTime;
                // 计时达到设定的时间
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    // Fires once per tip cycle. DoTipContent only logs.
                    doTip = true;
                    DoTipContent();
                }
            }

            if (isGameStart)
            {
                // Remaining time is shown truncated and clamped at zero: with a 40 s limit and
                // 12.3 s elapsed the text reads 27. Passing the limit clears isGameStart and
                // reports a time-over failure.
                currentCaculateTime += Time.deltaTime;
                var countTime = maxCaculateTime - currentCaculateTime;
                timeText.text = (countTime > 0 ? (int) countTime : 0).ToString();
                if (currentCaculateTime > maxCaculateTime && isGameStart)
                {
                    isGameStart = false;
                    OnAnswerError(true);
                }

                caculateEnemyMoveTime += Time.deltaTime;
                if (caculateEnemyMoveTime > enemyMoveTime)
                {
                    // Each step refills the taken cells with every enemy's current cell, then
                    // moves the enemies in list order. Earlier enemies therefore get first pick of
                    // free neighbours.
                    caculateEnemyMoveTime = 0f;
                    unMoveAbleIDs.Clear();
                    unMoveAbleIDs.AddRange(enemysMoveID.ToArray());
                    for (int i = 0; i < enemys.Count; i++)
                    {
                        MoveNext(i, enemyMoveTime);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the tip timer and clears its fired flag.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the tip timer from zero and enables it.
        /// </summary>
        public void ReTip()
        {
            // 开启自动自动加时
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// The three choice handlers each only disable input.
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
        /// Hides the cursor and forgets it, so Update no longer toggles it on pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Acts only while a level is running, so several enemies hitting in one step end the level
        /// once. It hides the ship, plays the explosion at its position, reports a non-timeout
        /// failure after 1 s, and hides the effect again after 3 s.
        /// </summary>
        public void DestroyFeichuan()
        {
            if (isGameStart)
            {
                isGameStart = false;

                Debug.Log("摧毁飞船");
                feichuan.SetActive(false);
                feichuanBaozhaTexiao.SetActive(true);
                feichuanBaozhaTexiao.transform.position = feichuan.transform.position;
                feichuanBaozhaTexiao.GetComponent<ParticleSystem>().Play(true);
                SDelayPlayer.DelayDo(() => { feichuanBaozhaTexiao.transform.localPosition = new Vector3(99999, 0, 0);
                    feichuanBaozhaTexiao.SetActive(false);}, 3f);
                SDelayPlayer.DelayDo(() => { OnAnswerError(false); }, 1f);
            }
        }

        /// <summary>
        /// Ignored while any enemy remains, so the exit only counts once enemys is empty.
        /// </summary>
        public void Arrive()
        {
            if (enemys.Count > 0)
            {
                return;
            }

            if (isGameStart)
            {
                Debug.Log("到达终点");
                isGameStart = false;
                // The ship is turned toward the teleporter in world space, tweened to its local
                // position over 2 s, and shrunk to nothing over the last second while the absorb
                // sound plays at 0.5 s.
                Vector3 feichuanMoveDir =
                    Vector3.Normalize(chuansongdian_spine.transform.position - feichuan.transform.position);
                feichuan.transform.right = feichuanMoveDir;
                feichuan.transform.DOLocalMove(chuansongdian_spine.transform.localPosition, 2);

                SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T29L5FeichuanBeiXishou", false, 1f);
                    }
                    , 0.5f);

                feichuan.transform.DOScale(Vector3.zero, 1).SetDelay(1);

                OnAnswerCorrect();
            }
        }


        /// <summary>
        /// 回答正确
        /// </summary>
        public void OnAnswerCorrect()
        {
            // Ends the level as a win. It stops the flight sound and input, stops the intro clip
            // and cursor, and records the win as PKResult in PK mode or as a correct count in
            // normal mode.
            SingletonMono<SoundMgr>.Instance.StopClip("T29L5FeichuanFei");
            isGameStart = false;
            // 游戏暂停
            SetCannotChoice();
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
                currectCount++;
                ReAnswer = false;
            }

            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip("T20L5PassLevel", false, 1f);
            }

            gongxiguoguan.SetActive(true);
            gongxiguoguan.GetComponent<DOTweenAnimation>().DORestart();
            // The banner timer uses DelayDo, which adds a DelayPlayer component, rather than
            // SDelayPlayer.
            DelayDo(() =>
            {
                gongxiguoguan.SetActive(false);
            }, 2f);


            // At 1.5 s the map fades out unless this was level three or PK mode, and one second
            // later NextGame moves on.
            float time = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float time2 = 1f;

                SDelayPlayer.DelayDo(() => { NextGame(); }, time2);
            }, time);
        }

        /// <summary>
        /// Hides the ship, plays the exit sound, slides the current level's map root to x = -1106
        /// over 1 s, and destroys that level's walls when the slide completes.
        /// </summary>
        public void DoGameFadeOut()
        {
            feichuan.SetActive(false);
            // A local reference is captured so the walls destroyed are the ones that existed now,
            // even if a new level has already replaced the walls field by the time the tween
            // completes.
            List<GameObject> tempWalls = walls;
            if (gameLayer == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L5TimukuangTuichang", false, 1f);
                ditu1Root.transform.DOLocalMove(new Vector3(-1106f, 0, 0), 1f)
                    .OnComplete((() =>
                    {
                        for (int i = 0; i < tempWalls.Count; i++)
                        {
                            Destroy(tempWalls[i]);
                        }
                    }));
            }
            else if (gameLayer == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L5TimukuangTuichang", false, 1f);
                ditu2Root.transform.DOLocalMove(new Vector3(-1106f, 0, 0), 1f)
                    .OnComplete((() =>
                    {
                        for (int i = 0; i < tempWalls.Count; i++)
                        {
                            Destroy(tempWalls[i]);
                        }
                    }));
            }
            else if (gameLayer == 3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L5TimukuangTuichang", false, 1f);
                ditu3Root.transform.DOLocalMove(new Vector3(-1106f, 0, 0), 1f)
                    .OnComplete((() =>
                    {
                        for (int i = 0; i < tempWalls.Count; i++)
                        {
                            Destroy(tempWalls[i]);
                        }
                    }));
            }
        }

        /// <summary>
        /// 答错
        /// </summary>
        public void OnAnswerError(bool istimeover = false)
        {
            // Ends the level as a loss. It stops the flight sound and input, stops the intro clip,
            // and records the loss as PKResult in PK mode or as an error in normal mode.
            SingletonMono<SoundMgr>.Instance.StopClip("T29L5FeichuanFei");
            isGameStart = false;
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

            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip("T20L5FailLevel", false, 1f);
            }


            // A destroyed ship shows the failure banner, and a timeout shows the time-up banner.
            // Either is hidden after 2 s.
            if (!istimeover)
            {
                tiaozhanshibai.SetActive(true);
                tiaozhanshibai.GetComponent<DOTweenAnimation>().DORestart();
                DelayDo(() => { tiaozhanshibai.SetActive(false); }, 2f);
            }
            else
            {
                shijiandao.SetActive(true);
                shijiandao.GetComponent<DOTweenAnimation>().DORestart();
                DelayDo(() => { shijiandao.SetActive(false); }, 2f);
            }

            // The next step waits 2.5 s in normal mode, giving the fade-out scheduled at 1 s time
            // to finish, and 2 s in PK mode, where there is no fade-out.
            float time = 2.5f;
            if (isPKModel)
            {
                time = 2f;
            }

            // 延迟游戏场景
            if (!isPKModel)
            {
                SDelayPlayer.DelayDo(() => { DoGameFadeOut(); }, 1f);
            }

            SDelayPlayer.DelayDo(() =>
            {
                // Decrementing first means NextGame's increment lands on the same level, so a
                // failed level is rebuilt from scratch with a new maze.
                gameLayer--;
                NextGame();
            }, time);
        }

        /// <summary>
        /// Tip display and hiding both only log.
        /// </summary>
        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Enables keyboard handling in Update along with the tap and pad components.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            clickAreaContent.SetCanClick(true);
            crossAreaContent.SetCanPress(true);
        }

        /// <summary>
        /// Disables all three input paths at once.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
            clickAreaContent.SetCanClick(false);
            crossAreaContent.SetCanPress(false);
        }

        /// <summary>
        /// Returns g's Spine skeleton to its setup pose and clears its animation tracks. It does
        /// nothing if the skeleton isn't loaded.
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
        /// With test false the DataMgr branch runs. A missing DataMgr means normal mode, and only
        /// GamePlayModeEnum.Pk returns true, also storing the PK level index in pkRound.
        /// </summary>
        private bool IsPKMode()
        {
            bool test = false;
            if (!test)
            {
                if (SingletonMono<DataMgr>.Instance == null)
                {
                    return false;
                }

                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    {
                        return false;
                    }
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                    {
                        return false;
                    }
                    case GamePlayModeEnum.Pk:
                    {
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();


                        return true;
                    }
                    default:
                    {
                        return false;
                    }
                }
            }
            else
            {
                pkRound = 3;
                return true;
            }
        }

        /// <summary>
        /// Records g's local position the first time it is seen and passes that position, with the
        /// action, to a new DelayPlayer component added to g. Each call adds another component.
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
        /// Same as above, but it passes no stored position and adds a new DelayPlayer to g on each
        /// call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules action after v seconds on a new DelayPlayer added to this object. Unlike
        /// SDelayPlayer, this doesn't depend on Update advancing it.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            // Kills every DOTween tween without completing it, clears OtherEx, unregisters the
            // pause delegate and stops SDelayPlayer's pending actions.
            base.OnDestroy();
            DOTween.KillAll (false);
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// Selectable targets grouped by input layer. InitLayerChecks must run before any helper
        /// below reads it, and Start does this.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 初始化输入层
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces any previous grouping with an empty one.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 添加检查列表
        /// </summary>
        /// <param name="gameObjects"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Adds each object to the given layer, skipping duplicates.
            foreach (var target in gameObjects)
            {
                AddCheckTarget(target, layer);
            }
        }

        /// <summary>
        /// 添加一个输入target
        /// </summary>
        /// <param name="gameObject"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer's list on first use, and a target is added at most once per layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> checks = inputLayerChecks[layer];

            if (!checks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer list that contains it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                List<GameObject> checks = inputLayerChecks[layer];
                if (checks.Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 计算曼哈顿距离
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ManhatunDistance(Vector3 dir)
        {
            // Sum of absolute components: (3, -4, 0) gives 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// 计算绝对值距离
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ChebyshevDistance(Vector3 dir)
        {
            // Largest absolute component: (3, -4, 0) gives 4.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Picks the extreme target in the layer. Right returns the largest world x and left the
        /// smallest; up returns the smallest y and down the largest. The layer's list must be
        /// non-empty, and any other direction returns null.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> checkLists = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float maxX = checkLists[0].transform.position.x;
                GameObject maxChecked = checkLists[0];
                for (int i = 0; i < checkLists.Count; i++)
                {
                    var item = checkLists[i];
                    float curX = item.transform.position.x;
                    if (curX > maxX)
                    {
                        maxX = curX;
                        maxChecked = item;
                    }
                }

                return maxChecked;
            }
            else if (dir == Vector3.left)
            {
                float minX = checkLists[0].transform.position.x;
                GameObject minChecked = checkLists[0];
                for (int i = 0; i < checkLists.Count; i++)
                {
                    var item = checkLists[i];
                    float curX = item.transform.position.x;
                    if (curX < minX)
                    {
                        minX = curX;
                        minChecked = item;
                    }
                }

                return minChecked;
            }
            else if (dir == Vector3.up)
            {
                float minY = checkLists[0].transform.position.y;
                GameObject minChecked = checkLists[0];
                for (int i = 0; i < checkLists.Count; i++)
                {
                    var item = checkLists[i];
                    float curY = item.transform.position.y;
                    if (curY < minY)
                    {
                        minY = curY;
                        minChecked = item;
                    }
                }

                return minChecked;
            }
            else if (dir == Vector3.down)
            {
                float maxY = checkLists[0].transform.position.y;
                GameObject maxChecked = checkLists[0];
                for (int i = 0; i < checkLists.Count; i++)
                {
                    var item = checkLists[i];
                    float curX = item.transform.position.y;
                    if (curX > maxY)
                    {
                        maxY = curX;
                        maxChecked = item;
                    }
                }

                return maxChecked;
            }

            return null;
        }

        /// <summary>
        /// Finds the target in currentLayer closest to lastCheck by Chebyshev distance, excluding
        /// lastCheck itself. It returns null when the layer holds a single target or nothing else
        /// qualifies.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var checkLists = inputLayerChecks[currentLayer];
            float nearestDist = float.MaxValue;
            GameObject nearestTarget = null;
            if (checkLists.Count == 1)
            {
                nearestTarget = null;
            }
            else
            {
                foreach (var target in checkLists)
                {
                    if (target != lastCheck)
                    {
                        Vector3 pointPos = target.transform.position;
                        Vector3 dir = pointPos - lastCheck.transform.position;
                        float myDist = ChebyshevDistance(dir);
                        if (myDist < nearestDist)
                        {
                            nearestDist = myDist;
                            nearestTarget = target;
                        }
                    }
                }
            }


            return nearestTarget;
        }

        /// <summary>
        /// Makes g the current choice. If some layer contains g, the first such layer becomes
        /// currentLayer and g becomes lastCheck.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var layer in inputLayerChecks.Keys)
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

        /// <summary>
        /// Moves the choice to the target nearest lastCheck. If one exists, it is highlighted and
        /// becomes lastCheck, and the passed object is removed from the layer lists so it can't be
        /// picked again.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // 移除检查的目标
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                this.HightLightTarget(lastCheck);
                this.RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Target the directional searches measure from. Most searches below read it without a null
        /// check, so it must be set first, for example by SetDefaultInputObject.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Returns the layer-1 target nearest center by squared world distance, or null if layer 1
        /// is empty.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPos = center.transform.position;
            float curDist = float.MaxValue;
            GameObject curCheck = null;
            List<GameObject> inputChecks = inputLayerChecks[1];


            foreach (var checkObj in inputChecks)
            {
                float dist = Vector3.SqrMagnitude(centerPos - checkObj.transform.position);
                if (dist < curDist)
                {
                    curDist = dist;
                    curCheck = checkObj;
                }
            }

            return curCheck;
        }

        /// <summary>
        /// Looks for targets whose direction from lastCheck lies within 60 degrees of the input and
        /// picks the nearest. For input right, a target offset (10, 10) has a dot of about 0.71 and
        /// qualifies, while (5, 10) has about 0.45 and doesn't. With no match, lastCheck is
        /// returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            float cosValue = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            List<GameObject> inputChecks = inputLayerChecks[currentLayer];
            float curDist = float.MaxValue;
            GameObject curCheck = null;

            foreach (var checkObj in inputChecks)
            {
                if (checkObj != lastCheck)
                {
                    Vector3 centerToCheckDir = checkObj.transform.position - lastCheck.transform.position;
                    Vector3 centerToCheckDirNormalized = Vector3.Normalize(centerToCheckDir);
                    float dot = Vector3.Dot(centerToCheckDirNormalized, inputDirection);
                    if (dot > cosValue)
                    {
                        float dist = Vector3.SqrMagnitude(centerToCheckDir);
                        if (dist < curDist)
                        {
                            curDist = dist;
                            curCheck = checkObj;
                        }
                    }
                }
            }

            if (curCheck != null)
            {
                lastCheck = curCheck;
            }

            return lastCheck;
        }

        /// <summary>
        /// Deactivates every object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Resets each object's Spine material to the premultiplied-alpha SkeletonGraphic shader.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Has no body.
        /// </summary>
        public void ClearEvents()
        {
        }

        #endregion
    }
}
