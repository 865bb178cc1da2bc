/*
 * Runs a three-round driving game on a UI canvas. The player steers daoche_spine with the arrow
 * keys or the on-screen crossButton while cloned cars stream along two lanes. Pressing Enter or
 * pressButton plays the "daoche" animation, but only while the car sits inside daocheTriggerArea1
 * or daocheTriggerArea2. Start wires the trigger callbacks and calls ShowTitle, which after 4 s
 * calls NextGame; NextGame picks gameLayer, StartGame1–3 lay out the scene and input handlers, and
 * AfterGameInit turns on traffic and input. Update spawns and moves traffic, polls keys, runs the
 * tip timer and passes each frame's direction to OnChoiceGame1, which decides turns, wall bumps,
 * speed and the shown jiantou spine from the area0–area7 colliders. The finished animation or a
 * collision reaches OnAnswerCorrect or OnAnswerError, and both call NextGame after a delay.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Solraro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// Panel built on GameBasePanel, from which it takes isPause, isTips, timerCount, currectCount,
    /// errorCount, GetPause and GameOverSendScore. Almost all scene objects are assigned in the
    /// inspector, and timing is done by DelayDo components rather than by coroutines on this class.
    /// </summary>
    public class GamePrimaryT13L5 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject jiantou;
        public GameObject jiantou_zhixing1_spine;
        public GameObject jiantou_zhixing2_spine;
        public GameObject jiantou_zhuanwan1_spine;
        public GameObject jiantou_zhuanwan2_spine;
        public GameObject jiantou_zhuanwan3_spine;
        public GameObject jiantou_zhixing3_spine;
        public GameObject jiantou_zhixing4_spine;
        public GameObject jiantou_zhuanwan4_spine;
        public GameObject che;


        /// <summary>
        /// Twelve scene cars. Start gives each one IsTrigg as its trigger callback, and ShowAllCars
        /// reactivates all of them each round. Some of them are hidden per round in StartGame1–3,
        /// and some serve as clone templates through cars1 and cars2.
        /// </summary>
        public GameObject che_1;
        public GameObject che_2;
        public GameObject che_3;
        public GameObject che_4;
        public GameObject che_5;
        public GameObject che_6;
        public GameObject che_7;
        public GameObject che_8;
        public GameObject che_9;
        public GameObject che_10;
        public GameObject che_11;
        public GameObject che_12;

        /// <summary>
        /// quyu marks the bottom-row slot and quyu2 the top-row slot that StartGame1–3 leave free,
        /// each placed at an entry of enterPositions.
        /// </summary>
        public GameObject quyu;
        public GameObject daoche_spine;
        public GameObject pengzhuang_spine;
        public GameObject shushu_spine;
        public GameObject crossButton;
        public GameObject pressButton;
        public GameObject quyu2;
        public int gameProgress;
        private Canvas canvas;
        /// <summary>
        /// Index 0–4, drawn twice on each round start. The first draw picks which of che_7–che_11
        /// to hide and the second picks which of che_6–che_2 to hide; the second draw overwrites
        /// the first.
        /// </summary>
        private int hideID;
        /// <summary>
        /// True only while daoche_spine's collider is inside one of the two daocheTriggerArea
        /// colliders, as set by EnableDaoche and DisableDaoche. Daocheruku does nothing but log
        /// while it is false.
        /// </summary>
        private bool daocheAble;

        // 区分车的方向
        private List<GameObject> cars1;
        /// <summary>
        /// Templates for clones that enter on the left at y -280 and drive right into aiTargets1.
        /// cars1 feeds the opposite lane into aiTargets2.
        /// </summary>
        private List<GameObject> cars2;

        private AudioClip zhuanwanClip;
        private AudioClip xingshiClip;
        private AudioClip daocheClip;
        private AudioClip zhuangcheClip;

        public BoxCollider area0;
        public BoxCollider area1;
        public BoxCollider area2;
        public BoxCollider area3;
        public BoxCollider area4;
        public BoxCollider area5;
        public BoxCollider area6;
        public BoxCollider area7;

        // 已经开启的区域
        // 只有在开启区域，才能点击倒车

        public BoxCollider daocheTriggerArea1;
        public BoxCollider daocheTriggerArea2;
        public GameObject daocheFollow;
        private AudioSource carSelfAudio;
        /// <summary>
        /// Current round, 1–3, and 0 before the first NextGame. Outside PK mode NextGame increments
        /// it, and any value above 3 ends the game through GameOverSendScore.
        /// </summary>
        private int gameLayer = 0;

        private Dictionary<GameObject, GameObject> remapCursor = null;

        /// <summary>
        /// Outcome of the single PK round, written by OnAnswerCorrect or OnAnswerError and passed
        /// to PkQuestionMgr on the following NextGame call.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// Set after a wrong answer outside PK mode, so that the next NextGame decrements gameLayer
        /// before incrementing it and the same round is played again.
        /// </summary>
        private bool ReAnswer = false;


        /// <summary>
        /// Arms the idle-tip timer in Update. PauseTip clears it and ReTip sets it again.
        /// </summary>
        private bool tip = false;

        /// <summary>
        /// Latches once DoTipContent has run, so that the tip fires a single time per arming.
        /// tipCurrentTime counts seconds toward tipMaxTime.
        /// </summary>
        private bool doTip = false;
        private float tipCurrentTime = 0f;

        private bool playedPK = false;
        private List<GameObject> toShowList;

        private GameObject currentChoiceTarget;
        // 鼠标的光标
        private GameObject currentCursor;
        /// <summary>
        /// Lower and upper bounds, in seconds, of the random gap between traffic spawns;
        /// StartGame1–3 overwrite both for each round.
        /// </summary>
        private float interval1;
        private float interval2;
        /// <summary>
        /// Gates both spawning and movement of traffic in Update. IsTrigg and Daocheruku clear it,
        /// which leaves existing clones frozen where they are.
        /// </summary>
        private bool doAIMove = false;
        /// <summary>
        /// Seconds since the last spawn; when it passes maxInterval it resets to 0 and a new gap is
        /// drawn between interval1 and interval2.
        /// </summary>
        private float currentInterval = 0f;
        private float maxInterval;
        private bool isReIntroduce = false;
        private float reIntroduceTime;
        private bool isGameStart = false;
        private List<GameObject> aiTargets1;
        private List<GameObject> aiTargets2;
        /// <summary>
        /// Complete handler of the running "daoche" animation. It is kept in a field so that
        /// IsTrigg can detach it when a collision interrupts the animation.
        /// </summary>
        private Spine.AnimationState.TrackEntryDelegate daocheEvent;

        /// <summary>
        /// 0 for a clean Daocheruku attempt and 1 once IsTrigg has registered a collision. The
        /// daocheEvent handler reads it to choose between OnAnswerError and OnAnswerCorrect.
        /// </summary>
        private int state = 0;
        /// <summary>
        /// Speed of daoche_spine in canvas units per second. OnChoiceGame1 keeps it within 0–256
        /// and moves the car along lastCarDir by it each frame.
        /// </summary>
        private float speed = 0f;

        public GameObject front;

        /// <summary>
        /// Callback of the pending screen capture, invoked by the caputureScreen coroutine once the
        /// frame has been rendered.
        /// </summary>
        private Action<Texture2D> onComplete;

        /// <summary>
        /// Starts the round's introduction voice. StopSoundDetal stops the same clip name, and
        /// OnAnswerCorrect and OnAnswerError call it before playing their feedback sounds.
        /// </summary>
        public void PlaySoundDetal()
        {
            Debug.Log("播放游戏介绍");
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L5", false, 1f);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            Debug.Log("停止介绍");
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT13L5");
        }

        public void PlaySoundZhuanwan()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L5Zhuanwan");
        }

        /// <summary>
        /// Walks up the parents of this panel until one carries a Canvas, then caches that Canvas
        /// for later calls. The loop expects some ancestor to have a Canvas; it reaches a null
        /// parent otherwise.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                var v = gameObject.transform.parent;
                while (v.GetComponent<Canvas>() == null)
                {
                    v = v.transform.parent;
                }

                canvas = v.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Sizes a RectTransform to the whole screen in canvas units. For example, a 1920x1080
        /// screen with scaleFactor 1.5 gives a sizeDelta of 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta =
                new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Trigger callback shared by the twelve scene cars and by every spawned clone; self is the
        /// car and g is whatever entered it. Only daoche_spine's collider counts, and a hit ends
        /// the round as an error.
        /// </summary>
        private void IsTrigg(Collider g, GameObject self)
        {
            if (g.gameObject.name == "daoche_spine")
            {
                // 撞车了
                doAIMove = false;
                SetCannotChoice();
                state = 1;
                var sp = daoche_spine.GetComponent<SkeletonGraphic>();
                // Freezing TimeScale stops the "daoche" animation mid-move. StartGame1–3 set it
                // back to 1 on the next round.
                sp.AnimationState.TimeScale = 0f;

                if (daocheEvent != null)
                {
                    sp.AnimationState.Complete -= daocheEvent;
                }

                // The pengzhuang_spine effect is placed at the point on daoche_spine's bounds
                // closest to the car that was hit, which puts it roughly where the two touch.
                pengzhuang_spine.transform.position =
                    g.ClosestPointOnBounds(self.transform.position);
                pengzhuang_spine.SetActive(true);
                // Timeline: at 0.1 s the lane cars are muted and the crash clip and "peng" play,
                // at 1 s OnAnswerError runs, and at 3 s the effect is hidden again.
                DelayDo(() =>
                {
                    HideAllCarAudios();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T13L5Zhuangche");
                    var sg = pengzhuang_spine.GetComponent<SkeletonGraphic>();
                    sg.AnimationState.SetAnimation(0, "peng", false);
                }, 0.1f);
                DelayDo(() => { OnAnswerError(); }, 1f);
                DelayDo(() => { pengzhuang_spine.SetActive(false); }, 3f);
            }
        }

        /// <summary>
        /// EnableDaoche and DisableDaoche are hooked to the enter and exit of both
        /// daocheTriggerArea colliders. They react only to daoche_spine, so traffic passing through
        /// the areas leaves daocheAble alone.
        /// </summary>
        private void EnableDaoche(Collider g, GameObject self)
        {
            if (g.gameObject.name == "daoche_spine")
            {
                daocheAble = true;
            }
        }

        private void DisableDaoche(Collider g, GameObject self)
        {
            if (g.gameObject.name == "daoche_spine")
            {
                daocheAble = false;
            }
        }

        /// <summary>
        /// Adds an AudioSource when the car has none and loops xingshiClip as fully 3D sound, with
        /// linear rolloff from distance 0 to 10. Volume then depends on the distance to the
        /// AudioListener that Start puts on daoche_spine. Whatever xingshiClip holds at call time
        /// is used, because the clip is loaded asynchronously in Start.
        /// </summary>
        public void PlayCarMoveSound(GameObject car, float volume = 1f)
        {
            var audio = car.GetComponent<AudioSource>();
            if (audio == null)
            {
                audio = car.AddComponent<AudioSource>();
            }
            audio.clip = xingshiClip;
            audio.loop = true;
            audio.rolloffMode = AudioRolloffMode.Linear;
            audio.minDistance = 0f;
            audio.maxDistance = 10f;
            audio.spatialBlend = 1f;
            audio.spread = 360f;
            audio.volume = volume;
            audio.Play();
        }

        /// <summary>
        /// Stops the car's source, and does nothing for a car that has no AudioSource yet.
        /// </summary>
        public void StopCarMoveSound(GameObject car)
        {
            var audio = car.GetComponent<AudioSource>();
            if (audio == null)
            {
                return;
            }
            audio.Stop();
        }

        /// <summary>
        /// Setup runs in a fixed order: shaders, the listener, the template lists, clip loading,
        /// hiding the jiantou spines, trigger wiring, base.Start, the layer checks, the PK flag and
        /// finally ShowTitle. isPKModel must be set before the NextGame that ShowTitle schedules
        /// reads it.
        /// </summary>
        protected override void Start()
        {
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");


            // The listener sits on the player's car, so the spatial traffic sounds grow louder as
            // clones approach it.
            daoche_spine.AddComponent<AudioListener>();

            // Right-to-left lane templates, read by Update with Random.Range(0, 6). Because
            // entries repeat, che_2 and che_5 each have a 2-in-6 chance and che_4 and che_6 are
            // never cloned.
            cars1 = new List<GameObject>()
            {
                che_1,
                che_2,
                che_3,
                che_5,
                che_5,
                che_2,
            };
            cars2 = new List<GameObject>()
            {
                che_7,
                che_8,
                che_9,
                che_10,
                che_11,
                che_12,
            };

            // The clip arrives through the callback, possibly after later code has run; until then
            // xingshiClip stays at its default.
            SingletonMono<SoundComponent>.Instance.LoadClip("T13L5Xingshi",
                (xingshi) => { this.xingshiClip = xingshi; });

            HideGameObjects(new List<GameObject>()
            {
                jiantou_zhixing1_spine,
                jiantou_zhixing2_spine,
                jiantou_zhixing3_spine,
                jiantou_zhixing4_spine,
                jiantou_zhuanwan1_spine,
                jiantou_zhuanwan2_spine,
                jiantou_zhuanwan3_spine,
                jiantou_zhuanwan4_spine,
            });


            pengzhuang_spine.SetActive(false);
            DelayDo(() => { daocheFollow.SetActive(true); }, 1f);
            daocheAble = false;
            // Every scene car reports its trigger entries to IsTrigg, so the player can also crash
            // into parked cars, not just lane traffic.
            che_1.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_2.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_3.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_4.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_5.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_6.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_7.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_8.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_9.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_10.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_11.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
            che_12.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;

            // The enter/exit pairs toggle daocheAble. With both areas overlapping the car, leaving
            // either one clears it.
            daocheTriggerArea1.GetComponent<triggerObj>().onTriggerEnter = EnableDaoche;
            daocheTriggerArea1.GetComponent<triggerObj>().onTriggerExit = DisableDaoche;
            daocheTriggerArea2.GetComponent<triggerObj>().onTriggerEnter = EnableDaoche;
            daocheTriggerArea2.GetComponent<triggerObj>().onTriggerExit = DisableDaoche;

            base.Start();
            InitLayerChecks();
            // IsPKMode also stores pkRound, which NextGame uses to choose the single PK round.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader =
                Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with background music and the name voice. After 4 s it swaps to
        /// gameContent and calls NextGame, which starts the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            Debug.Log("播放背景音乐");
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            Debug.Log("播放游戏名称");
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT13L5");
            DelayDo(() =>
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

        #region 根据游戏层数来初始化游戏

        /// <summary>
        /// Chooses and starts the next round. In PK mode the first call picks round 1, 2 or 3 from
        /// pkRound, and every later call only reports PKResult to PkQuestionMgr. Otherwise the
        /// rounds run 1, 2, 3 and then end the game.
        /// </summary>
        public void NextGame()
        {
            // 每次开始游戏前，强制隐藏车
            HideAllAICars();
            isGameStart = true;
            // A fresh remapCursor dictionary is created for each round.
            remapCursor = new Dictionary<GameObject, GameObject>();
            if (tip)
            {
                tipCurrentTime = 0f;
                doTip = false;
            }

            // Worked case: failing round 2 sets ReAnswer, gameLayer goes 2 → 1 here and back to 2
            // below, so StartGame2 runs again. A correct answer clears ReAnswer and lets the count
            // advance.
            if (ReAnswer)
            {
                gameLayer--;
            }

            if (isPKModel)
            {
                if (!playedPK)
                {
                    // playedPK flips on the first PK call, so a PK session plays exactly one round
                    // before handing control back to PkQuestionMgr.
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
            }
            else
            {
                // A value of 4 or more ends the game.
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
        /// Restarts the current gameLayer with continueGame true: the introduction plays again,
        /// input is re-enabled and the tip timer is rearmed.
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
        /// Plays the select sound, or the confirm sound when playEffectChoice is true. It then
        /// moves cursor1 onto the target and records it as currentChoiceTarget.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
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

            // cursor1 is the only cursor. Assigning it to currentCursor lets Update hide and show
            // it around pauses.
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            // 当高亮选择一个事件后，这个工具将会被置顶
            // 为什么会要求置顶呢，因为这样的话，图形上的覆盖就会交给后面的去负责。
            // 例如 这个物体之前存在重叠区，那么这样的话，将物体置顶，那么就可以保证这个物体不被覆盖了
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Final step of every round start. It enables traffic, resets the spawn timer, draws the
        /// first gap, rearms the tip and enables input. The per-round branches below do nothing.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            doAIMove = true;
            currentInterval = 0f;
            // The first spawn comes between interval1 and interval2 seconds after this call, for
            // example 9–12 s in round 1.
            maxInterval = UnityEngine.Random.Range(interval1, interval2);
            ReTip();

            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                }
                else
                {
                }
            }

            if (gameLayer == 2)
            {
                if (!continueGame)
                {
                }
                else
                {
                }
            }

            if (gameLayer == 3)
            {
                if (!continueGame)
                {
                }
                else
                {
                }
            }

            SetCanChoice();
        }

        #endregion

        #region 做一些物体的初始化位置

        // 做一些初始号坐标，然后需要对那些坐标进行随机分配
        // 那些距离进行随机分配
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> toSetList = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                toSetList.Add(g.transform.position);
            }

            // 随机分组
            toShowList = new List<GameObject>();
            // Draws a random remaining element into toShowList until the input list is empty, so
            // the caller's list is emptied by this call. Positions are then handed back in the
            // original order. For example, objects A, B and C at p0, p1 and p2 drawn as C, A, B
            // end with C at p0, A at p1 and B at p2.
            for (var count = gameObjects.Count; count > 0; count--)
            {
                var random = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[random]);
                gameObjects.RemoveAt(random);
            }

            for (var i = 0; i < toSetList.Count; i++)
            {
                toShowList[i].transform.position = toSetList[i];
            }
        }

        #endregion

        /// <summary>
        /// Slot positions for quyu and quyu2. Indices 0–4 form the bottom row at y -276 and pair
        /// with che_7–che_11; indices 5–9 form the top row at y 273 and pair with che_6–che_2.
        /// </summary>
        private List<Vector3> enterPositions = new List<Vector3>()
        {
            new Vector3(-204f, -276f, 0f),
            new Vector3(-52f, -276f, 0f),
            new Vector3(101f, -276f, 0f),
            new Vector3(255f, -276f, 0f),
            new Vector3(413f, -276f, 0f),
            new Vector3(206f, 273f, 0f),
            new Vector3(48f, 273f, 0f),
            new Vector3(-108f, 273f, 0f),
            new Vector3(-262f, 273f, 0f),
            new Vector3(-418f, 273f, 0f),
        };

        /// <summary>
        /// Candidate parked cars for the slot being freed. StartGame1–3 rebuild it twice, once per
        /// row, and hide the entry at hideID.
        /// </summary>
        private List<GameObject> enterTargets = new List<GameObject>();

        /// <summary>
        /// Scripted walkthrough that runs once before the first round outside PK mode. It covers
        /// about 1 s walk-in, a 6 s speech, 1 s, 1.5 s, a 3 s drive and 3 s before the "daoche"
        /// animation, which is why StartGame1 delays its own setup by 19 s.
        /// </summary>
        private void prologue()
        {
            // Stopwatch is started here and assigned to the stopwatch field.
            stopwatch = Stopwatch.StartNew();

            // che_9 and both slot markers are hidden so that only the demonstration slot shown
            // later is visible.
            che_9.SetActive(false);
            quyu2.SetActive(false);
            quyu.SetActive(false);
            var animationState = shushu_spine.GetComponent<SkeletonGraphic>().AnimationState;
            animationState.SetAnimation(0, "daiji", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterEnter");
            shushu_spine.transform
                .DOLocalMove(new Vector3(295f, -441f, 0), 1f)
                .SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T13L5ShushuSay");

                    // Fires 6 s after shushu_spine arrives. shushu_spine leaves, the player car is
                    // reset to the start at (-543, -277), and the demonstration slot is shown at
                    // (112, -280).
                    DelayDo(() =>
                    {
                        animationState.SetAnimation(0, "daiji", true);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterQuit");
                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L5_1");
                        shushu_spine.transform.DOLocalMove(new Vector3(965f, -433f, 0), 1f).SetEase(Ease.InQuad);
                        daoche_spine.transform.localPosition = new Vector3(-543f, -277f, 0f);
                        SetDefaultSpineAnimation(daoche_spine);
                        daoche_spine.transform.rotation = Quaternion.identity;
                        jiantou_zhixing1_spine.SetActive(true);
                        var seg1 = jiantou_zhixing1_spine.GetComponent<SkeletonGraphic>();
                        seg1.AnimationState.SetAnimation(0, "zhixing", true);
                        quyu.SetActive(true);
                        quyu.transform.localPosition = new Vector3(112f, -280f, 0f);
                        DelayDo(() =>
                        {
                            Debug.Log("播放粒子特效和手指的确定按钮");
                            // The cursor animation is shown at (198, -476), 1 s after the slot
                            // appears.
                            cursor1.SetActive(true);
                            cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);

                            cursor1.transform.localPosition = new Vector3(198f, -476f, 0f);
                            DelayDo(() =>
                            {
                                PlayCarMoveSound(daoche_spine, 0.7f);
                                // The car drives to x 110 over 3 s, which lines it up with quyu at
                                // x 112. The move sound plays at 0.7 volume and stops when the car
                                // arrives.
                                daoche_spine.transform.DOLocalMove(new Vector3(110f, -277f, 0f), 3f).SetEase(Ease.InOutQuad)
                                    .OnComplete(() =>
                                    {
                                        StopCarMoveSound(daoche_spine);
                                        cursor1.SetActive(false);
                                        DelayDo(() =>
                                        {
                                            // This local delegate, not the daocheEvent field,
                                            // detaches itself from Complete so that it runs only
                                            // once. It never reaches OnAnswerCorrect, because the
                                            // demonstration is not scored.
                                            Spine.AnimationState.TrackEntryDelegate daocheEvent = null;
                                            daocheEvent = (v1) =>
                                            {
                                                daoche_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -=
                                                    daocheEvent;

                                                Debug.Log("播放语音提示 首先通过方向键找到空停车区，停在绿色区域按下确定键，就可以完成停车了");
                                            };
                                            PlaySoundDaoche();
                                            daoche_spine.GetComponent<SkeletonGraphic>().AnimationState
                                                .SetAnimation(0, "daoche", false).Complete += daocheEvent;
                                        }, 3f);
                                    });
                                // Runs in the same callback that starts the drive, so
                                // jiantou_zhixing1_spine disappears as soon as the car begins
                                // moving.
                                jiantou_zhixing1_spine.SetActive(false);
                            }, 1.5f);
                        }, 1f);
                    }, 6f);

                    Debug.Log("小朋友请帮助我把汽车停好.");
                    // Set after the 6 s DelayDo is scheduled but within the same frame, so
                    // "shuohua01" plays while the speech clip runs.
                    animationState.SetAnimation(0, "shuohua01", false);
                });
        }

        #region 全通道共同初始化

        /// <summary>
        /// Reactivates all twelve scene cars, undoing the cars hidden in the previous round before
        /// new ones are hidden.
        /// </summary>
        public void ShowAllCars()
        {
            che_1.SetActive(true);
            che_2.SetActive(true);
            che_3.SetActive(true);
            che_4.SetActive(true);
            che_5.SetActive(true);
            che_6.SetActive(true);
            che_7.SetActive(true);
            che_8.SetActive(true);
            che_9.SetActive(true);
            che_10.SetActive(true);
            che_11.SetActive(true);
            che_12.SetActive(true);
        }

        #endregion

        #region GameID==1 第一个游戏

        /// <summary>
        /// Starts round 1, with a 9–12 s spawn gap and traffic at 160 units per second. Scene setup
        /// is deferred by delay, which is 19 s when the prologue plays first and 0 otherwise.
        /// </summary>
        public void StartGame1()
        {
            // Creates or reuses daoche_spine's AudioSource at volume 0. SetCarSelfVolume later
            // drives that source, so carSelfAudio has to be cached after this call.
            PlayCarMoveSound(daoche_spine, 0f);
            carSelfAudio = daoche_spine.GetComponent<AudioSource>();
            interval1 = 9f;
            interval2 = 12f;
            aiSpeed = 160f;
            int gameID = 1;
            PauseTip();
            float delay = 0f;
            if (!this.isPKModel)
            {
                // playPrologue is consumed by whichever round starts first outside PK mode, so the
                // prologue plays at most once per panel.
                if (playPrologue)
                {
                    playPrologue = false;
                    delay = 19f;
                    prologue();
                    // Fires at 18.5 s, just before the deferred setup below resets the scene.
                    DelayDo(() =>
                    {
                        PlayEffect();
                    }, delay - 0.5f);
                }
            }

            // This deferred block builds the real round after the prologue, or immediately when
            // delay is 0.
            DelayDo(() =>
            {
                // 播放语音介绍
                PlaySoundDetal();
                // Undoes any TimeScale of 0 left by a collision in the previous attempt.
                daoche_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                ShowAllCars();
                daoche_spine.transform.localPosition = new Vector3(-543f, -277f, 0f);
                SetDefaultSpineAnimation(daoche_spine);
                daoche_spine.transform.rotation = Quaternion.identity;
                // Random.Range(0, 5) yields 0–4, one index per car in the list below.
                hideID = UnityEngine.Random.Range(0, 5);


                enterTargets = new List<GameObject>()
                {
                    che_7,
                    che_8,
                    che_9,
                    che_10,
                    che_11,
                };

                // Worked case: hideID 2 hides che_9 and puts quyu at (101, -276), the free bottom
                // slot.
                enterTargets[hideID].SetActive(false);
                quyu.SetActive(true);
                quyu.transform.localPosition = enterPositions[hideID];

                enterTargets = new List<GameObject>()
                {
                    che_6,
                    che_5,
                    che_4,
                    che_3,
                    che_2,
                };
                hideID = UnityEngine.Random.Range(0, 5);
                // Worked case: hideID 3 hides che_3 and puts quyu2 at enterPositions[8], (-262,
                // 273). The +5 offset selects the top row.
                enterTargets[hideID].SetActive(false);
                quyu2.SetActive(true);
                quyu2.transform.localPosition = enterPositions[hideID + 5];
                // The car starts facing right at the left edge, which matches the zero rotation
                // set above.
                lastCarDir = Vector3.right;
                Solraro.OtherEx.RemoveCrossAreaEvent(crossButton);
                // Each of the four hover handlers ignores input while paused or while canChoice is
                // false, and otherwise feeds one unit direction to OnChoiceGame1, just as the
                // arrow keys do in Update.
                Solraro.OtherEx.AddCrossAreaEvent(crossButton)
                        .OnUpHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.up);
                        }).OnRightHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.right);
                        }).OnDownHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.down);
                        }).OnLeftHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.left);
                        })
                    ;
                Solraro.OtherEx.RemoveClickEvent(pressButton);
                // The on-screen confirm goes through the same pause and canChoice checks and then
                // calls Daocheruku, just like the Enter key in Update.
                Solraro.OtherEx.AddClickEvent(pressButton).OnClick(() =>
                {
                    bool isHover = false;
                    if (isPause)
                    {
                        isHover = true;
                    }

                    if (!canChoice)
                    {
                        isHover = true;
                    }

                    if (isHover)
                    {
                        return;
                    }
                    Daocheruku();
                });

                // The car is shown and reset to its setup pose before AfterGameInit enables input,
                // so steering always starts from a clean pose.
                daoche_spine.SetActive(true);
                SetDefaultSpineAnimation(daoche_spine);
                isReIntroduce = false;
                gameProgress = 0;
                AfterGameInit(gameID);
            }, delay);
        }

        #endregion

        #region GameID==2 第二个游戏

        /// <summary>
        /// Same layout as StartGame1, with a 6–8 s spawn gap and traffic at 183 units per second.
        /// The introduction voice starts immediately here, and the prologue path schedules no
        /// PlayEffect.
        /// </summary>
        public void StartGame2()
        {
            PlayCarMoveSound(daoche_spine, 0f);
            carSelfAudio = daoche_spine.GetComponent<AudioSource>();
            interval1 = 6f;
            interval2 = 8f;
            aiSpeed = 183f;
            int gameID = 2;
            PauseTip();

            PlaySoundDetal();

            float delay = 0f;
            if (!this.isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    delay = 19f;
                    prologue();
                }
            }

            // Deferred round setup; its steps mirror StartGame1 one for one.
            DelayDo(() =>
            {
                daoche_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                ShowAllCars();
                daoche_spine.transform.localPosition = new Vector3(-543f, -277f, 0f);
                SetDefaultSpineAnimation(daoche_spine);
                daoche_spine.transform.rotation = Quaternion.identity;
                hideID = UnityEngine.Random.Range(0, 5);


                enterTargets = new List<GameObject>()
                {
                    che_7,
                    che_8,
                    che_9,
                    che_10,
                    che_11,
                };

                enterTargets[hideID].SetActive(false);
                quyu.SetActive(true);
                quyu.transform.localPosition = enterPositions[hideID];

                enterTargets = new List<GameObject>()
                {
                    che_6,
                    che_5,
                    che_4,
                    che_3,
                    che_2,
                };
                hideID = UnityEngine.Random.Range(0, 5);
                enterTargets[hideID].SetActive(false);
                quyu2.SetActive(true);
                quyu2.transform.localPosition = enterPositions[hideID + 5];
                lastCarDir = Vector3.right;
                Solraro.OtherEx.RemoveCrossAreaEvent(crossButton);
                Solraro.OtherEx.AddCrossAreaEvent(crossButton)
                        .OnUpHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.up);
                        }).OnRightHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.right);
                        }).OnDownHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.down);
                        }).OnLeftHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.left);
                        })
                    ;
                Solraro.OtherEx.RemoveClickEvent(pressButton);
                Solraro.OtherEx.AddClickEvent(pressButton).OnClick(() =>
                {
                    bool isHover = false;
                    if (isPause)
                    {
                        isHover = true;
                    }

                    if (!canChoice)
                    {
                        isHover = true;
                    }

                    if (isHover)
                    {
                        return;
                    }

                    Daocheruku();
                });

                daoche_spine.SetActive(true);
                SetDefaultSpineAnimation(daoche_spine);
                isReIntroduce = false;
                gameProgress = 0;
                AfterGameInit(gameID);
            }, delay);
        }

        #endregion

        #region GameID==3 第三个游戏

        /// <summary>
        /// Hardest round: spawns every 5–5.1 s and traffic at 256 units per second, which equals
        /// the player car's top speed.
        /// </summary>
        public void StartGame3()
        {
            PlayCarMoveSound(daoche_spine, 0f);
            carSelfAudio = daoche_spine.GetComponent<AudioSource>();
            interval1 = 5f;
            interval2 = 5.1f;
            aiSpeed = 256f;
            int gameID = 3;
            PauseTip();
            // 播放语音介绍
            PlaySoundDetal();
            float delay = 0f;
            if (!this.isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    delay = 19f;
                    prologue();
                }
            }

            // Deferred round setup; its steps mirror StartGame1 one for one.
            DelayDo(() =>
            {
                daoche_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                ShowAllCars();
                daoche_spine.transform.localPosition = new Vector3(-543f, -277f, 0f);
                SetDefaultSpineAnimation(daoche_spine);
                daoche_spine.transform.rotation = Quaternion.identity;
                hideID = UnityEngine.Random.Range(0, 5);


                enterTargets = new List<GameObject>()
                {
                    che_7,
                    che_8,
                    che_9,
                    che_10,
                    che_11,
                };

                enterTargets[hideID].SetActive(false);
                quyu.SetActive(true);
                quyu.transform.localPosition = enterPositions[hideID];

                enterTargets = new List<GameObject>()
                {
                    che_6,
                    che_5,
                    che_4,
                    che_3,
                    che_2,
                };
                hideID = UnityEngine.Random.Range(0, 5);
                enterTargets[hideID].SetActive(false);
                quyu2.SetActive(true);
                quyu2.transform.localPosition = enterPositions[hideID + 5];

                lastCarDir = Vector3.right;

                Solraro.OtherEx.RemoveCrossAreaEvent(crossButton);
                Solraro.OtherEx.AddCrossAreaEvent(crossButton)
                        .OnUpHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.up);
                        }).OnRightHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.right);
                        }).OnDownHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.down);
                        }).OnLeftHover(() =>
                        {
                            bool isHover = false;
                            if (isPause)
                            {
                                isHover = true;
                            }

                            if (!canChoice)
                            {
                                isHover = true;
                            }

                            if (isHover)
                            {
                                return;
                            }

                            OnChoiceGame1(Vector3.left);
                        })
                    ;
                Solraro.OtherEx.RemoveClickEvent(pressButton);
                Solraro.OtherEx.AddClickEvent(pressButton).OnClick(() =>
                {
                    bool isHover = false;
                    if (isPause)
                    {
                        isHover = true;
                    }

                    if (!canChoice)
                    {
                        isHover = true;
                    }

                    if (isHover)
                    {
                        return;
                    }

                    Daocheruku();
                });

                daoche_spine.SetActive(true);
                SetDefaultSpineAnimation(daoche_spine);
                isReIntroduce = false;
                gameProgress = 0;
                AfterGameInit(gameID);
            }, delay);
        }

        #endregion

        #region Game2Core

        /// <summary>
        /// Non-null while the open-ended slow-down tween runs. OnChoiceGame1 kills it as soon as
        /// the same direction is held again.
        /// </summary>
        private Tweener reduceSpeedTweener;
        /// <summary>
        /// Non-null during a 0.5 s turn. While it is set, direction changes and the per-frame
        /// movement in OnChoiceGame1 are skipped.
        /// </summary>
        private Tweener rotateTweening;
        /// <summary>
        /// Non-null during a 0.5 s bump shake. OnChoiceGame1 returns at its first line until the
        /// shake completes, so the car neither steers nor moves.
        /// </summary>
        private Tweener shakeTweening;
        /// <summary>
        /// The jiantou spine currently shown and the area index it belongs to. A new spine is shown
        /// only when the car's area index changes.
        /// </summary>
        private GameObject lastTweenHighLight;
        private int lastTweenID;
        /// <summary>
        /// Unit direction the car travels in. It stays zero until a round start sets it to right.
        /// </summary>
        private Vector3 lastCarDir = Vector3.zero;

        /// <summary>
        /// Per-frame driver for cursor visibility, the introduction repeat, traffic spawning and
        /// movement, keyboard steering and the idle tip. While paused it only hides the cursor and
        /// returns.
        /// </summary>
        void Update()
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
            // On resume the cursor is shown again and its animator restarted. HideAllCursor nulls
            // currentCursor to keep this from happening.
            if (currentCursor != null)
            {
                if (!currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    // Subtracting 10 rather than zeroing keeps the frame overshoot, so the repeats
                    // stay on a 10 s rhythm.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
                if (doAIMove)
                {
                    currentInterval += Time.deltaTime;
                    if (currentInterval > maxInterval)
                    {
                        currentInterval = 0f;
                        maxInterval = UnityEngine.Random.Range(interval1, interval2);
                        // Random.Range(0, 2) yields 0 or 1, an even choice between the two lanes.
                        int genIndex = UnityEngine.Random.Range(0, 2);
                        if (genIndex == 0)
                        {
                            if (aiTargets1 == null)
                            {
                                aiTargets1 = new List<GameObject>();
                            }

                            // 0–5, one index per template in cars2.
                            int randomIndex = UnityEngine.Random.Range(0, 6);
                            var tempTarget = cars2[randomIndex];
                            SingletonMono<SoundMgr>.Instance.PlayClip("T13L5Didi");
                            // The clone shares the template's parent, so its localPosition is in
                            // the same space as the scene cars and the bounds checked below.
                            var aiTarget = GameObject.Instantiate<GameObject>(tempTarget, tempTarget.transform.parent);
                            aiTarget.transform.localPosition = new Vector3(-751f, -280f, 0);
                            aiTarget.transform.eulerAngles = new Vector3(0f, 0f, 90f);
                            // 物体碰撞检查
                            aiTarget.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
                            // Unity sends trigger messages only when a Rigidbody is involved.
                            // Gravity is off so the clone stays on its lane, rotation is frozen,
                            // and continuous detection lets fast clones still register a hit on
                            // daoche_spine.
                            aiTarget.AddComponent<Rigidbody>().collisionDetectionMode =
                                CollisionDetectionMode.ContinuousDynamic;
                            aiTarget.GetComponent<Rigidbody>().useGravity = false;
                            aiTarget.GetComponent<Rigidbody>().freezeRotation = true;
                            aiTargets1.Add(aiTarget);
                            aiTarget.SetActive(true);
                            PlayCarMoveSound(aiTarget);
                        }
                        else
                        {
                            if (aiTargets2 == null)
                            {
                                aiTargets2 = new List<GameObject>();
                            }

                            int randomIndex = UnityEngine.Random.Range(0, 6);
                            GameObject tempTarget = cars1[randomIndex];
                            SingletonMono<SoundMgr>.Instance.PlayClip("T13L5Didi");
                            var aiTarget = GameObject.Instantiate<GameObject>(tempTarget, tempTarget.transform.parent);
                            // Second lane: clones from cars1 start at the right edge at y 280 and
                            // drive left.
                            aiTarget.transform.localPosition = new Vector3(749f, 280f, 0);
                            aiTarget.transform.eulerAngles = new Vector3(0f, 0f, 90f);
                            // 物体碰撞检查
                            aiTarget.GetComponent<triggerObj>().onTriggerEnter = IsTrigg;
                            aiTarget.AddComponent<Rigidbody>().collisionDetectionMode =
                                CollisionDetectionMode.ContinuousDynamic;
                            aiTarget.GetComponent<Rigidbody>().useGravity = false;
                            aiTarget.GetComponent<Rigidbody>().freezeRotation = true;
                            aiTargets2.Add(aiTarget);
                            aiTarget.SetActive(true);
                            PlayCarMoveSound(aiTarget);
                        }
                    }

                    // Left-to-right lane. A clone travels from x -751 to past 830, which is 1581
                    // units and takes about 9.9 s at 160 units per second or 6.2 s at 256.
                    if (aiTargets1 != null)
                    {
                        for (int i = 0; i < aiTargets1.Count; i++)
                        {
                            var target = aiTargets1[i];
                            var transform = target.transform;
                            transform.localPosition += new Vector3(aiSpeed * Time.deltaTime, 0f, 0f);
                            if (transform.localPosition.x > 830)
                            {
                                aiTargets1.RemoveAt(i);
                                // Stepping i back after RemoveAt keeps the next element, which
                                // shifted into slot i, from being skipped.
                                i--;
                                GameObject.Destroy(transform.gameObject);
                            }
                        }
                    }

                    if (aiTargets2 != null)
                    {
                        for (int i = 0; i < aiTargets2.Count; i++)
                        {
                            var target = aiTargets2[i];
                            var transform = target.transform;
                            transform.localPosition -= new Vector3(aiSpeed * Time.deltaTime, 0f, 0f);
                            // Right-to-left lane, removed once past x -800, which is 1549 units
                            // from its start at 749.
                            if (transform.localPosition.x < -800)
                            {
                                aiTargets2.RemoveAt(i);
                                i--;
                                GameObject.Destroy(transform.gameObject);
                            }
                        }
                    }
                }
            }

            if (canChoice)
            {
                // Only the first held arrow key counts, in the order up, down, right, left, so
                // diagonals are impossible. When no key is held v stays zero, and OnChoiceGame1
                // treats that as releasing the throttle.
                Vector3 v = Vector3.zero;
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    v += Vector3.up;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    v += Vector3.down;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    v += Vector3.right;
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    v += Vector3.left;
                }

                // Called every frame while input is allowed, so throttle and deceleration advance
                // even when only the crossButton is in use.
                OnChoiceGame1(v);
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    Daocheruku();
                }
            }

            // After tipMaxTime seconds (10) without a reset, DoTipContent runs once. Counting
            // continues only while the base class's isTips is also true.
            if (tip && !doTip)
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

        private string introduceString = String.Empty;

        /// <summary>
        /// Destroys the AudioSource on every lane clone, so traffic falls silent while the clones
        /// stay in place. daoche_spine's own source is left alone.
        /// </summary>
        void HideAllCarAudios()
        {
            if (aiTargets1 != null)
            {
                foreach (var target in aiTargets1)
                {
                    var audio = target.GetComponent<AudioSource>();
                    if (audio != null)
                    {
                        GameObject.Destroy(audio);
                    }
                }
            }

            if (aiTargets2 != null)
            {
                foreach (var target in aiTargets2)
                {
                    var audio = target.GetComponent<AudioSource>();
                    if (audio != null)
                    {
                        GameObject.Destroy(audio);
                    }
                }
            }
        }

        // 倒车入库的声音
        public void PlaySoundDaoche()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L5Daoche");
        }

        // 倒车入库完成后，执行方式
        public void Daocheruku()
        {
            // Only inside a daocheTriggerArea. The attempt freezes traffic, blocks further input
            // and plays the non-looping "daoche" animation; its completion then decides the result
            // from state.
            if (daocheAble)
            {
                HideAllCarAudios();
                doAIMove = false;
                Debug.Log("播放确认音效");
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                SetCannotChoice();
                PauseTip();
                // state is reset before the animation starts, so only a collision during this
                // attempt, which makes IsTrigg set it to 1, turns the completion into an error.
                state = 0;
                daocheEvent = null;
                daocheEvent = (v) =>
                {
                    if (state == 1)
                    {
                        Debug.Log("出了事故");
                        OnAnswerError();
                    }
                    else
                    {
                        Debug.Log("倒车入库成功");
                        OnAnswerCorrect();
                    }
                };
                PlaySoundDaoche();
                // The handler is stored in daocheEvent before it is attached, so IsTrigg can find
                // it and remove it from Complete.
                daoche_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daoche", false)
                    .Complete += daocheEvent;
            }
            else
            {
                Debug.Log("在非可倒车区域倒车，是不允许的");
            }
        }

        /// <summary>
        /// Disarms and resets the idle tip; ReTip arms it again with a zeroed timer.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Maps x linearly from [minX, maxX] onto [targetMinX, targetMaxX], clamping it to that
        /// range. With speed 128 and the ranges 0–256 → 0–0.5 the volume is 0.25. The call also
        /// starts the source when it has stopped.
        /// </summary>
        public void SetCarSelfVolume(float x, float minX, float maxX, float targetMinX, float targetMaxX)
        {
            var v = Mathf.Clamp01((x - minX) / (maxX - minX)) * (targetMaxX - targetMinX) + targetMinX;
            carSelfAudio.volume = v;
            if (!carSelfAudio.isPlaying)
            {
                carSelfAudio.Play();
            }
        }


        /// <summary>
        /// Steering step, called every frame by Update and on crossButton hovers. It finds the
        /// car's area, then throttles, turns, bumps or accepts a new direction according to that
        /// area and the car's angle. It then updates the shown jiantou spine and moves the car,
        /// clamping it to the road bounds.
        /// </summary>
        public void OnChoiceGame1(Vector3 dir)
        {
            // A bump shake is in progress, so all steering and movement wait until it completes.
            if (shakeTweening != null)
            {
                return;
            }

            // The first area collider containing the car's position wins, checked in order 0 to 7;
            // the index is -1 when none contains it.
            int index = -1;
            Vector3 point = daoche_spine.transform.position;
            if (area0.bounds.Contains(point))
            {
                index = 0;
            }
            else if (area1.bounds.Contains(point))
            {
                index = 1;
            }
            else if (area2.bounds.Contains(point))
            {
                index = 2;
            }
            else if (area3.bounds.Contains(point))
            {
                index = 3;
            }
            else if (area4.bounds.Contains(point))
            {
                index = 4;
            }
            else if (area5.bounds.Contains(point))
            {
                index = 5;
            }
            else if (area6.bounds.Contains(point))
            {
                index = 6;
            }
            else if (area7.bounds.Contains(point))
            {
                index = 7;
            }

            // A zero direction starts a deceleration tween only if none is running yet. The stop
            // call is followed by SetCarSelfVolume in the OnUpdate, which starts the source again
            // at the falling volume.
            if (dir == Vector3.zero)
            {
                // 执行逐渐减速
                if (reduceSpeedTweener == null)
                {
                    StopCarMoveSound(daoche_spine);
                    var x = 0f;
                    // A tween toward float.MaxValue over float.MaxValue seconds only serves as a
                    // per-frame OnUpdate hook; it runs until it is killed below.
                    reduceSpeedTweener = DOTween.To(() => { return x; }, (v) => { x = v; }, float.MaxValue,
                            float.MaxValue)
                        .OnUpdate(() =>
                        {
                            // Falls at 512 units per second, so from the top speed of 256 the car
                            // stops in 0.5 s.
                            speed -= Time.deltaTime * 256 * 2;
                            SetCarSelfVolume(speed, 0f, 256, 0f, 0.5f);
                            if (speed < 0f)
                            {
                                speed = 0f;
                            }
                        });
                }
            }
            else
            {
                if (rotateTweening == null)
                {
                    // A new direction is checked against the rules of the current area. The result
                    // is a shake that returns at once, a 0.5 s turn with a repositioning move, a
                    // simple change of lastCarDir, or nothing at all.
                    if (lastCarDir != dir)
                    {
                        // Coming from a left heading, the rule in area0 only flips lastCarDir and
                        // skips the turn animation.
                        bool transmit = true;
                        if (lastCarDir == Vector3.left)
                        {
                            transmit = false;
                        }

                        bool transmiting = false;
                        if (dir == Vector3.right)
                        {
                            if (area0.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                                if (transmit)
                                {
                                    transmiting = true;
                                    PlaySoundZhuanwan();
                                    // Turns back to 0° and snaps the car onto the bottom road at
                                    // (-545, -277) in 0.5 s.
                                    rotateTweening = daoche_spine.transform.DORotate(Vector3.zero, 0.5f)
                                        .OnComplete(() => { rotateTweening = null; });
                                    daoche_spine.transform.DOLocalMove(new Vector3(-545f, -277f, 0f), 0.5f)
                                        .SetEase(Ease.OutQuad);
                                }
                            }
                            else if (area1.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area2.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area3.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                            else if (area4.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 如果90度
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                                else
                                {
                                    lastCarDir = dir;
                                }
                            }
                            else if (area5.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area6.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 如果是180
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 180f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area7.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                        }
                        else if (dir == Vector3.up)
                        {
                            if (area0.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                if (lastCarDir == Vector3.right || lastCarDir == Vector3.left)
                                {
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area1.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                if (lastCarDir == Vector3.right || lastCarDir == Vector3.left)
                                {
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area2.bounds.Contains(daoche_spine.transform.position))
                            {
                                // Already at 90°: up is accepted. Otherwise the car turns to 90°
                                // and is placed at (551, -248), and the return skips the jiantou
                                // spine and movement updates for this call.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    transmiting = true;
                                    PlaySoundZhuanwan();
                                    rotateTweening = daoche_spine.transform.DORotate(Vector3.forward * 90f, 0.5f)
                                        .OnComplete(() => { rotateTweening = null; });
                                    daoche_spine.transform.DOLocalMove(new Vector3(551f, -248f, 0f), 0.5f)
                                        .SetEase(Ease.OutQuad);
                                    return;
                                }
                            }
                            else if (area3.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area4.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area4 up is accepted at 90° and bumps otherwise.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area5.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                            else if (area6.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area6 an up press bumps at 180° and is accepted in any other
                                // heading.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 180f) < 1f)
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                                else
                                {
                                    lastCarDir = dir;
                                }
                            }
                            else if (area7.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                        }
                        else if (dir == Vector3.left)
                        {
                            if (area0.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                if (lastCarDir != Vector3.right && lastCarDir != Vector3.left)
                                {
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                                else
                                {
                                    lastCarDir = dir;
                                }
                            }
                            else if (area1.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area2.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area2 a left press bumps while the car faces 90°.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                                else
                                {
                                    lastCarDir = dir;
                                }
                            }
                            else if (area3.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.left)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                            else if (area4.bounds.Contains(daoche_spine.transform.position))
                            {
                                // At 90° a left press turns the car to 180° and places it at (551,
                                // 278) on the top road; other headings just take the new
                                // direction.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    transmiting = true;
                                    PlaySoundZhuanwan();
                                    rotateTweening = daoche_spine.transform.DORotate(Vector3.forward * 180, 0.5f)
                                        .OnComplete(() => { rotateTweening = null; });
                                    daoche_spine.transform.DOLocalMove(new Vector3(551f, 278f, 0f), 0.5f)
                                        .SetEase(Ease.OutQuad);
                                    return;
                                }
                                else
                                {
                                    lastCarDir = dir;
                                }
                            }
                            else if (area5.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area6.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area6 a left press is accepted at 180° and bumps otherwise.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 180f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.left)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area7.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.left)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                        }
                        else if (dir == Vector3.down)
                        {
                            if (area0.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                if (lastCarDir == Vector3.right || lastCarDir == Vector3.left)
                                {
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.down)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                } // 直接无视 原地的上下
                            }
                            else if (area1.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                if (lastCarDir == Vector3.right || lastCarDir == Vector3.left)
                                {
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area2.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area2 a down press is accepted at 90° and bumps otherwise.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.down)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area3.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                            else if (area4.bounds.Contains(daoche_spine.transform.position))
                            {
                                // In area4 a down press is accepted at 90° and bumps otherwise.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 90f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    // 撞墙
                                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                                        .OnComplete(() => { shakeTweening = null; });
                                    return;
                                }
                            }
                            else if (area5.bounds.Contains(daoche_spine.transform.position))
                            {
                                // 撞墙
                                shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.down)
                                    .OnComplete(() => { shakeTweening = null; });
                                return;
                            }
                            else if (area6.bounds.Contains(daoche_spine.transform.position))
                            {
                                // At 270° a down press is accepted; otherwise the car turns to
                                // 270° and is placed at (-553, 261). Without a return here, the
                                // jiantou update still runs, but movement waits for rotateTweening
                                // to clear.
                                if (Mathf.Abs(daoche_spine.transform.eulerAngles.z - 270f) < 1f)
                                {
                                    lastCarDir = dir;
                                }
                                else
                                {
                                    transmiting = true;
                                    PlaySoundZhuanwan();
                                    rotateTweening = daoche_spine.transform.DORotate(Vector3.forward * 270, 0.5f)
                                        .OnComplete(() => { rotateTweening = null; });
                                    daoche_spine.transform.DOLocalMove(new Vector3(-553f, 261f, 0f), 0.5f)
                                        .SetEase(Ease.OutQuad);
                                }
                            }
                            else if (area7.bounds.Contains(daoche_spine.transform.position))
                            {
                                lastCarDir = dir;
                            }
                        }
                    }
                    else
                    {
                        // Holding the same direction cancels any deceleration and adds 256 units
                        // per second, so the car reaches the 256 cap after 1 s. The volume is
                        // computed before the clamp, but SetCarSelfVolume clamps its input anyway.
                        lastCarDir = dir;
                        if (reduceSpeedTweener != null)
                        {
                            reduceSpeedTweener.Kill();
                            reduceSpeedTweener = null;
                        }

                        speed += Time.deltaTime * 256;
                        SetCarSelfVolume(speed, 0f, 256, 0f, 0.5f);
                        if (speed > 256)
                        {
                            speed = 256;
                        }
                    }
                }

                // Swaps the jiantou spine only when the area index changes, or when none is shown
                // yet.
                if (index != -1)
                {
                    bool ns = false;
                    if (lastTweenHighLight == null)
                    {
                        ns = true;
                    }

                    if (index != lastTweenID)
                    {
                        ns = true;
                        if (lastTweenHighLight != null)
                        {
                            lastTweenHighLight.SetActive(false);
                            lastTweenHighLight = null;
                        }
                    }

                    if (ns)
                    {
                        lastTweenID = index;
                        // Even area indices show a zhixing spine with the "zhixing" animation and
                        // odd ones a zhuanwan spine with "zhuanwan". The spine numbering does not
                        // follow the index: 2 maps to zhixing4, 4 to zhixing2 and 6 to zhixing3.
                        if (lastTweenID == 0)
                        {
                            lastTweenHighLight = jiantou_zhixing1_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhixing",
                                true);
                        }
                        else if (lastTweenID == 1)
                        {
                            lastTweenHighLight = jiantou_zhuanwan1_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuanwan",
                                true);
                        }
                        else if (lastTweenID == 2)
                        {
                            lastTweenHighLight = jiantou_zhixing4_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhixing",
                                true);
                        }
                        else if (lastTweenID == 3)
                        {
                            lastTweenHighLight = jiantou_zhuanwan2_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuanwan",
                                true);
                        }
                        else if (lastTweenID == 4)
                        {
                            lastTweenHighLight = jiantou_zhixing2_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhixing",
                                true);
                        }
                        else if (lastTweenID == 5)
                        {
                            lastTweenHighLight = jiantou_zhuanwan3_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuanwan",
                                true);
                        }
                        else if (lastTweenID == 6)
                        {
                            lastTweenHighLight = jiantou_zhixing3_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhixing",
                                true);
                        }
                        else if (lastTweenID == 7)
                        {
                            lastTweenHighLight = jiantou_zhuanwan4_spine;
                            lastTweenHighLight.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuanwan",
                                true);
                        }

                        if (lastTweenHighLight != null)
                        {
                            lastTweenHighLight.SetActive(true);
                        }
                    }
                }
            }

            // 正常移动的方式
            if (rotateTweening == null)
            {
                // Advances by direction × speed × frame time; for example 256 units per second
                // over a 0.02 s frame moves 5.12 units.
                daoche_spine.transform.localPosition = daoche_spine.transform.localPosition +
                                                       lastCarDir * speed *
                                                       Time.deltaTime;
                // 进行碰撞边界检查
                if (daoche_spine.transform.localPosition.x < -556f)
                {
                    // Clamps to the road rectangle x -556…555 and y -277…280 and bumps. Only one
                    // axis is corrected per frame because the checks are chained with else-if.
                    daoche_spine.transform.localPosition = new Vector3(-556f,
                        daoche_spine.transform.localPosition.y,
                        daoche_spine.transform.localPosition.z);
                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.left)
                        .OnComplete(() => { shakeTweening = null; });
                }
                else if (daoche_spine.transform.localPosition.x > 555f)
                {
                    daoche_spine.transform.localPosition = new Vector3(555f,
                        daoche_spine.transform.localPosition.y,
                        daoche_spine.transform.localPosition.z);
                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.right)
                        .OnComplete(() => { shakeTweening = null; });
                }
                else if (daoche_spine.transform.localPosition.y < -277f)
                {
                    daoche_spine.transform.localPosition = new Vector3(daoche_spine.transform.localPosition.x,
                        -277,
                        daoche_spine.transform.localPosition.z);
                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.down)
                        .OnComplete(() => { shakeTweening = null; });
                }
                else if (daoche_spine.transform.localPosition.y > 280)
                {
                    daoche_spine.transform.localPosition = new Vector3(daoche_spine.transform.localPosition.x,
                        280,
                        daoche_spine.transform.localPosition.z);
                    shakeTweening = daoche_spine.transform.DOShakePosition(0.5f, Vector3.up)
                        .OnComplete(() => { shakeTweening = null; });
                }
            }
        }

        /// <summary>
        /// OnChoiceGame2 and OnChoiceGame3 only block further input.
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
        /// Nulling currentCursor also stops Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Timeline: at 1 s the correct sound and "dui" animation play, at 3.7 s PlayEffect runs
        /// outside PK mode, and at 4 s NextGame starts the next round or reports the PK win.
        /// </summary>
        public void OnAnswerCorrect()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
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
                // A correct answer clears ReAnswer, so the next NextGame advances gameLayer
                // instead of replaying the round.
                currectCount++;
                ReAnswer = false;
            }


            float t = 1f;
            DelayDo(() =>
            {
                Debug.Log("播放胜利音效");
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            }, t);
            float t1 = 1.5f;
            DelayDo(() =>
            {
                if (gameLayer + 1 <= 3)
                {
                    if (!isPKModel)
                    {
                    }
                }

                float t2 = 1.5f;
                DelayDo(() =>
                {
                    if (!isPKModel)
                    {
                        PlayEffect();
                    }
                }, t2 - 0.3f);
                DelayDo(() => { NextGame(); }, t2);
            }, t + t1);
        }

        /// <summary>
        /// Destroys every lane clone and drops both lists, so Update creates fresh ones when the
        /// next spawn happens.
        /// </summary>
        public void HideAllAICars()
        {
            if (aiTargets1 != null)
            {
                // The increment clause leaves i at 0, so each pass destroys and removes the head
                // of the list until Count reaches 0.
                for (int i = 0; i < aiTargets1.Count; i--, i++)
                {
                    var a = aiTargets1[i];
                    GameObject.Destroy(a);
                    aiTargets1.RemoveAt(i);
                }

                aiTargets1 = null;
            }

            if (aiTargets2 != null)
            {
                for (int i = 0; i < aiTargets2.Count; i--, i++)
                {
                    var a = aiTargets2[i];
                    GameObject.Destroy(a);
                    aiTargets2.RemoveAt(i);
                }

                aiTargets2 = null;
            }
        }

        /// <summary>
        /// Records the failure, which sets PKResult in PK mode or counts the error and sets
        /// ReAnswer otherwise, then plays the error sound and "cuo" animation. PlayEffect follows
        /// at 1.5 s outside PK mode, and NextGame at 2 s.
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

            Debug.Log("播放错误音效");
            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            float t = 2f;
            if (isPKModel)
            {
                t = 2f;
            }

            DelayDo(() =>
            {
                if (!isPKModel)
                {
                    PlayEffect();
                }
            }, t - 0.5f);

            DelayDo(() => { NextGame(); }, t);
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

        #region 自身坐标系上移动

        /// <summary>
        /// Half-angle of the cone GetNextInputObject searches; cos 60° is 0.5, so candidates must
        /// lie within 60° of the input direction.
        /// </summary>
        private float angleOfCheck = 60f;

        /// <summary>
        /// Layer key and object that the input-layer navigation currently sits on, set by
        /// SetDefaultInputObject and updated by the navigation methods.
        /// </summary>
        private int currentLayer = -1;
        private GameObject lastCheck;

        #endregion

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
        #endregion

        /// <summary>
        /// Master input gate, read by Update, the crossButton handlers and pressButton. It is set
        /// by AfterGameInit and RestartGame and cleared on confirm, collision or choice.
        /// </summary>
        private bool canChoice = false;

        /// <summary>
        /// Returns the spine to its setup pose and clears its animation tracks; a SkeletonGraphic
        /// with no Skeleton yet is left untouched.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }

        private int pkRound = 0;

        /// <summary>
        /// Only the Pk play mode counts as PK, and it also records which round PkQuestionMgr
        /// assigns. Review, day-task and any other mode return false.
        /// </summary>
        private bool IsPKMode()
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

        private bool isPKModel = false;

        /// <summary>
        /// First-seen local position of each object passed to DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary = null;

        /// <summary>
        /// The position is recorded only on an object's first call, so later calls always restore
        /// the original spot. Each call adds another DelayPlayer component to g.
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

            var t = g.AddComponent<DelayPlayer>();
            t.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g,
            Action action)
        {
            var t = g.AddComponent<DelayPlayer>();
            t.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        // 用于本地启动的协程，会随着物体移除而停止，可以被关闭，不关联到全局
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Every call attaches a new DelayPlayer to this panel's GameObject and returns it, so
            // the component lives and dies with the panel.
            var t = gameObject.AddComponent<DelayPlayer>();
            return t.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every tween in the application, not just this panel's, including
        /// the endless deceleration tween.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // 停止一切tween
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// Maps a layer number to the objects that can be navigated on it; each object appears at
        /// most once per layer.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object that is already on that
        /// layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that contains it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var a in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[a].Contains(gameObject))
                {
                    inputLayerChecks[a].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the object on currentLayer closest to lastCheck, excluding lastCheck itself, by
        /// squared distance. It returns null when lastCheck is alone on the layer.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var list = inputLayerChecks[currentLayer];
            var distance = float.MaxValue;
            GameObject res = null;

            foreach (var g in list)
            {
                if (g != lastCheck)
                {
                    var offset = g.transform.position - lastCheck.transform.position;
                    var dis = Vector3.SqrMagnitude(offset);
                    if (dis < distance)
                    {
                        distance = dis;
                        res = g;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Sets currentLayer and lastCheck from the first layer containing g. currentChoiceTarget
        /// is set to g even when no layer contains it.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var a in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[a].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = a;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the nearest neighbour, highlights it with HightLightTarget, and
        /// then takes the given object off its layer.
        /// </summary>
        private GameObject
            GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            lastCheck = currentChoiceTarget;
            HightLightTarget(lastCheck);
            RemoveCheckTarget(gameObject);
            return currentChoiceTarget;
        }

        /// <summary>
        /// Among the objects on currentLayer, keeps those whose direction from lastCheck lies
        /// within angleOfCheck of the input and returns the nearest. For input right from (0,0), a
        /// candidate at (1,1) has a dot product of 0.707 &gt; 0.5 and qualifies, while one at (0,1)
        /// has 0 and does not. Without any candidate the selection stays put.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            var cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var distance = float.MaxValue;
            GameObject res = null;

            foreach (var g in list)
            {
                if (g != lastCheck)
                {
                    var offset = g.transform.position - lastCheck.transform.position;
                    var target = Vector3.Normalize(offset);
                    var dot = Vector3.Dot(target, inputDirection);
                    if (dot > cosAngle)
                    {
                        var dis = Vector3.SqrMagnitude(offset);
                        if (dis < distance)
                        {
                            distance = dis;
                            res = g;
                        }
                    }
                }
            }

            if (res != null)
            {
                lastCheck = res;
            }

            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Switches each object's SkeletonGraphic material to Spine's premultiplied-alpha shader;
        /// each object must carry a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Screen transition effect. front is enabled with the UI/Renvetra3 shader, its startTime
        /// is set to Time.time, and a screen capture is shown on it at full alpha. At 1.2 s its
        /// alpha drops to 0, and at 3 s the sprite is released, front is hidden and unused assets
        /// are unloaded.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            var material = front.GetComponent<Image>().material;
            material.shader = Shader.Find("UI/Renvetra3");
            material.SetFloat("startTime", Time.time);
            // 等待渲染完成
            CaputureScreen((tex) =>
            {
                var image = front.GetComponent<Image>();
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                    new Vector2(tex.width / 2, tex.height / 2));
                DelayDo(() => { image.color = new Color(image.color.r, image.color.g, image.color.b, 0f); }, 1.2f);
                DelayDo(() =>
                {
                    image.sprite = null;
                    front.SetActive(false);
                    tex = null;
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }, 3f);
            });
        }

        /// <summary>
        /// Restarted by prologue; nothing in this class reads it.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        #region 跳过功能

        /// <summary>
        /// tipMaxTime is the idle-tip delay in seconds, playPrologue lets only the first eligible
        /// round play the prologue, and aiSpeed is traffic speed in units per second, overwritten
        /// per round.
        /// </summary>
        private float tipMaxTime = 10f;
        private bool playPrologue = true;
        private float aiSpeed = 160f;

        #endregion

        /// <summary>
        /// Stores the callback and starts the capture coroutine, so the texture arrives at the end
        /// of the current frame.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        private IEnumerator caputureScreen()
        {
            // ReadPixels needs the frame to be fully rendered, hence the wait for end of frame.
            // The texture is screen-sized RGB24 without mipmaps, and Apply uploads it before the
            // callback uses it.
            yield return new WaitForEndOfFrame();
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            onComplete.Invoke(texture);
        }
    }
}
