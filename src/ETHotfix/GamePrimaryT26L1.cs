/*
 * Runs a three-round route puzzle on a UI panel. Each round places a random subset of eight star
 * buttons on one of three preset routes, flies the feidie object along that route as a
 * demonstration, then asks the player to retrace it by clicking or with arrow keys and Enter.
 * ShowTitle starts the flow after a four-second title. NextGame picks the round: it counts
 * gameLayer up to 3 in normal mode or plays one fixed round in PK mode, and each StartGame method
 * hands control to AfterGameInit once the demo ends. Every timed step goes through SDelayPlayer,
 * which Update advances only while not paused, and OnChoiceGame1 checks the growing
 * currentChoiceList against toShowList before returning to NextGame.
 */
using System;
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Random = UnityEngine.Random;
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class GamePrimaryT26L1 : GameBasePanel
    {
        /// <summary>
        /// Sound clip keys: the name clip played by ShowTitle, the introduction clip started and
        /// stopped around each round, and a clip for choice objects entering.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT26L1";
        private string gameIntroduceString = "PrimaryIntroduceT26L1";
        private string choiceObjectString = "T7L4ChoiceItem";


        public GameObject title;
        public GameObject gameContent;


        /// <summary>
        /// The single cursor used for highlighting; HightLightTarget always assigns it to
        /// currentCursor.
        /// </summary>
        public GameObject cursor1;

       

        public GameObject ox_spine;
        public GameObject particleArea;

        /// <summary>
        /// Queue of delayed actions; Start replaces any assigned instance, and Update feeds it
        /// frame time only while the game is not paused.
        /// </summary>
        public STimeStateTracker SDelayPlayer;

        /// <summary>
        /// The eight selectable stars; Start gathers them into the stars list in this order, and
        /// getRelaOnPosition keys its offsets on these references.
        /// </summary>
        public GameObject StarButton1;
        public GameObject StarButton2;
        public GameObject StarButton3;
        public GameObject StarButton4;
        public GameObject StarButton5;
        public GameObject StarButton6;
        public GameObject StarButton7;
        public GameObject StarButton8;

        /// <summary>
        /// feidie is the object flown between stars; luoman is placed beside it on a full correct
        /// answer.
        /// </summary>
        public GameObject feidie;
        public GameObject luxian;

        public GameObject luoman;


        /// <summary>
        /// Star positions for the routes: rote1 to rote3 serve layer 1, rote4 to rote6 layer 2, and
        /// rote7 to rote9 layer 3. A list's length sets how many of the eight stars take part.
        /// </summary>
        public List<Vector3> rote1;
        public List<Vector3> rote2;
        public List<Vector3> rote3;
        public List<Vector3> rote4;
        public List<Vector3> rote5;
        public List<Vector3> rote6;
        public List<Vector3> rote7;
        public List<Vector3> rote8;
        public List<Vector3> rote9;
        

        /// <summary>
        /// Star order after SetRandomStar; StartGame uses the first entries as the route.
        /// </summary>
        List<GameObject> stars;
        /// <summary>
        /// Dot objects indexed by step number along one path segment. A segment needing N steps
        /// uses indices 1 to N-1, so the list must cover the longest segment at signDis spacing.
        /// </summary>
        public List<GameObject> pathPoints;


        /// <summary>
        /// Spacing, in local units, between dots drawn along a path segment.
        /// </summary>
        public float signDis = 40;

        /// <summary>
        /// Divisor for flight time: moveTime is distance / moveSpeed * 0.5 seconds.
        /// </summary>
        public float moveSpeed = 150;
        

        private string introduceString = string.Empty;

        private Canvas canvas;
        private Action<bool> onpauseEvent;


        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch ();

        /// <summary>
        /// Seconds without a tip reset before Update calls DoTipContent.
        /// </summary>
        private float tipMaxTime = 10;
        private bool playPrologue = true;


        private int gameLayer;


        /// <summary>
        /// Recreated on each NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PKResult holds the PK outcome read on the second NextGame call; ReAnswer makes the next
        /// NextGame replay the current layer instead of advancing.
        /// </summary>
        private bool PKResult = false;
        private bool ReAnswer = false;

        /// <summary>
        /// tip enables the idle timer, doTip marks that the tip already fired, and tipCurrentTime
        /// counts seconds since the last reset.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0;


        /// <summary>
        /// Set on the first NextGame call in PK mode, so the second call reports the result instead
        /// of starting another round.
        /// </summary>
        private bool playedPK = false;

        /// <summary>
        /// The correct star order for the current round; StartGame sets it to the same list object
        /// as isRote.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// Stars visited in the current attempt, always starting with the route's first star.
        /// </summary>
        private List<GameObject> currentChoiceList = new List<GameObject>();
        
        private GameObject currentChoiceTarget = null;


        private GameObject currentCursor;
        private Dictionary<GameObject, GameObject> starLights;
        private List<GameObject> tempPoints;
        
        /// <summary>
        /// Index of the segment's start star in isRote during the demo; MoveNext advances it once
        /// per segment.
        /// </summary>
        private int moveID = 0;
        private Action moveCallback;
        /// <summary>
        /// The route chosen for this round, one of rote1 to rote9.
        /// </summary>
        private List<Vector3> currentAnswerList;
        
        /// <summary>
        /// Stars used in this round, in route order; index 0 is the start star.
        /// </summary>
        private List<GameObject> isRote;


        private int currentLayer = -1;
        /// <summary>
        /// Half-angle in degrees of the cone in which arrow keys search for the next star; 70 gives
        /// a dot threshold of cos 70° ≈ 0.342.
        /// </summary>
        private float angleOfCheck = 70;
        /// <summary>
        /// Keyboard-navigable objects grouped by layer id; every round puts its stars in layer 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Object the keyboard cursor rests on; arrow searches measure directions from it.
        /// </summary>
        private GameObject lastCheck;


        private bool isPrologue = false;
        private bool isReIntroduce = false;
        /// <summary>
        /// Seconds since the last repeat of introduceString while isReIntroduce is set.
        /// </summary>
        private float reIntroduceTime = 0;

        private bool isGameStart = false;
        private bool canChoice = false;

        /// <summary>
        /// Round played in PK mode: 1 and 2 select layers 1 and 2, and any other value selects
        /// layer 3. IsPKMode overwrites it from PkQuestionMgr.
        /// </summary>
        private int pkRound = 3;
        private bool isPKModel = false;

        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject, so later
        /// calls reuse that position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Registers a click on the star's child named xingqiu. The click is ignored while paused,
        /// while choice is disabled, or during the prologue. Otherwise it records the star as
        /// lastCheck and as the current target, moves the cursor there, blocks input, and after 0.2
        /// s runs the same OnChoiceGame1 path that Enter uses.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.transform.Find("xingqiu").gameObject.AddClickEvent().OnClick(
                () =>
                {
                    bool notCanPlay = false;
                    if (isPause)
                    {
                        notCanPlay = true;
                    }

                    if (!canChoice)
                    {
                        notCanPlay = true;
                    }

                    if (notCanPlay)
                    {
                        return;
                    }

                    if (isPrologue) return;


                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                    lastCheck = g;
                    currentChoiceTarget = g;
                    HightLightTarget(g, false);
                    // Input is blocked before the delay, so a second click within the 0.2 s cannot
                    // queue another move.
                    SetCannotChoice();
                    SDelayPlayer.DelayDo(()=>OnChoiceGame1(g),0.2f);
                   
                }
            );
        }


        /// <summary>
        /// Plays the introduction clip; StopSoundDetal stops the same key.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }


        /// <summary>
        /// Finds and caches the nearest ancestor carrying a Canvas, starting from the parent. The
        /// loop has no other exit, so the panel must sit under a Canvas.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform temp = gameObject.transform.parent;
                while (true)
                {
                    if (temp.GetComponent<Canvas>() != null) break;
                    temp = temp.transform.parent;
                }

                canvas = temp.GetComponent<Canvas>();
                return canvas;
            }

            return canvas;
        }


        /// <summary>
        /// Sizes the rect to the screen in canvas units: a 1920x1080 screen with scaleFactor 2
        /// gives a sizeDelta of 960x540.
        /// </summary>
        void FullScreenTarget(GameObject g) 
        {
            RectTransform rt = g.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2 (Screen.width, Screen.height) / getCanvas().scaleFactor;
        }


        protected override void Start()
        {
            stars = new List<GameObject>()
            {
                StarButton1,
                StarButton2,
                StarButton3,
                StarButton4,
                StarButton5,
                StarButton6,
                StarButton7,
                StarButton8
            };


            starLights = new Dictionary<GameObject, GameObject>();


            // Each star's faguang child is its glow; it is stored in starLights and hidden. Every
            // star also gets its click handler and starts inactive, so StartGame can reveal stars
            // one by one.
            foreach (var VARIABLE in stars)
            {
                var makeLight = VARIABLE.transform.Find("faguang").gameObject;
                starLights.Add(VARIABLE,makeLight);
                makeLight.SetActive(false);
                AddClickEvent(VARIABLE);
            }

            foreach (var VARIABLE in stars)
            {
                VARIABLE.SetActive(false);
            }


            // Must exist before ShowTitle schedules the title delay below.
            SDelayPlayer = new STimeStateTracker();

            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError ("particleArea.GetComponent<MaskArea2> () == null");
            }


            // Assigns custom shaders to the correct and wrong marks of ox_spine through their
            // Image materials.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find ("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find ("UI/drawCuo");

            // Pausing freezes Unity time by setting timeScale to 0; resuming restores it to 1.
            onpauseEvent = (ispause) =>
            {
                if (ispause)
                {
                    UnityEngine.Time.timeScale = 0;
                }
                else
                {
                    UnityEngine.Time.timeScale = 1;
                }
            };
            RegisterGetPauseEvent(onpauseEvent);


            base.Start();


            // InitLayerChecks gives an empty lookup before any round adds targets. IsPKMode must
            // run before ShowTitle because NextGame reads isPKModel and pkRound.
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }


        /// <summary>
        /// Sets one Spine graphic back to the premultiplied-alpha skeleton shader; the object must
        /// carry a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader =
                Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }


        /// <summary>
        /// Shows the title with background music and the name clip. After 4 s the content appears
        /// and NextGame starts the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2",true, 0.48f);

            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            SDelayPlayer.DelayDo(()=> {
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
                title.SetActive(false);
            },4f);
        }


        public void InitAllGameStates()
        {
        }


        /// <summary>
        /// Round dispatcher called after the title, after each win and after each wrong answer. A
        /// pending ReAnswer takes precedence and replays the current layer. In PK mode the first
        /// call plays the round chosen by pkRound, and the second hands Win or Lose to
        /// PkQuestionMgr. Otherwise gameLayer advances through 1, 2 and 3, and a fourth call ends
        /// with GameOverSendScore.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;

            remapCursor = new Dictionary<GameObject, GameObject>();

            // If the idle tip timer is running, it restarts from zero.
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
        /// Replays the current layer after a wrong answer without a new demo. It destroys the dot
        /// copies from the last attempt, replays the introduction, and re-enables input. It then
        /// re-enters AfterGameInit with continueGame true, so the cursor returns to
        /// currentChoiceTarget.
        /// </summary>
        public void RestartGame()
        {
            if (tempPoints != null)
            {
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    Destroy(tempPoints[i]);
                }
            }
            tempPoints = new List<GameObject>();
            
            PlaySoundDetal();

            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the cursor onto the target, offsets it by (100, -100) in local units, starts its
        /// animation and lights only this star's glow. The target must be one of the stars because
        /// starLights is indexed by it, and SetAsLastSibling draws it above its siblings.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            
            
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentCursor.transform.localPosition += new Vector3(100, -100, 0);
            
            HightLightStar(currentChoiceTarget);
        }

        public void HightLightStar(GameObject g)
        {
            foreach (var VARIABLE in starLights.Values)
            {
                VARIABLE.SetActive(false);
            }
            starLights[g].SetActive(true);
        }

        /// <summary>
        /// Parks feidie, idling, on the first star of the attempt, using the same per-star offset
        /// as the path animations.
        /// </summary>
        public void DoGameProgress()
        {
            feidie.transform.position = currentChoiceList[0].transform.position;
            feidie.transform.localPosition += getRelaOnPosition(currentChoiceList[0]);;
            feidie.SetActive(true);
            feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
        }

        /// <summary>
        /// Readies input for a round: it places feidie on the start star, restarts the tip timer
        /// and picks the cursor target. On a fresh round lastCheck is the start star, and the
        /// default target is the check target nearest to it by Chebyshev distance. On a replay the
        /// previous currentChoiceTarget is kept. The three layer branches behave alike, and input
        /// is enabled last.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    lastCheck = toShowList[0];
                    GameObject defaultt = GetNearestCheckTarget(toShowList[0]);
                    SetDefaultInputObject(defaultt);
                    HightLightTarget(defaultt, false);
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
                    lastCheck = toShowList[0];
                    GameObject defaultt = GetNearestCheckTarget(toShowList[0]);
                    SetDefaultInputObject(defaultt);
                    HightLightTarget(defaultt, false);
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
                    lastCheck = toShowList[0];
                    GameObject defaultt = GetNearestCheckTarget(toShowList[0]);
                    SetDefaultInputObject(defaultt);
                    HightLightTarget(defaultt, false);
                }
                else 
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
                

            SetCanChoice();
        }


        /// <summary>
        /// Shuffles the given objects into toShowList, then moves them so the i-th shuffled object
        /// takes the i-th original position. The argument list is emptied in the process.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> dpn = new List<Vector3>();
            
            foreach (var gameObject in gameObjects)
            {
                dpn.Add(gameObject.transform.position);
            }

            toShowList = new List<GameObject>();
            // j is decremented and incremented on each pass, so it stays 0 and the loop runs until
            // gameObjects is empty; i tracks the remaining count as Random.Range's exclusive upper
            // bound.
            for (int i = gameObjects.Count, j = 0; j < gameObjects.Count; i--, j--, j++)
            {
                int index = Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < dpn.Count; i++)
            {
                toShowList[i].transform.position = dpn[i];
            }
        }

        /// <summary>
        /// Local position for luoman, offset from feidie's current position.
        /// </summary>
        public Vector3 getLumanLocalPosition()
        {
            return feidie.transform.localPosition + new Vector3(27.9f,-40.1f,0f);
        }


        private void prologue()
        {
        }


        /// <summary>
        /// Picks one of three routes for the current layer with equal chance, since integer
        /// Random.Range excludes 3. Any layer other than 1 or 2 uses rote7 to rote9.
        /// </summary>
        public void SetRandomAnswerList()
        {
            int index = Random.Range(0,3);
            
            if (gameLayer == 1)
            {
                if (index == 0)
                {
                    currentAnswerList = rote1;
                }
                else if (index == 1)
                {
                    currentAnswerList = rote2;
                }
                else
                {
                    currentAnswerList = rote3;
                }
            }
            else if (gameLayer == 2)
            {
                if (index == 0)
                {
                    currentAnswerList = rote4;
                }
                else if (index == 1)
                {
                    currentAnswerList = rote5;
                }
                else
                {
                    currentAnswerList = rote6;
                }
            }
            else
            {
                if (index == 0)
                {
                    currentAnswerList = rote7;
                }
                else if (index == 1)
                {
                    currentAnswerList = rote8;
                }
                else
                {
                    currentAnswerList = rote9;
                }
            }
        }

        /// <summary>
        /// Swaps each of the first six slots with a random slot among all eight, so the star order
        /// used by StartGame changes each round. The last two slots change only when an earlier
        /// slot's random index lands on them.
        /// </summary>
        public void SetRandomStar()
        {
            for (int i = 0; i < 6; i++)
            {
                int index = UnityEngine.Random.Range(0, stars.Count);
                var temp = stars[index];
                stars[index] = stars[i];
                stars[i] = temp;
            }
        }

        /// <summary>
        /// Hides the pooled dot objects; the scaled copies in tempPoints stay visible.
        /// </summary>
        public void HideMovePaths()
        {
            for (int i = 0; i < pathPoints.Count; i++)
            {
                pathPoints[i].SetActive(false);
            }
        }

        /// <summary>
        /// Offset added to a star's position when placing feidie on it. StarButton1 to StarButton7
        /// each have their own value, and any other object, StarButton8 included, gets the last
        /// one.
        /// </summary>
        public Vector3 getRelaOnPosition(GameObject g)
        {
            if (g == StarButton1)
            {
                return new Vector3(-1.9f,98.8f,0f);
            }

            if (g == StarButton2)
            {
                return new Vector3(-12f,69.9f,0f);
            }
            
            if (g == StarButton3)
            {
                return new Vector3(-27f,97f,0f);
            }
            
            if (g == StarButton4)
            {
                return new Vector3(-18f,60f,0f);
            }
            
            if (g == StarButton5)
            {
                return new Vector3(-16f,52f,0f);
            }
            
            if (g == StarButton6)
            {
                return new Vector3(-24f,71f,0f);
            }
            
            if (g == StarButton7)
            {
                return new Vector3(-31f,86f,0f);
            }
            
            return new Vector3(-28f,76,0f);
            
        }

        /// <summary>
        /// Animates one player move from startStar to endStar: dots appear every 0.05 s, then
        /// feidie flies with an OutQuad ease, then the flight sound stops and the callback runs.
        /// Unlike MoveNext, each dot is also copied at double scale into tempPoints, so the drawn
        /// path stays after the pooled dots are hidden.
        /// </summary>
        private void PlaySingleMovePath(GameObject startStar, GameObject endStar, Action callback)
        {
            HideMovePaths();
            
            Vector3 startPoint = startStar.transform.localPosition;
            Vector3 relaOnStartPoint = getRelaOnPosition(startStar);
            Vector3 endPoint = endStar.transform.localPosition;
            Vector3 relaOnEndPoint = getRelaOnPosition(endStar);

            var magic = Vector3.Magnitude(startPoint - endPoint);

            // Number of steps at signDis spacing: a 200-unit segment with signDis 40 gives 5, so
            // dots go at 20%, 40%, 60% and 80% of the way and show from 0.05 to 0.2 s.
            int count = (int)(magic / signDis);

            int d = 1;
            for (d = 1; d < count; d++)
            {
                // The loop variable is copied so each delayed lambda keeps its own index and
                // position.
                int tempID = d;
                Vector3 inPoint = Vector3.Lerp(startPoint, endPoint, d * 1f / count);
                SDelayPlayer.DelayDo(() =>
                {
                    var g = pathPoints[tempID];
                    g.SetActive(true);
                    g.transform.localPosition = inPoint;

                    var instanceObject = UnityEngine.Object.Instantiate(g);
                    instanceObject.transform.parent = g.transform.parent;
                    instanceObject.transform.SetSiblingIndex(g.transform.GetSiblingIndex());
                    instanceObject.transform.localPosition = inPoint;
                    instanceObject.transform.localScale = new Vector3(2,2,2);
                    tempPoints.Add(instanceObject);
                }, tempID * 0.05f);
            }

            // d ends as the larger of count and 1, so the flight starts one step after the last
            // dot. With count 5 that is 0.25 s; for a segment shorter than 2 * signDis it starts
            // at 0.05 s.
            float tempTime = d * 0.05f;
            
            
            // For the 200-unit example with moveSpeed 150 this is 200 / 150 * 0.5 ≈ 0.67 s.
            float moveTime = magic / moveSpeed * 0.5f;

            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L1FeidieFei", true);
                
                feidie.SetActive(true);
                feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
                feidie.transform.localPosition = startPoint + relaOnStartPoint;
                feidie.transform.DOLocalMove(endPoint + relaOnEndPoint, moveTime).SetEase(Ease.OutQuad);
            }, tempTime);

            // Runs when the tween's duration has elapsed, so the callback sees feidie at endStar.
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T26L1FeidieFei");
                
                HideMovePaths();
                callback();
            }, tempTime + moveTime);
        }

        /// <summary>
        /// Starts the demonstration from the first star of isRote; the callback runs once, after
        /// the last segment.
        /// </summary>
        public void PlayMovePath(Action callBack)
        {
            moveID = 0;
            moveCallback = callBack;
            MoveNext();
        }

        /// <summary>
        /// Plays the segment from moveID to moveID + 1 with the same timing as PlaySingleMovePath,
        /// but without copies, then schedules itself for the next segment. isRote needs at least
        /// two stars. With four stars the segments are 0→1, 1→2 and 2→3; after the third, moveID is
        /// 3, no longer below 3, so feidie is hidden and moveCallback runs.
        /// </summary>
        public void MoveNext()
        {
            HideMovePaths();

            Vector3 startPoint = isRote[moveID].transform.localPosition;
            Vector3 relaOnStartPoint = getRelaOnPosition(isRote[moveID]);
            
            Vector3 endPoint = isRote[moveID + 1].transform.localPosition;
            Vector3 relaOnEndPoint = getRelaOnPosition(isRote[moveID + 1]);

            var magic = Vector3.Magnitude(startPoint - endPoint);

            int count = (int)(magic / signDis);

            int d = 1;
            for (d = 1; d < count; d++)
            {
                int tempID = d;
                Vector3 inPoint = Vector3.Lerp(startPoint, endPoint, d * 1f / count);
                SDelayPlayer.DelayDo(() =>
                {
                    var g = pathPoints[tempID];
                    g.SetActive(true);
                    g.transform.localPosition = inPoint;
                }, tempID * 0.05f);
            }

            float tempTime = d * 0.05f;
            
            
            float moveTime = magic / moveSpeed * 0.5f;

            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L1FeidieFei", true);
                
                feidie.SetActive(true);
                feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
                feidie.transform.localPosition = startPoint + relaOnStartPoint;
                feidie.transform.DOLocalMove(endPoint + relaOnEndPoint, moveTime).SetEase(Ease.OutQuad);
            }, tempTime);


            // moveID advances now, before the delayed call, so the recursive call reads the next
            // segment.
            moveID += 1;
            if (moveID < isRote.Count - 1)
            {
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T26L1FeidieFei");
                    MoveNext();
                }, tempTime + moveTime);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T26L1FeidieFei");
                    
                    HideMovePaths();
                    feidie.SetActive(false);
                    moveCallback();
                }, tempTime + moveTime);
            }
        }

        /// <summary>
        /// Sets up layer 1. It destroys the previous round's dot copies, picks a route and a star
        /// order, moves feidie and luoman off-screen, and places the first route-length stars on
        /// the route while pushing the rest to float.MaxValue. The stars then appear at 0.5 s
        /// intervals, each switching to its idle clip 0.5 s after its entrance.
        /// </summary>
        public void StartGame1()
        {
            if (tempPoints != null)
            {
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    Destroy(tempPoints[i]);
                }
            }
            tempPoints = new List<GameObject>();
            
            SetRandomAnswerList();
            SetRandomStar();
            
            
            luoman.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            feidie.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            
            
            isRote = new List<GameObject>();
            for (int i = 0; i < stars.Count; i++)
            {
                if (currentAnswerList.Count > i)
                {
                    stars[i].transform.localPosition = currentAnswerList[i];
                    isRote.Add(stars[i]);
                }
                else
                {
                    stars[i].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                }
            }

            // a ends at 0.5 s times the number of route stars, which is when the demo flight below
            // starts.
            var a = 0f;
            for (int i = 0; i < isRote.Count; i++)
            {
                int id = i;
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].SetActive(true);
                    isRote[id].GetComponent<Animator>().enabled = true;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T26L1XingqiuChuxian");
                    isRote[id].GetComponent<Animator>().Play("ruchang");
                }, a);
                
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].GetComponent<Animator>().Play("xingqiu");
                }, a+0.5f);

                a += 0.5f;
            }


            // feidie plays its entrance at the start star now and switches to its idle loop after
            // 0.5 s.
            feidie.SetActive(true);
            feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
            SDelayPlayer.DelayDo(() =>
            {
                feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
            },0.5f);
            feidie.transform.position = isRote[0].transform.position;
            feidie.transform.localPosition += getRelaOnPosition(isRote[0]);
            
            
            // When the demo ends, the stars become layer 1 check targets, toShowList becomes
            // isRote itself, and the introduction plays. One second later the attempt starts with
            // only the first star in currentChoiceList.
            SDelayPlayer.DelayDo(() =>
            {
                PlayMovePath(() =>
                {
                    InitLayerChecks();

                    List<GameObject> hehe = new List<GameObject>();
                    hehe.AddRange(isRote.ToArray());
                    toShowList = isRote;
                    
                    AddCheckTargets(hehe, 1);
                    SetDefaultInputObject(hehe[0]);
                    isReIntroduce = false;
                    PauseTip();
                    PlaySoundDetal();

                    var c = 0f;
                    c = 1f;
                    SDelayPlayer.DelayDo(() =>
                    {
                        currentChoiceList = new List<GameObject>();
                        currentChoiceList.Add(toShowList[0]);
                        AfterGameInit(1);
                    }, c);
                });
            }, a);
        }

        /// <summary>
        /// Same sequence as StartGame1, ending in AfterGameInit(2); the route comes from rote4 to
        /// rote6 because gameLayer is 2.
        /// </summary>
        public void StartGame2()
        {
            if (tempPoints != null)
            {
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    Destroy(tempPoints[i]);
                }
            }
            tempPoints = new List<GameObject>();
            
            SetRandomAnswerList();
            SetRandomStar();
            
            luoman.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            feidie.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            
            
            isRote = new List<GameObject>();
            for (int i = 0; i < stars.Count; i++)
            {
                if (currentAnswerList.Count > i)
                {
                    stars[i].transform.localPosition = currentAnswerList[i];
                    isRote.Add(stars[i]);
                }
                else
                {
                    stars[i].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                }
            }


            var a = 0f;
            for (int i = 0; i < isRote.Count; i++)
            {
                int id = i;
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].SetActive(true);
                    isRote[id].GetComponent<Animator>().enabled = true;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T26L1XingqiuChuxian");
                    isRote[id].GetComponent<Animator>().Play("ruchang");
                }, a);
                
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].GetComponent<Animator>().Play("xingqiu");
                }, a+0.5f);

                a += 0.5f;
            }


            feidie.SetActive(true);
            feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
            SDelayPlayer.DelayDo(() =>
            {
                feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
            },0.5f);
            feidie.transform.position = isRote[0].transform.position;
            feidie.transform.localPosition += getRelaOnPosition(isRote[0]);
          

            SDelayPlayer.DelayDo(() =>
            {
                PlayMovePath(() =>
                {
                    InitLayerChecks();

                    List<GameObject> hehe = new List<GameObject>();
                    hehe.AddRange(isRote.ToArray());
                    toShowList = isRote;
                    
                    AddCheckTargets(hehe, 1);
                    SetDefaultInputObject(hehe[0]);
                    isReIntroduce = false;
                    PauseTip();
                    PlaySoundDetal();
                    
                    var c = 0f;
                    c = 1f;
                    SDelayPlayer.DelayDo(() =>
                    {
                        currentChoiceList = new List<GameObject>();
                        currentChoiceList.Add(toShowList[0]);
                        AfterGameInit(2);
                    }, c);
                });
            }, a);
        }

        /// <summary>
        /// Same sequence as StartGame1, ending in AfterGameInit(3); the route comes from rote7 to
        /// rote9.
        /// </summary>
        public void StartGame3()
        {
            if (tempPoints != null)
            {
                for (int i = 0; i < tempPoints.Count; i++)
                {
                    Destroy(tempPoints[i]);
                }
            }
            tempPoints = new List<GameObject>();
            
                        
            SetRandomAnswerList();
            SetRandomStar();
            
            luoman.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            feidie.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            
            
            isRote = new List<GameObject>();
            for (int i = 0; i < stars.Count; i++)
            {
                if (currentAnswerList.Count > i)
                {
                    stars[i].transform.localPosition = currentAnswerList[i];
                    isRote.Add(stars[i]);
                }
                else
                {
                    stars[i].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                }
            }
            

            var a = 0f;
            for (int i = 0; i < isRote.Count; i++)
            {
                int id = i;
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].SetActive(true);
                    isRote[id].GetComponent<Animator>().enabled = true;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T26L1XingqiuChuxian");
                    isRote[id].GetComponent<Animator>().Play("ruchang");
                }, a);
                
                SDelayPlayer.DelayDo(() =>
                {
                    isRote[id].GetComponent<Animator>().Play("xingqiu");
                }, a+0.5f);

                a += 0.5f;
            }


            feidie.SetActive(true);
            feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
            SDelayPlayer.DelayDo(() =>
            {
                feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daiji",true);
            },0.5f);
            feidie.transform.position = isRote[0].transform.position;
            feidie.transform.localPosition += getRelaOnPosition(isRote[0]);

            
            SDelayPlayer.DelayDo(() =>
            {
                PlayMovePath(() =>
                {
                    InitLayerChecks();

                    List<GameObject> hehe = new List<GameObject>();
                    hehe.AddRange(isRote.ToArray());
                    toShowList = isRote;
                    
                    AddCheckTargets(hehe, 1);
                    SetDefaultInputObject(hehe[0]);
                    isReIntroduce = false;
                    PauseTip();
                    PlaySoundDetal();
                    
                    var c = 0f;
                    c = 1f;
                    SDelayPlayer.DelayDo(() =>
                    {
                        currentChoiceList = new List<GameObject>();
                        currentChoiceList.Add(toShowList[0]);
                        AfterGameInit(3);
                    }, c);
                });
            }, a);
            
        }



        /// <summary>
        /// While paused, hides the cursor and returns before SDelayPlayer.Update, so every delayed
        /// step freezes. On resume the cursor reappears with its animation restarted.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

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


            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue) return;

            if (isGameStart)
            {
                // timerCount accumulates play time once the first round has started.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;

                    // Subtracting 10 instead of zeroing keeps the overshoot, so repeats stay 10 s
                    // apart.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            if (canChoice)
            {
                // Arrow presses in one frame add up, so Up and Right together search along the
                // diagonal once GetNextInputObject normalizes the vector.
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
                    // If no star lies in the cone, the current star comes back, so the cursor
                    // stays put while the select sound still plays.
                    GameObject currentCheck = GetNextInputObject(dir);
                    currentChoiceTarget = currentCheck;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(currentCheck);
                }

                // Enter confirms the highlighted star through the same OnChoiceGame1 path as a
                // click, without the 0.2 s delay.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    //停止任何可能的提示
                    OnChoiceGame1(currentChoiceTarget);
                }
            }


            // The tip fires once tipMaxTime passes with tips enabled; doTip then stops the count
            // until ReTip or PauseTip resets it.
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
        /// Stops the idle tip timer and clears any tip on show; ReTip must be called to start
        /// counting again.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }


        /// <summary>
        /// Restarts the idle tip timer from zero and enables it.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Handles a confirmed star. A star already in this attempt re-enables input with no move.
        /// Otherwise it is appended, feidie flies to it from the previous star, and the list is
        /// checked as a prefix of toShowList. A full match wins the round, a partial match counts a
        /// correct step and re-enables input, and any mismatch calls OnAnswerError. For example,
        /// route A, B, C, D with choices A, B, D fails at index 2.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            if (currentChoiceList.Contains(currentChoiceTarget))
            {
                Debug.Log("播放 嘟 的语音");
                SetCanChoice();
            }
            else
            {
                currentChoiceList.Add(currentChoiceTarget);

                // The previous star and the newly added one; the list always holds the start star
                // first, so Count-2 is a valid index.
                PlaySingleMovePath(currentChoiceList[currentChoiceList.Count-2],currentChoiceList[currentChoiceList.Count-1],() =>
                {
                    bool allCorrect = true;

                    for (int i = 0; i < currentChoiceList.Count; i++)
                    {
                        if (currentChoiceList[i] == toShowList[i])
                        {
                            continue;
                        }
                        else
                        {
                            allCorrect = false;
                            break;
                        }
                    }

                    if (allCorrect)
                    {
                        // Only matching every route star wins; a shorter matching prefix lets the
                        // player continue.
                        if (currentChoiceList.Count == toShowList.Count)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T26L1JiqirenShengli");
                            luoman.SetActive(true);
                            luoman.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"huanhu",true);
                            luoman.transform.localPosition = getLumanLocalPosition();
                            foreach (var VARIABLE in stars)
                            {
                                VARIABLE.GetComponent<Animator>().enabled = false;
                            }
                            OnAnswerCorrect();
                        }
                        else
                        {
                            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                            currectCount++;
                            SetCanChoice();
                        }
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T26L1Cuowu");
                        feidie.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"huidacuowu",false);
                        OnAnswerError();
                    }
                });
                // Input stays blocked until the flight's callback decides the result.
                SetCannotChoice();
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
        /// Hides the cursor and every glow. currentCursor is set to null so Update does not show
        /// the cursor again on resume.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;

            foreach (var VARIABLE in starLights.Values )
            {
                VARIABLE.SetActive(false);
            }
        }

        /// <summary>
        /// Ends a round as won. It stops the introduction and cursor, and records PKResult in PK
        /// mode or counts a correct answer otherwise. It plays the correct sound and ox_spine's dui
        /// animation at once, then calls NextGame after 1.5 s plus 1 s.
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

            var loadTime = 0f;
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () => { ox_spine.GetComponent<Animator>().Play("dui"); });
            }, loadTime);

            var showing = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                // (gameLayer + 1) <= 3 holds for layers 1 and 2 only.
                if ((gameLayer + 1) <= 3)
                {
                    if (!isPKModel)
                    {
                        DoGameFadeOut();
                    }
                }



                var delayNext = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    // Before moving on from layer 1 or 2, every star is hidden and the rotation of
                    // each of its transforms is reset for the next round.
                    if (gameLayer < 3)
                    {
                        foreach (var VARIABLE in stars)
                        {
                            VARIABLE.SetActive(false);
                            var childs = VARIABLE.GetComponentsInChildren<Transform>();
                            foreach (var VARIABLE2 in childs)
                            {
                                VARIABLE2.rotation = Quaternion.identity;
                            }
                        }
                    }
                    
                    NextGame();
                }, delayNext);
            }, loadTime + showing);
        }

        public void DoGameFadeOut()
        {
        }


        /// <summary>
        /// Ends an attempt as wrong and resets the choices to the start star. Outside PK mode it
        /// counts an error and sets ReAnswer, so NextGame replays the layer; in PK mode it records
        /// a loss. NextGame runs after 1 s, or 2 s in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            currentChoiceList.Clear();
            currentChoiceList.Add(toShowList[0]);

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
            DoAndDelayShowGameObject(ox_spine, () => { ox_spine.GetComponent<Animator>().Play("cuo"); });
            var doGap = 1f;
            if (isPKModel)
            {
                doGap = 2f;
            }

            SDelayPlayer.DelayDo(() => { NextGame(); }, doGap);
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
        /// canChoice gates both clicks in AddClickEvent and keyboard input in Update.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Resets a Spine graphic to its setup pose and clears all tracks, but only when its
        /// skeleton is loaded.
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
        /// Only the Pk play mode returns true, and it then reads pkRound from PkQuestionMgr;
        /// Review, DayTask, DayTaskRestart and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool isTest = false;

            if (!isTest)
            {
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
                }
            }
            else
            {
                pkRound = 3;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Stores g's first local position, then passes it with the action to a new DelayPlayer
        /// component added to g on every call.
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

            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to g on every call and passes only the action, with no stored
        /// position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// DOTween.KillAll stops every active tween, not only this panel's. The pause callback is
        /// then unregistered and pending delayed actions are stopped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            DOTween.KillAll();


            OtherEx.Clear();


            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }


        /// <summary>
        /// Discards every layer's targets; called at Start and after each demo, before the new
        /// stars are added.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }


        //添加检查物体，并指定物体层
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and skips objects already in it, so repeated adds
        /// leave a single entry.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> curlayer = inputLayerChecks[layer];
            if (!curlayer.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        //删除检查物体
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that contains it only.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }


        // 计算曼哈顿距离
        private float ManhatunDistance(Vector3 dir)
        {
            // For dir (3, -4, 0) this is 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        //计算切比雪夫距离
        private float ChebyshevDistance(Vector3 dir)
        {
            // For dir (3, -4, 0) this is 4, the largest absolute component.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }


        /// <summary>
        /// For right and left, returns the layer object with the largest or smallest x, with ties
        /// keeping the earliest entry. Directions other than the four axis vectors return null, and
        /// the layer must exist and be non-empty.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> checkList = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float maxx = checkList[0].transform.position.x;
                GameObject temp = checkList[0];

                for (int i = 0; i < checkList.Count; i++)
                {
                    float cuur = checkList[i].transform.position.x;
                    if (cuur > maxx)
                    {
                        maxx = cuur;
                        temp = checkList[i];
                    }
                }

                return temp;
            }

            if (dir == Vector3.left)
            {
                float minn = checkList[0].transform.position.x;
                GameObject temp = checkList[0];

                for (int i = 0; i < checkList.Count; i++)
                {
                    float cuur = checkList[i].transform.position.x;
                    if (cuur < minn)
                    {
                        minn = cuur;
                        temp = checkList[i];
                    }
                }

                return temp;
            }

            if (dir == Vector3.up)
            {
                float maxx = checkList[0].transform.position.y;
                GameObject temp = checkList[0];

                for (int i = 0; i < checkList.Count; i++)
                {
                    float cuur = checkList[i].transform.position.y;
                    if (cuur < maxx)
                    {
                        maxx = cuur;
                        temp = checkList[i];
                    }
                }

                return temp;
            }

            if (dir == Vector3.down)
            {
                float minn = checkList[0].transform.position.y;
                GameObject temp = checkList[0];

                for (int i = 0; i < checkList.Count; i++)
                {
                    float cuur = checkList[i].transform.position.y;
                    if (cuur > minn)
                    {
                        minn = cuur;
                        temp = checkList[i];
                    }
                }

                return temp;
            }

            return null;
        }


        /// <summary>
        /// Ignores its argument and measures from lastCheck. It returns the other object in
        /// currentLayer with the smallest Chebyshev distance, or null when the layer holds one
        /// object. currentLayer must already be set by SetDefaultInputObject.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> checkList = inputLayerChecks[currentLayer];

            float nearestDis = float.MaxValue;
            GameObject nearestGameObject = null;

            if (checkList.Count == 1)
            {
                nearestGameObject = null;
            }
            else
            {
                foreach (var check in checkList)
                {
                    if (check != lastCheck)
                    {
                        Vector3 dir = check.transform.position - lastCheck.transform.position;

                        var dis = ChebyshevDistance(dir);
                        if (dis < nearestDis)
                        {
                            nearestDis = dis;
                            nearestGameObject = check;
                        }
                    }
                }
            }

            return nearestGameObject;
        }


        /// <summary>
        /// Sets currentLayer and lastCheck from the first layer holding g; if no layer holds it
        /// they stay unchanged. currentChoiceTarget is set either way.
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
        /// Moves the selection to the object nearest lastCheck, highlights it and drops the given
        /// object from the check lists. If nothing is found, nothing else changes and null is
        /// returned.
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
        /// Returns the nearest object in layer 1 by squared distance; if center itself is in layer
        /// 1, it is returned at distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPosition = center.transform.position;

            float nearsetInLayer = float.MaxValue;

            GameObject re = null;

            List<GameObject> checkLayer = inputLayerChecks[1];

            foreach (var VARIABLE in checkLayer)
            {
                float currentDis = Vector3.SqrMagnitude(centerPosition - VARIABLE.transform.position);
                if (currentDis < nearsetInLayer)
                {
                    nearsetInLayer = currentDis;
                    re = VARIABLE;
                }
            }

            return re;
        }


        /// <summary>
        /// Picks the next object for an arrow direction: the nearest object, by squared distance,
        /// whose direction from lastCheck lies within angleOfCheck of the input. For example, with
        /// Right pressed and stars at (100, 20) and (50, 80) from lastCheck, the second is about
        /// 58° off (dot ≈ 0.53). It is still inside the cone and wins as nearer, squared 8900
        /// against 10400. lastCheck is updated only on a match, and it is what the method returns.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> checkLayer = inputLayerChecks[currentLayer];

            float maxdis = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float nearsetInLayer = float.MaxValue;

            GameObject re = null;

            foreach (var VARIABLE in checkLayer)
            {
                if (VARIABLE != lastCheck)
                {
                    Vector3 dir = VARIABLE.transform.position - lastCheck.transform.position;
                    Vector3 stardir = Vector3.Normalize(dir);
                    float dot = Vector3.Dot(stardir, inputDirection);
                    if (dot > maxdis)
                    {
                        float currentDis = Vector3.SqrMagnitude(dir);
                        if (currentDis < nearsetInLayer)
                        {
                            nearsetInLayer = currentDis;
                            re = VARIABLE;
                        }
                    }
                }
            }

            if (re != null)
            {
                lastCheck = re;
            }

            return lastCheck;
        }


        /// <summary>
        /// Deactivates each given object.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var VARIABLE in gameObjects)
            {
                VARIABLE.SetActive(false);
            }
        }


        /// <summary>
        /// Sets each object's Spine graphic back to the premultiplied-alpha skeleton shader; each
        /// must carry a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var VARIABLE in gameObjects)
            {
                VARIABLE.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        

           public void ClearEvents()
           {
           }
    }
}
