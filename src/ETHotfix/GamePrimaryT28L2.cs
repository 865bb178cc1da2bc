/*
 * Runs a three-round price-matching game on a Unity UI panel. Six shelf items get random distinct
 * prices and one item is shown as the request; the player inserts exactly that price with the qian
 * money objects, by dragging or by arrow keys plus Enter, and then presses that item's confirm
 * button. Start wires up input and calls ShowTitle, which calls NextGame; NextGame picks
 * StartGame1, 2 or 3, and their delayed callbacks reach AfterGameInit, which opens input.
 * OnChoiceGame1 judges each input and leads to OnAnswerCorrect or OnAnswerError, both of which
 * call NextGame again after fixed delays. All timed steps run through SDelayPlayer, which Update
 * advances only while the game is not paused.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Solraro;
using UnityEngine.Video;
using DG.Tweening;
using Spine.Unity;
using Spine;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// Panel that owns the whole game loop. isPause, isTips, timerCount, currectCount, errorCount,
    /// GameOverSendScore and the pause registration are used here but not declared here, so they
    /// come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT28L2 : GameBasePanel
    {
        /// <summary>
        /// Sound clip keys. ShowTitle plays the game name clip, PlaySoundDetal plays the intro clip
        /// and StopSoundDetal stops it, and playSoundChoiceObjectEnter plays the third clip.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT28L2";
        private string gameIntroduceString = "PrimaryIntroduceT28L2_2";
        private string choiceObjectString = "T7L4ChoiceItem";
        [HideInInspector]
        public GameObject title;
        [HideInInspector]
        public GameObject gameContent;
        [HideInInspector]
        public GameObject cursor1;
        [HideInInspector]
        public GameObject ox_spine;
        [HideInInspector]
        public GameObject particleArea;
        private Stopwatch stopwatch = new Stopwatch();
        private bool isFirstGame = true;
        /// <summary>
        /// Queue for every delayed step. Start creates it, and only Update ticks it, and only while
        /// the game is not paused, so every DelayDo delay stops counting during a pause.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        /// <summary>
        /// Squared world-space distance from ruchaoKou that a dragged money clone must get under
        /// for the drop to count. The value 3 means within about 1.73 units.
        /// </summary>
        public float sqrMinDst = 3f;
        private Canvas canvas;
        /// <summary>
        /// Pause handler, kept in a field so that Start registers this same delegate. It sets
        /// Time.timeScale to 0 on pause and back to 1 on resume.
        /// </summary>
        private Action<bool> onpauseEvent;
        #region M7L9Params
        /// <summary>
        /// Shelf images in the same order as okButtons, costs and costLabels, so index i ties
        /// button i+1 to its price and its picture.
        /// </summary>
        private List<GameObject> shangpingImages;
        [HideInInspector]
        public GameObject qian100Preset;
        [HideInInspector]
        public GameObject qian50Preset;
        [HideInInspector]
        public GameObject qian10Preset;
        [HideInInspector]
        public GameObject qian5Preset;
        [HideInInspector]
        public GameObject qian1Preset;
        /// <summary>
        /// Maps each qian money object to the preset that is cloned when that object is dragged or
        /// chosen with Enter.
        /// </summary>
        private Dictionary<GameObject, GameObject> monenyFlyMap;
        [HideInInspector]
        public GameObject ConfirmButton1;
        [HideInInspector]
        public GameObject ConfirmButton2;
        [HideInInspector]
        public GameObject ConfirmButton3;
        [HideInInspector]
        public GameObject ConfirmButton4;
        [HideInInspector]
        public GameObject ConfirmButton5;
        [HideInInspector]
        public GameObject ConfirmButton6;
        /// <summary>
        /// The six confirm buttons. IndexOf on this list gives the item index used with costs,
        /// shangpingImages and commodityTextures.
        /// </summary>
        private List<GameObject> okButtons;
        /// <summary>
        /// Drop target for dragged money; only its world position is read.
        /// </summary>
        [HideInInspector]
        public GameObject ruchaoKou;
        /// <summary>
        /// Drag and click handlers, kept so that SetCanChoice and SetCannotChoice can switch all of
        /// them at once.
        /// </summary>
        private List<SlideContent> slideContents;
        private List<ClickContent> clickContents;
        [HideInInspector]
        public Camera renderCamera;
        [HideInInspector]
        public GameObject ParticleRenderer1;
        [HideInInspector]
        public GameObject ParticleRenderer2;
        [HideInInspector]
        public GameObject ParticleRenderer3;
        [HideInInspector]
        public GameObject ParticleRenderer4;
        [HideInInspector]
        public GameObject AlphaParticleRenderer5;
        #endregion

        #region 游戏状态
        /// <summary>
        /// Round number. Outside PK mode NextGame increments it, and reaching 4 ends the game; in
        /// PK mode it is set to 1, 2 or 3 from pkRound.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// PK mode only: whether the single PK round was answered correctly. NextGame reports it on
        /// its second call.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set by OnAnswerError outside PK mode. It makes the next NextGame replay the same
        /// question through RestartGame instead of advancing gameLayer.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip switches the idle timer on, doTip records that the tip has already fired, and
        /// tipCurrentTime is the idle time that Update adds up.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// Objects the keyboard can reach. Index 0 is qian100, which is the default focus at the
        /// start of a round.
        /// </summary>
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Price of the requested item, copied from costs in DoGameProgress. A purchase is right
        /// only when the inserted sum equals it.
        /// </summary>
        private int correctMoney;
        private bool isPrologue;
        public GameObject hutao_spine;
        public GameObject qipao_spine;
        public GameObject qipao_spine_image;
        public GameObject wuping_spine;
        public GameObject wuping_spine_image;
        public GameObject shangping1;
        public GameObject shangping1_image;
        public GameObject shangping2;
        public GameObject shangping2_image;
        public GameObject shangping3;
        public GameObject shangping3_image;
        public GameObject shangping4;
        public GameObject shangping4_image;
        public GameObject shangping5;
        public GameObject shangping5_image;
        public GameObject shangping6;
        public GameObject shangping6_image;
        public List<Texture2D> commodityTextures;
        /// <summary>
        /// Six distinct prices, one per shelf slot, rebuilt by each StartGame method.
        /// </summary>
        private List<int> costs;
        /// <summary>
        /// Three distinct shelf indices. The first one is the requested item, because gameProgress
        /// is set to 0 before AfterGameInit reads it.
        /// </summary>
        private List<int> wanaByCommodityIds;
        public GameObject qian100;
        public GameObject qian50;
        public GameObject qian10;
        public GameObject qian5;
        public GameObject qian1;
        public List<Text> costLabels;
        /// <summary>
        /// Index into wanaByCommodityIds for the item that DoGameProgress shows.
        /// </summary>
        private int gameProgress;
        public GameObject Wallet;
        /// <summary>
        /// Parenting anchor. Flying money is moved under this object's parent, at this object's
        /// sibling index, before its last tween.
        /// </summary>
        public GameObject qianPosLabel;
        private bool isReIntroduce;
        private float reIntroduceTime;
        private bool isGameStart;
        /// <summary>
        /// Sum inserted in the current attempt. Each StartGame and RestartGame resets it to 0, and
        /// the insert callbacks check it against 300.
        /// </summary>
        private int currentChoiceMoneyValue;
        public Text insertValueLabel;
        public GameObject outputCommodity;
        public GameObject showCommodity;
        public GameObject huidazhengque_texiao;
        private bool isnew;
        /// <summary>
        /// Gate for every input path. Drag end, click and keyboard handling all return early while
        /// it is false.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// PK round number, read from PkQuestionMgr by IsPKMode. The values 1 and 2 pick rounds 1
        /// and 2; any other value picks round 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Object the keyboard focus is on. GetNextInputObject measures distances from it and skips
        /// it as a candidate.
        /// </summary>
        private GameObject lastCheck;
        private bool playPrologue = true;
        private string introduceString = string.Empty;
        #endregion

        #region 入口点
        /// <summary>
        /// Plays the round's intro clip once if a sound manager exists. The answer handlers stop it
        /// through StopSoundDetal.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
            }
        }
        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
            }
        }

        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }
        #endregion
        /// <summary>
        /// Finds the Canvas on the nearest ancestor, starting at the parent, and caches it so later
        /// calls skip the walk. The loop stops only when it finds a Canvas, so such an ancestor is
        /// expected.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform pr = gameObject.transform.parent;
                while (true)
                {
                    if (pr.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    pr = pr.transform.parent;
                }
                canvas = pr.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }
        #region 交互事件
        /// <summary>
        /// Sizes g's RectTransform to the screen in canvas units. For example, a 1920x1080 screen
        /// with scaleFactor 2 gives a size of 960x540.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform r = g.GetComponent<RectTransform>();
            r.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Gives a money object drag handling. Starting a drag spawns a clone of its preset;
        /// dropping the clone near ruchaoKou inserts its value, and dropping it elsewhere sends the
        /// clone back and destroys it. The handler starts disabled, and SetCanChoice enables it.
        /// </summary>
        public void AddSlideEvent(GameObject g)
        {
            if (slideContents == null)
            {
                slideContents = new List<SlideContent>();
            }
            GameObject slideTarget = null;
            SlideContent slideTargetComp = g.AddSlideEvent().BeginSlide(() =>
            {
                // The clone follows the pointer, not the money object itself. A sibling index just
                // after qian1 draws the clone above the money objects.
                slideTarget = GameObject.Instantiate(monenyFlyMap[g], g.transform.parent);
                slideTarget.transform.SetSiblingIndex(qian1.transform.GetSiblingIndex() + 1);
                slideTarget.transform.position = g.transform.position;
                slideTarget.SetActive(true);
                lastCheck = g;
                HightLightTarget(g);
            }).OnSlide((Vector3 v) =>
            {
                // v is the offset from where the drag started, so adding the source position keeps
                // the clone under the pointer.
                slideTarget.transform.position = v + g.transform.position;
            }).EndSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + g.transform.position;
                bool shouldReturn = false;
                // Drops made during a pause or while input is locked are ignored; the position
                // update above has still run.
                if (isPause)
                {
                    shouldReturn = true;
                }
                if (!canChoice)
                {
                    shouldReturn = true;
                }
                if (shouldReturn)
                {
                    return;
                }
                // Uses the squared distance so it can be compared with sqrMinDst directly, without
                // a square root.
                float dst = Vector3.SqrMagnitude(ruchaoKou.transform.position - slideTarget.transform.position);
                if (dst < sqrMinDst)
                {
                    currentChoiceTarget = g;
                    HightLightTarget(g);
                    // With isFinger set to true, OnChoiceGame1 only locks input and hands back the
                    // parsed value. The tweens and the update of the sum then run here, on the
                    // dragged clone.
                    OnChoiceGame1(g, true, (int addValue) =>
                    {
                        float moveTime = 0.2f;
                        float hideTime = 0.2f;

                        // Flies the clone in two stages: first to the slot position, then, after
                        // reparenting beside qianPosLabel, on to the second point. The sum changes
                        // only when the second stage completes.
                        slideTarget.transform.DOLocalMove(new Vector3(353.9f, 225.8f, 0), moveTime).OnComplete(() =>
                         {
                             slideTarget.transform.parent = qianPosLabel.transform.parent;
                             slideTarget.transform.SetSiblingIndex(qianPosLabel.transform.GetSiblingIndex());
                             slideTarget.transform.DOLocalMove(new Vector3(283f, 123.2f, 0), hideTime).OnComplete(() =>
                              {
                                  currentChoiceMoneyValue += addValue;
                                  // A sum over 300 counts as an error, while exactly 300 is
                                  // accepted. For example, 100+100+100 makes 300 and passes, but
                                  // adding one more 1 makes 301 and fails. On this path input
                                  // stays locked until the restart.
                                  if (currentChoiceMoneyValue > 300)
                                  {
                                      OnAnswerError();
                                  }
                                  else
                                  {
                                      SingletonMono<SoundMgr>.Instance.PlayClip("T28L2FanmaijiShuzi");
                                      insertValueLabel.text = currentChoiceMoneyValue.ToString();
                                      SingletonMono<SoundMgr>.Instance.PlayClip("T28L2FanmaijiShuzi");
                                      // Input reopens only after the animation has finished,
                                      // because OnChoiceGame1 locked it.
                                      SetCanChoice();
                                      GameObject.Destroy(slideTarget);
                                  }
                              });
                         });
                        slideTarget.transform.DOLocalRotate(Vector3.zero, moveTime);
                        slideTarget.transform.DOScale(new Vector3(0.6434f, 0.6249f, moveTime), moveTime);
                    });
                }
                else
                {
                    // Copied into a local variable so that the return tween destroys this clone,
                    // even if a new drag reassigns slideTarget in the meantime.
                    GameObject returnTarget = slideTarget;
                    returnTarget.transform.DOMove(g.transform.position, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        GameObject.Destroy(returnTarget);
                    });
                }
            });
            // Starts disabled; SetCanChoice turns it on once a round is ready.
            slideTargetComp.SetCanSlide(false);
            slideContents.Add(slideTargetComp);
        }
        /// <summary>
        /// Gives a confirm button click handling. When input is open, a click moves the cursor onto
        /// the button and judges the purchase through OnChoiceGame1.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            if (clickContents == null)
            {
                clickContents = new List<ClickContent>();
            }
            ClickContent c = g.AddClickEvent().OnClick(() =>
            {
                bool shouldReturn = false;
                if (isPause)
                {
                    shouldReturn = true;
                }
                if (!canChoice)
                {
                    shouldReturn = true;
                }
                if (shouldReturn)
                {
                    return;
                }
                currentChoiceTarget = g;
                HightLightTarget(g);
                OnChoiceGame1(g);
            }).SetCanClick(false);
            clickContents.Add(c);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// Order matters here. InitLayerChecks must run before AddCheckTargets, SDelayPlayer must
        /// exist before ShowTitle schedules delays, and isPKModel (along with pkRound) must be set
        /// before ShowTitle calls NextGame.
        /// </summary>
        protected override void Start()
        {
            ParticleRenderer1.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive MASK");
            ParticleRenderer2.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive MASK");
            ParticleRenderer3.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive MASK");
            ParticleRenderer4.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive MASK");
            AlphaParticleRenderer5.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended MASK");

            // Clears bit 11, so the main camera stops rendering layer 11. For example, a mask of
            // everything (-1) keeps every bit except 2048.
            Camera.main.cullingMask &= ~(1 << 11);
            // Registration fills slideContents and clickContents; every handler starts disabled.
            AddSlideEvent(qian100);
            AddSlideEvent(qian50);
            AddSlideEvent(qian10);
            AddSlideEvent(qian5);
            AddSlideEvent(qian1);

            AddClickEvent(ConfirmButton1);
            AddClickEvent(ConfirmButton2);
            AddClickEvent(ConfirmButton3);
            AddClickEvent(ConfirmButton4);
            AddClickEvent(ConfirmButton5);
            AddClickEvent(ConfirmButton6);

            isFirstGame = true;
            // The button order here defines the item indices 0 to 5 used with costs and
            // shangpingImages.
            okButtons = new List<GameObject>() { ConfirmButton1, ConfirmButton2, ConfirmButton3, ConfirmButton4, ConfirmButton5, ConfirmButton6 };
            monenyFlyMap = new Dictionary<GameObject, GameObject>();
            monenyFlyMap.Add(qian100, qian100Preset);
            monenyFlyMap.Add(qian50, qian50Preset);
            monenyFlyMap.Add(qian10, qian10Preset);
            monenyFlyMap.Add(qian5, qian5Preset);
            monenyFlyMap.Add(qian1, qian1Preset);
            InitLayerChecks();
            // All eleven inputs go into navigation layer 1, so the arrow keys move freely between
            // the money objects and the buttons.
            toShowList = new List<GameObject>() {qian100, qian50, qian10, qian5, qian1, ConfirmButton1, ConfirmButton2, ConfirmButton3, ConfirmButton4, ConfirmButton5, ConfirmButton6};
            List<GameObject> checks = new List<GameObject>();
            checks.AddRange(toShowList.ToArray());
            AddCheckTargets(checks, 1);
            shangpingImages = new List<GameObject>();
            shangpingImages.Add(shangping1_image);
            shangpingImages.Add(shangping2_image);
            shangpingImages.Add(shangping3_image);
            shangpingImages.Add(shangping4_image);
            shangpingImages.Add(shangping5_image);
            shangpingImages.Add(shangping6_image);

            SDelayPlayer = new STimeStateTracker();
            // Only logs an error when the component is absent; start-up continues.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");


            // With Time.timeScale at 0, both the tweens that run on scaled time and Time.deltaTime
            // become frozen until resume.
            onpauseEvent = (bool ispause) =>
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
            // With isPrologue false, Update goes on to run timers and input after the delay tick
            // instead of returning.
            isPrologue = false;
            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// NextGame runs at once. The first round's 4-second start delay in StartGame matches the 4
        /// seconds after which the title makes way for gameContent.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);
            }
            NextGame();
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
            }, 4);
        }
        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Single entry point for moving on, called from ShowTitle, OnAnswerCorrect and
        /// OnAnswerError. A pending retry (ReAnswer) is checked first. PK mode comes next: it plays
        /// one round, then reports the result on the following call. Otherwise normal mode advances
        /// gameLayer and ends the game after round 3.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // ReAnswer is only ever set outside PK mode, so PK mode never replays a question.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }
            else
            {
                if (isPKModel)
                {
                    // playedPK lets the PK round start only once; every later call goes to the
                    // result branch.
                    if (playedPK == false)
                    {
                        playedPK = true;
                        if (pkRound == 1)
                        {
                            //pk第一盘
                            PauseTip();
                            ReTip();
                            gameLayer = 1;
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            //pk第二盘
                            PauseTip();
                            ReTip();
                            gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            //pk第三盘
                            PauseTip();
                            ReTip();
                            gameLayer = 3;
                            StartGame3();
                        }

                    }
                    else
                    {
                        //防止回答错误后用nextGame重进游戏
                        if (PKResult)
                        {
                            // Hands control to PkQuestionMgr. From here on, each further call of
                            // NextGame only reports the result again.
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
                    // For example, after round 3 is answered correctly, gameLayer becomes 4 and
                    // the else branch ends the game.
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
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        // Base-class end of the game. OnAnswerCorrect and OnAnswerError have kept
                        // the counts of right and wrong answers up to this point.
                        GameOverSendScore();
                    }
                }
            }
        }
        /// <summary>
        /// Replays the same question after a wrong answer. Prices, shelf pictures and correctMoney
        /// stay as they are; the wallet slides back in, and the inserted sum and its label are
        /// cleared once the slide ends.
        /// </summary>
        public void RestartGame()
        {
            // When isnew is set, the round is rebuilt through AfterGameInit, which shows the
            // request again and puts focus back on toShowList[0].
            if (isnew)
            {
                isnew = false;
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangRuchang");
                // (158.61, -290) is the wallet's local position on screen; answering moves it to
                // -531. The reset waits for this 1-second slide to finish.
                Wallet.transform.DOLocalMove(new Vector3(158.61f, -290, 0), 1.0f).OnComplete(() =>
                 {
                     outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
                     currentChoiceMoneyValue = 0;
                     insertValueLabel.text = string.Empty;

                     PlaySoundDetal();

                     ReAnswer = false;

                     PauseTip();
                     ReTip();
                     AfterGameInit(gameLayer, false);
                 });
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangRuchang");
                Wallet.transform.DOLocalMove(new Vector3(158.61f, -290, 0), 1.0f).OnComplete(() =>
                {
                    outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
                    currentChoiceMoneyValue = 0;
                    insertValueLabel.text = string.Empty;

                    PlaySoundDetal();

                    // ReAnswer is cleared before input reopens, so the next mistake sets it again
                    // and the next right answer moves on.
                    ReAnswer = false;

                    // Focus returns to qian100, and lastCheck follows it. currentLayer keeps the
                    // value set at the start of the round, which arrow-key navigation needs.
                    HightLightTarget(qian100);
                    lastCheck = qian100;
                    SetCanChoice();

                    PauseTip();
                    ReTip();
                });
            }
            
        }
        #endregion
        #region 微互动实现
        /// <summary>
        /// Places cursor1 on the target: first at the target's world position, then 80 units right
        /// and 50 down in local space, and starts the cursor animation. It also makes the target
        /// the current choice, which Enter then submits.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                }
            }

            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(80, -50, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
        }
        /// <summary>
        /// Shows the request: the bubble and the requested item play their entrance. The picture is
        /// the texture at wanaByCommodityIds[gameProgress], and correctMoney is the price at that
        /// same index. Because textures and costs share indices 0 to 5, the picture and the price
        /// always match. For example, wanaByCommodityIds [2, 0, 5] with gameProgress 0 and costs[2]
        /// = 27 sets correctMoney to 27.
        /// </summary>
        public void DoGameProgress()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2QipaokuangChuxian");
            qipao_spine_image.SetActive(true);
            Texture2D texture = commodityTextures[wanaByCommodityIds[gameProgress]];
            qipao_spine_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            qipao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

            wuping_spine_image.SetActive(true);
            wuping_spine_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            // The sprite covers the whole texture with a centred pivot, and SetNativeSize sizes
            // the image to the texture's pixels.
            wuping_spine_image.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            wuping_spine_image.GetComponent<Image>().SetNativeSize();
            wuping_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            correctMoney = costs[wanaByCommodityIds[gameProgress]];
        }

        /// <summary>
        /// Last step of setting up a round. It shows the request, starts the idle-tip timer, sets
        /// keyboard focus and opens input. With continueGame false, focus goes to toShowList[0];
        /// with true, it stays on currentChoiceTarget. The three layer branches do the same thing,
        /// and a layer outside 1 to 3 skips the focus step but still opens input.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // SetDefaultInputObject sets lastCheck and currentLayer, which arrow-key
                    // navigation reads, before the cursor is drawn.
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
        /// <summary>
        /// Shuffles the given objects into toShowList and swaps their positions. Positions are
        /// saved in list order, objects are drawn at random without replacement, and the i-th
        /// object drawn takes the i-th saved position. For example, A, B and C at P0, P1 and P2,
        /// drawn as C, A, B, end up as C at P0, A at P1 and B at P2. RemoveAt empties the caller's
        /// list.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> tempPos = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                tempPos.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            var once = gameObjects.Count;
            // i stays 0 while once counts down, so the loop runs once per object, each time
            // drawing from the objects that remain.
            for (int i = 0; i < once; once--)
            {
                int index = UnityEngine.Random.Range(0, once);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < tempPos.Count; i++)
            {
                toShowList[i].transform.position = tempPos[i];
            }
        }
        #endregion
        #region prologue
        private void prologue()
        {
        }

        #endregion
        #region 游戏1
        /// <summary>
        /// Shows all six shelf images and turns their BoneFollowerGraphic back on, so each image
        /// moves with its bone. OnChoiceGame1 also turns it on for the bought item.
        /// </summary>
        private void InitShopState()
        {
            shangping1_image.SetActive(true);
            shangping1_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            shangping2_image.SetActive(true);
            shangping2_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            shangping3_image.SetActive(true);
            shangping3_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            shangping4_image.SetActive(true);
            shangping4_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            shangping5_image.SetActive(true);
            shangping5_image.GetComponent<BoneFollowerGraphic>().enabled = true;
            shangping6_image.SetActive(true);
            shangping6_image.GetComponent<BoneFollowerGraphic>().enabled = true;
        }

        /// <summary>
        /// Builds round 1. It clears the dispenser and the sum, picks six pictures and draws six
        /// distinct prices from 1 to 30. It then chooses three distinct item indices and writes the
        /// price labels. After a delay it plays the entrance and calls AfterGameInit(1); input
        /// stays closed until then.
        /// </summary>
        public void StartGame1()
        {
            outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
            insertValueLabel.text = string.Empty;

            InitShopState();

            costs = new List<int>();
            currentChoiceMoneyValue = 0;
            // Each of the first six slots swaps with a random slot from the whole list, so the
            // shelf shows commodityTextures[0..5]. The list needs at least six textures.
            for (int i = 0; i < 6; i++)
            {
                int targetIndex = UnityEngine.Random.Range(0, commodityTextures.Count);
                Texture2D tempTexture = commodityTextures[targetIndex];
                commodityTextures[targetIndex] = commodityTextures[i];
                commodityTextures[i] = tempTexture;
            }
            for (int i = 0; i < 6; i++)
            {
                Image image = shangpingImages[i].GetComponent<Image>();
                image.sprite = Sprite.Create(commodityTextures[i], new Rect(0, 0, commodityTextures[i].width, commodityTextures[i].height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
            }
            // Draws distinct prices by rejection: Random.Range(1, 31) excludes 31, giving 1 to 30,
            // and a repeated value is drawn again. Because the prices are distinct, a price
            // identifies exactly one item.
            for (int i = 0; i < 6; i++)
            {
                while (true)
                {
                    int rdCost = UnityEngine.Random.Range(1, 31);
                    bool canAdd = true;
                    for (int j = 0; j < costs.Count; j++)
                    {
                        if (costs[j] == rdCost)
                        {
                            canAdd = false;
                        }
                    }
                    if (canAdd)
                    {
                        costs.Add(rdCost);
                        break;
                    }
                }
            }
            wanaByCommodityIds = new List<int>();
            // correctIndex is the requested item. option1 and option2 are redrawn until they
            // differ from it and from each other, giving three distinct indices from 0 to 5.
            int correctIndex = UnityEngine.Random.Range(0, 6);
            int option1 = 0;
            while (true)
            {
                option1 = UnityEngine.Random.Range(0, 6);
                if (option1 != correctIndex)
                {
                    break;
                }
            }
            int option2 = 0;
            while (true)
            {
                option2 = UnityEngine.Random.Range(0, 6);
                if (option2 != correctIndex && option2 != option1)
                {
                    break;
                }
            }
            wanaByCommodityIds.Add(correctIndex);
            wanaByCommodityIds.Add(option1);
            wanaByCommodityIds.Add(option2);

            for (int i = 0; i < 6; i++)
            {
                costLabels[i].text = costs[i].ToString();
            }
            // The delay is 4 seconds on the first round, to line up with the title, and 0.1
            // seconds after that. StartGame1 clears isFirstGame here, before the delay; StartGame2
            // and StartGame3 clear it inside the callback.
            float triggerTime = 0.1f;
            if (isFirstGame)
            {
                isFirstGame = false;
                triggerTime = 4f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangRuchang");
                Wallet.transform.DOLocalMove(new Vector3(158.61f, -290, 0), 1.0f);
                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                // The character starts off to the left at x -908 and walks to -395 over 1 second.
                // The talk animation starts after a matching 1-second delay.
                hutao_spine.transform.localPosition = new Vector3(-908f, -328, 0);
                hutao_spine.transform.DOLocalMove(new Vector3(-395f, -328, 0), 1.0f);
                SDelayPlayer.DelayDo(() =>
                {
                    // Complete fires when the one-shot talk animation ends. Only then does the
                    // round reset gameProgress and open input through AfterGameInit.
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua", false).Complete += (TrackEntry v) =>
                    {
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        gameProgress = 0;
                        AfterGameInit(1);
                    };
                }, 1f);
            }, triggerTime);
        }

        /// <summary>
        /// Flies a money clone in two 0.5-second stages: first to the slot, then, after reparenting
        /// beside qianPosLabel, on to the second point. The callback runs before the clone is
        /// destroyed. Rotation and scale tween during the first stage.
        /// </summary>
        public void MoveMoney(GameObject money, Action callback)
        {
            float moveTime = 0.5f;
            float hideTime = 0.5f;

            money.transform.DOLocalMove(new Vector3(353.9f, 225.8f, 0), moveTime).OnComplete(() =>
            {
                // Assigning parent keeps the world position, so the second tween starts where the
                // first one ended.
                money.transform.parent = qianPosLabel.transform.parent;
                money.transform.SetSiblingIndex(qianPosLabel.transform.GetSiblingIndex());
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2FanmaijiXiqian");
                money.transform.DOLocalMove(new Vector3(283f, 123.2f, 0), hideTime).OnComplete(() =>
                {
                    callback();
                    GameObject.Destroy(money);
                });
            });
            money.transform.DOLocalRotate(Vector3.zero, moveTime);
            money.transform.DOScale(new Vector3(0.6434f, 0.6249f, moveTime), moveTime);
        }

        #endregion
        #region 游戏2

        /// <summary>
        /// Same setup as StartGame1, but prices run from 20 to 50. The walk-in and talk play only
        /// when this is the first round, as when PK mode starts at round 2. Otherwise the character
        /// idles and AfterGameInit(2) runs after 1 second.
        /// </summary>
        public void StartGame2()
        {
            outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
            insertValueLabel.text = string.Empty;

            InitShopState();

            costs = new List<int>();
            currentChoiceMoneyValue = 0;
            for (int i = 0; i < 6; i++)
            {
                int targetIndex = UnityEngine.Random.Range(0, commodityTextures.Count);
                Texture2D tempTexture = commodityTextures[targetIndex];
                commodityTextures[targetIndex] = commodityTextures[i];
                commodityTextures[i] = tempTexture;
            }
            for (int i = 0; i < 6; i++)
            {
                Image image = shangpingImages[i].GetComponent<Image>();
                image.sprite = Sprite.Create(commodityTextures[i], new Rect(0, 0, commodityTextures[i].width, commodityTextures[i].height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
            }
            for (int i = 0; i < 6; i++)
            {
                while (true)
                {
                    // Range(20, 51) gives 20 to 50, which is 31 values, enough for six distinct
                    // prices.
                    int rdCost = UnityEngine.Random.Range(20, 51);
                    bool canAdd = true;
                    for (int j = 0; j < costs.Count; j++)
                    {
                        if (costs[j] == rdCost)
                        {
                            canAdd = false;
                        }
                    }
                    if (canAdd)
                    {
                        costs.Add(rdCost);
                        break;
                    }
                }
            }
            wanaByCommodityIds = new List<int>();
            int correctIndex = UnityEngine.Random.Range(0, 6);
            int option1 = 0;
            while (true)
            {
                option1 = UnityEngine.Random.Range(0, 6);
                if (option1 != correctIndex)
                {
                    break;
                }
            }
            int option2 = 0;
            while (true)
            {
                option2 = UnityEngine.Random.Range(0, 6);
                if (option2 != correctIndex && option2 != option1)
                {
                    break;
                }
            }
            wanaByCommodityIds.Add(correctIndex);
            wanaByCommodityIds.Add(option1);
            wanaByCommodityIds.Add(option2);

            for (int i = 0; i < 6; i++)
            {
                costLabels[i].text = costs[i].ToString();
            }


            // isFirstGame is read again inside the callback to choose the entrance, so it is
            // cleared there and not here.
            float triggerTime = 0.1f;
            if (isFirstGame)
            {
                triggerTime = 4f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangRuchang");
                Wallet.transform.DOLocalMove(new Vector3(158.61f, -290, 0), 1.0f);
                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();
                if (isFirstGame)
                {
                    isFirstGame = false;
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    hutao_spine.transform.localPosition = new Vector3(-908f, -328, 0);
                    hutao_spine.transform.DOLocalMove(new Vector3(-395f, -328, 0), 1.0f);
                    SDelayPlayer.DelayDo(() =>
                    {

                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua", false).Complete += (TrackEntry v) =>
                        {
                            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            gameProgress = 0;
                            AfterGameInit(2);
                        };
                    }, 1f);
                }
                else
                {
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    SDelayPlayer.DelayDo(() =>
                    {
                        gameProgress = 0;
                        AfterGameInit(2);
                    }, 1f);
                }
            }, triggerTime);
        }
        #endregion
        #region 游戏3
        /// <summary>
        /// Same setup as StartGame2, but prices run from 30 to 100 and the method ends with
        /// AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
            insertValueLabel.text = string.Empty;
            InitShopState();

            costs = new List<int>();
            currentChoiceMoneyValue = 0;
            for (int i = 0; i < 6; i++)
            {
                int targetIndex = UnityEngine.Random.Range(0, commodityTextures.Count);
                Texture2D tempTexture = commodityTextures[targetIndex];
                commodityTextures[targetIndex] = commodityTextures[i];
                commodityTextures[i] = tempTexture;
            }
            for (int i = 0; i < 6; i++)
            {
                Image image = shangpingImages[i].GetComponent<Image>();
                image.sprite = Sprite.Create(commodityTextures[i], new Rect(0, 0, commodityTextures[i].width, commodityTextures[i].height), new Vector2(0.5f, 0.5f));
                image.SetNativeSize();
            }
            for (int i = 0; i < 6; i++)
            {
                while (true)
                {
                    // Range(30, 101) gives 30 to 100. Three 100s reach the 300 cap exactly, so
                    // every price can be paid.
                    int rdCost = UnityEngine.Random.Range(30, 101);
                    bool canAdd = true;
                    for (int j = 0; j < costs.Count; j++)
                    {
                        if (costs[j] == rdCost)
                        {
                            canAdd = false;
                        }
                    }
                    if (canAdd)
                    {
                        costs.Add(rdCost);
                        break;
                    }
                }
            }
            wanaByCommodityIds = new List<int>();
            int correctIndex = UnityEngine.Random.Range(0, 6);
            int option1 = 0;
            while (true)
            {
                option1 = UnityEngine.Random.Range(0, 6);
                if (option1 != correctIndex)
                {
                    break;
                }
            }
            int option2 = 0;
            while (true)
            {
                option2 = UnityEngine.Random.Range(0, 6);
                if (option2 != correctIndex && option2 != option1)
                {
                    break;
                }
            }
            wanaByCommodityIds.Add(correctIndex);
            wanaByCommodityIds.Add(option1);
            wanaByCommodityIds.Add(option2);

            for (int i = 0; i < 6; i++)
            {
                costLabels[i].text = costs[i].ToString();
            }
            float triggerTime = 0.1f;
            if (isFirstGame)
            {
                triggerTime = 4f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangRuchang");
                Wallet.transform.DOLocalMove(new Vector3(158.61f, -290, 0), 1.0f);
                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();
                if (isFirstGame)
                {
                    isFirstGame = false;
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    hutao_spine.transform.localPosition = new Vector3(-908f, -328, 0);
                    hutao_spine.transform.DOLocalMove(new Vector3(-395f, -328, 0), 1.0f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua", false).Complete += (TrackEntry v) =>
                        {
                            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            gameProgress = 0;
                            AfterGameInit(3);
                        };
                    }, 1f);
                }
                else
                {
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    SDelayPlayer.DelayDo(() =>
                    {
                        gameProgress = 0;
                        AfterGameInit(3);
                    }, 1f);
                }
            }, triggerTime);
        }

        #endregion
        #region Update
        /// <summary>
        /// Per-frame driver. While paused, it hides the cursor and returns, so delays, timers and
        /// input all stop. Otherwise it ticks the delays, then the replay timer, then keyboard
        /// input, then the idle tip.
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
                // Shows the cursor again after a pause and sets isPlay on its animator again.
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
                //处理延迟
                SDelayPlayer.Update(Time.deltaTime);
                if (isPrologue)
                {
                    return;
                }
                //处理其他时间状态
                if (isGameStart)
                {
                    timerCount += Time.deltaTime;
                    // Replays introduceString every 10 seconds while isReIntroduce is set.
                    // Subtracting 10 keeps the overshoot, so 10.02 becomes 0.02 rather than 0.
                    if (isReIntroduce)
                    {
                        reIntroduceTime += Time.deltaTime;
                        if (reIntroduceTime > 10f)
                        {
                            reIntroduceTime -= 10f;
                            if (SingletonMono<SoundMgr>.Instance != null)
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                            }
                        }
                    }
                }
                //处理其他状态
                if (canChoice)
                {
                    // Arrow presses in the same frame add up. Up plus Right gives (1, 1, 0), which
                    // GetNextInputObject normalizes to a 45-degree diagonal; opposite keys cancel
                    // out and are ignored.
                    Vector3 inputDirection = Vector3.zero;
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        inputDirection += Vector3.up;
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        inputDirection += Vector3.down;
                    }
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        inputDirection += Vector3.right;
                    }
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        inputDirection += Vector3.left;
                    }
                    if (inputDirection != Vector3.zero)
                    {
                        var tempGObject = GetNextInputObject(inputDirection);
                        currentChoiceTarget = tempGObject;
                        if(SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                        }
                        HightLightTarget(tempGObject);
                    }
                    // Enter first locks input and stops the tip. OnChoiceGame1 then runs with
                    // isFinger false, so focus on a money object flies a new clone, while focus on
                    // a button is judged as a purchase.
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        }
                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
                // The tip fires once, after tipMaxTime seconds of idle time, while the base isTips
                // flag is on. doTip blocks repeats until PauseTip or ReTip resets it.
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
        }
        bool playedPK = false;
        /// <summary>
        /// Idle seconds before DoTipContent runs.
        /// </summary>
        private float tipMaxTime = 10;
        /// <summary>
        /// Turns the tip timer off and clears any tip on show. ReTip later starts counting again
        /// from zero.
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

        #endregion
        #region 答题后响应
        /// <summary>
        /// Judges one input and locks input first; only the insert callbacks or a restart reopen
        /// it. An object with a SkeletonGraphic is treated as a confirm button and looked up in
        /// okButtons. Anything else is treated as money worth int.Parse of its name. isFinger
        /// decides whether the drag code animates the money through the callback or this method
        /// flies a clone.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isFinger = false, Action<int> fingerOpCallback = null)
        {
            SetCannotChoice();
            if (currentChoiceTarget.GetComponent<SkeletonGraphic>() != null)
            {
                // Two checks in order. The sum must equal the pressed item's price, or the answer
                // fails at once; it must also equal correctMoney, or the item drops and then
                // fails. With costs [12, 5, 27, …] and the request at index 2, inserting 27 and
                // pressing the third button wins. 27 on the first button fails at once, and 12 on
                // the first button buys that item and then fails. A sum of 0 never matches.
                if (currentChoiceMoneyValue == costs[okButtons.IndexOf(currentChoiceTarget)])
                {
                    int itemID = okButtons.IndexOf(currentChoiceTarget);
                    GameObject itemObject = shangpingImages[itemID];
                    itemObject.GetComponent<BoneFollowerGraphic>().enabled = true;
                    if (correctMoney == currentChoiceMoneyValue)
                    {
                        itemObject.transform.parent.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L2TimukuangTuichang");
                        // The wallet slides off to -531 over 0.5 seconds before the item drops.
                        // The drop is a linear 0.5-second move from -92.3 to -254.
                        Wallet.transform.DOLocalMove(new Vector3(158.61f, -531, 0), 0.5f).OnComplete(() =>
                        {
                            Texture2D itemTexture = commodityTextures[itemID];
                            outputCommodity.SetActive(true);
                            outputCommodity.GetComponent<Image>().sprite = Sprite.Create(itemTexture, new Rect(0, 0, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
                            outputCommodity.GetComponent<Image>().SetNativeSize();
                            outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
                            showCommodity.GetComponent<Image>().sprite = Sprite.Create(itemTexture, new Rect(0, 0, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
                            showCommodity.GetComponent<Image>().SetNativeSize();
                            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2WupingDiaoluo");
                            outputCommodity.transform.DOLocalMove(new Vector3(-82.1f, -254f, 0), 0.5f).SetEase(Ease.Linear);

                            // Both delays are scheduled together when the wallet finishes: the
                            // effects at 1 second, then cleanup and OnAnswerCorrect at 3 seconds,
                            // so the celebration lasts 2 seconds.
                            SDelayPlayer.DelayDo(() =>
                            {

                                wuping_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                                qipao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                                showCommodity.SetActive(true);
                                showCommodity.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                                // Five yoyo loops of 0.25 seconds each between scales 1.3 and 2.
                                // Because the count is odd, the item ends at scale 2 after 1.25
                                // seconds.
                                showCommodity.transform.DOScale(new Vector3(2f, 2f, 2f), 0.25f).SetLoops(5, LoopType.Yoyo);
                                outputCommodity.SetActive(false);
                                huidazhengque_texiao.SetActive(true);
                                huidazhengque_texiao.GetComponentInChildren<ParticleSystem>().Play(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T28L2ZhengqueLizi");
                            }, 1f);
                            SDelayPlayer.DelayDo(() =>
                            {
                                huidazhengque_texiao.SetActive(false);
                                outputCommodity.SetActive(false);
                                showCommodity.SetActive(false);
                                OnAnswerCorrect();
                            }, 3f);
                        });
                    }
                    else
                    {
                        itemObject.transform.parent.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                        Wallet.transform.DOLocalMove(new Vector3(158.61f, -531, 0), 0.5f).OnComplete(() =>
                         {
                             Texture2D itemTexture = commodityTextures[itemID];
                             outputCommodity.SetActive(true);
                             outputCommodity.GetComponent<Image>().sprite = Sprite.Create(itemTexture, new Rect(0, 0, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
                             outputCommodity.GetComponent<Image>().SetNativeSize();
                             outputCommodity.transform.localPosition = new Vector3(-82.1f, -92.3f, 0);
                             SingletonMono<SoundMgr>.Instance.PlayClip("T28L2WupingDiaoluo");
                             outputCommodity.transform.DOLocalMove(new Vector3(-82.1f, -254f, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                             {


                                 // Buying an item that was not requested counts as a mistake only
                                 // after its drop animation ends.
                                 OnAnswerError();
                             });
                         });
                    }
                }
                else
                {

                    OnAnswerError();
                }
            }
            else
            {
                if (!isFinger)
                {
                    // Keyboard path. The clone comes from the preset, under the preset's parent,
                    // so it starts where the preset sits; the drag path instead spawns it at the
                    // money object.
                    GameObject itemFlyPreset = monenyFlyMap[currentChoiceTarget];
                    // The object's name must parse as an integer, such as "50"; int.Parse throws
                    // on anything else.
                    int value = int.Parse(currentChoiceTarget.name);
                    GameObject fly = GameObject.Instantiate(itemFlyPreset, itemFlyPreset.transform.parent);
                    fly.transform.SetSiblingIndex(qian1.transform.GetSiblingIndex() + 1);
                    fly.SetActive(true);
                    MoveMoney(fly, () =>
                    {
                        currentChoiceMoneyValue += value;
                        // Same 300 cap as on the drag path.
                        if (currentChoiceMoneyValue > 300)
                        {
                            OnAnswerError();
                        }
                        else
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2FanmaijiShuzi");
                            insertValueLabel.text = currentChoiceMoneyValue.ToString();
                            SetCanChoice();
                        }
                    });
                }
                else
                {
                    int value = int.Parse(currentChoiceTarget.name);
                    // Only the drag path passes a callback, so fingerOpCallback must not be null
                    // whenever isFinger is true.
                    fingerOpCallback(value);
                }

            }
        }

        /// <summary>
        /// Hides the cursor and clears currentCursor, so Update stops showing it again until
        /// HightLightTarget assigns it.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }


        /// <summary>
        /// Closes a round on success. It hides the request, plays the cheer, stops the intro and
        /// hides the cursor. It records the win, in PKResult in PK mode and in currectCount
        /// otherwise. After 1 second it shows the tick on a first attempt, or only plays a sound on
        /// a retry, and it calls NextGame 2.5 seconds after it was called.
        /// </summary>
        public void OnAnswerCorrect()
        {
            //关闭wuping
            qipao_spine_image.SetActive(false);
            wuping_spine_image.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2HutaoHuanhu");
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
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
            }

            float aniTimeStartGameCorrect = 1;
            if (!ReAnswer)
            {
                SDelayPlayer.DelayDo(() =>
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    }
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, aniTimeStartGameCorrect);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                }, aniTimeStartGameCorrect);
            }
            float toNextTime = 0.5f;
            SDelayPlayer.DelayDo(() =>
            {
                // DoGameFadeOut runs only when another normal round follows; gameLayer 3 and PK
                // mode skip it.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float moreDelay = 1;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, moreDelay);
            }, aniTimeStartGameCorrect + toNextTime);

        }
        public void DoGameFadeOut()
        {
        }
        /// <summary>
        /// Closes an attempt on failure. It plays the error sounds and animations, stops the intro
        /// and records the result. It shows the cross after 2 seconds and calls NextGame 2 seconds
        /// later, leaving input locked until then. Outside PK mode, ReAnswer makes NextGame replay
        /// the same question; in PK mode, PKResult false makes NextGame report a loss.
        /// </summary>
        public void OnAnswerError()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2CuowuDoudong");
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L2HutaoCuowuBukaixin");
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
            wuping_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
            qipao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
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
            float aniTimeStartGameError = 2;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayError();
                }
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("cuo");
                });
                float stayTime = 2;
                if (isPKModel)
                {
                    stayTime = 2f;
                }
                SDelayPlayer.DelayDo(() =>
                {
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    NextGame();
                }, stayTime);
            }, aniTimeStartGameError);
        }
        #endregion
        #region Tips
        private void DoTipContent()
        {
            UnityEngine.Debug.Log("do tip content");
        }

        void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }
        #endregion

        #region 输入设备响应

        /// <summary>
        /// Opens input: sets canChoice and enables every registered drag and click handler. The
        /// null checks let it run before any handlers exist, and SetCannotChoice does the exact
        /// reverse.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            if (slideContents != null)
            {
                foreach (var slide in slideContents)
                {
                    if (slide != null)
                    {
                        slide.SetCanSlide(true);
                    }
                }
            }
            if (clickContents != null)
            {
                foreach (var cc in clickContents)
                {
                    if (cc != null)
                    {
                        cc.SetCanClick(true);
                    }
                }
            }
        }
        public void SetCannotChoice()
        {
            canChoice = false;
            if (slideContents != null)
            {
                foreach (var slide in slideContents)
                {
                    if (slide != null)
                    {
                        slide.SetCanSlide(false);
                    }
                }
            }
            if (clickContents != null)
            {
                foreach (var cc in clickContents)
                {
                    if (cc != null)
                    {
                        cc.SetCanClick(false);
                    }
                }
            }
        }

        #endregion
        #region 工具函数
        /// <summary>
        /// Resets a spine to its setup pose and clears all of its tracks. If the skeleton is not
        /// built yet, the call does nothing.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Returns true only in Pk play mode, and in that case also stores pkRound from
        /// PkQuestionMgr, so Start calls it before NextGame. With no DataMgr instance, or in any
        /// other mode, it returns false.
        /// </summary>
        bool IsPKMode()
        {
            if (DataMgr.Instance != null)
            {
                GamePlayModeEnum gamePlayMode = DataMgr.Instance.GamePlayMode;
                switch (gamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                        return false;
                    case GamePlayModeEnum.DayTask:
                        return false;
                    case GamePlayModeEnum.DayTaskRestart://复习重玩
                        return false;
                    case GamePlayModeEnum.Pk:
                        pkRound = PkQuestionMgr.Instance.GetPkGameIndex();
                        return true;
                    default: return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Local position that each object had the first time it was passed in; later calls reuse
        /// this first value.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Adds a new DelayPlayer component on every call and hands it the object, the object's
        /// first recorded local position and the action.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, Action action)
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

        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Separate delay helper that runs on a new DelayPlayer added to this panel, apart from
        /// SDelayPlayer.
        /// </summary>
        DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every tween in the application, not only this panel's. The pause
        /// handler is unregistered and pending SDelayPlayer steps are stopped, so no queued step
        /// runs after destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }
        /// <summary>
        /// Pairs a price with its picture.
        /// </summary>
        class commodity
        {
            public int cost;
            public Texture2D portrait;
        }

        #endregion







        #region 游戏结构操作

        /// <summary>
        /// Keyboard navigation groups, mapping a layer number to the objects that focus can move
        /// between. Start puts all eleven inputs into layer 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;// layer: int -> gameObject
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var go in gameObjects)
            {
                AddCheckTarget(go, layer);
            }
        }
        /// <summary>
        /// Creates a layer's list on first use and skips duplicates, so adding an object twice
        /// leaves one entry.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> targetObjects = inputLayerChecks[layer];
            if (!targetObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// Removes the object from the first layer that holds it and stops there. If the object
        /// sits in several layers, only one copy is removed.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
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
        /// Stays -1 until SetDefaultInputObject finds a layer. GetNextInputObject and
        /// GetNearestCheckTarget index inputLayerChecks with it, so focus must be set before they
        /// run.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-width, in degrees, of the cone that GetNextInputObject searches; its cosine is 0.5.
        /// </summary>
        private float angleOfCheck = 60;

        /// <summary>
        /// Sum of the absolute components; for (3, -4, 0) it is 7.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }
        /// <summary>
        /// Largest absolute component; for (3, -4, 0) it is 4.
        /// </summary>
        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }
        /// <summary>
        /// Picks the extreme object of a layer along an axis: right gives the largest x, left the
        /// smallest x, up the smallest y and down the largest y. Any other direction gives null.
        /// Ties keep the earlier object, and the layer must exist and not be empty.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var gameObjects = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float minx = gameObjects[0].transform.position.x;
                GameObject first = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float xx = gameObjects[i].transform.position.x;
                    if (xx > minx)
                    {
                        minx = xx;
                        first = gameObjects[i];
                    }
                }
                return first;
            }
            else if (dir == Vector3.left)
            {
                float minx = gameObjects[0].transform.position.x;
                GameObject first = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float xx = gameObjects[i].transform.position.x;
                    if (xx < minx)
                    {
                        minx = xx;
                        first = gameObjects[i];
                    }
                }
                return first;
            }
            else if (dir == Vector3.up)
            {
                float minx = gameObjects[0].transform.position.y;
                GameObject first = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float xx = gameObjects[i].transform.position.y;
                    if (xx < minx)
                    {
                        minx = xx;
                        first = gameObjects[i];
                    }
                }
                return first;
            }
            else if (dir == Vector3.down)
            {
                float minx = gameObjects[0].transform.position.y;
                GameObject first = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float xx = gameObjects[i].transform.position.y;
                    if (xx > minx)
                    {
                        minx = xx;
                        first = gameObjects[i];
                    }
                }
                return first;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Finds the other object in currentLayer that is closest to lastCheck by Chebyshev
        /// distance. With only one object in the layer it returns null, and ties keep the first
        /// object found.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var children = inputLayerChecks[currentLayer];
            float nearestDist = float.MaxValue;
            GameObject nearestObject = null;
            if (children.Count == 1)
            {
                nearestObject = null;
            }
            else
            {
                foreach (var child in children)
                {
                    if (child != lastCheck)
                    {
                        Vector3 dir = child.transform.position - lastCheck.transform.position;
                        float calcValue = ChebyshevDistance(dir);
                        if (calcValue < nearestDist)
                        {
                            nearestDist = calcValue;
                            nearestObject = child;
                        }
                    }
                }
            }
            return nearestObject;
        }

        /// <summary>
        /// Puts keyboard focus on g. If some layer holds g, lastCheck and currentLayer move to it;
        /// currentChoiceTarget is set in either case.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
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
        /// Moves focus to the nearest object. Only if one was found does it highlight that object
        /// and take the given object out of the navigation layers.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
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
        /// Returns the layer-1 object closest to center by squared distance; ties keep the first
        /// object found.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 pos = center.transform.position;
            float minSqDst = float.MaxValue;
            GameObject retObj = null;
            var children = inputLayerChecks[1];
            foreach (var child in children)
            {
                Vector3 dir = pos - child.transform.position;
                float sqDist = Vector3.SqrMagnitude(dir);
                if (sqDist < minSqDst)
                {
                    minSqDst = sqDist;
                    retObj = child;
                }
            }
            return retObj;
        }

        /// <summary>
        /// One arrow-key step. Among the other objects of currentLayer, it keeps those whose
        /// direction from lastCheck lies strictly within 60 degrees of the input, meaning a dot
        /// product above 0.5, and picks the nearest by squared distance. For example, pressing
        /// Right from (0, 0), a target at (2, 1) has a dot product of 0.894 and is kept, while one
        /// at (1, 2) has 0.447 and is skipped. If no object qualifies, focus stays and lastCheck
        /// comes back unchanged.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var children = inputLayerChecks[currentLayer];
            float checkAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDist = float.MaxValue;
            GameObject retObj = null;
            foreach (var child in children)
            {
                if (child != lastCheck)
                {
                    Vector3 dir = child.transform.position - lastCheck.transform.position;
                    Vector3 normalDir = Vector3.Normalize(dir);
                    float calcAngle = Vector3.Dot(normalDir, inputDirection);

                    if (calcAngle > checkAngle)
                    {
                        float sqLength = Vector3.SqrMagnitude(dir);
                        if (sqLength < minDist)
                        {
                            minDist = sqLength;
                            retObj = child;
                        }
                    }
                }
            }
            if (retObj != null)
            {
                lastCheck = retObj;
            }
            return lastCheck;
        }

        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }
        /// <summary>
        /// Sets each object's SkeletonGraphic material to the premultiplied-alpha spine shader;
        /// every object in the list must carry a SkeletonGraphic.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {

        }
        #endregion
    }
}
