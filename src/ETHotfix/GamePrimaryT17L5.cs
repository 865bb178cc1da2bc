/*
 * Runs a three-round multiple-choice mini-game panel. After a title screen and an entrance
 * animation of two Spine characters, each round picks one of three question variants at random,
 * shuffles its three answer boards, and lets the player choose by clicking or by arrow keys plus
 * Enter. Control passes ShowTitle → PrologueStart → NextGame → StartGameN → AfterGameInit, and a
 * choice goes through OnChoiceGame1 to OnAnswerCorrect or OnAnswerError, both of which call
 * NextGame again after fixed delays. All sequencing uses DelayPlayer components added by DelayDo
 * and DOTween tweens, so the order of events depends on the delay constants. Shared fields such as
 * gameLayer, answers, showObj, toShowList and canChoice are rewritten at each round start. In PK
 * mode only the round given by pkRound is played, and its result is reported to PkQuestionMgr.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RotateMode = DG.Tweening.RotateMode;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// One instance drives the whole session from Start to GameOverSendScore; getCanvas requires
    /// the panel to sit somewhere under a Canvas in the hierarchy.
    /// </summary>
    public class GamePrimaryT17L5 : GameBasePanel
    {
        #region Unity Inspector

        /// <summary>
        /// Shown by ShowTitle and hidden again 4 seconds later, just before PrologueStart runs.
        /// </summary>
        public GameObject title;
        /// <summary>
        /// Activated only when xiongguo_spine finishes its "liangxiang" animation in PrologueStart,
        /// which is also the moment the first round starts.
        /// </summary>
        public GameObject gameContent;
        /// <summary>
        /// The only cursor object; HightLightTarget moves it over the selected option, and Update
        /// hides it while paused.
        /// </summary>
        public GameObject cursor1;

        #region Action

        /// <summary>
        /// Feedback object whose children "dui" and "cuo" get their shaders in Start; its Animator
        /// plays "dui" after a correct answer and "cuo" after a wrong one.
        /// </summary>
        public GameObject ox_spine;

        #endregion

        #region TiMu

        public GameObject bg;
        /// <summary>
        /// Round-1 container; StartGame2 deactivates it when round 2 begins.
        /// </summary>
        public GameObject ti1;
        /// <summary>
        /// In every variant the timu spine becomes showObj and is rotated on a correct answer,
        /// while the three ban spines are the selectable options whose correctness is stored in
        /// answers.
        /// </summary>
        public GameObject ti1_1;
        public GameObject ti1_1_timu_spine;
        public GameObject ti1_1_ban1_spine;
        public GameObject ti1_1_ban2_spine;
        public GameObject ti1_1_ban3_spine;
        public GameObject ti1_2;
        public GameObject ti1_2_timu_spine;
        public GameObject ti1_2_ban1_spine;
        public GameObject ti1_2_ban2_spine;
        public GameObject ti1_2_ban3_spine;
        public GameObject ti1_3;
        public GameObject ti1_3_timu_spine;
        public GameObject ti1_3_ban1_spine;
        public GameObject ti1_3_ban2_spine;
        public GameObject ti1_3_ban3_spine;

        /// <summary>
        /// Round-2 container with the same layout; StartGame3 deactivates it.
        /// </summary>
        public GameObject ti2;
        public GameObject ti2_1;
        public GameObject ti2_1_timu_spine;
        public GameObject ti2_1_ban1_spine;
        public GameObject ti2_1_ban2_spine;
        public GameObject ti2_1_ban3_spine;
        public GameObject ti2_2;
        public GameObject ti2_2_timu_spine;
        public GameObject ti2_2_ban1_spine;
        public GameObject ti2_2_ban2_spine;
        public GameObject ti2_2_ban3_spine;
        public GameObject ti2_3;
        public GameObject ti2_3_timu_spine;
        public GameObject ti2_3_ban1_spine;
        public GameObject ti2_3_ban2_spine;
        public GameObject ti2_3_ban3_spine;

        /// <summary>
        /// Round-3 container with the same layout as ti1 and ti2.
        /// </summary>
        public GameObject ti3;
        public GameObject ti3_1;
        public GameObject ti3_1_timu_spine;
        public GameObject ti3_1_ban1_spine;
        public GameObject ti3_1_ban2_spine;
        public GameObject ti3_1_ban3_spine;
        public GameObject ti3_2;
        public GameObject ti3_2_timu_spine;
        public GameObject ti3_2_ban1_spine;
        public GameObject ti3_2_ban2_spine;
        public GameObject ti3_2_ban3_spine;
        public GameObject ti3_3;
        public GameObject ti3_3_timu_spine;
        public GameObject ti3_3_ban1_spine;
        public GameObject ti3_3_ban2_spine;
        public GameObject ti3_3_ban3_spine;

        #endregion

        #region Prologue

        /// <summary>
        /// Demo area shown during the prologue and hidden by OverPrologue once tiban has slid back
        /// off screen.
        /// </summary>
        public GameObject yanshi;
        /// <summary>
        /// Rotated around world Z by Prologue1, Prologue2 and Prologue3 with
        /// RotateMode.WorldAxisAdd, so each tween adds to the current angle rather than setting an
        /// absolute one.
        /// </summary>
        public GameObject sanjiao_spine;
        public GameObject xuxian_spine;
        /// <summary>
        /// Shown during the 90-degree demo turns; Prologue1 mirrors it with a negative X scale at
        /// (-52, 84) and restores scale 1 at (110, 84) when its tween completes.
        /// </summary>
        public GameObject Rotate90Marker;
        public GameObject Rotate180Marker;

        #endregion

        #region JiGuangQiang

        /// <summary>
        /// Character that plays beigongji1 or beigongji2 after a correct answer and gongji after a
        /// wrong one.
        /// </summary>
        public GameObject yeniu_spine;
        public GameObject xiongguo;
        /// <summary>
        /// Character that plays gongji1 or gongji2 after a correct answer and beigongji after a
        /// wrong one.
        /// </summary>
        public GameObject xiongguo_spine;
        /// <summary>
        /// Container of the five hit particle systems cached in p1 to p5; kept inactive until
        /// PlayEffectBeHit turns it on.
        /// </summary>
        public GameObject beigongji_texiao;
        /// <summary>
        /// Particle effect fired from jiguang_texiao_localPosition after a correct answer in rounds
        /// 1 and 2; its child renderers get their shaders in Start.
        /// </summary>
        public GameObject jiguangqiang_texiao;
        /// <summary>
        /// Cached by getCanvas on first use so the parent walk happens only once.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// p1 to p5 are assigned in Start from children of beigongji_texiao, so PlayEffectBeHit
        /// must not run before Start.
        /// </summary>
        private ParticleSystem p1;
        private ParticleSystem p2;
        private ParticleSystem p3;
        private ParticleSystem p4;
        private ParticleSystem p5;
        /// <summary>
        /// Current round, 1 to 3. In normal mode NextGame increments it and a value of 4 ends the
        /// game; in PK mode NextGame sets it directly from pkRound.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;

        #endregion

        #endregion

        /// <summary>
        /// Outcome of the single PK round, written by OnAnswerCorrect or OnAnswerError and read on
        /// the second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// Set by OnAnswerError outside PK mode so that the next NextGame repeats the current round
        /// through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer = false;

        /// <summary>
        /// Enables the hint countdown in Update; ReTip sets it and PauseTip clears it.
        /// </summary>
        private bool tip;

        /// <summary>
        /// Latches once DoTipContent has fired, so the hint fires at most once per countdown.
        /// </summary>
        private bool doTip;

        /// <summary>
        /// Seconds accumulated towards tipMaxTime while tip is on and doTip is off; reset by ReTip,
        /// PauseTip and NextGame.
        /// </summary>
        private float tipCurrentTime;

        private float tipMaxTime = 10f;

        /// <summary>
        /// In PK mode the first NextGame call sees false and starts the round; the second call,
        /// after the answer, sees true and reports the result.
        /// </summary>
        private bool playedPK;

        private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Options of the current round in shuffled order; each gets a click handler and a
        /// "ruchang" animation, and element 0 receives the first highlight.
        /// </summary>
        private List<GameObject> toShowList;


        /// <summary>
        /// Option under the cursor; Enter passes it to OnChoiceGame1, and RestartGame highlights it
        /// again after a wrong answer.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Set to cursor1 by HightLightTarget and to null by HideAllCursor; Update shows or hides
        /// it on pause only while it is non-null.
        /// </summary>
        private GameObject currentCursor;
        /// <summary>
        /// Board moved between local y 617, off screen, and y 114, on screen, with 1-second
        /// DOLocalMove tweens.
        /// </summary>
        public GameObject tiban;
        /// <summary>
        /// Used only for its Count of 3, which bounds the random variant index.
        /// </summary>
        private List<GameObject> choices;
        
        /// <summary>
        /// True from the prologue start until OverPrologue's tween completes; while set, clicks are
        /// ignored and Update skips timers, keys and hints.
        /// </summary>
        private bool isPrologue = false;
        /// <summary>
        /// Allows the prologue to play once, in the first non-PK round 1.
        /// </summary>
        private bool playPrologue = true;
        /// <summary>
        /// Maps each option of the chosen variant to whether it is correct; OnChoiceGame1 indexes
        /// it directly, so the chosen object must be one of the three current options.
        /// </summary>
        private Dictionary<GameObject, bool> answers;
        /// <summary>
        /// Question spine of the chosen variant; it plays "ruchang" on entry and "huidazhengque"
        /// plus a rotation on a correct answer.
        /// </summary>
        private GameObject showObj;
        /// <summary>
        /// Variant container activated once tiban reaches its on-screen position.
        /// </summary>
        private GameObject targetTi;
        /// <summary>
        /// While true, Update replays introduceString each time reIntroduceTime passes 10 seconds;
        /// AfterGameInit turns it on and OnChoiceGame1 turns it off.
        /// </summary>
        private bool isReIntroduce = false;
        private float reIntroduceTime;
        /// <summary>
        /// Clip key of the current round's narration, used by PlaySoundDetal, StopSoundDetal, the
        /// 10-second replay and OnChoiceGame1.
        /// </summary>
        private string introduceString = string.Empty;
        /// <summary>
        /// Set by the first NextGame call; gates timerCount and the narration replay timer in
        /// Update.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// Gates both the click handler and the keyboard handling in Update; cleared as soon as a
        /// choice is made so each round accepts one answer.
        /// </summary>
        private bool canChoice = false;
        /// <summary>
        /// Set by IsPKMode in PK mode; in NextGame, 1 maps to round 1, 2 to round 2 and any other
        /// value to round 3.
        /// </summary>
        private int pkRound = 0;
        private bool isPKModel = false;
        /// <summary>
        /// Remembers each object's local position from its first DoAndDelayShowGameObject call, so
        /// later calls pass that same original position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Local position that jiguangqiang_texiao is reset to before every shot.
        /// </summary>
        private Vector3 jiguang_texiao_localPosition = new Vector3(401f, -206f, -177f);


        /// <summary>
        /// Replays the current round's narration; RestartGame calls it when the same round is
        /// retried.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
        }
        
        /// <summary>
        /// Logs, then plays the fixed option-entrance clip once at full volume.
        /// </summary>
        public void playSoundChoiceObjectEnter() {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }
        
        /// <summary>
        /// Called at the start of both answer handlers so the narration does not overlap the
        /// feedback sounds.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
        }
        
        /// <summary>
        /// Starting from the parent, walks up the transforms until one has a Canvas and caches that
        /// component; later calls return the cached value.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform temp = gameObject.transform.parent;
                while (true)
                {
                    if (temp.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    else
                    {
                        temp = temp.transform.parent;
                    }
                }

                canvas = temp.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }

        /// <summary>
        /// Divides the screen size in pixels by the canvas scaleFactor to get canvas units; for
        /// example 1920x1080 at scaleFactor 1.5 gives a 1280x720 sizeDelta.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();
            var screenWidth = Screen.width;
            var screenHeight = Screen.height;
            rt.sizeDelta = new Vector2(screenWidth, screenHeight) / (getCanvas().scaleFactor);
        }

        /// <summary>
        /// Activates the container before calling Play, so the five systems render; OnAnswerError
        /// triggers this when xiongguo is hit.
        /// </summary>
        public void PlayEffectBeHit() {
            beigongji_texiao.SetActive(true);
            p1.Play();
            p2.Play();
            p3.Play();
            p4.Play();
            p5.Play();
        }

        /// <summary>
        /// Registers the click path for one option; it reaches the same OnChoiceGame1 as the Enter
        /// key, but only after a 0.2-second delay.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.AddClickEvent().OnClick(() =>
            {
                #region SortBug修改

                // Clicks are dropped while paused or while choosing is disabled, for example
                // during the board entrance or after an answer has been given.
                var m_stopping = false;
                if (isPause)
                {
                    m_stopping = true;
                }
                if (!canChoice)
                {
                    m_stopping = true;
                }
                if (m_stopping)
                {
                    return;
                }

                #endregion

                // The prologue also blocks clicks, because isPrologue stays true until the board
                // has left the screen.
                if (isPrologue)
                    return;
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Updating lastCheck lets arrow navigation continue from the clicked option.
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g,false);
                // Choosing is disabled before the delay, so a second click within the 0.2 seconds
                // is ignored.
                SetCannotChoice();
                DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.2f);
            });
        }

        /// <summary>
        /// Looping walk clip; it is stopped in PrologueStart when the characters arrive and when
        /// yeniu's beigongji1 animation completes.
        /// </summary>
        public void PlaySoundRenwuZoulu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L5RenwuZoulu", true, 1f);
        }

        public void StopSoundRenwuZoulu()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T17L5RenwuZoulu");
        }

        /// <summary>
        /// Setting Time.timeScale to 0 on pause also stops the Time.deltaTime-based timers in
        /// Update, and the value is restored to 1 on resume.
        /// </summary>
        protected override void Start()
        {
            RegisterGetPauseEvent((bool isPause) =>
            {
                if (isPause)
                    Time.timeScale = 0f;
                else
                    Time.timeScale = 1f;
            });
            // Shaders are set at run time by name with Shader.Find. Each child path must exist,
            // because Transform.Find returns null and the following GetComponent call would then
            // throw.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            jiguangqiang_texiao.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive");
            jiguangqiang_texiao.transform.Find("a1").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a2").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a3").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a3/b1").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a3/b2").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            jiguangqiang_texiao.transform.Find("a3/b3").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a3/b4").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            jiguangqiang_texiao.transform.Find("a3/b5").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a4").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            jiguangqiang_texiao.transform.Find("a4/b1").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            jiguangqiang_texiao.transform.Find("a4/b2").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a4/b3").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            // This child is destroyed instead of being given a shader; Unity removes it at the end
            // of the frame.
            Destroy(jiguangqiang_texiao.transform.Find("a4/b4").gameObject);
            jiguangqiang_texiao.transform.Find("a4/b5").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a4/b6").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a5").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            jiguangqiang_texiao.transform.Find("a5/b1").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a5/b2").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a5/b3").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            jiguangqiang_texiao.transform.Find("a5/b4").GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");

            // Caches the five hit systems and sets their shaders, so PlayEffectBeHit can call Play
            // on them later.
            p1 = beigongji_texiao.transform.Find("SwordHitYellowCritical").GetComponent<ParticleSystem>();
            p1.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            p2 = beigongji_texiao.transform.Find("SwordHitYellowCritical/HitSpikes").GetComponent<ParticleSystem>();
            p2.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            p3 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Glow").GetComponent<ParticleSystem>();
            p3.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            p4 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Sparks").GetComponent<ParticleSystem>();
            p4.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Alpha Blended Area");
            p5 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Ring").GetComponent<ParticleSystem>();
            p5.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive Area");
            // The hit container stays hidden until PlayEffectBeHit activates it.
            beigongji_texiao.SetActive(false);



            // Parks the board off screen at y 617 and hides all three round containers before
            // anything plays.
            tiban.transform.localPosition = new Vector3(0f, 617f, 0f);
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(false);
            yanshi.SetActive(false);
            // After base.Start, isPKModel is computed before ShowTitle, because NextGame reads it
            // once the title and entrance delays have passed.
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Gives a SkeletonGraphic's material the premultiplied-alpha Spine shader, looked up by
        /// name.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts looping BGM at 0.48 volume and the title clip, then after 4 seconds hides the
        /// title and begins PrologueStart.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT17L5", false, 1f);
            DelayDo(() =>
            {
                title.SetActive(false);
                PrologueStart();
            }, 4f);
        }

        /// <summary>
        /// Resets both characters to the local origin and plays their "ruchang" entrances through
        /// DoAndDelayShowGameObject, with two clips scheduled at 2.8 seconds.
        /// </summary>
        public void PrologueStart()
        {
            xiongguo.transform.localPosition = Vector3.zero;
            yeniu_spine.transform.localPosition = Vector3.zero;
            PlaySoundRenwuZoulu();
            DoAndDelayShowGameObject(xiongguo_spine, () =>
            {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            });
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L5XiongguoJiguangqiang", false, 1f);
            }, 2.8f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L5YeniuChuchang", false, 1f);
            }, 2.8f);
            DoAndDelayShowGameObject(yeniu_spine, () =>
            {
                yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            });

            // At 2 seconds both characters switch to "liangxiang". Only xiongguo's completion
            // handler starts the game, so NextGame runs once and not twice.
            DelayDo(() =>
            {
                StopSoundRenwuZoulu();
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "liangxiang", false).Complete += v =>
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    //1,Start
                    gameContent.SetActive(true);
                    InitAllGameStates();
                    NextGame();
                };
                yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "liangxiang", false).Complete += v =>
                {
                    yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            }, 2f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Central round dispatcher. ReAnswer is checked before PK handling and before gameLayer is
        /// incremented, so a wrong answer in normal mode repeats the same round.
        /// </summary>
        public void NextGame()
        {
            //提示的内部控制; 
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // A running hint countdown restarts from zero at every round change.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
                return;
            }
            // PK trace: on the first call playedPK is false, so the round for pkRound starts with
            // hints re-armed. On the second call Win or Lose is reported and the method returns
            // without touching gameLayer.
            if (isPKModel)
            {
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
                return;
            }
            // Normal-mode trace: gameLayer starts at 0, so the first call starts round 1; a
            // correct answer in round 3 raises it to 4 and sends the score.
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

        /// <summary>
        /// Retries the current round without reshuffling; with continueGame true, AfterGameInit
        /// highlights the option last chosen.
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
        /// Places the cursor at the target's world position, then shifts it by (80, -100) in local
        /// units. SetAsLastSibling draws the target above its sibling options.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition = currentCursor.transform.localPosition + new Vector3(80, -100, 0);
            currentCursor.SetActive(true);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }

        public void DoGameProgress()
        {
        }


        /// <summary>
        /// The parameter shadows the gameLayer field. This starts the 10-second narration replay
        /// and the hint countdown, then highlights either toShowList[0] or, when retrying,
        /// currentChoiceTarget.
        /// </summary>
        public void AfterGameInit(int gameLayer,bool continueGame = false)
        {
            DoGameProgress();

            isReIntroduce = true;
            reIntroduceTime = 0;
            ReTip();

            if (gameLayer == 1) {
                if(!continueGame)
                {
                    // SetDefaultInputObject runs first so lastCheck and currentLayer point at the
                    // highlighted option before arrow navigation starts.
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }

            } else if (gameLayer == 2) {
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
            } else if (gameLayer == 3) {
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
            // Choosing is enabled last, after the highlight, including for values outside 1 to 3,
            // which highlight nothing.
            SetCanChoice();
        }

        /// <summary>
        /// Records the current positions, moves the objects into toShowList in a random order by
        /// drawing without replacement, then gives the recorded positions back by index. For
        /// example, with A, B and C at p0, p1 and p2 and a draw order of C, A, B, C moves to p0, A
        /// to p1 and B to p2. The passed list is emptied by RemoveAt.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            var list = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                list.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();
            var count = gameObjects.Count;
            while (count > 0)
            {
                var r = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
                count--;
            }
            for (var i = 0; i < list.Count; i++)
            {
                toShowList[i].transform.position = list[i];
            }
        }

        /// <summary>
        /// Played whenever a round's variant and its options pop in.
        /// </summary>
        public void PlaySoundXiaotuTanchu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L5XiaotuTanchu", false, 1f);
        }

        #region Prologue

        /// <summary>
        /// Timeline: at 0 seconds narration plays and the demo enters. At 8 seconds a -360 degree
        /// turn runs for 3 seconds, and at 11 seconds a mirrored marker shows a +360 degree turn
        /// that ends at 14 seconds and restores the marker.
        /// </summary>
        public void Prologue1()
        {
            Rotate90Marker.SetActive(false);
            Rotate180Marker.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_1", false, 1f);
            yanshi.SetActive(true);
            PlaySoundXiaotuTanchu();
            sanjiao_spine.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

            DelayDo(() =>
            {
                Rotate90Marker.SetActive(true);
                sanjiao_spine.transform.DORotate(Vector3.forward * (-360), 3f, RotateMode.WorldAxisAdd);
            },8f);
            DelayDo(() =>
            {
                Rotate90Marker.transform.localScale = new Vector3(-1, 1, 1);
                Rotate90Marker.transform.localPosition = new Vector3(-52, 84, 0);
                Rotate90Marker.SetActive(true);
                sanjiao_spine.transform.DORotate(Vector3.forward * 360, 3f, RotateMode.WorldAxisAdd).OnComplete(() =>
                {
                    Rotate90Marker.SetActive(false);
                    Rotate90Marker.transform.localPosition = new Vector3(110, 84, 0);
                    Rotate90Marker.transform.localScale = new Vector3(1, 1, 1);
                });
            },11f);
        }

        /// <summary>
        /// Three seconds after its narration starts, turns the demo by -90 degrees over 1 second
        /// with the 90-degree marker shown.
        /// </summary>
        public void Prologue2()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_2", false, 1f);
            DelayDo(() =>
            {
                Rotate90Marker.SetActive(true);
                sanjiao_spine.transform.DORotate(Vector3.forward * (-90), 1f, RotateMode.WorldAxisAdd);
            }, 3f);
        }

        /// <summary>
        /// At 2 seconds swaps to the 180-degree marker and turns -180 degrees; at 6 seconds hides
        /// it and turns -360 degrees over 3 seconds.
        /// </summary>
        public void Prologue3()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_3", false, 1f);
            DelayDo(() =>
            {
                Rotate90Marker.SetActive(false);
                Rotate180Marker.SetActive(true);
                sanjiao_spine.transform.DORotate(Vector3.forward * (-180), 1f, RotateMode.WorldAxisAdd);
            }, 2f);
            DelayDo(() =>
            {
                Rotate180Marker.SetActive(false);
                sanjiao_spine.transform.DORotate(Vector3.forward * (-360), 3f, RotateMode.WorldAxisAdd);
            }, 6f);
        }

        /// <summary>
        /// Slides the board off screen over 1 second; isPrologue is cleared only when the tween
        /// completes, at 34 seconds into the prologue, just before StartGame1's 34.5-second wait
        /// ends.
        /// </summary>
        public void OverPrologue()
        {
            PlaySoundTibanXiaoshi();
            tiban.transform.DOLocalMove(new Vector3(0f, 617f, 0f), 1f, false).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                isPrologue = false;
                yanshi.SetActive(false);
            });
        }

        public void PlaySoundTibanXiaoshi()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L5TibanChuxian", false, 1f);
        }

        public void PlaySoundTibanChuxian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L5TibanChuxian", false, 1f);
        }

        /// <summary>
        /// Schedules Prologue1, 2, 3 and OverPrologue at 0, 15, 23 and 33 seconds. The tweens never
        /// overlap: the last one, started at 29 seconds, ends at 32. The net demo rotation is -360
        /// + 360 - 90 - 180 - 360 = -630 degrees.
        /// </summary>
        private void prologue()
        {
            PlaySoundTibanChuxian();
            tiban.transform.DOLocalMove(new Vector3(0f, 114f, 0f), 1f, false);
            yanshi.SetActive(true);
            DelayDo(() =>
            {
                Prologue1();
            }, 0f);
            DelayDo(() =>
            {
                Prologue2();
            }, 15f);
            DelayDo(() =>
            {
                Prologue3();
            }, 23f);
            DelayDo(() =>
            {
                OverPrologue();
            }, 33f);
        }

        #endregion

        /// <summary>
        /// Hides all round-1 variants, picks one, shuffles its options, registers them for arrows
        /// and clicks, then after wait_time drops the board in and calls AfterGameInit(1).
        /// </summary>
        public void StartGame1()
        {
            ti1_1.SetActive(false);
            ti1_2.SetActive(false);
            ti1_3.SetActive(false);

            choices = new List<GameObject>() { ti1_1, ti1_2, ti1_3 };

            // r is 0, 1 or 2. The value 1 selects ti1_1, 2 selects ti1_2 and 0 falls to the last
            // branch, ti1_3; in every round-1 variant ban3 is the correct option.
            int r = UnityEngine.Random.Range(0, choices.Count);

            List<GameObject> randomList;
            if (r == 1)
            {
                targetTi = ti1_1;
                answers = new Dictionary<GameObject, bool>() { { ti1_1_ban1_spine, false }, { ti1_1_ban2_spine, false }, { ti1_1_ban3_spine, true } };
                randomList = new List<GameObject>();
                randomList.Add(ti1_1_ban1_spine);
                randomList.Add(ti1_1_ban2_spine);
                randomList.Add(ti1_1_ban3_spine);
                showObj = ti1_1_timu_spine;
            }
            else if (r == 2)
            {
                targetTi = ti1_2;
                answers = new Dictionary<GameObject, bool>() { { ti1_2_ban1_spine, false }, { ti1_2_ban2_spine, false }, { ti1_2_ban3_spine, true } };
                randomList = new List<GameObject>();
                randomList.Add(ti1_2_ban1_spine);
                randomList.Add(ti1_2_ban2_spine);
                randomList.Add(ti1_2_ban3_spine);
                showObj = ti1_2_timu_spine;
            }
            else
            {
                targetTi = ti1_3;
                answers = new Dictionary<GameObject, bool>() { { ti1_3_ban1_spine, false }, { ti1_3_ban2_spine, false }, { ti1_3_ban3_spine, true } };
                randomList = new List<GameObject>();
                randomList.Add(ti1_3_ban1_spine);
                randomList.Add(ti1_3_ban2_spine);
                randomList.Add(ti1_3_ban3_spine);
                showObj = ti1_3_timu_spine;
            }

            // Five random swaps exchange both the positions and the list slots, so index i always
            // holds whichever object sits at ban(i+1)'s original spot. When r1 equals r2, nothing
            // changes.
            for (int i = 0; i < 5; i++)
            {
                var r1 = UnityEngine.Random.Range(0, randomList.Count);
                var r2 = UnityEngine.Random.Range(0, randomList.Count);
                var temp = randomList[r1].transform.position;
                randomList[r1].transform.position = randomList[r2].transform.position;
                randomList[r2].transform.position = temp;

                var temp1 = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = temp1;
            }

            toShowList = new List<GameObject>();
            toShowList.AddRange(randomList.ToArray());

            // Resetting the layer checks drops the previous round's options, so the arrow keys
            // move only among the three new ones, all in layer 1.
            InitLayerChecks();

            var m_choiceTargets = new List<GameObject>();
            m_choiceTargets.AddRange(randomList.ToArray());
            AddCheckTargets(m_choiceTargets, 1);

            foreach(var a in toShowList)
            {
                AddClickEvent(a);
            }

            // The narration replay stays off until AfterGameInit, so it cannot fire during the
            // board entrance.
            isReIntroduce = false;
            PauseTip();


            // On the first non-PK run, the 34.5-second wait covers the prologue, whose board exit
            // ends at 34 seconds.
            float wait_time = 0;
            if (isPKModel==false)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    wait_time = 34.5f;
                    prologue();
                }
            }

            DelayDo(() =>
            {
                introduceString = "PrimaryIntroduceT17L5_4";
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_4", false, 1f);
                // The board is parked at y 617 and then slid to y 114 over 1 second; only when the
                // slide completes do the variant and its options appear and AfterGameInit enable
                // choosing.
                tiban.transform.localPosition = new Vector3(0f, 617f, 0f);
                ti1.SetActive(true);
                PlaySoundTibanChuxian();
                tiban.transform.DOLocalMove(new Vector3(0f, 114f, 0f), 1f, false).OnComplete(() =>
                {
                    targetTi.SetActive(true);
                    PlaySoundXiaotuTanchu();
                    foreach (var a in toShowList)
                    {
                        a.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }
                    showObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    AfterGameInit(1);
                });
            }, wait_time);
        }

        /// <summary>
        /// Same flow as StartGame1 using the ti2 objects and the round-2 narration; in every
        /// round-2 variant ban1 is the correct option.
        /// </summary>
        public void StartGame2()
        {
            ti1.SetActive(false);
            ti2_1.SetActive(false);
            ti2_2.SetActive(false);
            ti2_3.SetActive(false);
            choices = new List<GameObject>() { ti2_1, ti2_2, ti2_3 };

            int r = UnityEngine.Random.Range(0, choices.Count);
            List<GameObject> randomList;
            if (r == 1)
            {
                targetTi = ti2_1;
                answers = new Dictionary<GameObject, bool>() { { ti2_1_ban1_spine, true }, { ti2_1_ban2_spine, false }, { ti2_1_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti2_1_ban1_spine);
                randomList.Add(ti2_1_ban2_spine);
                randomList.Add(ti2_1_ban3_spine);
                showObj = ti2_1_timu_spine;
            }
            else if (r == 2)
            {
                targetTi = ti2_2;
                answers = new Dictionary<GameObject, bool>() { { ti2_2_ban1_spine, true }, { ti2_2_ban2_spine, false }, { ti2_2_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti2_2_ban1_spine);
                randomList.Add(ti2_2_ban2_spine);
                randomList.Add(ti2_2_ban3_spine);
                showObj = ti2_2_timu_spine;
            }
            else
            {
                targetTi = ti2_3;
                answers = new Dictionary<GameObject, bool>() { { ti2_3_ban1_spine, true }, { ti2_3_ban2_spine, false }, { ti2_3_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti2_3_ban1_spine);
                randomList.Add(ti2_3_ban2_spine);
                randomList.Add(ti2_3_ban3_spine);
                showObj = ti2_3_timu_spine;
            }

            for (int i = 0; i < 5; i++)
            {
                var r1 = UnityEngine.Random.Range(0, randomList.Count);
                var r2 = UnityEngine.Random.Range(0, randomList.Count);
                var temp = randomList[r1].transform.position;
                randomList[r1].transform.position = randomList[r2].transform.position;
                randomList[r2].transform.position = temp;

                var temp1 = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = temp1;
            }

            toShowList = new List<GameObject>();
            toShowList.AddRange(randomList.ToArray());

            InitLayerChecks();

            var m_choiceTargets = new List<GameObject>();
            m_choiceTargets.AddRange(randomList.ToArray());
            AddCheckTargets(m_choiceTargets, 1);

            foreach (var a in toShowList)
            {
                AddClickEvent(a);
            }

            isReIntroduce = false;
            PauseTip();


            float wait_time = 0;
            playPrologue = false;

            if (isPKModel == false)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    wait_time = 34.5f;
                    prologue();
                }
            }

            DelayDo(() =>
            {
                introduceString = "PrimaryIntroduceT17L5_5";
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_5", false, 1f);
                tiban.transform.localPosition = new Vector3(0f, 617f, 0f);
                ti2.SetActive(true);
                PlaySoundTibanChuxian();
                tiban.transform.DOLocalMove(new Vector3(0f, 114f, 0f), 1f, false).OnComplete(() =>
                {
                    targetTi.SetActive(true);
                    PlaySoundXiaotuTanchu();
                    foreach (var a in toShowList)
                    {
                        a.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }
                    showObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    AfterGameInit(2);
                });
            }, wait_time);
        }

        /// <summary>
        /// Same flow as StartGame1 using the ti3 objects and the round-3 narration; in every
        /// round-3 variant ban2 is the correct option.
        /// </summary>
        public void StartGame3()
        {
            ti2.SetActive(false);
            ti3_1.SetActive(false);
            ti3_2.SetActive(false);
            ti3_3.SetActive(false);
            choices = new List<GameObject>() { ti3_1, ti3_2, ti3_3 };

            int r = UnityEngine.Random.Range(0, choices.Count);
            List<GameObject> randomList;
            if (r == 1)
            {
                targetTi = ti3_1;
                answers = new Dictionary<GameObject, bool>() { { ti3_1_ban1_spine, false }, { ti3_1_ban2_spine, true }, { ti3_1_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti3_1_ban1_spine);
                randomList.Add(ti3_1_ban2_spine);
                randomList.Add(ti3_1_ban3_spine);
                showObj = ti3_1_timu_spine;
            }
            else if (r == 2)
            {
                targetTi = ti3_2;
                answers = new Dictionary<GameObject, bool>() { { ti3_2_ban1_spine, false }, { ti3_2_ban2_spine, true }, { ti3_2_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti3_2_ban1_spine);
                randomList.Add(ti3_2_ban2_spine);
                randomList.Add(ti3_2_ban3_spine);
                showObj = ti3_2_timu_spine;
            }
            else
            {
                targetTi = ti3_3;
                answers = new Dictionary<GameObject, bool>() { { ti3_3_ban1_spine, false }, { ti3_3_ban2_spine, true }, { ti3_3_ban3_spine, false } };
                randomList = new List<GameObject>();
                randomList.Add(ti3_3_ban1_spine);
                randomList.Add(ti3_3_ban2_spine);
                randomList.Add(ti3_3_ban3_spine);
                showObj = ti3_3_timu_spine;
            }

            for (int i = 0; i < 5; i++)
            {
                var r1 = UnityEngine.Random.Range(0, randomList.Count);
                var r2 = UnityEngine.Random.Range(0, randomList.Count);
                var temp = randomList[r1].transform.position;
                randomList[r1].transform.position = randomList[r2].transform.position;
                randomList[r2].transform.position = temp;

                var temp1 = randomList[r1];
                randomList[r1] = randomList[r2];
                randomList[r2] = temp1;
            }

            toShowList = new List<GameObject>();
            toShowList.AddRange(randomList.ToArray());

            InitLayerChecks();

            var m_choiceTargets = new List<GameObject>();
            m_choiceTargets.AddRange(randomList.ToArray());
            AddCheckTargets(m_choiceTargets, 1);

            foreach (var a in toShowList)
            {
                AddClickEvent(a);
            }

            isReIntroduce = false;
            PauseTip();


            float wait_time = 0;
            playPrologue = false;
            if (isPKModel == false)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    wait_time = 34.5f;
                    prologue();
                }
            }

            DelayDo(() =>
            {
                introduceString = "PrimaryIntroduceT17L5_6";
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L5_6", false, 1f);
                tiban.transform.localPosition = new Vector3(0f, 617f, 0f);
                ti3.SetActive(true);
                PlaySoundTibanChuxian();
                tiban.transform.DOLocalMove(new Vector3(0f, 114f, 0f), 1f, false).OnComplete(() =>
                {
                    targetTi.SetActive(true);
                    PlaySoundXiaotuTanchu();
                    foreach (var a in toShowList)
                    {
                        a.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }
                    showObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    AfterGameInit(2);
                });
            }, wait_time);
        }

        /// <summary>
        /// Pause is checked first. While paused the cursor is hidden and nothing else runs; on
        /// resume it is shown again and its Animator's isPlay flag is set.
        /// </summary>
        private void Update()
        {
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

            // During the prologue the timers, keys and hints are all skipped.
            if (isPrologue)
                return;
            if (isGameStart)
            {
                timerCount = timerCount + Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the overshoot; for example, 10.02
                    // seconds leaves 0.02 toward the next replay.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }

            if (canChoice)
            {
                // Arrow keys pressed in the same frame are summed. Up plus Right gives (1, 1, 0),
                // which GetNextInputObject normalizes to a diagonal; Up plus Down cancel to zero
                // and are ignored.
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
                    // When nothing lies within the search cone, GetNextInputObject returns the
                    // current lastCheck, so the cursor stays in place while the select sound still
                    // plays.
                    GameObject nextInput = GetNextInputObject(inputDirection);
                    currentChoiceTarget = nextInput;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextInput);
                }

                // Enter is read through InputMgr and calls OnChoiceGame1 immediately, without the
                // 0.2-second delay used for clicks; all three rounds share that handler.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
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
            }

            // The hint fires once, after tipMaxTime (10 seconds) of counting, and only while
            // isTips is true.
            if (tip)
            {
                if (!doTip)
                {
                    tipCurrentTime = tipCurrentTime + Time.deltaTime;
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
        /// Stops the hint countdown and resets it to zero; DoTipContent cannot fire again until
        /// ReTip.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the hint countdown from zero.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Looks up the choice in answers, which throws KeyNotFoundException for any object outside
        /// the current options. A correct choice rotates showObj by -90, +90 or -180 degrees for
        /// rounds 1, 2 and 3, and OnAnswerCorrect waits for that rotation to finish.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            isReIntroduce = false;
            reIntroduceTime = 0f;
            SetCannotChoice();
            if (answers[currentChoiceTarget])
            {
                float wait_time = 0;

                showObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                if (gameLayer == 1)
                {
                    showObj.transform.DORotate(Vector3.forward * (-90), 0.5f, RotateMode.WorldAxisAdd);
                    wait_time = 0.5f;
                }
                else if (gameLayer == 2)
                {
                    showObj.transform.DORotate(Vector3.forward * (90), 0.5f, RotateMode.WorldAxisAdd);
                    wait_time = 0.5f;
                }
                else if (gameLayer == 3)
                {
                    showObj.transform.DORotate(Vector3.forward * (-180), 1f, RotateMode.WorldAxisAdd);
                    wait_time = 1f;
                }

                DelayDo(() =>
                {
                    OnAnswerCorrect();
                }, wait_time);
            }
            else
            {
                // A wrong choice plays "huidacuowu" on the chosen option and calls OnAnswerError
                // after 0.5 seconds.
                DelayDo(() =>
                {
                    OnAnswerError();
                }, 0.5f);
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
            }
        }

        /// <summary>
        /// Nulling currentCursor stops Update from showing the cursor again until the next
        /// HightLightTarget call.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Timeline: the attack animations start at once, ox_spine plays "dui" at 1 second, the
        /// board may slide out at 2.5 seconds and NextGame runs at 3.5 seconds.
        /// </summary>
        public void OnAnswerCorrect()
        {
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
            // Rounds 1 and 2 use gongji1, followed by yeniu's beigongji1 and the laser particles;
            // round 3 uses gongji2 and beigongji2 with a different clip and no particles.
            if (gameLayer != 3)
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji1", false).Complete += v =>
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji1", false).Complete += v1 =>
                    {
                        StopSoundRenwuZoulu();
                        yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L5YeniuShoushang", false, 1f);
                    DelayDo(() =>
                    {
                        PlaySoundRenwuZoulu();
                    }, 0.2f);
                    // Resetting the position before Play makes every shot start from the same
                    // spot.
                    jiguangqiang_texiao.transform.localPosition = jiguang_texiao_localPosition;
                    jiguangqiang_texiao.SetActive(true);
                    jiguangqiang_texiao.GetComponent<ParticleSystem>().Play(true);
                };
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L5XiongguoJiguangqiang", false, 1f);
                }, 0.2f);
            }
            else
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji2", false).Complete += v =>
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L5YeniuShoushang", false, 1f);
                    yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji2", false);
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L5XiongguoHuojianpao", false, 1f);
            }

            float wait_time = 1f;


            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, wait_time);
            float wait_time2 = 1.5f;
            DelayDo(() =>
            {
                // The board slides out only when another normal round follows: gameLayer 1 or 2
                // gives 2 or 3, which is at most 3, while gameLayer 3 gives 4 and the board stays.
                if ((gameLayer + 1 <= 3) && isPKModel == false)
                {
                    DoGameFadeOut();
                }
                float wait_time3 = 1f;
                DelayDo(() =>
                {
                    NextGame();
                }, wait_time3);
            }, wait_time + wait_time2);
        }

        /// <summary>
        /// Slides the board to y 617 over 1 second with OutQuad easing, matching OverPrologue's
        /// exit.
        /// </summary>
        public void DoGameFadeOut()
        {
            PlaySoundTibanXiaoshi();
            tiban.transform.DOLocalMove(new Vector3(0f, 617f, 0f), 1f, false).SetEase(Ease.OutQuad);
        }

        /// <summary>
        /// Outside PK mode this counts the error and sets ReAnswer, so the next NextGame replays
        /// the round. In PK mode the loss is recorded and the wait is 2 seconds instead of 1 before
        /// NextGame reports it.
        /// </summary>
        public void OnAnswerError()
        {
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
            yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += v =>
            {
                yeniu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false).Complete += v1=>
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L5XiongguoBeida", false, 1f);
                // The hit particles fire only after yeniu's gongji animation completes, together
                // with xiongguo's beigongji.
                PlayEffectBeHit();
            };
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L5ChuiziFei", false, 1f);
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float wait_time = 1f;
            if (isPKModel)
            {
                wait_time = 2f;
            }
            DelayDo(() =>
            {
                NextGame();
            }, wait_time);
        }

        /// <summary>
        /// Only logs; Update calls it once per countdown after tipMaxTime.
        /// </summary>
        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        /// <summary>
        /// Only logs; PauseTip calls it each time the hint is stopped.
        /// </summary>
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// SetCanChoice and SetCannotChoice toggle the flag that gates both clicks and keyboard
        /// input.
        /// </summary>
        public void SetCanChoice() => canChoice = true;
        public void SetCannotChoice() => canChoice = false;

        /// <summary>
        /// Returns a SkeletonGraphic to its setup pose and clears all animation tracks, but only
        /// once its Skeleton exists.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// In Pk play mode, pkRound is read from PkQuestionMgr and true is returned; review, the
        /// daily-task modes and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            var result = false;
            if (result)
            {
                pkRound = 3;
                return true;
            }
            else
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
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
        }

        /// <summary>
        /// Records g's local position on its first call only, then adds a new DelayPlayer component
        /// to g that receives that recorded position and the action.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g,Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (doAndDelayShowGameObjectDictionary.ContainsKey(g) == false)
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g],  action);
        }

        /// <summary>
        /// Same as DoAndDelayShowGameObject but without passing a recorded position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Every call adds a new DelayPlayer component to this panel's GameObject and returns
        /// whatever its DelayDo returns.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var a = this.gameObject.AddComponent<DelayPlayer>();
            return  a.DelayDo(action, v);
        }

        /// <summary>
        /// Restores Time.timeScale to 1 so a pause does not outlive the panel; DOTween.KillAll
        /// stops every active tween, not only this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            UnRegisterGetPauseEvent();
            Time.timeScale = 1f;

            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
        }

        #region NewAlgorithm

        /// <summary>
        /// Key is currentLayer value;
        /// 所有可以被检查的Check应该添加到这个确定的层级里面；
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 上个检查的Check
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// 当前Check所在层
        /// </summary>
        private int currentLayer = -1;

        /// <summary>
        /// 最大的检测角度；
        /// </summary>
        private float angleOfCheck = 60;

        #region Smart Check

        /// <summary>
        /// 初始化检查层；
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the dictionary, dropping every registered option; it runs in Start and at
            // each round start before AddCheckTargets.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        /// <summary>
        /// 在特定的层添加一批检查；
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Adding an object already present in a layer is skipped by AddCheckTarget, so
            // duplicates in the input list are harmless.
            foreach (var check in gameObjects)
            {
                AddCheckTarget(check, layer);
            }
        }

        /// <summary>
        /// 在特定的层添加一个检查；
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // A layer's list is created the first time something is added to it.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> layerChecks = inputLayerChecks[layer];
            if (!layerChecks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 从层中删除一个检查；
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that contains it and then stops; only the
            // list changes, not the dictionary being enumerated.
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 在下个层级寻找最近的检查物体；
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distances are measured from lastCheck. A layer with a single entry gives null, and
            // comparing squared distances avoids a square root while keeping the same order.
            List<GameObject> layerChecks = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject target = null;
            if (layerChecks.Count == 1)
            {
                target = null;
            }
            else
            {
                Vector3 direction;
                float distance;
                foreach (GameObject check in layerChecks)
                {
                    if (check != lastCheck)
                    {
                        direction = check.transform.position - lastCheck.transform.position;
                        distance = Vector3.SqrMagnitude(direction);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            target = check;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// 设置默认的输入物体；
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // If g belongs to no layer, lastCheck and currentLayer keep their old values, but
            // currentChoiceTarget is still set to g.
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
        /// 获取下一个检查后将检查设置为当前检查，并且删除总检查中的该检查；
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // When a nearer option is found it becomes lastCheck and is highlighted, and the
            // passed object is removed from its layer.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        } 
        #endregion

        #region Get Nearest From Start First Layer Object;
        /// <summary>
        /// 获取第一层物体中最近的物体；
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Searches layer 1 only and returns null when that layer is empty.
            Vector3 temp = center.transform.position;
            float distance;
            float minDistance = float.MaxValue;


            List<GameObject> spawnInputObjects = inputLayerChecks[1];
            GameObject target = null;
            foreach (GameObject t in spawnInputObjects)
            {
                distance = Vector3.SqrMagnitude(temp - t.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    target = t;
                }
            }
            return target;
        }
        #endregion

        #region Get Next Object Async

        /// <summary>
        /// 获取下一层最近物体；
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Candidates count only when the angle from the input direction is under 60 degrees,
            // where cos 60° = 0.5. For example, pressing Right from (0, 0) with options at (100,
            // 20) and (50, 80), both have dot products above 0.5 (0.98 and 0.53), so the smaller
            // squared distance wins: 8900 for (50, 80) against 10400.
            inputDirection = Vector3.Normalize(inputDirection);

            // currentLayer must already be registered by SetDefaultInputObject; its initial value
            // of -1 has no list, and indexing it would throw.
            List<GameObject> layerChecks = inputLayerChecks[currentLayer];
            float cos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);


            float minSQRDistance = float.MaxValue;
            GameObject target = null;
            foreach (GameObject check in layerChecks)
            {
                if (check != lastCheck)
                {
                    Vector3 direction;
                    Vector3 normalizedDirection;
                    float distance;
                    float dot;


                    direction = check.transform.position - lastCheck.transform.position;
                    normalizedDirection = Vector3.Normalize(direction);
                    dot = Vector3.Dot(normalizedDirection, inputDirection);
                    if (dot > cos)
                    {
                        distance = Vector3.SqrMagnitude(direction);
                        if (distance < minSQRDistance)
                        {
                            minSQRDistance = distance;
                            target = check;
                        }
                    }
                }
            }

            // lastCheck moves only when a target was found, so the method returns the current
            // option when no option lies in the cone.
            if (target != null)
            {
                lastCheck = target;
            }

            return lastCheck;

        }

        #endregion

        /// <summary>
        /// 隐藏物体；
        /// </summary>
        /// <param name="gameObjects"></param>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates every object in the list.
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the premultiplied-alpha Spine shader to each object's SkeletonGraphic material,
        /// as SetDefaultShader does for one object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {

        }
        #endregion
    }
}
