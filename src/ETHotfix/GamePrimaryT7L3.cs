/*
 * Runs a three-round route-choosing minigame on a Unity UI. For each round one map variant is
 * drawn at random. The player moves a pulsing Spine cursor with the arrow keys and confirms with
 * Enter, and the chosen route animation then plays on that stage's route object. Start builds a
 * list of stage-start delegates (three in normal play, one in PK mode), and GameBegin walks
 * through it, sliding the current root to local x -1281 before invoking the next one. Each route's
 * Spine Complete handler either counts a correct answer or counts an error and arms a retry, and
 * both doctor animations end by calling GameBegin again. Delays are built from DOTween tweens on
 * throwaway GameObjects, which OnDestroy kills.
 */
namespace ETHotfix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using Spine;
    using Spine.Unity;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Relies on members declared outside this class: GetPause, timerCount, currectCount,
    /// errorCount and GameOverSendScore. Start dereferences most of the Spine objects among the
    /// inspector fields without null checks, so they must all be assigned in the scene.
    /// </summary>
    public class GamePrimaryT7L3: GameBasePanel
    {
        /// <summary>
        /// 标题
        /// </summary>
        public GameObject title;

        /// <summary>
        /// 内容容器
        /// </summary>
        public GameObject content;

        /// <summary>
        /// 博士
        /// </summary>
        public GameObject doctor;
        /// <summary>
        /// Route display objects, one per stage. Each carries a SkeletonGraphic whose animations
        /// are named dituN_luxianM, where N is the map variant (currentSubStage) and M is the
        /// chosen route. They are hidden when a stage starts and shown only after Enter.
        /// </summary>
        public GameObject saferStage1;
        public GameObject saferStage2;
        public GameObject saferStage3;
        /// <summary>
        /// Target characters, one per stage. Their SkeletonGraphic plays ruchang on entry, daiji as
        /// a loop while waiting, and xiaomie when the correct route completes; GameBegin shows only
        /// the one held in currentViruals.
        /// </summary>
        public GameObject virualsStage1;
        public GameObject virualsStage2;
        public GameObject virualsStage3;

        /// <summary>
        /// Per-stage label Spine objects. The SetLabelStageNActive methods reveal them one by one
        /// at 0.5 s spacing, and the matching UnActive method hides them together before the next
        /// stage slides in.
        /// </summary>
        public GameObject labelStage1_1;
        public GameObject labelStage1_2;

        public GameObject labelStage2_1;
        public GameObject labelStage2_2;
        public GameObject labelStage2_3;

        public GameObject labelStage3_1;
        public GameObject labelStage3_2;
        public GameObject labelStage3_3;
        public GameObject labelStage3_4;

        /// <summary>
        /// Containers for each stage. SetRootActive leaves only the chosen one active, and
        /// GameBegin tweens the active one to local x -1281 before the next stage starts.
        /// </summary>
        public GameObject stage1Root;
        public GameObject stage2Root;
        public GameObject stage3Root;

        /// <summary>
        /// Map variants inside the roots. ShowStage hides all nine and activates the one for the
        /// drawn variant; for example, stage1_2 is shown for stage 1, sub-stage 2.
        /// </summary>
        public GameObject stage1_1;
        public GameObject stage1_2;

        public GameObject stage2_1;
        public GameObject stage2_2;
        public GameObject stage2_3;

        public GameObject stage3_1;
        public GameObject stage3_2;
        public GameObject stage3_3;
        public GameObject stage3_4;

        /// <summary>
        /// Selectable route markers. Stage 1 has two, toggled in turn; stage 2 has three, cycled
        /// with the arrow keys; stage 3 has four, chosen by screen direction through the layer-3
        /// list built in Start. The marker equal to currentCousor when Enter is pressed decides
        /// which route animation plays.
        /// </summary>
        public GameObject saferStage1Cousor1;
        public GameObject saferStage1Coursor2;

        public GameObject saferStage2Coursor1;
        public GameObject saferStage2Coursor2;
        public GameObject saferStage2Coursor3;

        public GameObject saferStage3Coursor1;
        public GameObject saferStage3Coursor2;
        public GameObject saferStage3Coursor3;
        public GameObject saferStage3Coursor4;

        /// <summary>
        /// Feedback mark shown for two seconds after each answer. It plays O for a correct route
        /// and X for a wrong one.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Stage (1–3) and map variant within it. Each Stage*_Start method sets them, and Update
        /// reads them to pick the movement and result methods. Variants range over 1–2, 1–3 and 1–4
        /// for stages 1, 2 and 3.
        /// </summary>
        private int currentStage = 1;
        private int currentSubStage = 1;

        /// <summary>
        /// Marker highlighted now. Stage starts reset it to the stage's first marker unless
        /// Reanswer is set, so a retry keeps the previous choice on screen.
        /// </summary>
        private GameObject currentCousor;
        private GamePlayModeEnum currentMode;
        private GameObject rootCurrent;
        /// <summary>
        /// Root passed to the previous SetRootActive call. It is used only to choose between the
        /// enter clip and the other clip when the same root is shown again.
        /// </summary>
        private GameObject lastRoot;

        /// <summary>
        /// Set by every wrong-route handler of stage 3. The next stage-3 start consumes it and
        /// skips SetDefaultInputObject, so directional navigation keeps its last marker.
        /// </summary>
        private bool restart = false;
        /// <summary>
        /// Stage-start delegates in play order, filled once in Start. gameStageIndex indexes into
        /// this list, and reaching its end ends the game.
        /// </summary>
        List<Action> stages = new List<Action>();
        GameObject currentViruals;
        /// <summary>
        /// Gates arrow and Enter handling in Update. Enter clears it at once, so a second press
        /// cannot start another route. Only the delayed callbacks in SetLabelStageNActive and the
        /// re-answer path of GameBegin set it again.
        /// </summary>
        bool isInGame = false;
        GameObject labelCurrent;
        /// <summary>
        /// Tweens that OnDestroy must kill: DelayShow timers, which are removed again when they
        /// finish, and the looping cursor pulses from ShowCoursor. DelayDo timers are not stored
        /// here; their helpers are children of this panel instead.
        /// </summary>
        List<Tweener> tweeners = new List<Tweener>();
        bool isPkMode = false;
        /// <summary>
        /// Set by the first GameBegin. From then on, Update adds frame time to timerCount whenever
        /// the game is not paused.
        /// </summary>
        bool isGameStart = false;
        /// <summary>
        /// PK round number filled by IsPKMode. A value of 1 selects a stage-1 map, 2 selects a
        /// stage-2 map, and any other value selects a stage-3 map.
        /// </summary>
        int pkRound = 0;
        /// <summary>
        /// Set one second into PlaySigh outside PK mode. GameBegin then replays
        /// stages[gameStageIndex] instead of advancing, and the stage start clears the flag again.
        /// </summary>
        bool Reanswer = false;
        float showCoursorTime = 1.5f;
        /// <summary>
        /// Index of the stage now in play, or -1 before the first GameBegin. GameBegin increments
        /// it just before invoking the next delegate.
        /// </summary>
        private int gameStageIndex = -1;

        /// <summary>
        /// Directional-navigation candidates grouped by layer number. Only layer 3 is filled; it
        /// holds the four stage-3 markers.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Marker from which GetNextInputObject measures direction and distance. currentLayer
        /// selects the candidate list this marker belongs to.
        /// </summary>
        GameObject lastCheck;
        int currentLayer = -1;
        /// <summary>
        /// Half-angle in degrees of the cone around the pressed direction in which a candidate
        /// counts. A value of 60 gives a cosine threshold of 0.5.
        /// </summary>
        float angleOfCheck = 60;

        /// <summary>
        /// Outcome reported to PkQuestionMgr when the PK stage ends. It starts true and is
        /// overwritten one second into the correct or wrong feedback.
        /// </summary>
        bool PKResult = true;

        /// <summary>
        /// Order matters here. The layer dictionary must exist before AddCheckTarget runs, and
        /// IsPKMode must run before the PK switch because it fills pkRound. The stage list is
        /// complete before PlayGame starts, since GameBegin indexes into it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            InitLayerChecks();
            // Registers the four stage-3 markers as layer-3 candidates. Stages 1 and 2 move by
            // fixed cycles and need no geometry.
            AddCheckTarget(saferStage3Coursor1, 3);
            AddCheckTarget(saferStage3Coursor2, 3);
            AddCheckTarget(saferStage3Coursor3, 3);
            AddCheckTarget(saferStage3Coursor4, 3);
            tweeners = new List<Tweener>();
            // Gives every Spine UI object here the premultiplied-alpha SkeletonGraphic shader,
            // looked up by name. Shader.Find returns null when that shader is not included in the
            // build.
            saferStage1Cousor1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage1Coursor2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage2Coursor1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage2Coursor2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage2Coursor3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage3Coursor1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage3Coursor2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage3Coursor3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            saferStage3Coursor4.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage1_1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage1_2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage2_1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage2_2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage2_3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage3_1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage3_2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage3_3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            labelStage3_4.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            doctor.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            ox_spine.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            // IsPKMode also stores pkRound as a side effect, which the else branch below reads.
            isPkMode = IsPKMode();
            if (!isPkMode)
            {
                stages = new List<Action>();
                // UnityEngine.Random.Range with int arguments excludes the maximum, so this draw
                // yields 0 or 1, and the later draws yield 0–2 and 0–3. Normal play therefore
                // queues one stage-1, one stage-2 and one stage-3 map, giving 2 × 3 × 4 = 24
                // possible sequences.
                int index = UnityEngine.Random.Range(0, 2);
                if (index == 0)
                {
                    stages.Add(Stage1_1_Start);
                }
                else
                {
                    stages.Add(Stage1_2_Start);
                }
                index = UnityEngine.Random.Range(0, 3);
                if (index == 0)
                {
                    stages.Add(Stage2_1_Start);
                }
                else if (index == 1)
                {
                    stages.Add(Stage2_2_Start);
                }
                else if (index == 2)
                {
                    stages.Add(Stage2_3_Start);
                }
                index = UnityEngine.Random.Range(0, 4);
                if (index == 0)
                {
                    stages.Add(Stage3_1_Start);
                }
                else if (index == 1)
                {
                    stages.Add(Stage3_2_Start);
                }
                else if (index == 2)
                {
                    stages.Add(Stage3_3_Start);
                }
                else
                {
                    stages.Add(Stage3_4_Start);
                }
            }
            else
            {
                stages = new List<Action>();
                // PK mode plays a single map whose stage follows the round. Round 1 gives a
                // stage-1 map, round 2 a stage-2 map, and any other value, including 0, a stage-3
                // map. With only one entry, the first answer also ends the game, because GameBegin
                // then finds gameStageIndex + 1 equal to Count.
                switch (pkRound)
                {
                    case 1:
                        int index = UnityEngine.Random.Range(0, 2);
                        if (index == 0)
                        {
                            stages.Add(Stage1_1_Start);
                        }
                        else
                        {
                            stages.Add(Stage1_2_Start);
                        }
                        break;
                    case 2:
                        index = UnityEngine.Random.Range(0, 3);
                        if (index == 0)
                        {
                            stages.Add(Stage2_1_Start);
                        }
                        else if (index == 1)
                        {
                            stages.Add(Stage2_2_Start);
                        }
                        else if (index == 2)
                        {
                            stages.Add(Stage2_3_Start);
                        }
                        break;
                    default:
                        index = UnityEngine.Random.Range(0, 4);
                        if (index == 0)
                        {
                            stages.Add(Stage3_1_Start);
                        }
                        else if (index == 1)
                        {
                            stages.Add(Stage3_2_Start);
                        }
                        else if (index == 2)
                        {
                            stages.Add(Stage3_3_Start);
                        }
                        else
                        {
                            stages.Add(Stage3_4_Start);
                        }
                        break;
                }

            }

            // PlayGame shows the title, then calls GameBegin for the first stage.
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            StartCoroutine(PlayGame());
        }

        /// <summary>
        /// Per-frame input. While the game is paused nothing happens, not even the timer. Once
        /// isGameStart is set, the timer keeps running even while input is locked.
        /// </summary>
        void Update()
        {
            if (GetPause())
            {
                return;
            }
            if (isGameStart)
            {
                timerCount += Time.deltaTime;
            }

            if (!isInGame)
            {
                return;
            }

            // move is the step used by the cyclic stages (−1 for Up/Left, +1 for Down/Right), and
            // direction is the screen vector used by stage 3. The checks run in order, so if
            // several arrows are pressed in one frame, Left wins, then Right, then Down.
            int move = 0;
            Vector3 direction = Vector3.zero;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                move = -1;
                direction = Vector3.up;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                move = 1;
                direction = Vector3.down;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                move = 1;
                direction = Vector3.right;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                move = -1;
                direction = Vector3.left;
            }

            if (move != 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Stage 1 ignores the sign of the step because it has only two markers.
                if (currentStage == 1)
                {
                    SetNextPositionInStage1(move);
                }
                else if (currentStage == 2)
                {
                    SetNexPositionInStage2(move);
                }
                else if (currentStage == 3)
                {
                    SetNexPositionInStage3(direction);
                }
            }
            // Enter confirms the highlighted marker. Input is locked, the stage's route object is
            // activated, and the result method for the current variant starts the route animation
            // whose Complete handler judges the answer. The markers are hidden after the route
            // starts.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                isInGame = false;
                if (currentStage == 1)
                {
                    saferStage1.SetActive(true);
                    if (currentSubStage == 1)
                    {
                        SetResulPositionInStage1_1();
                    }
                    else if (currentSubStage == 2)
                    {
                        SetResulPositionInStage1_2();
                    }
                }
                else if (currentStage == 2)
                {
                    saferStage2.SetActive(true);
                    if (currentSubStage == 1)
                    {
                        SetResultPositionInStage2_1();
                    }
                    if (currentSubStage == 2)
                    {
                        SetResultPositionInStage2_2();
                    }
                    if (currentSubStage == 3)
                    {
                        SetResultPositionInStage2_3();
                    }
                }
                else if (currentStage == 3)
                {
                    saferStage3.SetActive(true);
                    if (currentSubStage == 1)
                    {
                        SetResultPositionInStage3_1();
                    }
                    if (currentSubStage == 2)
                    {
                        SetResultPositionInStage3_2();
                    }
                    if (currentSubStage == 3)
                    {
                        SetResultPositionInStage3_3();
                    }
                    if (currentSubStage == 4)
                    {
                        SetResultPositionInStage3_4();
                    }
                }
                HideAllCoursor();
            }

        }

        public void SetLabelStage1UnActive()
        {
            labelStage1_1.SetActive(false);
            labelStage1_2.SetActive(false);
        }

        /// <summary>
        /// Activates gshow after v seconds. The delay is a DOTween move of a new, unparented, empty
        /// GameObject toward Vector3.forward. On completion it shows the object, removes the tween
        /// from tweeners and destroys the helper. Because the helper is not a child of this panel,
        /// the tweeners entry is what lets OnDestroy reach a pending delay.
        /// </summary>
        void DelayShow(GameObject gshow, float v)
        {
            GameObject g = new GameObject();
            var t = g.transform.DOMove(Vector3.forward, v);
            t.OnComplete(() =>
            {
                gshow.SetActive(true);
                tweeners.Remove(t);
                GameObject.Destroy(g);
            });
            tweeners.Add(t);
        }

        /// <summary>
        /// Runs action after v seconds, using the same empty-object tween as DelayShow. Here the
        /// helper is parented to this panel, so OnDestroy's sweep over child transforms covers it.
        /// The returned tween is not stored in tweeners.
        /// </summary>
        Tweener DelayDo(Action action, float v)
        {
            GameObject g = new GameObject();
            g.transform.parent = this.gameObject.transform;
            var t = g.transform.DOMove(Vector3.forward, v);
            t.OnComplete(() =>
            {
                action();
                GameObject.Destroy(g);
            });
            return t;
        }

        /// <summary>
        /// Tears down pending delays and pulses in three passes. First it kills tracked tweeners by
        /// target, then tweens keyed by each GameObject under this panel, and finally every DOTween
        /// tween in the application through KillAll. This stops delayed callbacks from running
        /// against the destroyed panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            for (int i = 0; i < tweeners.Count; i++)
            {
                if (tweeners[i] != null)
                {
                    var tem = tweeners[i].target;
                    DOTween.Kill(tweeners[i].target);
                    if (tem != null)
                    {
                        GameObject.Destroy(tem as GameObject);
                    }
                }
            }
            tweeners = null;
            Transform[] trans = this.gameObject.transform.GetComponentsInChildren<Transform>();
            foreach (Transform t in trans)
            {
                DOTween.Kill(t.gameObject);
            }
            DOTween.KillAll();
        }

        /// <summary>
        /// Reveals the stage-1 labels on a timeline: the first label and its sound at 0 s, the
        /// second label and sound at 0.5 s, then at 1 s the cursor appears and input unlocks. The
        /// stage-2 and stage-3 versions keep the same 0.5 s rhythm with one more label each,
        /// unlocking at 1.5 s and 2 s.
        /// </summary>
        public void SetLabelStage1Active()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            labelStage1_1.SetActive(true);
            DelayShow(labelStage1_2, 0.5f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 0.5f);
            DelayDo(() =>
            {
                ShowCoursor();
                isInGame = true;
            }, 1f);
        }

        public void SetLabelStage2UnActive()
        {
            labelStage2_1.SetActive(false);
            labelStage2_2.SetActive(false);
            labelStage2_3.SetActive(false);
        }

        /// <summary>
        /// Three labels appear at 0, 0.5 and 1 s, each with the same clip. Input unlocks at 1.5 s,
        /// half a second after the last label.
        /// </summary>
        public void SetLabelStage2Active()
        {
            labelStage2_1.SetActive(true);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 0);
            DelayShow(labelStage2_2, 0.5f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 0.5f);
            DelayShow(labelStage2_3, 1f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 1f);
            DelayDo(() =>
            {
                ShowCoursor();
                isInGame = true;
            }, 1.5f);
        }

        public void SetLabelStage3UnActive()
        {
            labelStage3_1.SetActive(false);
            labelStage3_2.SetActive(false);
            labelStage3_3.SetActive(false);
            labelStage3_4.SetActive(false);
        }


        /// <summary>
        /// Four labels appear at 0, 0.5, 1 and 1.5 s. The cursor and input wait until 2 s.
        /// </summary>
        public void SetLabelStage3Active()
        {
            labelStage3_1.SetActive(true);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 0f);
            DelayShow(labelStage3_2, 0.5f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 0.5f);
            DelayShow(labelStage3_3, 1f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 1f);
            DelayShow(labelStage3_4, 1.5f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CS");
            }, 1.5f);
            DelayDo(() =>
            {
                ShowCoursor();
                isInGame = true;
            }, 2f);
        }

        /// <summary>
        /// Makes root the only active stage container and stores it in rootCurrent, which GameBegin
        /// slides away next time. The clip is chosen by comparing with lastRoot: a new root plays
        /// T7L4BigPicEnter, and the same root again, as on a retry, plays the other clip.
        /// </summary>
        void SetRootActive(GameObject root)
        {
            if (lastRoot == null || lastRoot != root)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Huidacuowu");
            }
            lastRoot = root;

            if (root != stage1Root)
            {
                stage1Root.SetActive(false);
            }

            if (root != stage2Root)
            {
                stage2Root.SetActive(false);
            }

            if (root != stage3Root)
            {
                stage3Root.SetActive(false);
            }

            root.SetActive(true);
            rootCurrent = root;
        }

        /// <summary>
        /// Sets up map 1 of stage 1. Every Stage*_Start follows this order: hide the target, record
        /// it as currentViruals, hide the route object and markers, switch root and map, set
        /// currentStage and currentSubStage, pick the marker, reset the route skeleton, then show
        /// the target idling. Update reads the stage values on the next Enter.
        /// </summary>
        void Stage1_1_Start()
        {
            virualsStage1.SetActive(false);
            currentViruals = virualsStage1;
            HideAllCoursor();
            saferStage1.SetActive(false);
            SetRootActive(stage1Root);
            ShowStage(stage1_1);
            currentStage = 1;
            currentSubStage = 1;

            // On a retry the previous marker is kept; otherwise selection resets to the first
            // marker. Reanswer is cleared here, so it affects only one replay.
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage1Cousor1;
            }

            HideAllCoursor();
            // Resets the route skeleton to its setup pose and drops its tracks, so the route drawn
            // in the previous attempt is not visible when the route object is shown again. The
            // null check skips the reset when no skeleton is loaded.
            var skeletonGraphic = saferStage1.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            // Reactivates the target out of view for 0.1 s while its looping daiji starts.
            // GameBegin later shows it again and plays ruchang.
            DoAndDelayShowGameObject(virualsStage1, () =>
            {
                virualsStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Same sequence as Stage1_1_Start but shows map 2. currentSubStage 2 sends Enter to
        /// SetResulPositionInStage1_2.
        /// </summary>
        void Stage1_2_Start()
        {
            virualsStage1.SetActive(false);
            currentViruals = virualsStage1;
            HideAllCoursor();
            saferStage1.SetActive(false);
            SetRootActive(stage1Root);
            ShowStage(stage1_2);
            currentStage = 1;
            currentSubStage = 2;

            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage1Cousor1;
            }

            HideAllCoursor();
            var skeletonGraphic = saferStage1.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage1, () =>
            {
                virualsStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Stage-2 version of the start sequence, for map 1. The marker resets to the first of
        /// three.
        /// </summary>
        void Stage2_1_Start()
        {
            virualsStage2.SetActive(false);
            currentViruals = virualsStage2;
            HideAllCoursor();
            saferStage2.SetActive(false);
            SetRootActive(stage2Root);
            ShowStage(stage2_1);
            currentStage = 2;
            currentSubStage = 1;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage2Coursor1;
            }
            var skeletonGraphic = saferStage2.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage2, () =>
            {
                virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Map 2 of stage 2. Enter reaches SetResultPositionInStage2_2 through currentSubStage 2.
        /// </summary>
        void Stage2_2_Start()
        {
            virualsStage2.SetActive(false);
            currentViruals = virualsStage2;
            HideAllCoursor();
            saferStage2.SetActive(false);
            SetRootActive(stage2Root);
            ShowStage(stage2_2);
            currentStage = 2;
            currentSubStage = 2;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage2Coursor1;
            }
            var skeletonGraphic = saferStage2.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage2, () =>
            {
                virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Map 3 of stage 2. Enter reaches SetResultPositionInStage2_3 through currentSubStage 3.
        /// </summary>
        void Stage2_3_Start()
        {
            virualsStage2.SetActive(false);
            currentViruals = virualsStage2;
            HideAllCoursor();
            saferStage2.SetActive(false);
            SetRootActive(stage2Root);
            ShowStage(stage2_3);
            currentStage = 2;
            currentSubStage = 3;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage2Coursor1;
            }
            var skeletonGraphic = saferStage2.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage2, () =>
            {
                virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }


        /// <summary>
        /// Stage-3 starts also reset directional navigation. Unless a wrong stage-3 route set
        /// restart, SetDefaultInputObject puts lastCheck on the first marker and currentLayer on 3,
        /// matching currentCousor. On a non-PK retry both restart and Reanswer are set, so
        /// lastCheck and currentCousor keep the previous choice together.
        /// </summary>
        void Stage3_1_Start()
        {
            if (restart)
            {
                restart = false;
            }
            else
            {
                SetDefaultInputObject(saferStage3Coursor1);
            }

            virualsStage3.SetActive(false);
            currentViruals = virualsStage3;
            HideAllCoursor();
            saferStage3.SetActive(false);
            SetRootActive(stage3Root);
            ShowStage(stage3_1);
            currentStage = 3;
            currentSubStage = 1;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage3Coursor1;
            }
            var skeletonGraphic = saferStage3.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage3, () =>
            {
                virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Map 2 of stage 3, with the same navigation reset as Stage3_1_Start.
        /// </summary>
        void Stage3_2_Start()
        {
            if (restart)
            {
                restart = false;
            }
            else
            {
                SetDefaultInputObject(saferStage3Coursor1);
            }

            virualsStage3.SetActive(false);
            currentViruals = virualsStage3;
            HideAllCoursor();
            saferStage3.SetActive(false);
            SetRootActive(stage3Root);
            ShowStage(stage3_2);
            currentStage = 3;
            currentSubStage = 2;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage3Coursor1;
            }
            var skeletonGraphic = saferStage3.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage3, () =>
            {
                virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Map 3 of stage 3, with the same navigation reset as Stage3_1_Start.
        /// </summary>
        void Stage3_3_Start()
        {
            if (restart)
            {
                restart = false;
            }
            else
            {
                SetDefaultInputObject(saferStage3Coursor1);
            }

            virualsStage3.SetActive(false);
            currentViruals = virualsStage3;
            HideAllCoursor();
            saferStage3.SetActive(false);
            SetRootActive(stage3Root);
            ShowStage(stage3_3);
            currentStage = 3;
            currentSubStage = 3;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage3Coursor1;
            }
            var skeletonGraphic = saferStage3.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage3, () =>
            {
                virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Map 4 of stage 3, with the same navigation reset as Stage3_1_Start.
        /// </summary>
        void Stage3_4_Start()
        {
            if (restart)
            {
                restart = false;
            }
            else
            {
                SetDefaultInputObject(saferStage3Coursor1);
            }

            virualsStage3.SetActive(false);
            currentViruals = virualsStage3;
            HideAllCoursor();
            saferStage3.SetActive(false);
            SetRootActive(stage3Root);
            ShowStage(stage3_4);
            currentStage = 3;
            currentSubStage = 4;
            if (Reanswer)
            {
                Reanswer = false;
            }
            else
            {
                currentCousor = saferStage3Coursor1;
            }
            var skeletonGraphic = saferStage3.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }

            DoAndDelayShowGameObject(virualsStage3, () =>
            {
                virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Maps the highlighted marker to a route for map 4. Markers 1–3 pick routes 1–3, and any
        /// other value picks route 4. Each branch plays the route's voice clip, shows saferStage3
        /// and starts the one-shot route animation with that route's Complete handler. Across all
        /// stages, the handler for route M of map N counts as correct only when M equals N; for
        /// example, map 3 of stage 2 with the third marker runs ditu3_luxian3 and
        /// OnCompleteRouteStage2_3_3, a correct answer.
        /// </summary>
        void SetResultPositionInStage3_4()
        {
            if (currentCousor == saferStage3Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M4R1");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    // The handler is attached to the returned TrackEntry, so it fires when this
                    // non-looping route animation finishes.
                    tSkg.AnimationState.SetAnimation(0, "ditu4_luxian1", false).Complete += OnCompleteRouteStage3_4_1;
                });

            }
            else if (currentCousor == saferStage3Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M4R2");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu4_luxian2", false).Complete += OnCompleteRouteStage3_4_2;
                });

            }
            else if (currentCousor == saferStage3Coursor3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M4R3");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu4_luxian3", false).Complete += OnCompleteRouteStage3_4_3;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M4R4");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu4_luxian4", false).Complete += OnCompleteRouteStage3_4_4;
                });

            }
        }

        /// <summary>
        /// Map 3 of stage 3, using the same marker-to-route mapping. Only route 3 leads to the
        /// correct handler.
        /// </summary>
        void SetResultPositionInStage3_3()
        {
            if (currentCousor == saferStage3Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M3R1");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian1", false).Complete += OnCompleteRouteStage3_3_1;
                });
            }
            else if (currentCousor == saferStage3Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M3R2");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian2", false).Complete += OnCompleteRouteStage3_3_2;
                });

            }
            else if (currentCousor == saferStage3Coursor3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M3R3");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian3", false).Complete += OnCompleteRouteStage3_3_3;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M3R4");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian4", false).Complete += OnCompleteRouteStage3_3_4;
                });

            }
        }

        /// <summary>
        /// Map 2 of stage 3. Only route 2 (OnCompleteRouteStage3_2_2) counts as correct.
        /// </summary>
        void SetResultPositionInStage3_2()
        {
            if (currentCousor == saferStage3Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M2R1");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian1", false).Complete += OnCompleteRouteStage3_2_1;
                });

            }
            else if (currentCousor == saferStage3Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M2R2");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian2", false).Complete += OnCompleteRouteStage3_2_2;
                });

            }
            else if (currentCousor == saferStage3Coursor3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M2R3");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian3", false).Complete += OnCompleteRouteStage3_2_3;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M2R4");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian4", false).Complete += OnCompleteRouteStage3_2_4;
                });

            }
        }

        /// <summary>
        /// Map 1 of stage 3. Only route 1 (OnCompleteRouteStage3_1_1) counts as correct.
        /// </summary>
        void SetResultPositionInStage3_1()
        {
            if (currentCousor == saferStage3Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M1R1");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian1", false).Complete += OnCompleteRouteStage3_1_1;
                });

            }
            else if (currentCousor == saferStage3Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M1R2");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian2", false).Complete += OnCompleteRouteStage3_1_2;
                });

            }
            else if (currentCousor == saferStage3Coursor3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M1R3");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian3", false).Complete += OnCompleteRouteStage3_1_3;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q3M1R4");
                DoAndDelayShowGameObject(saferStage3, () =>
                {
                    var tSkg = saferStage3.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian4", false).Complete += OnCompleteRouteStage3_1_4;
                });

            }
        }

        /// <summary>
        /// Cycles among the three stage-2 markers. A step of +1 goes 1→2→3→1, and −1 goes 1→3→2→1.
        /// Any marker that is neither 1 nor 2 is treated as 3.
        /// </summary>
        void SetNexPositionInStage2(int direction)
        {
            if (direction == 1)
            {
                if (currentCousor == saferStage2Coursor1)
                {
                    currentCousor = saferStage2Coursor2;
                }
                else if (currentCousor == saferStage2Coursor2)
                {
                    currentCousor = saferStage2Coursor3;
                }
                else
                {
                    currentCousor = saferStage2Coursor1;
                }
            }
            else
            {
                if (currentCousor == saferStage2Coursor1)
                {
                    currentCousor = saferStage2Coursor3;
                }
                else if (currentCousor == saferStage2Coursor2)
                {
                    currentCousor = saferStage2Coursor1;
                }
                else
                {
                    currentCousor = saferStage2Coursor2;
                }
            }
            // Moves the highlight and restarts its pulse on the new marker.
            ShowCoursor();
        }

        /// <summary>
        /// Map 3 of stage 2. Markers 1 and 2 pick routes 1 and 2, anything else picks route 3,
        /// which is the correct one here.
        /// </summary>
        void SetResultPositionInStage2_3()
        {
            if (currentCousor == saferStage2Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M3R1");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian1", false).Complete += OnCompleteRouteStage2_3_1;
                });

            }
            else if (currentCousor == saferStage2Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M3R2");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian2", false).Complete += OnCompleteRouteStage2_3_2;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M3R3");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu3_luxian3", false).Complete += OnCompleteRouteStage2_3_3;
                });

            }
        }

        /// <summary>
        /// Map 2 of stage 2. Route 2 (OnCompleteRouteStage2_2_2) is the correct one.
        /// </summary>
        void SetResultPositionInStage2_2()
        {
            if (currentCousor == saferStage2Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M2R1");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian1", false).Complete += OnCompleteRouteStage2_2_1;
                });

            }
            else if (currentCousor == saferStage2Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M2R2");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian2", false).Complete += OnCompleteRouteStage2_2_2;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M2R3");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian3", false).Complete += OnCompleteRouteStage2_2_3;
                });

            }
        }


        /// <summary>
        /// Map 1 of stage 2. Route 1 (OnCompleteRouteStage2_1_1) is the correct one.
        /// </summary>
        void SetResultPositionInStage2_1()
        {
            if (currentCousor == saferStage2Coursor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M1R1");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian1", false).Complete += OnCompleteRouteStage2_1_1;
                });

            }
            else if (currentCousor == saferStage2Coursor2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M1R2");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian2", false).Complete += OnCompleteRouteStage2_1_2;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q2M1R3");
                DoAndDelayShowGameObject(saferStage2, () =>
                {
                    var tSkg = saferStage2.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian3", false).Complete += OnCompleteRouteStage2_1_3;
                });

            }
        }


        /// <summary>
        /// Stage 3 selects by geometry. GetNextInputObject returns the nearest marker inside the
        /// cone around direction, or the current one if none lies there.
        /// </summary>
        void SetNexPositionInStage3(Vector3 direction)
        {
            currentCousor = GetNextInputObject(direction);
            ShowCoursor();
        }

        /// <summary>
        /// Stage 1 has two markers, so anything other than the first picks route 2. For map 1,
        /// route 1 is the correct one.
        /// </summary>
        void SetResulPositionInStage1_1()
        {
            if (currentCousor == saferStage1Cousor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q1M1R1");
                DoAndDelayShowGameObject(saferStage1, () =>
                {
                    var tSkg = saferStage1.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian1", false).Complete += OnCompleteRouteStage1_1_1;
                });

            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q1M1R2");
                DoAndDelayShowGameObject(saferStage1, () =>
                {
                    var tSkg = saferStage1.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu1_luxian2", false).Complete += OnCompleteRouteStage1_1_2;
                });
            }
        }

        /// <summary>
        /// For map 2 of stage 1, route 2 (OnCompleteRouteStage1_2_2) is the correct one.
        /// </summary>
        void SetResulPositionInStage1_2()
        {
            if (currentCousor == saferStage1Cousor1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q1M2R1");
                DoAndDelayShowGameObject(saferStage1, () =>
                {
                    var tSkg = saferStage1.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian1", false).Complete += OnCompleteRouteStage1_2_1;
                });
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Q1M2R2");
                DoAndDelayShowGameObject(saferStage1, () =>
                {
                    var tSkg = saferStage1.GetComponent<SkeletonGraphic>();
                    tSkg.AnimationState.SetAnimation(0, "ditu2_luxian2", false).Complete += OnCompleteRouteStage1_2_2;
                });
            }

        }
        /// <summary>
        /// Correct-route outcome for stage 3, map 4. The target plays xiaomie, and the doctor plays
        /// guzhang, whose completion (OnCompleteCongratulations) calls GameBegin to advance. The O
        /// mark and correct sounds then play, and the inherited correct counter goes up. The other
        /// correct handlers differ only in the stage's route and target objects.
        /// </summary>
        void OnCompleteRouteStage3_4_4(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_4_4;
            virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;

            PlayDoctorCongratulations();
            currectCount++;
        }

        /// <summary>
        /// Wrong-route outcome. The doctor plays tanxi, whose completion (OnCompleteSigh) calls
        /// GameBegin. restart keeps stage-3 navigation in place for a retry. PlaySigh shows X and,
        /// a second later, sets Reanswer or PKResult, and the inherited error counter goes up. The
        /// stage-1 and stage-2 wrong handlers do the same without restart, since their navigation
        /// uses only currentCousor.
        /// </summary>
        void OnCompleteRouteStage3_4_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_4_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage3_4_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_4_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage3_4_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_4_1;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        void OnCompleteRouteStage3_3_4(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_3_4;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        /// <summary>
        /// Correct handler for stage 3, map 3: the target plays xiaomie and the doctor cheers.
        /// </summary>
        void OnCompleteRouteStage3_3_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_3_3;
            virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }
        void OnCompleteRouteStage3_3_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_3_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage3_3_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_3_1;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage3_2_4(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_2_4;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage3_2_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_2_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }

        /// <summary>
        /// Correct handler for stage 3, map 2.
        /// </summary>
        void OnCompleteRouteStage3_2_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_2_2;
            virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        void OnCompleteRouteStage3_2_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_2_1;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        void OnCompleteRouteStage3_1_4(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_1_4;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        void OnCompleteRouteStage3_1_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_1_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        void OnCompleteRouteStage3_1_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_1_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            restart = true;
            PlaySigh();
            errorCount++;
        }
        /// <summary>
        /// Correct handler for stage 3, map 1.
        /// </summary>
        void OnCompleteRouteStage3_1_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage3.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage3_1_1;
            virualsStage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }


        /// <summary>
        /// Correct handler for stage 2, map 3: the stage-2 target plays xiaomie and the doctor's
        /// guzhang leads to GameBegin.
        /// </summary>
        void OnCompleteRouteStage2_3_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_3_1;
            virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        /// <summary>
        /// Wrong handler for stage 2, map 3, route 2. There is no restart flag, because stage 2
        /// keeps its retry position in currentCousor alone.
        /// </summary>
        void OnCompleteRouteStage2_3_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_3_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage2_3_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_3_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage2_2_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_2_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        /// <summary>
        /// Correct handler for stage 2, map 2.
        /// </summary>
        void OnCompleteRouteStage2_2_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_2_1;
            virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        void OnCompleteRouteStage2_2_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_2_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage2_1_3(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_1_3;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        void OnCompleteRouteStage2_1_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_1_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        /// <summary>
        /// Correct handler for stage 2, map 1.
        /// </summary>
        void OnCompleteRouteStage2_1_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage2.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage2_1_1;
            virualsStage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        /// <summary>
        /// Wrong handler for stage 1, map 2, route 1.
        /// </summary>
        void OnCompleteRouteStage1_2_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage1.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage1_2_1;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }

        /// <summary>
        /// Correct handler for stage 1, map 2.
        /// </summary>
        void OnCompleteRouteStage1_2_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage1.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage1_2_2;
            virualsStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        /// <summary>
        /// Correct handler for stage 1, map 1.
        /// </summary>
        void OnCompleteRouteStage1_1_1(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage1.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage1_1_1;
            virualsStage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaomie", false);
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3Xinzeng");
            skeletonGraphic.AnimationState.SetAnimation(0, "guzhang", false).Complete += OnCompleteCongratulations;
            PlayDoctorCongratulations();
            currectCount++;
        }

        /// <summary>
        /// Wrong handler for stage 1, map 1, route 2.
        /// </summary>
        void OnCompleteRouteStage1_1_2(TrackEntry trackEntry)
        {
            SkeletonGraphic tSkg = saferStage1.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.Complete -= OnCompleteRouteStage1_1_2;
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "tanxi", false).Complete += OnCompleteSigh;
            PlaySigh();
            errorCount++;
        }


        /// <summary>
        /// With only two markers, the direction value is not needed: each press toggles between
        /// them.
        /// </summary>
        void SetNextPositionInStage1(float direction)
        {
            if (currentCousor == saferStage1Cousor1)
            {
                currentCousor = saferStage1Coursor2;
            }
            else
            {
                currentCousor = saferStage1Cousor1;
            }
            ShowCoursor();
        }

        /// <summary>
        /// Intro sequence: the title with its clip for 3 s, then the content for 1 s, then the
        /// first GameBegin. It runs as a coroutine started in Start, so it stops if the panel's
        /// GameObject is deactivated or destroyed.
        /// </summary>
        public IEnumerator PlayGame()
        {
            title.SetActive(true);
            PlayTitleSound();
            yield return new WaitForSeconds(3);
            title.SetActive(false);
            content.SetActive(true);
            yield return new WaitForSeconds(1f);
            GameBegin();
            yield return new WaitForSeconds(1.5f);
        }

        /// <summary>
        /// Plays the doctor's chutidongzuo once, then returns to looped daiji through
        /// OnCompleteIntroduce. GameBegin starts the same animation itself.
        /// </summary>
        public void PlayIntroduceBehavior()
        {
            var skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.SetAnimation(0, "chutidongzuo", false).Complete += OnCompleteIntroduce;
        }

        /// <summary>
        /// End of the doctor's sigh. The doctor goes back to idle, then GameBegin runs, which
        /// replays the same stage when Reanswer is set and otherwise advances or ends the game.
        /// </summary>
        void OnCompleteSigh(TrackEntry trackEntry)
        {
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.Complete -= OnCompleteSigh;
            skeletonGraphic.AnimationState.SetAnimation(0, "daiji", true);
            GameBegin();
        }

        /// <summary>
        /// End of the cheer. The doctor returns to idle, and GameBegin moves to the next stage or
        /// ends the game.
        /// </summary>
        void OnCompleteCongratulations(TrackEntry trackEntry)
        {
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.Complete -= OnCompleteCongratulations;
            skeletonGraphic.AnimationState.SetAnimation(0, "daiji", true);
            GameBegin();
        }

        void OnCompleteIntroduce(TrackEntry trackEntry)
        {
            SkeletonGraphic skeletonGraphic = doctor.GetComponent<SkeletonGraphic>();
            skeletonGraphic.AnimationState.Complete -= OnCompleteIntroduce;
            skeletonGraphic.AnimationState.SetAnimation(0, "daiji", true);
        }

        /// <summary>
        /// Hides all nine map objects before activating the chosen one, so only one map is visible
        /// even when the previous stage used a different root.
        /// </summary>
        private void ShowStage(GameObject stage)
        {
            stage1_1.SetActive(false);
            stage1_2.SetActive(false);
            stage2_1.SetActive(false);
            stage2_2.SetActive(false);
            stage2_3.SetActive(false);
            stage3_1.SetActive(false);
            stage3_2.SetActive(false);
            stage3_3.SetActive(false);
            stage3_4.SetActive(false);

            stage.SetActive(true);
        }


        /// <summary>
        /// Hides every marker of all three stages. It runs before any marker is highlighted and
        /// right after Enter.
        /// </summary>
        private void HideAllCoursor()
        {
            saferStage1Cousor1.SetActive(false);
            saferStage1Coursor2.SetActive(false);
            saferStage2Coursor1.SetActive(false);
            saferStage2Coursor2.SetActive(false);
            saferStage2Coursor3.SetActive(false);
            saferStage3Coursor1.SetActive(false);
            saferStage3Coursor2.SetActive(false);
            saferStage3Coursor3.SetActive(false);
            saferStage3Coursor4.SetActive(false);
        }

        /// <summary>
        /// Highlights only currentCousor and pulses its alpha. A float tween runs from 0.3 to 1
        /// over 0.5 s, loops forever in yoyo, and writes the value into the SkeletonGraphic colour
        /// on every update. The tween is stored in tweeners so OnDestroy can stop it. currentCousor
        /// is assigned by every stage start before this can run.
        /// </summary>
        private void ShowCoursor()
        {
            HideAllCoursor();
            currentCousor.SetActive(true);
            float a = 0.3f;
            // Completes and removes any tweens whose target is the marker GameObject.
            DOTween.Kill(currentCousor, true);
            var mat = currentCousor.GetComponent<SkeletonGraphic>();
            tweeners.Add(DOTween.To(() => a, x => a = x, 1f, 0.5f).OnUpdate(() =>
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, a);
            }).SetLoops(-1, LoopType.Yoyo));
        }

        /// <summary>
        /// Central step of the flow, called once from PlayGame and after each answer's doctor
        /// animation. There are three cases. A pending retry replays the current stage. If the last
        /// stage has already been played, the game ends, sending the score in normal play or
        /// win/lose to PkQuestionMgr in PK. Otherwise the next stage starts.
        /// </summary>
        void GameBegin()
        {
            isGameStart = true;
            if (Reanswer)
            {
                // Retry path. The stage is rebuilt at once, and the cursor appears and input
                // unlocks 0.1 s later instead of waiting for labels. The delay is read when
                // DelayDo is called, so restoring showCoursorTime right after does not change it.
                float tshowCoursorTime = showCoursorTime;
                showCoursorTime = 0.1f;
                stages[gameStageIndex].Invoke();
                DelayDo(() =>
                {
                    ShowCoursor();
                    isInGame = true;
                }, showCoursorTime);
                showCoursorTime = tshowCoursorTime;
                currentViruals.SetActive(true);
                return;
            }

            // gameStageIndex + 1 == stages.Count means the last queued stage has been answered. In
            // normal play, for example, the index is 2 after the third answer and Count is 3. In
            // PK mode the single stage makes this true after the first answer.
            if (gameStageIndex + 1 == stages.Count)
            {
                if (!isPkMode)
                {
                    this.GameOverSendScore();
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

            // Normal advance: the doctor plays its question gesture and the introduction clip
            // plays.
            SkeletonGraphic tSkg = doctor.GetComponent<SkeletonGraphic>();
            tSkg.AnimationState.SetAnimation(0, "chutidongzuo", false).Complete += OnCompleteIntroduce;
            PlayIntruduction();
            // After the first stage, the labels are hidden and the current root slides to local x
            // -1281 over 1 s with OutCubic easing. Only when that move finishes is the index
            // incremented and the next stage invoked. The very first call has no root yet, so it
            // starts stage 0 immediately.
            if (rootCurrent != null)
            {
                SetLabelStage1UnActive();
                SetLabelStage2UnActive();
                SetLabelStage3UnActive();
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                rootCurrent.transform.DOLocalMove(new Vector3(-1281, 0, 0), 1f).OnComplete(() =>
                {
                    gameStageIndex++;
                    stages[gameStageIndex].Invoke();
                }).SetEase(Ease.OutCubic);
            }
            else
            {
                gameStageIndex++;
                stages[gameStageIndex].Invoke();
            }

            // One second after this call, the current target is shown with its ruchang entry and
            // entry clip; a second later it switches to looping daiji. The timer is measured from
            // this call, in parallel with the root slide.
            DelayDo(() =>
            {
                currentViruals.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CE");
                currentViruals.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                DelayDo(
                    () =>
                    {
                        currentViruals.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    }, 1);
            }, 1);
        }

        /// <summary>
        /// Returns true only for GamePlayModeEnum.Pk, and in that case also stores the round from
        /// PkQuestionMgr in pkRound. Every other mode, listed or not, returns false.
        /// </summary>
        private bool IsPKMode()
        {
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Pk:

                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                case GamePlayModeEnum.Review:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Correct-answer feedback: the correct sound, the O mark shown for 2 s, and the T7L3CD
        /// clip. One second later, PKResult is set to true in PK mode.
        /// </summary>
        void PlayDoctorCongratulations()
        {
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            });
            DelayDo(() =>
            {
                ox_spine.SetActive(false);
            }, 2f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L3CD");

            DelayDo(() =>
            {
                if (isPkMode)
                {
                    PKResult = true;
                }
            }, 1f);
        }

        void PlayIntruduction()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L3");
        }

        /// <summary>
        /// Wrong-answer feedback: the X mark for 2 s, then after one second the error sound and the
        /// retry state. In PK mode this sets PKResult to false; otherwise it sets Reanswer, which
        /// GameBegin reads when the doctor's sigh ends.
        /// </summary>
        void PlaySigh()
        {
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
            });
            DelayDo(() =>
            {
                ox_spine.SetActive(false);
            }, 2f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
                if (isPkMode)
                {
                    PKResult = false;
                }
                else
                {
                    Reanswer = true;
                }
            }, 1f);
        }

        public void PlayTitleSound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT7L3");
        }

        /// <summary>
        /// Must run before any AddCheckTarget call, since that method indexes this dictionary.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        /// <summary>
        /// Adds gameObject to the list for layer, creating the list on first use. A repeated
        /// registration is ignored, so each marker appears at most once per layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var tgobjList = inputLayerChecks[layer];
            if (!tgobjList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Makes g the navigation origin and sets currentLayer to the first layer, in key
        /// enumeration order, whose list contains it. If g is registered nowhere, lastCheck and
        /// currentLayer keep their old values.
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
        }

        /// <summary>
        /// Picks the closest candidate on currentLayer that lies within angleOfCheck of the input
        /// direction, measured from lastCheck. A candidate passes when the cosine between the two
        /// unit vectors exceeds cos 60° = 0.5, and among those the smallest squared distance wins.
        /// currentLayer must already be a key, which SetDefaultInputObject ensures in the stage-3
        /// starts.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var tgobjList = inputLayerChecks[currentLayer];
            // Example with Right pressed and lastCheck at (0, 0). A marker at (100, 50) has
            // direction (0.894, 0.447) and cosine 0.894 > 0.5, so it qualifies with squared
            // distance 12500. A marker at (0, 100) has cosine 0 and is skipped.
            float cosineThreshold = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject final = null;
            foreach (GameObject gameObject in tgobjList)
            {
                // Skipping lastCheck itself also avoids normalising a zero-length vector.
                if (gameObject != lastCheck)
                {
                    Vector3 distanceVec = gameObject.transform.position - lastCheck.transform.position;
                    Vector3 directionToCheck = Vector3.Normalize(distanceVec);
                    float dot = Vector3.Dot(directionToCheck, inputDirection);
                    if (dot > cosineThreshold)
                    {
                        // Squared distance is enough to compare candidates and avoids a square
                        // root.
                        float tm = Vector3.SqrMagnitude(distanceVec);
                        if (tm < minDis)
                        {
                            minDis = tm;
                            final = gameObject;
                        }
                    }
                }

            }
            // When nothing qualifies the selection stays put, so pressing toward an empty side
            // leaves the same marker highlighted.
            if (final != null)
            {
                lastCheck = final;
            }
            return lastCheck;
        }

        /// <summary>
        /// Activates g with its local position pushed to float.MaxValue on every axis and runs
        /// action; every caller starts a Spine animation on g there. After 0.1 s it puts g back at
        /// its saved position. The object is therefore active and animating for its first 0.1 s
        /// without being seen at its real place.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            Vector3 tp = g.transform.localPosition;
            g.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            g.SetActive(true);
            action();
            var t = DelayDo(() =>
            {
                g.transform.localPosition = tp;
            }, 0.1f);
        }
    }
}
