/*
 * Runs a three-round matching puzzle. In each round a left board shows a picture split into slots
 * and a right board lists shuffled answer pieces. The player uses the arrow keys and Enter to pick
 * an answer, steer it over a slot and confirm the match. Start hides the scene and shows the
 * title, then NextGame starts round 1; each StartGameN slides the boards in, pairs every answer
 * with its slot in choiceAndPieceMap and hands input to AfterGameInit. isLeftOp splits selection
 * into two phases: moving among answers on the right, then moving the chosen answer across slots
 * on the left. OnChoiceGameN judges the match and calls OnAnswerCorrect or OnAnswerError, which
 * set ReAnswer and PKResult and call NextGame again to resume the round, advance, or report a PK
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using AnimationState = Spine.AnimationState;

namespace ETHotfix
{
    public class GamePrimaryT12L2 : GameBasePanel
    {
        /// <summary>
        /// Title screen shown by ShowTitle for four seconds before gameContent replaces it.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// Result animation shared by all rounds: it plays "O" when a round is finished and "X" on
        /// every wrong match, and hides itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Left board holding the outline and the slot containers. Each StartGameN drops it from
        /// local y 700 to -12. After rounds 1 and 2, OnAnswerCorrect slides it down to y -700.
        /// </summary>
        public GameObject zuobeiban;
        /// <summary>
        /// Outlines for rounds 1, 2 and 3; StartGameN activates exactly the one for its round and
        /// deactivates the other two.
        /// </summary>
        public GameObject lunkuoxian1;
        public GameObject lunkuoxian2;
        public GameObject lunkuoxian3;

        /// <summary>
        /// Round-1 slot container and its six slots. Each slot is the value paired with the
        /// same-suffixed daan1 answer in choiceAndPieceMap. A slot is shown while it is the
        /// highlighted target of the slot phase and stays shown once matched.
        /// </summary>
        public GameObject suipian1;
        public GameObject suipian1_1;
        public GameObject suipian1_2;
        public GameObject suipian1_3;
        public GameObject suipian1_4;
        public GameObject suipian1_5;
        public GameObject suipian1_6;

        /// <summary>
        /// Round-2 slot container and its seven slots, paired with daan2_1 to daan2_7 the same way
        /// as in round 1.
        /// </summary>
        public GameObject suipian2;
        public GameObject suipian2_1;
        public GameObject suipian2_2;
        public GameObject suipian2_3;
        public GameObject suipian2_4;
        public GameObject suipian2_5;
        public GameObject suipian2_6;
        public GameObject suipian2_7;

        /// <summary>
        /// Round-3 slot container and its eight slots, paired with daan3_1 to daan3_8.
        /// </summary>
        public GameObject suipian3;
        public GameObject suipian3_1;
        public GameObject suipian3_2;
        public GameObject suipian3_3;
        public GameObject suipian3_4;
        public GameObject suipian3_5;
        public GameObject suipian3_6;
        public GameObject suipian3_7;
        public GameObject suipian3_8;

        /// <summary>
        /// Right board holding the answer lists; each StartGameN drops it from local y 730 to -24,
        /// and it slides out together with the left board between rounds.
        /// </summary>
        public GameObject youbeiban;
        /// <summary>
        /// Round-1 answer container and its six answers, the keys of choiceAndPieceMap in round 1.
        /// RandomChoices shuffles them, and at most three are on screen at once.
        /// </summary>
        public GameObject daan1;
        public GameObject daan1_1;
        public GameObject daan1_2;
        public GameObject daan1_3;
        public GameObject daan1_4;
        public GameObject daan1_5;
        public GameObject daan1_6;

        public GameObject daan2;
        public GameObject daan2_1;
        public GameObject daan2_2;
        public GameObject daan2_3;
        public GameObject daan2_4;
        public GameObject daan2_5;
        public GameObject daan2_6;
        public GameObject daan2_7;

        public GameObject daan3;
        public GameObject daan3_1;
        public GameObject daan3_2;
        public GameObject daan3_3;
        public GameObject daan3_4;
        public GameObject daan3_5;
        public GameObject daan3_6;
        public GameObject daan3_7;
        public GameObject daan3_8;

        /// <summary>
        /// Pointer beside the highlighted answer. While an answer is being steered over the slots,
        /// it is reparented onto that answer so it travels with it.
        /// </summary>
        public GameObject cursor;

        /// <summary>
        /// Round-2 picture parts revealed with "tu_anxianshi" after a correct match, in reverse
        /// order: slot 2_1 reveals suipian2b7 and slot 2_7 reveals suipian2b1.
        /// </summary>
        public GameObject suipian2b1;
        public GameObject suipian2b2;
        public GameObject suipian2b3;
        public GameObject suipian2b4;
        public GameObject suipian2b5;
        public GameObject suipian2b6;
        public GameObject suipian2b7;

        public GameObject lizidonghua;
        /// <summary>
        /// Per-slot overlays for a correct match. The overlay for the matched slot is activated,
        /// plays "animation" once and is deactivated after two seconds.
        /// </summary>
        public GameObject dadui1_1;
        public GameObject dadui1_2;
        public GameObject dadui1_3;
        public GameObject dadui1_4;
        public GameObject dadui1_5;
        public GameObject dadui1_6;
        public GameObject dadui2_1;
        public GameObject dadui2_2;
        public GameObject dadui2_3;
        public GameObject dadui2_4;
        public GameObject dadui2_5;
        public GameObject dadui2_6;
        public GameObject dadui2_7;
        public GameObject dadui3_1;
        public GameObject dadui3_2;
        public GameObject dadui3_3;
        public GameObject dadui3_4;
        public GameObject dadui3_5;
        public GameObject dadui3_6;
        public GameObject dadui3_7;
        public GameObject dadui3_8;

        public GameObject shoujijiemian;
        public GameObject shouji;

        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        Canvas canvas;

        /// <summary>
        /// Current round, 1 to 3. It starts at 0 in normal mode and NextGame increments it, so the
        /// first call starts round 1 and a value of 4 ends the game. In PK mode it is set directly
        /// from pkRound.
        /// </summary>
        int gameLayer;

        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome of the single PK round. It is true only after that round is fully solved and
        /// false after any wrong match; the reporting call to NextGame reads it.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// When true, the next NextGame call resumes the current round through RestartGame instead
        /// of advancing.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// Hint countdown state. tip means counting is active, doTip means the hint has already
        /// fired for this countdown, and tipCurrentTime grows in Update until it reaches tipMaxTime
        /// seconds.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        private float tipMaxTime = 15;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// False until the PK round has started. After that, the next NextGame call in PK mode
        /// reports the result instead of starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Set by NextGame; while true, Update accumulates timerCount every frame.
        /// </summary>
        private bool isGameStart;
        /// <summary>
        /// Cursor local positions beside the three answer slots, top to bottom. The index matches
        /// the answer's index in toShowList, so answers beyond the third get no cursor placement.
        /// </summary>
        private List<Vector3> fingerRightPositions = new List<Vector3>() {
            new Vector3(766,139,0),
            new Vector3(766,-113,0),
            new Vector3(780,-366,0),
        };

        /// <summary>
        /// All slots of the current round, collected when the answers appear.
        /// </summary>
        private List<GameObject> needSoltInPieces;
        /// <summary>
        /// Maps each answer of the current round to the slot it must be placed on. Every StartGameN
        /// rebuilds it, and OnChoiceGameN looks up the chosen answer in it to judge a match.
        /// </summary>
        private Dictionary<GameObject, GameObject> choiceAndPieceMap;
        /// <summary>
        /// Recorded when an answer is picked. baseParent and baseCursorPosition let RestartGame,
        /// StartGame2 and StartGame3 put the cursor back under its own parent.
        /// </summary>
        private Vector3 basePosition;
        private Vector3 baseCursorPosition;
        private Transform baseParent;

        /// <summary>
        /// Narration clip for this game; each StartGameN starts it, and both answer handlers stop
        /// it.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L2");
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT12L2");
        }

        /// <summary>
        /// Walks up from this object's parent until some ancestor has a Canvas, then caches that
        /// Canvas so later calls skip the walk. A Canvas on this object itself is not checked.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                var parent = gameObject.transform.parent;
                while (true)
                {
                    var g = parent.GetComponent<Canvas>();
                    if (g != null)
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
        /// Sizes a rect to cover the screen in canvas units. For example, a 1920x1080 screen with a
        /// scale factor of 1.5 gives a size of 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var rtf = g.GetComponent<RectTransform>();
            rtf.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Everything is hidden before base.Start so nothing flashes before its round shows it. The
        /// layer checks must exist before any AddCheckTarget call, and isPKModel must be known
        /// before ShowTitle leads to NextGame, which branches on it.
        /// </summary>
        protected override void Start()
        {
            HideGameObjects(new List<GameObject>()
            {
                zuobeiban, lunkuoxian1, lunkuoxian2, lunkuoxian3, suipian1, suipian1_1, suipian1_2, suipian1_3,
                suipian1_4, suipian1_5, suipian1_6,
                suipian2,
                suipian2_1,
                suipian2_2,
                suipian2_3,
                suipian2_4,
                suipian2_5,
                suipian2_6,
                suipian2_7,
                suipian3,
                suipian3_1,
                suipian3_2,
                suipian3_3,
                suipian3_4,
                suipian3_5,
                suipian3_6,
                suipian3_7,
                suipian3_8,
                youbeiban, daan1, daan1_1, daan1_2, daan1_3, daan1_4, daan1_5, daan1_6, daan2, daan2_1, daan2_2,
                daan2_3, daan2_4, daan2_5, daan2_6, daan2_7, daan3, daan3_1, daan3_2, daan3_3, daan3_4, daan3_5,
                daan3_6, daan3_7, daan3_8,
                lizidonghua,
                dadui1_1,
                dadui1_2,
                dadui1_3,
                dadui1_4,
                dadui1_5,
                dadui1_6,
                dadui2_1,
                dadui2_2,
                dadui2_3,
                dadui2_4,
                dadui2_5,
                dadui2_6,
                dadui2_7,
                dadui3_1,
                dadui3_2,
                dadui3_3,
                dadui3_4,
                dadui3_5,
                dadui3_6,
                dadui3_7,
                dadui3_8,
                shoujijiemian,
                shouji,
            });
            base.Start();
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts the background music and the title clip. Four seconds later it swaps the title
        /// for the game content and calls NextGame to start the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT12L2");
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
        /// Central step after the title and after every answer. It resets the cursor map and the
        /// hint countdown, then either resumes the current round, starts the next one, ends the
        /// game, or in PK mode starts or reports the single round.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // The countdown restarts only if it was running; a paused countdown stays paused until
            // ReTip.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // Returning here leaves gameLayer unchanged, so a retry or the next answer in the same
            // round never advances the round.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            isLeftOp = false;
            // The first PK call maps pkRound to a round: 1 gives round 1, 2 gives round 2, and any
            // other value gives round 3. The next call, after an answer ends the round, reports
            // Win or Lose from PKResult.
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
                // Normal mode walks gameLayer 0, 1, 2, 3. When it reaches 4 after round 3,
                // GameOverSendScore is called instead of another round.
                gameLayer++;
                if (gameLayer == 1)
                {
                    PauseTip();
                    ReTip();
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    ReTip();
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    ReTip();
                    StartGame3();
                }
                else
                {
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Resumes the current round after an answer without rebuilding it.
        /// </summary>
        public void RestartGame()
        {
            Debug.Log("restart game");
            ReAnswer = false;
            PauseTip();
            ReTip();
            // After a correct match isLeftOp is already false, so the cursor returns to its saved
            // parent. After a wrong match isLeftOp stays true, so the cursor stays on the chosen
            // answer and the player keeps choosing a slot for it.
            if (!isLeftOp)
            {
                cursor.transform.parent = baseParent;
            }

            // continueGame true makes AfterGameInit reuse currentChoiceTarget rather than the top
            // answer.
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the visible focus to defaultTarget. In the answer phase it places the cursor
        /// beside that answer. In the slot phase it shows that slot and tweens the chosen answer
        /// onto it.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            if (!isLeftOp)
            {
                Debug.Log(fingerRightPositions.Count + "  " + toShowList.Count + "  " +
                          toShowList.IndexOf(defaultTarget));
                // The index in toShowList picks the cursor spot. For example, the second answer
                // (index 1) puts the cursor at (766,-113); an index of 3 or more, or -1, leaves
                // the cursor where it was.
                int index = toShowList.IndexOf(defaultTarget);
                if (index != -1 && fingerRightPositions.Count > index)
                {
                    cursor.transform.localPosition = fingerRightPositions[toShowList.IndexOf(defaultTarget)];
                    cursor.SetActive(true);
                    cursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    currentCursor = cursor;
                }
            }
            else
            {
                // In the slot phase, the previously highlighted slot is hidden and this one shown,
                // so only one slot is visible as a preview. rightChoiceTarget, the answer chosen
                // earlier, then tweens over the slot for 0.5 seconds.
                if (gameLayer == 1)
                {
                    if (lastHightLeftTarget != null)
                    {
                        lastHightLeftTarget.SetActive(false);
                    }

                    defaultTarget.SetActive(true);
                    lastHightLeftTarget = defaultTarget;
                    DoMoveLeftGame1(defaultTarget, rightChoiceTarget, () => { });
                }
                else if (gameLayer == 2)
                {
                    if (lastHightLeftTarget != null)
                    {
                        lastHightLeftTarget.SetActive(false);
                    }

                    defaultTarget.SetActive(true);
                    lastHightLeftTarget = defaultTarget;
                    DoMoveLeftGame2(defaultTarget, rightChoiceTarget, () => { });
                }
                else if (gameLayer == 3)
                {
                    if (lastHightLeftTarget != null)
                    {
                        lastHightLeftTarget.SetActive(false);
                    }

                    defaultTarget.SetActive(true);
                    lastHightLeftTarget = defaultTarget;
                    DoMoveLeftGame3(defaultTarget, rightChoiceTarget, () => { });
                }
            }

            // This line also runs in the slot phase, so Enter always judges whatever was
            // highlighted last.
            currentChoiceTarget = defaultTarget;
        }

        /// <summary>
        /// Restarts the hint countdown and, if any answers remain, sets the default input target,
        /// highlights it and opens input. The three layer branches behave the same, and any other
        /// layer value leaves input closed.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            ReTip();
            if (toShowList.Count == 0)
            {
                return;
            }

            if (gameLayer == 1)
            {
                // On a fresh round the top answer gets focus. On a resume, currentChoiceTarget is
                // used: after a correct match SetDefaultInputObject has set it to the new top
                // answer, and after a wrong match it is the slot highlighted last.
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

                SetCanChoice();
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

                SetCanChoice();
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

                SetCanChoice();
            }
        }

        /// <summary>
        /// Shuffles the given objects into toShowList and moves them so the shuffled order takes
        /// over the original positions. The input list is emptied in the process.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> poses = new List<Vector3>();
            foreach (var gameObject in gameObjects)
            {
                poses.Add(gameObject.transform.position);
            }

            toShowList = new List<GameObject>();
            // index stays 0 (the decrement and increment cancel) while count falls by one each
            // pass, so there is one random pick per object, always from the objects still left.
            for (int count = gameObjects.Count, index = 0; index < count; count--, index--, index++)
            {
                //随机挑一个
                int randomChoice = UnityEngine.Random.Range(0, count);
                //添加为graph[index]
                toShowList.Add(gameObjects[randomChoice]);
                //从lines中移除
                gameObjects.RemoveAt(randomChoice);
            }

            // For example, A, B and C at p0, p1 and p2 shuffled to C, A, B put C at p0, A at p1
            // and B at p2.
            for (int index = 0; index < poses.Count; index++)
            {
                toShowList[index].transform.position = poses[index];
            }
        }

        /// <summary>
        /// Draws the answers one at a time at random from the objects still left, giving a uniform
        /// shuffle. This empties objsCanChoice, and it needs at least three answers because the
        /// first three are placed directly.
        /// </summary>
        private void RandomChoices(List<GameObject> objsCanChoice)
        {
            int max = objsCanChoice.Count;
            List<GameObject> gameObjects = new List<GameObject>();
            for (int i = 1; i <= max; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, objsCanChoice.Count);
                gameObjects.Add(objsCanChoice[randomIndex]);
                objsCanChoice.RemoveAt(randomIndex);
            }

            // The three visible answer slots sit at local y 185, -4 and -189. Answers after the
            // third keep their positions until a slot frees up.
            gameObjects[0].transform.localPosition = new Vector3(0, 185, 0);
            gameObjects[1].transform.localPosition = new Vector3(0, -4, 0);
            gameObjects[2].transform.localPosition = new Vector3(0, -189, 0);

            foreach (var go in gameObjects)
            {
                // daan1_5 sits 17 units left of the shared x of 0 in whichever slot it lands.
                if (go == daan1_5)
                {
                    go.transform.localPosition = new Vector3(-17, go.transform.localPosition.y,
                        go.transform.localPosition.z);
                }
            }

            // toShowList now holds every answer of the round in shuffled order. Its first three
            // entries are the visible ones, and the rest wait their turn.
            toShowList = gameObjects;
        }

        /// <summary>
        /// Starts round 1. It slides both boards in, pairs the six answers with their slots,
        /// shuffles them, and restricts navigation to the three visible answers. After one second
        /// it shows the containers and plays the answers' entrance animation, and half a second
        /// after that it opens input.
        /// </summary>
        public void StartGame1()
        {
            isLeftOp = false;
            lunkuoxian1.SetActive(true);
            lunkuoxian2.SetActive(false);
            lunkuoxian3.SetActive(false);
            string chuxian = "ruchang";
            // Both tweens take one second, and the outer DelayDo below also waits one second, so
            // the content appears once the boards have landed.
            zuobeiban.transform.localPosition = new Vector3(-170, 700, 0);
            zuobeiban.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            zuobeiban.transform.DOLocalMove(new Vector3(-170, -12, 0), 1).SetEase(Ease.OutQuint);
            youbeiban.transform.localPosition = new Vector3(462, 730, 0);
            youbeiban.SetActive(true);
            youbeiban.transform.DOLocalMove(new Vector3(462, -24, 0), 1).SetEase(Ease.OutQuint);
            choiceAndPieceMap = new Dictionary<GameObject, GameObject>();
            choiceAndPieceMap.Add(daan1_1, suipian1_1);
            choiceAndPieceMap.Add(daan1_2, suipian1_2);
            choiceAndPieceMap.Add(daan1_3, suipian1_3);
            choiceAndPieceMap.Add(daan1_4, suipian1_4);
            choiceAndPieceMap.Add(daan1_5, suipian1_5);
            choiceAndPieceMap.Add(daan1_6, suipian1_6);
            // InitLayerChecks after the shuffle drops any targets left from a previous phase, so
            // only the three visible answers are reachable with the arrow keys.
            RandomChoices(new List<GameObject>() { daan1_1, daan1_2, daan1_3, daan1_4, daan1_5, daan1_6 });
            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { toShowList[0], toShowList[1], toShowList[2] }, 1);
            DelayDo(() =>
            {
                daan1.SetActive(true);
                suipian1.SetActive(true);
                playSoundChoiceObjectEnter();
                DoAndDelayShowGameObject(toShowList[0], () =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });

                // Gathered inside the delayed action, after choiceAndPieceMap is complete; it
                // holds all slots of the round regardless of order.
                needSoltInPieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    needSoltInPieces.Add(choiceAndPieceMap[key]);
                }

                // Input opens about 1.5 seconds after the round starts.
                DelayDo(() => { AfterGameInit(1); }, 0.5f);
            }, 1f);
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence as StartGame1 for round 2's seven answers. The cursor is first moved back
        /// under its saved parent, because the last correct match of the previous round left it
        /// attached to an answer.
        /// </summary>
        public void StartGame2()
        {
            if (baseParent != null)
            {
                cursor.transform.parent = baseParent;
                cursor.transform.localPosition = baseCursorPosition;
            }

            isLeftOp = false;
            lunkuoxian1.SetActive(false);
            lunkuoxian2.SetActive(true);
            lunkuoxian3.SetActive(false);
            string chuxian = "ruchang";
            zuobeiban.transform.localPosition = new Vector3(-170, 700, 0);
            zuobeiban.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            zuobeiban.transform.DOLocalMove(new Vector3(-170, -12, 0), 1).SetEase(Ease.OutQuint);
            youbeiban.transform.localPosition = new Vector3(462, 730, 0);
            youbeiban.SetActive(true);
            youbeiban.transform.DOLocalMove(new Vector3(462, -24, 0), 1).SetEase(Ease.OutQuint);
            choiceAndPieceMap = new Dictionary<GameObject, GameObject>();
            choiceAndPieceMap.Add(daan2_1, suipian2_1);
            choiceAndPieceMap.Add(daan2_2, suipian2_2);
            choiceAndPieceMap.Add(daan2_3, suipian2_3);
            choiceAndPieceMap.Add(daan2_4, suipian2_4);
            choiceAndPieceMap.Add(daan2_5, suipian2_5);
            choiceAndPieceMap.Add(daan2_6, suipian2_6);
            choiceAndPieceMap.Add(daan2_7, suipian2_7);
            RandomChoices(new List<GameObject>() { daan2_1, daan2_2, daan2_3, daan2_4, daan2_5, daan2_6, daan2_7 });
            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { toShowList[0], toShowList[1], toShowList[2] }, 1);
            DelayDo(() =>
            {
                daan2.SetActive(true);
                suipian2.SetActive(true);
                playSoundChoiceObjectEnter();
                DoAndDelayShowGameObject(toShowList[0], () =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                needSoltInPieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    needSoltInPieces.Add(choiceAndPieceMap[key]);
                }

                DelayDo(() => { AfterGameInit(2); }, 0.5f);
            }, 1f);
            PlaySoundDetal();
        }

        /// <summary>
        /// Same sequence for round 3's eight answers, including the cursor reset.
        /// </summary>
        public void StartGame3()
        {
            if (baseParent != null)
            {
                cursor.transform.parent = baseParent;
                cursor.transform.localPosition = baseCursorPosition;
            }

            isLeftOp = false;
            lunkuoxian1.SetActive(false);
            lunkuoxian2.SetActive(false);
            lunkuoxian3.SetActive(true);
            string chuxian = "ruchang";
            //遮盖移入
            zuobeiban.transform.localPosition = new Vector3(-170, 700, 0);
            zuobeiban.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            zuobeiban.transform.DOLocalMove(new Vector3(-170, -12, 0), 1).SetEase(Ease.OutQuint);
            youbeiban.transform.localPosition = new Vector3(462, 730, 0);
            youbeiban.SetActive(true);
            youbeiban.transform.DOLocalMove(new Vector3(462, -24, 0), 1).SetEase(Ease.OutQuint);
            //设置配对
            choiceAndPieceMap = new Dictionary<GameObject, GameObject>();
            choiceAndPieceMap.Add(daan3_1, suipian3_1);
            choiceAndPieceMap.Add(daan3_2, suipian3_2);
            choiceAndPieceMap.Add(daan3_3, suipian3_3);
            choiceAndPieceMap.Add(daan3_4, suipian3_4);
            choiceAndPieceMap.Add(daan3_5, suipian3_5);
            choiceAndPieceMap.Add(daan3_6, suipian3_6);
            choiceAndPieceMap.Add(daan3_7, suipian3_7);
            choiceAndPieceMap.Add(daan3_8, suipian3_8);
            RandomChoices(new List<GameObject>()
                { daan3_1, daan3_2, daan3_3, daan3_4, daan3_5, daan3_6, daan3_7, daan3_8 });
            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { toShowList[0], toShowList[1], toShowList[2] }, 1);
            DelayDo(() =>
            {
                daan3.SetActive(true);
                suipian3.SetActive(true);
                playSoundChoiceObjectEnter();
                DoAndDelayShowGameObject(toShowList[0], () =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
                needSoltInPieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    needSoltInPieces.Add(choiceAndPieceMap[key]);
                }

                DelayDo(() => { AfterGameInit(3); }, 0.5f);
            }, 1f);
            PlaySoundDetal();
        }

        /// <summary>
        /// Runs every frame: it hides or restores the cursor on pause, counts play time, turns
        /// arrow keys and Enter into focus moves and submissions while input is open, and fires the
        /// hint once its countdown expires.
        /// </summary>
        private void Update()
        {
            // While paused, the cursor is hidden and no input, timer or hint is processed. Once
            // the pause ends, the next block shows the cursor again and restarts its animator.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                return;
            }

            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
            }

            // Arrow keys pressed in the same frame add up. For example, Up plus Right gives a
            // diagonal that GetNextInputObject normalises before searching.
            if (canChoice)
            {
                Vector3 input = Vector3.zero;

                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    input += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    input += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    input += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    input += Vector3.left;
                }

                if (input != Vector3.zero)
                {
                    var defaultTarget = GetNextInputObject(input);
                    currentChoiceTarget = defaultTarget;
                    HightLightTarget(defaultTarget);
                }

                // Input is closed before dispatching, so repeated Enter presses are ignored until
                // the slot-phase move completes or the round resumes and calls SetCanChoice.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame2(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame3(currentChoiceTarget);
                    }
                }
            }


            // The hint fires at most once per countdown: doTip blocks further calls until PauseTip
            // or ReTip clears it. It also needs isTips.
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

        /// <summary>
        /// Stops the hint countdown and resets it; only ReTip starts it again.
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

        /// <summary>
        /// Tweens the chosen answer over 0.5 seconds to the fixed local position of a round-1 slot,
        /// then runs the callback. A piece that is not a round-1 slot moves the answer to the
        /// origin.
        /// </summary>
        private void DoMoveLeftGame1(GameObject targetPiece, GameObject currentChoiceTarget, Action callback)
        {
            Vector3 endPos = Vector3.zero;
            if (targetPiece == suipian1_1)
            {
                endPos = new Vector3(-850, 97, 0);
            }
            else if (targetPiece == suipian1_2)
            {
                endPos = new Vector3(-550, 126, 0);
            }
            else if (targetPiece == suipian1_3)
            {
                endPos = new Vector3(-302, 127, 0);
            }
            else if (targetPiece == suipian1_4)
            {
                endPos = new Vector3(-941, -125, 0);
            }
            else if (targetPiece == suipian1_5)
            {
                endPos = new Vector3(-640, -125, 0);
            }
            else if (targetPiece == suipian1_6)
            {
                endPos = new Vector3(-362, -125, 0);
            }

            currentChoiceTarget.transform.DOLocalMove(endPos, 0.5f).OnComplete(() => { callback(); })
                .SetEase(Ease.OutQuint);
        }

        /// <summary>
        /// Round-2 version of the same fixed slot table.
        /// </summary>
        private void DoMoveLeftGame2(GameObject targetPiece, GameObject currentChoiceTarget, Action callback)
        {
            Vector3 endPos = Vector3.zero;
            if (targetPiece == suipian2_1)
            {
                endPos = new Vector3(-937, 137, 0);
            }
            else if (targetPiece == suipian2_2)
            {
                endPos = new Vector3(-652, 158, 0);
            }
            else if (targetPiece == suipian2_3)
            {
                endPos = new Vector3(-320, 149, 0);
            }
            else if (targetPiece == suipian2_4)
            {
                endPos = new Vector3(-903, -96, 0);
            }
            else if (targetPiece == suipian2_5)
            {
                endPos = new Vector3(-655, -96, 0);
            }
            else if (targetPiece == suipian2_6)
            {
                endPos = new Vector3(-464, -40, 0);
            }
            else if (targetPiece == suipian2_7)
            {
                endPos = new Vector3(-303, -101, 0);
            }

            currentChoiceTarget.transform.DOLocalMove(endPos, 0.5f).OnComplete(() => { callback(); })
                .SetEase(Ease.OutQuint);
        }

        /// <summary>
        /// Round-3 version of the same fixed slot table.
        /// </summary>
        private void DoMoveLeftGame3(GameObject targetPiece, GameObject currentChoiceTarget, Action callback)
        {
            Vector3 endPos = Vector3.zero;
            if (targetPiece == suipian3_1)
            {
                endPos = new Vector3(-918, 156, 0);
            }
            else if (targetPiece == suipian3_2)
            {
                endPos = new Vector3(-721, 118, 0);
            }
            else if (targetPiece == suipian3_3)
            {
                endPos = new Vector3(-518, 156, 0);
            }
            else if (targetPiece == suipian3_4)
            {
                endPos = new Vector3(-303, 139, 0);
            }
            else if (targetPiece == suipian3_5)
            {
                endPos = new Vector3(-956, -50, 0);
            }
            else if (targetPiece == suipian3_6)
            {
                endPos = new Vector3(-777, -112, 0);
            }
            else if (targetPiece == suipian3_7)
            {
                endPos = new Vector3(-562, -107, 0);
            }
            else if (targetPiece == suipian3_8)
            {
                endPos = new Vector3(-319, -84, 0);
            }

            currentChoiceTarget.transform.DOLocalMove(endPos, 0.5f).OnComplete(() => { callback(); })
                .SetEase(Ease.OutQuint);
        }

        /// <summary>
        /// Handles Enter in round 1. In the answer phase it locks in the answer and switches
        /// navigation to the slots. In the slot phase it compares the highlighted slot with the
        /// answer's paired slot and plays the correct or wrong sequence.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            if (!isLeftOp)
            {
                // Clears any running animation on every listed answer, so only the chosen one
                // plays "xuanzhong".
                foreach (var gameObject in toShowList)
                {
                    SetDefaultSpineAnimation(gameObject);
                }

                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", false);
                SetCannotChoice();
                // Collects the slots of every remaining answer, hidden ones included. Slots of
                // answers already matched are left out because those answers were removed from
                // toShowList.
                List<GameObject> pieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    if (toShowList.Contains(key))
                    {
                        pieces.Add(choiceAndPieceMap[key]);
                    }
                }

                // The cursor's parent and position are saved before it is attached to the chosen
                // answer, so it can be restored later and moves with the answer meanwhile.
                basePosition = currentChoiceTarget.transform.localPosition;
                baseParent = cursor.transform.parent.transform;
                baseCursorPosition = cursor.transform.localPosition;
                cursor.transform.parent = currentChoiceTarget.transform;

                // rightChoiceTarget keeps the chosen answer for the whole slot phase. The first
                // collected slot becomes the initial highlight, and the answer moves onto it.
                rightChoiceTarget = currentChoiceTarget;
                //移动到命中目标
                var targetPiece = pieces[0];
                lastHightLeftTarget = targetPiece;
                // Only after the move finishes is input reopened, the slot phase entered and the
                // navigation set replaced with the slots, so key presses during the move have no
                // effect.
                DoMoveLeftGame1(targetPiece, rightChoiceTarget, () =>
                {
                    SetCanChoice();
                    targetPiece.SetActive(true);
                    isLeftOp = true;

                    InitLayerChecks();
                    AddCheckTargets(pieces, 1);
                    // SetDefaultInputObject also writes the currentChoiceTarget field; inside this
                    // method that name refers to the parameter, which shadows the field.
                    SetDefaultInputObject(targetPiece);
                    currentChoiceTarget = targetPiece;
                });
            }
            else
            {
                // A match requires the highlighted slot to be the one paired with the chosen
                // answer.
                if (choiceAndPieceMap[rightChoiceTarget] == currentChoiceTarget)
                {
                    // Shows the overlay for the matched slot for two seconds while the answer
                    // plays its success animation.
                    if (currentChoiceTarget == suipian1_1)
                    {
                        dadui1_1.SetActive(true);
                        dadui1_1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_1.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian1_2)
                    {
                        dadui1_2.SetActive(true);
                        dadui1_2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_2.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian1_3)
                    {
                        dadui1_3.SetActive(true);
                        dadui1_3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_3.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian1_4)
                    {
                        dadui1_4.SetActive(true);
                        dadui1_4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_4.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian1_5)
                    {
                        dadui1_5.SetActive(true);
                        dadui1_5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_5.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian1_6)
                    {
                        dadui1_6.SetActive(true);
                        dadui1_6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui1_6.SetActive(false); }, 2);
                    }

                    // Runs once the answer's "huidachengque" animation completes. It removes the
                    // answer, resets navigation to the answers still listed, restacks up to three
                    // of them, reveals the slot picture and reports the correct answer.
                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        // The answer is removed before the layer checks are rebuilt, so it cannot
                        // be reached again.
                        toShowList.Remove(rightChoiceTarget);
                        InitLayerChecks();
                        // For example, with [A,B,C,D] and A matched, the list becomes [B,C,D]: B
                        // slides to y 185, C to -4, and D is snapped to -189. D was hidden since
                        // Start and now plays its entrance animation.
                        if (toShowList.Count >= 1)
                        {
                            AddCheckTarget(toShowList[0], 1);
                            toShowList[0].transform.DOLocalMove(new Vector3(0, 185, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 2)
                        {
                            AddCheckTarget(toShowList[1], 1);
                            toShowList[1].transform.DOLocalMove(new Vector3(0, -4, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 3)
                        {
                            AddCheckTarget(toShowList[2], 1);
                            string chuxian = "ruchang";
                            toShowList[2].transform.localPosition = new Vector3(0, -189, 0);
                            DoAndDelayShowGameObject(toShowList[2], () =>
                            {
                                toShowList[2].GetComponent<SkeletonGraphic>().AnimationState
                                    .SetAnimation(0, chuxian, false);
                            });
                        }

                        //容错性
                        if (toShowList.Count >= 1)
                        {
                            // Gives the top answer focus so the resume path of AfterGameInit
                            // starts there.
                            SetDefaultInputObject(toShowList[0]);
                        }

                        // Plays on the matched slot, since currentChoiceTarget here is the
                        // parameter that holds the slot.
                        var animationName = "tu_anxianshi";
                        currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                            .SetAnimation(0, animationName, false);
                        // The list is already shorter at this point, so OnAnswerCorrect can tell
                        // whether the round is finished from its count.
                        isLeftOp = false;
                        OnAnswerCorrect();
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidachengque", false).Complete += a;
                }
                else
                {
                    // A wrong match plays "huidacuowu" on the answer and reports the error once it
                    // completes; the answer stays in the slot phase.
                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        OnAnswerError();
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidacuowu", false).Complete += a;
                }
            }
        }

        /// <summary>
        /// Round-2 version of OnChoiceGame1. The flow is identical, except that a correct match
        /// reveals a suipian2b part instead of animating the slot.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            if (!isLeftOp)
            {
                foreach (var gameObject in toShowList)
                {
                    SetDefaultSpineAnimation(gameObject);
                }

                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", false);
                List<GameObject> pieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    if (toShowList.Contains(key))
                    {
                        pieces.Add(choiceAndPieceMap[key]);
                    }
                }

                basePosition = currentChoiceTarget.transform.localPosition;
                baseParent = cursor.transform.parent.transform;
                baseCursorPosition = cursor.transform.localPosition;
                cursor.transform.parent = currentChoiceTarget.transform;

                rightChoiceTarget = currentChoiceTarget;
                //移动到命中目标
                var targetPiece = pieces[0];
                lastHightLeftTarget = targetPiece;
                DoMoveLeftGame2(targetPiece, rightChoiceTarget, () =>
                {
                    SetCanChoice();
                    targetPiece.SetActive(true);
                    isLeftOp = true;

                    InitLayerChecks();
                    AddCheckTargets(pieces, 1);
                    SetDefaultInputObject(targetPiece);
                    currentChoiceTarget = targetPiece;
                });
            }
            else
            {
                // Logs every answer, its slot and the chosen answer before judging.
                foreach (var VARIABLE in choiceAndPieceMap.Keys)
                {
                    Debug.Log(VARIABLE + "   " + choiceAndPieceMap[VARIABLE] + "   " + rightChoiceTarget);
                }

                if (choiceAndPieceMap[rightChoiceTarget] == currentChoiceTarget)
                {
                    if (currentChoiceTarget == suipian2_1)
                    {
                        dadui2_1.SetActive(true);
                        dadui2_1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_1.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_2)
                    {
                        dadui2_2.SetActive(true);
                        dadui2_2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_2.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_3)
                    {
                        dadui2_3.SetActive(true);
                        dadui2_3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_3.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_4)
                    {
                        dadui2_4.SetActive(true);
                        dadui2_4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_4.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_5)
                    {
                        dadui2_5.SetActive(true);
                        dadui2_5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_5.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_6)
                    {
                        dadui2_6.SetActive(true);
                        dadui2_6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_6.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian2_7)
                    {
                        dadui2_7.SetActive(true);
                        dadui2_7.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui2_7.SetActive(false); }, 2);
                    }

                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        toShowList.Remove(rightChoiceTarget);
                        InitLayerChecks();
                        if (toShowList.Count >= 1)
                        {
                            AddCheckTarget(toShowList[0], 1);
                            toShowList[0].transform.DOLocalMove(new Vector3(0, 185, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 2)
                        {
                            AddCheckTarget(toShowList[1], 1);
                            toShowList[1].transform.DOLocalMove(new Vector3(0, -4, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 3)
                        {
                            AddCheckTarget(toShowList[2], 1);
                            string chuxian = "ruchang";
                            toShowList[2].transform.localPosition = new Vector3(0, -189, 0);
                            DoAndDelayShowGameObject(toShowList[2], () =>
                            {
                                toShowList[2].GetComponent<SkeletonGraphic>().AnimationState
                                    .SetAnimation(0, chuxian, false);
                            });
                        }

                        //容错性
                        if (toShowList.Count >= 1)
                        {
                            SetDefaultInputObject(toShowList[0]);
                        }

                        // Reverse pairing: slot 2_1 reveals suipian2b7, 2_2 reveals suipian2b6,
                        // and so on down to 2_7, which reveals suipian2b1.
                        if (currentChoiceTarget == suipian2_1)
                        {
                            var g = suipian2b7;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_2)
                        {
                            var g = suipian2b6;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_3)
                        {
                            var g = suipian2b5;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_4)
                        {
                            var g = suipian2b4;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_5)
                        {
                            var g = suipian2b3;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_6)
                        {
                            var g = suipian2b2;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }
                        else if (currentChoiceTarget == suipian2_7)
                        {
                            var g = suipian2b1;
                            DoAndDelayShowGameObject(g, () =>
                            {
                                var animationName = "tu_anxianshi";
                                g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
                            });
                        }

                        isLeftOp = false;

                        OnAnswerCorrect();
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidachengque", false).Complete += a;
                }
                else
                {
                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        OnAnswerError();
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidacuowu", false).Complete += a;
                }
            }
        }

        /// <summary>
        /// Round-3 version. Unlike rounds 1 and 2, a correct match calls OnAnswerCorrect right away
        /// instead of inside the completion callback.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();

            if (!isLeftOp)
            {
                foreach (var gameObject in toShowList)
                {
                    SetDefaultSpineAnimation(gameObject);
                }

                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", false);
                List<GameObject> pieces = new List<GameObject>();
                foreach (var key in choiceAndPieceMap.Keys)
                {
                    if (toShowList.Contains(key))
                    {
                        pieces.Add(choiceAndPieceMap[key]);
                    }
                }

                basePosition = currentChoiceTarget.transform.localPosition;
                baseParent = cursor.transform.parent.transform;
                baseCursorPosition = cursor.transform.localPosition;
                cursor.transform.parent = currentChoiceTarget.transform;

                rightChoiceTarget = currentChoiceTarget;
                //移动到命中目标
                var targetPiece = pieces[0];
                lastHightLeftTarget = targetPiece;
                DoMoveLeftGame3(targetPiece, rightChoiceTarget, () =>
                {
                    SetCanChoice();
                    targetPiece.SetActive(true);
                    isLeftOp = true;

                    InitLayerChecks();
                    AddCheckTargets(pieces, 1);
                    SetDefaultInputObject(targetPiece);
                    currentChoiceTarget = targetPiece;
                });
            }
            else
            {
                if (choiceAndPieceMap[rightChoiceTarget] == currentChoiceTarget)
                {
                    if (currentChoiceTarget == suipian3_1)
                    {
                        dadui3_1.SetActive(true);
                        dadui3_1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_1.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_2)
                    {
                        dadui3_2.SetActive(true);
                        dadui3_2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_2.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_3)
                    {
                        dadui3_3.SetActive(true);
                        dadui3_3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_3.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_4)
                    {
                        dadui3_4.SetActive(true);
                        dadui3_4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_4.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_5)
                    {
                        dadui3_5.SetActive(true);
                        dadui3_5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_5.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_6)
                    {
                        dadui3_6.SetActive(true);
                        dadui3_6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_6.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_7)
                    {
                        dadui3_7.SetActive(true);
                        dadui3_7.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_7.SetActive(false); }, 2);
                    }
                    else if (currentChoiceTarget == suipian3_8)
                    {
                        dadui3_8.SetActive(true);
                        dadui3_8.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        DelayDo(() => { dadui3_8.SetActive(false); }, 2);
                    }

                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        toShowList.Remove(rightChoiceTarget);
                        InitLayerChecks();
                        if (toShowList.Count >= 1)
                        {
                            AddCheckTarget(toShowList[0], 1);
                            toShowList[0].transform.DOLocalMove(new Vector3(0, 185, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 2)
                        {
                            AddCheckTarget(toShowList[1], 1);
                            toShowList[1].transform.DOLocalMove(new Vector3(0, -4, 0), 0.3f).SetEase(Ease.OutQuad);
                        }

                        if (toShowList.Count >= 3)
                        {
                            AddCheckTarget(toShowList[2], 1);
                            string chuxian = "ruchang";
                            toShowList[2].transform.localPosition = new Vector3(0, -189, 0);
                            DoAndDelayShowGameObject(toShowList[2], () =>
                            {
                                toShowList[2].GetComponent<SkeletonGraphic>().AnimationState
                                    .SetAnimation(0, chuxian, false);
                            });
                        }

                        //容错性
                        if (toShowList.Count >= 1)
                        {
                            SetDefaultInputObject(toShowList[0]);
                        }

                        var animationName = "tu_anxianshi";
                        currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                            .SetAnimation(0, animationName, false);
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidachengque", false).Complete += a;
                    // These run before the completion callback removes the answer, so toShowList
                    // still contains it. For example, when the eighth and last answer is matched
                    // the count is 1, which is why OnAnswerCorrect checks 1 for round 3.
                    isLeftOp = false;
                    OnAnswerCorrect();
                }
                else
                {
                    AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        OnAnswerError();
                    };
                    rightChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidacuowu", false).Complete += a;
                }
            }
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from turning the cursor back on.
        /// </summary>
        public void HideAllCursor()
        {
            cursor.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Counts the correct answer and schedules the sound and, when the round is finished, the
        /// "O" animation. It sets ReAnswer and PKResult for NextGame, then after a delay either
        /// moves to the next round or resumes this one.
        /// </summary>
        public void OnAnswerCorrect()
        {
            currectCount++;
            float answerCompleteDelay = 1;
            // Rounds 1 and 2 are finished when no answers remain. Round 3 is finished at one
            // answer left, because its answer has not been removed yet when this runs.
            bool over = (gameLayer == 1 || gameLayer == 2) && toShowList.Count == 0 || gameLayer == 3 &&
                toShowList.Count == 1;

            // A finished round waits one second before the correct sound and "O"; otherwise the
            // sound plays after 0.5 seconds. The final NextGame waits 1.5 seconds longer than
            // that: 2.5 or 2 seconds.
            if (over)
            {
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine,
                        () =>
                        {
                            ox_spine.GetComponent<SkeletonGraphic>().AnimationState
                                .SetAnimation(0, "O", false).Complete +=
                                (v2) => { ox_spine.SetActive(false); };
                        });
                }, answerCompleteDelay);
            }
            else
            {
                answerCompleteDelay = 0.5f;
                DelayDo(() => { SingletonMono<SoundMgr>.Instance.PlayCorrect(); }, answerCompleteDelay);
            }

            StopSoundDetal();
            HideAllCursor();
            Debug.Log(toShowList.Count + "  toShowList.Count");
            // In PK mode a finished round records a win and closes input; an unfinished one
            // resumes, so the player must match every answer to win.
            if (isPKModel)
            {
                if (over)
                {
                    PKResult = true;
                    ReAnswer = false;
                    SetCannotChoice();
                    //pk 模式
                }
                else
                {
                    ReAnswer = true;
                }
            }
            else
            {
                if (over)
                {
                    ReAnswer = false;
                    SetCannotChoice();
                }
                else
                {
                    ReAnswer = true;
                }
            }

            DelayDo(() =>
            {
                //检测gameLayer是否完成，并且是否pk模式
                if (over)
                {
                    // Only rounds 1 and 2 in normal mode get the board exit. The slot container is
                    // parented to the left board so it slides out with it and is hidden 0.9
                    // seconds later, and NextGame follows 0.2 seconds after the slide ends.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                        HideAllCursor();
                        if (gameLayer == 1)
                        {
                            suipian1.transform.parent = zuobeiban.transform;
                            DelayDo(() => { suipian1.SetActive(false); }, 0.9f);
                        }
                        else
                        {
                            suipian2.transform.parent = zuobeiban.transform;
                            DelayDo(() => { suipian2.SetActive(false); }, 0.9f);
                        }

                        zuobeiban.transform.DOLocalMove(new Vector3(-170, -700, 0), 1).SetEase(Ease.InOutQuint)
                            .OnComplete(() =>
                            {
                                DelayDo(() => { NextGame(); }, 0.2f);
                            });
                        youbeiban.transform.DOLocalMove(new Vector3(462, -700, 0), 1).SetEase(Ease.InOutQuint);
                    }
                    else
                    {
                        // After round 3 in normal mode, or a finished PK round, NextGame is called
                        // at once: it ends the game or reports the win.
                        HideAllCursor();
                        float delay = 0f;

                        DelayDo(() => { NextGame(); }, delay);
                    }
                }
                else
                {
                    // The round continues with the remaining answers through RestartGame.
                    ReAnswer = true;
                    NextGame();
                }
            }, answerCompleteDelay + 1.5f);
        }

        /// <summary>
        /// In PK mode a single wrong match records a loss and ends the round. In normal mode it
        /// counts an error and lets the player retry. Either way it plays the error sound and "X"
        /// before calling NextGame.
        /// </summary>
        public void OnAnswerError()
        {
            Debug.Log("error!");
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
                ReAnswer = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine,
                () =>
                {
                    ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete +=
                        (v2) => { ox_spine.SetActive(false); };
                });
            // PK waits two seconds before NextGame reports the loss; normal mode retries after one
            // second.
            float delayNext = 1;
            if (isPKModel)
            {
                delayNext = 2;
            }

            DelayDo(() => { NextGame(); }, delayNext);
        }

        /// <summary>
        /// Only writes a log line; it runs once each time the hint countdown reaches tipMaxTime.
        /// </summary>
        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens the Update input block; SetCannotChoice closes it.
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
        /// Resets a skeleton to its setup pose and clears its tracks so no earlier animation keeps
        /// playing. Objects whose skeleton is not yet built are skipped.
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
        /// False in the answer phase, true while the chosen answer is being steered across slots.
        /// It decides what HightLightTarget, OnChoiceGameN and RestartGame do.
        /// </summary>
        private bool isLeftOp;
        /// <summary>
        /// The answer locked in by Enter in the answer phase; it is the key looked up in
        /// choiceAndPieceMap.
        /// </summary>
        private GameObject rightChoiceTarget;
        /// <summary>
        /// The slot currently previewed in the slot phase, hidden when focus moves to another slot.
        /// </summary>
        private GameObject lastHightLeftTarget;
        private bool canChoice;
        /// <summary>
        /// Remaining answers of the current round in shuffled order. Its first three entries are
        /// the visible ones, and it shrinks by one on each correct match.
        /// </summary>
        List<GameObject> toShowList;
        /// <summary>
        /// Which round the PK match uses; set only by IsPKMode in PK mode.
        /// </summary>
        private int pkRound;
        private bool isPKModel;

        /// <summary>
        /// Target that Enter submits; updated by navigation, SetDefaultInputObject and
        /// HightLightTarget.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Cursor that Update keeps visible and animated; null after HideAllCursor.
        /// </summary>
        private GameObject currentCursor;

        /// <summary>
        /// Reports whether the play mode is PK. In that case it also reads the PK round index from
        /// PkQuestionMgr; every other mode returns false.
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

        #region kk

        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        //进入滑入显示
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Records an object's position the first time it is shown and passes that recorded
            // position on every later call. A new DelayPlayer component is added to the object
            // each time.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Same hand-off without a recorded position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Adds a fresh DelayPlayer component to this panel for every scheduled action and returns
        /// it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every active tween in the program, not only those started by this
        /// panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
        }

        #endregion

        #region inputManytoMany

        /// <summary>
        /// Navigation targets grouped by layer number. This class only uses layer 1, holding either
        /// the visible answers or the current round's slots.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        private GameObject lastCheck;
        private GameObject front;

        /// <summary>
        /// Replaces the whole map, dropping every target, before a new set is registered.
        /// </summary>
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
        /// Creates the layer list on first use and ignores an object already in it.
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
        /// Removes the object from the first layer list that contains it, then stops searching.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            //逆向查找移除
            var allKeys = inputLayerChecks.Keys;
            foreach (var key in allKeys)
            {
                var list = inputLayerChecks[key];
                if (list.Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the target in the current layer nearest to lastCheck by world position,
        /// excluding lastCheck itself. It returns null when no other target exists and throws if
        /// currentLayer has no list.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var list = inputLayerChecks[currentLayer];
            float value = float.MaxValue;
            GameObject ret = null;
            foreach (var item in list)
            {
                if (item != lastCheck)
                {
                    Vector3 dis = item.transform.position - lastCheck.transform.position;
                    var sqrDis = Vector3.SqrMagnitude(dis);
                    if (sqrDis < value)
                    {
                        value = sqrDis;
                        ret = item;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Makes g the focus and, if it is registered, records its layer and makes it the
        /// navigation origin. currentChoiceTarget is set even when g is not found.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var key in inputLayerChecks.Keys)
            {
                var list = inputLayerChecks[key];
                if (list.Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// -1 until SetDefaultInputObject finds a registered target.
        /// </summary>
        int currentLayer = -1;

        /// <summary>
        /// Same nearest search by world position as GetNearestCheckTarget, but it also stores the
        /// result in currentChoiceTarget.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            var list = inputLayerChecks[currentLayer];
            float value = float.MaxValue;
            GameObject ret = null;
            foreach (var item in list)
            {
                if (item != lastCheck)
                {
                    Vector3 dis = item.transform.position - lastCheck.transform.position;
                    var sqrDis = Vector3.SqrMagnitude(dis);
                    if (sqrDis < value)
                    {
                        value = sqrDis;
                        ret = item;
                    }
                }
            }

            currentChoiceTarget = ret;
            return ret;
        }

        /// <summary>
        /// Half-width in degrees of the cone that GetNextInputObject searches in the pressed
        /// direction.
        /// </summary>
        float angleOfCheck = 60;

        /// <summary>
        /// Picks the nearest target by local position whose direction from lastCheck lies within 60
        /// degrees of the input, meaning a cosine above 0.5. From the answer at y 185, pressing
        /// Down finds the one at y -4 at cosine 1 and picks it over the one at -189, which is
        /// farther.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            float cosLine = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float dis = float.MaxValue;
            GameObject ret = null;
            foreach (var item in list)
            {
                if (item != lastCheck)
                {
                    Vector3 todis = item.transform.localPosition - lastCheck.transform.localPosition;
                    Vector3 n = Vector3.Normalize(todis);
                    var cos = Vector3.Dot(n, inputDirection);
                    if (cos > cosLine)
                    {
                        var sqrDis = Vector3.SqrMagnitude(todis);
                        if (sqrDis < dis)
                        {
                            dis = sqrDis;
                            ret = item;
                        }
                    }
                }
            }

            // If nothing lies inside the cone, lastCheck is returned unchanged, so the focus stays
            // where it was.
            if (ret != null)
            {
                lastCheck = ret;
            }

            return lastCheck;
        }

        /// <summary>
        /// Deactivates each listed object.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Assigns the same shader as SetDefaultShader to every listed object's SkeletonGraphic
        /// material.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject
                    .GetComponent<SkeletonGraphic>().material
                    .shader = Shader
                    .Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion

        /// <summary>
        /// Does nothing in PK mode. Otherwise it switches the front image's material shader and
        /// stamps the current time into "startTime", captures the screen, and shows the capture
        /// fully opaque on the front image, fading it to transparent after five seconds.
        /// </summary>
        public void PlayEffect()
        {
            if (isPKModel)
            {
                return;
            }

            front.SetActive(true);
            var mat = front.GetComponent<Image>().material;
            mat.shader = Shader.Find("UI/Byc");
            mat.SetFloat("startTime", Time.time);
            CaputureScreen((tex) =>
            {
                var image = front.GetComponent<Image>();
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
                image.sprite =
                    Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                        new Vector2(tex.width / 2, tex.height / 2));
                DelayDo(() => { image.color = new Color(image.color.r, image.color.g, image.color.b, 0); }, 5);
            });
        }

        /// <summary>
        /// 截屏
        /// </summary>
        private Action<Texture2D> onComplete;

        /// <summary>
        /// Stores the callback in a field and starts the capture coroutine; a second call before
        /// the first completes replaces the stored callback for both.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        /// <summary>
        /// ReadPixels copies the whole screen into an RGB24 texture and Apply uploads it before the
        /// callback receives it.
        /// </summary>
        private IEnumerator caputureScreen()
        {
            yield return new WaitForEndOfFrame(); //等待渲染线程结束  
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            onComplete(texture);
        }
    }
}
