/*
 * Runs a three-stage arithmetic game. In each stage, three robots take turns showing a sum or a
 * difference and fire at the player character on a timer. The player moves between digit keys with
 * the arrow keys and confirms with Space or Enter. ShowTitle leads to NextGame, which steps
 * gameLayer and calls StartGame1, 2 or 3; after a staged walk-in these call AfterGameInit, whose
 * DoGameProgress builds the problem for the robot chosen by gameProgress. Update ticks
 * SDelayPlayer and the tip and fire timers, and routes key presses to OnChoiceGame1, which judges
 * the answer when the attack lands.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Solraro;
namespace ETHotfix
{
    public class GamePrimaryT29L2 : GameBasePanel
    {
        /// <summary>
        /// Clip key for the game-name voice that ShowTitle plays together with the title.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT29L2";

        /// <summary>
        /// 游戏开始的语音
        /// </summary>
        private string gameIntroduceString = "PrimaryIntroduceT29L2";

        /// <summary>
        /// 可选择的物体
        /// </summary>
        private string choiceObjectString = "T7L4ChoiceItem";

        /// <summary>
        /// Title panel, shown for the first 4 seconds and then swapped for gameContent by
        /// ShowTitle.
        /// </summary>
        public GameObject title;

        public GameObject gameContent;

        /// <summary>
        /// The single cursor that HightLightTarget moves onto the selected key; Update hides it
        /// while the game is paused and shows it again afterwards.
        /// </summary>
        public GameObject cursor1;

        /// <summary>
        /// Result marker: OnAnswerCorrect plays its "dui" state and OnAnswerError its "cuo" state,
        /// and Start gives its two child images their own UI shaders.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Only checked in Start for a MaskArea2 component, with an error logged when it is absent.
        /// </summary>
        public GameObject particleArea;

        /// <summary>
        /// Ancestor Canvas cached by getCanvas on first use.
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// Pause handler registered in Start; it sets Time.timeScale to 0 on pause and back to 1 on
        /// resume.
        /// </summary>
        private System.Action<bool> onpauseEvent;

        /// <summary>
        /// The three robots are fought in order: gameProgress 0, 1 and 2 select jixiebing1,
        /// jixiebing2 and jixiebing3 in DoGameProgress, SpwanBullet and the attack code.
        /// </summary>
        public GameObject jixiebing1;

        public GameObject jixiebing2;

        public GameObject jixiebing3;

        /// <summary>
        /// Instance ID of the player character used in the current stage, set by each StartGame
        /// method.
        /// </summary>
        public int playerID;

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Spine completion callback that returns the current stage's character to its looping
        /// "daiji" animation after a hit; every caller removes it from the AnimationState before
        /// adding it to a new track entry, so it is not stacked.
        /// </summary>
        private Spine.AnimationState.TrackEntryDelegate beattack;


        /// <summary>
        /// Current stage: 1, 2 or 3 selects the character and the robot fire interval; in normal
        /// mode NextGame raising it to 4 ends the game through GameOverSendScore.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Timer behind most delayed steps in this class; it advances only from Update, after the
        /// pause check, so pending steps wait while the game is paused.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        /// <summary>
        /// Seconds without a key choice before DoTipContent pulses a hint key.
        /// </summary>
        private float tipMaxTime = 10f;
        /// <summary>
        /// Seconds between robot shots; DoGameProgress sets 1.4, 1.136 or 0.9 for stages 1 to 3, so
        /// the robots fire faster in later stages.
        /// </summary>
        private float maxAttackTime = 1.4f;

        #region layer的区别

        /// <summary>
        /// Key into inputLayerChecks for cursor navigation; it stays -1 until SetDefaultInputObject
        /// finds the layer that holds the default key.
        /// </summary>
        private int currentLayer = -1;

        #endregion

        /// <summary>
        /// Digits typed so far for the current problem; emptied by the clear key, after a wrong
        /// answer and when a new problem is built.
        /// </summary>
        private string choiceContext = string.Empty;

        /// <summary>
        /// 是否播放序幕
        /// </summary>
        private bool playPrologue = true;

        /// <summary>
        /// 机械兵拿吉士喷人的血量
        /// </summary>
        private int health = 22;



        /// <summary>
        /// 再听一遍的语音
        /// </summary>
        private string introduceString = string.Empty;

        Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PK outcome, set by OnAnswerCorrect or OnAnswerError and passed to PkQuestionMgr by the
        /// second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// When set, NextGame goes through RestartGame for the current stage instead of advancing.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// Whether the idle-tip timer runs; PauseTip clears it and ReTip sets it.
        /// </summary>
        private bool tip;

        /// <summary>
        /// Set once the tip has fired, so Update stops counting until ReTip or PauseTip resets it;
        /// this makes the tip fire at most once per ReTip.
        /// </summary>
        private bool doTip;

        /// <summary>
        /// Seconds counted toward tipMaxTime since the last ReTip.
        /// </summary>
        private float tipCurrentTime;

        /// <summary>
        /// Half-angle in degrees of the cone searched by GetNextInputObject; 60 degrees gives a
        /// dot-product threshold of cos 60° = 0.5.
        /// </summary>
        private float angleOfCheck = 60;

        /// <summary>
        /// In PK mode the first NextGame plays a stage and sets this flag; the next NextGame
        /// reports the result instead of playing again.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Robot firing gate; a wrong answer clears it for 0.3 seconds, and Update retries every
        /// frame until it is set again.
        /// </summary>
        private bool canShot = true;



        /// <summary>
        /// Keys in a fixed order: index 0 is the clear key and index n + 1 is the key for digit n,
        /// which OnChoiceGame1 and DoTipContent both rely on.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// Key under the cursor; Space or Enter passes it to OnChoiceGame1.
        /// </summary>
        private GameObject currentChoiceTarget;

        /// <summary>
        /// Cursor currently in use; null after HideAllCursor, which also stops Update from toggling
        /// it.
        /// </summary>
        private GameObject currentCursor;

        #region Duang

        /// <summary>
        /// Robot carrying the current problem, chosen in DoGameProgress from gameProgress.
        /// </summary>
        private GameObject targetEnemy;

        /// <summary>
        /// Seconds since the last robot shot, compared with maxAttackTime in Update.
        /// </summary>
        private float currentAttackTime = 0f;

        /// <summary>
        /// Sprite source for the plus sign in the robot's problem box.
        /// </summary>
        public Texture2D jiaTexture;

        /// <summary>
        /// Sprite source for the minus sign in the robot's problem box.
        /// </summary>
        public Texture2D jianTexture;
        /// <summary>
        /// Expected answer: z for an addition problem, x for a subtraction problem.
        /// </summary>
        private int targetAnswer;
        /// <summary>
        /// Looping scale pulse on the hinted key; each stop rewinds it to its start before killing
        /// it, so the key returns to its normal scale.
        /// </summary>
        private Tweener tipAction;
        /// <summary>
        /// Problem kind drawn in DoGameProgress: 1 gives an addition, 0 a subtraction.
        /// </summary>
        private int byz;

        #endregion

        #region Yali

        /// <summary>
        /// Local start point of the stage 2 lightning; remap maps a robot at this x to a scale of
        /// 0.
        /// </summary>
        private Vector3 yaliAttackPosX = new Vector3(-436f, -46.5f, 0f);
        /// <summary>
        /// Local point that remap maps to scale 1, so a robot standing at this x gets a lightning
        /// of full length.
        /// </summary>
        private Vector3 yaliAttackPosY = new Vector3(403f, -47f, 0f);

        #endregion

        /// <summary>
        /// Answer box, shown by DoGameProgress and hidden by DoGameFadeOut.
        /// </summary>
        public GameObject huidakuang;

        /// <summary>
        /// Answer display used when the answer has one digit.
        /// </summary>
        public GameObject answerLine1;

        /// <summary>
        /// Answer display used when the answer has two digits.
        /// </summary>
        public GameObject answerLine2;

        /// <summary>
        /// Whichever of answerLine1 or answerLine2 shows the typed digits for the current problem.
        /// </summary>
        private GameObject targetAnswerLine;

        /// <summary>
        /// Alpha pulses on the images of targetAnswerLine; killed and rebuilt for every problem so
        /// old loops do not stack.
        /// </summary>
        private List<Tweener> answerlineFadeTween;

        /// <summary>
        /// Explosion effect moved onto a robot destroyed by a right answer and hidden 1.5 seconds
        /// later.
        /// </summary>
        public GameObject baozhaTexiao;

        /// <summary>
        /// Player character for stage 1, which attacks with a cloned bullet.
        /// </summary>
        public GameObject xiongguo_spine;

        /// <summary>
        /// Player character for stage 2, which attacks with the stretched yaliBullet.
        /// </summary>
        public GameObject yali_spine;

        /// <summary>
        /// Player character for stage 3, which jumps next to the robot and back.
        /// </summary>
        public GameObject hutao_spine;

        /// <summary>
        /// When set, Update returns right after ticking SDelayPlayer, so no timers or input run;
        /// Start clears it.
        /// </summary>
        private bool isPrologue;

        /// <summary>
        /// Index 0 of toShowList; choosing it empties the typed digits.
        /// </summary>
        public GameObject qingchuButton;

        public GameObject button0;

        public GameObject button1;

        public GameObject button2;

        public GameObject button3;

        public GameObject button4;

        public GameObject button5;

        public GameObject button6;

        public GameObject button7;

        public GameObject button8;

        public GameObject button9;

        /// <summary>
        /// Keypad panel, parked at y -437 and slid up to -290 when a stage's first problem is about
        /// to begin.
        /// </summary>
        public GameObject tiban;

        /// <summary>
        /// Health panel, parked at x -688 and slid in to x -600.
        /// </summary>
        public GameObject shengmingBan;

        /// <summary>
        /// Health markers; every StartGame shows them all and ReduceHealth hides one per hit.
        /// </summary>
        public List<GameObject> shengmings;

        /// <summary>
        /// Index 0 to 2 of the robot being fought; each right answer raises it until the third
        /// robot falls.
        /// </summary>
        private int gameProgress;

        /// <summary>
        /// Per robot, true once it has been destroyed; its pending shots and its return to idle are
        /// then skipped.
        /// </summary>
        private Dictionary<GameObject, bool> jixiebingStates;

        /// <summary>
        /// Per robot, the hidden template cloned for attack 1.
        /// </summary>
        private Dictionary<GameObject, GameObject> zidan1s;

        /// <summary>
        /// Per robot, the hidden template cloned for attack 2.
        /// </summary>
        private Dictionary<GameObject, GameObject> zidan2s;

        public GameObject jixiebing1zidan1;

        public GameObject jixiebing1zidan2;

        public GameObject jixiebing2zidan1;

        public GameObject jixiebing2zidan2;

        public GameObject jixiebing3zidan1;

        public GameObject jixiebing3zidan2;

        /// <summary>
        /// Operands drawn by DoGameProgress: x and y are 5 to 19 and z is their sum.
        /// </summary>
        private int x;

        private int y;

        private int z;

        private int currentAttackCount;

        /// <summary>
        /// World position of the stage 3 character after its walk-in; robot shots aim here even
        /// while the character is jumping.
        /// </summary>
        private Vector3 hutaoRealPosition;
        /// <summary>
        /// Local form of the same resting point, used for the flight time of stage 3 shots.
        /// </summary>
        private Vector3 hutaoRealRelaPosition;
        /// <summary>
        /// Turns on the periodic replay of introduceString in Update; each StartGame clears it.
        /// </summary>
        private bool isReIntroduce;

        private float reIntroduceTime;

        /// <summary>
        /// True while a problem is live: robot fire, the tip timer and ReduceHealth act only then.
        /// DoGameProgress sets it, and a kill or the player's death clears it.
        /// </summary>
        [HideInInspector]
        public bool isGameStart;

        /// <summary>
        /// Hidden template cloned for each stage 1 shot.
        /// </summary>
        public GameObject xiongguoBulletPreset;

        /// <summary>
        /// Single lightning object reused for every stage 2 attack and parked far off-screen after
        /// each one.
        /// </summary>
        public GameObject yaliBullet;

        /// <summary>
        /// True for 0.5 seconds after the player attacks; ReduceHealth still takes health during
        /// that time but skips the hit animation and voice.
        /// </summary>
        private bool isPlayerShot;

        /// <summary>
        /// Gates cursor movement and answer submission in Update.
        /// </summary>
        private bool canChoice;

        /// <summary>
        /// Stage the PK round plays, read from PkQuestionMgr in IsPKMode; any value other than 1 or
        /// 2 plays stage 3.
        /// </summary>
        private int pkRound;

        /// <summary>
        /// Result of IsPKMode, cached once in Start.
        /// </summary>
        private bool isPKModel;
        /// <summary>
        /// Local position recorded the first time each object is passed to
        /// DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Navigable keys grouped by layer number; the StartGame methods put every key in layer 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Key the cursor last settled on; GetNextInputObject searches outward from it.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Plays the introduction clip if a sound manager exists; the StartGame methods and
        /// RestartGame call it, and StopSoundDetal ends it.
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
        /// Stops the clip that PlaySoundDetal started; called when a robot falls and when a stage
        /// ends.
        /// </summary>
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }
        /// <summary>
        /// Walks up the parents to the first one with a Canvas and caches it. The panel must sit
        /// below a Canvas, because the loop ends only when it finds one.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                var p = this.gameObject.transform.parent;
                while (true)
                {
                    if (p.GetComponent<Canvas>() != null)
                    {

                        break;
                    }
                    p = p.transform.parent;
                }
                canvas = p.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }
        void FullScreenTarget(GameObject g)
        {
            var t = g.GetComponent<RectTransform>();
            // Sizes g to the screen in canvas units; for example, a 1920 by 1080 screen with scale
            // factor 2 gives a size delta of 960 by 540.
            t.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        protected override void Start()
        {
            // The callback reads gameLayer when the hit animation ends, not when it was attached;
            // any layer other than 1 or 2 falls through to the stage 3 character.
            beattack = delegate (Spine.TrackEntry e)
            {
                if (gameLayer == 1)
                {
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                else if (gameLayer == 2)
                {
                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                else
                {
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
            };
            // The keypad and health panels start off-screen; the StartGame methods slide them in.
            tiban.transform.localPosition = new Vector3(0, -437f, 0);
            shengmingBan.transform.localPosition = new Vector3(-688f, 151f, 0f);
            // A fresh timer; Update ticks it on each unpaused frame.
            SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>() == null)
            {

                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // The tick and cross images of the result marker each get their own UI shader.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Pausing sets timeScale to 0, which freezes Time.deltaTime and scaled tweens;
            // resuming restores normal speed.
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
            // The handlers and panel positions are set up before base.Start runs.
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            InitLayerChecks();
            // In PK mode this also sets pkRound, which the first NextGame call needs, so it must
            // run before ShowTitle.
            isPKModel = IsPKMode();
            ShowTitle();
        }
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// Starts the looping background music at volume 0.48 and the game-name voice. After 4
        /// seconds it swaps the title for the game content and starts the first stage through
        /// NextGame.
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
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            }

            SDelayPlayer.DelayDo(delegate
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            },
                          4.0f);
        }

        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// Decides what follows the title or a finished stage. A pending ReAnswer goes through
        /// RestartGame. Otherwise, normal mode raises gameLayer and starts stages 1 to 3 in turn,
        /// ending the game at 4. PK mode plays the single stage chosen by pkRound on its first call
        /// and reports a win or loss on its second call.
        /// </summary>
        public void NextGame()
        {
            // The cursor map is rebuilt for every stage.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // A running tip timer restarts from zero for the new stage.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (!isPKModel)
                {
                    // For example, after stage 2 ends gameLayer goes from 2 to 3 and StartGame3
                    // runs; OnAnswerError lowers gameLayer before calling here, so the same stage
                    // repeats instead.
                    gameLayer += 1;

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
                else
                {
                    if (!playedPK)
                    {
                        playedPK = true;

                        #region do begin

                        // The stage is chosen by pkRound rather than by stepping gameLayer, and
                        // gameLayer is set to match so the per-stage code picks the right
                        // character.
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

                        #endregion

                    }
                    else
                    {
                        // Second PK call: the stage has already ended, so only its result is
                        // passed on.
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
            }
        }

        /// <summary>
        /// Restarts play in the current stage: the introduction clip plays again, tips restart, and
        /// AfterGameInit with continueGame true keeps the cursor on its current key while
        /// DoGameProgress draws a new problem for the current robot.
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
        /// Moves the single cursor onto the key and makes that key the current choice. The cursor
        /// is placed at the key's world position and then shifted by 50 and -70 in local units. The
        /// confirm sound plays only when playEffectChoice is set.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
            }
            else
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
            currentCursor.transform.localPosition += new Vector3(50f, -70f, 0);
            // Restarts the cursor's animation on every move.
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
        }

        #region Duang
        /// <summary>
        /// Builds the problem for the robot selected by gameProgress and readies the answer
        /// display. For example, x = 7 and y = 12 give z = 19. With byz 1 the box shows 7 + 12 and
        /// expects 19, using the two-digit line. With byz 0 it shows 19 - 12 and expects 7, using
        /// the one-digit line. It ends by setting the fire interval for the stage and marking the
        /// problem live.
        /// </summary>
        public void DoGameProgress()
        {
            targetEnemy = null;
            if (gameProgress == 0)
            {
                targetEnemy = jixiebing1;
            }
            else if (gameProgress == 1)
            {
                targetEnemy = jixiebing2;
            }
            else
            {
                targetEnemy = jixiebing3;
            }
            // Random.Range on ints excludes its maximum, so x and y are 5 to 19 and z is 10 to 38;
            // a subtraction answer therefore stays positive.
            x = Random.Range(5, 20);
            y = Random.Range(5, 20);
            z = x + y;
            byz = Random.Range(0, 2);
            if (byz == 1)
            {
                targetAnswer = z;
                // The problem box fills in 1 second later; the delayed step reads targetEnemy, x,
                // y and z when it runs.
                SDelayPlayer.DelayDo(() =>
                {
                Image ji = targetEnemy.transform.Find("kuang/jiajian").GetComponent<Image>();
                ji.sprite = Sprite.Create(jiaTexture, new Rect(0, 0, jiaTexture.width, jiaTexture.height), new Vector2(0.5f, 0.5f));
                ji.SetNativeSize();
                targetEnemy.transform.Find("kuang/Text1").GetComponent<Text>().text = x.ToString();
                targetEnemy.transform.Find("kuang/Text2").GetComponent<Text>().text = y.ToString();
                targetEnemy.transform.Find("kuang").gameObject.SetActive(true);
                    targetAnswerLine.GetComponentInChildren<Text>().text = string.Empty;
                }, 
    1.0f);

            }
            else
            {
                targetAnswer = x;
                SDelayPlayer.DelayDo(() =>
                {
                Image ji = targetEnemy.transform.Find("kuang/jiajian").GetComponent<Image>();
                ji.sprite = Sprite.Create(jianTexture, new Rect(0, 0, jianTexture.width, jianTexture.height), new Vector2(0.5f, 0.5f));
                ji.SetNativeSize();
                targetEnemy.transform.Find("kuang/Text1").GetComponent<Text>().text = z.ToString();
                targetEnemy.transform.Find("kuang/Text2").GetComponent<Text>().text = y.ToString();
                targetEnemy.transform.Find("kuang").gameObject.SetActive(true);
                    targetAnswerLine.GetComponentInChildren<Text>().text = string.Empty;
                }, 
                    1.0f);
            }

            // Loops from the previous problem are killed first so the images do not carry several
            // pulses at once.
            if (answerlineFadeTween != null)
            {
                for (int i = 0; i < answerlineFadeTween.Count; i++)
                {
                    answerlineFadeTween[i].Kill();
                }
            }
            answerlineFadeTween = new List<Tweener>();
            // A sum is at least 10 and so uses answerLine2, while a subtraction answer of 5 to 19
            // can use either line.
            if (targetAnswer >= 10)
            {
                answerLine1.SetActive(false);
                answerLine2.SetActive(true);
                targetAnswerLine = answerLine2;
            }
            else
            {
                answerLine1.SetActive(true);
                answerLine2.SetActive(false);
                targetAnswerLine = answerLine1;
            }
            targetAnswerLine.GetComponent<Text>().text = string.Empty;
            Image[] ig = targetAnswerLine.GetComponentsInChildren<Image>();
            foreach (var i in ig)
            {
                i.color = new Color(i.color.r, i.color.g, i.color.b, 1.0f);
                // Each image starts opaque and fades to alpha 0.5 and back once a second,
                // endlessly, until the next problem kills the tween.
                answerlineFadeTween.Add(i.DOFade(0.5f, 1.0f).SetLoops(-1, LoopType.Yoyo));
            }
            // Restarting the fire timer gives the player one full interval before the first shot
            // at this problem.
            currentAttackTime = 0f;

            if (gameLayer == 1)
            {
                maxAttackTime = 1.4f;
            }
            else if (gameLayer == 2)
            {
                maxAttackTime = 1.136f;
            }
            else if (gameLayer == 3)
            {
                maxAttackTime = 0.9f;
            }

            choiceContext = string.Empty;
            // From here the robot fires and hits count; input is enabled separately, at the end of
            // AfterGameInit.
            isGameStart = true;
            canShot = true;
            isPlayerShot = false;
            huidakuang.SetActive(true);
        }

        #endregion
        /// <summary>
        /// Builds the next problem, restarts the tip timer and places the cursor. A fresh stage
        /// starts on toShowList[1], the key for digit 0, while a continuing one keeps the key
        /// already chosen. The parameter shadows the field and only picks a branch, and the three
        /// branches act alike; DoGameProgress reads the field gameLayer.
        /// </summary>
        public void AfterGameInit(int gameLayer,
                                  bool continueGame = false)
        {
            DoGameProgress();
            ReTip();

            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 2)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 3)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[1]);
                    HightLightTarget(toShowList[1], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }

            // Input is enabled last, once the problem and cursor are ready.
            SetCanChoice();
        }

        /// <summary>
        ///洗牌 
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <returns></returns>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Shuffles gameObjects into toShowList, then places the shuffled objects on the
            // original slot positions, so the slots stay put but their contents change. The list
            // passed in ends empty, because each pick is removed from it.
            List<Vector3> timeReductPositions = new List<Vector3>();

            foreach (var g in gameObjects)
            {
                timeReductPositions.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();

            // i is lowered and raised on each pass, so it stays 0 while j counts down from the
            // item count to 0; with 3 items the picks come from 3, then 2, then 1 remaining items.
            for (int j = gameObjects.Count,
                     i = 0; i < j; j--, i--, i++)
            {
                int r = Random.Range(0, j);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
            }

            // Slot k takes the k-th drawn object; for example, the first object drawn moves to
            // where the list's first object stood.
            for (int k = 0; k < timeReductPositions.Count; k++)
            {
                toShowList[k].transform.position = timeReductPositions[k];

            }
        }

        private void prologue()
        {

        }

        /// <summary>
        /// Applies one hit to the player, but only while a problem is live. Health drops by one and
        /// the marker at the new value is hidden, so 22 becomes 21 and hides shengmings[21]. Unless
        /// the player is mid-attack, the character plays "beigongji" with one of four hurt voices.
        /// At zero, input locks, the death animation and voice play, and the stage ends through
        /// OnAnswerError.
        /// </summary>
        public void ReduceHealth()
        {
            if (isGameStart)
            {
                health -= 1;
                // The guard keeps the marker index in range once health has fallen below zero.
                if (health >= 0)
                {
                    shengmings[health].SetActive(false);
                    if (!isPlayerShot)
                    {
                        if (gameLayer == 1)
                        {
                            // The callback is detached before the new "beigongji" entry adds it,
                            // so a quick second hit does not leave it attached twice.
                            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;

                            // Random.Range(0, 4) picks one of the four clip suffixes 0 to 3; the
                            // voice is skipped while the character's own attack sound is playing.
                            int r = UnityEngine.Random.Range(0, 4);
                            if (SingletonMono<SoundMgr>.Instance != null && !SingletonMono<SoundMgr>.Instance.isPlaying("T29L2XiongguoJiguang"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2XGSS" + r);
                            }
                            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false).Complete += beattack;



                        }
                        else if (gameLayer == 2)
                        {
                            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;

                            int r = UnityEngine.Random.Range(0, 4);
                            if (SingletonMono<SoundMgr>.Instance != null && !SingletonMono<SoundMgr>.Instance.isPlaying("T29L2YaliShandian"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2YLSS" + r);
                            }

                            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false).Complete += beattack;
                        }
                        else
                        {
                            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;

                            int r = UnityEngine.Random.Range(0, 4);
                            if (SingletonMono<SoundMgr>.Instance != null && !SingletonMono<SoundMgr>.Instance.isPlaying("T29L2HutaoGongji"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2HTSS" + r);
                            }

                            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false).Complete += beattack;
                        }
                    }

                }
                // Death: the current character plays "siwang" without the idle callback, so it
                // stays on its death pose.
                if (health == 0)
                {
                    SetCannotChoice();
                    if (gameLayer == 1)
                    {
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2XiongguoSiwang");
                        }
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                    }
                    else if (gameLayer == 2)
                    {
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2YaliSiwang");
                        }
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                    }
                    else
                    {
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2HutaoSiwang");
                        }
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                    }
                    // Clearing isGameStart stops robot fire, the tip timer and further hits before
                    // OnAnswerError runs its delayed result steps.
                    isGameStart = false;
                    OnAnswerError();
                }
            }
        }

        #region X

        /// <summary>
        /// Stages stage 1. The robots start beyond the right edge and walk in over 4 seconds (v *
        /// 2), and the character walks in over 2 seconds with a looping footstep clip that stops on
        /// arrival. After 4 seconds the keypad list is rebuilt, the panels slide in over 1 second,
        /// and only then are gameProgress and health reset and the first problem built.
        /// </summary>
        public void StartGame1()
        {

            // Health markers are shown here, but health itself is reset only when the keypad
            // arrives; isGameStart is false in between, so no hit can land first.
            currentAttackCount = 3;
            foreach (var s in shengmings)
            {
                s.SetActive(true);
            }

            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();


            float xiongguoAnimation = 0;
            {
                tiban.transform.localPosition = new Vector3(0, -437f, 0);
                jixiebing1.transform.localPosition = new Vector3(832, -154f, 0);
                jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing2.transform.localPosition = new Vector3(954, -89, 0);
                jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing3.transform.localPosition = new Vector3(1089, -173f, 0);
                jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing1.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing2.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing3.transform.Find("kuang").gameObject.SetActive(false);
                float v = 2.0f;
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2JixiebingZoulu");
                }
                jixiebing1.transform.DOLocalMove(new Vector3(235f, -148, 0), v * 2).SetEase(Ease.Linear);
                jixiebing2.transform.DOLocalMove(new Vector3(357, -83, 0), v * 2).SetEase(Ease.Linear);
                // The robots switch to idle together when the last one arrives; all three moves
                // share the same 4-second duration.
                jixiebing3.transform.DOLocalMove(new Vector3(492, -167f, 0), v * 2).SetEase(Ease.Linear).OnComplete(delegate
                {
                    jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });

            }

            // Fresh per-stage state: every robot is alive again, paired with its two shot
            // templates.
            jixiebingStates = new Dictionary<GameObject, bool>();
            jixiebingStates.Add(jixiebing1, false);
            jixiebingStates.Add(jixiebing2, false);
            jixiebingStates.Add(jixiebing3, false);

            zidan1s = new Dictionary<GameObject, GameObject>();
            zidan2s = new Dictionary<GameObject, GameObject>();
            zidan1s.Add(jixiebing1, jixiebing1zidan1);
            zidan1s.Add(jixiebing2, jixiebing2zidan1);
            zidan1s.Add(jixiebing3, jixiebing3zidan1);

            zidan2s.Add(jixiebing1, jixiebing1zidan2);
            zidan2s.Add(jixiebing2, jixiebing2zidan2);
            zidan2s.Add(jixiebing3, jixiebing3zidan2);

            #region duang

            {
                xiongguo_spine.transform.localPosition = new Vector3(-750, -123, 0);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2RenwuZoulu", true);
                }
                // Moves the character 300 local units right in 2 seconds; the looping footstep
                // clip is stopped on arrival.
                xiongguo_spine.transform.DOLocalMove(new Vector3(-450, -123, 0), 2.0f).SetEase(Ease.Linear).OnComplete(delegate
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T29L2RenwuZoulu");
                    }
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
                playerID = xiongguo_spine.GetInstanceID();
            }

            #endregion

            // The keypad comes up after 4 seconds, the same time the robots take to arrive.
            SDelayPlayer.DelayDo(delegate
            {
                InitLayerChecks();
                // The fixed key order gives the index rule that OnChoiceGame1 and DoTipContent
                // rely on: clear key first, then digits 0 to 9.
                toShowList = new List<GameObject>()
                {
                    qingchuButton,
                    button0,
                    button1,
                    button2,
                    button3,
                    button4,
                    button5,
                    button6,
                    button7,
                    button8,
                    button9
                };

                List<GameObject> ss = new List<GameObject>();
                ss.AddRange(toShowList.ToArray());
                // All keys go into layer 1, which the cursor navigation then searches.
                AddCheckTargets(ss, 1);
                shengmingBan.transform.DOLocalMove(new Vector3(-600f, 151f, 0f), 1f);
                tiban.transform.DOLocalMove(new Vector3(0f, -290f, 0), 1.0f).OnComplete(delegate
                {
                    gameProgress = 0;
                    health = 22;
                    // The first problem is built only after the keypad finishes sliding in.
                    AfterGameInit(1, false);

                });;

            }, 4.0f);
        }

        #endregion

        #region 鸭哩

        /// <summary>
        /// Same staging as StartGame1, but with the stage 2 character; the first problem comes from
        /// AfterGameInit(1, false), whose branches all act alike.
        /// </summary>
        public void StartGame2()
        {
            currentAttackCount = 3;
            foreach (var s in shengmings)
            {
                s.SetActive(true);
            }
            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();

            float jixiebingAnimation = 0;
            {
                tiban.transform.localPosition = new Vector3(0, -437f, 0);
                jixiebing1.transform.localPosition = new Vector3(832, -154f, 0);
                jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing2.transform.localPosition = new Vector3(954, -89, 0);
                jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing3.transform.localPosition = new Vector3(1089, -173f, 0);
                jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing1.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing2.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing3.transform.Find("kuang").gameObject.SetActive(false);
                float v = 2.0f;
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2JixiebingZoulu");

                }
                jixiebing1.transform.DOLocalMove(new Vector3(235f, -148, 0), v * 2).SetEase(Ease.Linear);
                jixiebing2.transform.DOLocalMove(new Vector3(357, -83, 0), v * 2).SetEase(Ease.Linear);
                jixiebing3.transform.DOLocalMove(new Vector3(492, -167f, 0), v * 2).SetEase(Ease.Linear).OnComplete(delegate
                {
                    jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });

            }



            jixiebingStates = new Dictionary<GameObject, bool>();
            jixiebingStates.Add(jixiebing1, false);
            jixiebingStates.Add(jixiebing2, false);
            jixiebingStates.Add(jixiebing3, false);

            zidan1s = new Dictionary<GameObject, GameObject>();
            zidan2s = new Dictionary<GameObject, GameObject>();
            zidan1s.Add(jixiebing1, jixiebing1zidan1);
            zidan1s.Add(jixiebing2, jixiebing2zidan1);
            zidan1s.Add(jixiebing3, jixiebing3zidan1);

            zidan2s.Add(jixiebing1, jixiebing1zidan2);
            zidan2s.Add(jixiebing2, jixiebing2zidan2);
            zidan2s.Add(jixiebing3, jixiebing3zidan2);

            #region duang

            {
                yali_spine.transform.localPosition = new Vector3(-750, -123, 0);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2RenwuZoulu", true);
                }
                yali_spine.transform.DOLocalMove(new Vector3(-450, -123, 0), 2.0f).SetEase(Ease.Linear).OnComplete(delegate
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T29L2RenwuZoulu");
                    }
                    yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
                playerID = yali_spine.GetInstanceID();
            }

            #endregion

            SDelayPlayer.DelayDo(delegate
            {
                InitLayerChecks();
                toShowList = new List<GameObject>()
                {
                    qingchuButton,
                    button0,
                    button1,
                    button2,
                    button3,
                    button4,
                    button5,
                    button6,
                    button7,
                    button8,
                    button9
                };

                List<GameObject> ss = new List<GameObject>();
                ss.AddRange(toShowList.ToArray());
                AddCheckTargets(ss, 1);
                shengmingBan.transform.DOLocalMove(new Vector3(-600f, 151f, 0f), 1f);
                tiban.transform.DOLocalMove(new Vector3(0f, -290f, 0), 1.0f).OnComplete(delegate
                {
                    gameProgress = 0;
                    health = 22;
                    AfterGameInit(1, false);

                });;

            }, 4.0f);

        }

        #endregion

        #region 胡桃

        /// <summary>
        /// Same staging as StartGame1, but with the stage 3 character, whose resting position is
        /// also recorded when it arrives.
        /// </summary>
        public void StartGame3()
        {
            currentAttackCount = 3;
            foreach (var s in shengmings)
            {
                s.SetActive(true);
            }

            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();

            float hutaoAnima = 0;
            {
                tiban.transform.localPosition = new Vector3(0, -437f, 0);
                jixiebing1.transform.localPosition = new Vector3(832, -154f, 0);
                jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing2.transform.localPosition = new Vector3(954, -89, 0);
                jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing3.transform.localPosition = new Vector3(1089, -173f, 0);
                jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                jixiebing1.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing2.transform.Find("kuang").gameObject.SetActive(false);
                jixiebing3.transform.Find("kuang").gameObject.SetActive(false);
                float v = 2.0f;
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2JixiebingZoulu");
                }
                jixiebing1.transform.DOLocalMove(new Vector3(235f, -148, 0), v * 2).SetEase(Ease.Linear);
                jixiebing2.transform.DOLocalMove(new Vector3(357, -83, 0), v * 2).SetEase(Ease.Linear);
                jixiebing3.transform.DOLocalMove(new Vector3(492, -167f, 0), v * 2).SetEase(Ease.Linear).OnComplete(delegate
                {
                    jixiebing1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    jixiebing3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });

            }

            jixiebingStates = new Dictionary<GameObject, bool>();
            jixiebingStates.Add(jixiebing1, false);
            jixiebingStates.Add(jixiebing2, false);
            jixiebingStates.Add(jixiebing3, false);

            zidan1s = new Dictionary<GameObject, GameObject>();
            zidan2s = new Dictionary<GameObject, GameObject>();
            zidan1s.Add(jixiebing1, jixiebing1zidan1);
            zidan1s.Add(jixiebing2, jixiebing2zidan1);
            zidan1s.Add(jixiebing3, jixiebing3zidan1);

            zidan2s.Add(jixiebing1, jixiebing1zidan2);
            zidan2s.Add(jixiebing2, jixiebing2zidan2);
            zidan2s.Add(jixiebing3, jixiebing3zidan2);

            #region duang

            {
                hutao_spine.transform.localPosition = new Vector3(-750, -123, 0);
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", true);
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2RenwuZoulu", true);
                }
                hutao_spine.transform.DOLocalMove(new Vector3(-450, -123, 0), 2.0f).SetEase(Ease.Linear).OnComplete(delegate
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T29L2RenwuZoulu");
                    }
                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    // Recorded only after the walk-in ends, so robot shots aim at the resting spot
                    // rather than at the character while it jumps to a robot.
                    hutaoRealPosition = hutao_spine.transform.position;
                    hutaoRealRelaPosition = hutao_spine.transform.localPosition;
                });
                playerID = hutao_spine.GetInstanceID();
            }

            #endregion

            SDelayPlayer.DelayDo(delegate
            {
                InitLayerChecks();
                toShowList = new List<GameObject>()
                {
                    qingchuButton,
                    button0,
                    button1,
                    button2,
                    button3,
                    button4,
                    button5,
                    button6,
                    button7,
                    button8,
                    button9
                };
                List<GameObject> ss = new List<GameObject>();
                ss.AddRange(toShowList.ToArray());
                AddCheckTargets(ss, 1);
                shengmingBan.transform.DOLocalMove(new Vector3(-600f, 151f, 0f), 1f);
                tiban.transform.DOLocalMove(new Vector3(0f, -290f, 0), 1.0f).OnComplete(delegate
                {
                    gameProgress = 0;
                    health = 22;
                    AfterGameInit(1, false);

                });;

            }, 4.0f);
        }

        #endregion

        /// <summary>
        /// Per-frame driver. The pause check comes first, then the SDelayPlayer tick, then the
        /// timers, the cursor and submit keys, the idle tip, and the robot fire timer.
        /// </summary>
        private void Update()
        {
            // While paused, the cursor is hidden and nothing else runs, including SDelayPlayer, so
            // pending delayed steps wait.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            // After a pause the cursor comes back with its animation restarted.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }


            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                // Play time is counted only while a problem is live.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the overshoot; for example, 10.02
                    // leaves 0.02 toward the next replay.
                    if (reIntroduceTime > 10.0f)
                    {
                        reIntroduceTime -= 10.0f;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                        }

                    }
                }

            }

            if (canChoice)
            {
                // Arrow keys pressed in the same frame add up; for example, Up and Right give (1,
                // 1, 0), which GetNextInputObject normalizes into a diagonal search.
                Vector3 dir = Vector3.zero;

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

                if (dir != Vector3.zero)
                {
                    var inputTarget = GetNextInputObject(dir);
                    // GetNextInputObject returns the previous key when nothing lies in that
                    // direction, so the cursor stays put but the select sound still plays.
                    currentChoiceTarget = inputTarget;

                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    }
                    HightLightTarget(inputTarget);
                }

                // Without an InputMgr, Space submits; with one, its Enter key does.
                if (SingletonMono<InputMgr>.Instance == null)
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        }
                        // Input is locked and the tip stopped before submitting, so a repeated
                        // press in a later frame cannot enter another digit while this one is
                        // handled.
                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
                else
                {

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


            }

            // After tipMaxTime seconds without a choice, and only if isTips is on, the tip fires
            // once until ReTip or PauseTip resets it.
            if (isGameStart && tip)
            {
                if (!doTip)
                {
                    tipCurrentTime += Time.deltaTime;

                    if (isTips && tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;

                        DoTipContent();

                    }

                }
            }

            if (isGameStart)
            {
                // When a shot is due but canShot is off, the timer is pushed past the limit so the
                // next frame checks again. For example, a shot falling due during the 0.3-second
                // pause after a wrong answer fires on the first frame after the pause ends, and
                // the count then restarts from 0.
                currentAttackTime += Time.deltaTime;
                if (currentAttackTime > maxAttackTime)
                {
                    currentAttackTime = 0;
                    if (canShot)
                    {
                        SpwanBullet();
                    }
                    else
                    {
                        currentAttackTime = maxAttackTime + 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Fires one shot from the robot selected by gameProgress at the current stage's character.
        /// The robot plays a random attack animation. After 0.3 seconds a matching bullet clone
        /// flies to the target and is destroyed on arrival, and after 0.5 seconds the robot returns
        /// to idle. Both delayed steps are skipped if the robot has been destroyed by then.
        /// </summary>
        public void SpwanBullet()
        {
            GameObject jixiebing = jixiebing1;
            if (gameProgress == 1)
            {
                jixiebing = jixiebing2;
            }
            if (gameProgress == 2)
            {
                jixiebing = jixiebing3;
            }

            Vector3 targetPosition = Vector3.zero;
            if (gameLayer == 1)
            {
                // Target is the character's world position raised by 0.5 units.
                targetPosition = xiongguo_spine.transform.position + new Vector3(0, 0.5f, 0);
            }
            else if (gameLayer == 2)
            {
                targetPosition = yali_spine.transform.position + new Vector3(0, 0.5f, 0);
            }
            else
            {
                // Stage 3 aims at the recorded resting spot, not the live transform, so shots
                // still head there while the character jumps.
                targetPosition = hutaoRealPosition + new Vector3(0, 0.5f, 0);
            }

            // Random.Range(1, 3) gives 1 or 2, which picks both the animation "gongji1" or
            // "gongji2" and the matching bullet template.
            int attackID = Random.Range(1, 3);

            jixiebing.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji" + attackID, false);

            SDelayPlayer.DelayDo(delegate
            {
                // Checked when the delayed step runs, so a robot destroyed in the 0.3 seconds
                // after it began attacking does not fire.
                if (!jixiebingStates[jixiebing])
                {
                    if (attackID == 1)
                    {
                        GameObject z = zidan1s[jixiebing];
                        // The clone takes the template's parent and local position, so it starts
                        // where the hidden template sits.
                        GameObject zidan = GameObject.Instantiate(z, z.transform.parent);
                        zidan.SetActive(true);
                        zidan.transform.localPosition = z.transform.localPosition;
                        Vector3 dir = zidan.transform.position - targetPosition;
                        // Points the clone's right axis along the line between the target and the
                        // bullet.
                        zidan.transform.right = dir;
                        // Flight time is local distance over 1200 units per second. For example,
                        // robot 1 at (235, -148) and the stage 1 character at (-450, -123) are
                        // about 685.5 apart, giving about 0.57 seconds.
                        float speed = 1200;
                        float moveTime = 0;
                        if (gameLayer == 1)
                        {
                            moveTime =Vector3.Distance(jixiebing.transform.localPosition,xiongguo_spine.transform.localPosition) /speed;
                           
                        }
                        else if (gameLayer == 2)
                        {
                            moveTime =Vector3.Distance(jixiebing.transform.localPosition,yali_spine.transform.localPosition) /speed;

                        }
                        else
                        {
                            moveTime = Vector3.Distance(jixiebing.transform.localPosition, hutaoRealRelaPosition) / speed;
                        }
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2JixiebingJiguang");
                        }
                        zidan.transform.DOMove(targetPosition,moveTime).SetEase(Ease.Linear).OnComplete(delegate
                        {
                            if (zidan != null)
                            {
                                GameObject.Destroy(zidan);
                            }
                        });
                    }
                    else if (attackID == 2)
                    {
                        // Attack 2 repeats the steps above with the second template.
                        GameObject z = zidan2s[jixiebing];
                        GameObject zidan = GameObject.Instantiate(z, z.transform.parent);
                        zidan.SetActive(true);
                        zidan.transform.localPosition = z.transform.localPosition;
                        Vector3 dir = zidan.transform.position - targetPosition;
                        zidan.transform.right = dir;
                        float speed = 1200;
                        float moveTime = 0;
                        if (gameLayer == 1)
                        {
                            moveTime =Vector3.Distance(jixiebing.transform.localPosition,xiongguo_spine.transform.localPosition) /speed;
                           
                        }
                        else if (gameLayer == 2)
                        {
                            moveTime =Vector3.Distance(jixiebing.transform.localPosition,yali_spine.transform.localPosition) /speed;

                        }
                        else
                        {
                            moveTime = Vector3.Distance(jixiebing.transform.localPosition, hutaoRealRelaPosition) / speed;
                        }

                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2JixiebingJiguang");
                        }
                        zidan.transform.DOMove(targetPosition, moveTime).SetEase(Ease.Linear).OnComplete(delegate
                        {
                            if (zidan != null)
                            {
                                GameObject.Destroy(zidan);
                            }
                        });
                    }

                }
            }, 0.3f);

            // Back to idle after 0.5 seconds, unless the robot has been destroyed and is playing
            // its death animation.
            SDelayPlayer.DelayDo(delegate
            {
                if (!jixiebingStates[jixiebing])
                {
                    jixiebing.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
            }, 0.5f);

        }

        /// <summary>
        /// Stops the idle tip: the timer is switched off and zeroed, and any hint pulse is rewound
        /// and killed.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the idle-tip timer from zero without stopping a pulse that is already showing.
        /// </summary>
        public void ReTip()
        {

            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }




        /// <summary>
        /// Maps progress from the box fromX to fromY onto toX to toY, axis by axis. Stage 2
        /// example: a robot at x 235 with fromX -436 and fromY 403 gives (235 + 436) / 839 ≈ 0.80
        /// on a 0 to 1 range. Each axis divides by its own range, so only axes with a nonzero range
        /// give usable values; the stage 2 caller reads only x.
        /// </summary>
        Vector3 remap(Vector3 fromX, Vector3 fromY, Vector3 toX, Vector3 toY, Vector3 progress)
        {
            var rel = progress - fromX;
            var fromRange = fromY - fromX;

            var toRange = toY - toX;

            var inFromSpaceProgress = new Vector3(rel.x / fromRange.x, rel.y / fromRange.y, rel.z / fromRange.z);
            var inToSpaceProgress = new Vector3(inFromSpaceProgress.x * toRange.x, inFromSpaceProgress.y * toRange.y, inFromSpaceProgress.z * toRange.z);
            return inToSpaceProgress + toX;

        }

        /// <summary>
        /// Handles one chosen key. The clear key empties the input; a digit key appends its digit
        /// and, once the input is as long as the answer, calls itself with isok true to submit. On
        /// submit, the current stage's attack plays and the answer is judged when it lands. A right
        /// answer destroys the robot and moves on; a wrong one leaves it firing and reopens input.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isok = false)
        {
            SetCannotChoice();
            int index = toShowList.IndexOf(currentChoiceTarget);
            // Index 0 is the clear key; during a submit the key is always a digit key, so the isok
            // check keeps a submit from clearing.
            if (index == 0 && !isok)
            {
                choiceContext = string.Empty;
                targetAnswerLine.GetComponentInChildren<Text>().text = choiceContext;
                ReTip();
                SetCanChoice();
                return;
            }
            if (isok)
            {
                if (!string.IsNullOrEmpty(choiceContext))
                {
                    // choiceContext holds only digits from the keys, so int.Parse succeeds; for
                    // example, "23" gives 23.
                    int inputNumber = int.Parse(choiceContext);

                    if (gameLayer == 1)
                    {
                        // Stage 1 attack. isPlayerShot keeps incoming hits from replacing the
                        // attack animation for 0.5 seconds.
                        isPlayerShot = true;
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        // The pose is reset and the hit callback detached so "gongji" starts clean
                        // and nothing switches it to idle early.
                        SetDefaultSpineAnimation(xiongguo_spine);
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false);
                        // The bullet leaves 0.3 seconds into the attack, and only if the problem
                        // is still live; the player may have died in the meantime.
                        SDelayPlayer.DelayDo(delegate
                        {
                            if (isGameStart)
                            {

                                if (SingletonMono<SoundMgr>.Instance != null)
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T29L2XiongguoJiguang");
                                }
                                GameObject xiongguo_bullet = GameObject.Instantiate(xiongguoBulletPreset, xiongguoBulletPreset.transform.parent);
                                xiongguo_bullet.transform.localPosition = xiongguoBulletPreset.transform.localPosition;
                                xiongguo_bullet.SetActive(true);
                                Vector3 tp = Vector3.zero;
                                if (gameProgress == 0)
                                {
                                    // Aim point is 1 unit above the robot's world position.
                                    tp = jixiebing1.transform.position + new Vector3(0, 1.0f, 0);
                                }
                                else if (gameProgress == 1)
                                {
                                    tp = jixiebing2.transform.position + new Vector3(0, 1.0f, 0);
                                }
                                else
                                {
                                    tp = jixiebing3.transform.position + new Vector3(0, 1.0f, 0);
                                }
                                xiongguo_bullet.transform.right = (tp - xiongguo_bullet.transform.position);
                                float speed = 1200;
                                // Flight time uses the local distance from targetEnemy at 1200
                                // units per second, the same speed as the robot shots.
                                float moveTime = Vector3.Distance(targetEnemy.transform.localPosition, xiongguo_spine.transform.localPosition) / speed;
                                xiongguo_bullet.transform.DOMove(tp, moveTime).SetEase(Ease.Linear).OnComplete(delegate
                                {
                                    // The answer is judged only when the bullet arrives;
                                    // inputNumber was captured at submit time.
                                    if (inputNumber == targetAnswer)
                                    {
                                        // Checked again on arrival, so a player who died during
                                        // the flight gets no kill.
                                        if (isGameStart)
                                        {
                                            isGameStart = false;

                                            // Marking the robot destroyed makes its pending shot
                                            // and idle steps skip.
                                            jixiebingStates[targetEnemy] = true;
                                            targetEnemy.transform.Find("kuang").gameObject.SetActive(false);
                                            if (SingletonMono<SoundMgr>.Instance != null)
                                            {
                                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2Baozha");
                                            }
                                            // The explosion sits 59 local units above the robot
                                            // and is hidden after 1.5 seconds.
                                            baozhaTexiao.transform.localPosition = targetEnemy.transform.localPosition + new Vector3(0, 59, 0);
                                            baozhaTexiao.SetActive(true);
                                            baozhaTexiao.GetComponent<ParticleSystem>().Play(true);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                baozhaTexiao.SetActive(false);
                                            }, 1.5f);
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                            // Destroying the third robot (gameProgress 2) ends the
                                            // stage; otherwise the next robot gets a fresh problem
                                            // while the cursor stays on its key.
                                            if (gameProgress == 2)
                                            {
                                                OnAnswerCorrect();
                                            }
                                            else
                                            {
                                                isReIntroduce = false;
                                                reIntroduceTime = 0;
                                                StopSoundDetal();
                                                currectCount++;
                                                gameProgress += 1;
                                                AfterGameInit(gameLayer, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Wrong answer: the robot only flinches, its firing pauses
                                        // for 0.3 seconds, and the input is emptied for another
                                        // try.
                                        if (isGameStart)
                                        {

                                            isGameStart = true;
                                            canShot = false;
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                canShot = true;
                                            }, 0.3f);
                                            errorCount++;
                                            choiceContext = string.Empty;
                                            targetAnswerLine.GetComponentInChildren<Text>().text = choiceContext;
                                            ReTip();
                                            SetCanChoice();
                                        }
                                    }
                                    // The bullet clone is destroyed whatever the result.
                                    GameObject.Destroy(xiongguo_bullet);
                                });


                            }
                        }, 0.3f);
                        // Hits show their animation again after 0.5 seconds.
                        SDelayPlayer.DelayDo(delegate
                        {
                            isPlayerShot = false;
                        }, 0.5f);
                        // The character goes back to idle after 1 second, unless the problem has
                        // ended by then.
                        SDelayPlayer.DelayDo(delegate
                        {
                            if (isGameStart)
                            {
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            }
                        }, 1.0f);
                    }

                    else if (gameLayer == 2)
                    {
                        isPlayerShot = true;
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        SetDefaultSpineAnimation(yali_spine);
                        yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false);
                        SDelayPlayer.DelayDo(delegate
                        {

                            if (isGameStart)
                            {

                                // Stage 2 reuses the one lightning object instead of cloning.
                                var yali_bullet = yaliBullet;

                                Vector3 tp = Vector3.zero;
                                if (gameProgress == 0)
                                {
                                    // Local positions are used here because remap works in the
                                    // same local space as yaliAttackPosX and yaliAttackPosY.
                                    tp = jixiebing1.transform.localPosition;
                                }
                                else if (gameProgress == 1)
                                {
                                    tp = jixiebing2.transform.localPosition;
                                }
                                else
                                {
                                    tp = jixiebing3.transform.localPosition;
                                }

                                // For example, robot 2 at local x 357 gives (357 + 436) / 839 ≈
                                // 0.95, so the lightning is stretched almost to full length.
                                var w = remap(yaliAttackPosX, yaliAttackPosY, new Vector3(0, 0, 0), new Vector3(1, 1, 1), tp);

                                yali_bullet.SetActive(true);
                                // Only the x scale changes; the lightning grows from
                                // yaliAttackPosX toward the robot.
                                yali_bullet.transform.localScale = new Vector3(w.x, 1, 1);
                                yali_bullet.transform.localPosition = yaliAttackPosX;
                                // Resetting the lightning's skeleton makes "shandian" start from
                                // the setup pose each time.
                                SetDefaultSpineAnimation(yali_bullet);

                                SDelayPlayer.DelayDo(delegate
                                {
                                    if (SingletonMono<SoundMgr>.Instance != null)
                                    {
                                        SingletonMono<SoundMgr>.Instance.PlayClip("T29L2YaliShandian");
                                    }
                                    yali_bullet.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shandian", false);
                                }, 0.2f);
                                // The answer is judged 1 second after the lightning is placed, 1.3
                                // seconds after submit.
                                SDelayPlayer.DelayDo(delegate
                                {
                                    // The lightning is parked far off-screen rather than hidden,
                                    // and stays active.
                                    yali_bullet.transform.localPosition = new Vector3(9999, 9999, 9999);
                                    if (inputNumber == targetAnswer)
                                    {
                                        if (isGameStart)
                                        {
                                            isGameStart = false;
                                            jixiebingStates[targetEnemy] = true;
                                            targetEnemy.transform.Find("kuang").gameObject.SetActive(false);
                                            if (SingletonMono<SoundMgr>.Instance != null)
                                            {
                                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2Baozha");
                                            }
                                            baozhaTexiao.transform.localPosition = targetEnemy.transform.localPosition + new Vector3(0, 59, 0);
                                            baozhaTexiao.SetActive(true);
                                            baozhaTexiao.GetComponent<ParticleSystem>().Play(true);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                baozhaTexiao.SetActive(false);
                                            }, 1.5f);
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                            if (gameProgress == 2)
                                            {
                                                OnAnswerCorrect();
                                            }
                                            else
                                            {
                                                isReIntroduce = false;
                                                reIntroduceTime = 0;
                                                StopSoundDetal();

                                                currectCount++;
                                                gameProgress += 1;
                                                AfterGameInit(gameLayer, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (isGameStart)
                                        {
                                            isGameStart = true;
                                            canShot = false;
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                canShot = true;
                                            }, 0.3f);
                                            errorCount++;
                                            choiceContext = string.Empty;
                                            targetAnswerLine.GetComponentInChildren<Text>().text = choiceContext;
                                            ReTip();
                                            SetCanChoice();
                                        }
                                    }
                                }, 1f);

                            }
                        }, 0.3f);
                        SDelayPlayer.DelayDo(delegate
                        {
                            isPlayerShot = false;
                        }, 0.5f);
                        SDelayPlayer.DelayDo(delegate
                        {
                            if (isGameStart)
                            {
                                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            }
                        }, 1.0f);

                    }

                    else
                    {
                        // Stage 3 attack: the character's colliders are switched off while it
                        // jumps to the robot and back on 1.5 seconds later.
                        var c = hutao_spine.GetComponents<Collider>();
                        foreach (var cc in c)
                        {
                            cc.enabled = false;
                        }
                        isPlayerShot = true;
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= beattack;
                        SetDefaultSpineAnimation(hutao_spine);
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T29L2Yanwu");
                        }
                        hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiA", false);
                        SDelayPlayer.DelayDo(delegate
                        {
                            if (isGameStart)
                            {
                                // Home position captured when the attack begins, 0.3 seconds after
                                // submit; the character returns here afterwards.
                                var basePosition = hutao_spine.transform.position;
                                Vector3 targetPosition = Vector3.zero;
                                if (gameProgress == 0)
                                {
                                    // The character lands 1 unit left of the robot's world
                                    // position.
                                    targetPosition = jixiebing1.transform.position + new Vector3(-1, 0, 0);
                                }
                                else if (gameProgress == 1)
                                {
                                    targetPosition = jixiebing2.transform.position + new Vector3(-1, 0, 0);
                                }
                                else
                                {
                                    targetPosition = jixiebing3.transform.position + new Vector3(-1, 0, 0);
                                }

                                // The jump happens 0.8 seconds after submit, with the "gongjiB"
                                // animation and its sound.
                                SDelayPlayer.DelayDo(delegate
                                {
                                    hutao_spine.transform.position = targetPosition;
                                    if (SingletonMono<SoundMgr>.Instance != null)
                                    {
                                        SingletonMono<SoundMgr>.Instance.PlayClip("T29L2HutaoGongji");
                                    }
                                    hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongjiB", false);
                                }, 0.5f);

                                // At 1.8 seconds after submit, the character returns, its
                                // colliders come back, and the answer is judged.
                                SDelayPlayer.DelayDo(delegate
                                {

                                    foreach (var cc in c)
                                    {
                                        cc.enabled = true;
                                    }

                                    hutao_spine.transform.position = basePosition;
                                    if (inputNumber == targetAnswer)
                                    {
                                        if (isGameStart)
                                        {
                                            isGameStart = false;

                                            jixiebingStates[targetEnemy] = true;
                                            targetEnemy.transform.Find("kuang").gameObject.SetActive(false);
                                            if (SingletonMono<SoundMgr>.Instance != null)
                                            {
                                                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2Baozha");
                                            }
                                            baozhaTexiao.transform.localPosition = targetEnemy.transform.localPosition + new Vector3(0, 59, 0);
                                            baozhaTexiao.SetActive(true);
                                            baozhaTexiao.GetComponent<ParticleSystem>().Play(true);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                baozhaTexiao.SetActive(false);
                                            }, 1.5f);
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "siwang", false);
                                            if (gameProgress == 2)
                                            {
                                                OnAnswerCorrect();
                                            }
                                            else
                                            {
                                                isReIntroduce = false;
                                                reIntroduceTime = 0;
                                                StopSoundDetal();

                                                currectCount++;
                                                gameProgress += 1;
                                                AfterGameInit(gameLayer, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (isGameStart)
                                        {
                                            isGameStart = true;
                                            canShot = false;
                                            targetEnemy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                                            SDelayPlayer.DelayDo(delegate
                                            {
                                                canShot = true;
                                            }, 0.3f);
                                            errorCount++;
                                            choiceContext = string.Empty;
                                            targetAnswerLine.GetComponentInChildren<Text>().text = choiceContext;
                                            ReTip();
                                            SetCanChoice();
                                        }
                                    }
                                }, 1.5f);

                            }
                        }, 0.3f);
                        SDelayPlayer.DelayDo(delegate
                        {
                            isPlayerShot = false;
                        }, 0.5f);
                        // Idle returns after 1.7 seconds here, since this attack lasts longer than
                        // the other two.
                        SDelayPlayer.DelayDo(delegate
                        {
                            if (isGameStart)
                            {
                                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            }
                        }, 1.7f);
                    }
                }
                else
                {
                    // An empty input submits nothing; input simply reopens.
                    ReTip();
                    SetCanChoice();
                }

            }
            else
            {
                // The key's index minus one is its digit; for example, index 3 is the key for 2,
                // so "1" becomes "12".
                choiceContext += (index - 1).ToString();

                targetAnswerLine.GetComponentInChildren<Text>().text = choiceContext;

                // Submission is by length only. Answer 7 submits after one key and answer 23 after
                // two, so a wrong first digit still waits for a second.
                if (choiceContext.Length == targetAnswer.ToString().Length)
                {
                    OnChoiceGame1(currentChoiceTarget, true);
                }
                else
                {
                    ReTip();
                    SetCanChoice();
                }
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

        public void HideAllCursor()
        {
            // Clearing currentCursor also stops Update from showing the cursor again after a
            // pause.
            cursor1.SetActive(false);
            currentCursor = null;
        }

        //选择正确的键之后，每个游戏輸出对应的结果
        public void OnAnswerCorrect()
        {
            // Ends a stage won by destroying the third robot. After 1 second the correct sound and
            // the "dui" mark play. After 2.5 seconds, stages 1 and 2 in normal mode fade out, and
            // 1 second later NextGame runs. After stage 3 there is no fade, and NextGame sees
            // gameLayer 4 and ends the game.
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();
            if (!isPKModel)
            {
                // Normal mode counts the stage as correct; PK mode only records a win for the next
                // NextGame call.
                currectCount += 1;
                ReAnswer = false;
            }
            else
            {
                PKResult = true;
            }
            float delay1 = 1f;
            SDelayPlayer.DelayDo(delegate
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }
                DoAndDelayShowGameObject(ox_spine, delegate
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });

            }, delay1);
            float delay2 = 1.5f;
            SDelayPlayer.DelayDo(delegate
            {
                // gameLayer + 1 <= 3 holds for stages 1 and 2 only.
                if (gameLayer + 1 <= 3)
                {
                    if (!isPKModel)
                    {
                        DoGameFadeOut();
                    }
                }
                float delay3 = 1f;
                SDelayPlayer.DelayDo(delegate
                {
                    NextGame();
                }, delay3);
            }, delay1 + delay2);
        }

        /// <summary>
        /// Clears the stage: the hint pulse is rewound and killed, the transition effect plays, the
        /// cursor is hidden, every character, robot and panel returns to its off-screen start
        /// position, and the answer box is hidden.
        /// </summary>
        public void DoGameFadeOut()
        {
            if (tipAction != null)
            {
                tipAction.Goto(0, false);
                tipAction.Kill(true);
            }
            PlayEffect();
            HideAllCursor();
            {
                tiban.transform.localPosition = new Vector3(0, -437f, 0);
                shengmingBan.transform.localPosition = new Vector3(-688f, 151f, 0f);
                xiongguo_spine.transform.localPosition = new Vector3(-961, -123, 0);
                hutao_spine.transform.localPosition = new Vector3(-961, -123, 0);
                yali_spine.transform.localPosition = new Vector3(-961, -123, 0);
                jixiebing1.transform.localPosition = new Vector3(856, -148f, 0);
                jixiebing2.transform.localPosition = new Vector3(978, -83, 0);
                jixiebing3.transform.localPosition = new Vector3(1113, -167f, 0);
            }
            huidakuang.SetActive(false);
        }

        /// <summary>
        /// Ends a lost stage. After 1 second: the error is counted (normal mode) or a loss recorded
        /// (PK), and the error sound and "cuo" mark play. After another 1.5 seconds the scene fades
        /// out, and the stage is started again. In PK mode the restart waits 2 seconds, and
        /// NextGame reports the loss instead.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            SDelayPlayer.DelayDo(delegate
          {
              if (!isPKModel)
              {
                  errorCount += 1;
                  ReAnswer = false;
              }
              else
              {
                  PKResult = false;
              }
              if (SingletonMono<SoundMgr>.Instance != null)
              {
                  SingletonMono<SoundMgr>.Instance.PlayError();
              }
              DoAndDelayShowGameObject(ox_spine, delegate
              {
                  ox_spine.GetComponent<Animator>().Play("cuo");
              });
              float delay1 = 1.5f;
              SDelayPlayer.DelayDo(delegate
              {
                  DoGameFadeOut();
              }, delay1);

              if (isPKModel)
              {
                  delay1 = 2f;
              }
              SDelayPlayer.DelayDo(delegate
           {
               // Lowering gameLayer before NextGame raises it again, so the same stage repeats;
               // for example, dying in stage 2 goes 2 to 1 and back to 2, and StartGame2 runs.
               gameLayer -= 1;
               NextGame();
           }, delay1);
          }, 
              1.0f);
        }

        /// <summary>
        /// Plays the tip sound and pulses the key for the next digit the answer needs. For answer
        /// 27 with nothing typed, tenAnswer is 2 and toShowList[3], the key for 2, pulses. After
        /// "2" is typed, the units digit 7 is hinted at toShowList[8]. A wrong first digit, such as
        /// "5", hints 2 again. A one-digit answer like 7 has tenAnswer 0 and hints 7 directly.
        /// </summary>
        private void DoTipContent()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            }
            {

                // Any earlier pulse is rewound and killed first so that only one key pulses.
                if (tipAction != null)
                {
                    tipAction.Goto(0, false);
                    tipAction.Kill(true);
                }
                int tenAnswer = (targetAnswer / 10);
                int sigleAnswer = (targetAnswer % 10);
                tipAction = null;
                bool isTen = false;
                if (tenAnswer != 0)
                {
                    if (choiceContext.Length == 0 || int.Parse(choiceContext) != tenAnswer)
                    {

                        isTen = true;
                        // The key for digit n sits at toShowList[n + 1], past the clear key at
                        // index 0.
                        tipAction = toShowList[tenAnswer + 1].transform.DOScale(0.7f, 0.5f);
                    }
                }
                if (!isTen)
                {
                    tipAction = toShowList[sigleAnswer + 1].transform.DOScale(0.7f, 0.5f);
                }

                if (tipAction != null)
                {
                    // Scales the key to 0.7 over 0.5 seconds and back, endlessly, until a PauseTip
                    // or a later tip stops it.
                    tipAction.SetLoops(-1, LoopType.Yoyo);
                    tipAction.Play();
                }
            }
        }

        /// <summary>
        /// Rewinds the hint pulse to its start before killing it, so the key is left at its normal
        /// scale.
        /// </summary>
        private void StopTipContent()
        {
            if (tipAction != null)
            {
                tipAction.Goto(0, false);
                tipAction.Kill(true);
            }
            UnityEngine.Debug.Log("stop tip content");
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
        /// Returns a skeleton to its setup pose and clears every animation track, so the next
        /// SetAnimation starts clean; skipped when the skeleton is not built yet.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            var sg = g.GetComponent<SkeletonGraphic>();
            if (sg.Skeleton != null)
            {
                sg.Skeleton.SetToSetupPose();
                sg.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// Works out whether this run is a PK round. With no DataMgr it returns false; in Pk mode
        /// it also reads the stage to play into pkRound. With test false, the else branch, which
        /// fixes the round at 3, is not taken.
        /// </summary>
        bool IsPKMode()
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
        /// Records g's local position the first time it is passed here and hands that stored
        /// position and the action to a new DelayPlayer on g; later calls reuse the first recorded
        /// position even if g has moved since.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // A new DelayPlayer component is added to g on every call.
            Solraro.DelayPlayer d = g.AddComponent<Solraro.DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {

            // Adds a new DelayPlayer to g on every call and passes the action to it; no position
            // is stored.
            Solraro.DelayPlayer d = g.AddComponent<Solraro.DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Runs action after v seconds on a new DelayPlayer component on the panel, not on
        /// SDelayPlayer, so it is not advanced by SDelayPlayer's tick in Update.
        /// </summary>
        DelayPlayer DelayDo(System.Action action, float v)
        {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {

            // base.OnDestroy runs first, then the tweens, OtherEx, the pause handler and
            // SDelayPlayer's pending actions are cleared.
            base.OnDestroy();

            // KillAll stops every DOTween tween that is running, not only this panel's.
            DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();

            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// Drops every registered key; the StartGame methods call this before registering the new
        /// keypad.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Registers each object in the given layer; duplicates are ignored by AddCheckTarget.
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Adds the object to the layer's list, creating the list on first use; an object already
        /// in that layer is not added twice.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> lists = inputLayerChecks[layer];

            if (lists.Contains(gameObject))
            {

            }
            else
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it; the break stops after that one
        /// removal.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var layerTarget in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerTarget].Contains(gameObject))
                {
                    inputLayerChecks[layerTarget].Remove(gameObject);

                    break;
                }
            }
        }

        /// <summary>
        /// Sum of absolute components; for example, (3, -5, 0) gives 8.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        ///  使用最大值做平率

        private float ChebyshevDistance(Vector3 dir)
        {
            // Largest absolute component; for example, (3, -5, 0) gives 5, where the Manhattan
            // distance gives 8.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Returns the key at one extreme of the layer for the given direction, or null for any
        /// other direction. The layer must be non-empty, since the scan starts from its first
        /// entry. Right gives the largest x and left the smallest x; up gives the smallest y and
        /// down the largest y.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            // This local shadows the currentLayer field, and layerID picks the list.
            var currentLayer = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float mostCenter = currentLayer[0].transform.position.x;
                var centerTarget = currentLayer[0];

                for (int i = 0; i < currentLayer.Count; i++)
                {
                    float position = currentLayer[i].transform.position.x;
                    if (position > mostCenter)
                    {
                        mostCenter = position;
                        centerTarget = currentLayer[i];
                    }
                }

                return centerTarget;
            }
            else if (dir == Vector3.left)
            {
                float mostCenter = currentLayer[0].transform.position.x;
                var centerTarget = currentLayer[0];

                for (int i = 0; i < currentLayer.Count; i++)
                {
                    float position = currentLayer[i].transform.position.x;
                    if (position < mostCenter)
                    {
                        mostCenter = position;
                        centerTarget = currentLayer[i];
                    }
                }

                return centerTarget;
            }
            else if (dir == Vector3.up)
            {
                float mostCenter = currentLayer[0].transform.position.y;
                var centerTarget = currentLayer[0];

                for (int i = 0; i < currentLayer.Count; i++)
                {
                    float position = currentLayer[i].transform.position.y;
                    if (position < mostCenter)
                    {
                        mostCenter = position;
                        centerTarget = currentLayer[i];
                    }
                }

                return centerTarget;
            }
            else if (dir == Vector3.down)
            {
                float mostCenter = currentLayer[0].transform.position.y;
                var centerTarget = currentLayer[0];

                for (int i = 0; i < currentLayer.Count; i++)
                {
                    float position = currentLayer[i].transform.position.y;
                    if (position > mostCenter)
                    {
                        mostCenter = position;
                        centerTarget = currentLayer[i];
                    }
                }

                return centerTarget;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 相同层，得到最近的游戏物体
        /// </summary>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Finds the key in the current layer closest to lastCheck by Chebyshev distance,
            // skipping lastCheck itself. Returns null when the layer holds a single key. The
            // argument is not read; the search starts from lastCheck.
            var toCheckObjects = inputLayerChecks[currentLayer];

            float mostDistance = float.MaxValue;
            GameObject nearestTarget = null;

            if (toCheckObjects.Count == 1)
            {
                nearestTarget = null;
            }
            else
            {
                foreach (var checkTarget in toCheckObjects)
                {
                    if (checkTarget != lastCheck)
                    {
                        Vector3 dir = checkTarget.transform.position - lastCheck.transform.position;
                        var test = ChebyshevDistance(dir);
                        if (test < mostDistance)
                        {
                            mostDistance = test;
                            nearestTarget = checkTarget;
                        }
                    }
                }
            }

            return nearestTarget;
        }

        /// <summary>
        /// Makes g the current choice and, if some layer holds it, also the navigation start
        /// (lastCheck) and the active layer. If no layer holds it, lastCheck and currentLayer keep
        /// their old values.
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
        /// Moves the choice to the nearest key in the current layer, highlights it, and then drops
        /// gameObject from navigation; with no nearer key, nothing is removed and null is returned.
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
        /// 选择游戏物体
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Returns the layer-1 key nearest to center by squared distance; center itself wins
            // with distance 0 if it is in layer 1.
            Vector3 inputCheckPosition = center.transform.position;

            float mostSearch = float.MaxValue;
            GameObject inputGameObject = null;
            var layer1 = inputLayerChecks[1];

            foreach (var checkGameObject in layer1)
            {
                var search = Vector3.SqrMagnitude(inputCheckPosition - checkGameObject.transform.position);
                if (search < mostSearch)
                {
                    mostSearch = search;
                    inputGameObject = checkGameObject;
                }
            }

            return inputGameObject;
        }

        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Normalize the input direction vector
            inputDirection = Vector3.Normalize(inputDirection);

            // Searches the active layer from lastCheck for the nearest key within angleOfCheck
            // degrees of the pressed direction, and moves lastCheck there.
            var toCheckObjects = inputLayerChecks[currentLayer];

            // With 60 degrees the threshold is 0.5: a key 45 degrees off the direction (dot about
            // 0.71) qualifies, while one 70 degrees off (dot about 0.34) does not.
            float angleThreshold = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float mostSearch = float.MaxValue;
            GameObject targetItem = null;

            foreach (var checkGameObject in toCheckObjects)
            {
                if (checkGameObject != lastCheck)
                {
                    Vector3 directionToCheck = checkGameObject.transform.position -
                                               lastCheck.transform.position;
                    Vector3 normalize = Vector3.Normalize(directionToCheck);
                    float dot = Vector3.Dot(normalize, inputDirection);
                    if (dot > angleThreshold)
                    {
                        // Among keys inside the cone, the closest by squared distance wins.
                        var magnitude = Vector3.SqrMagnitude(directionToCheck);
                        if (magnitude < mostSearch)
                        {
                            mostSearch = magnitude;
                            targetItem = checkGameObject;
                        }
                    }
                }
            }

            // With no key in the cone, lastCheck stays put and is returned, so the cursor does not
            // move.
            if (targetItem != null) lastCheck = targetItem;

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
                gameObject.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        /// <summary>
        /// Full-screen overlay that PlayEffect uses for the stage transition.
        /// </summary>
        public GameObject front;
        private static System.Action<bool> dfc;

        /// <summary>
        /// Plays the stage transition on front: the transition sound, the "UI/qipan" shader with an
        /// _offset vector, and the Animator state "play". After 1.2 seconds the image's alpha is
        /// set to 0, and after 3 seconds front is hidden. Both delays run through DelayDo
        /// components, not SDelayPlayer.
        /// </summary>
        public void PlayEffect()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T29L2Zhuanchang");
            }
            front.SetActive(true);
            var materal = front.GetComponent<Image>().material;
            materal.shader = Shader.Find("UI/qipan");
            materal.SetVector("_offset", new Vector4(-1090, -10000, 0, 0));
            var image = front.GetComponent<Image>();
            front.GetComponent<Animator>().Play("play");
            DelayDo(delegate
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            }, 
            1.2f);
            DelayDo(delegate
          {
              front.SetActive(false);
          },
          3.0f);
        }
    }





}
