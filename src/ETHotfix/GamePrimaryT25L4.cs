/*
 * Runs a three-round matching game on a Unity UI panel. Eight slots on a ring are filled in pairs
 * that share a picture, and some slots are left empty. The player moves the four pieces on a side
 * board into the highlighted empty slot, either with the arrow keys plus Enter or by dragging.
 * Start sets up references and pause handling; ShowTitle waits four seconds and calls NextGame,
 * which starts StartGame1, StartGame2 or StartGame3 from gameLayer or from the PK round. Each
 * round builds questionList (the empty slots in asking order) and ends in AfterGameInit, which
 * marks questionList[gamePorgress] as the target. OnChoiceGame1 compares textures and hands off to
 * OnAnswerCorrect or OnAnswerError; both come back through NextGame, where ReAnswer decides
 * whether the same round continues.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Solraro;
using System.Diagnostics;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// Nearly all state lives in fields that delayed callbacks read when they fire, not when they
    /// are scheduled. For example, targetDianchiParent and currentChoiceTarget are read when a drag
    /// ends or a timer elapses, so changing them in between changes what those callbacks act on.
    /// </summary>
    public class GamePrimaryT25L4 : GameBasePanel
    {
        /// <summary>
        /// Clip keys passed to SoundMgr: the game name at the title, the instructions at the start
        /// of each round, and the entry sound for choosable items.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT25L4";
        private string gameIntroduceString = "PrimaryIntroduceT25L4";
        private string choiceObjectString = "T7L4ChoiceItem";
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        public List<Texture2D> textures;

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Seconds of idle time before Update calls DoTipContent. It is compared against
        /// tipCurrentTime, which grows only while tip is on and doTip is off.
        /// </summary>
        float tipMaxTime = 10;

        /// <summary>
        /// Timer behind most delayed steps. It is created in Start and advanced only by Update,
        /// which returns before ticking it while paused, so actions scheduled here wait out a
        /// pause.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        bool playPrologue = true;
        /// <summary>
        /// While true, the drag begin and end handlers do nothing and Update skips everything after
        /// the SDelayPlayer tick; Start sets it to false.
        /// </summary>
        bool isPrologue = false;
        Canvas canvas;
        /// <summary>
        /// Clip key that Update replays every ten seconds while isReIntroduce is true.
        /// </summary>
        string introduceString = string.Empty;
        /// <summary>
        /// Pause callback built in Start. It sets Time.timeScale to 0 on pause and back to 1 on
        /// resume, which also halts DOTween tweens running on scaled time.
        /// </summary>
        Action<bool> onpauseEvent;

        /// <summary>
        /// Scene references: bg spins at each round start, and dianchi is the ring that is set to a
        /// start angle per round, turned between slots, and used as the parent of the pulsing line.
        /// zhixian is the template the line is cloned from, ban is the side board holding the four
        /// pieces ban_dianchi1..4, and huidazhengqueTexiao holds the particles played after a
        /// round's last correct answer.
        /// </summary>
        public GameObject bg;
        public GameObject dianchi;
        public GameObject dianchi1;
        public GameObject dianchi2;
        public GameObject dianchi3;
        public GameObject dianchi4;
        public GameObject dianchi5;
        public GameObject dianchi6;
        public GameObject dianchi7;
        public GameObject dianchi8;
        public GameObject zhixian;
        public GameObject qianjing;
        public GameObject ban;
        public GameObject ban_dianchi1;
        public GameObject ban_dianchi2;
        public GameObject ban_dianchi3;
        public GameObject ban_dianchi4;
        public GameObject huidazhengqueTexiao;
        public GameObject luomanJiqiren;

        /// <summary>
        /// Each holds a slot's spine/dianchi child, which is the image showing the slot's picture.
        /// Its parent, the spine node, is what targetDianchiParent stores, and its grandparent is
        /// the slot object used for draw order.
        /// </summary>
        Transform dianchi1Content;
        Transform dianchi2Content;
        Transform dianchi3Content;
        Transform dianchi4Content;
        Transform dianchi5Content;
        Transform dianchi6Content;
        Transform dianchi7Content;
        Transform dianchi8Content;

        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
        }

        /// <summary>
        /// Called from both answer handlers before their feedback sounds start.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        /// <summary>
        /// Walks up from the panel's parent until a transform with a Canvas is found, then caches
        /// that Canvas for later calls. The panel must sit under a Canvas: if none exists, parent
        /// becomes null at the root and the next GetComponent call throws.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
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
            return canvas;
        }

        /// <summary>
        /// Sizes a RectTransform to cover the screen in canvas units by dividing the screen size by
        /// the canvas scale factor. Example: a 1920x1080 screen with scaleFactor 2 gives a
        /// sizeDelta of 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Current round, from 1 to 3. Outside PK mode NextGame increments it from 0, and a value
        /// above 3 ends the game. In PK mode it is set once from pkRound.
        /// </summary>
        int gameLayer = 0;

        /// <summary>
        /// Order matters here. The slot references and SDelayPlayer must exist before ShowTitle
        /// schedules the first round, and base.Start runs before the PK mode is read.
        /// </summary>
        protected override void Start()
        {

            zhixian.SetActive(false);
            // The board starts off to the right at local x 774; each round slides it in to x 488.
            ban.transform.localPosition = new Vector3(774, 0, 0);

            // Every later lookup of a slot goes through these eight cached picture images.
            dianchi1Content = dianchi1.transform.Find("spine/dianchi");
            dianchi2Content = dianchi2.transform.Find("spine/dianchi");
            dianchi3Content = dianchi3.transform.Find("spine/dianchi");
            dianchi4Content = dianchi4.transform.Find("spine/dianchi");
            dianchi5Content = dianchi5.transform.Find("spine/dianchi");
            dianchi6Content = dianchi6.transform.Find("spine/dianchi");
            dianchi7Content = dianchi7.transform.Find("spine/dianchi");
            dianchi8Content = dianchi8.transform.Find("spine/dianchi");

            // Created before anything calls DelayDo on it; ShowTitle at the end of Start is the
            // first user.
            SDelayPlayer = new STimeStateTracker();

            // Only logs when the particle area lacks MaskArea2; setup carries on regardless.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // Gives the tick and cross images of ox_spine their drawing shaders; OnAnswerCorrect
            // and OnAnswerError play the "dui" and "cuo" states on the same object.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            onpauseEvent = (ispause) =>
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
            // Registers the time-scale callback with the base panel; OnDestroy removes it again.
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();
            // Cleared after base.Start, so drag handlers and Update input are live once the title
            // ends.
            isPrologue = false;

            // Creates an empty layer table so lookups before the first round find a dictionary;
            // every round rebuilds it when its board arrives.
            InitLayerChecks();
            // Decided once for the whole session. IsPKMode also fills pkRound when the mode is PK.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with background music and the name clip. After 4 seconds on SDelayPlayer
        /// it swaps to the game content and calls NextGame, which starts round 1 outside PK mode
        /// because gameLayer goes from 0 to 1.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);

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
        /// Outcome reported to PkQuestionMgr. It becomes true only when the round's last empty slot
        /// is answered correctly, and false on any wrong answer.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// When true, the next NextGame call stays in the current round through RestartGame instead
        /// of advancing. It is set after each correct answer that is not the round's last, and
        /// after a wrong answer outside PK mode.
        /// </summary>
        private bool ReAnswer = false;
        /// <summary>
        /// tip turns the idle timer on; doTip marks that the tip has already fired in this run.
        /// tipCurrentTime counts the elapsed idle seconds.
        /// </summary>
        bool tip = false;
        bool doTip = false;
        float tipCurrentTime = 0;
        /// <summary>
        /// Single dispatch point, reached after the title and after every answer. ReAnswer is
        /// checked before the mode, so a pending retry or next slot always takes priority.
        /// Otherwise PK mode plays its one round on the first call and reports Win or Lose on the
        /// next, while normal mode advances gameLayer.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // A new cursor remap table is made on every call, so nothing in it carries across
            // answers or rounds.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the idle timer is running, it restarts from zero so a tip does not fire right
            // after a transition.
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

            // playedPK lets the PK branch start a round only once. pkRound 1 and 2 pick those
            // rounds; any other value plays round 3.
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
                    // Second PK call. It is reached after the last correct slot (PKResult true) or
                    // after a wrong answer (PKResult false), since in PK mode those are the two
                    // paths that leave ReAnswer false.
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
                // Example: after the title, gameLayer goes from 0 to 1 and StartGame1 runs. After
                // round 3's last slot it goes from 3 to 4 and the score is sent.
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
        /// Drag handlers keyed by board piece. They are created in the first round and kept for
        /// later rounds, because the four pieces are the same objects every round.
        /// </summary>
        Dictionary<GameObject, DragContent> dragContents;

        /// <summary>
        /// Attaches drag behaviour to a board piece and records it in dragContents. Installation
        /// waits 1.2 s when needDelay is set and 0 s otherwise. Dragging starts disabled until
        /// SetCanChoice enables it. The handlers read shared fields when they fire, so the target
        /// slot is whatever targetDianchiParent holds at the moment of release.
        /// </summary>
        public void AddDragContent(GameObject g, bool needDelay)
        {

            if (dragContents == null)
            {
                dragContents = new Dictionary<GameObject, DragContent>();
            }

            float detal = 0f;

            if (needDelay)
            {
                // With needDelay, detal is 1.2 s, so the handler below is installed 1.2 s after
                // this call.
                detal = 1.2f;
                SDelayPlayer.DelayDo(() =>
                {
                }, detal + 0.3f);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                }, detal + 0.1f);
            }

            SDelayPlayer.DelayDo(() =>
            {

                Transform t = g.transform;
                // The start position and angle are captured once, when the handler is installed,
                // not at each drag; a wrongly dropped piece tweens back to them.
                Transform parentCatch = t.parent;
                Vector3 basePosition = t.position;
                Vector3 baseAngle = t.eulerAngles;
                DragContent dragContent = null;
                // Auto-return after release starts on with 0.5 s, and dragging starts off until
                // choices are opened.
                dragContent = g.AddDragEvent().SetAutoBack(true, 0.5f).SetCanDrag(false).BeginDrag(() =>
                {
                    // A drag start is ignored while paused, while choices are locked, or during
                    // the prologue.
                    bool result = false;
                    if (isPause)
                    {
                        result = true;
                    }
                    if (!canChoice)
                    {
                        result = true;
                    }
                    if (result)
                    {
                        return;
                    }
                    if (isPrologue)
                    {
                        return;
                    }

                    // Lifts the board one sibling above the ring so the dragged piece draws over
                    // the slots.
                    ban.transform.SetSiblingIndex(dianchi.transform.GetSiblingIndex() + 1);
                    // Grabbing a piece also moves the keyboard selection: lastCheck and the cursor
                    // follow the grabbed piece.
                    lastCheck = g;
                    currentChoiceTarget = g;
                    HightLightTarget(g);
                }).EndDrag(() =>
                {
                    bool result = false;
                    if (isPause)
                    {
                        result = true;
                    }
                    if (!canChoice)
                    {
                        result = true;
                    }
                    if (result)
                    {
                        return;
                    }
                    if (isPrologue)
                    {
                        return;
                    }
                    // A drop counts only within 1 world unit of the current target slot's spine
                    // node. Any other release lets the piece snap back in 0.2 s.
                    GameObject g1 = targetDianchiParent.gameObject;
                    if (Vector3.Distance(g.transform.position, g1.transform.position) < 1)
                    {
                        // Auto-return is switched off so it does not compete with OnChoiceGame1
                        // moving the piece into the slot.
                        dragContent.SetAutoBack(false, 0.5f);
                        // isFinger shortens the move into the slot to 0.2 s. On a wrong match,
                        // this callback returns the piece instead of OnChoiceGame1.
                        OnChoiceGame1(g, true, () =>
                        {
                            // Sends the piece back onto the board at half scale, matching the size
                            // pieces have on the board, over 1 s.
                            currentChoiceTarget.transform.parent = ban.transform;
                            currentChoiceTarget.transform.DOScale(new Vector3(0.5f, 0.5f, 1), 1f);
                            currentChoiceTarget.transform.DORotate(baseAngle, 1f).SetEase(Ease.OutQuad);
                            currentChoiceTarget.transform.DOMove(basePosition, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {
                                // Puts the board back at the ring's sibling index once the piece
                                // has returned, then reports the error.
                                ban.transform.SetSiblingIndex(dianchi.transform.GetSiblingIndex());
                                if (tempZhixian != null)
                                {
                                    targetDianchiParent.parent.SetSiblingIndex(tempZhixian.transform.GetSiblingIndex());
                                }
                                OnAnswerError();
                            });
                        });
                    }
                    else
                    {
                        dragContent.SetAutoBack(true, 0.2f);
                    }
                });
                // Dictionary.Add throws on a repeated key, so this must run once per piece; the
                // callers guard with dragContents == null.
                dragContents.Add(g, dragContent);
            }, detal);

        }

        /// <summary>
        /// Board pieces in selection order; toShowList[0] is the piece highlighted when a round
        /// starts.
        /// </summary>
        List<GameObject> toShowList = null;

        /// <summary>
        /// Continues the current round. ReAnswer is cleared first, so the next NextGame advances
        /// normally unless an answer sets it again. Input and the idle timer are then reopened, and
        /// the next empty slot is marked while the current selection is kept.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;

            SetCanChoice();
            PauseTip();
            ReTip();

            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Places cursor1 on the target and offsets it by (120, -60) in local units. The target
        /// becomes the last sibling so it draws above its siblings, and the cursor animation
        /// starts. Highlighting also sets currentChoiceTarget, so this is what selects the piece
        /// Enter will submit.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
            }
            else
            {
                // The confirm sound plays only when playEffectChoice is passed as true.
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
            // The same cursor object is used in every round.
            currentCursor = cursor1;

            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;

            defaultTarget.transform.SetAsLastSibling();

            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentCursor.transform.localPosition += new Vector3(120, -60, 0);
        }

        /// <summary>
        /// currentChoiceTarget is the piece that Enter submits. targetDianchiParent is the spine
        /// node of the slot being asked: DoGameProgress sets it, and drops and submits read it.
        /// </summary>
        GameObject currentChoiceTarget = null;
        GameObject currentCursor = null;
        Transform targetDianchiParent = null;

        /// <summary>
        /// Marks the slot for questionList[gamePorgress] by showing its guangbiao child and storing
        /// its spine node in targetDianchiParent. gamePorgress must be below questionList.Count (2,
        /// 3 and 4 entries in rounds 1 to 3). A slot matching no branch leaves targetDianchiParent
        /// unchanged.
        /// </summary>
        public void DoGameProgress()
        {
            if (tempZhixian != null)
            {
                // Moving the pulsing line under the ring makes it turn with the ring when
                // DoGameFadeOut rotates dianchi.
                tempZhixian.transform.parent = dianchi.transform;
            }
            if (questionList[gamePorgress] == dianchi1Content)
            {
                dianchi1Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi1Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi8Content)
            {
                dianchi8Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi8Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi2Content)
            {
                dianchi2Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi2Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi7Content)
            {
                dianchi7Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi7Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi3Content)
            {
                dianchi3Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi3Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi6Content)
            {
                dianchi6Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi6Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi4Content)
            {
                dianchi4Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi4Content.parent;
            }
            else if (questionList[gamePorgress] == dianchi5Content)
            {
                dianchi5Content.parent.transform.Find("guangbiao").gameObject.SetActive(true);
                targetDianchiParent = dianchi5Content.parent;
            }
            if (tempZhixian != null)
            {
                // Keeps the line last among its siblings after the reparenting, so it draws over
                // them.
                tempZhixian.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// DoGameProgress runs first so targetDianchiParent is set before input opens; the
        /// selection comes next, and SetCanChoice comes last. A fresh round selects toShowList[0];
        /// a continuing round selects currentChoiceTarget, which after a correct answer is the
        /// piece nearest the one just used. The three layer branches do the same thing.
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
        /// Shuffles the given objects into toShowList and hands out their old positions. The i-th
        /// position in the input order goes to the i-th shuffled object. Example: A, B, C at p0,
        /// p1, p2 drawn as C, A, B end up with C at p0, A at p1 and B at p2. The input list is left
        /// empty by the RemoveAt calls.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> randomPosiDates = new List<Vector3>();

            foreach (GameObject item in gameObjects)
            {
                randomPosiDates.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();

            // Each pass draws a random index in [0, i) among the remaining objects and removes
            // that object, so every object is taken exactly once.
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--, j++)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < randomPosiDates.Count; i++)
            {
                toShowList[i].transform.position = randomPosiDates[i];
            }
        }


        private void prologue()
        {

        }
        Tweener fadeTween;
        /// <summary>
        /// Unordered pair of slot images that share a picture. getmap returns the other member, or
        /// null when the target is in neither position.
        /// </summary>
        private class gameObjectMap
        {
            public GameObject FirstObject;
            public GameObject SecondObject;

            public gameObjectMap(GameObject firstObject, GameObject secondObject)
            {
                this.FirstObject = firstObject;
                this.SecondObject = secondObject;
            }

            public GameObject getmap(GameObject target)
            {
                if (FirstObject == target)
                {
                    return SecondObject;
                }
                else if (SecondObject == target)
                {
                    return FirstObject;
                }
                else
                {
                    return null;
                }
            }


        }

        /// <summary>
        /// gameObjectMaps pairs the slots 1-8, 2-7, 3-6 and 4-5. tempZhixian is the per-round clone
        /// of zhixian. questionList holds the empty slot images in asking order, and answerList
        /// holds each of the first four textures twice.
        /// </summary>
        List<gameObjectMap> gameObjectMaps = null;
        GameObject tempZhixian = null;
        List<Transform> questionList;
        List<Texture2D> answerList;
        /// <summary>
        /// Round 1, with two empty slots. It shuffles textures onto the four pieces, gives every
        /// slot its pair's texture and picks the empty slots. It then spins bg one full turn while
        /// the line is created and the filled slots pop in, and slides the board in. When the slide
        /// ends, input targets are registered and AfterGameInit marks the first empty slot.
        /// textures needs at least four entries.
        /// </summary>
        public void StartGame1()
        {

            // Stops the previous line's pulse before fadeTween is reused.
            if (fadeTween != null)
                DG.Tweening.DOTween.Kill(fadeTween);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            List<Texture2D> randomTextures = new List<Texture2D>();
            randomTextures.AddRange(textures.ToArray());
            // Each position is swapped with a random index over the whole list, and the first four
            // entries go to the pieces. Only the piece order is random; slot pictures always use
            // the unshuffled order.
            for (int i = 0; i < randomTextures.Count; i++)
            {
                int index = UnityEngine.Random.Range(0, randomTextures.Count);
                Texture2D tempTexture = randomTextures[i];
                randomTextures[i] = randomTextures[index];
                randomTextures[index] = tempTexture;
            }
            ban_dianchi1.GetComponent<Image>().sprite = Sprite.Create(randomTextures[0], new Rect(0, 0, randomTextures[0].width, randomTextures[0].height), new Vector2(0.5f, 0.5f));
            ban_dianchi2.GetComponent<Image>().sprite = Sprite.Create(randomTextures[1], new Rect(0, 0, randomTextures[1].width, randomTextures[1].height), new Vector2(0.5f, 0.5f));
            ban_dianchi3.GetComponent<Image>().sprite = Sprite.Create(randomTextures[2], new Rect(0, 0, randomTextures[2].width, randomTextures[2].height), new Vector2(0.5f, 0.5f));
            ban_dianchi4.GetComponent<Image>().sprite = Sprite.Create(randomTextures[3], new Rect(0, 0, randomTextures[3].width, randomTextures[3].height), new Vector2(0.5f, 0.5f));

            List<Texture2D> orderTextures = new List<Texture2D>();
            orderTextures.AddRange(textures.ToArray());

            answerList = new List<Texture2D>();
            // answerList is [t0, t0, t1, t1, t2, t2, t3, t3]. Slots 1/8 show t0, 2/7 show t1, 3/6
            // show t2 and 4/5 show t3, so each pair shares one texture and each piece matches
            // exactly one pair.
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[3]);
            answerList.Add(orderTextures[3]);

            gameObjectMaps = new List<gameObjectMap>();
            gameObjectMaps.Add(new gameObjectMap(dianchi1Content.gameObject, dianchi8Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi2Content.gameObject, dianchi7Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi3Content.gameObject, dianchi6Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi4Content.gameObject, dianchi5Content.gameObject));

            dianchi1Content.GetComponent<Image>().sprite = Sprite.Create(answerList[0], new Rect(0, 0, answerList[0].width, answerList[0].height), new Vector2(0.5f, 0.5f));
            dianchi2Content.GetComponent<Image>().sprite = Sprite.Create(answerList[2], new Rect(0, 0, answerList[2].width, answerList[2].height), new Vector2(0.5f, 0.5f));
            dianchi3Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi4Content.GetComponent<Image>().sprite = Sprite.Create(answerList[6], new Rect(0, 0, answerList[6].width, answerList[6].height), new Vector2(0.5f, 0.5f));
            dianchi5Content.GetComponent<Image>().sprite = Sprite.Create(answerList[7], new Rect(0, 0, answerList[7].width, answerList[7].height), new Vector2(0.5f, 0.5f));
            dianchi6Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi7Content.GetComponent<Image>().sprite = Sprite.Create(answerList[3], new Rect(0, 0, answerList[3].width, answerList[3].height), new Vector2(0.5f, 0.5f));
            dianchi8Content.GetComponent<Image>().sprite = Sprite.Create(answerList[1], new Rect(0, 0, answerList[1].width, answerList[1].height), new Vector2(0.5f, 0.5f));

            questionList = new List<Transform>();
            // Empty slots are drawn without repeating a pair. Value v maps to slot v+1 on the
            // first side (1-4) and to slot 8-v on the second side (8-5), and each drawn value is
            // removed. Example: drawing 2 then 0 gives slots 3 and 8, never 3 and 6.
            List<int> temp = new List<int>() { 0, 1, 2, 3 };
            int index1 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index1] == 0)
            {
                questionList.Add(dianchi1Content);
            }
            else if (temp[index1] == 1)
            {
                questionList.Add(dianchi2Content);
            }
            else if (temp[index1] == 2)
            {
                questionList.Add(dianchi3Content);
            }
            else
            {
                questionList.Add(dianchi4Content);
            }
            temp.RemoveAt(index1);
            int index2 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index2] == 0)
            {
                questionList.Add(dianchi8Content);
            }
            else if (temp[index2] == 1)
            {
                questionList.Add(dianchi7Content);
            }
            else if (temp[index2] == 2)
            {
                questionList.Add(dianchi6Content);
            }
            else
            {
                questionList.Add(dianchi5Content);
            }

            // Round 1 always starts the ring at -157.6 degrees.
            dianchi.transform.eulerAngles = new Vector3(0, 0, -157.6f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T25L4YuanxingZhuandong");
            // bg turns a full 360 degrees about the world axis in 1 s, and the slot reveals wait
            // for it to finish.
            bg.transform.DORotate(Vector3.forward * 360, 1f, RotateMode.WorldAxisAdd).OnComplete(() =>
            {
                if (fadeTween != null)
                    DG.Tweening.DOTween.Kill(fadeTween);
                // A new line clone is made each round at the template's place and sibling index,
                // shown fully opaque.
                tempZhixian = UnityEngine.Object.Instantiate(zhixian, zhixian.transform.parent);
                tempZhixian.transform.localPosition = zhixian.transform.localPosition;
                tempZhixian.transform.localScale = new Vector3(1, 1, 1);
                tempZhixian.transform.SetSiblingIndex(zhixian.transform.GetSiblingIndex());
                tempZhixian.SetActive(true);
                tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                // The pulse fades alpha from 1 to 0.7 and back every 0.5 s, looping until
                // fadeTween is killed; OnStart resets the colour to opaque first.
                fadeTween = tempZhixian.GetComponent<Image>().DOFade(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo).OnStart(() =>
                {
                    tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);

                });
                // The line's local angle is set to 157.45 in every round.
                tempZhixian.transform.localEulerAngles = Vector3.forward * 157.45f;
                tempZhixian.transform.SetAsLastSibling();
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");

                // Only slots absent from questionList are shown. They appear in pairs 1/8, 2/7,
                // 3/6 and 4/5 at 0, 0.1, 0.2 and 0.3 s, each pair with a pop sound.
                if (questionList.Contains(dianchi1Content))
                {

                }
                else
                {
                    dianchi1Content.gameObject.SetActive(true);
                }
                if (questionList.Contains(dianchi8Content))
                {

                }
                else
                {
                    dianchi8Content.gameObject.SetActive(true);
                }
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi2Content))
                    {

                    }
                    else
                    {
                        dianchi2Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi7Content))
                    {

                    }
                    else
                    {
                        dianchi7Content.gameObject.SetActive(true);
                    }
                }, 0.1f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi3Content))
                    {

                    }
                    else
                    {
                        dianchi3Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi6Content))
                    {

                    }
                    else
                    {
                        dianchi6Content.gameObject.SetActive(true);
                    }
                }, 0.2f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi4Content))
                    {

                    }
                    else
                    {
                        dianchi4Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi5Content))
                    {

                    }
                    else
                    {
                        dianchi5Content.gameObject.SetActive(true);
                    }
                }, 0.3f);
            });

            // The board slide starts 1.4 s after the spin begins (0.4 s after it ends) and takes 1
            // s, so input opens about 2.4 s into the round.
            ban.transform.DOLocalMove(new Vector3(488, 0, 0), 1f).SetEase(Ease.OutQuad).SetDelay(1.4f).OnComplete(() =>
            {
                // The check table is rebuilt, the four pieces become layer 1, and the first piece
                // becomes the selection.
                InitLayerChecks();
                toShowList = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                List<GameObject> canTouch = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                AddCheckTargets(canTouch, 1);
                SetDefaultInputObject(toShowList[0]);

                // Drag handlers are created only in the first round; later rounds keep the
                // existing ones.
                if (dragContents == null)
                {
                    foreach (var item in toShowList)
                    {
                        AddDragContent(item, false);
                    }
                }
                // Each round starts at its first empty slot. AfterGameInit is passed 1 here, and
                // its branches behave alike for every layer.
                gamePorgress = 0;
                AfterGameInit(1);
            });
        }

        /// <summary>
        /// Index into questionList of the slot now being asked. It increases only after a correct
        /// answer.
        /// </summary>
        int gamePorgress = 0;

        /// <summary>
        /// Hides every slot image and every marker so a new round can reveal only the filled slots;
        /// rounds 2 and 3 call it first.
        /// </summary>
        public void ResetDianchiStates()
        {
            dianchi1Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi1Content.gameObject.SetActive(false);
            dianchi2Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi2Content.gameObject.SetActive(false);
            dianchi3Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi3Content.gameObject.SetActive(false);
            dianchi4Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi4Content.gameObject.SetActive(false);
            dianchi5Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi5Content.gameObject.SetActive(false);
            dianchi6Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi6Content.gameObject.SetActive(false);
            dianchi7Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi7Content.gameObject.SetActive(false);
            dianchi8Content.parent.transform.Find("guangbiao").gameObject.SetActive(false);
            dianchi8Content.gameObject.SetActive(false);
        }

        /// <summary>
        /// Round 2 follows StartGame1 with three empty slots and a ring start angle of -67 degrees.
        /// The four pieces are first put back on the board, because a correct answer in round 1
        /// leaves its piece inactive inside a slot.
        /// </summary>
        public void StartGame2()
        {
            if (fadeTween != null)
                DG.Tweening.DOTween.Kill(fadeTween);
            zhixian.SetActive(false);
            ResetDianchiStates();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            List<Texture2D> randomTextures = new List<Texture2D>();
            randomTextures.AddRange(textures.ToArray());
            for (int i = 0; i < randomTextures.Count; i++)
            {
                int index = UnityEngine.Random.Range(0, randomTextures.Count);
                Texture2D tempTexture = randomTextures[i];
                randomTextures[i] = randomTextures[index];
                randomTextures[index] = tempTexture;
            }
            // Pieces go back under the board in a column at local y 180, 52, -78 and -206. They
            // are turned to 112.5 degrees world and shown at half scale, the same scale a wrong
            // piece returns to.
            ban_dianchi1.transform.parent = ban.transform;
            ban_dianchi1.transform.localPosition = new Vector3(0, 180, 0);
            ban_dianchi1.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi1.SetActive(true);

            ban_dianchi2.transform.parent = ban.transform;
            ban_dianchi2.transform.localPosition = new Vector3(0, 52, 0);
            ban_dianchi2.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi2.SetActive(true);

            ban_dianchi3.transform.parent = ban.transform;
            ban_dianchi3.transform.localPosition = new Vector3(0, -78, 0);
            ban_dianchi3.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi3.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi3.SetActive(true);

            ban_dianchi4.transform.parent = ban.transform;
            ban_dianchi4.transform.localPosition = new Vector3(0, -206, 0);
            ban_dianchi4.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi4.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi4.SetActive(true);

            ban_dianchi1.GetComponent<Image>().sprite = Sprite.Create(randomTextures[0], new Rect(0, 0, randomTextures[0].width, randomTextures[0].height), new Vector2(0.5f, 0.5f));
            ban_dianchi2.GetComponent<Image>().sprite = Sprite.Create(randomTextures[1], new Rect(0, 0, randomTextures[1].width, randomTextures[1].height), new Vector2(0.5f, 0.5f));
            ban_dianchi3.GetComponent<Image>().sprite = Sprite.Create(randomTextures[2], new Rect(0, 0, randomTextures[2].width, randomTextures[2].height), new Vector2(0.5f, 0.5f));
            ban_dianchi4.GetComponent<Image>().sprite = Sprite.Create(randomTextures[3], new Rect(0, 0, randomTextures[3].width, randomTextures[3].height), new Vector2(0.5f, 0.5f));

            List<Texture2D> orderTextures = new List<Texture2D>();
            orderTextures.AddRange(textures.ToArray());

            answerList = new List<Texture2D>();
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[3]);
            answerList.Add(orderTextures[3]);

            gameObjectMaps = new List<gameObjectMap>();
            gameObjectMaps.Add(new gameObjectMap(dianchi1Content.gameObject, dianchi8Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi2Content.gameObject, dianchi7Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi3Content.gameObject, dianchi6Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi4Content.gameObject, dianchi5Content.gameObject));

            dianchi1Content.GetComponent<Image>().sprite = Sprite.Create(answerList[0], new Rect(0, 0, answerList[0].width, answerList[0].height), new Vector2(0.5f, 0.5f));
            dianchi2Content.GetComponent<Image>().sprite = Sprite.Create(answerList[2], new Rect(0, 0, answerList[2].width, answerList[2].height), new Vector2(0.5f, 0.5f));
            dianchi3Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi4Content.GetComponent<Image>().sprite = Sprite.Create(answerList[6], new Rect(0, 0, answerList[6].width, answerList[6].height), new Vector2(0.5f, 0.5f));
            dianchi5Content.GetComponent<Image>().sprite = Sprite.Create(answerList[7], new Rect(0, 0, answerList[7].width, answerList[7].height), new Vector2(0.5f, 0.5f));
            dianchi6Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi7Content.GetComponent<Image>().sprite = Sprite.Create(answerList[3], new Rect(0, 0, answerList[3].width, answerList[3].height), new Vector2(0.5f, 0.5f));
            dianchi8Content.GetComponent<Image>().sprite = Sprite.Create(answerList[1], new Rect(0, 0, answerList[1].width, answerList[1].height), new Vector2(0.5f, 0.5f));

            questionList = new List<Transform>();
            List<int> temp = new List<int>() { 0, 1, 2, 3 };
            int index1 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index1] == 0)
            {
                questionList.Add(dianchi1Content);
            }
            else if (temp[index1] == 1)
            {
                questionList.Add(dianchi2Content);
            }
            else if (temp[index1] == 2)
            {
                questionList.Add(dianchi3Content);
            }
            else
            {
                questionList.Add(dianchi4Content);
            }
            temp.RemoveAt(index1);
            int index2 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index2] == 0)
            {
                questionList.Add(dianchi8Content);
            }
            else if (temp[index2] == 1)
            {
                questionList.Add(dianchi7Content);
            }
            else if (temp[index2] == 2)
            {
                questionList.Add(dianchi6Content);
            }
            else
            {
                questionList.Add(dianchi5Content);
            }
            // The third draw is from the first side again, using a value not yet taken, so all
            // three empty slots come from different pairs. Example: 1, 3, 0 gives slots 2, 5 and
            // 1.
            temp.RemoveAt(index2);
            int index3 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index3] == 0)
            {
                questionList.Add(dianchi1Content);
            }
            else if (temp[index3] == 1)
            {
                questionList.Add(dianchi2Content);
            }
            else if (temp[index3] == 2)
            {
                questionList.Add(dianchi3Content);
            }
            else
            {
                questionList.Add(dianchi4Content);
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("T25L4YuanxingZhuandong");
            // Round 2 always starts the ring at -67 degrees.
            dianchi.transform.eulerAngles = new Vector3(0, 0, -67);
            bg.transform.DORotate(Vector3.forward * 360, 1f, RotateMode.WorldAxisAdd).OnComplete(() =>
            {
                if (fadeTween != null)
                    DG.Tweening.DOTween.Kill(fadeTween);
                tempZhixian = UnityEngine.Object.Instantiate(zhixian, zhixian.transform.parent);
                tempZhixian.transform.localPosition = zhixian.transform.localPosition;
                tempZhixian.transform.localScale = new Vector3(1, 1, 1);
                tempZhixian.transform.SetSiblingIndex(zhixian.transform.GetSiblingIndex());
                tempZhixian.SetActive(true);
                tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                fadeTween = tempZhixian.GetComponent<Image>().DOFade(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo).OnStart(() =>
                {
                    tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);

                });
                tempZhixian.transform.localEulerAngles = Vector3.forward * 157.45f;
                tempZhixian.transform.SetAsLastSibling();

                SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");

                if (questionList.Contains(dianchi1Content))
                {

                }
                else
                {
                    dianchi1Content.gameObject.SetActive(true);
                }
                if (questionList.Contains(dianchi8Content))
                {

                }
                else
                {
                    dianchi8Content.gameObject.SetActive(true);
                }
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi2Content))
                    {

                    }
                    else
                    {
                        dianchi2Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi7Content))
                    {

                    }
                    else
                    {
                        dianchi7Content.gameObject.SetActive(true);
                    }
                }, 0.1f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi3Content))
                    {

                    }
                    else
                    {
                        dianchi3Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi6Content))
                    {

                    }
                    else
                    {
                        dianchi6Content.gameObject.SetActive(true);
                    }
                }, 0.2f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi4Content))
                    {

                    }
                    else
                    {
                        dianchi4Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi5Content))
                    {

                    }
                    else
                    {
                        dianchi5Content.gameObject.SetActive(true);
                    }
                }, 0.3f);
            });

            ban.transform.DOLocalMove(new Vector3(488, 0, 0), 1f).SetEase(Ease.OutQuad).SetDelay(1.4f).OnComplete(() =>
            {
                InitLayerChecks();
                toShowList = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                List<GameObject> canTouch = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                AddCheckTargets(canTouch, 1);
                SetDefaultInputObject(toShowList[0]);

                if (dragContents == null)
                {
                    foreach (var item in toShowList)
                    {
                        AddDragContent(item, false);
                    }
                }
                gamePorgress = 0;
                AfterGameInit(1);
            });
        }

        /// <summary>
        /// Round 3 uses all four pair values, so exactly one slot of each pair is empty. The draws
        /// alternate sides 1-4, 8-5, 1-4, 8-5, and the ring starts at a random angle between -360
        /// and 360.
        /// </summary>
        public void StartGame3()
        {
            if (fadeTween != null)
                DG.Tweening.DOTween.Kill(fadeTween);
            zhixian.SetActive(false);
            ResetDianchiStates();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            List<Texture2D> randomTextures = new List<Texture2D>();
            randomTextures.AddRange(textures.ToArray());
            for (int i = 0; i < randomTextures.Count; i++)
            {
                int index = UnityEngine.Random.Range(0, randomTextures.Count);
                Texture2D tempTexture = randomTextures[i];
                randomTextures[i] = randomTextures[index];
                randomTextures[index] = tempTexture;
            }

            ban_dianchi1.transform.parent = ban.transform;
            ban_dianchi1.transform.localPosition = new Vector3(0, 180, 0);
            ban_dianchi1.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi1.SetActive(true);

            ban_dianchi2.transform.parent = ban.transform;
            ban_dianchi2.transform.localPosition = new Vector3(0, 52, 0);
            ban_dianchi2.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi2.SetActive(true);

            ban_dianchi3.transform.parent = ban.transform;
            ban_dianchi3.transform.localPosition = new Vector3(0, -78, 0);
            ban_dianchi3.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi3.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi3.SetActive(true);

            ban_dianchi4.transform.parent = ban.transform;
            ban_dianchi4.transform.localPosition = new Vector3(0, -206, 0);
            ban_dianchi4.transform.eulerAngles = new Vector3(0, 0, 112.5f);
            ban_dianchi4.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            ban_dianchi4.SetActive(true);

            ban_dianchi1.GetComponent<Image>().sprite = Sprite.Create(randomTextures[0], new Rect(0, 0, randomTextures[0].width, randomTextures[0].height), new Vector2(0.5f, 0.5f));
            ban_dianchi2.GetComponent<Image>().sprite = Sprite.Create(randomTextures[1], new Rect(0, 0, randomTextures[1].width, randomTextures[1].height), new Vector2(0.5f, 0.5f));
            ban_dianchi3.GetComponent<Image>().sprite = Sprite.Create(randomTextures[2], new Rect(0, 0, randomTextures[2].width, randomTextures[2].height), new Vector2(0.5f, 0.5f));
            ban_dianchi4.GetComponent<Image>().sprite = Sprite.Create(randomTextures[3], new Rect(0, 0, randomTextures[3].width, randomTextures[3].height), new Vector2(0.5f, 0.5f));

            List<Texture2D> orderTextures = new List<Texture2D>();
            orderTextures.AddRange(textures.ToArray());

            answerList = new List<Texture2D>();
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[0]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[1]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[2]);
            answerList.Add(orderTextures[3]);
            answerList.Add(orderTextures[3]);

            gameObjectMaps = new List<gameObjectMap>();
            gameObjectMaps.Add(new gameObjectMap(dianchi1Content.gameObject, dianchi8Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi2Content.gameObject, dianchi7Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi3Content.gameObject, dianchi6Content.gameObject));
            gameObjectMaps.Add(new gameObjectMap(dianchi4Content.gameObject, dianchi5Content.gameObject));

            dianchi1Content.GetComponent<Image>().sprite = Sprite.Create(answerList[0], new Rect(0, 0, answerList[0].width, answerList[0].height), new Vector2(0.5f, 0.5f));
            dianchi2Content.GetComponent<Image>().sprite = Sprite.Create(answerList[2], new Rect(0, 0, answerList[2].width, answerList[2].height), new Vector2(0.5f, 0.5f));
            dianchi3Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi4Content.GetComponent<Image>().sprite = Sprite.Create(answerList[6], new Rect(0, 0, answerList[6].width, answerList[6].height), new Vector2(0.5f, 0.5f));
            dianchi5Content.GetComponent<Image>().sprite = Sprite.Create(answerList[7], new Rect(0, 0, answerList[7].width, answerList[7].height), new Vector2(0.5f, 0.5f));
            dianchi6Content.GetComponent<Image>().sprite = Sprite.Create(answerList[4], new Rect(0, 0, answerList[4].width, answerList[4].height), new Vector2(0.5f, 0.5f));
            dianchi7Content.GetComponent<Image>().sprite = Sprite.Create(answerList[3], new Rect(0, 0, answerList[3].width, answerList[3].height), new Vector2(0.5f, 0.5f));
            dianchi8Content.GetComponent<Image>().sprite = Sprite.Create(answerList[1], new Rect(0, 0, answerList[1].width, answerList[1].height), new Vector2(0.5f, 0.5f));

            questionList = new List<Transform>();
            List<int> temp = new List<int>() { 0, 1, 2, 3 };
            int index1 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index1] == 0)
            {
                questionList.Add(dianchi1Content);
            }
            else if (temp[index1] == 1)
            {
                questionList.Add(dianchi2Content);
            }
            else if (temp[index1] == 2)
            {
                questionList.Add(dianchi3Content);
            }
            else
            {
                questionList.Add(dianchi4Content);
            }
            temp.RemoveAt(index1);
            int index2 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index2] == 0)
            {
                questionList.Add(dianchi8Content);
            }
            else if (temp[index2] == 1)
            {
                questionList.Add(dianchi7Content);
            }
            else if (temp[index2] == 2)
            {
                questionList.Add(dianchi6Content);
            }
            else
            {
                questionList.Add(dianchi5Content);
            }
            temp.RemoveAt(index2);
            int index3 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index3] == 0)
            {
                questionList.Add(dianchi1Content);
            }
            else if (temp[index3] == 1)
            {
                questionList.Add(dianchi2Content);
            }
            else if (temp[index3] == 2)
            {
                questionList.Add(dianchi3Content);
            }
            else
            {
                questionList.Add(dianchi4Content);
            }
            // Example: drawing 2, 0, 3, 1 empties slots 3, 8, 4 and 7.
            temp.RemoveAt(index3);
            int index4 = UnityEngine.Random.Range(0, temp.Count);
            if (temp[index4] == 0)
            {
                questionList.Add(dianchi8Content);
            }
            else if (temp[index4] == 1)
            {
                questionList.Add(dianchi7Content);
            }
            else if (temp[index4] == 2)
            {
                questionList.Add(dianchi6Content);
            }
            else
            {
                questionList.Add(dianchi5Content);
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("T25L4YuanxingZhuandong");
            // Only round 3 randomises the ring's start angle.
            dianchi.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-360f, 360f));
            bg.transform.DORotate(Vector3.forward * 360, 1f, RotateMode.WorldAxisAdd).OnComplete(() =>
            {
                if (fadeTween != null)
                    DG.Tweening.DOTween.Kill(fadeTween);
                tempZhixian = UnityEngine.Object.Instantiate(zhixian, zhixian.transform.parent);
                tempZhixian.transform.localPosition = zhixian.transform.localPosition;
                tempZhixian.transform.localScale = new Vector3(1, 1, 1);
                tempZhixian.transform.SetSiblingIndex(zhixian.transform.GetSiblingIndex());
                tempZhixian.SetActive(true);
                tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                fadeTween = tempZhixian.GetComponent<Image>().DOFade(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo).OnStart(() =>
                {
                    tempZhixian.GetComponent<Image>().color = new Color(1, 1, 1, 1);

                });
                tempZhixian.transform.localEulerAngles = Vector3.forward * 157.45f;
                tempZhixian.transform.SetAsLastSibling();

                SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                if (questionList.Contains(dianchi1Content))
                {

                }
                else
                {
                    dianchi1Content.gameObject.SetActive(true);
                }
                if (questionList.Contains(dianchi8Content))
                {

                }
                else
                {
                    dianchi8Content.gameObject.SetActive(true);
                }
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi2Content))
                    {

                    }
                    else
                    {
                        dianchi2Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi7Content))
                    {

                    }
                    else
                    {
                        dianchi7Content.gameObject.SetActive(true);
                    }
                }, 0.1f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi3Content))
                    {

                    }
                    else
                    {
                        dianchi3Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi6Content))
                    {

                    }
                    else
                    {
                        dianchi6Content.gameObject.SetActive(true);
                    }
                }, 0.2f);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4DianchiTanchu");
                    if (questionList.Contains(dianchi4Content))
                    {

                    }
                    else
                    {
                        dianchi4Content.gameObject.SetActive(true);
                    }
                    if (questionList.Contains(dianchi5Content))
                    {

                    }
                    else
                    {
                        dianchi5Content.gameObject.SetActive(true);
                    }
                }, 0.3f);
            });

            ban.transform.DOLocalMove(new Vector3(488, 0, 0), 1f).SetEase(Ease.OutQuad).SetDelay(1.4f).OnComplete(() =>
            {
                InitLayerChecks();
                toShowList = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                List<GameObject> canTouch = new List<GameObject>() { ban_dianchi1, ban_dianchi2, ban_dianchi3, ban_dianchi4 };
                AddCheckTargets(canTouch, 1);
                SetDefaultInputObject(toShowList[0]);

                if (dragContents == null)
                {
                    foreach (var item in toShowList)
                    {
                        AddDragContent(item, false);
                    }
                }
                gamePorgress = 0;
                AfterGameInit(1);
            });
        }


        /// <summary>
        /// Each frame handles the pause first (cursor hidden, nothing else runs). It then ticks
        /// SDelayPlayer and the replay timer, handles keyboard input while choices are open, and
        /// advances the idle tip timer.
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
                // On resume, the cursor is shown again only while one is in use. HideAllCursor
                // clears currentCursor, so after a submit the cursor stays hidden.
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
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

            // timerCount adds up the play time only while not paused and not in the prologue.
            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 keeps the overshoot: 10.03 s becomes 0.03 s, so replays stay
                    // on a ten-second rhythm.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1);
                    }
                }
            }

            if (canChoice)
            {
                // Keys pressed in the same frame add up. Up plus Right gives (1, 1, 0), which
                // GetNextInputObject normalises to a diagonal.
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
                // An arrow press moves the selection, plays the select sound, and redraws the
                // cursor on the new piece (or on the same piece when nothing lies that way).
                if (inputDirection != Vector3.zero)
                {
                    GameObject g = GetNextInputObject(inputDirection);
                    currentChoiceTarget = g;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(g);
                }
                // Enter locks input and stops the tip timer before submitting the selected piece
                // to the current target slot.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SetCannotChoice();
                    PauseTip();

                    OnChoiceGame1(currentChoiceTarget);
                }
            }

            // The tip fires once per timer run: doTip stops the count until PauseTip or ReTip
            // resets it, and the base flag isTips must also be set.
            if (tip)
            {
                if (!doTip)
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
        }
        /// <summary>
        /// Turns the idle timer off and resets it; ReTip turns it back on from zero.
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
        /// Submits a board piece to the slot in targetDianchiParent. The piece is reparented into
        /// the slot and tweened to its local origin, zero rotation and full scale over detal (1 s,
        /// or 0.2 s for a drag). The parameter hides the field of the same name, so the lambdas
        /// below act on the submitted piece.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isFinger = false, Action callBack = null)
        {
            float detal = 1f;
            if (isFinger)
            {
                detal = 0.2f;
            }
            HideAllCursor();
            // World position and angle are saved before reparenting, so a wrong piece can fly back
            // to its board spot.
            Vector3 basePosition = currentChoiceTarget.transform.position;
            Vector3 baseAngle = currentChoiceTarget.transform.eulerAngles;
            SetCannotChoice();
            // Brings the slot object to the front so the arriving piece draws over the other
            // slots.
            targetDianchiParent.parent.SetAsLastSibling();
            currentChoiceTarget.transform.parent = targetDianchiParent;
            currentChoiceTarget.transform.DOLocalRotate(Vector3.zero, detal);
            SingletonMono<SoundMgr>.Instance.PlayClip("T25L4WupingFei");
            currentChoiceTarget.transform.DOLocalMove(Vector3.zero, detal).SetEase(Ease.OutQuad);
            currentChoiceTarget.transform.DOScale(new Vector3(1, 1, 1), detal).SetEase(Ease.OutQuad);

            bool result = false;

            var targetDianchi = targetDianchiParent.Find("dianchi");
            // Compares Texture2D references, not pixels. The piece matches when it was given the
            // same texture as the slot's pair.
            if (currentChoiceTarget.GetComponent<Image>().sprite.texture == targetDianchi.GetComponent<Image>().sprite.texture)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            if (result)
            {
                float doneffectdetal = 0;
                doneffectdetal = 1;
                // At t = detal, the piece, the target slot image and its pair partner pulse to 1.2
                // scale. Four yoyo loops of 0.25 s end back at the start scale after 1 s. The
                // partner lookup requires the target slot to be in gameObjectMaps.
                DelayDo(() =>
                {
                    currentChoiceTarget.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                    Transform f = null;
                    var targetGameObject = targetDianchi.gameObject;
                    for (int i = 0; i < gameObjectMaps.Count; i++)
                    {
                        var tempGameObject = gameObjectMaps[i].getmap(targetGameObject);
                        if (tempGameObject != null)
                        {
                            f = tempGameObject.transform;
                            break;
                        }
                    }
                    // The target slot object and the partner slot object are each moved to the
                    // front so their pulse draws over the rest.
                    targetDianchi.parent.parent.SetAsLastSibling();
                    targetDianchi.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                    f.parent.parent.SetAsLastSibling();
                    f.parent.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                }, detal);

                // Selection moves to the remaining piece nearest the used one, and the used piece
                // leaves the check list. When it is the last piece in the layer (round 3's fourth
                // answer), the selection becomes null.
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                // At t = detal + 1 the piece is hidden and the slot's own image is shown in its
                // place, with its bone follower enabled and the marker hidden. OnAnswerCorrect
                // follows 0.5 s later; for a keyboard submit these happen at 2 s and 2.5 s.
                DelayDo(() =>
                {
                    currentChoiceTarget.SetActive(false);
                    Transform content = targetDianchiParent.Find("dianchi");
                    content.gameObject.SetActive(true);
                    content.GetComponent<BoneFollowerGraphic>().enabled = true;
                    targetDianchiParent.Find("guangbiao").gameObject.SetActive(false);

                    if (tempZhixian != null)
                    {
                        // The slot takes the line's sibling index. When both share a parent and
                        // the slot sits after the line, this moves the line one step up, so the
                        // line draws over the slot again.
                        targetDianchiParent.parent.SetSiblingIndex(tempZhixian.transform.GetSiblingIndex());
                    }
                }, detal + doneffectdetal);

                DelayDo(() =>
                {
                    OnAnswerCorrect();
                }, detal + 0.5f + doneffectdetal);

            }
            else
            {
                float errordetal = 0;
                errordetal = 1;
                // The wrong-answer pulse uses the same timing and partner lookup as the correct
                // one.
                DelayDo(() =>
                {
                    currentChoiceTarget.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                    Transform f = null;
                    var targetGameObject = targetDianchi.gameObject;
                    for (int i = 0; i < gameObjectMaps.Count; i++)
                    {
                        var tempGameObject = gameObjectMaps[i].getmap(targetGameObject);
                        if (tempGameObject != null)
                        {
                            f = tempGameObject.transform;
                            break;
                        }
                    }
                    targetDianchi.parent.parent.SetAsLastSibling();
                    targetDianchi.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                    f.parent.parent.SetAsLastSibling();
                    f.parent.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f).SetLoops(4, LoopType.Yoyo);
                }, detal);
                // At t = detal + 1 the piece shakes for 1 s. A keyboard submit then tweens it back
                // to its saved position, angle and half scale on the board over 1 s and calls
                // OnAnswerError. A drag leaves the return to callBack, which must be non-null
                // whenever isFinger is true.
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4CuowuDoudong");
                    currentChoiceTarget.transform.DOShakeRotation(1, 45, 20, 180, true).OnComplete(() =>
                    {
                        if (!isFinger)
                        {
                            ban.transform.SetSiblingIndex(dianchi.transform.GetSiblingIndex() + 1);
                            currentChoiceTarget.transform.parent = ban.transform;
                            currentChoiceTarget.transform.DOScale(new Vector3(0.5f, 0.5f, 1), 1f);
                            currentChoiceTarget.transform.DORotate(baseAngle, 1f).SetEase(Ease.OutQuad);
                            currentChoiceTarget.transform.DOMove(basePosition, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {
                                ban.transform.SetSiblingIndex(dianchi.transform.GetSiblingIndex());
                                if (tempZhixian != null)
                                {
                                    targetDianchiParent.parent.SetSiblingIndex(tempZhixian.transform.GetSiblingIndex());
                                }
                                OnAnswerError();
                            });
                        }
                        else
                        {
                            callBack();
                        }
                    });
                }, detal + errordetal);
            }
        }

        /// <summary>
        /// Only locks input; submissions in every round go through OnChoiceGame1.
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
        /// Hides the cursor and clears currentCursor, which also stops Update from showing it again
        /// on resume.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Decides whether the round goes on. The round's last empty slot has index gameLayer
        /// (round 1 asks indices 0-1, round 2 asks 0-2, round 3 asks 0-3), so ReAnswer stays true
        /// while gamePorgress is below that index. In PK mode PKResult becomes true only on that
        /// last slot. Normal mode counts every correct slot in currectCount.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();

            if (isPKModel)
            {
                if (gameLayer == 1)
                {
                    if (gamePorgress != 1)
                    {
                        PKResult = false;
                        ReAnswer = true;
                    }
                    else
                    {
                        PKResult = true;
                        ReAnswer = false;
                    }
                }
                else if (gameLayer == 2)
                {
                    if (gamePorgress != 2)
                    {
                        PKResult = false;
                        ReAnswer = true;
                    }
                    else
                    {
                        PKResult = true;
                        ReAnswer = false;
                    }
                }
                else if (gameLayer == 3)
                {
                    if (gamePorgress != 3)
                    {
                        PKResult = false;
                        ReAnswer = true;
                    }
                    else
                    {
                        PKResult = true;
                        ReAnswer = false;
                    }
                }
            }
            else
            {
                currectCount++;
                if (gameLayer == 1)
                {
                    if (gamePorgress != 1)
                    {
                        ReAnswer = true;
                    }
                    else
                    {
                        ReAnswer = false;
                    }
                }
                else if (gameLayer == 2)
                {
                    if (gamePorgress != 2)
                    {
                        ReAnswer = true;
                    }
                    else
                    {
                        ReAnswer = false;
                    }
                }
                else if (gameLayer == 3)
                {
                    if (gamePorgress != 3)
                    {
                        ReAnswer = true;
                    }
                    else
                    {
                        ReAnswer = false;
                    }
                }
            }

            // Mid-round, the ring turns and NextGame runs 1 s later (0 + 0 + 1). After the last
            // slot, the line is destroyed, the tick animation starts at 1 s, and NextGame runs at
            // 1 + 1.5 + 1 = 3.5 s.
            float oxSpineDetal = 1f;
            DoGameFadeOut(ReAnswer);
            if (ReAnswer)
            {
                oxSpineDetal = 0;
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            }
            else
            {
                // Kills the pulse before destroying the line it animates.
                if (fadeTween != null)
                    DG.Tweening.DOTween.Kill(fadeTween);
                DestroyImmediate(tempZhixian);
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    // The tick is shown through a DelayPlayer, which restores ox_spine to its
                    // first recorded local position.
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, oxSpineDetal);
            }

            float gameDetal = 1.5f;
            if (ReAnswer)
            {
                gameDetal = 0;
            }
            SDelayPlayer.DelayDo(() =>
            {
                float nextdetal = 1f;

                SDelayPlayer.DelayDo(() =>
                {
                    // gamePorgress advances before NextGame, so RestartGame marks the next empty
                    // slot. A new round resets it to 0 when its board arrives.
                    gamePorgress++;
                    NextGame();
                }, nextdetal);
            }, oxSpineDetal + gameDetal);
        }

        /// <summary>
        /// Between slots of a round, turns the ring about its local axis by 270 degrees (a random
        /// 270-360 in round 3) over 1 s. After the last slot it plays the success particles
        /// instead, with a sound 0.3 s in, and hides the effect after 3 s.
        /// </summary>
        public void DoGameFadeOut(bool reanswer)
        {
            float maxAngle = 270;
            if (gameLayer == 3)
            {
                maxAngle = UnityEngine.Random.Range(270f, 360f);
            }
            if (reanswer)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T25L4YuanxingZhuandong");
                dianchi.transform.DORotate(Vector3.forward * maxAngle, 1f, RotateMode.LocalAxisAdd);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T25L4ZhengqueLizi");
                }, 0.3f);

                huidazhengqueTexiao.SetActive(true);
                // Play(true) starts the particle system together with its child systems.
                huidazhengqueTexiao.GetComponentInChildren<ParticleSystem>().Play(true);
                DelayDo(() =>
                {
                    huidazhengqueTexiao.SetActive(false);
                }, 3f);
            }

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
        /// Handles a wrong match. Outside PK mode it counts an error and sets ReAnswer, so NextGame
        /// 1 s later asks the same slot again with gamePorgress unchanged. In PK mode only PKResult
        /// becomes false and ReAnswer stays clear, so NextGame 2 s later reports a loss.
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


            SingletonMono<SoundMgr>.Instance.PlayError();

            // Shows the cross animation on ox_spine at its recorded rest position.
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float detal = 1;
            if (isPKModel)
            {
                detal = 2;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, detal);
        }

        /// <summary>
        /// Replay timer state for introduceString. Both handlers reset it, and Update adds frame
        /// time while the flag is set.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0;

        /// <summary>
        /// Only logs; the per-layer branches are empty.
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
            UnityEngine.Debug.Log("do tip content");
        }

        /// <summary>
        /// Only logs. PauseTip calls it each time the tip timer is stopped.
        /// </summary>
        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");

        }

        /// <summary>
        /// isGameStart turns on the play and replay timers from the first NextGame. canChoice gates
        /// keyboard input and drag starts and ends. pkRound comes from PkQuestionMgr in PK mode.
        /// </summary>
        bool isGameStart = false;
        bool canChoice = false;
        int pkRound = 0;
        bool isPKModel;

        /// <summary>
        /// Opens input: sets the flag read by Update and the drag handlers, and enables dragging on
        /// every registered handler, skipping null entries.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;

            if (dragContents != null)
            {
                foreach (DragContent item in dragContents.Values)
                {
                    if (item != null)
                        item.SetCanDrag(true);
                }
            }
        }

        /// <summary>
        /// Closes input the same way: keyboard handling stops and every registered drag handler is
        /// disabled.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;

            if (dragContents != null)
            {
                foreach (DragContent item in dragContents.Values)
                {
                    if (item != null)
                        item.SetCanDrag(false);
                }
            }
        }

        /// <summary>
        /// Resets a Spine graphic to its setup pose and clears its animation tracks. Nothing
        /// happens while the skeleton is not yet built.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// DOTween.KillAll stops every running tween in the app, not only this panel's. Shared
        /// extension state is then cleared, the pause handler removed, and pending SDelayPlayer
        /// actions stopped.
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
        /// Set on the first PK NextGame, so the next PK call reports the result instead of starting
        /// another round.
        /// </summary>
        bool playedPK = false;

        /// <summary>
        /// Returns true only for the Pk play mode, and in that case fetches the round index into
        /// pkRound. Review, the day-task modes and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool result = false;
            if (!result)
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
        /// The first local position seen for each object, reused as its rest position on every
        /// later call.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// 执行摸个动作序列后再显示物体
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Each call adds a new DelayPlayer component to g. It passes the object's first
            // recorded local position along with the action to run before the object is shown.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// 执行一个动作序列后再显示物体（避免放在失活状态不能动画）
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Adds a new DelayPlayer to g on each call and passes only the action; no stored
            // position is involved.
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules on a new DelayPlayer component added to this panel per call. This is a
        /// separate timer from SDelayPlayer, and the component is returned.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        #region 

        /// <summary>
        /// Selectable objects grouped by layer id, of which this game fills only layer 1.
        /// currentLayer is the layer of the current selection and stays -1 until
        /// SetDefaultInputObject finds one.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks = null;
        private int currentLayer = -1;

        /// <summary>
        /// Origin for arrow-key and nearest-piece searches. It moves with keyboard steps, drag
        /// starts and each correct answer.
        /// </summary>
        private GameObject lastCheck = null;

        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Replaces the table, dropping every previous target; each round calls it before
        /// registering its pieces.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer list on first use; an object already in that layer is not added twice.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> gameObjects = inputLayerChecks[layer];
            if (!gameObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it; an object in no layer is ignored.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(gameObject))
                {
                    inputLayerChecks[item].Remove(gameObject);
                    break;
                }
            }
        }


        /// <summary>
        /// Sum of absolute components. Example: (3, -4, 0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component. Example: (3, -4, 0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Scans a layer for an extreme object. Vector3.right returns the largest x, left the
        /// smallest x, up the smallest y and down the largest y. Ties keep the earlier object, and
        /// any other direction returns null. The layer must exist and be non-empty.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> gameObjects = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float x = gameObjects[0].transform.position.x;
                GameObject farestObject = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    GameObject g = gameObjects[i];
                    float temp = g.transform.position.x;
                    if (temp > x)
                    {
                        x = temp;
                        farestObject = g;
                    }
                }
                return farestObject;
            }
            else if (dir == Vector3.left)
            {
                float x = gameObjects[0].transform.position.x;
                GameObject farestObject = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    GameObject g = gameObjects[i];
                    float temp = g.transform.position.x;
                    if (temp < x)
                    {
                        x = temp;
                        farestObject = g;
                    }
                }
                return farestObject;
            }
            else if (dir == Vector3.up)
            {
                float y = gameObjects[0].transform.position.y;
                GameObject farestObject = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    GameObject g = gameObjects[i];
                    float temp = g.transform.position.y;
                    if (temp < y)
                    {
                        y = temp;
                        farestObject = g;
                    }
                }
                return farestObject;
            }
            else if (dir == Vector3.down)
            {
                float y = gameObjects[0].transform.position.y;
                GameObject farestObject = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    GameObject g = gameObjects[i];
                    float temp = g.transform.position.y;
                    if (temp > y)
                    {
                        y = temp;
                        farestObject = g;
                    }
                }
                return farestObject;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the object in the current layer closest to lastCheck by Chebyshev distance,
        /// skipping lastCheck itself. Distance is measured from lastCheck, and null is returned
        /// when the layer holds a single object. Example: offsets (3, -5) and (4, 4) give 5 and 4,
        /// so the second wins.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float distance = float.MaxValue;
            GameObject targetRight = null;
            if (gameObjects.Count == 1)
            {
                return null;
            }
            else
            {
                foreach (GameObject g in gameObjects)
                {
                    if (g != lastCheck)
                    {
                        Vector3 dir = g.transform.position - lastCheck.transform.position;
                        float temp = ChebyshevDistance(dir);
                        if (temp < distance)
                        {
                            distance = temp;
                            targetRight = g;
                        }
                    }
                }
            }
            return targetRight;
        }

        /// <summary>
        /// Selects g. If g is in a layer, lastCheck and currentLayer move to it; otherwise they
        /// keep their old values. currentChoiceTarget is set in both cases.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// When a nearest piece exists, it becomes lastCheck and the submitted piece leaves the
        /// check lists. When none exists, the submitted piece stays registered and the selection is
        /// null.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            //选中的 和 被清理的 都清理掉
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// Nearest layer-1 object to center by squared distance, which orders candidates the same
        /// as true distance without square roots. center itself wins at distance 0 if it is in the
        /// layer.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            var pos = center.transform.position;
            var minDistanceSqr = float.MaxValue;
            GameObject target = null;
            List<GameObject> gameObjects = inputLayerChecks[1];

            foreach (GameObject go in gameObjects)
            {
                var deltaSqr = Vector3.SqrMagnitude(pos - go.transform.position);
                if (deltaSqr < minDistanceSqr)
                {
                    minDistanceSqr = deltaSqr;
                    target = go;
                }
            }
            return target;
        }

        /// <summary>
        /// Half-angle of the arrow-key search cone, in degrees. cos 60 = 0.5, so a candidate counts
        /// only if its direction lies within 60 degrees of the pressed arrow.
        /// </summary>
        float angleOfCheck = 60;
        /// <summary>
        /// Picks the nearest object in the current layer inside the cone around the input
        /// direction, measured from lastCheck. If none qualifies, the selection stays on lastCheck.
        /// Example: pressing Up with one candidate straight above at distance 2 and one 45 degrees
        /// off at distance 1.5 picks the second (dot 0.71 &gt; 0.5, and closer). One straight below
        /// (dot -1) is never chosen.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> ndcheck = inputLayerChecks[currentLayer];
            float verticalDot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float distance = float.MaxValue;
            GameObject target = null;
            foreach (GameObject go in ndcheck)
            {
                if (go != lastCheck)
                {
                    Vector3 dir = go.transform.position - lastCheck.transform.position;
                    // An object at the same position as lastCheck normalises to zero, giving a dot
                    // of 0, so it is never chosen.
                    Vector3 normalizedDir = Vector3.Normalize(dir);
                    float dotResult = Vector3.Dot(normalizedDir, inputDirection);
                    if (dotResult > verticalDot)
                    {
                        var deltaSqr = Vector3.SqrMagnitude(dir);
                        if (deltaSqr < distance)
                        {
                            distance = deltaSqr;
                            target = go;
                        }
                    }
                }
            }
            // On success the search origin moves to the new object, so repeated presses walk from
            // piece to piece.
            if (target != null)
            {
                lastCheck = target;
            }
            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Resets each object's Spine graphic material to the premultiplied-alpha skeleton shader,
        /// the same shader SetDefaultShader applies to a single object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
        public void ClearEvents()
        {
        }
    }
}
