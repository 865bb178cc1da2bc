/*
 * Runs a three-stage counting game. A truck brings in numbered boxes, a counter climbs to a target
 * sum, and the player steers a suction arm over the one box whose removal leaves the other boxes
 * adding up to that sum. Start wires the click handlers and shows the title; four seconds later
 * NextGame picks a stage, and each StartGame builds the numbers, shuffles them onto boxes, drives
 * the truck in, counts up with ShowNumber and parks the arm before AfterGameInit opens input.
 * Clicks, or arrow and Enter keys polled in Update, are gated by canChoice and judged in the
 * OnChoiceGame methods once the arm's Spine "xi" animation completes. OnAnswerCorrect and
 * OnAnswerError then call NextGame after a delay, which replays the stage, advances gameLayer, or
 * reports the PK outcome, with the timing chained through DelayDo callbacks and DOTween
 * completions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using AnimationState = Spine.AnimationState;

namespace ETHotfix
{
    /// <summary>
    /// Game panel for one session; every flow step runs on the main thread through Start, Update,
    /// DelayDo callbacks and tween completions, so the boolean fields below carry the state between
    /// those steps.
    /// </summary>
    public class GamePrimaryT14L4 : GameBasePanel
    {
        private Stopwatch stopwatch = new Stopwatch();

        public GameObject title;

        /// <summary>
        /// Hidden while the title shows; ShowTitle activates it after four seconds.
        /// </summary>
        public GameObject gameContent;
        /// <summary>
        /// The single cursor object; HightLightTarget always uses it, and Update hides it during
        /// pause and shows it again afterwards.
        /// </summary>
        public GameObject cursor1;

        /// <summary>
        /// Holds the "dui" and "cuo" images whose shaders Start swaps; its Animator plays "dui" on
        /// a correct answer and "cuo" on a wrong one.
        /// </summary>
        public GameObject ox_spine;

        public GameObject bg;

        public GameObject cao_spine;

        public GameObject dimian;
        /// <summary>
        /// Arm graphic carrying both an Animator (state 0 idle, 1 and 2 moving right or left, 3
        /// lowering, 4 carrying off) and a SkeletonGraphic whose "xi" animation completion triggers
        /// answer checking.
        /// </summary>
        public GameObject xipan_spine;

        public GameObject dicheng;

        public GameObject dahuoche;

        /// <summary>
        /// Boxes of the large truck, shared by stages 2 and 3; stage 2 hides box five and shifts
        /// xiangzit so four boxes are centred.
        /// </summary>
        public GameObject dahuoche_xiangzi1;
        public GameObject dahuoche_xiangzi2;
        public GameObject dahuoche_xiangzi3;
        public GameObject dahuoche_xiangzi4;
        public GameObject dahuoche_xiangzi5;
        public GameObject dahuoche_che;

        /// <summary>
        /// Small truck used only in stage 1, with three boxes.
        /// </summary>
        public GameObject xiaohuoche;
        public GameObject xiaohuoche_xiangzi1;
        public GameObject xiaohuoche_xiangzi2;
        public GameObject xiaohuoche_xiangzi3;
        public GameObject xiaohuoche_che;

        /// <summary>
        /// Moving root of the arm; MoveXipan tweens its local position to entries of
        /// xipan_positions.
        /// </summary>
        public GameObject xipanRoot;

        /// <summary>
        /// Text objects holding each box's number; the parent of each text is the box transform
        /// that is lifted or dropped on a choice.
        /// </summary>
        public GameObject xiaohuoche_xiangzi1_number;
        public GameObject xiaohuoche_xiangzi2_number;
        public GameObject xiaohuoche_xiangzi3_number;

        public GameObject dahuoche_xiangzi1_number;
        public GameObject dahuoche_xiangzi2_number;
        public GameObject dahuoche_xiangzi3_number;
        public GameObject dahuoche_xiangzi4_number;
        public GameObject dahuoche_xiangzi5_number;
        /// <summary>
        /// Spine traffic light: "lvdeng" while counting or after a correct answer, "hongdeng" once
        /// the count reaches the target.
        /// </summary>
        public GameObject deng;

        /// <summary>
        /// Two-digit counter display; number1Obj shows the tens digit and number2Obj the units
        /// digit.
        /// </summary>
        public Image number1Obj;
        public Image number2Obj;

        private Canvas canvas;
        private Animator xipan_animator;

        /// <summary>
        /// Green digit textures, indexed 0 to 9 through greenNumberList.
        /// </summary>
        public Texture2D green0;
        public Texture2D green1;
        public Texture2D green2;
        public Texture2D green3;
        public Texture2D green4;
        public Texture2D green5;
        public Texture2D green6;
        public Texture2D green7;
        public Texture2D green8;
        public Texture2D green9;

        /// <summary>
        /// Red digit textures, indexed 0 to 9 through redNumberList, used for the final value of a
        /// count.
        /// </summary>
        public Texture2D red0;
        public Texture2D red1;
        public Texture2D red2;
        public Texture2D red3;
        public Texture2D red4;
        public Texture2D red5;
        public Texture2D red6;
        public Texture2D red7;
        public Texture2D red8;
        public Texture2D red9;

        /// <summary>
        /// Digit to texture lookups built in Start; keys are only 0 to 9, so displayed numbers must
        /// stay between 0 and 99.
        /// </summary>
        private Dictionary<int, Texture2D> greenNumberList;
        private Dictionary<int, Texture2D> redNumberList;

        /// <summary>
        /// Current stage, 1 to 3; it stays 0 until the first NextGame, and in normal mode reaching
        /// 4 ends the game.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Recreated empty on every NextGame.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the single PK round, written by OnAnswerCorrect or OnAnswerError and read by
        /// the second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// True after a wrong answer outside PK mode; makes NextGame call RestartGame so the same
        /// stage and boxes are replayed instead of advancing.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// Enables the idle-tip timer in Update; PauseTip clears it and ReTip sets it.
        /// </summary>
        private bool tip;

        /// <summary>
        /// Marks that the tip already fired, so DoTipContent runs once per ReTip.
        /// </summary>
        private bool doTip;

        /// <summary>
        /// Seconds of idling counted toward tipMaxTime.
        /// </summary>
        private float tipCurrentTime;

        /// <summary>
        /// In PK mode the first NextGame plays the round and sets this; the next NextGame call
        /// reports the result instead.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Set on a wrong answer; RestartGame then delays the introduction clip by three seconds so
        /// it does not overlap the error feedback.
        /// </summary>
        private bool isAnswerError;

        /// <summary>
        /// DelayPlayer returned by RestartGame's delayed introduction, kept so OnChoiceGame1 can
        /// destroy it.
        /// </summary>
        private DelayPlayer onanswerErrorDelay;

        /// <summary>
        /// Result of InitRandomList: the given objects in random order.
        /// </summary>
        private List<GameObject> toShowList;

        private GameObject currentChoiceTarget;

        private GameObject currentCursor;

        /// <summary>
        /// When true, Update returns right after cursor handling, skipping timers, input and tips.
        /// </summary>
        private bool isPrologue;
        /// <summary>
        /// Generated numbers in creation order; entry i is written to the i-th element of the
        /// shuffled box list.
        /// </summary>
        private List<int> numberList;
        /// <summary>
        /// During setup this holds the shuffled number texts; it is then rebuilt in fixed box order
        /// so that randomList[xipan_position] is the box under the arm.
        /// </summary>
        private List<GameObject> randomList;
        /// <summary>
        /// Callback stored by DoShowNumber and called once ShowNumber reaches maxNumberToShow.
        /// </summary>
        private Action showNumberCallBack;
        /// <summary>
        /// Target value of the current count-up, equal to numberSum; also redrawn in green by
        /// ShowNumberNormal after a correct answer.
        /// </summary>
        private int maxNumberToShow;


        /// <summary>
        /// Container of the large truck boxes, shifted to x 50 in stage 2 and back to 0 in stage 3.
        /// </summary>
        public GameObject xiangzit;
        /// <summary>
        /// While true, Update replays introduceString every ten seconds; each StartGame and
        /// OnAnswerCorrect set it false.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;

        /// <summary>
        /// Seconds of inactivity before DoTipContent fires.
        /// </summary>
        private float tipMaxTime = 10.0f;

        /// <summary>
        /// Set by NextGame; from then on Update adds frame time to timerCount.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// Input gate checked by clicks and keys; every move or choice clears it first, and only
        /// MoveXipan completions or AfterGameInit set it again.
        /// </summary>
        private bool canChoice = false;

        /// <summary>
        /// Local x positions of the arm above each box of the current stage, rebuilt by every
        /// StartGame; y is always 262.
        /// </summary>
        private List<Vector3> xipan_positions;
        /// <summary>
        /// Index into xipan_positions and randomList for the box under the arm.
        /// </summary>
        private int xipan_position;
        /// <summary>
        /// Used in MoveXipan as local units per second, e.g. moving 119 units takes 119 / 220 ≈
        /// 0.54 s.
        /// </summary>
        public float xipan_moveSpeed = 220; //移动速度
        /// <summary>
        /// PK round index from PkQuestionMgr; 1 plays stage 1, 2 plays stage 2, any other value
        /// stage 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        private int numberCount;
        /// <summary>
        /// Target sum shown by the counter; an answer is correct when all box values minus the
        /// chosen one equal it.
        /// </summary>
        private int numberSum;
        private List<int> numbers;


        private bool playPrologue = true;
        private string introduceString = string.Empty;

        /// <summary>
        /// First recorded local position per object, so repeated DoAndDelayShowGameObject calls
        /// keep restoring the same position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Key into inputLayerChecks for the layer being navigated; -1 until SetDefaultInputObject
        /// finds a layer.
        /// </summary>
        private int currentLayer = -1;

        /// <summary>
        /// Half-angle in degrees of the cone GetNextInputObject searches along the input direction.
        /// </summary>
        private float angleOfCheck = 60;

        /// <summary>
        /// Navigable objects grouped by layer number for keyboard selection.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Object the keyboard selection currently sits on; distances and directions are measured
        /// from it.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Plays the stage introduction clip; StopSoundDetal stops the same clip on any answer.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L4");
        }

        /// <summary>
        /// Plays the entry sound for selectable objects.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L4");
        }

        /// <summary>
        /// Walks up from the parent until a transform with a Canvas is found and caches that
        /// Canvas; the loop has no exit other than finding one, so some ancestor must carry a
        /// Canvas.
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
        /// Sizes the target to the screen in canvas units, e.g. a 1920 by 1080 screen with
        /// scaleFactor 1.5 gives 1280 by 720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform a = g.GetComponent<RectTransform>();
            a.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Click handler for the three small-truck boxes in stage 1; a box that matches none leaves
        /// xipan_position unchanged.
        /// </summary>
        public void OnClickStage1(GameObject xiangzi)
        {
            bool k = false;

            // Clicks during pause or while another move or choice is running are ignored.
            if (isPause)
            {
                k = true;
            }

            if (!canChoice)
            {
                k = true;
            }

            if (k == true)
            {
                return;
            }

            // Closed before moving so further clicks or keys cannot start a second move while the
            // arm travels.
            SetCannotChoice();

            if (xiangzi == xiaohuoche_xiangzi1)
            {
                xipan_position = 0;
            }
            else if (xiangzi == xiaohuoche_xiangzi2)
            {
                xipan_position = 1;
            }
            else if (xiangzi == xiaohuoche_xiangzi3)
            {
                xipan_position = 2;
            }

            // The arm first travels to the clicked box, then after 0.2 s the same check as
            // pressing Enter runs.
            MoveXipan(xipan_position, () =>
            {
                DelayDo(() => { OnChoiceGame1(); }, 0.2f);
                    
            });
        }

        /// <summary>
        /// Click handler for stage 2, where only the four first large-truck boxes are active;
        /// positions 0 to 3 match stage 2's xipan_positions.
        /// </summary>
        public void OnClickStage2(GameObject xiangzi)
        {
            bool k = false;

            if (isPause)
            {
                k = true;
            }

            if (!canChoice)
            {
                k = true;
            }

            if (k == true)
            {
                return;
            }

            SetCannotChoice();

            if (xiangzi == dahuoche_xiangzi1)
            {
                xipan_position = 0;
            }
            else if (xiangzi == dahuoche_xiangzi2)
            {
                xipan_position = 1;
            }
            else if (xiangzi == dahuoche_xiangzi3)
            {
                xipan_position = 2;
            }
            else if (xiangzi == dahuoche_xiangzi4)
            {
                xipan_position = 3;
            }

            MoveXipan(xipan_position, () =>
            {
                DelayDo(() => { OnChoiceGame2(); }, 0.2f);
                    
            });
        }

        /// <summary>
        /// Click handler for stage 3 with all five large-truck boxes, positions 0 to 4.
        /// </summary>
        public void OnClickStage3(GameObject xiangzi)
        {
            bool k = false;

            if (isPause)
            {
                k = true;
            }

            if (!canChoice)
            {
                k = true;
            }

            if (k == true)
            {
                return;
            }

            SetCannotChoice();

            if (xiangzi == dahuoche_xiangzi1)
            {
                xipan_position = 0;
            }
            else if (xiangzi == dahuoche_xiangzi2)
            {
                xipan_position = 1;
            }
            else if (xiangzi == dahuoche_xiangzi3)
            {
                xipan_position = 2;
            }
            else if (xiangzi == dahuoche_xiangzi4)
            {
                xipan_position = 3;
            }
            else if (xiangzi == dahuoche_xiangzi5)
            {
                xipan_position = 4;
            }

            MoveXipan(xipan_position, () =>
            {
                DelayDo(() => { OnChoiceGame3(); }, 0.2f);
                    
            });
        }

        /// <summary>
        /// Builds the digit lookups, sets up shaders and click routing, then starts the title
        /// sequence; it runs once when the panel starts.
        /// </summary>
        protected override void Start()
        {
            greenNumberList = new Dictionary<int, Texture2D>();
            greenNumberList.Add(0, green0);
            greenNumberList.Add(1, green1);
            greenNumberList.Add(2, green2);
            greenNumberList.Add(3, green3);
            greenNumberList.Add(4, green4);
            greenNumberList.Add(5, green5);
            greenNumberList.Add(6, green6);
            greenNumberList.Add(7, green7);
            greenNumberList.Add(8, green8);
            greenNumberList.Add(9, green9);


            redNumberList = new Dictionary<int, Texture2D>();
            redNumberList.Add(0, red0);
            redNumberList.Add(1, red1);
            redNumberList.Add(2, red2);
            redNumberList.Add(3, red3);
            redNumberList.Add(4, red4);
            redNumberList.Add(5, red5);
            redNumberList.Add(6, red6);
            redNumberList.Add(7, red7);
            redNumberList.Add(8, red8);
            redNumberList.Add(9, red9);

            // The correct and wrong marks get custom UI shaders; this assigns the shader on each
            // Image's material.
            Image image = ox_spine.transform.Find("dui").GetComponent<Image>();
            image.material.shader = Shader.Find("UI/drawDui");
            Image image2 = ox_spine.transform.Find("cuo").GetComponent<Image>();
            image2.material.shader = Shader.Find("UI/drawCuo");
            
            // Small-truck boxes only exist in stage 1, so they route straight to OnClickStage1.
            xiaohuoche_xiangzi1.AddClickEvent().OnClick(() => { OnClickStage1(xiaohuoche_xiangzi1); } );
            xiaohuoche_xiangzi2.AddClickEvent().OnClick(() => { OnClickStage1(xiaohuoche_xiangzi2); } );
            xiaohuoche_xiangzi3.AddClickEvent().OnClick(() => { OnClickStage1(xiaohuoche_xiangzi3); } );

            // Large-truck boxes serve stages 2 and 3; gameLayer 2 routes to stage 2 and any other
            // value to stage 3.
            dahuoche_xiangzi1.AddClickEvent().OnClick(() =>
            {
                if (gameLayer == 2)
                {
                    OnClickStage2(dahuoche_xiangzi1);
                }
                else
                {
                    OnClickStage3(dahuoche_xiangzi1);
                }

            } );
            
            dahuoche_xiangzi2.AddClickEvent().OnClick(() =>
            {
                if (gameLayer == 2)
                {
                    OnClickStage2(dahuoche_xiangzi2);
                }
                else
                {
                    OnClickStage3(dahuoche_xiangzi2);
                }

            } );
            dahuoche_xiangzi3.AddClickEvent().OnClick(() =>
            {
                if (gameLayer == 2)
                {
                    OnClickStage2(dahuoche_xiangzi3);
                }
                else
                {
                    OnClickStage3(dahuoche_xiangzi3);
                }
 
            } );
            dahuoche_xiangzi4.AddClickEvent().OnClick(() =>
            {
                if (gameLayer == 2)
                {
                    OnClickStage2(dahuoche_xiangzi4);
                }
                else
                {
                    OnClickStage3(dahuoche_xiangzi4);
                }
  
            } );
            // Box five is active only in stage 3, so it always routes there.
            dahuoche_xiangzi5.AddClickEvent().OnClick(() =>
            {
                OnClickStage3(dahuoche_xiangzi5);
            } );

            // Cached for MoveXipan and the choice handlers, which drive the arm through its
            // "state" integer.
            xipan_animator = xipan_spine.GetComponent<Animator>();
            base.Start();
            isPrologue = false;

            InitLayerChecks();

            // Mode is read once here; in PK mode this also fills pkRound before ShowTitle leads to
            // NextGame.
            isPKModel = IsPKMode();
            playPrologue = false;
            ShowTitle();
        }

        /// <summary>
        /// Restores the standard premultiplied-alpha Spine shader on a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader =
                Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with background music and name clip for four seconds, then reveals the
        /// game and enters the first stage through NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT14L4");

            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4.0f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Central step between rounds: chooses between replaying the current stage, starting the
        /// next one, finishing, or reporting a PK result, depending on ReAnswer, isPKModel and
        /// playedPK.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // An active tip timer is restarted so the idle time of the previous round is not
            // carried over.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // After a wrong answer in normal mode the stage is replayed with the same boxes and
            // numbers, and gameLayer is not advanced.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    // PK mode plays exactly one stage, chosen by pkRound, e.g. pkRound 2 sets
                    // gameLayer 2 and runs StartGame2.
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
                        // Second call in PK mode, after the round ended: hands the stored result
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
                    // Normal mode advances one stage per call: 0 → 1 → 2 → 3, and the call after
                    // stage 3 sends the score.
                    gameLayer = gameLayer + 1;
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
        /// Replays the current stage after a wrong answer without rebuilding it: the introduction
        /// plays (three seconds late if an error just happened), the tip timer restarts, and
        /// AfterGameInit reopens input.
        /// </summary>
        public void RestartGame()
        {
            if (isAnswerError)
            {
                onanswerErrorDelay = DelayDo(() => { PlaySoundDetal(); }, 3.0f);
            }
            else
            {
                PlaySoundDetal();
            }

            ReAnswer = false;

            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves cursor1 onto the target and records it as the current choice; SetAsLastSibling
        /// draws the target above its siblings.
        /// </summary>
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

            currentCursor = cursor1;

            currentCursor.transform.position = defaultTarget.transform.position;

            currentChoiceTarget = defaultTarget;

            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Plays "move" on both counter digits; each StartGame and OnAnswerCorrect switch them back
        /// to "idle".
        /// </summary>
        public void DoGameProgress()
        {
            number1Obj.GetComponent<Animator>().Play("move");
            number2Obj.GetComponent<Animator>().Play("move");
        }

        /// <summary>
        /// Last step of stage setup and of RestartGame: starts the digit animation, restarts the
        /// tip timer and opens input.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            ReTip();

            SetCanChoice();
        }


        /// <summary>
        /// Shuffles the objects by drawing random indices without replacement into toShowList, then
        /// puts the original positions back in order, so the objects swap places on screen; the
        /// passed list ends up empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> originalListPositions = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                originalListPositions.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();
            int length = gameObjects.Count;
            // Each pass draws from the remaining length, e.g. with 3 objects the draws are from 3,
            // 2, then 1 items, so every order is possible.
            for (; length > 0; --length)
            {
                int index = Random.Range(0, length);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < originalListPositions.Count; i++)
            {
                toShowList[i].transform.position = originalListPositions[i];
            }
        }

        private void prologue()
        {
        }


        #region 罢工

        /// <summary>
        /// Tweens the arm to box id with an OutQuad ease and a duration proportional to distance,
        /// e.g. from x -7 to 112 takes 119 / 220 ≈ 0.54 s. The callback runs on completion, so
        /// callers reopen input or start checks only after the arm stops.
        /// </summary>
        public void MoveXipan(int id, Action callBack)
        {
            Vector3 vector3 = xipan_positions[id];
            float time = Mathf.Abs(vector3.x - xipanRoot.transform.localPosition.x) / xipan_moveSpeed;
            // The direction picks the moving animation: state 1 to the right, state 2 to the left.
            bool isRight = vector3.x - xipanRoot.transform.localPosition.x > 0 ? true : false;


            xipanRoot.transform.DOLocalMove(vector3, time).SetEase(Ease.OutQuad).OnStart(() =>
                {
                    // Very short moves, including a move to the current position with time 0, keep
                    // the idle state instead of flashing a moving animation.
                    if (time > 0.1f)
                    {
                        if (isRight)
                        {
                            xipan_animator.SetInteger("state", 1);
                        }
                        else
                        {
                            xipan_animator.SetInteger("state", 2);
                        }
                    }
                })
                .OnComplete(() =>
                {
                    // The arm goes back to idle before the caller's continuation runs.
                    xipan_animator.SetInteger("state", 0);
                    callBack();
                });
        }


        public void PlaySoundHuocheChuchang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L4HuocheChuchang");
        }

        public void PlaySoundHongdeng()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L4Jingbao");
        }


        /// <summary>
        /// Sets up stage 1: target 10 split into two box values plus one distractor on the small
        /// truck's three boxes. The truck drives in, the counter climbs to 10, and the arm moves to
        /// box 0 before input opens.
        /// </summary>
        public void StartGame1()
        {
            number1Obj.GetComponent<Animator>().Play("idle");
            number2Obj.GetComponent<Animator>().Play("idle");
            xipan_spine.SetActive(true);
            // A nonzero state means the arm was left moving, lowering or carrying, so it is reset
            // and the "enter" clip replayed.
            if (xipan_animator.GetInteger("state") != 0)
            {
                xipan_animator.SetInteger("state", 0);
                xipan_spine.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            numberSum = 10;
            // Random.Range with ints excludes the upper bound, so number1 is 1 to 8 and
            // remainNumber 2 to 9; e.g. 3 and 7 sum to 10, with a distractor such as 5.
            int number1 = Random.Range(1, numberSum - 1);
            int remainNumber = numberSum - number1;
            // Distractor 1 to 9; removing it leaves exactly number1 + remainNumber = 10, and any
            // other box whose value equals it is also accepted.
            int number2 = Random.Range(1, 10);


            xipan_position = 0;

            xipan_positions = new List<Vector3>()
            {
                new Vector3(-7, 262, 0),
                new Vector3(112, 262, 0),
                new Vector3(232, 262, 0)
            };

            //打乱玩家选项
            randomList = new List<GameObject>
            {
                xiaohuoche_xiangzi1_number,
                xiaohuoche_xiangzi2_number,
                xiaohuoche_xiangzi3_number
            };
            // Five random pair swaps of the text objects (a swap may hit the same slot twice), so
            // the values below land on shuffled boxes.
            for (int i = 0; i < 5; i++)
            {
                int r1 = Random.Range(0, randomList.Count);
                int r2 = Random.Range(0, randomList.Count);
                GameObject g = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = g;
            }
            numberList = new List<int>();
            numberList.Add(number1);
            numberList.Add(remainNumber);
            numberList.Add(number2);

            // Texts stay hidden until the truck has arrived.
            for (int i = 0; i < randomList.Count; i++)
            {
                randomList[i].GetComponent<Text>().text = numberList[i].ToString();
                randomList[i].SetActive(false);
            }

            // Rebuilt in fixed box order so index 0 to 2 matches the arm positions used by the
            // checks.
            randomList = new List<GameObject>
            {
                xiaohuoche_xiangzi1_number,
                xiaohuoche_xiangzi2_number,
                xiaohuoche_xiangzi3_number
            };
            // Starts off screen to the right; the tween below brings it to x 0 in 3 s.
            xiaohuoche.transform.localPosition = new Vector3(1000, -110, 0);
            xiaohuoche.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "lvdeng", true);
            // The counter starts at 00 in green with the light green.
            number1Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));
            number2Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));

            PlaySoundHuocheChuchang();
            xiaohuoche.transform.DOLocalMove(new Vector3(0, -110, 0), 3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                Debug.Log("播放声音：大货车停车的声音，叮咚");
                for (int i = 0; i < randomList.Count; i++)
                {
                    randomList[i].SetActive(true);
                }

                // Counting starts only after the truck stops; once the counter turns red, the arm
                // moves to box 0 and AfterGameInit opens input.
                DoShowNumber(numberSum, () =>
                {
                    PlaySoundJiqiYidong();
                    MoveXipan(0, () =>
                    {
                        StopSoundJiqiYidong();
                        AfterGameInit(1);
                    });
                });
            });
        }

        /// <summary>
        /// Starts a count-up from 0 to number, stepping every 0.1 s through ShowNumber, and stores
        /// the callback to run at the end.
        /// </summary>
        public void DoShowNumber(int number, Action callBack)
        {
            showNumberCallBack = callBack;
            maxNumberToShow = number;
            ShowNumber(0);
        }

        /// <summary>
        /// Draws number in green digits and sets the light green; used after a correct answer to
        /// show the target calmly again.
        /// </summary>
        public void ShowNumberNormal(int number)
        {
            // Splits into tens and units, e.g. 13 gives digits 1 and 3.
            int shishu = number / 10;
            int wanshu = number % 10;

            Texture2D t1 = greenNumberList[shishu];
            Texture2D t2 = greenNumberList[wanshu];
            number1Obj.sprite = Sprite.Create(t1, new Rect(0, 0, t1.width, t1.height), new Vector2(0.5f, 0.5f));
            number2Obj.sprite = Sprite.Create(t2, new Rect(0, 0, t2.width, t2.height), new Vector2(0.5f, 0.5f));
            deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "lvdeng", true);
        }

        /// <summary>
        /// One step of the count-up: values below maxNumberToShow are drawn green and schedule the
        /// next step 0.1 s later, the final value is drawn red. E.g. with target 13 it shows 00 to
        /// 12 green, then 13 red, then 0.1 s later plays the alarm, turns the light red and calls
        /// the stored callback.
        /// </summary>
        public void ShowNumber(int number)
        {
            int shishu = number / 10;
            int wanshu = number % 10;
            if (number < maxNumberToShow)
            {
                Texture2D t1 = greenNumberList[shishu];
                Texture2D t2 = greenNumberList[wanshu];
                number1Obj.sprite = Sprite.Create(t1, new Rect(0, 0, t1.width, t1.height), new Vector2(0.5f, 0.5f));
                number2Obj.sprite = Sprite.Create(t2, new Rect(0, 0, t2.width, t2.height), new Vector2(0.5f, 0.5f));
                DelayDo(() => { ShowNumber(number + 1); }, 0.1f);
            }
            else
            {
                Texture2D t1 = redNumberList[shishu];
                Texture2D t2 = redNumberList[wanshu];
                number1Obj.sprite = Sprite.Create(t1, new Rect(0, 0, t1.width, t1.height), new Vector2(0.5f, 0.5f));
                number2Obj.sprite = Sprite.Create(t2, new Rect(0, 0, t2.width, t2.height), new Vector2(0.5f, 0.5f));
                DelayDo(() =>
                {
                    PlaySoundHongdeng();
                    deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "hongdeng", true);
                    showNumberCallBack();
                }, 0.1f);
            }
        }

        /// <summary>
        /// Sets up stage 2: a target of 12 to 15 split into three box values plus one distractor on
        /// four large-truck boxes, then the same arrival, count-up and arm positioning as stage 1.
        /// </summary>
        public void StartGame2()
        {
            number1Obj.GetComponent<Animator>().Play("idle");
            number2Obj.GetComponent<Animator>().Play("idle");
            xipan_spine.SetActive(true);
            if (xipan_animator.GetInteger("state") != 0)
            {
                xipan_animator.SetInteger("state", 0);
                xipan_spine.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            // Target 12 to 15; number1 is 1 to numberSum / 2 - 1, number2 leaves at least 1 for
            // number3. E.g. target 13: number1 from 1 to 5, say 4, number2 from 1 to 8, say 6,
            // number3 3.
            numberSum = Random.Range(12, 16);
            int number1 = Random.Range(1, numberSum / 2);
            int number2 = Random.Range(1, numberSum - number1);
            int number3 = numberSum - number1 - number2;
            // Distractor 1 to 9; e.g. with 4, 6, 3 and 7 the boxes total 20, and picking 7 leaves
            // 13.
            int number4 = Random.Range(1, 10);


            xipan_position = 0;

            xipan_positions = new List<Vector3>()
            {
                new Vector3(-70, 262, 0),
                new Vector3(50, 262, 0),
                new Vector3(168, 262, 0),
                new Vector3(288, 262, 0)
            };
            // Box five belongs only to stage 3, and xiangzit moves to x 50 to centre the four
            // remaining boxes.
            dahuoche_xiangzi5.SetActive(false);
            xiangzit.transform.localPosition = new Vector3(50, 0, 0);

            //打乱玩家选项
            randomList = new List<GameObject>
            {
                dahuoche_xiangzi1_number,
                dahuoche_xiangzi2_number,
                dahuoche_xiangzi3_number,
                dahuoche_xiangzi4_number,
            };
            for (int i = 0; i < 5; i++)
            {
                int r1 = Random.Range(0, randomList.Count);
                int r2 = Random.Range(0, randomList.Count);
                GameObject g = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = g;
            }

            numberList = new List<int>();
            numberList.Add(number1);
            numberList.Add(number2);
            numberList.Add(number3);
            numberList.Add(number4);


            for (int i = 0; i < randomList.Count; i++)
            {
                randomList[i].GetComponent<Text>().text = numberList[i].ToString();
                randomList[i].SetActive(false);
            }

            randomList = new List<GameObject>
            {
                dahuoche_xiangzi1_number,
                dahuoche_xiangzi2_number,
                dahuoche_xiangzi3_number,
                dahuoche_xiangzi4_number,
            };

            // Starts further right than the small truck, at x 1100, and drives to x 0 in 3 s.
            dahuoche.transform.localPosition = new Vector3(1100, -110, 0);
            dahuoche.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "lvdeng", true);
            number1Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));
            number2Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));

            PlaySoundHuocheChuchang();
            dahuoche.transform.DOLocalMove(new Vector3(0, -110, 0), 3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                Debug.Log("播放声音：大货车停车的声音，叮咚");
                for (int i = 0; i < randomList.Count; i++)
                {
                    randomList[i].SetActive(true);
                }

                DoShowNumber(numberSum, () =>
                {
                    PlaySoundJiqiYidong();
                    MoveXipan(0, () =>
                    {
                        StopSoundJiqiYidong();
                        // The stage number passed here is not used by AfterGameInit.
                        AfterGameInit(1);
                    });
                });
            });
        }

        /// <summary>
        /// Sets up stage 3: a target of 12 to 15 split into four box values plus one distractor on
        /// all five large-truck boxes, with the same arrival, count-up and arm positioning.
        /// </summary>
        public void StartGame3()
        {
            number1Obj.GetComponent<Animator>().Play("idle");
            number2Obj.GetComponent<Animator>().Play("idle");
            xipan_spine.SetActive(true);
            if (xipan_animator.GetInteger("state") != 0)
            {
                xipan_animator.SetInteger("state", 0);
                xipan_spine.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            // Each bound leaves room for the later parts to be at least 1. E.g. target 14: number1
            // from 1 to 6, say 3; number2 from 1 to 9, say 5; number3 from 1 to 5, say 4; number4
            // = 2.
            numberSum = Random.Range(12, 16);
            int number1 = Random.Range(1, numberSum / 2);
            int number2 = Random.Range(1, numberSum - number1 - 1);
            int number3 = Random.Range(1, numberSum - number1 - number2);
            int number4 = numberSum - number1 - number2 - number3;
            // Distractor 1 to 9; with 3, 5, 4, 2 and 8 the boxes total 22, and picking 8 leaves
            // 14.
            int number5 = Random.Range(1, 10);


            xipan_position = 0;

            xipan_positions = new List<Vector3>()
            {
                new Vector3(-120, 262, 0),
                new Vector3(0, 262, 0),
                new Vector3(118, 262, 0),
                new Vector3(238, 262, 0),
                new Vector3(359, 262, 0)
            };
            // Re-shows box five, which a previous stage 2 hid, and returns xiangzit to x 0.
            dahuoche_xiangzi5.SetActive(true);
            xiangzit.transform.localPosition = new Vector3(0, 0, 0);

            //打乱玩家选项
            randomList = new List<GameObject>
            {
                dahuoche_xiangzi1_number,
                dahuoche_xiangzi2_number,
                dahuoche_xiangzi3_number,
                dahuoche_xiangzi4_number,
                dahuoche_xiangzi5_number
            };
            for (int i = 0; i < 5; i++)
            {
                int r1 = Random.Range(0, randomList.Count);
                int r2 = Random.Range(0, randomList.Count);
                GameObject g = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = g;
            }

            numberList = new List<int>();
            numberList.Add(number1);
            numberList.Add(number2);
            numberList.Add(number3);
            numberList.Add(number4);
            numberList.Add(number5);


            for (int i = 0; i < randomList.Count; i++)
            {
                randomList[i].GetComponent<Text>().text = numberList[i].ToString();
                randomList[i].SetActive(false);
            }

            randomList = new List<GameObject>
            {
                dahuoche_xiangzi1_number,
                dahuoche_xiangzi2_number,
                dahuoche_xiangzi3_number,
                dahuoche_xiangzi4_number,
                dahuoche_xiangzi5_number
            };

            dahuoche.transform.localPosition = new Vector3(1100, -110, 0);
            dahuoche.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "lvdeng", true);
            number1Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));
            number2Obj.sprite = Sprite.Create(green0, new Rect(0, 0, green0.width, green0.height),
                new Vector2(0.5f, 0.5f));

            PlaySoundHuocheChuchang();
            dahuoche.transform.DOLocalMove(new Vector3(0, -110, 0), 3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                Debug.Log("播放声音：大货车停车的声音，叮咚");
                for (int i = 0; i < randomList.Count; i++)
                {
                    randomList[i].SetActive(true);
                }

                DoShowNumber(numberSum, () =>
                {
                    PlaySoundJiqiYidong();
                    MoveXipan(0, () =>
                    {
                        StopSoundJiqiYidong();
                        AfterGameInit(1);
                    });
                });
            });
        }


        /// <summary>
        /// Starts the looping arm-motion clip only if it is not already playing, so repeated moves
        /// do not stack copies.
        /// </summary>
        public void PlaySoundJiqiYidong()
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T14L4JiqiYidong"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiYidong", true);
            }
        }

        /// <summary>
        /// Stops the loop if it is playing; called from every move completion.
        /// </summary>
        public void StopSoundJiqiYidong()
        {
            if (SingletonMono<SoundMgr>.Instance.isPlaying("T14L4JiqiYidong"))
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L4JiqiYidong");
            }
        }

        #endregion


        /// <summary>
        /// Per-frame loop: handles pause and cursor visibility, counts play time, replays the
        /// introduction every 10 s, polls arrow and Enter keys while choice is open, and fires the
        /// idle tip.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and nothing else runs, so timers and tips also
            // stop.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                return;
            }

            // First unpaused frame after a pause re-shows the cursor and restarts its animation.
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
                    // Subtracting keeps the leftover time, e.g. 10.03 s becomes 0.03 s, so the
                    // ten-second interval does not drift.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;

                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }


            // Keys are read only while choice is open; each move handler closes it again until its
            // arm move finishes.
            if (canChoice)
            {
                Vector3 dir = Vector3.zero;

                // Left and right are exclusive within a frame; dir is only collected and not used
                // further.
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    dir += Vector3.right;
                    if (gameLayer == 1)
                    {
                        OnMoveRightGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        OnMoveRightGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        OnMoveRightGame3();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    dir += Vector3.left;
                    if (gameLayer == 1)
                    {
                        OnMoveLeftGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        OnMoveLeftGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        OnMoveLeftGame3();
                    }
                }

                // Enter confirms the box under the arm: input and tip stop before the stage's
                // check starts.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame3();
                    }
                }
            }


            // Counts idle time only while the tip is enabled and not yet shown; isTips must also
            // be set for the tip to fire.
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
        /// Disables the idle tip and resets its timer; called at stage setup and on confirmation.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the idle timer from zero and re-enables the tip; called from AfterGameInit and
        /// the replay paths.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Moves the arm one box left in stage 1; at position 0 nothing happens and input stays
        /// open.
        /// </summary>
        public void OnMoveLeftGame1()
        {
            if (xipan_position == 0)
            {
                return;
            }

            // Input closes for the move and reopens when the arm arrives.
            SetCannotChoice();
            xipan_position -= 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }

        /// <summary>
        /// Moves the arm one box right in stage 1; position 2 is the last of three boxes.
        /// </summary>
        public void OnMoveRightGame1()
        {
            if (xipan_position == 2)
            {
                return;
            }

            SetCannotChoice();
            xipan_position += 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }


        /// <summary>
        /// Stage 2 left move, bounded at position 0.
        /// </summary>
        public void OnMoveLeftGame2()
        {
            if (xipan_position == 0)
            {
                return;
            }

            SetCannotChoice();
            xipan_position -= 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }

        /// <summary>
        /// Stage 2 right move; position 3 is the last of four boxes.
        /// </summary>
        public void OnMoveRightGame2()
        {
            if (xipan_position == 3)
            {
                return;
            }

            SetCannotChoice();
            xipan_position += 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }


        /// <summary>
        /// Stage 3 left move, bounded at position 0.
        /// </summary>
        public void OnMoveLeftGame3()
        {
            if (xipan_position == 0)
            {
                return;
            }

            SetCannotChoice();
            xipan_position -= 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }

        /// <summary>
        /// Stage 3 right move; position 4 is the last of five boxes.
        /// </summary>
        public void OnMoveRightGame3()
        {
            if (xipan_position == 4)
            {
                return;
            }

            SetCannotChoice();
            xipan_position += 1;
            PlaySoundJiqiYidong();
            MoveXipan(xipan_position, () =>
            {
                StopSoundJiqiYidong();
                SetCanChoice();
            });
        }

        /// <summary>
        /// Checks the stage 1 choice. The arm lowers (state 3), and after 1 s the Spine "xi"
        /// animation plays; when it completes, the box under the arm is judged by whether the other
        /// boxes sum to numberSum.
        /// </summary>
        public void OnChoiceGame1()
        {
            // A pending delayed introduction from RestartGame is destroyed so it does not play
            // over the new attempt.
            if (onanswerErrorDelay != null)
            {
                Destroy(onanswerErrorDelay);
            }

            SetCannotChoice();
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
            DelayDo(() => { SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXizhuXiangzi"); }, 1f);
            xipan_animator.SetInteger("state", 3);
            DelayDo(() =>
            {
                AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                // The handler removes itself from the Complete event first, so it runs once even
                // though later animations fire Complete too.
                trackEntryDelegate = v =>
                {
                    xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    // Sums every box text and subtracts the chosen one, e.g. boxes 3, 7, 5 with
                    // the arm on 5 give 15 - 5 = 10, matching the target.
                    int total = 0;
                    foreach (GameObject boxObject in randomList)
                    {
                        total += Int32.Parse(boxObject.GetComponent<Text>().text);
                    }

                    total -= Int32.Parse(randomList[xipan_position].GetComponent<Text>().text);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
                    if (total == numberSum)
                    {
                        ShowNumberNormal(maxNumberToShow);
                        // The small-truck box is reparented to the arm, carried off with state 4,
                        // and destroyed after 3 s; stage 1 is never replayed after a correct
                        // answer, so it is not restored.
                        Transform t = (randomList[xipan_position].transform).parent;
                        t.parent = xipan_spine.transform;

                        xipan_animator.SetInteger("state", 4);
                        Destroy(t.gameObject, 3f);

                        OnAnswerCorrect();
                    }
                    else
                    {
                        // On a wrong pick the box rides with the arm for 1 s, then returns to its
                        // old parent and falls back to its saved world position in 0.5 s, with
                        // rotation reset and a drop sound.
                        Transform tfm = randomList[xipan_position].transform.parent;
                        Transform baseParent = tfm.parent;
                        Vector3 basePosition = tfm.transform.position;
                        tfm.parent = xipan_spine.transform;
                        DelayDo(() =>
                        {
                            tfm.transform.parent = baseParent;
                            tfm.transform.DOMove(basePosition, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
                            {
                                tfm.transform.rotation = Quaternion.identity;
                                SingletonMono<SoundMgr>.Instance.PlayClip("T14L4XiangziDiaoluo");
                            });
                        }, 1f);

                        // The arm returns to idle and plays "hui" while the box drops.
                        xipan_animator.SetInteger("state", 0);
                        xipan_animator.Play("hui");


                        OnAnswerError();
                    }
                };
                xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xi", false).Complete +=
                    trackEntryDelegate;
            }, 1f);
        }


        /// <summary>
        /// Checks the stage 2 choice with the same timing and sum rule as OnChoiceGame1.
        /// </summary>
        public void OnChoiceGame2()
        {
            SetCannotChoice();
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
            DelayDo(() => { SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXizhuXiangzi"); }, 1f);
            xipan_animator.SetInteger("state", 3);
            DelayDo(() =>
            {
                AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = v =>
                {
                    xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    int total = 0;
                    foreach (GameObject boxObject in randomList)
                    {
                        total += Int32.Parse(boxObject.GetComponent<Text>().text);
                    }

                    total -= Int32.Parse(randomList[xipan_position].GetComponent<Text>().text);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
                    // The correct large-truck box is carried away but kept: stage 3 reuses the
                    // same boxes.
                    if (total == numberSum)
                    {
                        ShowNumberNormal(maxNumberToShow);
                        Transform t = (randomList[xipan_position].transform).parent;
                        Transform baseParent = t.parent;
                        Vector3 basePosition = t.transform.localPosition;
                        t.parent = xipan_spine.transform;
                        xipan_animator.SetInteger("state", 4);
                        
                        // After 3 s the box is moved far off screen, out of view.
                        DelayDo(() =>
                        {
                            t.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                        }, 3f);
                        // After 5 s the box returns to its parent and local position, ready for
                        // stage 3.
                        DelayDo(() =>
                        {
                            t.transform.parent = baseParent;
                            t.transform.localPosition = basePosition;
                        }, 5f);

                        OnAnswerCorrect();
                    }
                    else
                    {
                        // Wrong pick: same lift, return and drop as in stage 1.
                        Transform tfm = randomList[xipan_position].transform.parent;
                        Transform baseParent = tfm.parent;
                        Vector3 basePosition = tfm.transform.position;
                        tfm.parent = xipan_spine.transform;
                        DelayDo(() =>
                        {
                            tfm.transform.parent = baseParent;
                            tfm.transform.DOMove(basePosition, 0.5f).SetEase(Ease.InQuad)
                                .OnComplete(() =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L4XiangziDiaoluo");
                                    tfm.transform.rotation = Quaternion.identity;
                                });
                        }, 1f);

                        xipan_animator.SetInteger("state", 0);
                        xipan_animator.Play("hui");


                        OnAnswerError();
                    }
                };
                xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xi", false).Complete +=
                    trackEntryDelegate;
            }, 1f);
        }


        /// <summary>
        /// Checks the stage 3 choice with the same timing and sum rule.
        /// </summary>
        public void OnChoiceGame3()
        {
            SetCannotChoice();
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
            DelayDo(() => { SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXizhuXiangzi"); }, 1f);
            xipan_animator.SetInteger("state", 3);
            DelayDo(() =>
            {
                AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = v =>
                {
                    xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    int total = 0;
                    foreach (GameObject boxObject in randomList)
                    {
                        total += Int32.Parse(boxObject.GetComponent<Text>().text);
                    }

                    total -= Int32.Parse(randomList[xipan_position].GetComponent<Text>().text);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L4JiqiXiajiangShangsheng");
                    if (total == numberSum)
                    {
                        ShowNumberNormal(maxNumberToShow);
                        // The correct box stays attached to the arm; nothing here restores it.
                        Transform t = (randomList[xipan_position].transform).parent;
                        Transform baseParent = t.parent;
                        Vector3 basePosition = t.transform.localPosition;
                        t.parent = xipan_spine.transform;
                        xipan_animator.SetInteger("state", 4);
                        OnAnswerCorrect();
                    }
                    else
                    {
                        // Wrong pick: same lift, return and drop as in the other stages.
                        Transform tfm = randomList[xipan_position].transform.parent;
                        Transform baseParent = tfm.parent;
                        Vector3 basePosition = tfm.transform.position;
                        tfm.parent = xipan_spine.transform;
                        DelayDo(() =>
                        {
                            tfm.transform.parent = baseParent;
                            tfm.transform.DOMove(basePosition, 0.5f).SetEase(Ease.InQuad)
                                .OnComplete(() =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L4XiangziDiaoluo");
                                    tfm.transform.rotation = Quaternion.identity;
                                });
                        }, 1f);

                        xipan_animator.SetInteger("state", 0);
                        xipan_animator.Play("hui");


                        OnAnswerError();
                    }
                };
                xipan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xi", false).Complete +=
                    trackEntryDelegate;
            }, 1f);
        }


        /// <summary>
        /// Hides the cursor and clears currentCursor, so Update neither shows nor hides it again
        /// until HightLightTarget sets it.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);

            currentCursor = null;
        }

        /// <summary>
        /// Handles a correct answer: stops the introduction loop and the cursor, records success,
        /// then shows the correct feedback at 2 s, drives the truck off at 2.5 s and calls NextGame
        /// 2 s later, 4.5 s after the answer.
        /// </summary>
        public void OnAnswerCorrect()
        {
            number1Obj.GetComponent<Animator>().Play("idle");
            number2Obj.GetComponent<Animator>().Play("idle");
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();

            // PK mode stores only the result; normal mode counts the success and clears any
            // pending replay.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }

            float baseTime = 0f;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            }, baseTime + 2f);

            float followTime = 2.5f;
            DelayDo(() =>
            {
                //shanchudahuoche
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L4Laba");
                // Stage 1 uses the small truck, stages 2 and 3 the large one; each drives left to
                // x -1000 over 2 s and is then hidden.
                if (gameLayer == 1)
                {
                    xiaohuoche.transform.DOLocalMove(new Vector3(-1000, -110, 0), 2f).SetEase(Ease.InCubic).OnComplete(
                        () =>
                        {
                            xiaohuoche.SetActive(false);
                        });
                }
                else
                {
                    dahuoche.transform.DOLocalMove(new Vector3(-1000, -110, 0), 2f).SetEase(Ease.InCubic).OnComplete(
                        () =>
                        {
                            dahuoche.SetActive(false);
                        });
                }

                float lastTime = 2f;
                DelayDo(() => { NextGame(); }, lastTime);
            }, baseTime + followTime);
        }

        /// <summary>
        /// Handles a wrong answer: records the error, schedules the error mark at 2 s, and calls
        /// NextGame after 1 s (2 s in PK), so the replay or PK report starts before the error mark
        /// appears.
        /// </summary>
        public void OnAnswerError()
        {
            isAnswerError = true;
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                // Normal mode counts the error and sets ReAnswer so NextGame replays the stage
                // through RestartGame.
                errorCount++;
                ReAnswer = true;
            }


            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
                ox_spine.GetComponent<Animator>().Play("cuo");
            }, 2f);

            float time = 1f;
            if (isPKModel)
            {
                time = 2f;
            }

            DelayDo(() => { NextGame(); }, time);
        }

        /// <summary>
        /// Runs once when the idle timer reaches tipMaxTime; the stage branches are empty, so it
        /// only logs.
        /// </summary>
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


            Debug.Log("do tip content");
        }

        /// <summary>
        /// Called by PauseTip each time the tip is disabled; it only logs.
        /// </summary>
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens clicks and keys; called when a move completes or a stage finishes setting up.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        #region 初始化

        /// <summary>
        /// Resets a Spine graphic to its setup pose with no animation tracks, when its skeleton is
        /// loaded.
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
        /// Decides PK mode from the data manager's play mode; only Pk returns true and also fills
        /// pkRound, while every other mode returns false.
        /// </summary>
        private bool IsPKMode()
        {
            bool isDebug = false;

            // isDebug is fixed to false, so the else branch, which forces round 1, does not run.
            if (!isDebug)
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
                pkRound = 1;
                return true;
            }
        }

        /// <summary>
        /// Records the object's local position the first time it is seen, then hands the object,
        /// that position and the action to a new DelayPlayer added to the object.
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

        /// <summary>
        /// Same hand-off without a stored position; each call adds another DelayPlayer to the
        /// object.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each call adds a new DelayPlayer to this panel and returns what its DelayDo returns,
        /// which callers can keep to destroy later.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every running tween, including ones belonging to other objects,
        /// when the panel is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
        }

        #endregion

        #region 获取按键输入

        /// <summary>
        /// Creates the empty layer table; AddCheckTarget fills it lazily.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds every object to the given layer.
        /// </summary>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object already present, so each
        /// object appears at most once per layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> gs = inputLayerChecks[layer];
            if (!gs.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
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
        /// Returns the object in the current layer nearest to lastCheck by squared distance,
        /// skipping lastCheck itself; a layer with one object returns null. Requires currentLayer
        /// and lastCheck to have been set by SetDefaultInputObject.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float minDistance = Single.MaxValue;
            GameObject target = null;
            if (gameObjects.Count == 1)
            {
                target = null;
            }
            else
            {
                foreach (GameObject g in gameObjects)
                {
                    if (g != lastCheck)
                    {
                        Vector3 offSet = g.transform.position - lastCheck.transform.position;
                        float sqrMagnitude = Vector3.SqrMagnitude(offSet);
                        if (sqrMagnitude < minDistance)
                        {
                            minDistance = sqrMagnitude;
                            target = g;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Selects g as the starting object and takes its layer from the first layer containing it;
        /// if no layer holds it, only currentChoiceTarget changes.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int l in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[l].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = l;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the nearest other object, highlights it and removes the given
        /// object from the layers; when none is found, currentChoiceTarget becomes null and nothing
        /// is removed.
        /// </summary>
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
        /// Finds the nearest object whose direction from lastCheck lies within angleOfCheck of the
        /// input, i.e. a dot product above cos 60° = 0.5. E.g. with input right, an object up and
        /// to the right at 45° (dot ≈ 0.71) qualifies, one at 70° (dot ≈ 0.34) does not. With no
        /// match lastCheck is returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float minToQuard = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = Single.MaxValue;
            GameObject gameObject = null;
            foreach (GameObject g in gameObjects)
            {
                if (g != lastCheck)
                {
                    Vector3 offSet = g.transform.position - lastCheck.transform.position;
                    Vector3 offSetNormalize = Vector3.Normalize(offSet);
                    float quard = Vector3.Dot(offSetNormalize, inputDirection);


                    if (quard > minToQuard)
                    {
                        float sqrMagnitude = Vector3.SqrMagnitude(offSet);
                        if (sqrMagnitude < minDistance)
                        {
                            minDistance = sqrMagnitude;
                            gameObject = g;
                        }
                    }
                }
            }

            if (gameObject != null)
            {
                lastCheck = gameObject;
            }

            return lastCheck;
        }

        /// <summary>
        /// Deactivates each object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the standard premultiplied-alpha Spine shader to every SkeletonGraphic in the
        /// list.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
    }
}
