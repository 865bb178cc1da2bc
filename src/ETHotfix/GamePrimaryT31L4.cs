/*
 * Runs a three-round timed mining game on a UI panel. Each round scatters rocks, gold and crystals
 * over a Poisson-disc point layout, and the player presses Enter (or Space when there is no
 * InputMgr) to send the rope out; each item carries its score in its GameObject name. Start sets
 * up pause handling and PK detection, then ShowTitle hands control to NextGame, which picks
 * StartGame1, 2 or 3 from gameLayer or from the PK round. Each StartGame builds its layout through
 * the matching InitGameNState into the shared game1 lists, and AfterGameInit opens input once a
 * count-in popup has closed. Update drives the delay tracker, the 40-second countdown and the tip
 * timer. GetDiamonds or OnTimeOver end a round through OnAnswerCorrect or OnAnswerError, and both
 * of those lead back into NextGame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Solraro;
using Debug = UnityEngine.Debug;


namespace  ETHotfix
{
    /// <summary>
    /// Game panel for this level. Pause registration, tip flags, score counters and
    /// GameOverSendScore are used here without being declared in this class, so they come from
    /// GameBasePanel.
    /// </summary>
    public class GamePrimaryT31L4 : GameBasePanel
    {
        #region public define
        /// <summary>
        /// Visible only during the 4-second title phase in ShowTitle, which then hides it and
        /// switches on gameContent.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Must have child Images named dui and cuo, which get their shaders in Start. Its Animator
        /// must have dui and cuo states, played after a passed or a failed round.
        /// </summary>
        public GameObject ox_spine;
        /// <summary>
        /// Start only checks it for a MaskArea2 component; a missing one is logged as an error and
        /// play goes on.
        /// </summary>
        public GameObject particleArea;
        /// <summary>
        /// Its SkeletonGraphic plays shengli when a round is passed and shibai when it is failed.
        /// </summary>
        public GameObject kuanggong;
        /// <summary>
        /// Start replaces this with a new tracker, so any inspector value is dropped. Every delayed
        /// step in the panel is scheduled on it, and it advances only when Update reaches
        /// SDelayPlayer.Update.
        /// </summary>
        public STimeStateTracker SDelayPlayer;

        #endregion

        #region private read define
        /// <summary>
        /// Clip names passed to SoundMgr: the game name for the title, the round introduction
        /// (started at each round start and stopped when the round ends) and the entry sound of
        /// choosable items.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT31L4";

        private string gameIntroduceString = "PrimaryIntroduceT31L4";

        private string choiceObjectString = "T7L4ChoiceItem";

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Scores for rocks. InitGameNState stores an index from 0 to 2 per rock, and StartGameN
        /// looks up the score here and the prefab in rocksPrefab with the same index, so
        /// rocksPrefab needs at least three entries.
        /// </summary>
        private List<int> rockValue = new List<int>()
        {
            10,
            40,
            50,
        };

        /// <summary>
        /// Scores for gold, indexed the same way as rockValue and paired with goldsPrefab.
        /// </summary>
        private List<int> goldValue = new List<int>()
        {
            100,
            300,
            500,
        };

        /// <summary>
        /// Scores for crystals, paired with crystalsPrefab. Round 1 always uses index 0 (1000
        /// points); rounds 2 and 3 pick any of the three.
        /// </summary>
        private List<int> cryStalValue = new List<int>()
        {
            1000,
            2500,
            3000,
        };

        /// <summary>
        /// Size of the area given to the Poisson-disc sampler. Its centre (450, 175) is both where
        /// the sampling starts and the reference point of the crystal filter in InitGameNState.
        /// </summary>
        private float width = 900;
        private float height = 350;

        Vector2 offset = new Vector2(-540f, -290);


        #endregion

        #region private define

        /// <summary>
        /// Plays the round introduction. This and the other sound helpers do nothing when no
        /// SoundMgr instance exists.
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
            Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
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

        Canvas canvas;

        /// <summary>
        /// Walks up the parents to the first ancestor that has a Canvas and caches it for later
        /// calls. The panel must sit under a Canvas, or the walk runs past the root of the
        /// hierarchy.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
                while (parent.GetComponent<Canvas>() == null)
                {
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
        /// Sizes g to the full screen in canvas units. Example: a 1920×1080 screen with scaleFactor
        /// 2 gives a sizeDelta of 960×540.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();

            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        #endregion

        #region unity events

        System.Action<bool> onpauseEvent;

        /// <summary>
        /// Order matters here. SDelayPlayer must exist before ShowTitle schedules on it,
        /// InitLayerChecks must run before any target is added, and isPrologue is cleared after
        /// base.Start so that Update gets past its prologue return.
        /// </summary>
        protected override void Start()
        {

            SDelayPlayer = new STimeStateTracker();
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // Each result image gets its own drawing shader, found by name; Shader.Find returns
            // null for a shader that is not included in the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Pause freezes the whole game by setting the global Time.timeScale to 0, and resuming
            // sets it to 1, which overwrites any other time scale in use.
            onpauseEvent = (bool ispause) =>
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



            // PK mode is decided once, at start. It controls whether NextGame walks through all
            // three rounds or plays only the round given by pkRound.
            isPKModel = IsPKMode();
            ShowTitle();


        }

        /// <summary>
        /// Current round, from 1 to 3. Outside PK, NextGame raises it, and a retry first lowers it
        /// so that the same round is played again. In PK mode it is set directly from pkRound.
        /// </summary>
        int gameLayer;

        Dictionary<GameObject, GameObject> remapCursor;

        #region game 1 model

        /// <summary>
        /// Layout of the round being built. All three InitGameNState methods write these game1
        /// lists, and the StartGameN that called them reads them. Positions are local positions
        /// under rockRoot, and values are indexes into the score tables.
        /// </summary>
        private List<Vector2> game1RockPositions;
        private List<Vector2> game1GoldPositions;
        private List<Vector2> game1CrystalPositions;

        private List<int> game1RockValues;
        private List<int> game1GoldValues;
        private List<int> game1CrystalValues;

        /// <summary>
        /// Layout for round 1. Random.Range with int arguments excludes the upper bound, so this
        /// gives 4 to 6 rocks, 3 or 4 gold and always 2 crystals.
        /// </summary>
        public void InitGame1State()
        {
            int rockNumber = UnityEngine.Random.Range(4, 7);
            int goldNumber = UnityEngine.Random.Range(3, 5);
            int allNumber = rockNumber + goldNumber;

            int crystalNumber = 2;


            // Samples points over the 900×350 area, starting from its centre. Next is called until
            // it reports done, and only the calls that set isAdd yield a point.
            gamePossionDisc = new PossionDisc(width, height, 100, 30);
            gamePossionDisc.Begin(width / 2, height / 2);


            List<Vector2> randomPos = new List<Vector2>();
            for (; ; )
            {
                bool isDone = false;
                bool isAdd = false;
                Vector3 pos = Vector3.zero;
                gamePossionDisc.Next(ref isDone, ref isAdd, ref pos);
                if (isAdd)
                {
                    randomPos.Add(pos);
                }

                if (isDone)
                {
                    break;
                }
            }


            // Moves the whole point cloud so that its bounding-box centre lands at (0, -110). For
            // example, a box centred at (450, 175) shifts every point by (-450, -285).
            AxisAlignedBox tempAABB = new AxisAlignedBox(randomPos);

            Vector2 center = new Vector2(0, -110) - tempAABB.center;
            for (int i = 0; i < randomPos.Count; i++)
            {
                randomPos[i] = randomPos[i] + center;
            }


            List<Vector2> result = null;
            List<Vector2> maxHuabuArea = new List<Vector2>();
            //执行CONVEXHULL方法得到一个极限点的集合
            List<Vector2> tempPostion = new List<Vector2>();
            tempPostion.AddRange(randomPos.ToArray());
            // Peels convex-hull layers from the outside in until enough crystal candidates have
            // been collected. Each pass takes the hull of the points still left and tests each
            // hull point against the reference centre.
            do
            {
                var tempCONVEX = new CONVEXHULL();
                result = tempCONVEX.SlowConvexHull(tempPostion);
                for (var i = 0; i < result.Count; i++)
                {
                    // Cross(d, right) has z equal to -d.y, so after normalising, z is -1 only for
                    // points above y = 175. Example: (600, 100) gives d.y < 0, so z = 1 and the
                    // point is kept; (500, 300) gives z = -1 and the point is dropped; a point at
                    // exactly y = 175 gives a zero cross and z = 0, so it is kept.
                    Vector2 temp = (result[i] - new Vector2(width / 2, height / 2)).normalized;
                    float temp2 = Vector3.Cross(temp, Vector3.right).normalized.z;
                    if (temp2 == -1)
                    {

                    }
                    else
                    {
                        maxHuabuArea.Add(result[i]);
                    }

                    // Every hull point leaves the working list, whether it was kept or not, so the
                    // next pass sees the next layer inward.
                    tempPostion.Remove(result[i]);
                }

            } while (maxHuabuArea.Count < crystalNumber);



            game1RockPositions = new List<Vector2>();
            game1RockValues = new List<int>();

            game1GoldPositions = new List<Vector2>();
            game1GoldValues = new List<int>();

            game1CrystalPositions = new List<Vector2>();
            game1CrystalValues = new List<int>();

            // Runs exactly crystalNumber times, because each pass shrinks crystalNumber and sets i
            // back to 0. With 2, it runs at 0 < 2 and at 0 < 1, then stops at 0 < 0. Each pick is
            // taken out of the candidates and out of randomPos.
            for (int i = 0; i < crystalNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, maxHuabuArea.Count);
                var pos = maxHuabuArea[index];
                game1CrystalPositions.Add(pos);
                maxHuabuArea.RemoveAt(index);
                crystalNumber--;
                i--;
                // Round 1 crystals always use table index 0, which is 1000 points each.
                int crystalValue = 0;
                int t = crystalValue;
                game1CrystalValues.Add(t);

                randomPos.Remove(pos);
            }


            // Draws allNumber distinct points at random from what the crystals left behind.
            // randomPos must still hold at least that many points.
            List<Vector2> otherPosition = new List<Vector2>();
            for (int i = 0; i < allNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, randomPos.Count);
                var pos = randomPos[index];
                randomPos.RemoveAt(index);
                otherPosition.Add(pos);
            }

            // The first rockNumber drawn points become rocks and the rest become gold, each with
            // its own random table index from 0 to 2.
            int currentIndex = 0;
            for (int i = 0; i < rockNumber; i++)
            {
                game1RockPositions.Add(otherPosition[i]);
                int randomRockValue = UnityEngine.Random.Range(0, 3);
                int t = randomRockValue;
                game1RockValues.Add(t);
                currentIndex++;
            }

            for (int i = currentIndex; i < otherPosition.Count; i++)
            {
                game1GoldPositions.Add(otherPosition[i]);
                int randomGoldValue = UnityEngine.Random.Range(0, 3);
                int t = randomGoldValue;
                game1GoldValues.Add(t);
            }
        }

        #endregion

        #region game 2 model


        /// <summary>
        /// Layout for round 2, built in the same steps as round 1, with 4 or 5 rocks, 3 to 6 gold
        /// and 2 or 3 crystals of random value. It overwrites the game1 lists.
        /// </summary>
        public void InitGame2State()
        {
            int rockNumber = UnityEngine.Random.Range(4, 6);
            int goldNumber = UnityEngine.Random.Range(3, 7);
            int allNumber = rockNumber + goldNumber;

            int crystalNumber = UnityEngine.Random.Range(2, 4);


            gamePossionDisc = new PossionDisc(width, height, 100, 30);
            gamePossionDisc.Begin(width / 2, height / 2);


            List<Vector2> randomPos = new List<Vector2>();
            for (; ; )
            {
                bool isDone = false;
                bool isAdd = false;
                Vector3 pos = Vector3.zero;
                gamePossionDisc.Next(ref isDone, ref isAdd, ref pos);
                if (isAdd)
                {
                    randomPos.Add(pos);
                }

                if (isDone)
                {
                    break;
                }
            }


            AxisAlignedBox tempAABB = new AxisAlignedBox(randomPos);

            Vector2 center = new Vector2(0, -110) - tempAABB.center;
            for (int i = 0; i < randomPos.Count; i++)
            {
                randomPos[i] = randomPos[i] + center;

            }

            List<Vector2> result = null;
            List<Vector2> maxHuabuArea = new List<Vector2>();
            //执行CONVEXHULL方法得到一个极限点的集合
            List<Vector2> tempPostion = new List<Vector2>();
            tempPostion.AddRange(randomPos.ToArray());
            do
            {
                var tempCONVEX = new CONVEXHULL();
                result = tempCONVEX.SlowConvexHull(tempPostion);
                for (var i = 0; i < result.Count; i++)
                {
                    Vector2 temp = (result[i] - new Vector2(width / 2, height / 2)).normalized;
                    float temp2 = Vector3.Cross(temp, Vector3.right).normalized.z;
                    if (temp2 == -1)
                    {

                    }
                    else
                    {
                        maxHuabuArea.Add(result[i]);
                    }

                    tempPostion.Remove(result[i]);
                }

            } while (maxHuabuArea.Count < crystalNumber);



            game1RockPositions = new List<Vector2>();
            game1RockValues = new List<int>();

            game1GoldPositions = new List<Vector2>();
            game1GoldValues = new List<int>();

            game1CrystalPositions = new List<Vector2>();
            game1CrystalValues = new List<int>();

            for (int i = 0; i < crystalNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, maxHuabuArea.Count);
                var pos = maxHuabuArea[index];
                game1CrystalPositions.Add(pos);
                maxHuabuArea.RemoveAt(index);
                crystalNumber--;
                i--;
                int randomCrystalValue = UnityEngine.Random.Range(0, 3);
                int t = randomCrystalValue;
                game1CrystalValues.Add(t);

                randomPos.Remove(pos);
            }


            List<Vector2> otherPosition = new List<Vector2>();
            for (int i = 0; i < allNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, randomPos.Count);
                var pos = randomPos[index];
                randomPos.RemoveAt(index);
                otherPosition.Add(pos);
            }

            int currentIndex = 0;
            for (int i = 0; i < rockNumber; i++)
            {
                game1RockPositions.Add(otherPosition[i]);
                int randomRockValue = UnityEngine.Random.Range(0, 3);
                int t = randomRockValue;
                game1RockValues.Add(t);
                currentIndex++;
            }

            for (int i = currentIndex; i < otherPosition.Count; i++)
            {
                game1GoldPositions.Add(otherPosition[i]);
                int randomGoldValue = UnityEngine.Random.Range(0, 3);
                int t = randomGoldValue;
                game1GoldValues.Add(t);
            }
        }

        #endregion

        #region game 3 model


        /// <summary>
        /// Layout for round 3, built in the same steps, with 3 to 5 rocks, 4 to 6 gold and 3 or 4
        /// crystals of random value.
        /// </summary>
        public void InitGame3State()
        {
            int rockNumber = UnityEngine.Random.Range(3, 6);
            int goldNumber = UnityEngine.Random.Range(4, 7);
            int allNumber = rockNumber + goldNumber;

            int crystalNumber = UnityEngine.Random.Range(3, 5);


            gamePossionDisc = new PossionDisc(width, height, 100, 30);
            gamePossionDisc.Begin(width / 2, height / 2);


            List<Vector2> randomPos = new List<Vector2>();
            for (; ; )
            {
                bool isDone = false;
                bool isAdd = false;
                Vector3 pos = Vector3.zero;
                gamePossionDisc.Next(ref isDone, ref isAdd, ref pos);
                if (isAdd)
                {
                    randomPos.Add(pos);
                }

                if (isDone)
                {
                    break;
                }
            }


            AxisAlignedBox tempAABB = new AxisAlignedBox(randomPos);

            Vector2 center = new Vector2(0, -110) - tempAABB.center;
            for (int i = 0; i < randomPos.Count; i++)
            {
                randomPos[i] = randomPos[i] + center;

            }

            List<Vector2> result = null;
            List<Vector2> maxHuabuArea = new List<Vector2>();
            //执行CONVEXHULL方法得到一个极限点的集合
            List<Vector2> tempPostion = new List<Vector2>();
            tempPostion.AddRange(randomPos.ToArray());
            do
            {
                var tempCONVEX = new CONVEXHULL();
                result = tempCONVEX.SlowConvexHull(tempPostion);
                for (var i = 0; i < result.Count; i++)
                {
                    Vector2 temp = (result[i] - new Vector2(width / 2, height / 2)).normalized;
                    float temp2 = Vector3.Cross(temp, Vector3.right).normalized.z;
                    if (temp2 == -1)
                    {

                    }
                    else
                    {
                        maxHuabuArea.Add(result[i]);
                    }

                    tempPostion.Remove(result[i]);
                }

            } while (maxHuabuArea.Count < crystalNumber);



            game1RockPositions = new List<Vector2>();
            game1RockValues = new List<int>();

            game1GoldPositions = new List<Vector2>();
            game1GoldValues = new List<int>();

            game1CrystalPositions = new List<Vector2>();
            game1CrystalValues = new List<int>();

            for (int i = 0; i < crystalNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, maxHuabuArea.Count);
                var pos = maxHuabuArea[index];
                game1CrystalPositions.Add(pos);
                maxHuabuArea.RemoveAt(index);
                crystalNumber--;
                i--;
                int randomCrystalValue = UnityEngine.Random.Range(0, 3);
                int t = randomCrystalValue;
                game1CrystalValues.Add(t);

                randomPos.Remove(pos);
            }


            List<Vector2> otherPosition = new List<Vector2>();
            for (int i = 0; i < allNumber; i++)
            {
                int index = UnityEngine.Random.Range(0, randomPos.Count);
                var pos = randomPos[index];
                randomPos.RemoveAt(index);
                otherPosition.Add(pos);
            }

            int currentIndex = 0;
            for (int i = 0; i < rockNumber; i++)
            {
                game1RockPositions.Add(otherPosition[i]);
                int randomRockValue = UnityEngine.Random.Range(0, 3);
                int t = randomRockValue;
                game1RockValues.Add(t);
                currentIndex++;
            }

            for (int i = currentIndex; i < otherPosition.Count; i++)
            {
                game1GoldPositions.Add(otherPosition[i]);
                int randomGoldValue = UnityEngine.Random.Range(0, 3);
                int t = randomGoldValue;
                game1GoldValues.Add(t);
            }
        }

        #endregion

        /// <summary>
        /// Sets the Spine premultiplied-alpha shader back on g's SkeletonGraphic material.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Title phase. It shows the title, starts the background music and the game name clip, and
        /// after a 4-second tracker delay swaps the title for the game content and starts the first
        /// round through NextGame.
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
        /// Single entry point after the title and after every round. Outside PK, a failed round 2
        /// leaves ReAnswer true, so gameLayer drops to 1 and the recursive call raises it back to
        /// 2, which starts round 2 again. After round 3 is passed, gameLayer becomes 4 and the
        /// score is sent.
        /// </summary>
        public void NextGame()
        {
            remapCursor = new Dictionary<GameObject, GameObject>();
            // A tip that is already armed is reset to zero at the start of each new round.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)  //检查是否重做
            {
                gameLayer--;
                ReAnswer = false;
                NextGame();
                return;
            }

            // In PK mode only one round is played. The first call starts the round given by
            // pkRound (1, 2, or any other value for round 3) and sets playedPK. The next call
            // reports PKResult to PkQuestionMgr instead of starting another round.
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
                    GameOverSendScore();
            }
        }

        /// <summary>
        /// Resumes the current round in place. It keeps the items, score and remaining time as they
        /// are, replays the introduction, and re-arms tips and choosing through AfterGameInit.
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
        /// Puts cursor1 on the target's world position, nudges it by (100, -80) in local space and
        /// starts its animation. The target is moved to last sibling, so it draws over the others
        /// in its parent. The confirm sound plays only when playEffectChoice is true.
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
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);

            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);


            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }

        public void DoGameProgress()
        {

        }

        bool canChoice;

        /// <summary>
        /// Opens a round for input: the tip countdown restarts and choosing is allowed. StartGameN
        /// reaches this only after the start popup has shrunk away.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {

            DoGameProgress();
            ReTip();
            SetCanChoice();

        }

        /// <summary>
        /// Shuffles which object sits where: it records the positions in their original order,
        /// draws the objects in random order, then hands out the recorded positions in turn.
        /// Example: with A, B and C at p0, p1 and p2 and draws of C, A, B, C ends at p0, A at p1
        /// and B at p2.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> currentPositions = new List<Vector3>();
            foreach (var temp in gameObjects)
            {
                currentPositions.Add(temp.transform.position);
            }

            toShowList = new List<GameObject>();
            // Each pass takes one random element from the ones left, so the caller's list ends up
            // empty.
            for (int i = gameObjects.Count; i > 0; i--)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            for (int i = 0; i < currentPositions.Count; i++)
            {
                toShowList[i].transform.position = currentPositions[i];
            }
        }


        List<GameObject> toShowList;

        GameObject currentChoiceTarget;

        GameObject currentCursor;

        public GameObject rope;

        public List<GameObject> rocksPrefab;

        public List<GameObject> goldsPrefab;

        public List<GameObject> crystalsPrefab;

        public Transform rockRoot;

        public Transform popupWindow;


        public Text scoreText;

        public Text timeText;

        bool isPrologue;

        bool PKResult;

        bool ReAnswer;

        bool tip;

        bool doTip;

        float tipCurrentTime;

        bool playedPK;

        private float tipMaxTime = 10;

        private bool playPrologue = true;

        private string introduceString = string.Empty;

        List<GameObject> rockObjs;
        List<GameObject> goldObjs;
        List<GameObject> crystalObjs;

        int currentScore;

        int goalScore;

        int intTime;

        float floatTime;

        /// <summary>
        /// Items still on the field this round. GetDiamonds moves grabbed items out of this list,
        /// so the next StartGame destroys only the items that were not grabbed.
        /// </summary>
        List<GameObject> currentGameObjects;

        /// <summary>
        /// True only while the countdown runs. It is set when the start popup has shrunk away and
        /// cleared on time-out or when the field is emptied.
        /// </summary>
        public bool isGameStart;

        public Transform diamondRoot;

        /// <summary>
        /// Builds and starts round 1, with a goal of 1500 points and 40 seconds. It destroys the
        /// last round's leftovers, resets the rope, generates the layout and creates one prefab per
        /// item under rockRoot. Input and the clock stay off until the second delayed step has
        /// finished.
        /// </summary>
        public void StartGame1()
        {
            if (currentGameObjects != null)
            {
                for (int i = 0; i < currentGameObjects.Count; i++)
                {
                    GameObject.Destroy(currentGameObjects[i]);
                }
            }

            currentGameObjects = new List<GameObject>();
            rope.GetComponent<T31L4Rope>().Reset();
            currentGameObjects = new List<GameObject>();
            currentScore = 0;
            goalScore = 1500;
            intTime = 40;
            floatTime = 40;
            timeText.text = intTime.ToString();
            scoreText.text = "0";


            InitGame1State();

            offset += new Vector2(100, 20);
            for (int i = 0; i < game1RockValues.Count; i++)
            {
                int currentValue = game1RockValues[i];
                int currentScore = rockValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(rocksPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1RockPositions[i];
                // The score string becomes the item's name; for example, a rock with index 1 is
                // named 40. GetDiamonds reads this name back with int.Parse, so renaming created
                // items breaks scoring.
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }

            for (int i = 0; i < game1GoldValues.Count; i++)
            {
                int currentValue = game1GoldValues[i];
                int currentScore = goldValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(goldsPrefab[currentValue], rockRoot);

                gameObject.transform.localPosition = game1GoldPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            // Round 1 always has two 1000-point crystals, so grabbing both already gives 2000,
            // above the 1500 goal.
            for (int i = 0; i < game1CrystalValues.Count; i++)
            {
                int currentValue = game1CrystalValues[i];
                int currentScore = cryStalValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(crystalsPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1CrystalPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            rope.GetComponent<T31L4Rope>().RestartRotate();
            isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();
                // After the 1-second delay, popup child 1 shows and pulses to scale 1.2 and back
                // in two 0.5-second yoyo loops. The 4-second step then shrinks the popup to zero
                // over 1 second, and the round begins only when that tween completes.
                SDelayPlayer.DelayDo(() =>
                {
                    popupWindow.Find("1").gameObject.SetActive(true);
                    popupWindow.Find("2").gameObject.SetActive(false);
                    popupWindow.Find("3").gameObject.SetActive(false);
                    popupWindow.gameObject.SetActive(true);
                popupWindow.transform.localScale = new Vector3(1, 1, 1);


                popupWindow.DOScale(1.2f, 0.5f).SetLoops(2, LoopType.Yoyo);


            }, 1);

                SDelayPlayer.DelayDo(() =>
                {
                popupWindow.DOScale(0, 1f).OnComplete(() =>
                {
                    isGameStart = true;
                    this.AfterGameInit(1, false);
                    popupWindow.gameObject.SetActive(false);
                });
            }, 4);
       



        }

        /// <summary>
        /// Same sequence as StartGame1 for round 2, with a goal of 2500 and popup child 2.
        /// </summary>
        public void StartGame2()
        {
            if (currentGameObjects != null)
            {
                for (int i = 0; i < currentGameObjects.Count; i++)
                {
                    GameObject.Destroy(currentGameObjects[i]);
                }
            }

            currentGameObjects = new List<GameObject>();
            rope.GetComponent<T31L4Rope>().Reset();
            currentGameObjects = new List<GameObject>();
            currentScore = 0;
            goalScore = 2500;
            intTime = 40;
            floatTime = 40;
            timeText.text = intTime.ToString();
            scoreText.text = "0";


            InitGame2State();

            offset += new Vector2(100, 20);
            for (int i = 0; i < game1RockValues.Count; i++)
            {
                int currentValue = game1RockValues[i];
                int currentScore = rockValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(rocksPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1RockPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }

            for (int i = 0; i < game1GoldValues.Count; i++)
            {
                int currentValue = game1GoldValues[i];
                int currentScore = goldValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(goldsPrefab[currentValue], rockRoot);

                gameObject.transform.localPosition = game1GoldPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            for (int i = 0; i < game1CrystalValues.Count; i++)
            {
                int currentValue = game1CrystalValues[i];
                int currentScore = cryStalValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(crystalsPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1CrystalPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            rope.GetComponent<T31L4Rope>().RestartRotate();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            SDelayPlayer.DelayDo(() =>
            {
                popupWindow.Find("1").gameObject.SetActive(false);
                popupWindow.Find("2").gameObject.SetActive(true);
                popupWindow.Find("3").gameObject.SetActive(false);
                popupWindow.gameObject.SetActive(true);
                popupWindow.transform.localScale = new Vector3(1,1,1);

                popupWindow.DOScale(1.2f, 0.5f).SetLoops(2, LoopType.Yoyo);
            }, 1);

            SDelayPlayer.DelayDo(() =>
            {
                popupWindow.DOScale(0, 1f).OnComplete(() =>
                {
                    isGameStart = true;
                    this.AfterGameInit(2, false);
                    popupWindow.gameObject.SetActive(false);
                });


            }, 4);
           
           

        }

        /// <summary>
        /// Same sequence as StartGame1 for round 3, with a goal of 4500 and popup child 3.
        /// </summary>
        public void StartGame3()
        {
            if (currentGameObjects != null)
            {
                for (int i = 0; i < currentGameObjects.Count; i++)
                {
                    GameObject.Destroy(currentGameObjects[i]);
                }
            }

            currentGameObjects = new List<GameObject>();
            rope.GetComponent<T31L4Rope>().Reset();
            currentGameObjects = new List<GameObject>();
            currentScore = 0;
            goalScore = 4500;
            intTime = 40;
            floatTime = 40;
            timeText.text = intTime.ToString();
            scoreText.text = "0";


            InitGame3State();

            offset += new Vector2(100, 20);
            for (int i = 0; i < game1RockValues.Count; i++)
            {
                int currentValue = game1RockValues[i];
                int currentScore = rockValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(rocksPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1RockPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }

            for (int i = 0; i < game1GoldValues.Count; i++)
            {
                int currentValue = game1GoldValues[i];
                int currentScore = goldValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(goldsPrefab[currentValue], rockRoot);

                gameObject.transform.localPosition = game1GoldPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            for (int i = 0; i < game1CrystalValues.Count; i++)
            {
                int currentValue = game1CrystalValues[i];
                int currentScore = cryStalValue[currentValue];
                GameObject gameObject = GameObject.Instantiate(crystalsPrefab[currentValue], rockRoot);
                gameObject.transform.localPosition = game1CrystalPositions[i];
                gameObject.name = currentScore.ToString();
                gameObject.SetActive(true);
                currentGameObjects.Add(gameObject);
            }


            rope.GetComponent<T31L4Rope>().RestartRotate();
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            SDelayPlayer.DelayDo(() =>
            {
                popupWindow.Find("1").gameObject.SetActive(false);
                popupWindow.Find("2").gameObject.SetActive(false);
                popupWindow.Find("3").gameObject.SetActive(true);
                popupWindow.gameObject.SetActive(true);
                popupWindow.transform.localScale = new Vector3(1, 1, 1);

                popupWindow.DOScale(1.2f, 0.5f).SetLoops(2, LoopType.Yoyo);
            }, 1);

            SDelayPlayer.DelayDo(() =>
            {
                popupWindow.DOScale(0, 1f).OnComplete(() =>
                {
                    isGameStart = true;
                    this.AfterGameInit(3, false);
                    popupWindow.gameObject.SetActive(false);
                });


            }, 4);
        }


        /// <summary>
        /// While this is true and the round runs, Update replays introduceString every 10 seconds.
        /// </summary>
        private bool isReIntroduce;

        private float reIntroduceTime;

        /// <summary>
        /// Each frame handles pause first, then the delay tracker, then the clock-driven parts.
        /// Because the pause branch returns before SDelayPlayer.Update, every scheduled step waits
        /// while the game is paused.
        /// </summary>
        void Update()
        {
            if (GetPause())
            {
                // The cursor is hidden during a pause. On resume it is shown again and its
                // animation is restarted by setting isPlay.
                if (currentCursor != null && currentCursor.activeSelf)
                    currentCursor.SetActive(false);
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
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        // Subtracting 10 keeps whatever went past 10 seconds, so the period does
                        // not drift. Example: 10.03 becomes 0.03.
                        reIntroduceTime = reIntroduceTime - 10;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                        }
                    }
                }
            }



            // Uses Enter through InputMgr when it exists and the Space key otherwise. A press
            // closes choosing before the rope moves, so further presses do nothing until
            // SetCanChoice runs again from GetDiamonds, DontGetDiamonds, RestartGame or
            // AfterGameInit.
            if (canChoice)
            {
                bool hasInputYes = false;
                if (SingletonMono<InputMgr>.Instance != null)
                {
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        hasInputYes = true;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        hasInputYes = true;
                    }
                }

                if (hasInputYes)
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    }

                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1();
                }
            }



            // Tip countdown, which runs while tips are armed and not yet shown. Once tipMaxTime
            // (10 seconds) is reached with isTips set, DoTipContent fires once, and doTip blocks
            // further counting until PauseTip or ReTip.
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


            // Countdown. floatTime falls by the frame time, and the label is rewritten only when
            // the floor changes; for example, 39.98 shows 39.
            if (isGameStart)
            {
                floatTime -= Time.deltaTime;
                // On dropping below zero, the time is clamped to 0, the round stops, the label
                // shows 0 and OnTimeOver decides the result. The return skips the normal label
                // update below.
                if (floatTime < 0)
                {
                    floatTime = 0;
                    if (isGameStart)
                    {
                        this.isGameStart = false;
                        canChoice = false;
                        int temp = Mathf.FloorToInt(floatTime);
                        if (temp != intTime)
                        {
                            intTime = temp;
                            timeText.text = intTime.ToString();
                        }
                        OnTimeOver();
                        return;
                    }



                }

                int temp1 = Mathf.FloorToInt(floatTime);
                if (temp1 != intTime)
                {
                    intTime = temp1;
                    timeText.text = intTime.ToString();
                }
            }
        }

        /// <summary>
        /// The round passes only when the score reaches the goal. In round 2, 2500 passes and 2490
        /// fails.
        /// </summary>
        public void OnTimeOver()
        {
            if (currentScore >= goalScore)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }
        #region tips
        /// <summary>
        /// Stops tip counting and clears any tip being shown. StartGameN calls this first, and
        /// ReTip counts from zero again once the round opens.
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
        #endregion

        /// <summary>
        /// Called when the rope comes back with nothing; it only lets the player send the rope
        /// again.
        /// </summary>
        public void DontGetDiamonds()
        {
            SetCanChoice();
        }

        /// <summary>
        /// Banks a grabbed item: moves it under diamondRoot, hides it and adds the score parsed
        /// from its name. If items remain and the clock still runs, choosing reopens. If the field
        /// is now empty, the round ends at once as passed, without comparing currentScore with
        /// goalScore.
        /// </summary>
        public void GetDiamonds(GameObject g)
        {
            g.transform.parent = diamondRoot;
            g.SetActive(false);
            int score = int.Parse(g.name);
            currentScore += score;
            scoreText.text = currentScore.ToString();

            currentGameObjects.Remove(g);
            if (currentGameObjects.Count > 0)
            {
                if (isGameStart)
                    SetCanChoice();
            }
            else
            {
                if (isGameStart)
                {
                    this.isGameStart = false;
                    canChoice = false;
                    OnAnswerCorrect();
                }
            }
            
        }

        /// <summary>
        /// Used in every round: it blocks further input and sends the rope out through
        /// T31L4Rope.MoveRight.
        /// </summary>
        public void OnChoiceGame1()
        {
            SetCannotChoice();

            rope.GetComponent<T31L4Rope>().MoveRight();
        }



        /// <summary>
        /// Clearing currentCursor also keeps Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);

            currentCursor = null;
        }

        /// <summary>
        /// Passed round. The correct sound and the dui animation come after 1 second. At 1 + 1.5 =
        /// 2.5 seconds, DoGameFadeOut runs if another non-PK round follows, and NextGame is
        /// scheduled 1 second after that. Outside PK, the pass is counted and ReAnswer is cleared
        /// so that NextGame moves on.
        /// </summary>
        public void OnAnswerCorrect()
        {
            kuanggong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shengli", false);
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

            var tempDelayTime = 1;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }

                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });

            }, tempDelayTime);


            var tempDealyTime2 = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {
                if ((gameLayer + 1 <= 3) && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float delayShow = 1;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, delayShow);

            }, tempDelayTime + tempDealyTime2);





        }

        public void DoGameFadeOut()
        {

        }

        /// <summary>
        /// Failed round. Outside PK, the error is counted and ReAnswer is set, which makes NextGame
        /// replay the same round. In PK mode, it records a loss for NextGame to report. The sound
        /// and the cuo animation start at once, and NextGame follows after 1 second, or 2 seconds
        /// in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            kuanggong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shibai", false);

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

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            float ttt = 1;
            if (isPKModel)
            {
                ttt = 2;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, ttt);
        }

        void DoTipContent()
        {
            if (gameLayer == 1)
            {
            }

            if (gameLayer == 2)
            {

            }

            if (gameLayer == 3)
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
            this.canChoice = true;
        }

        public void SetCannotChoice()
        {
            this.canChoice = false;
        }

       /// <summary>
       /// Resets g's skeleton to its setup pose and clears all animation tracks. It does nothing
       /// while the SkeletonGraphic has no skeleton yet.
       /// </summary>
       void SetDefaultSpineAnimation(GameObject g)
        {
            var skeletonGraphics = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphics.Skeleton != null)
            {
                skeletonGraphics.Skeleton.SetToSetupPose();
                skeletonGraphics.AnimationState.ClearTracks();
            }
        }

        #endregion


        #region private define

        bool isPKModel;

        /// <summary>
        /// PK round index, read from PkQuestionMgr only when IsPKMode sees the Pk play mode.
        /// NextGame maps 1 and 2 to those rounds and any other value to round 3.
        /// </summary>
        int pkRound;

        /// <summary>
        /// Returns true only for GamePlayModeEnum.Pk, storing pkRound on the way. It returns false
        /// when there is no DataMgr or for any other mode.
        /// </summary>
        bool IsPKMode()
        {
            bool hasPKAnserModel = false;

            if (!hasPKAnserModel)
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
                        {
                            pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                            return true;
                        }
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

        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Stores the local position each object had the first time it came through here, and
        /// passes that first position, not the current one, to a DelayPlayer along with the action.
        /// A new DelayPlayer component is added to g on every call.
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

            var tempPlayer = g.AddComponent<DelayPlayer>();
            tempPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Same hand-off without a stored position; it also adds a new DelayPlayer to g on every
        /// call.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {

            var tempPlayer = g.AddComponent<DelayPlayer>();
            tempPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// A delay that does not go through SDelayPlayer: each call adds its own DelayPlayer
        /// component to the panel and returns what that player's DelayDo returns.
        /// </summary>
        DelayPlayer DelayDo(System.Action action, float v)
        {
            var tempPlayer = (gameObject.AddComponent<DelayPlayer>());
            return tempPlayer.DelayDo(action, v);
        }

        #endregion

        private PossionDisc gamePossionDisc;

        /// <summary>
        /// DOTween.KillAll stops every running tween in the application, not only this panel's.
        /// Pending SDelayPlayer steps are stopped so none of them fire after the panel is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
         
        }



        #region move

        /// <summary>
        /// Navigation targets grouped by layer key. InitLayerChecks must create it before any add,
        /// remove or lookup, and looking up a layer key that was never added throws.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// The focused target. It is the origin of the distance and direction searches, is set by
        /// SetDefaultInputObject and is moved by the search methods.
        /// </summary>
        GameObject lastCheck;

        int currentLayer = -1;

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
        /// Creates the layer list on first use and ignores a duplicate within a layer. The same
        /// object can still be listed under several layers.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var gs = inputLayerChecks[layer];
            if (!gs.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object only from the first layer that holds it, then stops; any other layer
        /// keeps it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }

        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component. For a direction of (3, -4, 0), this gives 4, while
        /// ManhatunDistance gives 7.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Picks the extreme object in one of four exact directions: largest x for right, smallest
        /// x for left, smallest y for up and largest y for down. Ties keep the earliest entry. Any
        /// other direction returns null, and the layer must hold at least one object.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var gs = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                var x = gs[0].transform.position.x;
                var p = gs[0];
                for (int i = 0; i < gs.Count; i++)
                {
                    var tx = gs[i].transform.position.x;
                    if (tx > x)
                    {
                        x = tx;
                        p = gs[i];
                    }
                }

                return p;
            }

            if (dir == Vector3.left)
            {
                var x = gs[0].transform.position.x;
                var p = gs[0];
                for (int i = 0; i < gs.Count; i++)
                {
                    var tx = gs[i].transform.position.x;
                    if (tx < x)
                    {
                        x = tx;
                        p = gs[i];
                    }
                }

                return p;
            }

            if (dir == Vector3.up)
            {
                var y = gs[0].transform.position.y;
                var p = gs[0];
                for (int i = 0; i < gs.Count; i++)
                {
                    var ty = gs[i].transform.position.y;
                    if (ty < y)
                    {
                        y = ty;
                        p = gs[i];
                    }
                }

                return p;
            }

            if (dir == Vector3.down)
            {
                var y = gs[0].transform.position.y;
                var p = gs[0];
                for (int i = 0; i < gs.Count; i++)
                {
                    var ty = gs[i].transform.position.y;
                    if (ty > y)
                    {
                        y = ty;
                        p = gs[i];
                    }
                }

                return p;
            }

            return null;
        }

        /// <summary>
        /// Nearest target to lastCheck in currentLayer, by Chebyshev distance, leaving lastCheck
        /// itself out. It returns null when the layer holds a single target, and lastCheck must be
        /// set before the call.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var checkTargets = inputLayerChecks[currentLayer];

            var minDistance = float.MaxValue;
            GameObject minGameObject = null;

            if (checkTargets.Count == 1)
            {
                minGameObject = null;
                return null;
            }
            foreach (var go in checkTargets)
            {
                if (go != lastCheck)
                {
                    var dir = go.transform.position - lastCheck.transform.position;
                    var distance = ChebyshevDistance(dir);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        minGameObject = go;
                    }
                }

            }

            return minGameObject;
        }

        /// <summary>
        /// Makes g the focus: lastCheck and currentLayer take g and the first layer that lists it.
        /// If no layer lists g, only currentChoiceTarget changes.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            var keys = inputLayerChecks.Keys;
            foreach (var key in keys)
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
        /// Moves the focus to the nearest target and highlights it, then removes the given object
        /// from its layer so it cannot be chosen again. If there is no nearest target, nothing is
        /// highlighted or removed and null is returned.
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
        /// Always searches layer 1 and ranks by squared distance, which gives the same order as
        /// true distance without a square root. Ties keep the earlier entry, and an empty layer
        /// gives null.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPosition = center.transform.position;

            var min = float.MaxValue;
            GameObject minGameObject = null;
            var gs = inputLayerChecks[1];
            foreach (var go in gs)
            {
                var square = Vector3.SqrMagnitude(centerPosition - go.transform.position);
                if (square < min)
                {
                    min = square;
                    minGameObject = go;
                }
            }
            return minGameObject;
        }

        /// <summary>
        /// Picks the nearest target whose direction from lastCheck lies within angle degrees of
        /// inputDirection, and makes it the new focus.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var gs = inputLayerChecks[currentLayer];

            float cosValue = Mathf.Cos(angle * Mathf.Deg2Rad);
            var min = float.MaxValue;
            GameObject minGameObject = null;

            foreach (var go in gs)
            {
                if (go != lastCheck)
                {
                    Vector3 dir = go.transform.position - lastCheck.transform.position;
                    var tar = Vector3.Normalize(dir);

                    var dot = Vector3.Dot(tar, inputDirection);
                    // The test is a strict comparison with the cosine. At 30 degrees the cosine is
                    // about 0.866, so a target 45 degrees off (dot about 0.707) is rejected. At 45
                    // degrees the dot equals the cosine and still fails, and at 60 degrees (cosine
                    // 0.5) it is accepted.
                    if (dot > cosValue)
                    {
                        var d = Vector3.SqrMagnitude(dir);
                        if (d < min)
                        {
                            min = d;
                            minGameObject = go;
                        }
                    }
                }
            }

            if (minGameObject != null)
            {
                lastCheck = minGameObject;
                return lastCheck;
            }
            else
            {
                // With no target in the cone, a one-entry layer keeps the current focus. Otherwise
                // the search repeats with the cone widened by 15 degrees.
                if (gs.Count == 1) return lastCheck;
                else return GetNextInputObject(inputDirection, angle + 15);
            }
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Batch form of SetDefaultShader; every object in the list must have a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                go.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
    }
}
