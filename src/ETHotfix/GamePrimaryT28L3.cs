/*
 * Runs a three-round picture-matching quiz panel. After a title screen, each round shuffles five
 * portrait IDs, shows three of them on answer slots and copies one of those three onto the
 * question figure; the player picks the matching slot with the arrow keys plus Enter, or with a
 * click. NextGame is the hub: it advances gameLayer through rounds 1 to 3 and then sends the
 * score, replays the same round after a wrong answer, or in PK mode plays one round chosen by
 * pkRound and then reports win or lose. The round and feedback delays run on SDelayPlayer, which
 * Update advances only while not paused, so pausing freezes queued steps as well as the cursor.
 * Arrow navigation works on inputLayerChecks, where SetDefaultInputObject sets lastCheck and
 * currentLayer before canChoice opens input.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
namespace ETHotfix
{
    public class GamePrimaryT28L3 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// Created fresh in Start, replacing any serialized value, and ticked from Update; the
        /// round, feedback and title delays are queued on it.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        public GameObject daan1_Kuang_hou;
        public GameObject daan2_kuang_hou;
        public GameObject daan3_kuang_hou;
        private string gamePrimaryNameString = "GamePrimaryNameT28L3";
        private string gameIntroduceString = "PrimaryIntroduceT28L3";
        private string choiceObjectString = "T7L4ChoiceItem";
        /// <summary>
        /// Seconds the tip countdown in Update must reach before DoTipContent runs once.
        /// </summary>
        private float tipMaxTime = 10.0f;
        private bool playPrologue = true;
        private string introduceString = string.Empty;
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds the layer of the default target.
        /// GetNextInputObject and GetNearestCheckTarget index inputLayerChecks with it, so they
        /// need that call first.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches. cos(60°) = 0.5, so a
        /// candidate must lie within 60° of the pressed direction.
        /// </summary>
        private float angleOfCheck = 60.0f;
        private Canvas canvas;
        private System.Action<bool> onpauseEvent;
        private int gameLayer = 0;
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome of the single PK round, set by OnAnswerCorrect or OnAnswerError and read by the
        /// second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set after a wrong answer outside PK mode, so the next NextGame replays the same round
        /// through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip enables the idle-tip countdown; doTip marks that the tip already fired, so it runs
        /// once per countdown.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// Splits PK mode into two NextGame calls: the first plays the round, the second reports
        /// the result.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// The three answer boxes in default-highlight order; index 0 is the first box selected on
        /// each fresh round.
        /// </summary>
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        private bool isPrologue = false;
        public GameObject timu;
        public GameObject daan;
        public GameObject timu1_juse_spine;
        public GameObject timu2_juse_spine;
        public GameObject timu3_juse_spine;
        public GameObject timu1_daan1_spine;
        public GameObject timu1_daan2_spine;
        public GameObject timu1_daan3_spine;
        public GameObject timu2_daan1_spine;
        public GameObject timu2_daan2_spine;
        public GameObject timu2_daan3_spine;
        public GameObject timu3_daan1_spine;
        public GameObject timu3_daan2_spine;
        public GameObject timu3_daan3_spine;
        /// <summary>
        /// Five IDs, reshuffled every round; slots 0 to 2 are shown on the answer spines.
        /// </summary>
        List<string> portraitIDs;
        string questionPortraitIDs;
        /// <summary>
        /// Index 0 to 2 of the answer slot that holds the question's portrait. It is compared with
        /// the parsed parent name of the chosen box.
        /// </summary>
        int answerID = 0;
        /// <summary>
        /// Plays the round's introduction clip. The null check lets the panel run without a
        /// SoundMgr in the scene.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance == null)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance == null)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
        }
        /// <summary>
        /// Stops the introduction clip started by PlaySoundDetal. Both answer handlers call it so
        /// the clip does not play over the feedback.
        /// </summary>
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance == null)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }
        /// <summary>
        /// Caches the first Canvas found by walking up from the parent. The loop ends only when it
        /// finds one, so the panel must sit under a Canvas.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform t = gameObject.transform.parent;
                while (true)
                {
                    if (t.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    t = t.transform.parent;
                }
                canvas = t.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }
        /// <summary>
        /// Sizes g to cover the screen in canvas units. For example, a 1920×1080 screen with
        /// scaleFactor 1.5 gives a sizeDelta of 1280×720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// A click is ignored while paused or while choice is closed. Otherwise it highlights the
        /// box and closes choice at once, so a second click or Enter cannot submit again during the
        /// half-second before the answer is checked.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            ClickContent ex = g.AddClickEvent().OnClick(delegate
            {
                bool isReturn = false;
                if (isPause)
                {
                    isReturn = true;
                }
                if (!canChoice)
                {
                    isReturn = true;
                }
                if (isReturn)
                {
                    return;
                }
                currentChoiceTarget = g;
                HightLightTarget(g);
                SetCannotChoice();
                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.5f);
            })
            .SetCanClick(true);
        }
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        private GameObject lastCheck;
        /// <summary>
        /// Order matters here: inputLayerChecks must exist before the boxes are registered on layer
        /// 1, SDelayPlayer must exist before ShowTitle queues on it, and isPKModel must be set
        /// before the NextGame that ShowTitle queues for four seconds later.
        /// </summary>
        protected override void Start()
        {
            InitLayerChecks();
            // Fixes the box order daan1, daan2, daan3; AfterGameInit highlights entry 0 at the
            // start of each fresh round.
            toShowList = new List<GameObject>() { daan1_Kuang_hou, daan2_kuang_hou, daan3_kuang_hou };
            List<GameObject> both = new List<GameObject>();
            both.AddRange(toShowList.ToArray());
            AddCheckTargets(both, 1);
            AddClickEvent(daan1_Kuang_hou);
            AddClickEvent(daan2_kuang_hou);
            AddClickEvent(daan3_kuang_hou);
            timu.GetComponent<Animator>().Play("idle");
            daan.GetComponent<Animator>().Play("idle");
            SDelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // Two images under ox_spine get shaders looked up by name. Shader.Find returns null
            // when the shader is not included in the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Mirrors pause onto Time.timeScale, so Time.deltaTime is 0 while paused as well.
            onpauseEvent = delegate (bool ispause)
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
            isPrologue = false;
            isPKModel = IsPKMode();
            ShowTitle();
        }
        /// <summary>
        /// Restores the Spine premultiplied-alpha shader on one SkeletonGraphic material.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// Shows the title with background music and the game-name clip. After 4 seconds it swaps
        /// to the game content and starts the first round through NextGame.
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
            SDelayPlayer.DelayDo(() =>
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
        bool isGameStart;
        bool canChoice;
        int pkRound;
        private bool isReIntroduce;
        private float reIntroduceTime;
        bool isPKModel = false;
        /// <summary>
        /// The checks run in a fixed order: a pending retry comes first, then PK mode, then normal
        /// advancement. Outside PK mode, gameLayer 0 becomes 1 and starts round 1, and after round
        /// 3 it becomes 4 and the score is sent. In PK mode, pkRound 1 or 2 selects that round and
        /// any other value selects round 3; the next call, made after the answer, reports Win or
        /// Lose from PKResult.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the countdown if tips were running; each branch below then pauses or restarts
            // them.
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
                        return;
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 2;
                        StartGame2();
                        return;
                    }
                    else
                    {
                        PauseTip();
                        ReTip();
                        gameLayer = 3;
                        StartGame3();
                        return;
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
                    return;
                }
            }
            // Only reached outside PK mode with no pending retry, so each call moves one round
            // forward.
            gameLayer++;
            if (gameLayer == 1)
            {
                PauseTip();
                StartGame1();
                return;
            }
            else if (gameLayer == 2)
            {
                PauseTip();
                StartGame2();
                return;
            }
            else if (gameLayer == 3)
            {
                PauseTip();
                StartGame3();
                return;
            }
            else
            {
                GameOverSendScore();
                return;
            }
        }
        /// <summary>
        /// Replays the current gameLayer after a wrong answer. The intro plays again, tips restart,
        /// and AfterGameInit continues the round, so the cursor returns to the box the player chose
        /// instead of the first box. The round's portraits are not reshuffled.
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
        /// Moves cursor1 to the target's world position, then shifts it by (100, -130) in local
        /// units so it sits beside the box. The "isPlay" flag starts the cursor animation. Passing
        /// playEffectChoice true also plays the confirm sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
            }
            else
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                }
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
            // The offset is applied after the world position is set, so it is relative to the box
            // and not cumulative between calls.
            currentCursor.transform.localPosition += new Vector3(100, -130, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
        }
        public void DoGameProgress()
        {
        }
        /// <summary>
        /// Last step of every round start, run 1 second after StartGameN or directly from
        /// RestartGame. The three gameLayer branches behave alike: a fresh round selects
        /// toShowList[0], and a retry reselects currentChoiceTarget. SetDefaultInputObject must run
        /// before SetCanChoice so that arrow navigation has a lastCheck and currentLayer.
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
        /// <summary>
        /// Shuffles the given objects into toShowList while keeping the screen slots fixed.
        /// Positions are read first, then the i-th picked object is moved to the i-th original
        /// position. Picked objects are removed from the caller's list, which ends up empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positions = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                positions.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            // index is both decremented and incremented each step, so it stays 0 while count falls
            // by one; the loop therefore runs count times. With 3 objects it picks from 3, then
            // from 2, then from 1.
            for (int count = gameObjects.Count, index = 0; index < count; count--, index--, index++)
            {
                int result = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[result]);
                gameObjects.RemoveAt(result);
            }
            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }
        }
        void prologue()
        {
        }
        /// <summary>
        /// Round 1 setup hides every portrait spine, plays the intro and the panel entry
        /// animations, and draws the portraits. It then starts this round's four spines on their
        /// idle loops and opens input 1 second later through AfterGameInit(1).
        /// </summary>
        public void StartGame1()
        {
            InitGameState();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L3TimukuangRuchang", false);
            timu.GetComponent<Animator>().Play("enter");
            daan.GetComponent<Animator>().Play("enter");
            portraitIDs = new List<string> { "A_", "B_", "C_", "D_", "E_" };
            // Swaps each of the first four slots with a random slot among all five. Only slots 0
            // to 2 are shown, so two of the five IDs stay off screen each round.
            for (int i = 0; i < 4; i++)
            {
                int rand = UnityEngine.Random.Range(0, portraitIDs.Count);
                string temp = portraitIDs[rand];
                portraitIDs[rand] = portraitIDs[i];
                portraitIDs[i] = temp;
            }
            // The int overload of Random.Range excludes 3, so the question copies one of the three
            // shown IDs and its answer is always on screen. For example, the list C_, A_, E_, B_,
            // D_ with questionIndex 1 gives question A_ and answerID 1.
            int questionIndex = UnityEngine.Random.Range(0, 3);
            questionPortraitIDs = portraitIDs[questionIndex];
            answerID = questionIndex;
            timu1_daan1_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu1_daan1_spine_skeletonGraphic = timu1_daan1_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            // Animation names are the portrait ID plus a suffix, so every ID needs matching
            // animations in the skeleton data.
            timu1_daan1_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[0] + "daiji", true);
            timu1_daan2_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu1_daan2_spine_skeletonGraphic = timu1_daan2_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu1_daan2_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[1] + "daiji", true);
            timu1_daan3_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu1_daan3_spine_skeletonGraphic = timu1_daan3_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu1_daan3_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[2] + "daiji", true);
            timu1_juse_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu1_juse_spine_skeletonGraphic = timu1_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu1_juse_spine_skeletonGraphic.AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(1);
            }, 1.0f);
        }
        /// <summary>
        /// Same steps as StartGame1, but on the round-2 spines, ending with AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            InitGameState();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L3TimukuangRuchang", false);
            timu.GetComponent<Animator>().Play("enter");
            daan.GetComponent<Animator>().Play("enter");
            portraitIDs = new List<string> { "A_", "B_", "C_", "D_", "E_" };
            for (int i = 0; i < 4; i++)
            {
                int rand = UnityEngine.Random.Range(0, portraitIDs.Count);
                string temp = portraitIDs[rand];
                portraitIDs[rand] = portraitIDs[i];
                portraitIDs[i] = temp;
            }
            int questionIndex = UnityEngine.Random.Range(0, 3);
            questionPortraitIDs = portraitIDs[questionIndex];
            answerID = questionIndex;
            timu2_daan1_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu2_daan1_spine_skeletonGraphic = timu2_daan1_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu2_daan1_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[0] + "daiji", true);
            timu2_daan2_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu2_daan2_spine_skeletonGraphic = timu2_daan2_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu2_daan2_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[1] + "daiji", true);
            timu2_daan3_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu2_daan3_spine_skeletonGraphic = timu2_daan3_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu2_daan3_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[2] + "daiji", true);
            timu2_juse_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu2_juse_spine_skeletonGraphic = timu2_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu2_juse_spine_skeletonGraphic.AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(2);
            }, 1.0f);
        }
        /// <summary>
        /// Same steps as StartGame1, but on the round-3 spines, ending with AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            InitGameState();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L3TimukuangRuchang", false);
            timu.GetComponent<Animator>().Play("enter");
            daan.GetComponent<Animator>().Play("enter");
            portraitIDs = new List<string> { "A_", "B_", "C_", "D_", "E_" };
            for (int i = 0; i < 4; i++)
            {
                int rand = UnityEngine.Random.Range(0, portraitIDs.Count);
                string temp = portraitIDs[rand];
                portraitIDs[rand] = portraitIDs[i];
                portraitIDs[i] = temp;
            }
            int questionIndex = UnityEngine.Random.Range(0, 3);
            questionPortraitIDs = portraitIDs[questionIndex];
            answerID = questionIndex;
            timu3_daan1_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu3_daan1_spine_skeletonGraphic = timu3_daan1_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu3_daan1_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[0] + "daiji", true);
            timu3_daan2_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu3_daan2_spine_skeletonGraphic = timu3_daan2_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu3_daan2_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[1] + "daiji", true);
            timu3_daan3_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu3_daan3_spine_skeletonGraphic = timu3_daan3_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu3_daan3_spine_skeletonGraphic.AnimationState.SetAnimation(0, portraitIDs[2] + "daiji", true);
            timu3_juse_spine.SetActive(true);
            Spine.Unity.SkeletonGraphic timu3_juse_spine_skeletonGraphic = timu3_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>();
            timu3_juse_spine_skeletonGraphic.AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(3);
            }, 1.0f);
        }
        /// <summary>
        /// While paused, Update hides the cursor and returns early, so no delay, timer, key or tip
        /// advances. Otherwise it restores the cursor, advances SDelayPlayer, then handles the
        /// timers, keyboard choice and tip countdown.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == true)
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
                    if (currentCursor.activeSelf == false)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }
            SDelayPlayer.Update(Time.deltaTime);
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                // Repeats introduceString every 10 seconds of play while isReIntroduce is set.
                // Subtracting 10 instead of zeroing keeps the leftover fraction, so for example
                // 10.3 s carries 0.3 s into the next period.
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10.0f)
                    {
                        reIntroduceTime -= 10.0f;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                        }
                    }
                }
            }
            if (canChoice)
            {
                // Arrow keys pressed in the same frame add up: Up and Right give (1, 1, 0), which
                // GetNextInputObject normalizes into a 45° search direction.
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
                    // When no box lies in that direction, the returned object is the current one,
                    // so the cursor stays put but the select sound still plays.
                    GameObject temp = GetNextInputObject(inputDirection);
                    currentChoiceTarget = temp;
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    }
                    HightLightTarget(temp);
                }
                // Enter submits the highlighted box at once, while a click waits 0.5 seconds
                // before checking.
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
            // Counts idle time only while tips are on and not yet shown. Once the 10-second limit
            // is reached with isTips set, DoTipContent fires once, until ReTip or PauseTip resets
            // the countdown.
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
        /// Turns the idle tip off and zeroes its countdown; ReTip zeroes it and turns it back on.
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
        /// Judges a choice by the box's parent name, which must parse as an integer because
        /// int.Parse throws otherwise. A match with answerID plays the question figure's
        /// "huidazhengque" animation and a mismatch plays "huidacuowu"; either one returns to the
        /// idle loop after 1 second. Any gameLayer other than 1 or 2 uses the round-3 figure.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            bool correct = false;
            if (int.Parse(currentChoiceTarget.transform.parent.name) == answerID)
            {
                correct = true;
            }
            if (correct)
            {
                if (gameLayer == 1)
                {
                    timu1_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidazhengque", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu1_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                else if (gameLayer == 2)
                {
                    timu2_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidazhengque", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu2_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                else
                {
                    timu3_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidazhengque", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu3_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L3WuqiDashiKaixin", false);
                OnAnswerCorrect();
            }
            else
            {
                if (gameLayer == 1)
                {
                    timu1_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidacuowu", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu1_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                else if (gameLayer == 2)
                {
                    timu2_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidacuowu", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu2_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                else
                {
                    timu3_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "huidacuowu", false);
                    SDelayPlayer.DelayDo(() =>
                    {
                        timu3_juse_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, questionPortraitIDs + "daiji", true);
                    }, 1.0f);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L3WuqiDashiShengqi", false);
                OnAnswerError();
            }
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
        /// Hides the cursor and drops the reference, so Update stops showing it again when
        /// unpaused.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }
        /// <summary>
        /// After a correct answer, the correct sound and the ox_spine "dui" animation start at 0 s.
        /// At 1.5 s the panels play their quit animation, unless this was round 3 or PK mode.
        /// NextGame runs at 2.5 s. Outside PK mode the correct count rises and any pending retry is
        /// cleared.
        /// </summary>
        public void OnAnswerCorrect()
        {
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
                ReAnswer = false;
            }
            float effectTime = 0;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }
                DoAndDelayShowGameObject(ox_spine, delegate
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, effectTime);
            float effectDelayTime = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float fadeTime = 1.0f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, fadeTime);
            }, effectTime + effectDelayTime);
        }
        public void DoGameFadeOut()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L3TimukuangTuichang", false);
            timu.GetComponent<Animator>().Play("quit");
            daan.GetComponent<Animator>().Play("quit");
        }
        /// <summary>
        /// Hides all twelve portrait spines, so only the round being started shows its own four.
        /// </summary>
        void InitGameState()
        {
            List<GameObject> all = new List<GameObject>();
            all.Add(timu1_juse_spine);
            all.Add(timu2_juse_spine);
            all.Add(timu3_juse_spine);
            all.Add(timu1_daan1_spine);
            all.Add(timu1_daan2_spine);
            all.Add(timu1_daan3_spine);
            all.Add(timu2_daan1_spine);
            all.Add(timu2_daan2_spine);
            all.Add(timu2_daan3_spine);
            all.Add(timu3_daan1_spine);
            all.Add(timu3_daan2_spine);
            all.Add(timu3_daan3_spine);
            foreach (var item in all)
            {
                item.SetActive(false);
            }
        }
        /// <summary>
        /// After a wrong answer, ox_spine plays "cuo" and NextGame follows after 1 second, or 2
        /// seconds in PK mode. Outside PK mode the error count rises and ReAnswer makes NextGame
        /// replay the same round. In PK mode, PKResult false makes NextGame report a loss. The
        /// cursor stays visible for the retry.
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
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
            }
            DoAndDelayShowGameObject(ox_spine, delegate
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float time = 1.0f;
            if (isPKModel)
            {
                time = 2;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, time);
        }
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
        public void SetCanChoice()
        {
            canChoice = true;
        }
        public void SetCannotChoice()
        {
            canChoice = false;
        }
        /// <summary>
        /// Resets a spine to its setup pose and clears its tracks; it does nothing while the
        /// skeleton is not built.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            Spine.Unity.SkeletonGraphic spine = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (spine.Skeleton != null)
            {
                spine.Skeleton.SetToSetupPose();
                spine.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// Reads the play mode from DataMgr. Only Pk returns true, and then pkRound comes from
        /// PkQuestionMgr. Without a DataMgr the game runs in normal mode. The isTest branch forces
        /// PK round 3.
        /// </summary>
        bool IsPKMode()
        {
            bool isTest = false;
            if (isTest != true)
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
            else
            {
                pkRound = 3;
                return true;
            }
        }
        /// <summary>
        /// Stores g's local position the first time g is passed, then hands that stored position
        /// and the action to a new DelayPlayer component. A new component is added to g on every
        /// call.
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
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Adds a new DelayPlayer to this panel's GameObject on each call and returns what its
        /// DelayDo returns.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }
        /// <summary>
        /// Besides the base cleanup, this kills every DOTween tween globally, clears OtherEx,
        /// unregisters the pause callback and stops the actions queued on SDelayPlayer, so none of
        /// them fire after destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            Solraro.OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }
        /// <summary>
        /// Must run before any AddCheckTarget call, which reads inputLayerChecks.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }
        /// <summary>
        /// Creates the layer's list on first use and ignores a GameObject already present on that
        /// layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> checkList = inputLayerChecks[layer];
            if (!checkList.Contains(gameObject))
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
        /// Returns the sum of the absolute components: for (3, -4, 0) it gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }
        /// <summary>
        /// Returns the largest absolute component: for (3, -4, 0) it gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y), Mathf.Abs(dir.z));
        }
        /// <summary>
        /// For Vector3.right it returns the target with the largest x, and for left the one with
        /// the smallest x, keeping the earlier entry on ties. Any vector other than the four axis
        /// directions returns null. The layer list must hold at least one entry.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> targets = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float maxX = targets[0].transform.position.x;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float thisX = targets[i].transform.position.x;
                    if (thisX > maxX)
                    {
                        maxX = thisX;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.left)
            {
                float minX = targets[0].transform.position.x;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float thisX = targets[i].transform.position.x;
                    if (thisX < minX)
                    {
                        minX = thisX;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.up)
            {
                float maxY = targets[0].transform.position.y;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float thisY = targets[i].transform.position.y;
                    if (thisY < maxY)
                    {
                        maxY = thisY;
                        result = targets[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.down)
            {
                float maxY = targets[0].transform.position.y;
                GameObject result = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    float thisY = targets[i].transform.position.y;
                    if (thisY > maxY)
                    {
                        maxY = thisY;
                        result = targets[i];
                    }
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// Searches the currentLayer list for the target nearest to lastCheck by Chebyshev
        /// distance, skipping lastCheck itself. It returns null when the list has a single entry,
        /// and it needs lastCheck to be set whenever there are more entries.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> targets = inputLayerChecks[currentLayer];
            {
                float distance = float.MaxValue;
                GameObject current = null;
                if (targets.Count == 1)
                {
                    current = null;
                }
                else
                {
                    foreach (var item in targets)
                    {
                        if (item != lastCheck)
                        {
                            Vector3 dir = item.transform.position - lastCheck.transform.position;
                            float sum = ChebyshevDistance(dir);
                            if (sum < distance)
                            {
                                distance = sum;
                                current = item;
                            }
                        }
                    }
                }
                return current;
            }
        }
        /// <summary>
        /// Marks g as the navigation start: lastCheck and currentLayer come from the first layer
        /// that contains g. If g is on no layer, only currentChoiceTarget changes.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int layer in inputLayerChecks.Keys)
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
        /// Moves the selection to the nearest other target. When one is found, it becomes lastCheck
        /// and is highlighted, and the passed object leaves its layer so later searches skip it.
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
        /// Returns the layer-1 target nearest to center by squared distance. If center is itself on
        /// that layer, it is returned at distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 pos = center.transform.position;
            float distanceSqr = float.MaxValue;
            GameObject result = null;
            List<GameObject> targets = inputLayerChecks[1];
            foreach (var item in targets)
            {
                float sqr = Vector3.SqrMagnitude(pos - item.transform.position);
                if (sqr < distanceSqr)
                {
                    distanceSqr = sqr;
                    result = item;
                }
            }
            return result;
        }
        /// <summary>
        /// Picks the closest target lying within angleOfCheck of the pressed direction, as seen
        /// from lastCheck. With lastCheck at (0, 0) and Right pressed, a box at (200, 50) has
        /// normalized direction (0.97, 0.24) and dot 0.97 &gt; 0.5, so it is accepted. A box at
        /// (50, 200) has dot 0.24, so it is rejected.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> targets = inputLayerChecks[currentLayer];
            float angleLimit = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float distanceSqr = float.MaxValue;
            GameObject result = null;
            foreach (var item in targets)
            {
                if (item != lastCheck)
                {
                    Vector3 dirTemp = item.transform.position - lastCheck.transform.position;
                    Vector3 dir = Vector3.Normalize(dirTemp);
                    var dot = Vector3.Dot(dir, inputDirection);
                    if (dot > angleLimit)
                    {
                        float sqr = Vector3.SqrMagnitude(dirTemp);
                        if (sqr < distanceSqr)
                        {
                            distanceSqr = sqr;
                            result = item;
                        }
                    }
                }
            }
            // With no candidate, lastCheck is unchanged and returned, so the selection does not
            // move.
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
        /// Puts the Spine premultiplied-alpha shader on each object's SkeletonGraphic material.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        public void ClearEvents()
        {
        }
    }
}
