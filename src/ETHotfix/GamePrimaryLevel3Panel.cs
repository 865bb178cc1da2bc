/*
 * Runs a three-stage arcade round inside a UI panel. After a four-second title, the player slides
 * feichuan sideways with the arrow keys and fires jiguang copies upward, while yunshi objects
 * bounce inside the rectangle taken from particleArea and split in two when hit. Every timed step
 * is queued on SDelayPlayer, which only advances from Update, so a pause freezes both input and
 * all pending delays. YunshiBeihui calls OnAnswerCorrect once killCount reaches maxKillCount, and
 * FeichuanBeihui calls OnAnswerError; both then return to NextGame, which advances, repeats or
 * ends the stage, or in PK mode plays one stage and reports the result. The yunshis and
 * yunshisDirection lists are kept parallel by index, and yunshisID holds each live object's size
 * value.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Solraro;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    public class GamePrimaryLevel3Panel : GameBasePanel
    {
        #region Variables

        /// <summary>
        /// Sound clip key played by ShowTitle when the title appears.
        /// </summary>
        private string                gamePrimaryNameString = "GamePrimaryNameT27L3";
        /// <summary>
        /// Sound clip key started by PlaySoundDetal and stopped by StopSoundDetal.
        /// </summary>
        private string                gameIntroduceString   = "PrimaryIntroduceT27L3";
        public  GameObject            title;
        public  GameObject            gameContent;
        public  GameObject            cursor1;
        public  GameObject            ox_spine;
        public  GameObject            particleArea;
        public  GameObject            yunshi_prefab;
        public  GameObject            yunshi4_prefab1;
        public  GameObject            yunshi4_prefab2;
        public  GameObject            yunshi2_prefab;
        public  GameObject            yunshi1_prefab;
        public  GameObject            jiguang_spwanPoint;
        public  GameObject            baozha_texiao;
        public  GameObject            tiaozhanshibai;
        public  GameObject            gongxiguoguan;
        /// <summary>
        /// Any instance assigned in the inspector is replaced in Start, and Update drives this
        /// tracker with the frame's delta time.
        /// </summary>
        public  STimeStateTracker     SDelayPlayer;
        public  GameObject            bg;
        public  GameObject            bg1;
        public  GameObject            bg2;
        public  List<Texture2D>       Texture2Ds;
        public  GameObject            feichuanBaozha;
        private Canvas                canvas;
        private Action<bool>          onpauseEvent;
        private int                   gameLayer;
        /// <summary>
        /// Recreated empty on every NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set by OnAnswerCorrect or OnAnswerError in PK mode and read on the second PK pass
        /// through NextGame to report Win or Lose.
        /// </summary>
        private bool                  PKResult;
        /// <summary>
        /// When true, NextGame replays the current stage through RestartGame instead of choosing a
        /// stage.
        /// </summary>
        private bool                  ReAnswer;
        /// <summary>
        /// tip enables the hint countdown in Update; doTip records that the hint already fired, so
        /// DoTipContent runs at most once per countdown.
        /// </summary>
        private bool                  tip;
        private bool                  doTip;
        /// <summary>
        /// Seconds of unpaused play before DoTipContent fires.
        /// </summary>
        private float                 tipMaxTime = 10;
        private float                 tipCurrentTime;
        /// <summary>
        /// Filled in Start by GetWorldCorners in Unity's corner order: bottom-left, top-left,
        /// top-right, bottom-right. DoYunshiMove reads its bounce walls from these four world
        /// positions.
        /// </summary>
        private Vector3[]             contents = new Vector3[4];
        /// <summary>
        /// In PK mode the first NextGame call plays a stage and sets this flag, so the next call
        /// reports the result instead of playing again.
        /// </summary>
        private bool                  playedPK;
        private List<GameObject>      toShowList;
        private GameObject            currentChoiceTarget;
        private GameObject            currentCursor;
        private GameObject            yunshi1;
        /// <summary>
        /// Parallel with yunshisDirection: index i of both lists describes the same moving object.
        /// </summary>
        private List<GameObject>      yunshis;
        private List<Vector3>         yunshisDirection;
        /// <summary>
        /// Size value of each live object (8, 4, 2 or 1); YunshiBeihui uses it to choose which
        /// smaller pair to spawn.
        /// </summary>
        private Dictionary<GameObject, int> yunshisID;
        private bool                  playPrologue = true;
        /// <summary>
        /// While true, Update stops after advancing SDelayPlayer, so there is no input or movement.
        /// Start sets it false.
        /// </summary>
        private bool                  isPrologue;
        public GameObject             feichuan;
        /// <summary>
        /// Hits counted in the current stage; reset by each StartGame method.
        /// </summary>
        private int                   killCount = 0;
        /// <summary>
        /// Scroll speed in units per second passed to backgroundMove.
        /// </summary>
        private float                 moveSpeed           = 300;
        /// <summary>
        /// Hits needed to clear a stage. StartGame1, 2 and 3 set it to 3, 7 and 15.
        /// </summary>
        private int                   maxKillCount        = 3;
        /// <summary>
        /// Base horizontal speed. addOnMoveSpeed starts here and falls back to it whenever no arrow
        /// key is held.
        /// </summary>
        public float                  feichuanMoveSpeed   = 300;
        private List<Tweener>         backgroundTweens;
        /// <summary>
        /// While isReIntroduce is true, Update replays introduceString every 10 seconds of game
        /// time.
        /// </summary>
        private bool                  isReIntroduce;
        private float                 reIntroduceTime;
        private string                introduceString     = string.Empty;
        /// <summary>
        /// True while a stage is live. The first win or loss clears it, so only one outcome fires
        /// per stage; it also gates yunshi movement and the firing cooldown.
        /// </summary>
        private bool                  isGameStart;
        private bool                  isHolding;
        private float                 currentHodingTime;
        private Vector3                  lastDir             = Vector3.zero;
        private float                 maxHodingTime       = 0.1f;
        /// <summary>
        /// Added to addOnMoveSpeed per second while an arrow key is held, up to the 500 cap in
        /// Update.
        /// </summary>
        private float                 dFeichuanSpeed      = 2000;
        private float                 addOnMoveSpeed;
        /// <summary>
        /// Base speed for yunshi movement; the StartGame methods set it per stage.
        /// </summary>
        private float                 yunshiSpeed         = 300;
        private bool                  hasHold;
        public GameObject             jiguang;
        /// <summary>
        /// Minimum seconds between two jiguang spawns; reActJiguangTime counts toward it.
        /// </summary>
        private float                 maxReActJiguangTime = 0.2f;
        private float                 reActJiguangTime;
        /// <summary>
        /// Gates all keyboard movement and firing in Update.
        /// </summary>
        private bool                  canChoice;
        /// <summary>
        /// PK stage selector taken from PkQuestionMgr in IsPKMode; 1 and 2 pick those stages, and
        /// any other value picks stage 3.
        /// </summary>
        private int                   pkRound;
        private bool                  isPKModel;
        /// <summary>
        /// Local position of each object the first time DoAndDelayShowGameObject saw it.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Selectable objects grouped by layer number, used by the nearest-target and cone-search
        /// helpers.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds the object's layer. Lookups by currentLayer
        /// need it set first.
        /// </summary>
        private int                               currentLayer                          = -1;
        /// <summary>
        /// Half-angle in degrees of the search cone used by GetNextInputObject.
        /// </summary>
        private float                             angleOfCheck = 60;
        /// <summary>
        /// Object that all distance and direction searches measure from.
        /// </summary>
        private GameObject                        lastCheck;

        #endregion

        /// <summary>
        /// Scrolls children "1" and "2" of bg from local y 720 down to -720 at a constant speed,
        /// looping forever, and returns the tweens so a caller can kill them before starting again.
        /// </summary>
        public List<Tweener> backgroundMove(float moveSpeed)
        {
            List<Tweener> tweens = new List<Tweener>();
            float         time   = 0f;
            Transform     tm     = bg.transform.Find("1");
            Tweener       tween  = null;
            tm.transform.localPosition = new Vector3(0, 720, 0);
            // The distance is 1440 units, so moveSpeed 300 gives a 4.8 second cycle.
            time                       = 1440 / moveSpeed;
            tween = tm.DOLocalMove(new Vector3(0, -720, 0), time, false).SetEase(Ease.Linear).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart);
            // Starts child "1" half a cycle ahead, at y 0 while "2" is at 720, so the two 720-high
            // strips stay stacked with no gap as they loop.
            tween.Goto(time * 0.5f, true);
            tweens.Add(tween);
            tm                         = bg.transform.Find("2");
            tm.transform.localPosition = new Vector3(0, 720, 0);
            time                       = 1440 / moveSpeed;
            tween = tm.DOLocalMove(new Vector3(0, -720, 0), time, false).SetEase(Ease.Linear).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart);
            tweens.Add(tween);
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].Play();
            }

            return tweens;
        }

        /// <summary>
        /// Handles a hit on one yunshi. It replaces the object with two smaller ones moving up and
        /// out, plays an explosion, and counts the kill. Size 8 yields two 4s, 4 yields two 2s, 2
        /// yields two 1s, and a 1 leaves nothing.
        /// </summary>
        public void YunshiBeihui(Vector3 attackPoint, GameObject yunshi, Collision2D c)
        {
            killCount++;
            // Turning the collider off first keeps the same object from being counted twice before
            // Destroy takes effect.
            c.collider.enabled = false;
            int flag = yunshisID[yunshi];
            if (flag == 8)
            {
                // Both parts are random in 0.5 to 1, so v1 points up and to the right, at an angle
                // between about 27 and 63 degrees.
                Vector3 v1 = Vector3
                    .Normalize(new Vector3(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f)))
                    .normalized;
                // Reflecting across the normal (-1,0,0) negates x, so v2 mirrors v1: for example
                // (0.6,0.8) gives (-0.6,0.8).
                Vector3 v2 = Vector3.Reflect(v1, new Vector3(-1, 0, 0)).normalized;

                GameObject yunshiNew1 = Instantiate(yunshi4_prefab1, yunshi_prefab.transform.parent);
                yunshiNew1.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew1.name                                       = "2";
                yunshiNew1.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew1.transform.localScale                       = new Vector3(0.8f, 0.8f, 0.8f);
                yunshis.Add(yunshiNew1);
                yunshisID.Add(yunshiNew1, 4);
                yunshisDirection.Add(v1);

                GameObject yunshiNew2 = Instantiate(yunshi4_prefab2, yunshi_prefab.transform.parent);
                yunshiNew2.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew2.name                                       = "2";
                yunshiNew2.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew2.transform.localScale                       = new Vector3(0.8f, 0.8f, 0.8f);
                yunshis.Add(yunshiNew2);
                yunshisID.Add(yunshiNew2, 4);
                yunshisDirection.Add(v2);
            }
            else if (flag == 4)
            {
                Vector3 v1 = Vector3
                    .Normalize(new Vector3(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f)))
                    .normalized;
                Vector3 v2 = Vector3.Reflect(v1, new Vector3(-1, 0, 0)).normalized;

                GameObject yunshiNew1 = Instantiate(yunshi2_prefab, yunshi_prefab.transform.parent);
                yunshiNew1.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew1.name                                       = "2";
                yunshiNew1.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew1.transform.localScale                       = new Vector3(0.6f, 0.6f, 0.6f);
                yunshis.Add(yunshiNew1);
                yunshisID.Add(yunshiNew1, 2);
                yunshisDirection.Add(v1);

                GameObject yunshiNew2 = Instantiate(yunshi2_prefab, yunshi_prefab.transform.parent);
                yunshiNew2.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew2.name                                       = "2";
                yunshiNew2.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew2.transform.localScale                       = new Vector3(0.6f, 0.6f, 0.6f);
                yunshis.Add(yunshiNew2);
                yunshisID.Add(yunshiNew2, 2);
                yunshisDirection.Add(v2);
            }
            else if (flag == 2)
            {
                Vector3 v1 = Vector3
                    .Normalize(new Vector3(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f)))
                    .normalized;
                Vector3 v2 = Vector3.Reflect(v1, new Vector3(-1, 0, 0)).normalized;

                GameObject yunshiNew1 = Instantiate(yunshi1_prefab, yunshi_prefab.transform.parent);
                yunshiNew1.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew1.name                                       = "2";
                yunshiNew1.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew1.transform.localScale                       = new Vector3(0.4f, 0.4f, 0.4f);
                yunshis.Add(yunshiNew1);
                yunshisID.Add(yunshiNew1, 1);
                yunshisDirection.Add(v1);
                
                GameObject yunshiNew2 = Instantiate(yunshi1_prefab, yunshi_prefab.transform.parent);
                yunshiNew2.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshiNew2.name                                       = "2";
                yunshiNew2.transform.localPosition                    = yunshi.transform.localPosition;
                yunshiNew2.transform.localScale                       = new Vector3(0.4f, 0.4f, 0.4f);
                yunshis.Add(yunshiNew2);
                yunshisID.Add(yunshiNew2, 1);
                yunshisDirection.Add(v2);
            }
            // New pieces were appended at the end, so the hit object's index is unchanged and
            // removing it from both lists keeps them parallel.
            int          index        = yunshis.IndexOf(yunshi);
            yunshis.RemoveAt(index);
            yunshisID.Remove(yunshi);
            yunshisDirection.RemoveAt(index);
            Vector3      position     = yunshi.transform.position;
            GameObject   baozha       = Instantiate(baozha_texiao, baozha_texiao.transform.parent);
            baozha.transform.position = position;
            baozha.SetActive(true);
            baozha.GetComponentInChildren<ParticleSystem>().Play(true);
            // The explosion copy is removed two seconds later on the same tracker, so a pause
            // delays its cleanup too.
            SDelayPlayer.DelayDo(() => { Destroy(baozha); }, 2);
            Destroy(yunshi);
            // The totals match a full clear: a stage-1 size-2 object takes 1+2 = 3 hits, a stage-2
            // size-4 one 1+2+4 = 7, and a stage-3 size-8 one 1+2+4+8 = 15.
            if (killCount == maxKillCount)
            {
                if (isGameStart)
                {
                    isGameStart = false;
                    OnAnswerCorrect();
                }
            }
        }

        /// <summary>
        /// Ends the stage as a loss on the first call while a stage is live; later calls do nothing
        /// because isGameStart is cleared first.
        /// </summary>
        public void FeichuanBeihui(Vector3 attackPoint)
        {
            if (isGameStart)
            {
                isGameStart = false;

                // Plays the non-looping "baozha" animation on track 0, which replaces the looping
                // "daiji" idle set in StartGame.
                feichuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);

                feichuanBaozha.transform.position = feichuan.transform.position;
                feichuanBaozha.SetActive(true);
                feichuanBaozha.GetComponentInChildren<ParticleSystem>().Play(true);

                // The shared effect object is hidden after two seconds so it can be reused on the
                // next loss.
                SDelayPlayer.DelayDo(() => { feichuanBaozha.SetActive(false); }, 2);

                Debug.Log("飞船被毁");
                OnAnswerError();
            }
        }

        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
            }
        }
        private string choiceObjectString = "T7L4ChoiceItem";
        /// <summary>
        /// Plays the clip named by choiceObjectString, skipping it when no SoundMgr instance
        /// exists.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance!=null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
            }
        }
        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }

        /// <summary>
        /// Walks up from the panel's parent until it finds a Canvas component, then caches that
        /// Canvas so later calls return it at once.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform tm = gameObject.transform.parent;
                while (true)
                {
                    if (tm.GetComponent<Canvas>() != null)
                        break;
                    else
                        tm = tm.transform.parent;
                }

                canvas = tm.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes g's RectTransform to the full screen in canvas units. For example, a 1920x1080
        /// screen at scaleFactor 1.5 gives a sizeDelta of 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform R = g.GetComponent<RectTransform>();
            R.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        private System.Diagnostics.Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Sets up per-panel state, hooks pause to Time.timeScale, and starts the title. IsPKMode
        /// must run before ShowTitle so that NextGame sees isPKModel and pkRound.
        /// </summary>
        protected override void Start()
        {
            (particleArea.transform as RectTransform).GetWorldCorners(contents);

            addOnMoveSpeed = feichuanMoveSpeed;

            SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>()==null)
            {
               Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

             ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Pausing sets timeScale to 0, which also stops the Time.deltaTime-based movement and
            // DOTween tweens that use scaled time.
            onpauseEvent = ispause =>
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
            InitLayerChecks();
            isPKModel = IsPKMode();

                ShowTitle();
            
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title for four seconds on SDelayPlayer, then swaps to gameContent and enters
        /// the first stage through NextGame.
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
            
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4);
        }

        public void InitAllGameStates()
        {
            
        }

        /// <summary>
        /// Decides what runs after the title or after a stage result. Outside PK mode each call
        /// raises gameLayer: 1, 2 and 3 start those stages, and 4 or more sends the score.
        /// OnAnswerError lowers gameLayer first, so a failed stage 2 goes 2 to 1 and back to 2 and
        /// replays.
        /// </summary>
        public void NextGame()
        {
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Any hint countdown already running restarts from zero.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip          = false;
            }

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
                        // Second PK pass: the one stage is finished, so the result goes to
                        // PkQuestionMgr instead of starting another stage.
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
        /// Replays the stage held in gameLayer through AfterGameInit only. The StartGame setup of
        /// background, feichuan and kill limits is not repeated.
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
        /// Moves cursor1 onto defaultTarget and makes that target current. A confirm sound plays
        /// only when playEffectChoice is true.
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
            currentChoiceTarget              = defaultTarget;
            // Making it the last sibling draws the target above its siblings in the UI.
            defaultTarget.transform.SetAsLastSibling();
        }
        
        
       
        /// <summary>
        /// One second after the call, creates fresh tracking collections and spawns the stage's
        /// first yunshi. Its size depends on gameLayer: 1 gives size 2 at scale 0.6, 2 gives size 4
        /// at scale 0.8, and anything else gives size 8 at full scale.
        /// </summary>
        public void DoGameProgress()
        {
            SDelayPlayer.DelayDo(() =>
            {
                yunshisID = new Dictionary<GameObject, int>();

                yunshis = new List<GameObject>();
                yunshisDirection = new List<Vector3>();

                yunshi1 = Instantiate(yunshi_prefab, yunshi_prefab.transform.parent);
                yunshi1.GetComponentInChildren<YunshiBehaviour>().enabled = true;
                yunshi1.name                                    = "2";
                yunshi1.transform.localPosition                 = new Vector3(-749, 429);
                yunshis.Add(yunshi1);

                if (gameLayer == 1)
                {
                    yunshisID.Add(yunshi1, 2);
                    yunshi1.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
                else if (gameLayer == 2)
                {
                    yunshisID.Add(yunshi1, 4);
                    yunshi1.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                else
                {
                    yunshisID.Add(yunshi1, 8);
                    yunshi1.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                // (1,-1,0) normalized is about (0.707,-0.707), so the first object starts moving
                // down and to the right from its top-left spawn point.
                yunshisDirection.Add(Vector3.Normalize(new Vector3(1, -1, 0)).normalized);
            }, 1);

            // Set at once, a second before the spawn. In that window DoYunshiMove either returns
            // on a null list or walks whatever list the last stage left.
            isGameStart = true;
        }

        /// <summary>
        /// Starts the yunshi spawn, restarts the hint countdown and enables input; the stage itself
        /// comes from the gameLayer field.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            ReTip();

            SetCanChoice();
        }


        /// <summary>
        /// Shuffles gameObjects into toShowList and moves the shuffled objects onto the original
        /// positions in order. The caller's list is left empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> gameCursorsPos = new List<Vector3>();

            foreach (var a in gameObjects)
            {
                gameCursorsPos.Add(a.transform.position);
            }

            toShowList = new List<GameObject>();
            // The j-- and j++ cancel out, so j stays 0 and the loop runs once per element while i
            // counts down. Each pass draws from the i elements still left.
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int random = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[random]);
                gameObjects.RemoveAt(random);
            }

            // Example: A, B and C sit at p0, p1 and p2; if the draw order is C, A, B, then C moves
            // to p0, A to p1 and B to p2.
            for (int i = 0; i < gameCursorsPos.Count; i++)
            {
                toShowList[i].transform.position = gameCursorsPos[i];
            }
        }

        private void prologue()
        {
        }

        /// <summary>
        /// Sets up stage 1: speed 300 and 3 hits to clear. It restarts the scroll, brings feichuan
        /// in, and two seconds later calls AfterGameInit, whose own one-second delay puts the spawn
        /// three seconds after this call.
        /// </summary>
        public void StartGame1()
        {
            yunshiSpeed  = 300f;
            killCount    = 0;
            maxKillCount = 3;
            // The old scroll tweens must be killed before backgroundMove makes new ones, or both
            // sets would keep moving bg's children.
            if (backgroundTweens != null)
            {
                for (int i = 0; i < backgroundTweens.Count; i++)
                {
                    backgroundTweens[i].Kill();
                }
            }

            bg1.transform.localPosition = new Vector3(0, 0, 0);
            bg2.transform.localPosition = new Vector3(0, -720f, 0);
            backgroundTweens            = backgroundMove(moveSpeed);

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L3HuojianFei");

            // feichuan rises from y -519 to -293 over one second with an overshooting ease.
            feichuan.transform.localPosition = new Vector3(0, -519, 0);
            feichuan.SetActive(true);
            feichuan.transform.DOLocalMove(new Vector3(0, -293), 1f).SetEase(Ease.OutBack);
            SkeletonGraphic feichuanSkeleton = feichuan.GetComponent<SkeletonGraphic>();
            feichuanSkeleton.AnimationState.SetAnimation(0, "daiji", true);
            // Resets alpha to full, since the previous stage's blink or a fade may have left it
            // changed.
            feichuanSkeleton.color = Color.white;
            SDelayPlayer.DelayDo(
                () =>
                {
                    // Fades to 0.1 and back four times, 0.3 seconds each. An even number of yoyo
                    // loops ends back at full alpha, 1.2 seconds later.
                    feichuanSkeleton.DOFade(0.1f, 0.3f).SetEase(Ease.Linear)
                        .SetLoops(4, LoopType.Yoyo);
                }, 1);
            SDelayPlayer.DelayDo(() => { AfterGameInit(1); }, 2);

            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence as StartGame1, but with speed 400 and 7 hits to clear.
        /// </summary>
        public void StartGame2()
        {
            yunshiSpeed  = 400f;
            killCount    = 0;
            maxKillCount = 7;
            if (backgroundTweens != null)
            {
                for (int i = 0; i < backgroundTweens.Count; i++)
                {
                    backgroundTweens[i].Kill();
                }
            }

            bg1.transform.localPosition = new Vector3(0, 0, 0);
            bg2.transform.localPosition = new Vector3(0, -720f, 0);
            backgroundTweens            = backgroundMove(moveSpeed);

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L3HuojianFei");

            feichuan.transform.localPosition = new Vector3(0, -519, 0);
            feichuan.SetActive(true);
            feichuan.transform.DOLocalMove(new Vector3(0, -293), 1f).SetEase(Ease.OutBack);
            SkeletonGraphic feichuanSkeleton = feichuan.GetComponent<SkeletonGraphic>();
            feichuanSkeleton.AnimationState.SetAnimation(0, "daiji", true);
            feichuanSkeleton.color = Color.white;
            SDelayPlayer.DelayDo(
                () =>
                {
                    feichuanSkeleton.DOFade(0.1f, 0.3f).SetEase(Ease.Linear)
                        .SetLoops(4, LoopType.Yoyo);
                }, 1);
            SDelayPlayer.DelayDo(() => { AfterGameInit(1); }, 2);

            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence as StartGame1, but with speed 400 and 15 hits to clear.
        /// </summary>
        public void StartGame3()
        {
            yunshiSpeed  = 400f;
            killCount    = 0;
            maxKillCount = 15;
            if (backgroundTweens != null)
            {
                for (int i = 0; i < backgroundTweens.Count; i++)
                {
                    backgroundTweens[i].Kill();
                }
            }

            bg1.transform.localPosition = new Vector3(0, 0, 0);
            bg2.transform.localPosition = new Vector3(0, -720f, 0);
            backgroundTweens            = backgroundMove(moveSpeed);

            SingletonMono<SoundMgr>.Instance.PlayClip("T27L3HuojianFei");

            feichuan.transform.localPosition = new Vector3(0, -519, 0);
            feichuan.SetActive(true);
            feichuan.transform.DOLocalMove(new Vector3(0, -293), 1f).SetEase(Ease.OutBack);
            SkeletonGraphic feichuanSkeleton = feichuan.GetComponent<SkeletonGraphic>();
            feichuanSkeleton.AnimationState.SetAnimation(0, "daiji", true);
            feichuanSkeleton.color = Color.white;
            SDelayPlayer.DelayDo(
                () =>
                {
                    feichuanSkeleton.DOFade(0.1f, 0.3f).SetEase(Ease.Linear)
                        .SetLoops(4, LoopType.Yoyo);
                }, 1);
            SDelayPlayer.DelayDo(() => { AfterGameInit(1); }, 2);

            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();
        }

        /// <summary>
        /// Moves feichuan along dir and clamps its local x to -550..550. A delta of exactly 1 means
        /// continuous movement at addOnMoveSpeed per second; any other delta moves a fixed 50
        /// units.
        /// </summary>
        public void MoveFeichuan(Vector3 dir, float delta = 1f)
        {
            dir = Vector3.Normalize(dir);
            if (delta == 1f)
            {
                // At the 500 speed cap and 60 frames per second this moves about 8.3 units per
                // frame.
                feichuan.transform.localPosition += dir * addOnMoveSpeed * Time.deltaTime;
            }
            else
            {
                feichuan.transform.localPosition += dir * 50;
            }

            // pos is read once after the move; both checks use it, and at most one of them can be
            // true.
            float pos = feichuan.transform.localPosition.x;
            if (pos < -550)
            {
                feichuan.transform.localPosition = new Vector3(-550, feichuan.transform.localPosition.y,
                    feichuan.transform.localPosition.z);
            }

            if (pos > 550)
            {
                feichuan.transform.localPosition = new Vector3(550, feichuan.transform.localPosition.y,
                    feichuan.transform.localPosition.z);
            }
        }

        /// <summary>
        /// Each frame: handles the pause, advances the delay tracker, then, when not in the
        /// prologue, runs the reintroduction timer, keyboard input, the hint countdown and yunshi
        /// movement.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                // Returning before SDelayPlayer.Update means every queued delay stays frozen for
                // the whole pause.
                return;
            }
            else
            {
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    // The cursor comes back only while currentCursor is set; HideAllCursor clears
                    // it so the cursor stays hidden.
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }
            else
            {
                if (isGameStart)
                {
                    timerCount += Time.deltaTime;
                    if (isReIntroduce)
                    {
                        reIntroduceTime += Time.deltaTime;
                        if (reIntroduceTime > 10f)
                        {
                            // Subtracting 10 instead of zeroing keeps the overshoot, so the
                            // replays stay on a steady 10-second rhythm.
                            reIntroduceTime -= 10f;
                            if (SingletonMono<SoundMgr>.Instance != null)
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                            }
                        }
                    }
                }
                if (canChoice)
                {
                    Vector3 inputDirection = (Vector3.zero);
                    // The else-if gives the right arrow priority when both arrow keys are held.
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        inputDirection += Vector3.right;
                    }
                    else if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        inputDirection += Vector3.left;
                    }

                    if (inputDirection != Vector3.zero)
                    {
                        // Starting from the 300 base, adding 2000 per second reaches the 500 cap
                        // in 0.1 seconds of holding.
                        addOnMoveSpeed += (dFeichuanSpeed * Time.deltaTime);
                        if (addOnMoveSpeed > 500)
                        {
                            addOnMoveSpeed = 500;
                        }

                        MoveFeichuan(inputDirection);
                    }
                    else
                    {
                        addOnMoveSpeed = feichuanMoveSpeed;
                    }


                    // Any of the listed keys fires while held, limited by the cooldown below.
                    if (Input.GetKey(KeyCode.KeypadEnter)
                        || Input.GetKey((KeyCode)10)
                        || Input.GetKey(KeyCode.Space)
                        || Input.GetKey(KeyCode.JoystickButton0))
                    {
                        {
                            // reActJiguangTime only grows while isGameStart is true, so no shots
                            // fire between stages.
                            if (reActJiguangTime > maxReActJiguangTime)
                            {
                                reActJiguangTime = 0;
                                SingletonMono<SoundMgr>.Instance.PlayClip("T27L3Jiguang");
                                GameObject newJiguang = Instantiate(jiguang, feichuan.transform.parent);
                                newJiguang.SetActive(true);
                                newJiguang.transform.position = jiguang_spwanPoint.transform.position;
                                // Inserting at feichuan's sibling index pushes feichuan one place
                                // later, so each shot draws behind it.
                                newJiguang.transform.SetSiblingIndex(feichuan.transform.GetSiblingIndex());
                                // The flight time gives a constant 900 units per second up to y
                                // 1200. For example, a start at y -250 gives 1450/900, about 1.61
                                // seconds.
                                var time = (1200 - newJiguang.transform.localPosition.y) /
                                           900 * 1;
                                newJiguang.transform.DOLocalMoveY(1200, time).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    // The check skips Destroy when the shot is already gone before
                                    // its tween completes.
                                    if (newJiguang != null)
                                    {
                                        Destroy(newJiguang);
                                    }
                                });
                            }

                            jiguang.SetActive(true);
                        }
                    }
                }
                if (tip)
                {
                    if (!doTip)
                    {
                        tipCurrentTime += Time.deltaTime;
                        // The countdown runs only while tip is set and the hint has not fired;
                        // isTips must also allow it before DoTipContent runs.
                        if (isTips && tipCurrentTime >= tipMaxTime)
                        {
                            doTip = true;
                            DoTipContent();
                        }
                    }
                }

                if (isGameStart)
                {
                    reActJiguangTime += Time.deltaTime;
                    DoYunshiMove();
                }
            }
        }

        /// <summary>
        /// Draws the four particleArea corners in the editor: white bottom-left, red top-left,
        /// black top-right, blue bottom-right.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.white;
            
            Gizmos.DrawSphere(contents[0], 1);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(contents[1], 1);
            Gizmos.color = Color.black;
            Gizmos.DrawSphere(contents[2], 1);
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(contents[3], 1);
        }

        /// <summary>
        /// Moves every tracked yunshi one frame and bounces it off the walls stored in contents. At
        /// each wall it clamps the position and then reflects the direction, so an object cannot
        /// stay outside and flip back and forth.
        /// </summary>
        public void DoYunshiMove()
        {
            if (yunshis == null)
            {
                return;
            }

            for (int i = 0; i < yunshis.Count; i++)
            {
                Transform yunshi = yunshis[i].transform;
                yunshi.localPosition +=
                    yunshisDirection[i] * yunshiSpeed * Time.deltaTime;
                // The extra term takes 100 from the vertical speed only. At speed 300 with
                // direction (0.707,-0.707), x moves about 212 units per second and y about -141.
                yunshi.localPosition += new Vector3(0, -100 * yunshisDirection[i].y,0) * Time.deltaTime;

                // contents[0].y is the bottom edge; the one-unit margin keeps the next frame from
                // hitting the same wall again.
                if (yunshi.position.y <= contents[0].y + 1)
                {
                    yunshi.position = new Vector3(yunshi.position.x, contents[0].y + 1);
                    // Reflecting across the normal (0,1) flips the sign of y, so a downward move
                    // turns upward.
                    yunshisDirection[i] =
                        Vector3.Reflect(yunshisDirection[i], new Vector3(0, 1, 0)).normalized;
                }

                if (yunshi.position.y >= contents[1].y - 1)
                {
                    yunshi.position = new Vector3(yunshi.position.x, contents[1].y - 1, 0);
                    yunshisDirection[i] =
                        Vector3.Reflect(yunshisDirection[i], new Vector3(0, -1, 0)).normalized;
                }

                // Left wall from the bottom-left corner and right wall from the top-right corner.
                // A reflection across an x-normal flips only the horizontal part.
                if (yunshi.position.x <= contents[0].x)
                {
                    yunshi.position = new Vector3(contents[0].x, yunshi.position.y);
                    yunshisDirection[i] =
                        Vector3.Reflect(yunshisDirection[i], new Vector3(1, 0, 0)).normalized;
                }

                if (yunshi.position.x >= contents[2].x)
                {
                    yunshi.position = new Vector3(contents[2].x, yunshi.position.y);
                    yunshisDirection[i] =
                        Vector3.Reflect(yunshisDirection[i], new Vector3(-1, 0, 0)).normalized;
                }
            }
        }


        /// <summary>
        /// Stops the hint countdown and clears any shown hint; ReTip must run before it counts
        /// again.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        // 游戏进行中确定事件的方法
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
        /// Clearing currentCursor stops Update from turning the cursor back on after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Handles a win. At 1 second it plays the pass sound and shows gongxiguoguan for 2
        /// seconds; at 2.5 seconds it runs DoGameFadeOut if a later non-PK stage exists; at 3.5
        /// seconds it calls NextGame.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce    = false;
            reIntroduceTime  = 0;
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                // currectCount comes from the base class and counts wins outside PK mode.
                currectCount++;
                ReAnswer = false;
                
            }
            float dA = 1;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T20L5PassLevel");
                }
                gongxiguoguan.SetActive(true);
                gongxiguoguan.GetComponent<DOTweenAnimation>().DORestart();
                SDelayPlayer.DelayDo(() => { gongxiguoguan.SetActive(false); }, 2);
                    
            }, dA);
            float duration = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float dB = 1;
                SDelayPlayer.DelayDo(() => { NextGame(); }, dB);
            }, dA + duration);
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
        /// Handles a loss: disables input, shows tiaozhanshibai for 2 seconds, and then calls
        /// NextGame after 3.5 seconds, or 2 in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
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

            SingletonMono<SoundMgr>.Instance.PlayClip("T20L5FailLevel");
            tiaozhanshibai.SetActive(true);
            tiaozhanshibai.GetComponent<DOTweenAnimation>().DORestart();
            SDelayPlayer.DelayDo(() => { tiaozhanshibai.SetActive(false); }, 2);

            if (!isPKModel)
            {
                SDelayPlayer.DelayDo(() =>
                {
                    // The list is replaced right away, so DoYunshiMove stops moving these objects
                    // while they fade out over one second and are destroyed.
                    var tmp = yunshis;
                    yunshis = new List<GameObject>();
                    for (int i = 0; i < tmp.Count; i++)
                    {
                        var tyunshi = tmp[i];
                        tyunshi.GetComponentInChildren<Image>().DOFade(0, 1).OnComplete(() => { Destroy(tyunshi); });
                    }
                }, 1);
            }

            float duration = 3.5f;
            if (isPKModel)
            {
                duration = 2f;
            }

            SDelayPlayer.DelayDo(() =>
            {
                // Lowering gameLayer before NextGame raises it again means the same stage replays.
                // In PK mode playedPK is already set, so NextGame reports a Lose instead.
                gameLayer--;
                NextGame();
            }, duration);
        }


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

        #region Tools

        /// <summary>
        /// Returns g's skeleton to its setup pose and clears all animation tracks. It does nothing
        /// when the skeleton is not yet built.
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
        /// With isPk false, the mode comes from DataMgr: only Pk returns true, and it also stores
        /// pkRound from PkQuestionMgr. A missing DataMgr counts as non-PK.
        /// </summary>
        private bool IsPKMode()
        {
            bool isPk = false;

            if (isPk)
            {
                pkRound = 3;
                return true;
            }
            else
            {
                if (SingletonMono<DataMgr>.Instance == null)
                {
                    return false;
                }

                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                        return false;
                    case GamePlayModeEnum.DayTask:
                        return false;
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                    case GamePlayModeEnum.Pk:
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Records g's local position the first time g is seen, so every later call passes that
        /// first position, not the current one. Each call adds another DelayPlayer component to g.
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

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        #endregion

        #region Check game object relationship

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var c in gameObjects)
            {
                AddCheckTarget(c, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and skips an object the layer already holds.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> s = inputLayerChecks[layer];
            if (!s.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes gameObject from the first layer that holds it and stops there.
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
        /// Sum of absolute parts: (3,-4,0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute part: (3,-4,0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Picks the extreme object in layerID for an axis direction. Right keeps the largest x,
        /// left the smallest x, up the smallest y and down the largest y. Other directions return
        /// null, and the layer must hold at least one object.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> gameObjects = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float      maxX    = gameObjects[0].transform.position.x;
                GameObject maxCObj = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    var curX = gameObjects[i].transform.position.x;
                    if (curX > maxX)
                    {
                        maxX          = curX;
                        maxCObj = gameObjects[i];
                    }
                }

                return maxCObj;
            }
            else if (dir == Vector3.left)
            {
                float      minX    = gameObjects[0].transform.position.x;
                GameObject minCObj = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    var curX = gameObjects[i].transform.position.x;
                    if (curX < minX)
                    {
                        minX          = curX;
                        minCObj = gameObjects[i];
                    }
                }

                return minCObj;
            }
            else if (dir == Vector3.up)
            {
                float      minY    = gameObjects[0].transform.position.y;
                GameObject minCObj = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    var curY = gameObjects[i].transform.position.y;
                    if (curY < minY)
                    {
                        minY          = curY;
                        minCObj = gameObjects[i];
                    }
                }

                return minCObj;
            }
            else if (dir == Vector3.down)
            {
                float      maxY    = gameObjects[0].transform.position.y;
                GameObject maxCObj = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    var curY = gameObjects[i].transform.position.y;
                    if (curY > maxY)
                    {
                        maxY          = curY;
                        maxCObj = gameObjects[i];
                    }
                }

                return maxCObj;
            }

            return null;
        }

        /// <summary>
        /// Returns the object in currentLayer closest to lastCheck by Chebyshev distance, skipping
        /// lastCheck itself; a layer of one returns null. lastCheck must be set when the layer
        /// holds more than one object.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float      minDis = float.MaxValue;
            GameObject target = null;

            if (gameObjects.Count == 1)
            {
                target = null;
            }
            else
            {
                foreach (var g in gameObjects)
                {
                    if (g != lastCheck)
                    {
                        var dir     = g.transform.position - lastCheck.transform.position;
                        var chebyDis = this.ChebyshevDistance(dir);
                        if (chebyDis < minDis)
                        {
                            minDis = chebyDis;
                            target = g;
                        }
                    }
                }
            }

            return target;
        }


        /// <summary>
        /// Makes g the search origin and takes its layer as currentLayer. currentChoiceTarget is
        /// set to g even when no layer holds it.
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
        /// Moves the highlight to the nearest remaining target and removes the object given from
        /// its layer, so it cannot be chosen again. On null nothing is removed.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(
            GameObject gameObject)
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
        /// Nearest object in layer 1 by squared distance, which keeps the same order as true
        /// distance without a square root.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPosition = center.transform.position;
            float   minDis         = float.MaxValue;

            GameObject target = null;

            List<GameObject> gameObjects = inputLayerChecks[1];

            foreach (GameObject g in gameObjects)
            {
                var dis = Vector3.SqrMagnitude(centerPosition - g.transform.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    target = g;
                }
            }

            return target;
        }

        /// <summary>
        /// 获得下一个多选输入对象
        /// 思路：在一个扇形区域内选择最近的物体
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];

            float minDis = float.MaxValue;

            GameObject target = null;
            float      minDot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            foreach (GameObject g in gameObjects)
            {
                if (g != lastCheck)
                {
                    var dir    = g.transform.position - lastCheck.transform.position;
                    var newDir = Vector3.Normalize(dir);
                    var dot    = Vector3.Dot(newDir, inputDirection);
                    if (dot > minDot)
                    {
                        var dis = Vector3.SqrMagnitude(dir);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            target = g;
                        }
                    }
                }
            }

            if (target != null)
            {
                lastCheck = target;
            }

            // When nothing lies in the cone, lastCheck stays the same and is returned, so the
            // selection stays put.
            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion

        /// <summary>
        /// DOTween.KillAll stops every DOTween tween, not only this panel's; the pause callback is
        /// removed and all pending delayed actions are stopped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }
        #region Clear events

        public void ClearEvents()
        {
        }

        #endregion
        
    }
}
