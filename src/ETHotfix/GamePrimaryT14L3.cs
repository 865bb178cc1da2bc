/*
 * Runs a three-round sorting game. A package with a random letter slides down a conveyor, and the
 * player steers it left or right into one of four columns, or drops it fast, by arrow keys or by
 * swipe. Start wires input, the trigger and the Spine animations, then ShowTitle hands off to
 * NextGame, which acts as the round state machine: it starts a layer through StartGameN, and that
 * ends in AfterGameInit and DoGameProgress, which spawn and tween one package. When the fall tween
 * completes, OnCompleteMove compares the package's column with its letter and calls
 * OnAnswerCorrect or OnAnswerError, and both come back to NextGame, where ReAnswer decides whether
 * to spawn again in the same layer or advance. In PK mode a single layer chosen by pkRound is
 * played and the following NextGame reports win or loss, while shared flags such as canChoice,
 * cannotMove and isPrologue gate both the swipe and the keyboard paths.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    public class GamePrimaryT14L3 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject chuansongdai_spine;
        public GameObject yali_spine;
        public GameObject xiangzi;
        /// <summary>
        /// Three package templates, each with a zimu child image; DoGameProgress clones one at
        /// random into the template's parent and replaces the letter sprite on the clone.
        /// </summary>
        public GameObject xz_xiangzi1;
        public GameObject xz_xz1_zimu;
        public GameObject xz_xiangzi2;
        public GameObject xz_xz2_zimu;
        public GameObject xz_xiangzi3;
        public GameObject xz_xz3_zimu;
        /// <summary>
        /// One foreground panel per layer; each StartGameN shows only its own, and OnAnswerCorrect
        /// slides the finished one out and the next one in.
        /// </summary>
        public GameObject qianjingGame1;
        public GameObject qianjingGame2;
        public GameObject qianjingGame3;
        public GameObject qj_ban;
        public GameObject qj_zimu1;
        public GameObject qj_zimu2;
        public GameObject qj_zimu3;
        public GameObject qj_zimu4;
        public GameObject texiao;
        public GameObject xiangzi_texiao;
        public GameObject texiao_yali_texiao;
        /// <summary>
        /// Hint arrow for the first tutorial step, which waits for a left input; jiantou2 serves
        /// the second step, which waits for down.
        /// </summary>
        public GameObject jiantou;
        /// <summary>
        /// Carries the triggerObj whose enter callback locks input once the package named a reaches
        /// it.
        /// </summary>
        public GameObject triglayer;
        public GameObject inputObject;
        
        /// <summary>
        /// text1 holds the live score as a numeric string that OnAnswerCorrect and OnAnswerError
        /// parse and rewrite; each StartGameN sets it to 0 before any package is scored.
        /// </summary>
        public Text text1;
        public Text text2;
        public Text text3;

        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        private Canvas canvas;
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        
        /// <summary>
        /// Track 0 of the yali_spine character; the handler e returns it to the looping idle
        /// animation after each one-shot.
        /// </summary>
        private Spine.AnimationState animationState;
        /// <summary>
        /// Conveyor belt animation; its TimeScale doubles as the belt speed, and 0 means stopped.
        /// </summary>
        private Spine.AnimationState chuansongdaiAnimation;

        /// <summary>
        /// Set by the trigger when the package reaches triglayer; blocks keyboard and swipe moves
        /// until OnAnswerCorrect or OnAnswerError clears it.
        /// </summary>
        private bool cannotMove = false;
        /// <summary>
        /// Edge flag so Update pauses and resumes the tweens and the belt only once per pause
        /// change.
        /// </summary>
        private bool paused = false;

        /// <summary>
        /// Current round, 1 to 3; in normal mode a value past 3 ends the game.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor = null;

        /// <summary>
        /// Outcome reported to PkQuestionMgr on the PK NextGame call that follows the single round.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// When true, NextGame spawns another package in the same layer instead of advancing.
        /// </summary>
        private bool ReAnswer = false;
        /// <summary>
        /// tip arms the idle-tip timer, and doTip marks it as fired so DoTipContent runs once per
        /// arming.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0;
        private float tipMaxTime = 10;
        /// <summary>
        /// Set on the first NextGame call in PK mode, so the next call reports the result instead
        /// of starting a round.
        /// </summary>
        private bool playedPK = false;
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Correct packages in the current layer, floored at 0 on mistakes.
        /// </summary>
        private int currentCorrectCount = 0;
        /// <summary>
        /// Letter index 1 to 4 of the live package; it must equal currentPositionID when the fall
        /// finishes.
        /// </summary>
        private int correctID = 0;
        /// <summary>
        /// Package currently on the belt; each DoGameProgress replaces it with a new clone.
        /// </summary>
        private GameObject newBaogu = null;
        /// <summary>
        /// Column index 1 to 4 into putOutPositions; it changes only when a sideways move tween
        /// completes.
        /// </summary>
        private int currentPositionID = 0;

        public Texture2D baoguoA;
        public Texture2D baoguoB;
        public Texture2D baoguoC;
        public Texture2D baoguoD;
        public Texture2D baoguoE;
        public Texture2D baoguoF;
        public Texture2D baoguoG;
        public Texture2D baoguoH;
        public Texture2D baoguoI;
        public Texture2D baoguoJ;
        public Texture2D baoguoK;
        public Texture2D baoguoL;

        /// <summary>
        /// Vertical fall of newBaogu; its completion scores the package.
        /// </summary>
        private Tweener currentMoveTweener = null;

        /// <summary>
        /// Correct packages needed to clear a layer; StartGame1, 2 and 3 set 10, 15 and 20.
        /// </summary>
        private int maxCorrectCount = 10;

        /// <summary>
        /// Tutorial step: 1 waits for left, 2 waits for down, 0 waits for nothing.
        /// </summary>
        private int prologueProgress = 0;

        /// <summary>
        /// Fall tween of the tutorial package, kept apart from currentMoveTweener so the tutorial
        /// never reaches OnCompleteMove scoring.
        /// </summary>
        private Tweener tweenerT;
        /// <summary>
        /// Maps column index 1 to 4 to a local spawn position; only x is reused as the column's
        /// target when moving sideways.
        /// </summary>
        private Dictionary<int, Vector3> putOutPositions;

        /// <summary>
        /// playPrologue allows the tutorial once, before the first normal layer 1; isPrologue is
        /// true while it runs and routes input to OnPrologue1 and OnPrologue2.
        /// </summary>
        private bool playPrologue = true;
        private bool isPrologue = false;

        /// <summary>
        /// Makes the character's entrance animation and voice play only on the first StartGameN
        /// call.
        /// </summary>
        private int playCount = 0;

        /// <summary>
        /// While this is set, Update replays introduceString every 10 seconds, counting in
        /// reIntroduceTime.
        /// </summary>
        private bool isReIntroduce = false;

        private float reIntroduceTime = 0;
        private string introduceString = String.Empty;

        /// <summary>
        /// Set by NextGame; enables the time counters in Update.
        /// </summary>
        private bool isGameStart = false;

        /// <summary>
        /// Belt TimeScale saved when a pause begins and restored when it ends.
        /// </summary>
        private float lastCSDSpeed = 0;

        /// <summary>
        /// Update's pause handling runs only while this is true; it turns false once the PK result
        /// is reported.
        /// </summary>
        private bool isgaming = false;
        /// <summary>
        /// Key into inputLayerChecks for the selection helpers; it stays -1 until
        /// SetDefaultInputObject finds a layer.
        /// </summary>
        private int currentLayer = -1;

        public GameObject jiantou2;

        /// <summary>
        /// Half-angle in degrees of the cone that GetNextInputObject searches along the input
        /// direction.
        /// </summary>
        private float angleOfCheck = 60;

        /// <summary>
        /// Sideways move tween; it is killed before a new one starts and when the package lands.
        /// </summary>
        private Tweener moveHorizontalTweener = null;
        
        /// <summary>
        /// Complete handler that makes every one-shot character animation end in the idle loop.
        /// </summary>
        private Spine.AnimationState.TrackEntryDelegate e;

        /// <summary>
        /// Cleared while a sideways move runs so inputs don't stack; set again when the move
        /// completes or when an input causes no move.
        /// </summary>
        private bool canChoice;
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Original local position of each object, recorded the first time it is passed to
        /// DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Maps a layer number to the list of selectable objects used by the selection helpers.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Currently selected object, from which the nearest-neighbour searches measure.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Plays the layer's instruction clip once; StopSoundDetal cuts it when a package is
        /// scored.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L3", false);
        }
        
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L3");
        }

        /// <summary>
        /// Walks up the transform parents from this panel to the first one with a Canvas and caches
        /// it, so later calls return the cached value without walking again.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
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
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes g to cover the screen in canvas units; dividing by scaleFactor undoes the canvas
        /// scaling, so at 1920x1080 with scale 2 the rect becomes 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Maps x linearly from [from, to] into [newFrom, newTo], clamping first so the result
        /// never leaves the target range; remap(-π, π, 1, 0, 0) returns 0.5, and passing newFrom
        /// larger than newTo reverses the direction.
        /// </summary>
        public float remap(float from, float to, float newFrom, float newTo, float x)
        {
            return Mathf.Clamp01((x - from) / (to - from)) * (newTo - newFrom) + newFrom;
        }

        /// <summary>
        /// Order matters: the Spine states and handler e are set up before base.Start, and
        /// ShowTitle runs last, because it schedules NextGame, which needs animationState,
        /// chuansongdaiAnimation, isPKModel and pkRound ready.
        /// </summary>
        protected override void Start()
        {
            RegisterGetPauseEvent(ispause =>
            {
                if (ispause)
                {
                }
            });
            isgaming = true;
            // Replaces the shaders of the dui and cuo images under ox_spine by name; Shader.Find
            // returns null when a shader is not included in the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Swipe handler: turns the swipe angle into one of four directions, then applies the
            // same gates as the keyboard path before moving the package.
            inputObject.AddSlideEvent().EndSlide(dir =>
            {
                dir = dir.normalized;
                // atan2 lies in [-π, π] and is mapped onto [1, 0], so right gives 0.5, up 0.25,
                // down 0.75 and left 0 or 1; a swipe (0, -1) has atan2 -π/2 and so v = 1 - 0.25 =
                // 0.75, the down band.
                float v = remap(-Mathf.PI, Mathf.PI, 1, 0, Mathf.Atan2(dir.y, dir.x));
                int direction = 1;
                // Each band is a quarter wide and centred on an axis; on a shared boundary such as
                // 0.125 the first matching branch wins.
                if ((v >= 0f && v <= .125f) || (v <= 1f && v >= .875f))
                {
                    direction = 1;
                    dir = Vector3.left;
                }
                else if (v >= .125f && v <= .375f)
                {
                    direction = 4;
                    dir = Vector3.up;
                    // Up swipes are dropped here, before any gate; no action moves a package up.
                    return;
                }
                else if (v >= .375f && v <= .625f)
                {
                    direction = 3;
                    dir = Vector3.right;
                }
                else if (v >= .625f && v <= .875f)
                {
                    direction = 2;
                    dir = Vector3.down;
                }

                if (isPause)
                {
                    return;
                }

                // During the tutorial only the direction expected by the current step advances it,
                // and any other swipe is discarded.
                if (isPrologue)
                {
                    if (prologueProgress == 1 && direction == 1)
                    {
                        OnPrologue1();
                    }

                    if (prologueProgress == 2 && direction == 2)
                    {
                        OnPrologue2();
                    }

                    return;
                }

                if (canChoice == false)
                {
                    return;
                }

                if (cannotMove)
                {
                    return;
                }

                // Reached only while choice is open and the package has not yet hit the trigger.
                OnChoiceGame1(dir);
            });

            text1.text = String.Empty;
            text2.text = String.Empty;
            text3.text = String.Empty;

            // DoGameProgress renames each spawned package to a, so only that package locks input
            // when it enters triglayer; the tutorial package keeps its clone name and never locks
            // it.
            triglayer.GetComponent<triggerObj>().onTriggerEnter = (collider, gameObject) =>
            {
                Debug.Log("触发碰撞");
                if (collider.gameObject.name == "a")
                {
                    cannotMove = true;
                }
            };

            texiao_yali_texiao.SetActive(false);
            xiangzi_texiao.SetActive(false);
            animationState = yali_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState;
            // The handler detaches itself from the state-level Complete event and then loops
            // daiji; the SetAnimation(...).Complete += e calls further down attach it to each
            // one-shot entry.
            e = (Spine.TrackEntry v) =>
            {
                animationState.Complete -= e;
                animationState.SetAnimation(0, "daiji", true);
            };
            chuansongdaiAnimation = chuansongdai_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState;
            // The belt loop is started but frozen at TimeScale 0, and so is the character's
            // entrance, so nothing moves until a StartGameN call raises the time scales.
            chuansongdaiAnimation.SetAnimation(0, "chuansongdai", true);
            StopSoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 0;
            animationState.TimeScale = 0;
            animationState.SetAnimation(0, "ruchang", false);

            // Every renderer under the character's effect gets the same area shader, looked up
            // once.
            Shader outLineShader = Shader.Find("UI/Unlit/Transparent Area");
            var rs = texiao_yali_texiao.GetComponentsInChildren<Renderer>();
            foreach (var r in rs)
            {
                r.material.shader = outLineShader;
            }

            base.Start();

            // isPrologue stays false until StartGame1 decides to run the tutorial.
            isPrologue = false;
            InitLayerChecks();
            // IsPKMode also stores pkRound, which NextGame reads to choose the PK layer.
            isPKModel = IsPKMode();
            ShowTitle();
            // PauseGame freezes or resumes global time; OnDestroy puts Time.timeScale back to 1 so
            // leaving while paused doesn't keep the scene frozen.
            RegisterGetPauseEvent(PauseGame);
        }

        void PauseGame(bool isPause)
        {
            if (isPause){Time.timeScale=0;}
            else{Time.timeScale=1;}
        }

        /// <summary>
        /// Restores the standard premultiplied Spine shader on g's SkeletonGraphic material.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader =
                Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with music and the name clip, then after 4 seconds swaps to the game
        /// content and makes the first NextGame call.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT14L3", false);
            DelayDo(() =>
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
        /// Central transition, called after the title and after every scored package, and ReAnswer
        /// takes precedence by replaying the current layer through RestartGame. Otherwise PK mode
        /// runs one layer picked by pkRound (1, 2, or anything else meaning 3) and reports PKResult
        /// on its next call. Normal mode advances gameLayer from 1 to 3 and sends the score after
        /// layer 3.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts an armed tip timer so each new package gets the full waiting time.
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
                if (isPKModel)
                {
                    if (playedPK == false)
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
                            isgaming = false;
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            isgaming = false;
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // After layer 3 is cleared, gameLayer becomes 4 and the final branch ends the
                    // game.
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
            }
        }

        /// <summary>
        /// Reopens input, re-arms the tip timer and spawns the next package in the same layer
        /// through AfterGameInit with continueGame set.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
        }

        /// <summary>
        /// Spawns one package: it picks a layer-dependent fall time and belt speed, clones a random
        /// template, assigns a random letter of this layer, places the clone at the top of a random
        /// column and tweens it down. The letter index becomes correctID, so the package counts as
        /// correct only if it lands in the column with the same index.
        /// </summary>
        public void DoGameProgress()
        {
            Debug.Log("gamelayer:" + gameLayer);
            // The 4-second default applies only outside layers 1 to 3; higher layers fall faster
            // (4.5, 3.7 and 2.9 s) on a faster belt.
            float cd = 4;
            PlaySoundChuansongdaiYidong();
            if (gameLayer == 1)
            {
                cd = 4.5f;
                chuansongdaiAnimation.TimeScale = 1.8f;
            }
            else if (gameLayer == 2)
            {
                cd = 3.7f;
                chuansongdaiAnimation.TimeScale = 2.2f;
            }
            else if (gameLayer == 3)
            {
                cd = 2.9f;
                chuansongdaiAnimation.TimeScale = 2.8f;
            }

            // Random.Range with ints excludes its upper bound, so this picks template 1 to 3, and
            // the later calls pick letter and column 1 to 4.
            int xzIndex = UnityEngine.Random.Range(1, 4);
            if (xzIndex == 1)
            {
                newBaogu = Instantiate(xz_xiangzi1, xz_xiangzi1.transform.parent);
            }
            else if (xzIndex == 2)
            {
                newBaogu = Instantiate(xz_xiangzi2, xz_xiangzi2.transform.parent);
            }
            else
            {
                newBaogu = Instantiate(xz_xiangzi3, xz_xiangzi3.transform.parent);
            }

            Image zimu = newBaogu.transform.Find("zimu").GetComponent<Image>();
            int zimuIndex = UnityEngine.Random.Range(1, 5);
            correctID = zimuIndex;

            if (gameLayer == 1)
            {
                if (zimuIndex == 1)
                {
                    zimu.sprite = Sprite.Create(baoguoA, new Rect(0, 0, baoguoA.width, baoguoA.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 2)
                {
                    zimu.sprite = Sprite.Create(baoguoB, new Rect(0, 0, baoguoB.width, baoguoB.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 3)
                {
                    zimu.sprite = Sprite.Create(baoguoC, new Rect(0, 0, baoguoC.width, baoguoC.height), new Vector2(0, 0));
                }
                else
                {
                    zimu.sprite = Sprite.Create(baoguoD, new Rect(0, 0, baoguoD.width, baoguoD.height), new Vector2(0, 0));
                }
            }
            else if (gameLayer == 2)
            {
                if (zimuIndex == 1)
                {
                    zimu.sprite = Sprite.Create(baoguoE, new Rect(0, 0, baoguoE.width, baoguoE.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 2)
                {
                    zimu.sprite = Sprite.Create(baoguoF, new Rect(0, 0, baoguoF.width, baoguoF.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 3)
                {
                    zimu.sprite = Sprite.Create(baoguoG, new Rect(0, 0, baoguoG.width, baoguoG.height), new Vector2(0, 0));
                }
                else
                {
                    zimu.sprite = Sprite.Create(baoguoH, new Rect(0, 0, baoguoH.width, baoguoH.height), new Vector2(0, 0));
                }
            }
            else if (gameLayer == 3)
            {
                if (zimuIndex == 1)
                {
                    zimu.sprite = Sprite.Create(baoguoI, new Rect(0, 0, baoguoI.width, baoguoI.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 2)
                {
                    zimu.sprite = Sprite.Create(baoguoJ, new Rect(0, 0, baoguoJ.width, baoguoJ.height), new Vector2(0, 0));
                }
                else if (zimuIndex == 3)
                {
                    zimu.sprite = Sprite.Create(baoguoK, new Rect(0, 0, baoguoK.width, baoguoK.height), new Vector2(0, 0));
                }
                else
                {
                    zimu.sprite = Sprite.Create(baoguoL, new Rect(0, 0, baoguoL.width, baoguoL.height), new Vector2(0, 0));
                }
            }

            zimu.SetNativeSize();

            // The start column is drawn independently of the letter, so a package can start in its
            // correct column; letter index 3 spawned in column 3 scores if left alone.
            currentPositionID = UnityEngine.Random.Range(1, 5);
            // Needs putOutPositions, which each StartGameN fills before AfterGameInit runs.
            newBaogu.transform.localPosition = putOutPositions[currentPositionID];
            newBaogu.SetActive(true);
            // This name is what the triglayer trigger checks to lock input.
            newBaogu.name = "a";

            SetCanChoice();

            // The fall runs from y 432 to -284, 716 units in all, at constant speed, which the
            // remaining-time formula in the down branch relies on.
            currentMoveTweener = newBaogu.transform.DOLocalMoveY(-284, cd)
                .SetEase(Ease.Linear).OnComplete(() => { OnCompleteMove(); });
        }


        /// <summary>
        /// Scores the landed package: it stops any sideways move, compares currentPositionID with
        /// correctID, adjusts currentCorrectCount and hands off to OnAnswerCorrect or
        /// OnAnswerError.
        /// </summary>
        private void OnCompleteMove()
        {
            if (moveHorizontalTweener != null)
            {
                // Killing the sideways tween skips its OnComplete, so a move still in flight when
                // the package lands leaves currentPositionID at the column it started from.
                moveHorizontalTweener.Kill();
            }

            // Unity performs Destroy at the end of the frame, so the position read below still
            // sees the package.
            Destroy(newBaogu);

            if (currentPositionID == correctID)
            {
                Debug.Log("正确");

                Vector3 wpos = newBaogu.transform.position;
                xiangzi_texiao.SetActive(true);
                xiangzi_texiao.GetComponent<ParticleSystem>().Play();
                Vector3 lpos = xiangzi_texiao.transform.position;
                // The burst keeps its own height and depth and takes only the package's x, so it
                // appears under the column where the package landed.
                xiangzi_texiao.transform.position = new Vector3(wpos.x, lpos.y, lpos.z);
                DelayDo(() => { xiangzi_texiao.SetActive(false); }, .6f);

                currentCorrectCount++;
                OnAnswerCorrect();
            }
            else
            {
                Debug.Log("错误");
                // A mistake costs one point but never goes below zero; from 0 a wrong landing
                // stays at 0.
                currentCorrectCount--;
                if (currentCorrectCount < 0)
                {
                    currentCorrectCount = 0;
                }

                SingletonMono<SoundMgr>.Instance.PlayClip("T14L3YaliKu", false);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Always spawns a package first; only layer 3 with continueGame then does extra selection
        /// work, restoring currentChoiceTarget as the starting selection.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            if (gameLayer == 1)
            {
                if (continueGame)
                {
                }
            }
            else if (gameLayer == 2)
            {
                if (continueGame)
                {
                }
            }
            else if (gameLayer == 3)
            {
                if (continueGame)
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
        }

        /// <summary>
        /// Shuffles which object stands at which spot. It records the original positions in order,
        /// draws the objects at random without replacement into toShowList, and moves the i-th
        /// drawn object to the i-th recorded position; the draw empties the passed list.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> pos = new List<Vector3>();
            foreach (GameObject gameObject in gameObjects)
            {
                pos.Add(gameObject.transform.position);
            }

            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--, j++)
            {
                // i counts the objects still left and each pass draws an index below it, so every
                // object is taken exactly once.
                int r = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[r]);
                gameObjects.RemoveAt(r);
            }

            for (int i = 0; i < pos.Count; i++)
            {
                toShowList[i].transform.position = pos[i];
            }
        }

        /// <summary>
        /// Tutorial opening: after 1 s a letter-A package appears in column 2 and starts a 4-second
        /// fall; after another second the fall and the belt freeze, the left arrow appears and step
        /// 1 waits. Letter A has index 1, one column to the left, so a single left input places it.
        /// </summary>
        private void prologue()
        {
            text1.text = String.Empty;
            text2.text = String.Empty;
            text3.text = String.Empty;
            DelayDo(() =>
            {                
                PlaySoundChuansongdaiYidong();
                chuansongdaiAnimation.TimeScale = 2;
                newBaogu = Instantiate(xz_xiangzi1, xz_xiangzi1.transform.parent);
                Image zimu = newBaogu.transform.Find("zimu").GetComponent<Image>();
                zimu.sprite = Sprite.Create(baoguoA, new Rect(0, 0, baoguoA.width, baoguoA.height), new Vector2(0, 0));
                newBaogu.transform.localPosition = putOutPositions[2];
                newBaogu.SetActive(true);
                // This tween has no OnComplete, so it never scores; it is paused rather than
                // killed so that OnPrologue1 can resume it.
                tweenerT = newBaogu.transform.DOLocalMoveY(-284, 4)
                    .SetEase(Ease.Linear);
                DelayDo(() =>
                {
                    Debug.Log("播放语音：请按方向键，将物品投放到指定区域。");
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L3Prologue1");
                    jiantou.SetActive(true);
                    prologueProgress = 1;
                    tweenerT.Pause();
                    StopSoundChuansongdaiYidong();
                    chuansongdaiAnimation.TimeScale = 0;
                }, 1f);
            }, 1f);
        }

        /// <summary>
        /// Checks isPlaying so the looping belt sound never starts twice; the stop method checks
        /// the same way, and the pair is called at each belt speed change.
        /// </summary>
        public void PlaySoundChuansongdaiYidong()
        {
            if (SingletonMono<SoundMgr>.Instance.isPlaying("T14L3ChuansongdaiXunhuan") == false)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L3ChuansongdaiXunhuan", true);
            }
        }

        public void StopSoundChuansongdaiYidong()
        {
            if (SingletonMono<SoundMgr>.Instance.isPlaying("T14L3ChuansongdaiXunhuan") == true)
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L3ChuansongdaiXunhuan");
            }
        }

        /// <summary>
        /// Prepares layer 1 with a 0/10 score, the four column positions, the layer-1 foreground
        /// and a running belt. On the first normal run it branches into the tutorial and returns;
        /// OnPrologue2 later calls StartGame1 again with playPrologue cleared, and that call
        /// schedules AfterGameInit(1).
        /// </summary>
        public void StartGame1()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L3Prologue2");
            text1.text = "0";
            text2.text = "/";
            text3.text = "10";

            // Filled here, before the tutorial branch, because prologue and OnPrologue1 read
            // columns 2 and 1.
            putOutPositions = new Dictionary<int, Vector3>();
            putOutPositions.Add(1, new Vector3(-216, 432, 0));
            putOutPositions.Add(2, new Vector3(22.37f, 432, 0));
            putOutPositions.Add(3, new Vector3(264, 432, 0));
            putOutPositions.Add(4, new Vector3(502, 432, 0));

            qianjingGame1.SetActive(true);
            qianjingGame2.SetActive(false);
            qianjingGame3.SetActive(false);
            PlaySoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 4;

            isReIntroduce = false;
            
            PauseTip();

            animationState.TimeScale = 1;
            Debug.Log("播放语音，请将包裹按字母区分投放");
            if (playCount == 0)
            {
                playCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L3ZhujueChuchang");
                // The entrance plays only on the very first StartGameN call, and e then returns
                // the character to idle.
                animationState.SetAnimation(0, "ruchang", false).Complete += e;
            }

            float t = 0;
            if (isPKModel == false)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    t = 11f;
                    prologue();
                    return;
                }
            }

            // currentCorrectCount and maxCorrectCount are reset inside the delayed action, just
            // before the first package spawns.
            DelayDo(() =>
            {
                PlaySoundDetal();
                currentCorrectCount = 0;
                maxCorrectCount = 10;
                AfterGameInit(1);
            }, t);
        }

        /// <summary>
        /// Same shape as StartGame1 for layer 2, with a target of 15 and no tutorial; the column
        /// positions are rebuilt inside the delayed action, right before AfterGameInit needs them.
        /// </summary>
        public void StartGame2()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L3Prologue2");
            text1.text = "0";
            text2.text = "/";
            text3.text = "15";
            qianjingGame1.SetActive(false);
            qianjingGame2.SetActive(true);
            qianjingGame3.SetActive(false);
            PlaySoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 4;

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            animationState.TimeScale = 1;
            Debug.Log("播放语音，请将包裹按字母区分投放");
            if (playCount == 0)
            {
                playCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L3ZhujueChuchang", false);
                animationState.SetAnimation(0, "ruchang", false).Complete += e;
            }

            float t = 0;
            DelayDo(() =>
            {
                currentCorrectCount = 0;
                maxCorrectCount = 15;

                putOutPositions = new Dictionary<int, Vector3>();
                putOutPositions.Add(1, new Vector3(-216, 432, 0));
                putOutPositions.Add(2, new Vector3(22.37f, 432, 0));
                putOutPositions.Add(3, new Vector3(264, 432, 0));
                putOutPositions.Add(4, new Vector3(502, 432, 0));
                AfterGameInit(2);
            }, t);
        }

        /// <summary>
        /// Layer 3 version with a target of 20 and the belt starting at TimeScale 8, which
        /// DoGameProgress then lowers to 2.8.
        /// </summary>
        public void StartGame3()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L3Prologue2");
            text1.text = "0";
            text2.text = "/";
            text3.text = "20";
            qianjingGame1.SetActive(false);
            qianjingGame2.SetActive(false);
            qianjingGame3.SetActive(true);
            PlaySoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 8;

            isReIntroduce = false;
            PauseTip();
            
            PlaySoundDetal();

            animationState.TimeScale = 1;
            Debug.Log("播放语音，请将包裹按字母区分投放");
            if (playCount == 0)
            {
                playCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L3ZhujueChuchang", false);
                animationState.SetAnimation(0, "ruchang", false).Complete += e;
            }

            float t = 0;
            DelayDo(() =>
            {
                currentCorrectCount = 0;
                maxCorrectCount = 20;

                putOutPositions = new Dictionary<int, Vector3>();
                putOutPositions.Add(1, new Vector3(-216, 432, 0));
                putOutPositions.Add(2, new Vector3(22.37f, 432, 0));
                putOutPositions.Add(3, new Vector3(264, 432, 0));
                putOutPositions.Add(4, new Vector3(502, 432, 0));
                AfterGameInit(3);
            }, t);
        }

        /// <summary>
        /// Per-frame driver in a fixed order: pause handling with an early return, resume, tutorial
        /// keys with an early return, time counters, the input lock, arrow-key moves and finally
        /// the idle-tip timer. Because the early returns come first, a paused or tutorial frame
        /// never reaches move input.
        /// </summary>
        private void Update()
        {
            if (GetPause() == true && isgaming == true)
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == true)
                    {
                        currentCursor.SetActive(false);
                    }
                }

                // This block runs once per pause, so lastCSDSpeed captures the real belt speed
                // rather than the 0 set here.
                if (paused == false)
                {
                    paused = true;
                    if (currentMoveTweener != null)
                    {
                        currentMoveTweener.Pause();
                    }

                    if (moveHorizontalTweener != null)
                    {
                        moveHorizontalTweener.Pause();
                    }


                    lastCSDSpeed = chuansongdaiAnimation.TimeScale;
                    StopSoundChuansongdaiYidong();
                    chuansongdaiAnimation.TimeScale = 0;
                }

                return;
            }

            if (currentCursor != null)
            {
                if (currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            if (paused == true)
            {
                paused = false;

                
                // Resumes only the tweens that are not already playing.
                if (currentMoveTweener != null && !currentMoveTweener.IsPlaying())
                {
                    currentMoveTweener.Play();
                }

                if (moveHorizontalTweener != null && !moveHorizontalTweener.IsPlaying())
                {
                    moveHorizontalTweener.Play();
                }
                
                PlaySoundChuansongdaiYidong();
                chuansongdaiAnimation.TimeScale = lastCSDSpeed;
            }

            if (isPrologue)
            {
                if (prologueProgress == 1 && Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    OnPrologue1();
                }

                if (prologueProgress == 2 && Input.GetKeyDown(KeyCode.DownArrow))
                {
                    OnPrologue2();
                }

                return;
            }

            if (isGameStart)
            {
                // timerCount runs from the first NextGame call on, and paused frames are left out
                // by the early return above.
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        // Subtracting keeps the overshoot: at 10.02 s the clip plays and the
                        // counter restarts from 0.02.
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }

            // Once the package reaches the trigger, arrow keys and the tip timer are skipped until
            // an answer clears cannotMove.
            if (cannotMove)
            {
                return;
            }

            if (canChoice)
            {
                // Keys pressed in the same frame add up: Left and Down give (-1, -1, 0), which
                // matches no branch in OnChoiceGame1, so nothing moves and choice reopens; the up
                // arrow is not read.
                Vector3 mdir = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    mdir += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    mdir += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    mdir += Vector3.left;
                }

                if (mdir != Vector3.zero)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L3YaokongYidong", false);
                    OnChoiceGame1(mdir);
                }
            }

            // The tip fires once, when 10 seconds pass with the timer armed and isTips enabled;
            // ReTip re-arms it and PauseTip disarms it.
            if (tip == true && doTip == false)
            {
                tipCurrentTime += Time.deltaTime;

                if (tipCurrentTime >= tipMaxTime && isTips == true)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Disarms the idle tip and resets its timer; ReTip below arms it again from zero.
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
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Step 2 of the tutorial: it hides the arrow and restarts the fall as a fast drop over the
        /// remaining distance. On landing it shows the burst and ends the tutorial, and after 1 s
        /// it starts the real layer 1 and removes the tutorial package.
        /// </summary>
        private void OnPrologue2()
        {
            jiantou2.SetActive(false);
            prologueProgress = 0;
            tweenerT.Play();

            float targetX = putOutPositions[1].x;
            
            PlaySoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 5;
            
            // The paused tween is replaced rather than sped up, and the new one starts from the
            // current y.
            tweenerT.Kill();

            // The remaining time is the unfallen fraction of one second: y 432 gives 1 s, y 74
            // gives (74 - 432) / -716 = 0.5 and so 0.5 s, and y -284 gives 0.
            float cd = 1.0f-Mathf.Clamp01(((newBaogu.transform.localPosition.y-432)/(-716)))*1;            
            tweenerT = newBaogu.transform.DOLocalMoveY(-284, cd)
                .OnComplete(() =>
                {
                    Vector3 wpos = newBaogu.transform.position;
                    xiangzi_texiao.SetActive(true);
                    xiangzi_texiao.GetComponent<ParticleSystem>().Play();
                    Vector3 lpos = xiangzi_texiao.transform.position;
                    xiangzi_texiao.transform.position = new Vector3(wpos.x, lpos.y, lpos.z);
                    DelayDo(() => { xiangzi_texiao.SetActive(false); }, .6f);
                    
                    tweenerT.Kill();
                    isPrologue = false;
                    DelayDo(() =>
                    {
                        Debug.Log("正式开始游戏");
                        StartGame1();
                        Destroy(newBaogu);
                    }, 1f);
                });
        }    
        
        /// <summary>
        /// Step 1: resumes the fall and the belt and slides the package to column 1 over 0.5 s;
        /// after 1.5 s it freezes again, shows the second arrow and waits for down.
        /// </summary>
        private void OnPrologue1()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L3Prologue1");
            PlaySoundChuansongdaiYidong();
            chuansongdaiAnimation.TimeScale = 2;
            jiantou.SetActive(false);
            prologueProgress = 0;
            tweenerT.Play();

            float targetX = putOutPositions[1].x;
            newBaogu.transform.DOLocalMoveX(targetX, .5f)
                .SetEase(Ease.OutQuad);
            DelayDo(() =>
            {
                prologueProgress = 2;
                jiantou2.SetActive(true);
                tweenerT.Pause();
                Debug.Log("播放语音：按向下键，快速完成投放！");
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L3Prologue2");
                StopSoundChuansongdaiYidong();
                chuansongdaiAnimation.TimeScale = 0;
            }, 1.5f);
        }

        /// <summary>
        /// Applies one move to the live package, closing choice on entry so moves can't overlap.
        /// Right or left picks the neighbouring column if one exists and tweens there in 0.1 s,
        /// reopening choice on arrival. Down speeds up the belt and replaces the fall with a faster
        /// tween that still ends in OnCompleteMove.
        /// </summary>
        public void OnChoiceGame1(Vector3 dir)
        {
            SetCannotChoice();
            int nextID = -1;

            if (dir == Vector3.right)
            {
                yali_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
                    .SetAnimation(0, "tuiyou", false).Complete += e;
                // Edges clamp: in column 4 a right input only plays the push animation and leaves
                // nextID at -1.
                if (currentPositionID != 4)
                {
                    nextID = currentPositionID + 1;
                }
            }
            else if (dir == Vector3.left)
            {
                yali_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
                    .SetAnimation(0, "tuizuo", false).Complete += e;
                if (currentPositionID != 1)
                {
                    nextID = currentPositionID - 1;
                }
            }
            else if (dir == Vector3.down)
            {
                if (newBaogu != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L3WupingKuaisuXiahua", false);
                    yali_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "tuiqian", false).Complete += e;
                    PlaySoundChuansongdaiYidong();
                    chuansongdaiAnimation.TimeScale = 5;
                    
                    // The old fall is killed without completing, so only the new tween scores.
                    currentMoveTweener.Kill();

                    // Same remaining-time rule as the tutorial drop; halfway down, the drop takes
                    // 0.5 s.
                    float cd = 1.0f-Mathf.Clamp01(((newBaogu.transform.localPosition.y-432)/(-716)))*1;
                    currentMoveTweener = newBaogu.transform.DOLocalMoveY(-284, cd)
                        .OnComplete(() => { OnCompleteMove(); });
                }
            }

            // -1 means no sideways move; a down input, a blocked edge or an unmatched direction
            // all reopen choice at once.
            if (nextID != -1)
            {
                float targetX = putOutPositions[nextID].x;
                float cd = .1f;

                if (newBaogu != null)
                {
                    if (moveHorizontalTweener != null)
                    {
                        moveHorizontalTweener.Kill();
                    }

                    moveHorizontalTweener = newBaogu.transform.DOLocalMoveX(targetX, cd)
                        .SetEase(Ease.OutQuad).OnComplete(() =>
                        {
                            currentPositionID = nextID;
                            SetCanChoice();
                            moveHorizontalTweener = null;
                        });
                }
            }
            else
            {
                SetCanChoice();
            }
        }

        /// <summary>
        /// Also clears currentCursor, so Update stops toggling it.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Raises the shown score, clears the input lock and closes choice; below the layer target
        /// it plays the correct sound and replays the layer through ReAnswer. At the target it
        /// celebrates and records the win. It then plays the ox dui after 1 s, slides the
        /// foreground to the next layer after 2.5 s in normal mode layers 1 and 2, and calls
        /// NextGame after 3.5 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            // text1 mirrors currentCorrectCount: both rise by one here and drop by one, with a
            // floor of 0, on errors.
            text1.text = ((int.Parse(text1.text) + 1).ToString());
            cannotMove = false;
            SetCannotChoice();
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();
            // In layer 1 the 10th correct package makes currentCorrectCount 10, which is not below
            // the target of 10, so the celebration path runs.
            if (currentCorrectCount < maxCorrectCount)
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ReAnswer = true;
                NextGame();
                return;
            }

            SetDefaultSpineAnimation(yali_spine);
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L3YaliXiao", false);
            animationState.SetAnimation(0, "huidazhengque", false).Complete += e;
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L3ZuizhongShengli", false);
            texiao_yali_texiao.SetActive(true);
            DelayDo(() => { texiao_yali_texiao.SetActive(false); }, 4f);

            // In PK mode ReAnswer stays false, so the next NextGame reports the win; in normal
            // mode it is cleared so NextGame advances the layer.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }

            float tts = 1f;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            }, tts);
            float ttt = 1.5f;
            DelayDo(() =>
            {
                // Slides the finished foreground down and brings the next one in from above; after
                // layer 3, or in PK mode, no slide happens.
                if (gameLayer + 1 <= 3 && isPKModel == false)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L3TimukuangYidong", false);
                    if (gameLayer == 1)
                    {
                        qianjingGame1.transform.DOLocalMove(new Vector3(149, -465, 0), 1f)
                            .SetEase(Ease.OutQuad);
                        qianjingGame2.transform.localPosition = new Vector3(149, 451, 0);
                        qianjingGame2.SetActive(true);
                        qianjingGame2.transform.DOLocalMove(new Vector3(149, -279, 0), 1f)
                            .SetEase(Ease.OutQuad);
                    }
                    else
                    {
                        qianjingGame2.transform.DOLocalMove(new Vector3(149, -465, 0), 1f)
                            .SetEase(Ease.OutQuad);
                        qianjingGame3.transform.localPosition = new Vector3(149, 451, 0);
                        qianjingGame3.SetActive(true);
                        qianjingGame3.transform.DOLocalMove(new Vector3(149, -279, 0), 1f)
                            .SetEase(Ease.OutQuad);
                    }
                }

                float ttp = 1f;
                // Nested delays put NextGame 3.5 s after the answer: 1 + 1.5 + 1.
                DelayDo(() => { NextGame(); }, ttp);
            }, tts + ttt);
        }

        /// <summary>
        /// Lowers the shown score with a floor of 0, clears the input lock and schedules NextGame.
        /// In normal mode ReAnswer makes that call spawn another package in the same layer. In PK
        /// mode ReAnswer is not set, so the call, after 2 s, reports a loss.
        /// </summary>
        public void OnAnswerError()
        {
            int n = int.Parse(text1.text) - 1;
            n = (n < 0 ? 0 : n);
            text1.text = (n).ToString();
            cannotMove = false;
            SetCannotChoice();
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

            SetDefaultSpineAnimation(yali_spine);
            animationState.SetAnimation(0, "huidacuowu", false).Complete += e;
            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            float t = 1;
            if (isPKModel)
            {
                t = 2f;
            }

            DelayDo(() => { NextGame(); }, t);
        }

        private void DoTipContent()
        {
            switch (gameLayer)
            {
                case 1:
                    break;

                case 2:
                    break;
                case 3:
                    break;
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
        /// Resets g's skeleton to its setup pose and clears all tracks, skipping this when the
        /// skeleton is not built; the answer handlers call it before starting the result animation.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            Spine.Unity.SkeletonGraphic an = g.GetComponent<Spine.Unity.SkeletonGraphic>();

            if (an.Skeleton != null)
            {
                an.Skeleton.SetToSetupPose();
                an.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Returns true only in Pk play mode, where it also stores the PK game index in pkRound;
        /// Review, DayTask, DayTaskRestart and every other mode count as non-PK.
        /// </summary>
        private bool IsPKMode()
        {
            var isPk = false;
            if (isPk == false)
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
        /// Remembers g's first local position and passes it with the action to a new DelayPlayer
        /// added to g; each call adds another component.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (doAndDelayShowGameObjectDictionary.ContainsKey(g) == false)
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules action after v seconds by adding a fresh DelayPlayer component to this panel's
        /// object on every call; all the nested timings above go through it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer dp = this.gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        /// <summary>
        /// Restores the global time scale that PauseGame may have set to 0, clears OtherEx and
        /// kills every DOTween tween, including package tweens still running.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Time.timeScale = 1;
            OtherEx.Clear();
            DOTween.KillAll();
        }

        #region Sidebar Layer Check

        /// <summary>
        /// Starts with no layers; AddCheckTarget creates them as needed.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Adding the same object to a layer twice has no effect.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (inputLayerChecks.ContainsKey(layer) == false)
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> gameObjects = inputLayerChecks[layer];
            if (gameObjects.Contains(gameObject) == false)
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it and stops, so copies in other
        /// layers remain.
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
        /// Returns the object in currentLayer nearest to lastCheck by squared distance, skipping
        /// lastCheck itself, and null when the layer holds a single entry; distances are measured
        /// from lastCheck, not from the argument.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];

            float d = float.MaxValue;
            GameObject target = null;
            if (gameObjects.Count == 1)
                target = null;
            else
            {
                foreach (GameObject gameObject1 in gameObjects)
                {
                    if (gameObject1 != lastCheck)
                    {
                        Vector3 v = gameObject1.transform.position - lastCheck.transform.position;
                        float m = Vector3.SqrMagnitude(v);
                        if (m < d)
                        {
                            d = m;
                            target = gameObject1;
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Makes g the selection and switches currentLayer to the layer that contains it; if no
        /// layer holds g, only currentChoiceTarget changes.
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
        /// Moves the selection to the nearest other target, highlights it and drops the passed
        /// object from its layer; when no other target exists, currentChoiceTarget becomes null and
        /// nothing else changes.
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
        /// Picks the nearest object within angleOfCheck of the input direction, as seen from
        /// lastCheck, by comparing dot products with cos 60° = 0.5. For input right, an offset (3,
        /// 4) normalizes to (0.6, 0.8) with dot 0.6 and is accepted, while (1, 2) gives about 0.447
        /// and is rejected. With no candidate, lastCheck is returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = inputDirection.normalized;

            List<GameObject> gameObjects = inputLayerChecks[currentLayer];

            float r = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float d = float.MaxValue;
            GameObject targetS = null;

            foreach (GameObject gameObject1 in gameObjects)
            {
                if (gameObject1 != lastCheck)
                {
                    Vector3 v = gameObject1.transform.position - lastCheck.transform.position;
                    Vector3 n = v.normalized;
                    float dot = Vector3.Dot(n, inputDirection);

                    if (dot > r)
                    {
                        float m = Vector3.SqrMagnitude(v);
                        if (m < d)
                        {
                            d = m;
                            targetS = gameObject1;
                        }
                    }
                }
            }

            if (targetS != null)
            {
                lastCheck = targetS;
            }

            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same shader reset as SetDefaultShader, applied to each object in the list.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
    }
}
