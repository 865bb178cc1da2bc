/*
 * Runs a three-stage shape-picking game on a Unity UI panel. Each stage fills an 18-slot grid with
 * 12 distractor shapes and 6 copies of a randomly chosen target category, and the player moves a
 * cursor with the arrow keys and confirms with Enter. Each pick is added to queueActions, and
 * Update runs one queued action at a time, gated by isPickOver, which StartGame*, characterGunHit
 * and a wrong pick set back to true. Spawned yezhu objects arrive on a 2–4 s timer;
 * CharacterKillAYezhu and CharacterSelfBeHit end a stage through OnAnswerCorrect or OnAnswerError,
 * and both schedule NextGame. NextGame moves gameLayer from 1 to 3 and then sends the score,
 * repeats a stage after a loss, or in PK mode plays one round and reports Win or Lose to
 * PkQuestionMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// Pause state, tip flags, the score counters (timerCount, errorCount, currectCount) and
    /// GameOverSendScore are inherited from GameBasePanel, since this class does not declare them.
    /// </summary>
    public class GamePrimaryT19L1 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Holds the "dui" and "cuo" child images whose shaders Start replaces; its Animator plays
        /// those two states to show a correct or wrong result.
        /// </summary>
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject tiban;
        public GameObject tiban_ban;
        public GameObject tiban_xingzhuang;
        /// <summary>
        /// Template that NewYezhu clones into its own parent for every spawn.
        /// </summary>
        public GameObject yezhu_spine;
        public GameObject xiongguo;
        /// <summary>
        /// Hidden by moving it to x = float.MaxValue, and shown by moving it back to the local
        /// origin when a stage's entrance plays.
        /// </summary>
        public GameObject xiongguo_spine;
        /// <summary>
        /// Parent of the hit particle hierarchy that Start caches into p1–p5 and then deactivates.
        /// </summary>
        public GameObject beigongji_texiao;
        /// <summary>
        /// Template cloned, with its Animator enabled, after every successful attack in
        /// characterGunHit.
        /// </summary>
        public GameObject jiguang;

        /// <summary>
        /// Shape templates that ShowNewList groups into target and distractor lists and clones
        /// under tiban_ban; every clone is read for a SkeletonGraphic and an Animator, so each
        /// template needs both.
        /// </summary>
        public GameObject changfangxing_fen;
        public GameObject changfangxing_lan;
        public GameObject sanjiaoxing_fen;
        public GameObject sanjiaoxing_huang;
        public GameObject sanjiaoxing_lv;
        public GameObject tixing_lan;
        public GameObject wubianxing_lv;
        public GameObject yuanxing_chen;
        public GameObject yuanxing_lv;
        public GameObject zhengfangxing_fen;
        public GameObject zhengfangxing_zi;
        public GameObject zhengfangxing_lv;

        /// <summary>
        /// Fixed selectable slots. Start places the first 18 at xingzhuangPositions and registers
        /// all of them as input layer 1, so the list needs at least 18 entries; the cursor only
        /// ever lands on these, never on the shape clones.
        /// </summary>
        public List<GameObject> buttons;
        /// <summary>
        /// Maps each slot in buttons to the shape clone shown in it. A value becomes null once that
        /// slot has been picked, so a second pick of the same slot in the same board does nothing.
        /// </summary>
        private Dictionary<GameObject, GameObject> buttonShapeMap;
        /// <summary>
        /// Local positions of the 3 × 6 grid, with rows at y = 132, 0 and -132. Index i is used
        /// both for buttons[i] and for gemotryButtons[i], which is how a slot and its shape line
        /// up.
        /// </summary>
        private List<Vector3> xingzhuangPositions;
        /// <summary>
        /// Cached by getCanvas after the first parent walk.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// The five hit particle systems, looked up once in Start and played together by
        /// PlayEffectBeHit.
        /// </summary>
        private ParticleSystem p1;
        private ParticleSystem p2;
        private ParticleSystem p3;
        private ParticleSystem p4;
        private ParticleSystem p5;
        private Spine.AnimationState xiongguoAnim;

        public GameObject xingzhuangPrefab;

        /// <summary>
        /// A 0.5 s DelayPlayer with an empty action, created for each correct attack;
        /// PlayEffectBeHit destroys it when the hit effect plays.
        /// </summary>
        private DelayPlayer spwanBulletPlayer;
        /// <summary>
        /// Current stage, 1 to 3. It starts at 0, so the first non-PK NextGame raises it to 1, and
        /// a value past 3 ends the game with GameOverSendScore.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// PK outcome that NextGame reports on its second call in PK mode: true from
        /// OnAnswerCorrect, false from OnAnswerError.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set by a non-PK OnAnswerError so that NextGame replays the same gameLayer instead of
        /// moving to the next one; cleared by OnAnswerCorrect and RestartGame.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip enables the idle hint timer, doTip marks that the hint already fired, and
        /// tipCurrentTime counts seconds towards tipMaxTime.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// In PK mode the first NextGame plays one round and sets this; the next NextGame reports
        /// the result instead of playing again.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Start fills it with the buttons; element 0 is where the cursor starts for a fresh stage
        /// and where GetNextInputObject falls back when lastCheck is null.
        /// </summary>
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Number of target clones per board, reset to 6 by every ShowNewList call.
        /// </summary>
        private int correctBulletCount;
        /// <summary>
        /// Target clones still on the board. Correct picks remove from it, and when it is empty
        /// CheckIfReBullet deals a new board of the same category.
        /// </summary>
        private List<GameObject> answerList;
        /// <summary>
        /// Templates for the current category, chosen when ShowNewList is called with isDefine true
        /// and reused when it is called with false.
        /// </summary>
        private List<GameObject> targetGemotry;
        private List<GameObject> otherGemotry;
        /// <summary>
        /// While true, Update returns right after the pause and cursor handling, so no spawning,
        /// input, tips or queued actions run.
        /// </summary>
        private bool isPrologue;
        private int killCount;
        /// <summary>
        /// All 18 shape clones of the current board in slot order; the next ShowNewList fades and
        /// destroys whatever is still in it.
        /// </summary>
        private List<GameObject> gemotryButtons;
        /// <summary>
        /// Set to 1 on the first StartGame*, so that call plays the prologue clip an extra time.
        /// </summary>
        private int playCount;
        public List<GameObject> yezhus;
        private bool isReIntroduce;
        private float reIntroduceTime;
        /// <summary>
        /// Spawn timer: currentYezhuEnterTime counts up to targetYezhuEnterTime, which is redrawn
        /// from 2 to 4 s after each spawn; currentYezhuCount counts spawns in the stage.
        /// </summary>
        private float targetYezhuEnterTime;
        private float currentYezhuEnterTime;
        private int currentYezhuCount;
        /// <summary>
        /// Enables the spawn timer and the 5 s re-introduction in Update; OnAnswerError clears it
        /// to stop both.
        /// </summary>
        private bool isGameStart;
        /// <summary>
        /// Pending pick results. Update pops and runs the first one only while isPickOver is true
        /// and then sets isPickOver to false, so picks resolve one after another.
        /// </summary>
        private List<Action> queueActions;
        private GameObject _hightLightTarget;
        /// <summary>
        /// World point that correctly picked shapes fly to before they are destroyed.
        /// </summary>
        public GameObject xiongguoRealPosition;
        /// <summary>
        /// The 0.7 s delay that calls characterGunHit; CharacterSelfBeHit disables and destroys it.
        /// </summary>
        private DelayPlayer gunHit;
        /// <summary>
        /// Set when a stage ends either way; characterGunHit and queued wrong picks check it to
        /// decide between releasing isPickOver and locking input.
        /// </summary>
        private bool isGameOver;
        /// <summary>
        /// Input gate read by Update; set only through SetCanChoice and SetCannotChoice.
        /// </summary>
        private bool canChoice = false;
        /// <summary>
        /// PK round index from PkQuestionMgr: 1 and 2 pick those stages, and any other value picks
        /// stage 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject, so later
        /// calls hand the same original position to DelayPlayer even after the object has moved.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Navigation targets grouped by layer number; only layer 1, holding the buttons, is filled
        /// here.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// The object the cursor navigation currently measures from; GetNextInputObject moves it
        /// and SetDefaultInputObject resets it.
        /// </summary>
        private GameObject lastCheck;
        public GameObject front;
        /// <summary>
        /// Callback held between CaputureScreen and the end-of-frame read; a second call before the
        /// frame ends replaces it.
        /// </summary>
        private Action<Texture2D> onComplete;

        /// <summary>
        /// The 0.7 s delay created by CharacterSelfBeHit before the hit is applied.
        /// </summary>
        [HideInInspector]
        public DelayPlayer yezhuGongji;

        /// <summary>
        /// 1 while the player is unhurt and 0 after the first hit. Update accepts input only at 1,
        /// and CharacterSelfBeHit and CharacterKillAYezhu only act while it is not 0.
        /// </summary>
        public int health = 1;
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Seconds without a pick before DoTipContent runs, provided isTips is true.
        /// </summary>
        private float tipMaxTime = 10f;
        /// <summary>
        /// True until the first non-PK StartGame1, which uses it to run the prologue wait once.
        /// </summary>
        private bool playPrologue = true;
        /// <summary>
        /// Kills needed to clear a stage, and also the cap on spawns that Update checks: 10 in
        /// stage 1 and 12 in stages 2 and 3.
        /// </summary>
        private int maxKillCount = 10;
        /// <summary>
        /// Starts true and is set again by OnAnswerError; while true, the next StartGame* replays
        /// the entrance sequence and waits 6 s instead of 1 s.
        /// </summary>
        private bool isDeath = true;
        /// <summary>
        /// Key of the instruction clip for the current category, set by ShowNewList and replayed by
        /// Update, by wrong picks and by DoGameProgress.
        /// </summary>
        private string introduceString = string.Empty;
        private float minYezhuEnterTime = 2f;
        private float maxYezhuEnterTime = 4f;
        /// <summary>
        /// Value StopAllYezhu writes into currentYezhuCount. It is at least maxKillCount in every
        /// stage (10/10, 12/12, 15/12), so writing it stops further spawns.
        /// </summary>
        private int maxYezhuCount = 10;
        /// <summary>
        /// True when no queued pick is being resolved. Update clears it before running a queued
        /// action, and it is set back by StartGame*, by characterGunHit or by a wrong pick when the
        /// stage is not over.
        /// </summary>
        private bool isPickOver = true;
        private static Action<bool> cjq;
        /// <summary>
        /// Layer whose targets arrow-key navigation searches; -1 until SetDefaultInputObject finds
        /// the layer of its object.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-angle in degrees of the cone GetNextInputObject searches along the pressed
        /// direction.
        /// </summary>
        private float angleOfCheck = 22.5f;

        /// <summary>
        /// Plays the prologue clip; called on the first play, whenever the entrance sequence
        /// replays, and by RestartGame.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L1Prologue");
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        /// <summary>
        /// Stops the prologue clip; Update calls it when Enter is pressed.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T19L1Prologue");
        }

        /// <summary>
        /// Walks up from the parent transform until one carries a Canvas and caches it, so only the
        /// first call walks the hierarchy.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform trans = gameObject.transform.parent;
                while (true)
                {
                    if (trans.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    trans = trans.transform.parent;
                }

                canvas = trans.GetComponent<Canvas>();
                return canvas;
            }

            return canvas;
        }

        /// <summary>
        /// Sizes g to the whole screen in canvas units. For example, a 1920 × 1080 screen with
        /// scaleFactor 2 gives a sizeDelta of 960 × 540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform t = g.GetComponent<RectTransform>();
            t.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Cancels the pending empty attack delay, puts the hit effect at a fixed local position,
        /// activates it and starts all five particle systems.
        /// </summary>
        public void PlayEffectBeHit()
        {
            if (spwanBulletPlayer != null)
            {
                Destroy(spwanBulletPlayer);
            }

            beigongji_texiao.transform.localPosition = new Vector3(-397f, -97f, -58.7992f);
            beigongji_texiao.SetActive(true);
            p1.Play();
            p2.Play();
            p3.Play();
            p4.Play();
            p5.Play();
        }

        /// <summary>
        /// Runs 0.7 s after a correct pick's attack starts. It puts the cursor back on the current
        /// slot, re-enables input and loops the "daiji" animation. If the stage is still running,
        /// it spawns a jiguang copy and releases isPickOver so the next queued pick can run;
        /// otherwise it hides the cursor and keeps input off.
        /// </summary>
        public void characterGunHit()
        {
            HightLightTarget(currentChoiceTarget);
            SetCanChoice();
            xiongguoAnim.SetAnimation(0, "daiji", true);
            if (!isGameOver)
            {
                GameObject j = Instantiate(jiguang, jiguang.transform.parent);
                j.GetComponent<Animator>().enabled = true;
                isPickOver = true;
            }
            else
            {
                HideAllCursor();
                SetCannotChoice();
            }
        }

        /// <summary>
        /// Lays out the slots, sets up navigation, pause handling, shaders and cached effects, then
        /// shows the title, which goes on to start the first stage.
        /// </summary>
        protected override void Start()
        {
            // 18 entries, row by row from the top left; the loop below indexes buttons with the
            // same index, so buttons must hold at least this many.
            xingzhuangPositions = new List<Vector3>()
            {
                new Vector3(-332, 132, 0),
                new Vector3(-200, 132, 0),
                new Vector3(-68, 132, 0),
                new Vector3(65, 132, 0),
                new Vector3(198, 132, 0),
                new Vector3(330, 132, 0),
                new Vector3(-332, 0, 0),
                new Vector3(-200, 0, 0),
                new Vector3(-68, 0, 0),
                new Vector3(65, 0, 0),
                new Vector3(198, 0, 0),
                new Vector3(330, 0, 0),
                new Vector3(-332, -132, 0),
                new Vector3(-200, -132, 0),
                new Vector3(-65, -132, 0),
                new Vector3(65, -132, 0),
                new Vector3(198, -132, 0),
                new Vector3(330, -132, 0),
            };
            for (int i = 0; i < xingzhuangPositions.Count; i++)
            {
                buttons[i].transform.localPosition = xingzhuangPositions[i];
            }

            // The unshuffled button list becomes toShowList, so button 0 is the default cursor
            // start.
            toShowList = new List<GameObject>();
            toShowList.AddRange(buttons.ToArray());
            // Every button goes into layer 1 of the navigation table, and both the choice and the
            // navigation origin start at button 0.
            InitLayerChecks();
            List<GameObject> checks = new List<GameObject>();
            checks.AddRange(buttons.ToArray());
            AddCheckTargets(checks, 1);
            currentChoiceTarget = toShowList[0];
            lastCheck = toShowList[0];
            // Pausing sets Time.timeScale to 0, which also freezes the DelayDo timers and tweens
            // that run on scaled time; resuming sets it back to 1.
            RegisterGetPauseEvent((bool isPause) =>
            {
                if (isPause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            });
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Parks this object off-screen until a stage's entrance moves it to the origin.
            xiongguo_spine.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            xiongguoAnim = xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState;
            // The four later lookups are children of SwordHitYellowCritical; each renderer's
            // material gets a mobile particle shader before the effect is hidden.
            p1 = beigongji_texiao.transform.Find("SwordHitYellowCritical").GetComponent<ParticleSystem>();
            p1.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            p2 = beigongji_texiao.transform.Find("SwordHitYellowCritical/HitSpikes").GetComponent<ParticleSystem>();
            p2.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            p3 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Glow").GetComponent<ParticleSystem>();
            p3.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            p4 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Sparks").GetComponent<ParticleSystem>();
            p4.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            p5 = beigongji_texiao.transform.Find("SwordHitYellowCritical/Ring").GetComponent<ParticleSystem>();
            p5.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            beigongji_texiao.SetActive(false);
            // base.Start runs after the local setup and before IsPKMode, so the play mode is read
            // only once the base panel has started.
            base.Start();
            isPrologue = false;
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Puts the premultiplied-alpha SkeletonGraphic shader on g's material.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts the background music and the title clip, and 4 s later swaps the title for the
        /// game content and calls NextGame to begin play.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT19L1");
            DelayDo(new Action(() => { title.SetActive(false); gameContent.SetActive(true); InitAllGameStates(); NextGame(); }), 4f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Decides what follows a title, a win or a loss. Its three branches are a replay after a
        /// non-PK loss, PK mode, and normal progression through the stages.
        /// </summary>
        public void NextGame()
        {
            // A fresh cursor remap table for each call; nothing in this class reads it afterwards.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the hint timer was running, it restarts from zero so a hint cannot fire straight
            // after the change.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // ReAnswer is set only by a non-PK OnAnswerError, so this repeats the stage that was
            // lost without changing gameLayer.
            if (ReAnswer)
            {
                if (gameLayer == 1)
                {
                    PauseTip();
                    SetCannotChoice();
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    SetCannotChoice();
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    SetCannotChoice();
                    StartGame3();
                }
            }
            else
            {
                // PK mode plays exactly one stage, picked by pkRound; its next NextGame hands the
                // result to PkQuestionMgr, which decides what comes next.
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
                            SetCannotChoice();
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 2;
                            SetCannotChoice();
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 3;
                            SetCannotChoice();
                            StartGame3();
                        }
                    }
                    else
                    {
                        if (PKResult)
                        {
                            SetCannotChoice();
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            SetCannotChoice();
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // Normal progression: 0 → 1 after the title, then 2 and 3 after each win; a
                    // fourth increment ends the game and sends the score.
                    gameLayer++;
                    if (gameLayer == 1)
                    {
                        PauseTip();
                        SetCannotChoice();
                        StartGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        PauseTip();
                        SetCannotChoice();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        PauseTip();
                        SetCannotChoice();
                        StartGame3();
                    }
                    else
                    {
                        SetCannotChoice();
                        GameOverSendScore();
                    }
                }
            }
        }

        /// <summary>
        /// Resumes the current stage in place. AfterGameInit is called with continueGame true, so
        /// it skips the instruction clip, refills the board only if no targets remain, and puts the
        /// cursor back on the current choice.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves cursor1 onto defaultTarget and records it as the current choice. The gameLayer
        /// branches are empty, so every stage uses the same cursor.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            Debug.Log("hightLight Target");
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
            // The cursor is first snapped to the target's world position and then shifted by (80,
            // -100) in local units, so it sits down and to the right of the slot.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(80f, -100, 0f);
            currentCursor.SetActive(true);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            // Moving the slot to the end of its sibling list makes it draw above its siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Plays the instruction clip chosen by the last ShowNewList.
        /// </summary>
        public void DoGameProgress()
        {
            Debug.Log("播放语音：" + introduceString);
            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
        }

        /// <summary>
        /// If every target on the board has been picked, deals a new board of the same category
        /// (isDefine false keeps the current target and distractor lists).
        /// </summary>
        public void CheckIfReBullet()
        {
            if (answerList.Count == 0)
            {
                ShowNewList(false);
            }
        }

        /// <summary>
        /// Finishes setting up a stage once its start delay ends. A fresh stage plays the
        /// instruction clip and places the cursor on toShowList[0]; a continued one refills the
        /// board if needed and keeps the current choice. In both cases the 5 s re-introduction and
        /// the hint timer restart.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false, bool showCursor = true)
        {
            isGameStart = true;
            if (!continueGame)
            {
                DoGameProgress();
            }
            else
            {
                CheckIfReBullet();
            }

            // Update then replays introduceString every 5 s until a pick is resolved or the stage
            // ends.
            isReIntroduce = true;
            reIntroduceTime = 0f;
            ReTip();
            // The three layer branches are identical; a gameLayer value outside 1–3 leaves the
            // cursor where it was.
            if (showCursor)
            {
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
            else
            {
                // With showCursor false the active cursor is pushed off-screen instead of hidden,
                // so it stays active.
                if (currentCursor != null)
                {
                    currentCursor.transform.localPosition = new Vector3(float.MaxValue, 0f);
                }
            }
        }

        /// <summary>
        /// Shuffles gameObjects into toShowList and then moves each shuffled object onto the
        /// recorded positions in order, so the set of positions stays the same while the objects
        /// swap places. The passed list is emptied by the shuffle.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> targets = new List<Vector3>();
            foreach (var go in gameObjects)
            {
                targets.Add(go.transform.position);
            }

            toShowList = new List<GameObject>();
            // Each pass takes a uniform random index below the number of items left and moves that
            // item out, which gives a uniform shuffle.
            for (int i = gameObjects.Count; i > 0; i--)
            {
                int r = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
            }

            for (int i = 0; i < targets.Count; i++)
            {
                toShowList[i].transform.position = targets[i];
            }
        }

        private void prologue()
        {
        }

        /// <summary>
        /// Deals a board: it fades out the previous clones, picks a category for the stage when
        /// isDefine is true, then creates 12 random distractors and 6 random targets and drops them
        /// into the 18 grid slots. With isDefine false the previous target and distractor lists are
        /// reused, so at least one earlier call with isDefine true is needed before it.
        /// </summary>
        public void ShowNewList(bool isDefine = true)
        {
            correctBulletCount = 6;
            OtherEx.Clear();
            // Old clones fade over 1 s while falling 300 units, and each is destroyed when its
            // move tween completes.
            if (gemotryButtons != null)
            {
                foreach (var go in gemotryButtons)
                {
                    if (go != null)
                    {
                        go.GetComponent<SkeletonGraphic>().DOFade(0f, 1f);
                        go.transform.DOLocalMove(go.transform.localPosition + new Vector3(0f, -300f, 0f), 1f).SetEase(Ease.InQuad).OnComplete(() => { Destroy(go); });
                    }
                }
            }

            gemotryButtons = new List<GameObject>();
            if (isDefine)
            {
                // Both lists are cleared first; if gameLayer is outside 1–3 they stay null and the
                // dealing loops below cannot run.
                targetGemotry = null;
                otherGemotry = null;
                if (gameLayer == 1)
                {
                    // Stage 1 picks one of three categories, each with probability 1/3.
                    int r = UnityEngine.Random.Range(0, 3);
                    if (r == 0)
                    {
                        introduceString = "T19L1Sanjiaoxing";
                        targetGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 1)
                    {
                        introduceString = "T19L1Zhengfangxing";
                        targetGemotry = new List<GameObject>()
                        {
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 2)
                    {
                        introduceString = "T19L1Yuanxing";
                        targetGemotry = new List<GameObject>()
                        {
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                        };
                    }
                }
                else if (gameLayer == 2)
                {
                    // Stage 2 draws from 0 to 6, and both 5 and 6 select the "T19L1Sibianxing"
                    // set, so that set comes up with probability 2/7 and each of the other five
                    // with 1/7.
                    int r = UnityEngine.Random.Range(0, 7);
                    if (r == 0)
                    {
                        introduceString = "T19L1Sanjiaoxing";
                        targetGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                            wubianxing_lv,
                            yuanxing_chen,
                            yuanxing_lv,
                            tixing_lan,
                        };
                    }
                    else if (r == 1)
                    {
                        introduceString = "T19L1Zhengfangxing";
                        targetGemotry = new List<GameObject>()
                        {
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 2)
                    {
                        introduceString = "T19L1Changfangxing";
                        targetGemotry = new List<GameObject>()
                        {
                            changfangxing_fen,
                            changfangxing_lan,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            wubianxing_lv,
                            yuanxing_chen,
                            yuanxing_lv,
                            tixing_lan,
                        };
                    }
                    else if (r == 3)
                    {
                        introduceString = "T19L1Wubianxing";
                        targetGemotry = new List<GameObject>()
                        {
                            wubianxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                            yuanxing_chen,
                            yuanxing_lv,
                            tixing_lan,
                        };
                    }
                    else if (r == 4)
                    {
                        introduceString = "T19L1Yuanxing";
                        targetGemotry = new List<GameObject>()
                        {
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                            tixing_lan,
                            wubianxing_lv,
                        };
                    }
                    else if (r == 6 || r == 5)
                    {
                        introduceString = "T19L1Sibianxing";
                        targetGemotry = new List<GameObject>()
                        {
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                            tixing_lan,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            wubianxing_lv,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                }
                else if (gameLayer == 3)
                {
                    // Stage 3 picks one of six categories with equal chance; some of them have a
                    // single target template, such as r = 0 with yuanxing_chen against three
                    // triangle distractors.
                    int r = UnityEngine.Random.Range(0, 6);
                    if (r == 0)
                    {
                        introduceString = "T19L1Hongse";
                        targetGemotry = new List<GameObject>()
                        {
                            yuanxing_chen,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                        };
                    }
                    else if (r == 1)
                    {
                        introduceString = "T19L1Lvse";
                        targetGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_lv,
                            wubianxing_lv,
                            yuanxing_lv,
                            zhengfangxing_lv,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            zhengfangxing_fen,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                        };
                    }
                    else if (r == 2)
                    {
                        introduceString = "T19L1Huangse";
                        targetGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_huang,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            changfangxing_lan,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 3)
                    {
                        introduceString = "T19L1Lanse";
                        targetGemotry = new List<GameObject>()
                        {
                            changfangxing_lan,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_fen,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 4)
                    {
                        introduceString = "T19L1Zise";
                        targetGemotry = new List<GameObject>()
                        {
                            zhengfangxing_zi,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_fen,
                            zhengfangxing_lv,
                            changfangxing_fen,
                            changfangxing_lan,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                    else if (r == 5)
                    {
                        introduceString = "T19L1Fense";
                        targetGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_fen,
                            changfangxing_fen,
                            zhengfangxing_fen,
                        };
                        otherGemotry = new List<GameObject>()
                        {
                            sanjiaoxing_huang,
                            sanjiaoxing_lv,
                            zhengfangxing_lv,
                            zhengfangxing_zi,
                            changfangxing_lan,
                            yuanxing_chen,
                            yuanxing_lv,
                        };
                    }
                }
            }
            else
            {
            }

            // Distractors are drawn with replacement, so one template can appear several times.
            // With r = 0 in stage 3, all 12 are copies of the three triangle templates.
            for (int i = 0; i < 12; i++)
            {
                int r = UnityEngine.Random.Range(0, otherGemotry.Count);
                GameObject o = Instantiate(otherGemotry[r], tiban_ban.transform);
                gemotryButtons.Add(o);
            }

            answerList = new List<GameObject>();
            // Each target is inserted at a random index from 0 to Count - 1, which mixes the 6
            // answers among the 12 distractors and gives 18 clones, one for each grid slot.
            for (int i = 0; i < correctBulletCount; i++)
            {
                int r = UnityEngine.Random.Range(0, targetGemotry.Count);
                GameObject o = Instantiate(targetGemotry[r], tiban_ban.transform);
                answerList.Add(o);
                int insertPosition = UnityEngine.Random.Range(0, gemotryButtons.Count);
                gemotryButtons.Insert(insertPosition, o);
            }

            // Animators are disabled and each clone starts 600 units above its slot, then slides
            // down to it over 1 s.
            for (int i = 0; i < gemotryButtons.Count; i++)
            {
                gemotryButtons[i].GetComponent<Animator>().enabled = false;
                gemotryButtons[i].transform.localPosition = xingzhuangPositions[i] + new Vector3(0f, 600f, 0f);
                gemotryButtons[i].transform.DOLocalMove(xingzhuangPositions[i], 1f).SetEase(Ease.OutQuad);
            }

            // The old map is cleared and then replaced; the new map pairs buttons[i] with the
            // clone in slot i, which relies on buttons and gemotryButtons being in the same slot
            // order.
            if (buttonShapeMap != null)
            {
                buttonShapeMap.Clear();
            }

            buttonShapeMap = new Dictionary<GameObject, GameObject>();
            for (int i = 0; i < buttons.Count; i++)
            {
                buttonShapeMap.Add(buttons[i], gemotryButtons[i]);
            }

            // Turns the 5 s instruction replay on; StartGame* turn it back off right after their
            // own ShowNewList call.
            isReIntroduce = true;
        }

        /// <summary>
        /// Resets stage 1 (10 spawns, 10 kills to clear), deals a board and, after a delay, enables
        /// input through AfterGameInit(1). The delay is 1 s normally and 6 s after a loss or on the
        /// very first non-PK start, when the entrance sequence or the prologue wait runs.
        /// </summary>
        public void StartGame1()
        {
            isGameOver = false;
            isPickOver = true;
            // A new queue drops any picks still pending from the previous stage; the asset unload
            // and GC.Collect run while the stage is being rebuilt.
            queueActions = new List<Action>();
            OtherEx.Clear();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            // Restores full opacity at once, undoing the fade-out that PlayEffect runs after a
            // loss.
            xiongguo_spine.GetComponent<SkeletonGraphic>().DOFade(1f, 0f);
            minYezhuEnterTime = 2f;
            maxYezhuEnterTime = 4f;
            targetYezhuEnterTime = 0f;
            currentYezhuEnterTime = 0f;
            maxYezhuCount = 10;
            currentYezhuCount = 0;
            killCount = 0;
            maxKillCount = 10;
            health = 1;
            // ShowNewList sets introduceString and turns isReIntroduce on; the next line turns it
            // off again until AfterGameInit restarts it.
            ShowNewList(true);
            isReIntroduce = false;
            PauseTip();
            if (playCount == 0)
            {
                playCount = 1;
                PlaySoundDetal();
            }

            float t = 1;
            // After a loss (isDeath), or on the very first stage, the entrance plays: "ruchang",
            // then "liangxiang" with its clip, then a looping "daiji". Each step is attached to
            // the previous track entry's Complete event.
            if (this.isDeath)
            {
                this.isDeath = false;
                t = 6f;
                PlaySoundDetal();
                Spine.AnimationState.TrackEntryDelegate yezhuAnimEnd = null;
                yezhuAnimEnd = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yezhuAnimEnd;
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
                Spine.AnimationState.TrackEntryDelegate entryDelegate = null;
                entryDelegate = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= entryDelegate;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L1XiongguoLiangxiang");
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "liangxiang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(yezhuAnimEnd);
                };
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(entryDelegate);
                // The object appears 0.2 s later, after the entrance animation has begun.
                DelayDo(new Action(() => { xiongguo_spine.transform.localPosition = new Vector3(0, 0, 0); }), 0.2f);
            }

            // The prologue wait runs only once and only outside PK mode; isPrologue stops Update
            // until the delayed start below clears it.
            if (!this.isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    t = 6f;
                    prologue();
                }
            }

            // After t seconds (1 s or 6 s) input opens and the stage is finished by
            // AfterGameInit(1).
            DelayDo(new Action(() =>
            {
                isPrologue = false;
                SetCanChoice();
                AfterGameInit(1);
            }), t);
        }

        /// <summary>
        /// Same sequence as StartGame1 with 12 spawns and 12 kills, without the prologue wait, and
        /// with input explicitly disabled during setup.
        /// </summary>
        public void StartGame2()
        {
            isGameOver = false;
            isPickOver = true;
            queueActions = new List<Action>();
            OtherEx.Clear();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            SetCannotChoice();
            xiongguo_spine.GetComponent<SkeletonGraphic>().DOFade(1f, 0f);
            minYezhuEnterTime = 2f;
            maxYezhuEnterTime = 4f;
            targetYezhuEnterTime = 0f;
            currentYezhuEnterTime = 0f;
            // Stage 2 limits: 12 spawns and 12 kills to clear.
            maxYezhuCount = 12;
            currentYezhuCount = 0;
            killCount = 0;
            maxKillCount = 12;
            health = 1;
            ShowNewList(true);
            isReIntroduce = false;
            PauseTip();
            if (playCount == 0)
            {
                playCount = 1;
                PlaySoundDetal();
            }

            float t = 1;
            if (this.isDeath)
            {
                this.isDeath = false;
                t = 6f;
                PlaySoundDetal();
                Spine.AnimationState.TrackEntryDelegate yezhuAnimEnd = null;
                yezhuAnimEnd = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yezhuAnimEnd;
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
                Spine.AnimationState.TrackEntryDelegate entryDelegate = null;
                entryDelegate = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= entryDelegate;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L1XiongguoLiangxiang");
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "liangxiang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(yezhuAnimEnd);
                };
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(entryDelegate);
                DelayDo(new Action(() => { xiongguo_spine.transform.localPosition = new Vector3(0, 0, 0); }), 0.2f);
            }

            DelayDo(new Action(() =>
            {
                isPrologue = false;
                SetCanChoice();
                AfterGameInit(2);
            }), t);
        }

        /// <summary>
        /// Same sequence as StartGame2 for stage 3.
        /// </summary>
        public void StartGame3()
        {
            isGameOver = false;
            isPickOver = true;
            queueActions = new List<Action>();
            OtherEx.Clear();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            SetCannotChoice();
            xiongguo_spine.GetComponent<SkeletonGraphic>().DOFade(1f, 0f);
            minYezhuEnterTime = 2f;
            maxYezhuEnterTime = 4f;
            targetYezhuEnterTime = 0f;
            currentYezhuEnterTime = 0f;
            // maxYezhuCount is 15 here, but Update caps spawns at maxKillCount, so 12 spawn; the
            // 15 only matters when StopAllYezhu writes it into currentYezhuCount.
            maxYezhuCount = 15;
            currentYezhuCount = 0;
            killCount = 0;
            maxKillCount = 12;
            health = 1;
            ShowNewList(true);
            isReIntroduce = false;
            PauseTip();
            if (playCount == 0)
            {
                playCount = 1;
                PlaySoundDetal();
            }

            float t = 1;
            if (this.isDeath)
            {
                this.isDeath = false;
                t = 6f;
                PlaySoundDetal();
                Spine.AnimationState.TrackEntryDelegate yezhuAnimEnd = null;
                yezhuAnimEnd = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= yezhuAnimEnd;
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
                Spine.AnimationState.TrackEntryDelegate entryDelegate = null;
                entryDelegate = delegate(Spine.TrackEntry entry)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= entryDelegate;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L1XiongguoLiangxiang");
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "liangxiang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(yezhuAnimEnd);
                };
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += new Spine.AnimationState.TrackEntryDelegate(entryDelegate);
                DelayDo(new Action(() => { xiongguo_spine.transform.localPosition = new Vector3(0, 0, 0); }), 0.2f);
            }

            DelayDo(new Action(() =>
            {
                isPrologue = false;
                SetCanChoice();
                AfterGameInit(3);
            }), t);
        }

        /// <summary>
        /// Clones the yezhu template into the same parent and starts the "moveStage1" state; every
        /// stage uses that same state.
        /// </summary>
        private void NewYezhu()
        {
            if (yezhus == null)
            {
                yezhus = new List<GameObject>();
            }

            GameObject yezhu = Instantiate(yezhu_spine, yezhu_spine.transform.parent);
            if (gameLayer == 1)
            {
                yezhu.GetComponent<Animator>().Play("moveStage1");
            }
            else if (gameLayer == 2)
            {
                yezhu.GetComponent<Animator>().Play("moveStage1");
            }
            else
            {
                yezhu.GetComponent<Animator>().Play("moveStage1");
            }

            yezhus.Add(yezhu);
        }

        /// <summary>
        /// Per-frame loop: pause handling, the spawn and re-introduction timers, arrow and Enter
        /// input, the idle hint timer, and finally one queued pick result.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and nothing else runs; the next unpaused frame
            // shows it again and restarts its animation.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }

            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            // isPrologue stops everything below, including input and the queue.
            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                // reIntroduceTime keeps the remainder after each 5 s period, so the clip repeats
                // on a steady 5 s beat.
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 5f)
                    {
                        reIntroduceTime -= 5f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }

                // The first spawn of a stage comes on the first frame, because
                // targetYezhuEnterTime starts at 0. After that each gap is a random 2–4 s, and
                // spawning stops once currentYezhuCount reaches maxKillCount.
                if (currentYezhuCount < maxKillCount)
                {
                    currentYezhuEnterTime += Time.deltaTime;
                    if (currentYezhuEnterTime > targetYezhuEnterTime)
                    {
                        NewYezhu();
                        currentYezhuCount++;
                        currentYezhuEnterTime = 0f;
                        targetYezhuEnterTime = UnityEngine.Random.Range(minYezhuEnterTime, maxYezhuEnterTime);
                    }
                }
            }

            // Input is read only while choosing is allowed and the player has not been hit.
            if (canChoice && health == 1)
            {
                Vector3 dir = Vector3.zero;
                // Keys pressed in the same frame add up, so up plus right searches diagonally.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    dir += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    dir += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    dir += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    dir += Vector3.left;
                }

                // Even when no slot lies in the pressed direction, the select sound plays and the
                // cursor is redrawn on the same slot.
                if (dir != Vector3.zero)
                {
                    GameObject o = GetNextInputObject(dir);
                    currentChoiceTarget = o;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(o);
                }

                // Every stage sends the confirm to OnChoiceGame1; the pick is recorded now and its
                // effect is queued.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    StopSoundDetal();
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
            else
            {
            }

            // The hint fires once per ReTip, after tipMaxTime (10 s) with no reset, and only while
            // the inherited isTips flag is on.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }

            // Only one queued action runs at a time. Clearing isPickOver here blocks the rest
            // until characterGunHit or a wrong pick sets it again; running an action also pauses
            // the instruction replay.
            if (isPickOver && queueActions != null && queueActions.Count > 0)
            {
                isReIntroduce = false;
                reIntroduceTime = 0f;
                isPickOver = false;
                Action stateMachine = queueActions[0];
                queueActions.RemoveAt(0);
                stateMachine();
            }
        }

        /// <summary>
        /// Turns off the hint timer, clears its state and stops any hint shown.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero and re-arms it to fire once.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Records a pick on a slot. A correct shape is removed from the answer lists and flies to
        /// xiongguoRealPosition, while a wrong one plays its error animation and counts an error.
        /// In both cases the follow-up goes onto queueActions.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // currentChoiceTarget has to be one of the buttons, since only they are keys in
            // buttonShapeMap.
            GameObject answer = buttonShapeMap[currentChoiceTarget];
            if (answer == null)
            {
                return;
            }

            // The slot is emptied whether the pick is right or wrong, so each slot can be used
            // only once per board.
            buttonShapeMap[currentChoiceTarget] = null;
            bool isCorrect = false;
            if (answerList.Contains(answer))
            {
                isCorrect = true;
                answerList.Remove(answer);
                gemotryButtons.Remove(answer);
                GameObject go = answer;
                // Shrinks to zero over 0.5 s while moving to the target in 0.3 s, and is destroyed
                // 1 s after the move ends.
                go.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                go.transform.DOMove(xiongguoRealPosition.transform.position, 0.3f).SetEase(Ease.OutQuad).OnComplete((() => Destroy(go, 1f)));
            }
            else
            {
                // The instruction clip replays after a wrong pick unless it is already playing.
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
                if (!SingletonMono<SoundMgr>.Instance.isPlaying(introduceString))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                }

                answer.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                errorCount++;
                Debug.Log("error");
            }

            // Runs later from Update. A correct pick plays the attack and schedules
            // characterGunHit after 0.7 s, which then releases the queue; a wrong pick releases
            // the queue directly unless the stage has ended.
            queueActions.Add(() =>
            {
                if (isCorrect)
                {
                    if (health != 0)
                    {
                        // The 0.5 s delay does nothing itself; it is stored so PlayEffectBeHit can
                        // destroy it.
                        spwanBulletPlayer = DelayDo(() => { }, 0.5f);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T19L1XiongguoGongji");
                        xiongguoAnim.SetAnimation(0, "gongji", false);
                        gunHit = DelayDo(() => { characterGunHit(); }, 0.7f);
                        Debug.Log("correct");
                    }

                    isGameStart = true;
                    // Once the sixth target is picked, answerList is empty and a new board of the
                    // same category is dealt.
                    CheckIfReBullet();
                    isReIntroduce = true;
                    reIntroduceTime = 0;
                    ReTip();
                }
                else
                {
                    if (!isGameOver)
                    {
                        isPickOver = true;
                    }
                    else
                    {
                        HideAllCursor();
                        SetCannotChoice();
                    }
                }
            });
        }

        /// <summary>
        /// Only turns input off.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        /// <summary>
        /// Only turns input off.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        /// <summary>
        /// Hides the single cursor and drops the reference, so Update stops reactivating it.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Ends a stage as a win: it stops spawns and input, records the result, shows "dui" after
        /// 1 s, and calls NextGame after 3.5 s (1 + 1.5 + 1).
        /// </summary>
        public void OnAnswerCorrect()
        {
            isGameOver = true;
            StopAllYezhu();
            SetCannotChoice();
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            isReIntroduce = false;
            reIntroduceTime = 0;
            HideAllCursor();
            // In PK mode the result is held for NextGame to report; otherwise the correct count
            // goes up and the replay flag is cleared so NextGame moves to the next stage.
            if (isPKModel)
            {
                this.PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }

            float t = 1f;
            DelayDo(() => { SingletonMono<SoundMgr>.Instance.PlayCorrect(); DoAndDelayShowGameObject(ox_spine, (() => { ox_spine.GetComponent<Animator>().Play("dui"); })); }, t);
            float t1 = 1.5f;
            DelayDo(() =>
            {
                // The fade-out is requested only when another stage follows and the game is not in
                // PK mode.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float t2 = 1f;
                DelayDo(() => { NextGame(); }, t2);
            }, t + t1);
        }

        public void DoGameFadeOut()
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
        }

        /// <summary>
        /// Ends a stage as a loss. It flags the entrance to replay, shows "cuo", and in normal mode
        /// fades everything at 1 s and destroys all yezhu clones at 1.5 s; NextGame follows at 4 s,
        /// or at 2 s in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            isGameOver = true;
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            isReIntroduce = false;
            reIntroduceTime = 0;
            HideAllCursor();
            // Clearing isGameStart stops spawning and the instruction replay in Update straight
            // away.
            isGameStart = false;
            this.isDeath = true;
            // Outside PK mode ReAnswer makes the coming NextGame replay this stage; in PK mode
            // NextGame reports a loss.
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, (() => { ox_spine.GetComponent<Animator>().Play("cuo"); }));
            float t = 4f;
            if (isPKModel)
            {
                t = 2f;
            }
            else
            {
                DelayDo(() => { PlayEffect(); }, 1f);
                // The clones are cleared and destroyed, yezhus is set to null (NewYezhu creates a
                // new list), and xiongguo_spine is moved off-screen so the replayed entrance
                // starts hidden.
                DelayDo(() =>
                {
                    foreach (var yezhu in yezhus)
                    {
                        if (yezhu != null)
                        {
                            yezhu.GetComponent<SkeletonGraphic>().Clear();
                            Destroy(yezhu);
                        }
                    }

                    yezhus = null;
                    xiongguo_spine.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                }, 1.5f);
            }

            DelayDo(() => { NextGame(); }, t);
        }

        /// <summary>
        /// Runs once when the idle hint timer expires; its stage branches are empty, so it only
        /// logs.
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

        private void StopTipContent()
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
        /// Resets g's skeleton to its setup pose and clears all animation tracks, but only when the
        /// skeleton is loaded.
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
        /// Returns true only for GamePlayModeEnum.Pk, and in that case stores the round index from
        /// PkQuestionMgr in pkRound; Review, DayTask, DayTaskRestart and any other mode return
        /// false.
        /// </summary>
        private bool IsPKMode()
        {
            var flag = false;
            if (!flag)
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

            pkRound = 3;
            return true;
        }
        
        /// <summary>
        /// Adds a new DelayPlayer to g on every call and passes it g's first recorded local
        /// position together with the action.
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

            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to g and passes the action on without any stored position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to this object for every delay and returns what its DelayDo
        /// returns, which callers keep so they can destroy it later.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }

        /// <summary>
        /// Undoes global side effects when the panel goes: the pause listener, a time scale left at
        /// 0 by a pause, and all DOTween tweens, not only this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnRegisterGetPauseEvent();
            Time.timeScale = 1;
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// Resets the navigation table; the layers are filled by AddCheckTargets.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Creates the layer list on first use and skips objects already in it, so no object is
        /// listed twice in one layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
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
        /// Removes the object only from the first layer found to contain it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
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
        /// Returns the layer target nearest to lastCheck, not counting lastCheck itself, or null
        /// when the layer holds only one target. The layer used is currentLayer, which must already
        /// be a key in the table.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> checksOfLayer = inputLayerChecks[currentLayer];
            float minSqrRange = float.MaxValue;
            GameObject choice = null;
            if (checksOfLayer.Count == 1)
            {
                choice = null;
            }
            else
            {
                foreach (var check in checksOfLayer)
                {
                    if (check != lastCheck)
                    {
                        Vector3 vec = check.transform.position - lastCheck.transform.position;
                        float sqrRange = Vector3.SqrMagnitude(vec);
                        if (sqrRange < minSqrRange)
                        {
                            minSqrRange = sqrRange;
                            choice = check;
                        }
                    }
                }
            }

            return choice;
        }

        /// <summary>
        /// Makes g the navigation origin and switches to the first layer that contains it.
        /// currentChoiceTarget is set to g even if no layer contains it, and then lastCheck and
        /// currentLayer stay as they were.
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
        /// Moves the choice to the target nearest lastCheck, highlights it and removes the old
        /// object from navigation. If nothing is found it returns null and currentChoiceTarget
        /// becomes null.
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
        /// Returns the layer 1 target closest to center's world position; if center is itself
        /// registered, it is returned with distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPosition = center.transform.position;
            float minSqrDistance = float.MaxValue;
            GameObject choice = null;
            List<GameObject> checksOfLayer1 = inputLayerChecks[1];
            foreach (var check in checksOfLayer1)
            {
                float sqrDistance = Vector3.SqrMagnitude(centerPosition - check.transform.position);
                if (sqrDistance < minSqrDistance)
                {
                    minSqrDistance = sqrDistance;
                    choice = check;
                }
            }

            return choice;
        }

        /// <summary>
        /// Steps the cursor to the nearest target that lies within angleOfCheck of the pressed
        /// direction as seen from lastCheck. If no target lies in that cone, lastCheck is returned
        /// unchanged, so pressing towards the grid edge keeps the cursor where it is.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            if (lastCheck == null)
            {
                lastCheck = toShowList[0];
                return lastCheck;
            }

            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> check = inputLayerChecks[currentLayer];
            // cos 22.5° ≈ 0.924, so a target is accepted only if the direction to it is within
            // 22.5° of the input. From the slot at (-200, 132), pressing right accepts (-68, 132)
            // with dot 1 and rejects (-68, 0), whose dot is about 0.707.
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minSqrRange = float.MaxValue;
            GameObject findObject = null;
            foreach (var target in check)
            {
                if (target != lastCheck)
                {
                    // Distances are measured in world space between the slots; among the targets
                    // in the cone the one with the smallest squared distance wins, so the adjacent
                    // slot beats farther ones in the same row.
                    Vector3 vectorToCheck = target.transform.position - lastCheck.transform.position;
                    Vector3 normalizeDirection = Vector3.Normalize(vectorToCheck);
                    float dotValue = Vector3.Dot(normalizeDirection, inputDirection);
                    if (dotValue > cosAngle)
                    {
                        float sqrRange = Vector3.SqrMagnitude(vectorToCheck);
                        if (sqrRange < minSqrRange)
                        {
                            minSqrRange = sqrRange;
                            findObject = target;
                        }
                    }
                }
            }

            if (findObject != null)
            {
                lastCheck = findObject;
            }

            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Fades this object and every remaining yezhu clone to transparent over 1 s; yezhus must
        /// not be null when it runs.
        /// </summary>
        public void PlayEffect()
        {
            xiongguo_spine.GetComponent<SkeletonGraphic>().DOFade(0f, 1f);
            foreach (var yezhu in yezhus)
            {
                if (yezhu != null)
                {
                    yezhu.GetComponent<SkeletonGraphic>().DOFade(0f, 1f);
                }
            }
        }

        /// <summary>
        /// Stores the callback and starts a coroutine that captures the screen at the end of the
        /// current frame.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        private IEnumerator caputureScreen()
        {
            // Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
            // completed frame.
            yield return new WaitForEndOfFrame();
            // A full-screen RGB24 texture without mipmaps; Apply uploads the read pixels before
            // the callback receives the texture.
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            this.onComplete(texture);
        }

        public void ClearEvents()
        {
        }

        /// <summary>
        /// After 0.7 s it cancels the pending attack delay, freezes all yezhu clones, plays the hit
        /// effect and animation, and on the first hit only sets health to 0 and ends the stage with
        /// OnAnswerError.
        /// </summary>
        public void CharacterSelfBeHit()
        {
            yezhuGongji = DelayDo(() =>
                {
                    // The pending characterGunHit delay is disabled and destroyed before the hit
                    // is shown.
                    if (this.gunHit != null)
                    {
                        this.gunHit.enabled = false;
                        Destroy(this.gunHit);
                    }

                    this.StopAllYezhu();
                    this.SetCannotChoice();
                    UnityEngine.Debug.Log("玩家被野猪攻击");
                    this.PlayEffectBeHit();
                    this.xiongguoAnim.SetAnimation(0, "beigongji", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T19L1XiongguoBeiGongji");
                    // The health check makes repeated hits in the same stage show the effect
                    // without calling OnAnswerError again.
                    if (health != 0)
                    {
                        health = 0;
                        OnAnswerError();
                    }
                },
                0.7f);
        }

        /// <summary>
        /// Stops spawning and freezes every live yezhu clone by disabling its Animator; clones
        /// whose BoxCollider is enabled also switch to a looping "daiji" animation.
        /// </summary>
        public void StopAllYezhu()
        {
            // currentYezhuCount becomes maxYezhuCount, which is never below maxKillCount, so
            // Update's spawn check fails for the rest of the stage.
            currentYezhuCount = maxYezhuCount;
            foreach (var t in yezhus)
            {
                if (t != null)
                {
                    t.GetComponent<Animator>().enabled = false;
                    BoxCollider b = t.GetComponent<BoxCollider>();
                    if (b != null && b.enabled)
                    {
                        t.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }
                }
            }
        }

        /// <summary>
        /// Counts one kill and ends the stage as a win once the count reaches maxKillCount while
        /// the player is unhurt; in stage 1 that is the 10th kill.
        /// </summary>
        public void CharacterKillAYezhu()
        {
            killCount++;
            if (killCount >= maxKillCount && health != 0)
            {
                UnityEngine.Debug.Log("过关");
                OnAnswerCorrect();
            }
        }
    }
}
