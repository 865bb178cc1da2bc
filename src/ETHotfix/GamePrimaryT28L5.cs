using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Solraro;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// All game state lives in fields shared by delayed callbacks; a lambda queued on SDelayPlayer
    /// reads fields such as gameLayer, forceA or lastChoiceID when it fires, not when it was
    /// queued, so values may have changed in between.
    /// </summary>
    public class GamePrimaryT28L5 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject particleArea;
        public GameObject tiaozhanShibai;
        public GameObject gongxiGuoguan;
        /// <summary>
        /// Created in Start and advanced only from Update while unpaused; it must exist before
        /// ShowTitle queues anything, which Start guarantees by creating it first.
        /// </summary>
        public STimeStateTracker SDelayPlayer = null;

        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Seconds the armed tip timer must run before DoTipContent fires once; PauseTip, ReTip and
        /// NextGame reset the count.
        /// </summary>
        private float tipMaxTime = 10.0f;

        Canvas canvas;
        Action<bool> onpauseEvent;
        /// <summary>
        /// Current layer 1 to 3. In normal play NextGame increments it; OnAnswerError decrements it
        /// first so the increment replays the same layer, e.g. a loss on layer 2 sets 1 and
        /// NextGame brings it back to 2 and calls StartGame2.
        /// </summary>
        int gameLayer = 0;

        /// <summary>
        /// Recreated empty on every NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Set true by OnAnswerCorrect and false by OnAnswerError in PK mode, then read by the
        /// second NextGame call to report Win or Lose.
        /// </summary>
        bool PKResult = false;
        /// <summary>
        /// When true, NextGame replays the current layer through RestartGame instead of advancing;
        /// both answer handlers clear it in normal play.
        /// </summary>
        bool ReAnswer = false;
        /// <summary>
        /// tip arms the idle timer and doTip records that DoTipContent already fired, so Update
        /// fires it only once per arming.
        /// </summary>
        bool tip = false;
        bool doTip = false;
        float tipCurrentTime = 0.0f;

        string gamePrimaryNameString = "GamePrimaryNameT28L5";
        string gameIntroduceString = "PrimaryIntroduceT28L5_1";
        string choiceObjectString = "T7L4ChoiceItem";
        
        /// <summary>
        /// The first NextGame in PK mode starts the layer chosen by pkRound and sets this; the next
        /// NextGame call reports the result instead of starting another layer.
        /// </summary>
        bool playedPK = false;
        /// <summary>
        /// Filled by InitRandomList with the drawn order of the objects it was given.
        /// </summary>
        List<GameObject> toShowList;
        GameObject currentChoiceTarget = null;
        /// <summary>
        /// While not null, Update hides this cursor during a pause and shows it again afterwards;
        /// HideAllCursor clears it to stop that.
        /// </summary>
        GameObject currentCursor = null;
        public Animator bangqiu_animator;
        
        /// <summary>
        /// Each sound helper checks the SoundMgr instance first so the panel still runs without
        /// one; StopSoundDetal stops the same clip name this plays.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
            }
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
            } 
        }

        /// <summary>
        /// Called from both answer handlers so the intro clip doesn't run over the result sounds.
        /// </summary>
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }

        /// <summary>
        /// While true, Update still runs delayed actions but skips timers, input and tips; Start
        /// sets it false before play begins.
        /// </summary>
        bool isPrologue = false;
        string fromAnim = string.Empty;
        bool playPrologue = true;

        /// <summary>
        /// Finds and caches the nearest Canvas ancestor, starting from the parent. The panel must
        /// sit under a Canvas, since the loop keeps climbing until it finds one.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
                // Each pass moves one level up the hierarchy; the cached value saves the walk on
                // later calls.
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                        break;
                    else
                        parent = parent.transform.parent;
                }

                canvas = parent.GetComponent<Canvas>();

                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes g to cover the screen in canvas units: screen pixels divided by scaleFactor.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            // E.g. a 1920x1080 screen with scaleFactor 2 gives sizeDelta 960x540; sizeDelta equals
            // the rect size only when the anchors meet at one point.
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        public GameObject buttonRoot;
        public GameObject shibai_texiao;
        public GameObject huidacuowu_texiao;
        public GameObject duojiaoxingren_spine;
        public SkeletonGraphic startingText;
        /// <summary>
        /// Position of tumeimei_spine: -1 left, 0 middle, 1 right. StartGame* resets it to 0;
        /// OnChoiceGame1 compares against it to decide whether to move and which turn clip to play.
        /// </summary>
        int tumeimei_currentID = 0;
        /// <summary>
        /// Counts rounds in a layer: StartGame* sets -1 and each DoGameProgress adds 1, so the
        /// first round is 0. OnChoiceGame1 raises the miss chance only past a per-layer round.
        /// </summary>
        int gameRound = 0;

        /// <summary>
        /// Marks a failed answer for the current round; CheckInput reads it to show the failure
        /// effect and call OnAnswerError. StartGame* clears it.
        /// </summary>
        bool isError = false;

        public SkeletonGraphic tumeimei_spine;
        /// <summary>
        /// Binds a click on g to OnChoiceGame1 with the fixed id; clicks are dropped while paused
        /// or while canChoice is false. Unlike the keyboard path in Update, a click plays no
        /// confirm sound and doesn't call PauseTip.
        /// </summary>
        public void AddClickEvent(GameObject g, int id)
        {
            ClickContent cc = OtherEx.AddClickEvent(g).OnClick(() =>
            {
                bool returnEvent = false;

                if (isPause)
                {
                    returnEvent = true;
                }

                if (!canChoice)
                {
                    returnEvent = true;
                }

                if (returnEvent)
                {
                    return;
                }

                OnChoiceGame1(id);
            }).SetCanClick(true);
        }

        /// <summary>
        /// Sets idle loops and button ids before base.Start, then builds the layer map and reads
        /// the mode; ShowTitle comes last because it queues on SDelayPlayer, which is created here.
        /// </summary>
        protected override void Start()
        {
            duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);

            // Button ids match positions: anniu1 sends -1, anniu2 sends 0 and anniu3 sends 1, the
            // same values the left arrow, Enter and right arrow send in Update.
            AddClickEvent(anniu1, -1);
            AddClickEvent(anniu2, 0);
            AddClickEvent(anniu3, 1);

            SDelayPlayer = new STimeStateTracker();

            // A missing MaskArea2 is only logged; setup continues.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // The registered pause callback does nothing; Update polls GetPause each frame
            // instead.
            onpauseEvent = (bool ispause) =>
            {
            };

            RegisterGetPauseEvent(onpauseEvent);

            base.Start();

            isPrologue = false;

            InitLayerChecks();
            // IsPKMode also fills pkRound, so it must run before NextGame reads pkRound.
            isPKModel = IsPKMode();

            ShowTitle();
        }

        /// <summary>
        /// Swaps the material shader for one found by name; Shader.Find returns null when that
        /// shader isn't included in the build.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with music and the name clip, then 4 s later swaps to gameContent and
        /// calls NextGame, which starts layer 1 in normal play or the chosen layer in PK mode.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2");
            }
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            }
            // Queued on SDelayPlayer, so a pause during the title also delays the switch.
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Called after the title and after each layer result. ReAnswer takes priority over both
        /// modes; otherwise PK mode and normal mode take separate paths below.
        /// </summary>
        public void NextGame()
        {
            // A fresh empty map on every call.
            remapCursor = new Dictionary<GameObject, GameObject>();

            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // Returning here skips the layer advance, so gameLayer stays on the layer being
            // replayed.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            // PK mode plays exactly one layer: pkRound 1 or 2 picks that layer and any other value
            // picks layer 3. Here ReTip arms the tip timer, which the normal-mode path leaves off.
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
                    ResetTwoPlayers();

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
                // Normal play walks layers 1, 2, 3; when the increment reaches 4 the session ends.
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
                    // Both characters go idle before the score is sent.
                    ResetTwoPlayers();
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Puts both characters back on their looping idle clip without moving them.
        /// </summary>
        public void ResetTwoPlayers()
        {
            duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);
        }

        /// <summary>
        /// Replays the current layer without the countdown: it replays the intro, reopens choice,
        /// re-arms the tip timer and goes straight to AfterGameInit, which starts the next round.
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
        /// Moves cursor1 onto the target and makes it the current choice, with an optional confirm
        /// sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }

            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            // The cursor first takes the target's world position, then is shifted by (100, -80) in
            // its parent's local units.
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            currentChoiceTarget = defaultTarget;
            // Moving the target to the end of its parent makes it draw above its UI siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Pausing hides the cursor and returns before SDelayPlayer.Update, so every delayed step
        /// waits until the pause ends; on resume the cursor is shown and its animation restarted.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                // Returning here also stops the timers, input and tips for this frame.
                return;
            }
            else
            {
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            // SDelayPlayer advances only here, so everything queued on it runs on this frame
            // clock.
            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }
            else
            {
                if (isGameStart)
                    timerCount += Time.deltaTime;
            }

            // Every 10 s while isReIntroduce is set, introduceString replays.
            if (isGameStart)
            {
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of resetting keeps the leftover time, e.g. 10.02 s
                    // leaves 0.02 s toward the next replay.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            // Keys send the same ids as the buttons; keyboard input also plays the confirm sound
            // and stops the tip, which clicks don't.
            if (canChoice)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                    PauseTip();
                    OnChoiceGame1(1);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                    PauseTip();
                    OnChoiceGame1(-1);
                }
                else if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                    PauseTip();
                    OnChoiceGame1(0);
                }
            }

            // The tip fires once: doTip blocks further counting until PauseTip, ReTip or NextGame
            // clears it, and isTips must also be set for it to fire.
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
        /// Disarms the tip timer and stops any shown tip; ReTip re-arms it from zero.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0.0f;
            StopTipContent();
        }

        /// <summary>
        /// Arms the tip timer from zero without stopping a tip already shown.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0.0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Latest position chosen in this round, -1, 0 or 1. The value 2 means no choice yet:
        /// DoGameProgress resets it to 2, CheckChoice only applies a real choice, and CheckInput
        /// treats 2 as no answer.
        /// </summary>
        int lastChoiceID = 2;

        /// <summary>
        /// Records the chosen position and, only once canShot is set, resolves the round: moves
        /// tumeimei_spine, plays its clips, then treats a late move as an error, a choice equal to
        /// answerID as a correct answer, and any other choice as an error. Before canShot the
        /// choice is only stored for CheckChoice to apply. Ids other than -1, 0 and 1 leave
        /// lastChoiceID unchanged.
        /// </summary>
        public void OnChoiceGame1(int choiceID)
        {
            if (choiceID == -1)
            {
                lastChoiceID = -1;
            }
            else if (choiceID == 0)
            {
                lastChoiceID = 0;
            }
            else if (choiceID == 1)
            {
                lastChoiceID = 1;
            }

            if (canShot)
            {
                // Choice is closed at once so a second key or click can't resolve the same round
                // again.
                SetCannotChoice();

                float moveTime = 0.3f;

                // Direction of the move: -1 left, 1 right, 0 when tumeimei_spine is already there.
                // It picks the zuo or you clip and flags a move for the late check below.
                int huHua = 0;

                if (lastChoiceID == -1)
                {
                    if (tumeimei_currentID != -1)
                    {
                        // The x values -452, -67 and 293 at y -290 are the three positions; -67 is
                        // also the start position set in StartGame*.
                        tumeimei_spine.transform.DOLocalMove(new Vector3(-452, -290, 0), moveTime);
                        huHua = -1;
                        tumeimei_currentID = -1;
                    }

                    anniu1.transform.Find("anniu").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "anniu", false);
                }
                else if (lastChoiceID == 0)
                {
                    if (tumeimei_currentID != 0)
                    {
                        tumeimei_spine.transform.DOLocalMove(new Vector3(-67, -290, 0), moveTime);

                        // Coming to the middle from -1 is a rightward move and from 1 a leftward
                        // one.
                        if (tumeimei_currentID == -1)
                        {
                            huHua = 1;
                        }
                        else if (tumeimei_currentID == 1)
                        {
                            huHua = -1;
                        }


                        tumeimei_currentID = 0;
                    }

                    anniu2.transform.Find("anniu").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "anniu", false);
                }
                else if (lastChoiceID == 1)
                {
                    if (tumeimei_currentID != 1)
                    {
                        tumeimei_spine.transform.DOLocalMove(new Vector3(293, -290, 0), moveTime);
                        tumeimei_currentID = 1;
                        huHua = 1;
                    }

                    anniu3.transform.Find("anniu").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "anniu", false);
                }

                float bonus = 0;

                // No turn clip plays when huHua is 0; jida still plays below.
                if (huHua == -1)
                {
                    tumeimei_spine.AnimationState.SetAnimation(0, "zuo", false);
                }
                else if (huHua == 1)
                {
                    tumeimei_spine.AnimationState.SetAnimation(0, "you", false);
                }

                // Timed to the 0.3 s move: jida starts as the move ends and the idle loop returns
                // 0.3 s later.
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TumeimeiJiao");
                    tumeimei_spine.AnimationState.SetAnimation(0, "jida", false);
                }, moveTime);

                SDelayPlayer.DelayDo(() =>
                {
                    tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);
                }, moveTime + 0.3f);

                // normalizedTime of layer 0 tells how far the current bangqiu_animator clip has
                // played, 0 at its start and 1 at the end of one pass.
                float currentTime = bangqiu_animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

                // Every layer uses the same rule: answering in the first half of the clip gives
                // 0.3, later 0.2. E.g. normalizedTime 0.4 gives 0.3, so the sfly clip starts 0.5 s
                // after the choice.
                if (gameLayer == 1)
                {
                    bonus = currentTime < 0.5 ? 0.3f : 0.2f;
                }
                else if (gameLayer == 2)
                {
                    bonus = currentTime < 0.5 ? 0.3f : 0.2f;
                }
                else
                {
                    bonus = currentTime < 0.5 ? 0.3f : 0.2f;
                }
                
                // A move made after 80% of the clip counts as late even on the right position,
                // while staying put is never late. The effect and OnAnswerError then come from
                // CheckInput, which reads isError.
                if (huHua != 0 && currentTime > 0.8f)
                {
                    isError = true;
                    SetCannotChoice();
                }
                else if (lastChoiceID == answerID)
                {
                    // RandomSelfForce picks where the sfly clip goes and writes it to correctID,
                    // which the steps below use to move duojiaoxingren_spine.
                    int correctID = 0;
                    string selfForce = RandomSelfForce(ref correctID);

                    SDelayPlayer.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T28L5JizhongBangqiu");
                        bangqiu_animator.Play(selfForce);
                    }, 0.2f + bonus);

                    // m_isHit decides whether duojiaoxingren_spine reaches the sfly clip. Past a
                    // per-layer round (3 on layer 1, 2 on layer 2, 5 on layer 3) each correct
                    // answer raises duojiaoshou_errorRate by 5 and misses when the draw is at or
                    // below it.
                    bool m_isHit = true;
                    if (gameLayer == 1 && gameRound > 3)
                    {
                        duojiaoshou_errorRate += 5;
                        // The int overload excludes its upper bound, so the draw is 0 to 100; e.g.
                        // layer 1 starts at 25, the round-4 answer lifts it to 30, and 31 of the
                        // 101 values miss.
                        int value = UnityEngine.Random.Range(0, 100 + 1);
                        if (value <= duojiaoshou_errorRate)
                        {
                            m_isHit = false;
                        }
                    }
                    else if (gameLayer == 2 && gameRound > 2)
                    {
                        duojiaoshou_errorRate += 5;
                        int value = UnityEngine.Random.Range(0, 100 + 1);
                        if (value <= duojiaoshou_errorRate)
                        {
                            m_isHit = false;
                        }
                    }
                    else if (gameLayer == 3 && gameRound > 5)
                    {
                        duojiaoshou_errorRate += 5;
                        int value = UnityEngine.Random.Range(0, 100 + 1);
                        if (value <= duojiaoshou_errorRate)
                        {
                            m_isHit = false;
                        }
                    }

                    if (m_isHit)
                    {
                        // Delay before duojiaoxingren_spine starts moving: 0.5 s on layer 1, 0.4 s
                        // on layers 2 and 3.
                        float bonusLeft = 0.5f;

                        if (gameLayer == 1)
                        {
                            bonusLeft = 0.5f;
                        }
                        else if (gameLayer == 2)
                        {
                            bonusLeft = 0.4f;
                        }
                        else if (gameLayer == 3)
                        {
                            bonusLeft = 0.4f;
                        }


                        SDelayPlayer.DelayDo(() =>
                        {
                            float moveTime2 = 0.3f;

                            // forceA records where duojiaoxingren_spine will stand so the next
                            // RandomForce builds its fly clip from there. The jump plays only when
                            // it isn't already at that position, and idle returns when the tween
                            // completes.
                            if (correctID == -1)
                            {
                                forceA = "l";
                                if (duojiaoshou_currentPos != "l")
                                {

                                    duojiaoshou_currentPos = "l";
                                    duojiaoxingren_spine.transform.DOLocalMove(new Vector3(-279, 158, 0), moveTime2).OnComplete(() =>
                                    {
                                        duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                    });
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
                                }
                            }
                            else if (correctID == 0)
                            {
                                forceA = "m";
                                if (duojiaoshou_currentPos != "m")
                                {

                                    duojiaoshou_currentPos = "m";
                                    duojiaoxingren_spine.transform.DOLocalMove(new Vector3(0, 158, 0), moveTime2).OnComplete(() =>
                                    {
                                        duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                    });
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);
                                }
                            }
                            else if (correctID == 1)
                            {
                                forceA = "r";
                                if (duojiaoshou_currentPos != "r")
                                {

                                    duojiaoshou_currentPos = "r";
                                    duojiaoxingren_spine.transform.DOLocalMove(new Vector3(279, 158, 0), moveTime2).OnComplete(() =>
                                    {
                                        duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                    });
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);

                                }
                            }

                            // After the move, waitTime (0.8 s on layer 1, 0.65 s otherwise) passes
                            // before DoGameProgress starts the next round, so the layer continues.
                            float waitTime = 0.8f;

                            if (gameLayer == 1)
                            {
                                waitTime = 0.8f;
                            }
                            else if (gameLayer == 2)
                            {
                                waitTime = 0.65f;
                            }
                            else
                            {
                                waitTime = 0.65f;
                            }

                            SDelayPlayer.DelayDo(() =>
                            {
                                DoGameProgress();
                            }, waitTime);
                        }, bonusLeft);
                    }
                    else
                    {
                        // Miss path: the clip plays 2 s later on layer 1 and 1.5 s later on other
                        // layers.
                        if (gameLayer == 1)
                        {
                            SDelayPlayer.DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5BQLD");
                            }, 2f);
                        }
                        else
                        {
                            SDelayPlayer.DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5BQLD");
                            }, 1.5f);
                        }

                        // Picks where duojiaoxingren_spine jumps on a miss. Across all nine
                        // combinations of correctID and duojiaoshou_currentPos the result is never
                        // correctID's position nor the current one, so the character always moves
                        // and always away from it; e.g. correctID -1 with the character at m sends
                        // it to r.
                        float jumpTime = 0.3f;
                        string tempString = "m";

                        if (correctID == -1)
                        {
                            if (duojiaoshou_currentPos == "m")
                            {
                                tempString = "r";
                            }
                            else
                            {
                                tempString = "m";
                            }
                        }
                        else if (correctID == 0)
                        {
                            if (duojiaoshou_currentPos == "l")
                            {
                                tempString = "r";
                            }
                            else
                            {
                                tempString = "l";
                            }
                        }
                        else if (correctID == 1)
                        {
                            if (duojiaoshou_currentPos == "l")
                            {
                                tempString = "m";
                            }
                            else
                            {
                                tempString = "l";
                            }
                        }

                        forceA = tempString;

                        // Delay before the miss jump: 0.7 s on layer 1, 0.6 s on layers 2 and 3.
                        float moveTime2 = 0.7f;

                        if (gameLayer == 1)
                        {
                            moveTime2 = 0.7f;
                        }
                        else if (gameLayer == 2)
                        {
                            moveTime2 = 0.6f;
                        }
                        else if (gameLayer == 3)
                        {
                            moveTime2 = 0.6f;
                        }

                        // The jump uses 0.3 s tweens to the same x values as the reach path (-279,
                        // 0, 279 at y 158).
                        SDelayPlayer.DelayDo(() =>
                        {
                            if (forceA == "l")
                            {
                                duojiaoshou_currentPos = "l";
                                duojiaoxingren_spine.transform.DOLocalMove(new Vector3(-279, 158, 0), jumpTime).OnComplete(() =>
                                {
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                });
                                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);

                            }
                            else if (forceA == "m")
                            {
                                duojiaoshou_currentPos = "m";
                                duojiaoxingren_spine.transform.DOLocalMove(new Vector3(0, 158, 0), jumpTime).OnComplete(() =>
                                {
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                                });
                                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);

                            }
                            else
                            {
                                duojiaoshou_currentPos = "r";
                                // The r case returns to idle on a 0.1 s timer rather than on tween
                                // completion.
                                duojiaoxingren_spine.transform.DOLocalMove(new Vector3(279, 158, 0), jumpTime);
                                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "tiao", false);

                                SDelayPlayer.DelayDo(() =>
                                {
                                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                                }, 0.1f);
                            }

                            // After oilTime (2.5 s on layer 1, 2.2 s otherwise) the failure and
                            // cheer clips play and OnAnswerCorrect ends the layer as won.
                            float oilTime = 2.5f;

                            if (gameLayer == 1)
                            {
                                oilTime = 2.5f;
                            }
                            else if (gameLayer == 2)
                            {
                                oilTime = 2.2f;
                            }
                            else if (gameLayer == 3)
                            {
                                oilTime = 2.2f;
                            }

                            SDelayPlayer.DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5DuojiaoshouShibai");
                                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shibai", false);
                                tumeimei_spine.AnimationState.SetAnimation(0, "huanhu", false);

                                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TumeimeiKaixin");
                                OnAnswerCorrect();
                            }, oilTime);
                        }, moveTime2);
                    }
                }
                else
                {
                    // Wrong position: only isError and the shengli clip are set here; CheckInput
                    // later shows the effect and calls OnAnswerError.
                    isError = true;
                    duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengli", false);
                }
            }
        }

        /// <summary>
        /// Opens the answer window. A choice made earlier, while canChoice was on but canShot off,
        /// sits in lastChoiceID and is applied now; with 2 nothing happens until input arrives.
        /// </summary>
        public void CheckChoice()
        {
            canShot = true;
            if (lastChoiceID != 2)
            {
                OnChoiceGame1(lastChoiceID);
            }
        }

        /// <summary>
        /// Settles the round for targetID: -1 and 0 pick the left and middle button, any other
        /// value the right one. With no choice (lastChoiceID 2) it forces a loss; with isError set
        /// it flashes the hit object for 0.3 s, hides that button, plays huidacuowu_texiao there
        /// for 2 s and reports the error if the layer is still running.
        /// </summary>
        public void CheckInput(int targetID)
        {
            if (lastChoiceID == 2)
            {
                SetCannotChoice();
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengli", false);

                OnAnswerError();

                isGameStart = false;
                isError = true;
            }

            if (isError)
            {
                if (targetID == -1)
                {
                    hit1Obj.SetActive(true);
                    SDelayPlayer.DelayDo(() =>
                    {
                        hit1Obj.SetActive(false);
                    }, 0.3f);

                    huidacuowu_texiao.transform.position = anniu1.transform.position;
                    anniu1.gameObject.SetActive(false);
                }
                else if (targetID == 0)
                {
                    hit2Obj.SetActive(true);
                    SDelayPlayer.DelayDo(() =>
                    {
                        hit2Obj.SetActive(false);
                    }, 0.3f);

                    huidacuowu_texiao.transform.position = anniu2.transform.position;
                    anniu2.gameObject.SetActive(false);
                }
                else
                {
                    hit3Obj.SetActive(true);
                    SDelayPlayer.DelayDo(() =>
                    {
                        hit3Obj.SetActive(false);
                    }, 0.3f);

                    huidacuowu_texiao.transform.position = anniu3.transform.position;
                    anniu3.gameObject.SetActive(false);
                }

                huidacuowu_texiao.SetActive(true);
                huidacuowu_texiao.GetComponent<ParticleSystem>().Play(true);
                SDelayPlayer.DelayDo(() =>
                {
                    huidacuowu_texiao.SetActive(false);
                }, 2f);

                // The no-choice branch above clears isGameStart before calling OnAnswerError, so
                // this check keeps the error from being reported twice.
                if (isGameStart)
                {
                    isGameStart = false;
                    OnAnswerError();
                }
            }
        }
        
        /// <summary>
        /// Only closes choice; input on layers 2 and 3 is still resolved by OnChoiceGame1 from
        /// clicks and Update.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Ends a won layer: stops the bangqiu_animator clip, timers and intro, counts the win or
        /// sets PKResult, shows gongxiGuoguan for 2 s, then after 2.5 s fades out or only idles the
        /// characters, and 2 s after that calls NextGame.
        /// </summary>
        public void OnAnswerCorrect()
        {
            bangqiu_animator.Play("idle");

            isGameStart = false;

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

            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

            float waitTime = 1f;

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L5PassLevel");
            }
            gongxiGuoguan.SetActive(true);
            gongxiGuoguan.GetComponent<DOTweenAnimation>().DORestart();
            // This banner timer runs on a DelayPlayer component through the private DelayDo, not
            // on SDelayPlayer, so Update doesn't drive it.
            DelayDo(() =>
            {
                gongxiGuoguan.SetActive(false);
            }, 2f);

            float waitTime2 = 1.5f;

            SDelayPlayer.DelayDo(() =>
            {

                // The condition holds only on layers 1 and 2 in normal play; after layer 3 or in
                // PK mode the buttons stay up and only idle is restored.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                else
                {
                    ResetTwoPlayers();
                }

                float waitTime3 = 2f;

                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, waitTime3);
            }, waitTime + waitTime2);
        }

        /// <summary>
        /// Acts only on layers 1 and 2: lowers buttonRoot 300 units over 1 s from wherever it is,
        /// returns both characters to (5, 158) and (-67, -290), turns tumeimei_spine toward the
        /// middle and idles both 0.3 s later. StartGame* puts buttonRoot back at y -467 before
        /// raising it.
        /// </summary>
        public void DoGameFadeOut()
        {
            if (gameLayer == 1 || gameLayer == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TimukuangYidong");
                buttonRoot.transform.DOLocalMoveY(buttonRoot.transform.localPosition.y - 300.0f, 1.0f);
                duojiaoxingren_spine.transform.DOLocalMove(new Vector3(5, 158, 0), 0.3f);
                tumeimei_spine.transform.DOLocalMove(new Vector3(-67, -290, 0), 0.3f);
                if (tumeimei_currentID == -1)
                {
                    tumeimei_spine.AnimationState.SetAnimation(0, "you", false);
                }
                else if (tumeimei_currentID == 1)
                {
                    tumeimei_spine.AnimationState.SetAnimation(0, "zuo", false);
                }
                SDelayPlayer.DelayDo(() =>
                {
                    ResetTwoPlayers();
                }, 0.3f);
            }
        }

        /// <summary>
        /// Same motion as DoGameFadeOut without the layer check or sound; OnAnswerError runs it in
        /// normal play.
        /// </summary>
        public void DoGameFadeOut2()
        {
            buttonRoot.transform.DOLocalMoveY(buttonRoot.transform.localPosition.y - 300.0f, 1.0f);
            duojiaoxingren_spine.transform.DOLocalMove(new Vector3(5, 158, 0), 0.3f);
            tumeimei_spine.transform.DOLocalMove(new Vector3(-67, -290, 0), 0.3f);
            if (tumeimei_currentID == -1)
            {
                tumeimei_spine.AnimationState.SetAnimation(0, "you", false);
            }
            else if (tumeimei_currentID == 1)
            {
                tumeimei_spine.AnimationState.SetAnimation(0, "zuo", false);
            }
            SDelayPlayer.DelayDo(() =>
            {
                ResetTwoPlayers();
            }, 0.3f);
        }

        /// <summary>
        /// Ends a lost layer. Normal play counts the error, runs DoGameFadeOut2 after 1.5 s and
        /// calls NextGame after 3 s; PK mode sets PKResult false and calls NextGame after 2 s.
        /// </summary>
        public void OnAnswerError()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L5DuojiaoshouKaixin");
            bangqiu_animator.Play("idle");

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

            SingletonMono<SoundMgr>.Instance.PlayEffectError();


            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L5FailLevel");
            }
            tiaozhanShibai.SetActive(true);
            tiaozhanShibai.GetComponent<DOTweenAnimation>().DORestart();
            DelayDo(() =>
            {
                tiaozhanShibai.SetActive(false);
            }, 2f);

            float waittime = 3f;

            // The shorter PK wait reaches NextGame, which then reports Lose, one second sooner.
            if (isPKModel)
            {
                waittime = 2f;
            }

            if (!isPKModel)
            {
                SDelayPlayer.DelayDo(() =>
                {
                    DoGameFadeOut2();
                }, 1.5f);
            }

            // Decrementing before NextGame makes its increment replay this layer. The
            // DoGameFadeOut queued next reads the lowered value, so a loss on layer 1 (now 0)
            // skips it while a loss on layer 2 or 3 runs it.
            gameLayer--;
            SDelayPlayer.DelayDo(() =>
            {
                DoGameFadeOut();
            }, 1f);

            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, waittime);
        }

        /// <summary>
        /// DoTipContent and StopTipContent only log; Update and PauseTip call them when a tip is
        /// due or cleared.
        /// </summary>
        private void DoTipContent()
        {
            UnityEngine.Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        /// <summary>
        /// Gates clicks and keys. DoGameProgress and RestartGame set it; OnChoiceGame1, CheckInput
        /// and the layer 2 and 3 handlers clear it.
        /// </summary>
        bool canChoice = false;

        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }
        
        /// <summary>
        /// Resets a SkeletonGraphic to its setup pose and clears all tracks; nothing happens while
        /// its skeleton isn't built.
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
        /// Off at the start of each round and turned on by CheckChoice; while off, OnChoiceGame1
        /// only records the choice.
        /// </summary>
        bool canShot = false;

        bool isPKModel = false;
        /// <summary>
        /// Set by IsPKMode; NextGame maps 1 and 2 to those layers and any other value to layer 3.
        /// </summary>
        int pkRound = 0;

        /// <summary>
        /// True only for GamePlayModeEnum.Pk; Review, both DayTask modes, any other mode and a
        /// missing DataMgr give false. In PK mode PkQuestionMgr must exist, since pkRound is read
        /// from it here.
        /// </summary>
        private bool IsPKMode()
        {
            if (SingletonMono<DataMgr>.Instance == null)
            {
                return false;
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
        /// First-seen local position of each object passed to DoAndDelayShowGameObject; later calls
        /// reuse it rather than the object's current position.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Each call adds a new DelayPlayer component to g and hands it the cached position and the
        /// action.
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
        /// Like DoAndDelayShowGameObject but with no stored position; it also adds one DelayPlayer
        /// per call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Runs action after v seconds on a new DelayPlayer added to this object, apart from
        /// SDelayPlayer and its Update clock.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every active tween, including ones this panel didn't start;
        /// StopAllState drops pending SDelayPlayer actions so none run after the panel is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();

            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// Maps a layer id to its selectable objects for directional navigation; InitLayerChecks,
        /// called in Start, must run before any add or lookup.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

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
        /// Creates the layer list on first use and skips an object already in that layer; the same
        /// object can still be in two layers.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var gos = inputLayerChecks[layer];
            if (!gos.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it and stops there; copies in other
        /// layers stay.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var item in inputLayerChecks.Keys)
            {
                var gos = inputLayerChecks[item];
                if (gos.Contains(gameObject))
                {
                    inputLayerChecks[item].Remove(gameObject);
                    return;
                }
            }
        }

        /// <summary>
        /// Sum of absolute components, e.g. (3, -4, 0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component, e.g. (3, -4, 0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Returns the object with the greatest x for right and the least x for left; for up it
        /// keeps the least y and for down the greatest y. Ties keep the earlier item, any other
        /// direction gives null, and the layer must exist and hold at least one object. Vector3 ==
        /// compares with a small tolerance.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var gos = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                var x = gos[0].transform.position.x;
                var ggo = gos[0];
                for (int i = 0; i < gos.Count; i++)
                {
                    var newX = gos[i].transform.position.x;
                    if (newX > x)
                    {
                        x = newX;
                        ggo = gos[i];
                    }
                }
                return ggo;
            }
            else if (dir == Vector3.left)
            {
                var x = gos[0].transform.position.x;
                var ggo = gos[0];
                for (int i = 0; i < gos.Count; i++)
                {
                    var newX = gos[i].transform.position.x;
                    if (newX < x)
                    {
                        x = newX;
                        ggo = gos[i];
                    }
                }
                return ggo;
            }
            else if (dir == Vector3.up)
            {
                var x = gos[0].transform.position.y;
                var ggo = gos[0];
                for (int i = 0; i < gos.Count; i++)
                {
                    var newX = gos[i].transform.position.y;
                    if (newX < x)
                    {
                        x = newX;
                        ggo = gos[i];
                    }
                }
                return ggo;
            }
            else if (dir == Vector3.down)
            {
                var x = gos[0].transform.position.y;
                var ggo = gos[0];
                for (int i = 0; i < gos.Count; i++)
                {
                    var newX = gos[i].transform.position.y;
                    if (newX > x)
                    {
                        x = newX;
                        ggo = gos[i];
                    }
                }
                return ggo;
            }

            return null;
        }

        /// <summary>
        /// Current navigation object and its layer, set by SetDefaultInputObject; -1 means no layer
        /// yet, and lookups with it fail.
        /// </summary>
        GameObject lastCheck;
        int currentLayer = -1;
        /// <summary>
        /// Closest other object to lastCheck in currentLayer by Chebyshev distance; lastCheck must
        /// be set. E.g. offsets (30, 40, 0) and (45, 10, 0) score 40 and 45, so the first wins.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var gos = inputLayerChecks[currentLayer];

            float d = float.MaxValue;
            GameObject cg = null;

            // A layer holding one object has no neighbour, so the result is null.
            if (gos.Count == 1)
                cg = null;
            else
            {
                foreach (var item in gos)
                {
                    if (item != lastCheck)
                    {
                        var dir = item.transform.position - lastCheck.transform.position;
                        var nd = ChebyshevDistance(dir);
                        if (nd < d)
                        {
                            d = nd;
                            cg = item;
                        }
                    }
                }
            }

            return cg;
        }

        /// <summary>
        /// Starts navigation at g: lastCheck and currentLayer change only if g is in some layer,
        /// while currentChoiceTarget is set either way.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var item in inputLayerChecks.Keys)
            {
                var gos = inputLayerChecks[item];
                if (gos.Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves to lastCheck's nearest neighbour, highlights it and removes the passed object from
        /// its layer. With no neighbour only currentChoiceTarget changes, to null.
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
        /// Nearest object to center by squared distance, which orders the same as true distance
        /// without a square root; it always searches layer 1 and gives null if that list is empty.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 cc = center.transform.position;
            float d = float.MaxValue;
            GameObject cg = null;
            var gos = inputLayerChecks[1];
            foreach (var item in gos)
            {
                var dir = cc - item.transform.position;
                var nd = Vector3.SqrMagnitude(dir);
                if (nd < d)
                {
                    d = nd;
                    cg = item;
                }
            }

            return cg;
        }

        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject accepts around the input direction.
        /// </summary>
        float angleOfCheck = 60.0f;

        /// <summary>
        /// Picks the nearest object whose direction from lastCheck lies within angleOfCheck of the
        /// input. cos 60° is 0.5, so with input right an offset (100, 100, 0) has dot 0.707 and
        /// qualifies, while (50, 100, 0) at 0.447 doesn't.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var gos = inputLayerChecks[currentLayer];
            float minValue = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float d = float.MaxValue;
            GameObject cg = null;
            foreach (var item in gos)
            {
                if (item != lastCheck)
                {
                    var dir = item.transform.position - lastCheck.transform.position;
                    var ndir = Vector3.Normalize(dir);
                    var dot = Vector3.Dot(ndir, inputDirection);
                    if (dot > minValue)
                    {
                        var distance = Vector3.SqrMagnitude(dir);
                        if (distance < d)
                        {
                            d = distance;
                            cg = item;
                        }
                    }
                }
            }

            // With no candidate lastCheck is kept and returned, so navigation stays put.
            if (cg != null)
            {
                lastCheck = cg;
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
        /// Same swap as SetDefaultShader for a list; every item needs a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Percent miss chance for duojiaoxingren_spine once past the round threshold; StartGame*
        /// resets it to 25, 25 or 5 and each eligible correct answer adds 5.
        /// </summary>
        int duojiaoshou_errorRate = 30;
        
        /// <summary>
        /// Where duojiaoxingren_spine stands, l, m or r; checked before each jump so no move plays
        /// when it is already there.
        /// </summary>
        string duojiaoshou_currentPos = "m";
        /// <summary>
        /// Position the next fly clip starts from; RandomForce builds the clip name from it and the
        /// reach and miss paths update it.
        /// </summary>
        string forceA = "m";

        /// <summary>
        /// Clip Update replays every 10 s while isReIntroduce is set.
        /// </summary>
        string introduceString = string.Empty;

        bool isGameStart = false;

        bool isReIntroduce = false;
        float reIntroduceTime = 0f;

        public GameObject anniu1;
        public GameObject anniu2;
        public GameObject anniu3;

        public GameObject hit1Obj;
        public GameObject hit2Obj;
        public GameObject hit3Obj;

        /// <summary>
        /// OnChoiceGame1 counts an answer as correct only when lastChoiceID equals this value.
        /// </summary>
        [HideInInspector]
        public int answerID = 0;

        /// <summary>
        /// Builds the sfly clip name from the player's position and a random target, and writes
        /// that target as -1, 0 or 1 into correctID. Any lastChoiceID other than -1 or 0 counts as
        /// r.
        /// </summary>
        public string RandomSelfForce(ref int correctID)
        {
            //先确定玩家方位
            string playerPos = string.Empty;

            if (lastChoiceID == -1)
            {
                playerPos = "l";
            }
            else if (lastChoiceID == 0)
            {
                playerPos = "m";
            }
            else
            {
                playerPos = "r";
            }

            string causePos = "l";
            correctID = -1;

            // The int overload gives 0, 1 or 2 with equal chance; e.g. the player at 0 and a draw
            // of 2 gives sflymr with correctID 1.
            int r = UnityEngine.Random.Range(0, 3);
            if (r == 1)
            {
                causePos = "m";
                correctID = 0;
            }
            else if (r == 2)
            {
                causePos = "r";
                correctID = 1;
            }

            string anim = "sfly" + playerPos + causePos;

            return anim;
        }

        /// <summary>
        /// Builds fly + forceA + a random target, e.g. forceA m and a draw of 2 gives flymr. byHand
        /// is l when the draw is 0; for draws 1 and 2 it is r unless forceA is r, which gives l.
        /// The target is only part of the returned name.
        /// </summary>
        public string RandomForce(ref string byHand)
        {
            string forcePos = "l";
            byHand = "l";

            int r = UnityEngine.Random.Range(0, 3);
            if (r == 1)
            {
                forcePos = "m";
                if (forceA == "l")
                {
                    byHand = "r";
                }
                else if (forceA == "r")
                {
                    byHand = "l";
                }
                else if (forceA == "m")
                {
                    byHand = "r";
                }
            }
            else if (r == 2)
            {
                forcePos = "r";
                if (forceA == "l")
                {
                    byHand = "r";
                }
                else if (forceA == "r")
                {
                    byHand = "l";
                }
                else if (forceA == "m")
                {
                    byHand = "r";
                }
            }

            string anim = "fly" + forceA + forcePos;

            return anim;
        }

        /// <summary>
        /// Shuffles the objects among their own positions: records each position, draws objects at
        /// random into toShowList, then puts the k-th drawn object at the k-th recorded position.
        /// E.g. A, B, C drawn as C, A, B moves C to A's spot, A to B's and B to C's. The caller's
        /// list ends empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> v = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                v.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();

            int length = gameObjects.Count;

            // The i++ cancels the i--, so i stays 0 while length shrinks by one per pass; the loop
            // runs once per object and stops when none remain.
            for (int i = 0; i < length; length--, i--, i++)
            {
                int r = UnityEngine.Random.Range(0, length);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
            }

            // v holds the positions in the original order, so each drawn object takes the slot of
            // the object originally at its index.
            for (int i = 0; i < v.Count; i++)
            {
                toShowList[i].transform.position = v[i];
            }
        }

        /// <summary>
        /// Starts layer 1 after a 3 s intro: raises the buttons, resets both characters, plays the
        /// 321go countdown and 3.3 s later resets round state and starts the first round. Layer 1
        /// differs from the other two in bangqiu_animator speed 0.67 and its round threshold.
        /// </summary>
        public void StartGame1()
        {
            duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);

            PlaySoundDetal();

            SDelayPlayer.DelayDo(() =>
            {
                isGameStart = true;

                // Speed stretches the fly clips and with them the 0.5 and 0.8 normalizedTime marks
                // in OnChoiceGame1; at 0.67 a clip lasts about 1.5 times as long.
                bangqiu_animator.speed = 0.67f;

                isReIntroduce = false;
                PauseTip();

                anniu1.SetActive(true);
                anniu2.SetActive(true);
                anniu3.SetActive(true);

                // buttonRoot starts at y -467 and slides to -236 over 1 s, undoing any earlier
                // fade-out shift.
                buttonRoot.transform.localPosition = new Vector3(0, -467, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TimukuangYidong");
                buttonRoot.transform.DOLocalMove(new Vector3(0, -236, 0), 1f);
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                duojiaoxingren_spine.transform.localPosition = new Vector3(5, 158, 0);
                tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);
                tumeimei_spine.transform.localPosition = new Vector3(-67, -290, 0);
                tumeimei_currentID = 0;

                startingText.transform.localPosition = new Vector3(0, 0, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28l5Kaishi");
                startingText.AnimationState.SetAnimation(0, "321go", false);

                float playAnimWaitTime = 3.3f;

                SDelayPlayer.DelayDo(() =>
                {
                    gameRound = -1;
                    // y 9999 moves the countdown text off screen instead of deactivating it.
                    startingText.transform.localPosition = new Vector3(0, 9999f, 0);
                    duojiaoshou_currentPos = "m";
                    tumeimei_currentID = 0;
                    // Layer 1's miss chance starts at 25; the first eligible correct answer lifts
                    // it to 30.
                    duojiaoshou_errorRate = 25;
                    forceA = "m";

                    isError = false;
                    AfterGameInit(1);
                }, playAnimWaitTime);
            }, 3f);
        }

        /// <summary>
        /// Same sequence as StartGame1 with bangqiu_animator speed 0.8; in OnChoiceGame1 this layer
        /// starts raising the miss chance after round 2.
        /// </summary>
        public void StartGame2()
        {
            duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);

            PlaySoundDetal();

            SDelayPlayer.DelayDo(() =>
            {
                isGameStart = true;

                bangqiu_animator.speed = 0.8f;

                isReIntroduce = false;
                PauseTip();

                anniu1.SetActive(true);
                anniu2.SetActive(true);
                anniu3.SetActive(true);


                buttonRoot.transform.localPosition = new Vector3(0, -467, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TimukuangYidong");
                buttonRoot.transform.DOLocalMove(new Vector3(0, -236, 0), 1f);
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                duojiaoxingren_spine.transform.localPosition = new Vector3(5, 158, 0);
                tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);
                tumeimei_spine.transform.localPosition = new Vector3(-67, -290, 0);
                tumeimei_currentID = 0;

                startingText.transform.localPosition = new Vector3(0, 0, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28l5Kaishi");
                startingText.AnimationState.SetAnimation(0, "321go", false);
                float playAnimWaitTime = 3.3f;

                SDelayPlayer.DelayDo(() =>
                {
                    gameRound = -1;
                    
                    startingText.transform.localPosition = new Vector3(0, 9999f, 0);
                    duojiaoshou_currentPos = "m";
                    tumeimei_currentID = 0;
                    duojiaoshou_errorRate = 25;
                    forceA = "m";

                    isError = false;
                    AfterGameInit(2);
                }, playAnimWaitTime);

            }, 3f);
        }

        /// <summary>
        /// Same sequence as StartGame2 at speed 0.8, but the miss chance starts at 5 and only rises
        /// after round 5.
        /// </summary>
        public void StartGame3()
        {
            duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);

            PlaySoundDetal();

            SDelayPlayer.DelayDo(() =>
            {
                isGameStart = true;

                bangqiu_animator.speed = 0.8f;

                isReIntroduce = false;
                PauseTip();

                anniu1.SetActive(true);
                anniu2.SetActive(true);
                anniu3.SetActive(true);

                buttonRoot.transform.localPosition = new Vector3(0, -467, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5TimukuangYidong");
                buttonRoot.transform.DOLocalMove(new Vector3(0, -236, 0), 1f);
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                duojiaoxingren_spine.transform.localPosition = new Vector3(5, 158, 0);
                tumeimei_spine.AnimationState.SetAnimation(0, "daiji", true);
                tumeimei_spine.transform.localPosition = new Vector3(-67, -290, 0);
                tumeimei_currentID = 0;

                startingText.transform.localPosition = new Vector3(0, 0, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T28l5Kaishi");
                startingText.AnimationState.SetAnimation(0, "321go", false);

                
                float playAnimWaitTime = 3.3f;

                SDelayPlayer.DelayDo(() =>
                {
                    gameRound = -1;
                    
                    startingText.transform.localPosition = new Vector3(0, 9999f, 0);
                    duojiaoshou_currentPos = "m";
                    tumeimei_currentID = 0;
                    // E.g. round 6 lifts it to 10, so 11 of the 101 draws miss.
                    duojiaoshou_errorRate = 5;
                    forceA = "m";

                    isError = false;
                    AfterGameInit(3);
                }, playAnimWaitTime);

            }, 3f);
        }

        public void MoveDuojiaoshou(string sforceA)
        {
        }

        /// <summary>
        /// Starts one round: adds 1 to gameRound, picks the fly clip from forceA, closes the answer
        /// window, plays da1 or da2 by byHand, idles duojiaoxingren_spine after 0.5 s and plays the
        /// fly clip after 0.3 s.
        /// </summary>
        public void DoGameProgress()
        {
            gameRound++;

            string s = string.Empty;

            fromAnim = RandomForce(ref s);

            canShot = false;
            // Resetting to 2 means no choice yet, so CheckInput counts a round without input as a
            // loss.
            lastChoiceID = 2;

            if (s == "l")
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5DuojiaoshouDazhongBangqiu");
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "da1", false);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5DuojiaoshouDazhongBangqiu");
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "da2", false);
            }

            SDelayPlayer.DelayDo(() =>
            {
                duojiaoxingren_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 0.5f);

            // The fly clip starts before the 0.5 s idle switch, while da1 or da2 is still playing.
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L5JizhongBangqiu");
                bangqiu_animator.Play(fromAnim);
            }, 0.3f);

            // Choice opens at once, but OnChoiceGame1 only records it until CheckChoice sets
            // canShot.
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// Starts a layer's play by running its first round through DoGameProgress; StartGame* and
        /// RestartGame both arrive here.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {

            DoGameProgress();
        }
    }
}
