/*
 * Runs a three-round find-the-difference panel. Each round hides one, two or three randomly chosen
 * pieces of an A picture, and the player moves a cursor over the matching B picture with the arrow
 * keys and confirms with Enter. Start prepares shaders and the navigation table, ShowTitle waits
 * four seconds, and then NextGame drives the rounds. Each StartGameN slides both pictures in, and
 * three seconds later AfterGameInit places the cursor and opens input. Update reads the keys,
 * GetNextInputObject picks the neighbouring B piece, and OnChoiceGameN hands control to
 * OnAnswerCorrect or OnAnswerError, which schedule the next NextGame after a delay. The shared
 * fields gameLayer, progressN, ReAnswer and PKResult decide whether NextGame advances, repeats the
 * round's input or reports a PK result.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using DG.Tweening;
using Spine;

namespace ETHotfix {
    /// <summary>
    /// The tiN A and B sets are the pieces of round N's two pictures, and SetRandomDiffGameN pairs
    /// ASetk with BSetk by their number.
    /// </summary>
    public class GamePrimaryT8L5 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// Spine object that plays "O" on a finished round or "X" on a wrong answer, then hides
        /// itself when the animation completes.
        /// </summary>
        public GameObject ox_spine;
        public GameObject ti1Root;
        public GameObject ti1ARoot;
        public GameObject ti1ASet1;
        public GameObject ti1ASet2;
        public GameObject ti1ASet3;
        public GameObject ti1ASet4;
        public GameObject t11BRoot;
        public GameObject ti1BSet1;
        public GameObject ti1BSet2;
        public GameObject ti1BSet3;
        public GameObject ti1BSet4;
        /// <summary>
        /// Per-round cursor; HightLightTarget moves it onto the selected B piece of round 1, and
        /// the ti2 and ti3 cursors do the same for their rounds.
        /// </summary>
        public GameObject ti1BCursor;
        public GameObject ti2Root;
        public GameObject ti2ARoot;
        public GameObject ti2ASet1;
        public GameObject ti2ASet2;
        public GameObject ti2ASet3;
        public GameObject ti2ASet4;
        public GameObject ti2ASet5;
        public GameObject ti2ASet6;
        public GameObject ti2BRoot;
        public GameObject ti2BSet1;
        public GameObject ti2BSet2;
        public GameObject ti2BSet3;
        public GameObject ti2BSet4;
        public GameObject ti2BSet5;
        public GameObject ti2BSet6;
        public GameObject ti2BCursor;
        public GameObject ti3Root;
        public GameObject ti3ARoot;
        public GameObject ti3ASet1;
        public GameObject ti3ASet2;
        public GameObject ti3ASet3;
        public GameObject ti3ASet4;
        public GameObject ti3ASet5;
        public GameObject ti3ASet6;
        public GameObject ti3ASet7;
        public GameObject ti3ASet8;
        public GameObject ti3ASet9;
        public GameObject ti3BRoot;
        public GameObject ti3BSet1;
        public GameObject ti3BSet2;
        public GameObject ti3BSet3;
        public GameObject ti3BSet4;
        public GameObject ti3BSet5;
        public GameObject ti3BSet6;
        public GameObject ti3BSet7;
        public GameObject ti3BSet8;
        public GameObject ti3BSet9;
        public GameObject ti3BCursor;
        /// <summary>
        /// Template for the tick marks: Start parks it far off-screen and keeps it active, and each
        /// correct answer clones it under the chosen piece's parent and plays its "dui" animation.
        /// </summary>
        public GameObject duicuo;
        /// <summary>
        /// Round backgrounds. Each one is shown when its round starts, and after rounds 1 and 2 its
        /// material receives shader s for the exit transition before it is hidden.
        /// </summary>
        public GameObject bg1;
        public GameObject bg2;
        public GameObject bg3;
        /// <summary>
        /// Transition shader, looked up once in Start and assigned to a background material when a
        /// round ends.
        /// </summary>
        private Shader s;
        /// <summary>
        /// Seconds of idle play in a round before DoTipContent fires once.
        /// </summary>
        private float tipMaxTime = 15;
        private int gameLayer = 0;            //关卡数,默认0 为初始化状态
        /// <summary>
        /// The progress fields hold the 1-based index of the difference the player is looking for
        /// in that round. Round 1 has one difference, round 2 has two and round 3 has three.
        /// </summary>
        private int progress3 = 1;
        private int progress2 = 1;
        private int progress1 = 1;
        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// PK mode only: the outcome of the single answer, which the next NextGame reports to
        /// PkQuestionMgr.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set after a wrong answer in normal mode, or after a repeat pick of a found piece, so the
        /// next NextGame calls RestartGame and reopens input in the same round instead of
        /// advancing.
        /// </summary>
        private bool ReAnswer;
        private bool isGameStart;        //游戏是否开始
        private bool tip;               //游戏过程中是否提示
        private bool doTip;             //是否已经提示
        private float tipCurrentTime = 0;
        /// <summary>
        /// Set once the PK round has started, so the second NextGame call reports the result
        /// instead of starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Candidate list for the round; AfterGameInit puts the first-time cursor on its first
        /// element.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// The B piece under the cursor, read by Update on Enter and by OnAnswerError.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Answer lists, filled by SetRandomDiffGameN in pick order with the B pieces whose A
        /// counterparts were hidden. Games 2 and 3 remove entries as they are found.
        /// </summary>
        public List<GameObject> game1RandomSet;
        public List<GameObject> game2RandomSet;
        public List<GameObject> game3RandomSet;
        /// <summary>
        /// B pieces already answered correctly in the current round. Choosing one again is treated
        /// as a retry, not as an error.
        /// </summary>
        private List<GameObject> hasChoiced;
        /// <summary>
        /// Maps each found B piece to its tick clone, so a piece never gets two clones.
        /// </summary>
        private Dictionary<GameObject, GameObject> remap2;
        private Dictionary<GameObject, GameObject> remap3;
        /// <summary>
        /// When true, the next RestartGame skips replaying the intro narration once.
        /// </summary>
        private bool replayTitle;
        /// <summary>
        /// Intro narration, played at each round start and on retries after a wrong answer.
        /// </summary>
        public void PlaySoundDetal() {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT8L5",false,1);
        }
        public void playSoundChoiceObjectEnter() {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem",false,1);
        }
        /// <summary>
        /// Stops the narration; both answer handlers call it.
        /// </summary>
        public void StopSoundDetal() {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT8L5");
        }
        /// <summary>
        /// Sets up the shaders, the tick template and the navigation table, reads the play mode,
        /// and then starts the title. InitLayerChecks must run before ShowTitle's delayed
        /// InitAllGameStates fills the table, and isPKModel must be set before the first NextGame
        /// reads it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            s = Shader.Find("UI/duijiaoxian");
            // Every background starts on the default UI shader; the round-end transition later
            // swaps shader s onto the same material.
            Material m1 =bg1.GetComponent<Image>().material;
            m1.shader = Shader.Find("UI/Default");
            Material m2 = bg2.GetComponent<Image>().material;
            m2.shader = Shader.Find("UI/Default");
            Material m3 = bg3.GetComponent<Image>().material;
            m3.shader = Shader.Find("UI/Default");
            // Moving the template out of view before activating it keeps it unseen while it stays
            // active, so clones made from it start active. Each clone's position is then
            // overwritten with the chosen piece's position.
            duicuo.transform.localPosition = new Vector3(float.MaxValue,float.MaxValue,float.MaxValue);
            SetDefaultShader(ox_spine);
            duicuo.SetActive(true);
            SetDefaultShader(ox_spine);
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Puts the Spine premultiplied-alpha shader on the SkeletonGraphic material of g.
        /// </summary>
        private void SetDefaultShader(GameObject g) {
            Material mat = g.GetComponent<SkeletonGraphic>().material;
            mat.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with background music and the game-name clip. Four seconds later it
        /// swaps to the game content, registers the navigation targets and starts the first round
        /// through NextGame.
        /// </summary>
        public void ShowTitle() {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT8L5");
            DelayDo(() => {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            },4);
        }

        /// <summary>
        /// Registers every B piece under its round number (1, 2 or 3). The number matches
        /// gameLayer, so cursor navigation moves only among the current round's pieces.
        /// </summary>
        public void InitAllGameStates()
        {
            AddCheckTarget(ti1BSet1, 1);
            AddCheckTarget(ti1BSet2, 1);
            AddCheckTarget(ti1BSet3, 1);
            AddCheckTarget(ti1BSet4, 1);

            AddCheckTarget(ti2BSet1, 2);
            AddCheckTarget(ti2BSet2, 2);
            AddCheckTarget(ti2BSet3, 2);
            AddCheckTarget(ti2BSet4, 2);
            AddCheckTarget(ti2BSet5, 2);
            AddCheckTarget(ti2BSet6, 2);

            AddCheckTarget(ti3BSet1, 3);
            AddCheckTarget(ti3BSet2, 3);
            AddCheckTarget(ti3BSet3, 3);
            AddCheckTarget(ti3BSet4, 3);
            AddCheckTarget(ti3BSet5, 3);
            AddCheckTarget(ti3BSet6, 3);
            AddCheckTarget(ti3BSet7, 3);
            AddCheckTarget(ti3BSet8, 3);
            AddCheckTarget(ti3BSet9, 3);
        }

        /// <summary>
        /// Central step of the flow, called after the title, after a round ends and after each
        /// wrong answer. A pending retry (ReAnswer) wins and only reopens input. In PK mode the
        /// first call starts the round chosen by pkRound and the second reports PKResult. Otherwise
        /// gameLayer advances 0→1→2→3, and the value 4 ends the game with GameOverSendScore.
        /// </summary>
        public void NextGame() {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the idle timer only if tips are running; PauseTip and ReTip reset it again
            // when a round starts.
            if (tip) {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer) {
                RestartGame();
                return;
            }
            if (isPKModel) {
                if (!playedPK) {
                    playedPK = true;
                    // pkRound 1 or 2 picks that round, and any other value plays round 3.
                    // gameLayer is set directly because the normal increment is skipped here.
                    if (pkRound == 1) {
                        PauseTip();
                        ReTip();
                        gameLayer = 1;
                        StartGame1();
                    }else if (pkRound == 2) {
                        PauseTip();
                        ReTip();
                        gameLayer = 2;
                        StartGame2();
                    } else {
                        PauseTip();
                        ReTip();
                        gameLayer = 3;
                        StartGame3();
                    }
                } else {
                    if (PKResult)
						SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    else
						SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
            } else {
                // Example: after round 3 ends, gameLayer becomes 4, no round matches, and the
                // score is sent.
                gameLayer++;
                if (gameLayer == 1) {
                    PauseTip();
                    ReTip();
                    StartGame1();
                } else if(gameLayer == 2) {
                    PauseTip();
                    ReTip();
                    StartGame2();
                }else if (gameLayer == 3) {
                    PauseTip();
                    ReTip();
                    StartGame3();
                } else {
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Reopens input for the current round without rebuilding it, so the answers, progress and
        /// tick marks stay as they were and the cursor stays on its last target. Replays the
        /// narration unless replayTitle asks to skip it once.
        /// </summary>
        public void RestartGame() {
            if (replayTitle) {
                replayTitle = false;
            }else{
                PlaySoundDetal();
            }
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
           
        }
        /// <summary>
        /// Plays the select sound and moves the current round's cursor onto defaultTarget by
        /// copying its local position. SetAsLastSibling draws the cursor above its siblings. Also
        /// records defaultTarget as the choice that Enter will submit.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            if (gameLayer == 1) {
                ti1BCursor.SetActive(true);
                ti1BCursor.transform.localPosition = defaultTarget.transform.localPosition;
                ti1BCursor.transform.SetAsLastSibling();
            }

            if (gameLayer == 2) {
                ti2BCursor.SetActive(true);
                ti2BCursor.transform.localPosition = defaultTarget.transform.localPosition;
                ti2BCursor.transform.SetAsLastSibling();
            }

            if (gameLayer == 3) {
                ti3BCursor.SetActive(true);
                ti3BCursor.transform.localPosition = defaultTarget.transform.localPosition;
                ti3BCursor.transform.SetAsLastSibling();
            }

            currentChoiceTarget = defaultTarget;
        }
       
        /// <summary>
        /// Runs when a round's pictures have slid in, and after each found difference that is not
        /// the last. With continueGame false the cursor starts on toShowList[0]; with true it stays
        /// on the piece just answered. SetDefaultInputObject runs first because it sets the layer
        /// and the starting point that GetNextInputObject reads.
        /// </summary>
        public void AfterGameInit(int gameLayer,bool continueGame = false)
        {
            ReTip();
            if (gameLayer == 1) {
                if (!continueGame) {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                } else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            } else if (gameLayer == 2) {
                if (!continueGame) {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                } else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            } else if (gameLayer == 3) {
                if (!continueGame) {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                } else {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }

            // Input opens last, after the cursor and navigation state are in place.
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the given objects into toShowList, then gives the shuffled objects the original
        /// positions in order, so the pieces swap places. The loop empties the input list.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> list = new List<Vector3>();
            foreach (var go in gameObjects) {
                list.Add(go.transform.position);
            }

            toShowList = new List<GameObject>();
            // i stays 0 while count drops by one each pass, so the loop runs once per element. The
            // integer Random.Range excludes its upper bound, so nextRandom is always a valid
            // index.
            for (int count = gameObjects.Count, i = 0; i < count; count -= 1, i -= 1, i += 1) {
                var nextRandom = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[nextRandom]);
                gameObjects.RemoveAt(nextRandom);
            }

            // Example: with objects A, B and C at p0, p1 and p2 shuffled to C, A, B, C moves to
            // p0, A to p1 and B to p2.
            for (int i = 0; i < list.Count; i++) {
                toShowList[i].transform.position = (list[i]);
            }
        }

        /// <summary>
        /// Picks the single difference of round 1. Random.Range(1, 5) yields 1 to 4; the A piece
        /// with that number is hidden, and the B piece with the same number becomes the answer.
        /// </summary>
        public void SetRandomDiffGame1() {
            game1RandomSet = new List<GameObject>();
            int random1 = UnityEngine.Random.Range(1, 5);
            if (random1 == 1) {
                ti1ASet1.SetActive(false);
                game1RandomSet.Add(ti1BSet1);
            } else if(random1 == 2) {
                ti1ASet2.SetActive(false);
                game1RandomSet.Add(ti1BSet2);
            } else if (random1 == 3) {
                ti1ASet3.SetActive(false);
                game1RandomSet.Add(ti1BSet3);
            } else {
                ti1ASet4.SetActive(false);
                game1RandomSet.Add(ti1BSet4);
            }
        }

        /// <summary>
        /// Picks two different differences for round 2 from 1 to 6, hiding each chosen A piece and
        /// adding its B piece to game2RandomSet.
        /// </summary>
        public void SetRandomDiffGame2() {
            game2RandomSet = new List<GameObject>();
            int random1 = UnityEngine.Random.Range(1, 7);
            if (random1 == 1) {
                ti2ASet1.SetActive(false);
                game2RandomSet.Add(ti2BSet1);
            }else if (random1 == 2) {
                ti2ASet2.SetActive(false);
                game2RandomSet.Add(ti2BSet2);
            }else if (random1 == 3) {
                ti2ASet3.SetActive(false);
                game2RandomSet.Add(ti2BSet3);
            }else if (random1 == 4) {
                ti2ASet4.SetActive(false);
                game2RandomSet.Add(ti2BSet4);
            }else if (random1 == 5) {
                ti2ASet5.SetActive(false);
                game2RandomSet.Add(ti2BSet5);
            }else {
                ti2ASet6.SetActive(false);
                game2RandomSet.Add(ti2BSet6);
            }
            // Redraws until the second pick differs from the first, so the two answers are
            // distinct; with six choices, each draw repeats the first pick with chance 1/6.
            int random2 = 1;
            while (true) {
                random2 = UnityEngine.Random.Range(1, 7);
                if (random2 != random1) {
                    break;
                }
            }
            if (random2 == 1) {
                ti2ASet1.SetActive(false);
                game2RandomSet.Add(ti2BSet1);
            } else if (random2 == 2) {
                ti2ASet2.SetActive(false);
                game2RandomSet.Add(ti2BSet2);
            } else if (random2 == 3) {
                ti2ASet3.SetActive(false);
                game2RandomSet.Add(ti2BSet3);
            } else if (random2 == 4) {
                ti2ASet4.SetActive(false);
                game2RandomSet.Add(ti2BSet4);
            } else if (random2 == 5) {
                ti2ASet5.SetActive(false);
                game2RandomSet.Add(ti2BSet5);
            } else {
                ti2ASet6.SetActive(false);
                game2RandomSet.Add(ti2BSet6);
            }
        }

        /// <summary>
        /// Round 3 picks three distinct numbers from 1 to 9 the same way, giving three answers.
        /// </summary>
        public void SetRandomDiffGame3() {
            game3RandomSet = new List<GameObject>();
            int random1 = UnityEngine.Random.Range(1, 10);
            if (random1 == 1)
            {
                ti3ASet1.SetActive(false);
                game3RandomSet.Add(ti3BSet1);
            }
            else if (random1 == 2)
            {
                ti3ASet2.SetActive(false);
                game3RandomSet.Add(ti3BSet2);
            }
            else if (random1 == 3)
            {
                ti3ASet3.SetActive(false);
                game3RandomSet.Add(ti3BSet3);
            }
            else if (random1 == 4)
            {
                ti3ASet4.SetActive(false);
                game3RandomSet.Add(ti3BSet4);
            }
            else if (random1 == 5)
            {
                ti3ASet5.SetActive(false);
                game3RandomSet.Add(ti3BSet5);
            }
            else if (random1 == 6)
            {
                ti3ASet6.SetActive(false);
                game3RandomSet.Add(ti3BSet6);
            }
            else if (random1 == 7)
            {
                ti3ASet7.SetActive(false);
                game3RandomSet.Add(ti3BSet7);
            }else if (random1 == 8) {
                ti3ASet8.SetActive(false);
                game3RandomSet.Add(ti3BSet8);
            }else {
                ti3ASet9.SetActive(false);
                game3RandomSet.Add(ti3BSet9);
            }

            int random2 = 1;
            while (true) {
                random2 = UnityEngine.Random.Range(1,10);
                if (random2 != random1) {
                    break;
                }
            }
            if (random2 == 1) {
                ti3ASet1.SetActive(false);
                game3RandomSet.Add(ti3BSet1);
            } else if (random2 == 2) {
                ti3ASet2.SetActive(false);
                game3RandomSet.Add(ti3BSet2);
            } else if (random2 == 3) {
                ti3ASet3.SetActive(false);
                game3RandomSet.Add(ti3BSet3);
            } else if (random2 == 4) {
                ti3ASet4.SetActive(false);
                game3RandomSet.Add(ti3BSet4);
            } else if (random2 == 5) {
                ti3ASet5.SetActive(false);
                game3RandomSet.Add(ti3BSet5);
            } else if (random2 == 6) {
                ti3ASet6.SetActive(false);
                game3RandomSet.Add(ti3BSet6);
            } else if (random2 == 7) {
                ti3ASet7.SetActive(false);
                game3RandomSet.Add(ti3BSet7);
            } else if(random2 == 8) {
                ti3ASet8.SetActive(false);
                game3RandomSet.Add(ti3BSet8);
            } else {
                ti3ASet9.SetActive(false);
                game3RandomSet.Add(ti3BSet9);
            }

            // The third pick must avoid both earlier picks, so each draw succeeds with chance 7/9.
            int random3 = 1;
            while (true) {
                random3 = UnityEngine.Random.Range(1, 10);
                if (random3 != random1 && random3!=random2) {
                    break;
                }
            }
            if (random3 == 1) {
                ti3ASet1.SetActive(false);
                game3RandomSet.Add(ti3BSet1);
            } else if (random3 == 2) {
                ti3ASet2.SetActive(false);
                game3RandomSet.Add(ti3BSet2);
            } else if (random3 == 3) {
                ti3ASet3.SetActive(false);
                game3RandomSet.Add(ti3BSet3);
            } else if (random3 == 4) {
                ti3ASet4.SetActive(false);
                game3RandomSet.Add(ti3BSet4);
            } else if (random3 == 5) {
                ti3ASet5.SetActive(false);
                game3RandomSet.Add(ti3BSet5);
            } else if (random3 == 6) {
                ti3ASet6.SetActive(false);
                game3RandomSet.Add(ti3BSet6);
            } else if (random3 == 7) {
                ti3ASet7.SetActive(false);
                game3RandomSet.Add(ti3BSet7);
            } else if(random3 == 8) {
                ti3ASet8.SetActive(false);
                game3RandomSet.Add(ti3BSet8);
            } else {
                ti3ASet9.SetActive(false);
                game3RandomSet.Add(ti3BSet9);
            }
        }
        
        //第一题开始 =====================================================================================
        public void StartGame1()
        {
            // Builds round 1. It clears the found pieces, shows the background and narration, and
            // picks the difference. It then raises both pictures by 1000 units, and the actions
            // tween them back to their saved positions with an OutBack ease over one second.
            // AfterGameInit(1) opens input after a three-second delay.
            hasChoiced = new List<GameObject>();
            bg1.SetActive(true);
            PlaySoundDetal();
            toShowList = new List<GameObject>() { ti1BSet1,ti1BSet2,ti1BSet3, ti1BSet4};
            ti1ARoot.SetActive(false);
            t11BRoot.SetActive(false);
            ti1Root.SetActive(true);
            progress1 = 1;
            SetRandomDiffGame1();
            // Saved before the offset, so the tweens return to the layout positions.
            Vector3 a1v = ti1ARoot.transform.localPosition;
            Vector3 b1v = t11BRoot.transform.localPosition;
            ti1ARoot.transform.localPosition = ti1ARoot.transform.localPosition + new Vector3(0,1000,0);
            t11BRoot.transform.localPosition = t11BRoot.transform.localPosition + new Vector3(0,1000,0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(ti1ARoot, (() => {
                ti1ARoot.transform.DOLocalMove(a1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(t11BRoot, (() => {
                t11BRoot.transform.DOLocalMove(b1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            var v = 3;
            DelayDo(() => {
                AfterGameInit(1);
            }, v);
        }
        //第二题 =====================================================================================
        public void StartGame2()
        {
            // Same sequence as round 1, with six candidates and two differences.
            hasChoiced = new List<GameObject>();
            bg2.SetActive(true);
            PlaySoundDetal();
            toShowList = new List<GameObject>() { ti2BSet1,ti2BSet2,ti2BSet3, ti2BSet4,ti2BSet5,ti2BSet6};
            ti2ARoot.SetActive(false);
            ti2BRoot.SetActive(false);
            ti2Root.SetActive(true);
            progress2 = 1;
            SetRandomDiffGame2();
            Vector3 a1v = ti2ARoot.transform.localPosition;
            Vector3 b1v = ti2BRoot.transform.localPosition;
            ti2ARoot.transform.localPosition = ti2ARoot.transform.localPosition + new Vector3(0, 1000, 0);
            ti2BRoot.transform.localPosition = ti2BRoot.transform.localPosition + new Vector3(0, 1000, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(ti2ARoot, (() => {
                ti2ARoot.transform.DOLocalMove(a1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(ti2BRoot, (() => {
                ti2BRoot.transform.DOLocalMove(b1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            var v = 3;
            DelayDo(() => {
                AfterGameInit(2);
            }, v);
        }
        
        //第三题开始 =====================================================================================
        public void StartGame3()
        {
            // Same sequence for round 3, with nine candidates and three differences.
            hasChoiced = new List<GameObject>();
            bg3.SetActive(true);
            PlaySoundDetal();
            toShowList = new List<GameObject>() { ti3BSet1,ti3BSet2,ti3BSet3,ti3BSet4,ti3BSet5,ti3BSet6,ti3BSet7,ti3BSet8,ti3BSet9};
            ti3ARoot.SetActive(false);
            ti3BRoot.SetActive(false);
            ti3Root.SetActive(true);
            progress3 = 1;
            SetRandomDiffGame3();
            Vector3 a1v = ti3ARoot.transform.localPosition;
            Vector3 b1v = ti3BRoot.transform.localPosition;
            ti3ARoot.transform.localPosition = ti3ARoot.transform.localPosition + new Vector3(0, 1000, 0);
            ti3BRoot.transform.localPosition = ti3BRoot.transform.localPosition + new Vector3(0, 1000, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(ti3ARoot, (() => {
                ti3ARoot.transform.DOLocalMove(a1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(ti3BRoot, (() => {
                ti3BRoot.transform.DOLocalMove(b1v, 1).SetEase(Ease.OutBack, 1, 0.1f);
            }));

            var v = 3;
            DelayDo(() => {
                AfterGameInit(3);
            }, v);
        }
        //游戏内容 =====================================================================================

        //键盘状态
        private bool canChoice;
        
        /// <summary>
        /// Per-frame loop that handles pause, the play timer, arrow-key navigation, Enter to
        /// answer, and the idle tip timer.
        /// </summary>
        void Update()
        {
            // While paused, the tracked cursor is hidden and nothing else runs, so timers and
            // input freeze. On resume the cursor is shown again and its animator restarted.
            if (GetPause()) {
                if (currentCursor != null && currentCursor.activeSelf) {
                    currentCursor.SetActive(false);
                }
                return;
            }
            
            if (currentCursor != null && !currentCursor.activeSelf) {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            
            if (isGameStart) {
                // Play time accumulates from the first NextGame on, including the gaps between
                // rounds but not time spent paused.
                timerCount += Time.deltaTime;
            }

            if (canChoice)
            {
                // Keys pressed this frame are summed, so opposite keys cancel to zero and two
                // perpendicular keys give a diagonal. For example, Up+Right becomes (1,1,0), which
                // GetNextInputObject normalizes to about (0.71,0.71,0).
                Vector3 inputDir = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDir += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDir += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDir += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDir += Vector3.left;
                }

                if (inputDir != Vector3.zero)
                {
                    // If no piece lies in that direction, GetNextInputObject returns the current
                    // piece and the cursor stays put.
                    var next = GetNextInputObject(inputDir);
                    currentChoiceTarget = next;
                    HightLightTarget(next);
                }

                // Enter closes input before answering, so repeated presses cannot submit again
                // while the delayed result runs; the tip timer stops too.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1) {
                        OnChoiceGame1(currentChoiceTarget);
                    } else if(gameLayer == 2) {
                        OnChoiceGame2(currentChoiceTarget);
                    } else if (gameLayer == 3) {
                        OnChoiceGame3(currentChoiceTarget);
                    }
                }
            }
            // Counts idle time only while tips are on and not yet shown. The tip fires once after
            // tipMaxTime seconds if isTips allows it.
            if (tip && !doTip) {
                tipCurrentTime += Time.deltaTime;
                if (isTips &&  tipCurrentTime >= tipMaxTime) {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Turns tips off and zeroes the timer; it is called on answering and before each round
        /// starts.
        /// </summary>
        public void PauseTip() {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the idle tip timer from zero.
        /// </summary>
        public void ReTip() {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }
        //游戏响应 =====================================================================================

        public void OnChoiceGame1(GameObject currentChoiceTarget) {
            // Round 1 has one answer, compared by identity with game1RandomSet[progress1 - 1],
            // that is, index 0. A correct pick gets a tick clone at the piece and is recorded in
            // hasChoiced.
            GameObject dg = null;
            if (currentChoiceTarget == game1RandomSet[progress1-1]) {
                dg = GameObject.Instantiate(duicuo, currentChoiceTarget.transform.parent);
                dg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                dg.transform.localPosition = currentChoiceTarget.transform.localPosition;
                hasChoiced.Add(currentChoiceTarget);
                OnAnswerCorrect();
            } else {
                OnAnswerError();
            }
        }

        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            // Rounds 2 and 3 accept the answers in any order. A hit is removed from the answer
            // list, so choosing it again falls to OnAnswerError, which finds it in hasChoiced and
            // treats it as a retry.
            if (game2RandomSet.Contains(currentChoiceTarget)) {
                game2RandomSet.Remove(currentChoiceTarget);
                // The map is created on first use and kept across rounds; its keys are round 2
                // pieces only.
                if (remap2 == null) {
                    remap2 = new Dictionary<GameObject, GameObject>();
                }

                if (!remap2.ContainsKey(currentChoiceTarget)) {
                    var dg = GameObject.Instantiate(duicuo, currentChoiceTarget.transform.parent);
                    dg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    dg.transform.localPosition = currentChoiceTarget.transform.localPosition;
                    remap2.Add(currentChoiceTarget,dg);
                }
                hasChoiced.Add(currentChoiceTarget);
                OnAnswerCorrect();
            } else
            {
                OnAnswerError();
            }
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            // Same scheme as round 2, with its own answer list and tick map.
            if (game3RandomSet.Contains(currentChoiceTarget)) {
                game3RandomSet.Remove(currentChoiceTarget);
                if (remap3 == null) {
                    remap3 = new Dictionary<GameObject, GameObject>();
                }
                if (!remap3.ContainsKey(currentChoiceTarget)) {
                    var dg = GameObject.Instantiate(duicuo, currentChoiceTarget.transform.parent);
                    dg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    dg.transform.localPosition = currentChoiceTarget.transform.localPosition;
                    remap3.Add(currentChoiceTarget, dg);
                }
                hasChoiced.Add(currentChoiceTarget);
                OnAnswerCorrect();
            } else {
                OnAnswerError();
            }
        }

        /// <summary>
        /// Drops the tracked cursor so Update no longer shows or hides it; the per-round cursor
        /// objects stay where they are.
        /// </summary>
        public void HideAllCursor() {
            currentCursor = null;
        }

        /// <summary>
        /// Counts the hit, stops the narration and schedules two steps. After 1 second it plays the
        /// correct sound and, on the round's last difference only, the O animation. After 2.5
        /// seconds it moves on to either the next difference of the same round or the round's end.
        /// </summary>
        public void OnAnswerCorrect()
        {
            currectCount++;
            Debug.Log("correct!");
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel) {
                PKResult = true;
            }else{
                // In normal mode a correct answer clears any pending retry, so the next NextGame
                // advances.
                ReAnswer = false;
            }
            var oxTime = 1;
            DelayDo((() => {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                var bool1 = true;
                // bool1 is false while differences remain: round 2 at its first, and round 3 at
                // its first or second. Example: in round 3, progress3 = 2 means one more is left
                // to find, so there is no O animation yet.
                if ( gameLayer == 2 && progress2 == 1) {
                    bool1 = false;
                } else if(gameLayer == 3 && progress3 == 1) {
                    bool1 = false;
                } else if(gameLayer == 3 && progress3 == 2)
                {
                    bool1 = false;
                } else {
                    bool1 = true;
                }

                if (bool1) {
                    // The O animation hides ox_spine when it completes, ready for the next answer.
                    DoAndDelayShowGameObject(ox_spine, (() => {
                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete +=
                            entry => { ox_spine.SetActive(false); };
                    }));

                }

            }),oxTime);
           
            var v = 1.5f;
            DelayDo((() => {
                // Same three cases as above: bump the progress and reopen input with the cursor
                // kept on the found piece.
                if ( gameLayer == 2 && progress2 == 1) {
                    
                     progress2 = 2;
                    AfterGameInit(2,true);
                } else if(gameLayer == 3 && progress3 == 1)
                {
                    progress3 = 2;
                    AfterGameInit(3,true);
                } else if(gameLayer == 3 && progress3 == 2) {
                    progress3 = 3;
                    AfterGameInit(3, true);
                }else {
                    // In normal mode, rounds 1 and 2 play an exit. Shader s goes on the background
                    // with its open and startTime parameters, the background is hidden 2 seconds
                    // later, and both pictures slide down 1000 units over 1 second. Round 3 and PK
                    // mode skip this.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        if (gameLayer == 1) {
                            var mat = bg1.GetComponent<Image>().material;
                            mat.shader = s;
                            mat.SetFloat("open",1);
                            mat.SetFloat("startTime", Time.time);
                            DelayDo((() => {
                                bg1.SetActive(false);
                            }),2);
                            var g1 = ti1ARoot;
                            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g1, (() => {
                                g1.transform.DOLocalMove(g1.transform.localPosition + new Vector3(0, -1000, 0), 1)
                                    .SetEase(Ease.InOutQuint);
                            }));
                            var g2 = t11BRoot;
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g2, (() => {
                                g2.transform.DOLocalMove(g2.transform.localPosition + new Vector3(0, -1000, 0), 1)
                                    .SetEase(Ease.InOutQuint);
                            }));
                        }else if (gameLayer == 2) {
                            var mat = bg2.GetComponent<Image>().material;
                            mat.shader = s;
                            mat.SetFloat("open",1);
                            mat.SetFloat("startTime", Time.time);
                            DelayDo((() => {
                                bg2.SetActive(false);
                            }),2);
                            var g1 = ti2ARoot;
                            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g1, (() => {
                                g1.transform.DOLocalMove(g1.transform.localPosition + new Vector3(0, -1000, 0), 1)
                                    .SetEase(Ease.InOutQuint);
                            }));
                            var g2 = ti2BRoot;
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g2, (() => {
                                g2.transform.DOLocalMove(g2.transform.localPosition + new Vector3(0, -1000, 0), 1)
                                    .SetEase(Ease.InOutQuint);
                            }));
                        }
                    }
                    // NextGame follows 1 second later. Example for round 1: correct at 0 s, exit
                    // at 2.5 s, NextGame starts round 2 at 3.5 s, and bg1 is hidden at 4.5 s.
                    var v1 = 1;
                    DelayDo((() => {
                      
                        NextGame();
                    }), v1);
                }
            }), oxTime + v);
        }

        /// <summary>
        /// Handles a wrong pick. Choosing a piece already found is not counted: it sets a silent
        /// retry and reopens input at once through NextGame and RestartGame. A real mistake stops
        /// the narration, plays the error sound and the X animation, and calls NextGame after 1
        /// second, or 2 seconds in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            float wrongTime = 1;
            // Reads the field currentChoiceTarget, which Update has just set to the submitted
            // piece.
            if (hasChoiced.Contains(currentChoiceTarget)) {
                replayTitle = true;
                ReAnswer = true;
                wrongTime = 0;
                DelayDo((() => {
                    NextGame();
                }), wrongTime);
                return;
            }

            StopSoundDetal();
            // PK mode records a loss with no retry, so NextGame reports Lose. Normal mode counts
            // the error and flags a retry of the same round.
            if (isPKModel) {
                PKResult = false;
                ReAnswer = false;
            }else{
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, (() => {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete +=
                    entry => { ox_spine.SetActive(false); };
            }));

            if (isPKModel) {
                wrongTime = 2;
            }
         
            DelayDo((() => {
                NextGame();
            }), wrongTime);
        }
        
        /// <summary>
        /// Tip hooks; both only log.
        /// </summary>
        private void DoTipContent() {
            Debug.Log("do tip content");
        }
        private void StopTipContent() {
            Debug.Log("stop tip content");
        }
        
        /// <summary>
        /// canChoice gates all arrow and Enter handling in Update.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }
        //辅助 =====================================================================================
        private void SetDefaultSpineAnimation(GameObject g)
        {
            // Resets g's skeleton to its setup pose and clears its animation tracks, only when the
            // SkeletonGraphic has a skeleton.
            var s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }
        //辅助 =====================================================================================
        private int pkRound;
        /// <summary>
        /// Set once in Start from IsPKMode; pkRound is filled at the same time, in PK mode only.
        /// </summary>
        private bool isPKModel;
        //是否是PK模式
        private bool IsPKMode()
        {
            // Only GamePlayModeEnum.Pk counts as PK; Review, the day-task modes and any other
            // value return false. In PK mode it also caches which round to play.
            bool result = false;
            GamePlayModeEnum gameType = SingletonMono<DataMgr>.Instance.GamePlayMode;
            if (gameType == GamePlayModeEnum.Review)
            {
                //复习
                result = false;
            }
            else if (gameType == GamePlayModeEnum.DayTask || gameType == GamePlayModeEnum.DayTaskRestart)
            {
                //晨考
                result = false;
            }
            else if (gameType == GamePlayModeEnum.Pk)
            {
                //PK
                pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject. Later
        /// calls reuse it, so ox_spine always gets the position it had on its first use.
        /// </summary>
        private Dictionary<GameObject,Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Adds a new DelayPlayer to g on each call and hands it g, the remembered position and the
        /// action.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g,Action action) {
            if (doAndDelayShowGameObjectDictionary == null) {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g)) {
                doAndDelayShowGameObjectDictionary.Add(g,g.transform.localPosition);
            }
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g],action);
        }

        /// <summary>
        /// Adds a DelayPlayer to g and passes it the action; the StartGameN slide-ins and the exit
        /// slides go through here.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action) {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Hands action and v to a DelayPlayer added to this panel's object; each call adds another
        /// component and returns it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v) {
            DelayPlayer d = gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action,v);
        }
        /// <summary>
        /// DOTween.KillAll stops every running tween, including ones owned by other objects, so
        /// none keeps driving this panel's transforms after destruction.
        /// </summary>
        protected override void OnDestroy() {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
        }

        /// <summary>
        /// Navigation table that maps a round number to the B pieces the cursor may move between.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Piece the cursor is on; GetNextInputObject measures from it.
        /// </summary>
        private GameObject lastCheck;
        /// <summary>
        /// Round key used for navigation; it is -1 until SetDefaultInputObject finds a piece.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-angle, in degrees, of the cone searched in the pressed direction.
        /// </summary>
        private float angleOfCheck = 60;
        /// <summary>
        /// 初始化图层检测
        /// </summary>
        private void InitLayerChecks()
        {
            // Must run before AddCheckTarget, which indexes this dictionary.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds gameObject to the layer's list, creating the list on first use and ignoring
        /// duplicates.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var l = inputLayerChecks[layer];
            if (!l.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Finds the layer whose list holds g and makes g the navigation start. If no list holds
        /// it, both fields keep their values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int key in inputLayerChecks.Keys)
            {
                var l = inputLayerChecks[key];
                if (l.Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Returns the nearest piece of the current layer that lies within 60 degrees of the
        /// pressed direction, by world position, and moves lastCheck to it. With no candidate it
        /// returns lastCheck unchanged. currentLayer must be a key already added, or the dictionary
        /// indexer throws.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            // cos 60° is 0.5, so a piece qualifies when the angle between the direction and the
            // offset to it is under 60 degrees.
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float distance = float.MaxValue;
            GameObject result = null;
            foreach (var g in gameObjects)
            {
                if (g != lastCheck)
                {
                    // Example: from (0,0), pressing Right with pieces at (100,0) and (100,150)
                    // gives dots of 1 and about 0.55, both over 0.5. Their squared distances are
                    // 10000 and 32500, so (100,0) wins.
                    Vector3 v = g.transform.position - lastCheck.transform.position;
                    Vector3 n = Vector3.Normalize(v);
                    float dot = Vector3.Dot(n, inputDirection);
                    if (dot > cosAngle)
                    {
                        // The squared length keeps the same order as the length, without a square
                        // root.
                        float distanceNow = Vector3.SqrMagnitude(v);
                        if (distanceNow < distance)
                        {
                            distance = distanceNow;
                            result = g;
                        }
                    }
                }
              
            }

            if (result != null)
            {
                lastCheck = result;
            }

            return lastCheck;
        }
    }
}
