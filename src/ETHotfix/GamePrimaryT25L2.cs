/*
 * Runs a three-layer spot-the-difference round on a UI canvas. Each target in a layer shows four
 * feature pairs, and three targets, picked at random, each get one feature swapped to its other
 * variant; the player finds them by clicking or by arrow keys plus confirm. Start builds
 * per-target feature lists, then ShowTitle waits four seconds and hands control to NextGame.
 * StartGameN randomizes the differences and staggers entry animations, AfterGameInit highlights a
 * target and enables choice, and OnChoiceGame1 judges a pick, with OnAnswerCorrect or
 * OnAnswerError scheduling the next NextGame. All delays run on sdelayPlayer, which Update
 * advances only while not paused, and in PK mode one layer is played and its outcome reported to
 * PkQuestionMgr.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Uses members it does not declare, such as isPause, GetPause, isTips, timerCount, errorCount,
    /// GameOverSendScore and RegisterGetPauseEvent. Being unqualified and not declared here, these
    /// come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT25L2 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// Banners for layers 1 to 3. Each StartGameN shows its own banner and hides the one before
        /// it.
        /// </summary>
        public GameObject LayerBanner1;
        public GameObject LayerBanner2;
        public GameObject LayerBanner3;
        /// <summary>
        /// Targets of each layer, assigned in the inspector. Each needs a child "obj" holding the
        /// feature paths read in Start, and each list needs at least three entries, because three
        /// distinct indices are drawn from it.
        /// </summary>
        public List<GameObject> t1Target;
        public List<GameObject> t2Target;
        public List<GameObject> t3Target;
        /// <summary>
        /// Rebuilt in Start, so any inspector value is replaced. Each list runs parallel to its
        /// tNTarget list: index i belongs to target i. A null entry marks a variant that is simply
        /// the absence of an object, as in ti1C2, ti1D2 and ti2D2.
        /// </summary>
        public List<GameObject> ti1A1;
        public List<GameObject> ti1A2;
        public List<GameObject> ti1B1;
        public List<GameObject> ti1B2;
        public List<GameObject> ti1C1;
        public List<GameObject> ti1C2;
        public List<GameObject> ti1D1;
        public List<GameObject> ti1D2;
        public List<GameObject> ti2A1;
        public List<GameObject> ti2A2;
        public List<GameObject> ti2B1;
        public List<GameObject> ti2B2;
        public List<GameObject> ti2C1;
        public List<GameObject> ti2C2;
        public List<GameObject> ti2D1;
        public List<GameObject> ti2D2;
        public List<GameObject> ti3A1;
        public List<GameObject> ti3A2;
        public List<GameObject> ti3B1;
        public List<GameObject> ti3B2;
        public List<GameObject> ti3C1;
        public List<GameObject> ti3C2;
        public List<GameObject> ti3D1;
        public List<GameObject> ti3D2;

        /// <summary>
        /// Replaced in Start by a fresh tracker. Every delayed action in this class runs on it, so
        /// Update must keep advancing it.
        /// </summary>
        public STimeStateTracker sdelayPlayer;

        private Canvas canvas;
        private System.Action<bool> onpauseEvent;
        /// <summary>
        /// Holds 0 before the first NextGame and 1 to 3 while a layer runs. Outside PK mode it
        /// reaches 4 after the third layer, which triggers the score send.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set only in PK mode: true after three correct picks, false after any wrong pick.
        /// NextGame reads it to report Win or Lose.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// When true, NextGame calls RestartGame, which re-enables choice on the same layer instead
        /// of advancing. It is set after an error outside PK mode, and after each correct pick that
        /// is not yet the third.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip starts the idle-tip countdown, doTip marks that DoTipContent already ran for this
        /// countdown, and tipCurrentTime accumulates seconds in Update.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// Lets the PK branch of NextGame start exactly one layer. Every later NextGame in PK mode
        /// reports the result.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// The current layer's targets in their scene order. Element 0 is the default highlight
        /// when a layer begins.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// The target the cursor marks. Mouse clicks, arrow navigation and SetDefaultInputObject
        /// write it, and confirm submits it.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// One click handler per target, keyed by the target. It is filled by AddClickEvent and
        /// emptied by DoGameFadeOut.
        /// </summary>
        private Dictionary<GameObject, Solraro.ClickContent> clickContents;
        private bool isPrologue;
        /// <summary>
        /// Correct picks in the current layer, reset to 0 by each StartGameN. Reaching 3 finishes
        /// the layer.
        /// </summary>
        private int correctCount;
        /// <summary>
        /// For the current layer, each points at one of the two ti lists of a feature. correctX is
        /// the variant shown on matching targets, diffX the variant shown on the odd target.
        /// </summary>
        private List<GameObject> correctA;
        private List<GameObject> correctB;
        private List<GameObject> correctC;
        private List<GameObject> correctD;
        private List<GameObject> diffA;
        private List<GameObject> diffB;
        private List<GameObject> diffC;
        private List<GameObject> diffD;
        /// <summary>
        /// Targets still holding an unfound difference. A found one is removed, so picking it again
        /// counts as an error.
        /// </summary>
        private List<GameObject> answerList;
        private bool isReIntroduce;
        /// <summary>
        /// Seconds since the intro clip last replayed. Update replays it every 10 seconds while
        /// isReIntroduce is true.
        /// </summary>
        private float reIntroduceTime;
        private bool isGameStart;
        public GameObject daduiLizi;
        /// <summary>
        /// Gates keyboard input in Update and the click handler. SetCanChoice and SetCannotChoice
        /// toggle it together with every ClickContent.
        /// </summary>
        private bool canChoice;
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Seconds of idle time, while a tip countdown runs, before DoTipContent is called.
        /// </summary>
        private float tipMaxTime = 10f;
        private bool playPrologue = true;
        private string gamePrimaryNameString = "GamePrimaryNameT25L2";
        private string gameIntroduceString = "PrimaryIntroduceT25L2";
        private string choiceObjectString = "T7L4ChoiceItem";
        private string introduceString = string.Empty;
        /// <summary>
        /// Set only by IsPKMode in Pk mode. Value 1 plays layer 1, 2 plays layer 2, anything else
        /// plays layer 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject. Later
        /// calls reuse it.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Key into inputLayerChecks for the group the cursor moves within. It stays -1 until
        /// SetDefaultInputObject finds its object in a group.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-width in degrees of the cone that GetNextInputObject accepts around the pressed
        /// direction.
        /// </summary>
        private float angleOfCheck = 60;
        /// <summary>
        /// Navigation groups keyed by layer number. The StartGameN methods register all targets
        /// under key 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// The object navigation measures from. Clicks, SetDefaultInputObject and successful arrow
        /// moves update it.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Plays the layer intro clip once, without looping. Nothing happens when SoundMgr has no
        /// instance.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(gameIntroduceString, false);
            }
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(choiceObjectString, false, 1f);
            }
        }

        public void StopSoundDetal()
        {
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.StopClip(gameIntroduceString);
            }
        }

        Canvas getCanvas()
        {
            // Walks up the parent chain until it finds a transform with a Canvas and caches that
            // Canvas. Later calls return the cached one without walking again.
            if (canvas == null)
            {
                var temp = this.gameObject.transform.parent;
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
            else
            {
                return canvas;
            }
        }

        void FullScreenTarget(GameObject g)
        {
            var rec = g.GetComponent<RectTransform>();
            // Converts screen pixels to canvas units. For example, a 1920x1080 screen with
            // scaleFactor 2 gives a size of 960x540.
            rec.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        // Use this for initialization
        protected override void Start()
        {
            // The feature lists are built before base.Start and before ShowTitle, since the
            // StartGameN methods index them by target position.
            ti1A1 = new List<GameObject>();
            ti1A2 = new List<GameObject>();
            ti1B1 = new List<GameObject>();
            ti1B2 = new List<GameObject>();
            ti1C1 = new List<GameObject>();
            ti1C2 = new List<GameObject>();
            ti1D1 = new List<GameObject>();
            ti1D2 = new List<GameObject>();
            // Child paths differ per layer, so the same letter maps to different children. A is
            // "4/4-x" here, "3/3-x" in layer 2 and "2/2-x" in layer 3.
            foreach (var g in t1Target)
            {
                var tran = g.transform.Find("obj");
                this.ti1A1.Add(tran.Find("4/4-1").gameObject);
                this.ti1A2.Add(tran.Find("4/4-2").gameObject);
                this.ti1B1.Add(tran.Find("5/5-1").gameObject);
                this.ti1B2.Add(tran.Find("5/5-2").gameObject);
                this.ti1C1.Add(tran.Find("2").gameObject);
                // A null placeholder keeps every list the same length as t1Target, so index i
                // still lines up with target i.
                this.ti1C2.Add(null);
                this.ti1D1.Add(tran.Find("3").gameObject);
                this.ti1D2.Add(null);
                // The "obj" child starts hidden; the entry animation in StartGame1 turns it back
                // on.
                tran.gameObject.SetActive(false);
            }
            ti2A1 = new List<GameObject>();
            ti2A2 = new List<GameObject>();
            ti2B1 = new List<GameObject>();
            ti2B2 = new List<GameObject>();
            ti2C1 = new List<GameObject>();
            ti2C2 = new List<GameObject>();
            ti2D1 = new List<GameObject>();
            ti2D2 = new List<GameObject>();
            foreach (var g in t2Target)
            {
                var tran1 = g.transform.Find("obj");
                this.ti2A1.Add(tran1.Find("3/3-1").gameObject);
                this.ti2A2.Add(tran1.Find("3/3-2").gameObject);
                this.ti2B1.Add(tran1.Find("4/4-1").gameObject);
                this.ti2B2.Add(tran1.Find("4/4-2").gameObject);
                this.ti2C1.Add(tran1.Find("5/5-1").gameObject);
                this.ti2C2.Add(tran1.Find("5/5-2").gameObject);
                this.ti2D1.Add(tran1.Find("2").gameObject);
                this.ti2D2.Add(null);
                tran1.gameObject.SetActive(false);
            }
            ti3A1 = new List<GameObject>();
            ti3A2 = new List<GameObject>();
            ti3B1 = new List<GameObject>();
            ti3B2 = new List<GameObject>();
            ti3C1 = new List<GameObject>();
            ti3C2 = new List<GameObject>();
            ti3D1 = new List<GameObject>();
            ti3D2 = new List<GameObject>();
            foreach(var g in t3Target)
            {
                var tran2 = g.transform.Find("obj");
                this.ti3A1.Add(tran2.Find("2/2-1").gameObject);
                this.ti3A2.Add(tran2.Find("2/2-2").gameObject);
                this.ti3B1.Add(tran2.Find("3/3-1").gameObject);
                this.ti3B2.Add(tran2.Find("3/3-2").gameObject);
                this.ti3C1.Add(tran2.Find("4/4-1").gameObject);
                this.ti3C2.Add(tran2.Find("4/4-2").gameObject);
                this.ti3D1.Add(tran2.Find("5/5-1").gameObject);
                this.ti3D2.Add(tran2.Find("5/5-2").gameObject);
                tran2.gameObject.SetActive(false);
            }
            // The clip that Update replays every 10 seconds during a layer.
            introduceString = "PrimaryIntroduceT25L2";
            sdelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");

            // Gives the right and wrong markers their own shaders by name. Shader.Find returns
            // null when the shader isn't included in the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Freezes or resumes Unity time for the whole game whenever the base class reports a
            // pause change.
            onpauseEvent = (bool ispause) =>
            {
                if (ispause) Time.timeScale = 0;
                else Time.timeScale = 1;
            };
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            // Creates an empty group map so SetDefaultInputObject can run safely before any layer
            // registers targets.
            InitLayerChecks();
            // Also fills pkRound in PK mode, so this call must come before the first NextGame.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            // Resets a Spine graphic to the standard premultiplied-alpha skeleton shader.
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        public void ShowTitle()
        {
            title.SetActive(true);
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }

            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayClip(gamePrimaryNameString);
            }

            // Four seconds after the title appears, the title gives way to the game content and
            // the first layer starts.
            sdelayPlayer.DelayDo(() =>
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
        /// Central step, called after the title and after every answer. It either restarts the
        /// current layer, starts a layer, reports the PK outcome or ends the game.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // Starts a fresh, empty cursor map on every step.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts an idle-tip countdown only if one was already running.
            if (tip)
            {
                tipCurrentTime = 0f;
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
                    // In PK mode, the first call plays one layer chosen by pkRound. The next call
                    // that does not need a restart reports the result.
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
                        // PKResult is true only after three correct picks. An error leaves it
                        // false, which reports Lose.
                        if (PKResult)
                        {
                            PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // Outside PK mode, layers advance 1, 2, 3. The fourth call sends the score.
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

        public void RestartGame()
        {
            // Continues the current layer without reshuffling differences. Found differences stay
            // found and answerList keeps only the unfound ones.
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            // continueGame true makes AfterGameInit keep the previously chosen target highlighted
            // instead of jumping back to the first one.
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the single cursor to a target and starts its animation. playEffectChoice adds the
        /// confirm sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                if (SoundMgr.Instance != null)
                {
                    SoundMgr.Instance.PlayEffectConfirm();
                }
            }

            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            // The cursor is first placed on the target's world position, then shifted 70 units
            // right and 70 down in local space, so it sits at the target's lower right.
            currentCursor.transform.localPosition += new Vector3(70f, -70f, 0f);
            currentChoiceTarget = defaultTarget;
            // Moving the target last among its siblings draws it above the other targets.
            defaultTarget.transform.SetAsLastSibling();
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        public void DoGameProgress()
        {
        }

        /// <summary>
        /// Called once a layer's entry animations finish, and on every restart. It starts the intro
        /// replay timer and tip countdown, selects a target, then enables choice. The parameter
        /// hides the field of the same name.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            isReIntroduce = true;
            reIntroduceTime = 0f;
            ReTip();
            // All three layer branches do the same work. For a layer number outside 1 to 3,
            // nothing is highlighted, but choice is still enabled.
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // A fresh layer always starts on toShowList[0], so toShowList must be filled
                    // before this runs.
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
        /// Shuffles the given objects into toShowList, then moves each one to a slot position
        /// recorded before the shuffle. The input list is emptied.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            var preList = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                preList.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            // j is decremented and incremented each pass, so it stays 0. The loop therefore runs
            // Count times while i counts down. With [a,b,c], i=3 draws from 0..2, then i=2 from
            // the remaining two, then i=1.
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int id = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[id]);
                gameObjects.RemoveAt(id);
            }
            // Slot k keeps the position of the object that was originally at index k, so the
            // layout stays the same while the objects trade places.
            for (int i = 0; i < preList.Count; i++)
            {
                toShowList[i].transform.position = preList[i];
            }
        }

        void prologue()
        {
        }

        /// <summary>
        /// Registers a click handler for one target, initially disabled. SetCanChoice enables it.
        /// Dictionary.Add throws on a duplicate key, so each target can be registered only once
        /// until DoGameFadeOut clears the map.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            if (clickContents == null)
            {
                clickContents = new Dictionary<GameObject, Solraro.ClickContent>();
            }
            var clickContent = Solraro.OtherEx.AddClickEvent(g).OnClick(() =>
            {
                // A click does nothing while paused, while choice is disabled or during the
                // prologue.
                bool t = false;
                if (isPause)
                {
                    t = true;
                }
                if (!canChoice)
                {
                    t = true;
                }
                if (t)
                    return;
                if (isPrologue)
                    return;
                currentChoiceTarget = g;
                if (SoundMgr.Instance != null)
                {
                    SoundMgr.Instance.PlayEffectSelect();
                }

                HightLightTarget(g);
                // Navigation continues from the clicked target, so arrow keys move relative to
                // what was last clicked.
                lastCheck = g;
                PauseTip();
                // Disabling choice at once stops a second click from landing during the 0.3-second
                // wait before judging.
                SetCannotChoice();
                // The short delay lets the highlight appear before the answer animation replaces
                // it.
                sdelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.3f);
            }).SetCanClick(false);
            clickContents.Add(g, clickContent);
        }

        /// <summary>
        /// Prepares layer 1. It picks, for each of features A to D, which variant all targets show.
        /// Then it gives three distinct targets one swapped feature each and schedules the
        /// staggered entry.
        /// </summary>
        public void StartGame1()
        {
            List<GameObject> shows1 = new List<GameObject>();
            shows1.AddRange(this.t1Target.ToArray());
            var indexs = new List<int>();
            this.correctCount = 0;
            this.isReIntroduce = false;

            // Any running tip countdown stops while the layer is being built.
            PauseTip();
            PlaySoundDetal();

            var TiA1 = this.ti1A1;
            var TiA2 = this.ti1A2;
            var TiB1 = this.ti1B1;
            var TiB2 = this.ti1B2;
            var TiC1 = this.ti1C1;
            var TiC2 = this.ti1C2;
            var TiD1 = this.ti1D1;
            var TiD2 = this.ti1D2;

            int ans = 0;

            // A coin flip chooses which variant of feature A counts as correct. The other variant
            // is hidden on every target and becomes the difference variant.
            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiA1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                // With null entries this becomes a presence test. In layer 1, if ans is 0 for C,
                // every ti1C1 object is hidden and correctC is all null, so only the odd target
                // shows its ti1C1 object. If ans is 1, all show it and only the odd target hides
                // it.
                this.correctA = TiA2;
                this.diffA = TiA1;
            }
            else
            {
                foreach (var t in TiA2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctA = TiA1;
                this.diffA = TiA2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiB1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB2;
                this.diffB = TiB1;
            }
            else
            {
                foreach (var t in TiB2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB1;
                this.diffB = TiB2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiC1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC2;
                this.diffC = TiC1;
            }
            else
            {
                foreach (var t in TiC2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC1;
                this.diffC = TiC2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiD1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD2;
                this.diffD = TiD1;
            }
            else
            {
                foreach (var t in TiD2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD1;
                this.diffD = TiD2;
            }

            // One of the four features is dropped at random, so exactly three features get a
            // difference.
            this.answerList = new List<GameObject>();
            var ansRandom = new List<int>() { 1, 2, 3, 4 };
            int o = Random.Range(0, ansRandom.Count);
            ansRandom.RemoveAt(o);
            int p = 0;
            if (ansRandom.Contains(1))
            {
                // Retries until it draws a target index not already used, so each difference lands
                // on its own target. This needs at least three targets, or the loop never exits.
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                // Swaps the chosen target's feature from the correct variant to the difference
                // variant. Null checks cover variants that are absences.
                if (this.correctA[p] != null)
                {
                    this.correctA[p].SetActive(false);
                }
                if (this.diffA[p] != null)
                {
                    this.diffA[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(2))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctB[p] != null)
                {
                    this.correctB[p].SetActive(false);
                }
                if (this.diffB[p] != null)
                {
                    this.diffB[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(3))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctC[p] != null)
                {
                    this.correctC[p].SetActive(false);
                }
                if (this.diffC[p] != null)
                {
                    this.diffC[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(4))
            {
                while (true)
                {
                    var temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctD[p] != null)
                {
                    this.correctD[p].SetActive(false);
                }
                if (this.diffD[p] != null)
                {
                    this.diffD[p].SetActive(true);
                }
            }

            // answerList gets the three odd targets in the order their differences were placed.
            for (var k = 0; k < indexs.Count; k++)
            {
                answerList.Add(shows1[indexs[k]]);
            }

            float times = 0f;
            // With a delay of 0, the body still runs through sdelayPlayer, so it depends on Update
            // calling sdelayPlayer.Update.
            sdelayPlayer.DelayDo(() =>
            {
                float delayArea = 0.1f;
                float delayTime = 0f;
                if (SoundMgr.Instance != null)
                    SoundMgr.Instance.PlayClip("T26L1FadeIn", false, 1f);
                // Entries are staggered by 0.1 seconds. With six targets they start at 0, 0.1,
                // ..., 0.5, and delayTime ends at 0.6.
                for (int i = 0; i < t1Target.Count; i++)
                {
                    var t = t1Target[i];
                    var img = t.transform.Find("obj");
                    sdelayPlayer.DelayDo(() =>
                    {
                        img.gameObject.SetActive(true);
                        img.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = true;
                        t.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }, delayTime);
                    // After the loop, delayTime equals 0.1 times the target count. AfterGameInit
                    // is scheduled at that time, just after the last entry starts.
                    delayTime += delayArea;
                }

                foreach (var g in t1Target)
                {
                    AddClickEvent(g);
                }
                // The group map is reset so targets from the previous layer can no longer be
                // reached by arrow keys.
                InitLayerChecks();
                this.toShowList = new List<GameObject>();
                this.toShowList.AddRange(this.t1Target.ToArray());
                SetDefaultInputObject(this.toShowList[0]);
                var targets = new List<GameObject>();
                targets.AddRange(this.toShowList.ToArray());
                // All targets share group 1. That matches the key GetNearestInputObject reads.
                AddCheckTargets(targets, 1);

                LayerBanner1.SetActive(true);
                sdelayPlayer.DelayDo(() =>
                {
                    AfterGameInit(1, false);
                }, delayTime);
            }, times);
        }

        /// <summary>
        /// Same procedure as StartGame1, but on t2Target and the ti2 lists. It also hides the layer
        /// 1 banner.
        /// </summary>
        public void StartGame2()
        {
            LayerBanner1.SetActive(false);
            List<GameObject> shows1 = new List<GameObject>();
            shows1.AddRange(this.t2Target.ToArray());
            var indexs = new List<int>();
            this.correctCount = 0;
            this.isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();

            var TiA1 = this.ti2A1;
            var TiA2 = this.ti2A2;
            var TiB1 = this.ti2B1;
            var TiB2 = this.ti2B2;
            var TiC1 = this.ti2C1;
            var TiC2 = this.ti2C2;
            var TiD1 = this.ti2D1;
            var TiD2 = this.ti2D2;

            int ans = 0;

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiA1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctA = TiA2;
                this.diffA = TiA1;
            }
            else
            {
                foreach (var t in TiA2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctA = TiA1;
                this.diffA = TiA2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiB1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB2;
                this.diffB = TiB1;
            }
            else
            {
                foreach (var t in TiB2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB1;
                this.diffB = TiB2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiC1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC2;
                this.diffC = TiC1;
            }
            else
            {
                foreach (var t in TiC2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC1;
                this.diffC = TiC2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiD1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD2;
                this.diffD = TiD1;
            }
            else
            {
                foreach (var t in TiD2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD1;
                this.diffD = TiD2;
            }

            this.answerList = new List<GameObject>();
            var ansRandom = new List<int>() { 1, 2, 3, 4 };
            int o = Random.Range(0, ansRandom.Count);
            ansRandom.RemoveAt(o);
            int p = 0;
            if (ansRandom.Contains(1))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctA[p] != null)
                {
                    this.correctA[p].SetActive(false);
                }
                if (this.diffA[p] != null)
                {
                    this.diffA[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(2))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctB[p] != null)
                {
                    this.correctB[p].SetActive(false);
                }
                if (this.diffB[p] != null)
                {
                    this.diffB[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(3))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctC[p] != null)
                {
                    this.correctC[p].SetActive(false);
                }
                if (this.diffC[p] != null)
                {
                    this.diffC[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(4))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctD[p] != null)
                {
                    this.correctD[p].SetActive(false);
                }
                if (this.diffD[p] != null)
                {
                    this.diffD[p].SetActive(true);
                }
            }

            for (var k = 0; k < indexs.Count; k++)
            {
                answerList.Add(shows1[indexs[k]]);
            }

            float times = 0f;
            sdelayPlayer.DelayDo(() =>
            {
                float delayArea = 0.1f;
                float delayTime = 0f;
                if (SoundMgr.Instance != null)
                    SoundMgr.Instance.PlayClip("T26L1FadeIn", false, 1f);
                for (int i = 0; i < t2Target.Count; i++)
                {
                    var t = t2Target[i];
                    var img = t.transform.Find("obj");
                    sdelayPlayer.DelayDo(() =>
                    {
                        img.gameObject.SetActive(true);
                        img.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = true;
                        t.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }, delayTime);
                    delayTime += delayArea;
                }

                foreach (var g in t2Target)
                {
                    AddClickEvent(g);
                }
                InitLayerChecks();
                this.toShowList = new List<GameObject>();
                this.toShowList.AddRange(this.t2Target.ToArray());
                SetDefaultInputObject(this.toShowList[0]);
                var targets = new List<GameObject>();
                targets.AddRange(this.toShowList.ToArray());
                AddCheckTargets(targets, 1);

                LayerBanner2.SetActive(true);
                sdelayPlayer.DelayDo(() =>
                {
                    AfterGameInit(2, false);
                }, delayTime);
            }, times);
        }

        /// <summary>
        /// Same procedure again, on t3Target and the ti3 lists. Layer 3 has no null entries, so
        /// each of its differences swaps between two real objects.
        /// </summary>
        public void StartGame3()
        {
            LayerBanner2.SetActive(false);
            List<GameObject> shows1 = new List<GameObject>();
            shows1.AddRange(this.t3Target.ToArray());
            var indexs = new List<int>();
            this.correctCount = 0;
            this.isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();

            var TiA1 = this.ti3A1;
            var TiA2 = this.ti3A2;
            var TiB1 = this.ti3B1;
            var TiB2 = this.ti3B2;
            var TiC1 = this.ti3C1;
            var TiC2 = this.ti3C2;
            var TiD1 = this.ti3D1;
            var TiD2 = this.ti3D2;

            int ans = 0;

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiA1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctA = TiA2;
                this.diffA = TiA1;
            }
            else
            {
                foreach (var t in TiA2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctA = TiA1;
                this.diffA = TiA2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiB1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB2;
                this.diffB = TiB1;
            }
            else
            {
                foreach (var t in TiB2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctB = TiB1;
                this.diffB = TiB2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiC1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC2;
                this.diffC = TiC1;
            }
            else
            {
                foreach (var t in TiC2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctC = TiC1;
                this.diffC = TiC2;
            }

            ans = Random.Range(0, 2);
            if (ans == 0)
            {
                foreach (var t in TiD1)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD2;
                this.diffD = TiD1;
            }
            else
            {
                foreach (var t in TiD2)
                {
                    if (t != null)
                    {
                        t.SetActive(false);
                    }
                }
                this.correctD = TiD1;
                this.diffD = TiD2;
            }

            this.answerList = new List<GameObject>();
            var ansRandom = new List<int>() { 1, 2, 3, 4 };
            int o = Random.Range(0, ansRandom.Count);
            ansRandom.RemoveAt(o);
            int p = 0;
            if (ansRandom.Contains(1))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctA[p] != null)
                {
                    this.correctA[p].SetActive(false);
                }
                if (this.diffA[p] != null)
                {
                    this.diffA[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(2))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctB[p] != null)
                {
                    this.correctB[p].SetActive(false);
                }
                if (this.diffB[p] != null)
                {
                    this.diffB[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(3))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctC[p] != null)
                {
                    this.correctC[p].SetActive(false);
                }
                if (this.diffC[p] != null)
                {
                    this.diffC[p].SetActive(true);
                }
            }

            if (ansRandom.Contains(4))
            {
                while (true)
                {
                    int temp = Random.Range(0, shows1.Count);
                    if (!indexs.Contains(temp))
                    {
                        indexs.Add(temp);
                        break;
                    }
                }
                p = indexs[indexs.Count - 1];
                if (this.correctD[p] != null)
                {
                    this.correctD[p].SetActive(false);
                }
                if (this.diffD[p] != null)
                {
                    this.diffD[p].SetActive(true);
                }
            }

            for (var k = 0; k < indexs.Count; k++)
            {
                answerList.Add(shows1[indexs[k]]);
            }

            float times = 0f;
            sdelayPlayer.DelayDo(() =>
            {
                float delayArea = 0.1f;
                float delayTime = 0f;
                if (SoundMgr.Instance != null)
                    SoundMgr.Instance.PlayClip("T26L1FadeIn", false, 1f);
                for (int i = 0; i < t3Target.Count; i++)
                {
                    var t = t3Target[i];
                    var img = t.transform.Find("obj");
                    sdelayPlayer.DelayDo(() =>
                    {
                        img.gameObject.SetActive(true);
                        img.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = true;
                        t.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    }, delayTime);
                    delayTime += delayArea;
                }

                foreach (var g in t3Target)
                {
                    AddClickEvent(g);
                }
                InitLayerChecks();
                this.toShowList = new List<GameObject>();
                this.toShowList.AddRange(this.t3Target.ToArray());
                SetDefaultInputObject(this.toShowList[0]);
                var targets = new List<GameObject>();
                targets.AddRange(this.toShowList.ToArray());
                AddCheckTargets(targets, 1);

                LayerBanner3.SetActive(true);
                sdelayPlayer.DelayDo(() =>
                {
                    AfterGameInit(3, false);
                }, delayTime);
            }, times);
        }

        /// <summary>
        /// Per-frame loop. It mirrors the pause state on the cursor, advances delays, replays the
        /// intro, reads keyboard choice and runs the idle-tip countdown.
        /// </summary>
        void Update()
        {
            // While paused, the cursor is hidden and nothing else runs. sdelayPlayer is not
            // advanced either, so pending delayed actions freeze.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            // After a pause, the cursor comes back and its animation restarts.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            sdelayPlayer.Update(Time.deltaTime);

            // During the prologue, delays still advance but input and timers do not.
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the overshoot. A value of 10.02
                    // becomes 0.02, so the replay period does not drift.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        if (SoundMgr.Instance != null)
                        {
                            SoundMgr.Instance.PlayClip(introduceString, false);
                        }
                    }
                }
            }

            if (canChoice)
            {
                var dir = Vector3.zero;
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

                // Several arrows pressed in the same frame add up. Up plus right gives (1,1,0),
                // which GetNextInputObject normalizes to a diagonal.
                if (dir != Vector3.zero)
                {
                    var next = GetNextInputObject(dir);
                    currentChoiceTarget = next;

                    if (SoundMgr.Instance != null)
                    {
                        SoundMgr.Instance.PlayEffectSelect();
                    }
                    HightLightTarget(next);
                }

                // Without InputMgr, Space confirms. With InputMgr, its Enter mapping confirms.
                // Either way the current target is judged at once, without the click path's
                // 0.3-second delay.
                if (InputMgr.Instance == null)
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        if (SoundMgr.Instance != null)
                        {
                            SoundMgr.Instance.PlayEffectConfirm();
                        }

                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
                else
                {
                    if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        if (SoundMgr.Instance != null)
                        {
                            SoundMgr.Instance.PlayEffectConfirm();
                        }

                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
            }
            // The countdown runs while a tip is armed and not yet shown. DoTipContent fires once,
            // when tipMaxTime is reached and the base class allows tips.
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
        /// Disarms the idle tip and clears its progress, and stops any tip content already showing.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the idle tip, with its timer counting from zero again.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Judges the picked target for whichever layer is active. The parameter hides the field of
        /// the same name.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // id indexes the parallel feature lists. Its layer 3 branch also covers any gameLayer
            // other than 1 or 2.
            int id = -1;
            if(gameLayer == 1)
            {
                id = t1Target.IndexOf(currentChoiceTarget);
            }
            else if(gameLayer == 2)
            {
                id = t2Target.IndexOf(currentChoiceTarget);
            }
            else
            {
                id = t3Target.IndexOf(currentChoiceTarget);
            }

            // A target counts only while it is still in answerList, so a target found once is
            // wrong the second time.
            if (answerList.Contains(currentChoiceTarget))
            {
                answerList.Remove(currentChoiceTarget);
                currentChoiceTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                this.daduiLizi.transform.position = currentChoiceTarget.transform.position;
                this.daduiLizi.SetActive(true);
                this.daduiLizi.GetComponentInChildren<ParticleSystem>().Play(true);
                sdelayPlayer.DelayDo(() =>
                {
                    this.daduiLizi.SetActive(false);
                }, 1f);
                // After 0.6 seconds, the found target's difference variants are hidden and its
                // correct variants shown, so it matches the others. Then its entry animation
                // replays.
                sdelayPlayer.DelayDo(() =>
                {

                    if (this.diffA[id] != null)
                    {
                        this.diffA[id].SetActive(false);
                    }
                    if (this.diffB[id] != null)
                    {
                        this.diffB[id].SetActive(false);
                    }
                    if (this.diffC[id] != null)
                    {
                        this.diffC[id].SetActive(false);
                    }
                    if (this.diffD[id] != null)
                    {
                        this.diffD[id].SetActive(false);
                    }

                    if (this.correctA[id] != null)
                    {
                        this.correctA[id].SetActive(true);
                    }
                    if (this.correctB[id] != null)
                    {
                        this.correctB[id].SetActive(true);
                    }
                    if (this.correctC[id] != null)
                    {
                        this.correctC[id].SetActive(true);
                    }
                    if (this.correctD[id] != null)
                    {
                        this.correctD[id].SetActive(true);
                    }
                    if (SoundMgr.Instance != null)
                        SoundMgr.Instance.PlayClip("T25L2Xuanzhong", false, 1f);
                    currentChoiceTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                }, 0.6f);

                // Scoring runs right away. The visual restore above happens later on its own
                // timer.
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }

            // Choice stays off after judging. RestartGame or AfterGameInit turns it back on.
            SetCannotChoice();
        }

        /// <summary>
        /// Only disables choice.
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
        /// Hides the cursor and drops the reference, so Update stops toggling it until
        /// HightLightTarget assigns it again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Counts a correct pick, silences the intro and hides the cursor. It then either schedules
        /// a restart of the same layer or finishes the layer.
        /// </summary>
        public void OnAnswerCorrect()
        {
            correctCount++;
            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.StopClip(introduceString);
            }
            isReIntroduce = false;
            reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();

            // Both branches set ReAnswer true until the third correct pick. PK mode also records
            // PKResult true on the third.
            if (isPKModel)
            {
                if (correctCount == 3)
                {
                    PKResult = true;
                    ReAnswer = false;
                }
                else
                {
                    PKResult = false;
                    ReAnswer = true;
                }
            }
            else
            {
                currectCount++;
                if (correctCount == 3)
                {
                    ReAnswer = false;
                }
                else
                {
                    ReAnswer = true;
                }
            }
            // A pick that is not the last: play the correct sound, then after 1 second NextGame
            // restarts the layer with choice re-enabled.
            if (ReAnswer)
            {
                if (SoundMgr.Instance != null)
                {
                    SoundMgr.Instance.PlayCorrect();
                }
                
                if (correctCount == 3)
                {
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }
                sdelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, 1f);
            }
            else
            {
                // The final pick: correct sound and marker at 1 second, a layer fade at 2.5
                // seconds, and NextGame at 3.5 seconds.
                float response = 1f;
                sdelayPlayer.DelayDo(() =>
                {
                    if (SoundMgr.Instance != null)
                    {
                        SoundMgr.Instance.PlayCorrect();
                    }
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, response);

                float pause = 1.5f;
                sdelayPlayer.DelayDo(() =>
                {
                    // The fade runs only after layers 1 and 2 outside PK mode. Layer 3 and PK
                    // rounds go straight to NextGame.
                    if(gameLayer + 1 <= 3 && isPKModel == false)
                    {
                        DoGameFadeOut();
                    }
                    
                    float transition = 1f;
                    sdelayPlayer.DelayDo(() =>
                    {
                        NextGame();
                    }, transition);
                }, response + pause);
            }
        }

        /// <summary>
        /// Ends a layer. It unhooks every click handler, clears the handler map so the next layer
        /// can register its own targets, and drops the current layer's targets off screen.
        /// </summary>
        public void DoGameFadeOut()
        {
            //禁用全部选项（动态添加的clickevent需要删除）
            foreach (var g in clickContents.Keys)
            {
                Solraro.OtherEx.RemoveClickEvent(g);
            }
            Solraro.OtherEx.Clear();
            clickContents.Clear();

            //消除图片（move）
            var gg = t1Target;
            // gg falls back to t1Target when gameLayer is outside 1 to 3.
            if (gameLayer == 1)
            {
                gg = t1Target;
            }
            else if (gameLayer == 2)
            {
                gg = t2Target;
            }
            else if (gameLayer == 3)
            {
                gg = t3Target;
            }
            foreach(var g in gg)
            {
                if (SoundMgr.Instance != null)
                {
                    SoundMgr.Instance.PlayClip("T25L2WupingTuichang", false, 1f);
                }
                // Each target slides 500 local units down over 1 second with an InBack ease,
                // starting from its current height. The exit clip is started once per target.
                g.transform.DOLocalMoveY(g.transform.localPosition.y - 500f, 1f).SetEase(DG.Tweening.Ease.InBack);
            }
        }

        /// <summary>
        /// Handles a wrong pick. Outside PK mode it counts the error and schedules a restart of the
        /// same layer. In PK mode it marks the round lost, and NextGame then reports Lose.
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

            if (SoundMgr.Instance != null)
            {
                SoundMgr.Instance.PlayError();
            }

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            // The wrong marker gets 1 second, or 2 seconds in PK mode, before NextGame runs.
            float t = 1f;

            if (isPKModel)
            {
                t = 2f;
            }

            sdelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, t);
        }

        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Turns choice on for both input paths. This covers keyboard via the canChoice flag and
        /// every registered click handler. It is safe before any handler exists.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            if (clickContents != null)
            {
                foreach (var g in clickContents.Values)
                {
                    if (g != null)
                    {
                        g.SetCanClick(true);
                    }
                }
            }
        }

        /// <summary>
        /// The counterpart of SetCanChoice. It also runs when no handler has been registered yet.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
            if (clickContents != null)
            {
                foreach (var g in clickContents.Values)
                {
                    if (g!=null)
                    {
                        g.SetCanClick(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a Spine graphic to its setup pose and clears its animation tracks. It does
        /// nothing while the skeleton is not built.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var spine = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (spine.Skeleton != null)
            {
                spine.Skeleton.SetToSetupPose();
                spine.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// True only when DataMgr exists and the mode is Pk. In that case it also reads pkRound
        /// from PkQuestionMgr. Review, DayTask, DayTaskRestart and any other mode return false.
        /// </summary>
        bool IsPKMode()
        {
            if (DataMgr.Instance == null)
            {
                return false;
            }
            var mode = DataMgr.Instance.GamePlayMode;
            if (mode == GamePlayModeEnum.Review || mode == GamePlayModeEnum.DayTask || mode == GamePlayModeEnum.DayTaskRestart)
            {
                return false;
            }
            else if (mode == GamePlayModeEnum.Pk)
            {
                pkRound = PkQuestionMgr.Instance.GetPkGameIndex();     
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps the first local position recorded for g and reuses it on every call. Each call
        /// attaches a new DelayPlayer component to g and passes that position and the action to it.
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
            var player = g.AddComponent<Solraro.DelayPlayer>();
            player.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Attaches a new DelayPlayer to g and passes only the action to it. No position is
        /// recorded.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            var player = g.AddComponent<Solraro.DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Thin wrapper that schedules an action on sdelayPlayer and returns its token.
        /// </summary>
        IStateToken<int> DelayDo(System.Action action, float v)
        {
            return sdelayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every running tween in the game, not only the ones started here.
        /// The remaining calls clear the click registry, the pause hook and pending delayed
        /// actions.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            Solraro.OtherEx.Clear();
            UnRegisterGetPauseEvent();
            sdelayPlayer.StopAllState();
        }

        //Multi-input layer control;
        private void InitLayerChecks()
        {
            // Discards all groups. Targets must be added again before navigation or
            // SetDefaultInputObject can find them.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds each object to the given group, skipping any object that group already holds.
        /// </summary>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach(var t in gameObjects)
            {
                AddCheckTarget(t, layer);
            }
        }

        /// <summary>
        /// The group list is created on first use. Duplicates within a group are ignored.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var targets = inputLayerChecks[layer];

            if (!targets.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first group that holds it. Other groups are not searched
        /// after that.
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
        /// Sum of the absolute components. For (3,-4,0) this gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component. For (3,-4,0) this gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Finds the member of the current group nearest to lastCheck by ChebyshevDistance,
        /// excluding lastCheck itself. The argument is not used. A group of one returns null.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var center = inputLayerChecks[currentLayer];
            var min = float.MaxValue;
            GameObject nearest = null;
            if (center.Count == 1)
            {
                nearest = null;
            }
            else
            {
                foreach (var t in center)
                {
                    if (t != lastCheck)
                    {
                        var dir = t.transform.position - lastCheck.transform.position;
                        var d = ChebyshevDistance(dir);
                        if (d < min)
                        {
                            min = d;
                            nearest = t;
                        }
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Selects g as the current choice. If some group holds g, it also makes g the navigation
        /// origin and that group the current one. Otherwise lastCheck and currentLayer keep their
        /// old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                var targets = inputLayerChecks[layer];
                if (targets.Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the target nearest lastCheck and then removes the given object
        /// from its group. When no neighbour exists, the selection becomes null and nothing is
        /// removed.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// Returns the group 1 member with the smallest squared distance to center. If center is
        /// itself in group 1, it is at distance 0 and is returned.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            var target = center.transform.position;
            var min = float.MaxValue;
            GameObject nearest = null;
            var targets = inputLayerChecks[1];
            foreach (var t in targets)
            {
                var d = Vector3.SqrMagnitude(target - t.transform.position);
                if (d < min)
                {
                    min = d;
                    nearest = t;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Moves the selection in the pressed direction. Among the current group's targets inside
        /// the cone around that direction, the nearest one to lastCheck wins. If none qualifies,
        /// the selection stays where it is.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            var center = inputLayerChecks[currentLayer];
            // With angleOfCheck at 60 degrees, the threshold is cos 60° = 0.5.
            var threshold = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var min = float.MaxValue;
            GameObject nearest = null;

            foreach (var t in center)
            {
                if (t != lastCheck)
                {
                    var d = t.transform.position - lastCheck.transform.position;
                    var dd = Vector3.Normalize(d);
                    var badCheck = Vector3.Dot(dd, inputDirection);
                    // Pressing right: an offset of (100,50) has a unit dot of 0.894 and is
                    // accepted, while (50,100) gives 0.447 and is rejected.
                    if (badCheck > threshold)
                    {
                        // Squared distance ranks the candidates the same way as true distance,
                        // without a square root.
                        var menhatan = Vector3.SqrMagnitude(d);
                        if (menhatan < min)
                        {
                            min = menhatan;
                            nearest = t;
                        }
                    }
                }
            }

            // Only a successful move changes lastCheck. The return value is then the new target,
            // or otherwise the unchanged old one.
            if (nearest != null)
            {
                lastCheck = nearest;
            }

            return lastCheck;
        }

        /// <summary>
        /// Deactivates every object in the list. A null entry would throw.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the premultiplied-alpha skeleton shader to each object's SkeletonGraphic, in the
        /// same way as SetDefaultShader.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
        }
    }
}
