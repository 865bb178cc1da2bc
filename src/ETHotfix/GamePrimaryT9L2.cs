/*
 * Runs a three-stage quiz panel in which the player picks the right one of two boxes. Each stage
 * randomly picks one of three question sets and one of two variants. It slides the question in on
 * a conveyor and a tip board down from above, then lets the player move a cursor between the boxes
 * with the arrow keys and confirm with Enter. Control runs Start → ShowTitle → NextGame →
 * StartGame1/2/3; the conveyor tween's completion calls AfterGameInit to open input, Update sends
 * Enter to the matching OnChoiceGame method, and that ends in OnAnswerCorrect or OnAnswerError,
 * both of which return to NextGame. gameLayer, randomListStage1sIndex and winerID are written when
 * a stage starts and read when the choice is judged, so they must stay unchanged in between. In
 * practice mode a wrong answer replays the current stage and play ends after stage 3; in PK mode
 * one round is played and its result goes to PkQuestionMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using DG.Tweening;
using Spine;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// The public GameObject fields are serialized by Unity and are dereferenced here without null
    /// checks, so every one of them must be assigned on the panel before it runs.
    /// </summary>
    public class GamePrimaryT9L2 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// cursor1 marks toShowList[0] and cursor2 marks toShowList[1]; every stage fills
        /// toShowList as {xiangzi1, xiangzi2}, so cursor1 always belongs to xiangzi1 during play.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        /// <summary>
        /// Plays "O" after a correct answer and "X" after a wrong one, and deactivates itself when
        /// that one-shot animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Board that slides to local y 230 when a stage starts and back to y 492 when the conveyor
        /// leaves; the winning answer object is reparented under it before it slides.
        /// </summary>
        public GameObject tiban;
        public GameObject tibanZhuanye;
        /// <summary>
        /// Conveyor carrying the active question object: it tweens to local x 640 to enter, to x
        /// -640 to leave, and is then snapped to x 1920 so the next stage enters from the right
        /// again.
        /// </summary>
        public GameObject chuansongdai;


        // 阶段一 
        public GameObject xiangzi1;
        /// <summary>
        /// The two selectable boxes: xiangzi1 is the correct pick when winerID is 0 and xiangzi2
        /// when winerID is 1.
        /// </summary>
        public GameObject xiangzi2;
        /// <summary>
        /// randomListStage1sIndex 0, 1 or 2 picks the first, second or third tip of the current
        /// stage's group of three; tips 1–3 belong to stage 1, 4–6 to stage 2 and 7–9 to stage 3.
        /// </summary>
        public GameObject tip1Laohuqian;
        public GameObject tip2Sanjiaochan;
        public GameObject tip3Fuzi;

        // 阶段二
        public GameObject tip4Banshou;
        public GameObject tip5Qizi;
        public GameObject tip6Chazi;

        // 阶段三
        public GameObject tip7Chizi;
        public GameObject tip8Dianzuan;
        public GameObject tip9Chuizi;

        // 出题目菜单
        public GameObject quesitionLaohuqian1;
        public GameObject quesitionLaohuqian2;
        public GameObject quesitionSanjiaochan1;
        public GameObject questionSanjiaochan2;
        public GameObject quesitionFuzi1;
        public GameObject questionFuzi2;
        public GameObject quesitionBanshou1;
        public GameObject quesitionBanshou2;
        public GameObject quesitionQizi1;
        public GameObject quesitionQizi2;
        public GameObject quesitionChazi1;
        public GameObject quesitionChazi2;   
        public GameObject quesitionChizi1;
        public GameObject quesitionChizi2;
        public GameObject quesitionDianzuan1;
        public GameObject quesitionDianzuan2;  
        public GameObject quesitionChuizi1;
        public GameObject quesitionChuizi2;
        // 答案区
        public GameObject answerLaohuqian1;
        public GameObject answerLaohuqian2;
        public GameObject answerSanjiaochan1;
        public GameObject answerSanjiaochan2;
        public GameObject answerFuzi1;
        public GameObject answerFuzi2;
        public GameObject answerBanshou1;
        public GameObject answerBanshou2;
        public GameObject answerQizi1;
        public GameObject answerQizi2;
        public GameObject answerChazi1;
        public GameObject answerChazi2;
        public GameObject answerChizi1;
        public GameObject answerChizi2;
        public GameObject answerDianzuan1;
        public GameObject answerDianzuan2;
        public GameObject answerChuizi1;
        public GameObject answerChuizi2;

        /// <summary>
        /// Spine effect that is reparented under the winning answer object at local zero, so that
        /// it moves with it while its "animation" loop plays.
        /// </summary>
        public GameObject daduilizi;
        public GameObject temp;

        /// <summary>
        /// Once nonzero, the conveyor entry tween takes 3 seconds instead of 6; StartGame1 and
        /// StartGame3 increment it.
        /// </summary>
        private int playCount = 0;
        /// <summary>
        /// Stage being played, 1 to 3. Practice mode increments it in NextGame, and a value past 3
        /// ends the game; PK mode sets it directly from pkRound.
        /// </summary>
        private int gameLayer = 0;
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Written by OnAnswerCorrect and OnAnswerError and read by the next NextGame call:
        /// PKResult picks Win or Lose in PK mode, and ReAnswer makes practice mode replay the
        /// current stage.
        /// </summary>
        private bool PKResult = false;
        private bool ReAnswer = false;

        /// <summary>
        /// Idle-tip state: tip arms the counter, tipCurrentTime adds frame time while armed, and
        /// once it reaches tipMaxTime (15 s) doTip is set so DoTipContent runs only once until
        /// ReTip or PauseTip resets it.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0.0f;
        private float tipMaxTime = 15.0f;
        /// <summary>
        /// Stays false until the PK round has been started; the next NextGame call in PK mode then
        /// reports the result instead of starting another stage.
        /// </summary>
        private bool playedPK = false;
        /// <summary>
        /// Set by the first NextGame; while true, Update adds frame time to timerCount.
        /// </summary>
        private bool isGameStart = false;
        private List<GameObject> toShowList;
        /// <summary>
        /// Box under the cursor, read when Enter is pressed; kept so that AfterGameInit with
        /// continueGame true can restore the same highlight.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Cursor that Update hides while paused and shows again on resume; HideAllCursor sets it
        /// to null so a resume no longer brings a cursor back.
        /// </summary>
        private GameObject currentCursor;

        private List<GameObject> randomListStage1;
        /// <summary>
        /// Question-set index drawn in 0..2 by each StartGame method and read again by the
        /// OnChoiceGame methods to find the matching answer objects.
        /// </summary>
        private int randomListStage1sIndex;
        /// <summary>
        /// 0 or 1, drawn per stage: picks the question and answer variant, and which box is
        /// correct.
        /// </summary>
        private int winerID;


        /// <summary>
        /// The "A" and "B" children of the active question; on a wrong pick, the one on the chosen
        /// box's side is shaken.
        /// </summary>
        private GameObject currentQuesition0;
        private GameObject currentQuesition1;

        private bool isPrologue = true;
        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Gate for arrow and Enter handling in Update: opened only by AfterGameInit and closed as
        /// soon as Enter is pressed, so one stage cannot take two answers.
        /// </summary>
        private bool canChoice;

        /// <summary>
        /// Key into inputLayerChecks for arrow navigation; stays -1 until SetDefaultInputObject
        /// finds the default object in a registered layer.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Half-angle of the cone in which GetNextInputObject accepts a candidate; 60° gives a
        /// dot-product threshold of cos 60° = 0.5.
        /// </summary>
        private float angleOfCheck = 60f;
        /// <summary>
        /// PK round index read from PkQuestionMgr in IsPKMode; NextGame maps 1 to stage 1, 2 to
        /// stage 2 and any other value to stage 3.
        /// </summary>
        private int pkRound = 0;
        private bool isPKModel = false;

        /// <summary>
        /// Plays the stage's introduction clip; each StartGame method schedules it through DelayDo
        /// with 2.0, and both answer handlers stop it.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT9L2", false, 1);
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1);
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT9L2");
        }

        /// <summary>
        /// Resets playCount, schedules temp's alpha change, lets the base panel start, places both
        /// cursors at fixed local positions, reads the play mode and then shows the title.
        /// </summary>
        protected override void Start()
        {

            playCount = 0;

            // Only the alpha of temp's Image material is changed to 1; red, green and blue are
            // copied from its current color.
            DelayDo(() => { Material m = temp.GetComponent<Image>().material; m.color = new Color(m.color.r, m.color.g, m.color.b, 1f); }, 1f);
            base.Start();
            cursor1.transform.localPosition = new Vector3(-225.81f, -403f, 0f);
            cursor2.transform.localPosition = new Vector3(682.5f, -403f, 0f);

            // Must run before ShowTitle: the NextGame call reached from ShowTitle's delayed step
            // branches on isPKModel and, in PK mode, on the pkRound that IsPKMode fills in.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Finds the premultiplied-alpha SkeletonGraphic shader by name and sets it on the object's
        /// SkeletonGraphic material.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title, starts the background music and the title clip, then schedules the
        /// switch into the game.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT9L2", false);
            // With the 4f delay, the title is hidden, gameContent is shown and NextGame starts the
            // first stage; InitAllGameStates has no body, so nothing else is prepared.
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

        // 进入下一局
        public void NextGame()
        {


            isGameStart = true;

            // A fresh remapCursor dictionary is made on every call.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the idle timer is armed, its count restarts so that time from the previous round
            // does not carry over.
            if (tip)
            {
                tipCurrentTime = 0.0f;
                doTip = false;
            }
            // Checked before any gameLayer change and returned from at once, so a wrong practice
            // answer replays the same stage number; StartGame draws a new question set and variant
            // for the replay.
            if (ReAnswer)
            {
                HideAllQuesitions();
                RestartGame();
                return;
            }
            // In PK mode the first call starts the stage chosen by pkRound and marks playedPK;
            // every later call only reports PKResult to PkQuestionMgr, so a PK session plays
            // exactly one stage.
            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
                    // pkRound 1 → stage 1, 2 → stage 2, and any other value, including 3 or 0,
                    // falls to stage 3; gameLayer is set to match so Update sends Enter to the
                    // right OnChoiceGame method.
                    if (pkRound == 1)
                    {
                        HideAllQuesitions();
                        PauseTip();
                        ReTip();
                        gameLayer = 1;
                        StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        HideAllQuesitions();
                        PauseTip();
                        ReTip();
                        gameLayer = 2;
                        StartGame2();
                    }
                    else
                    {
                        HideAllQuesitions();
                        PauseTip();
                        ReTip();
                        gameLayer = 3;
                        StartGame3();
                    }
                }
                else
                {
                    // Reached after OnAnswerCorrect or OnAnswerError has set PKResult and called
                    // NextGame again.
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
                // Example: gameLayer goes 0 → 1 on the first call and starts stage 1. After a
                // correct stage-3 answer it goes 3 → 4, and no stage matches, so GameOverSendScore
                // runs.
                gameLayer++;
                if (gameLayer == 1)
                {
                    HideAllQuesitions();
                    PauseTip();
                    ReTip();
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    HideAllQuesitions();
                    PauseTip();
                    ReTip();
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    HideAllQuesitions();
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
        /// Deactivates all 18 question objects, including any still parented to the conveyor from
        /// the previous stage, so that only the one chosen next is visible.
        /// </summary>
        private void HideAllQuesitions()
        {
            List<GameObject> allqs = new List<GameObject>()
            {
                quesitionLaohuqian1,
                quesitionLaohuqian2,
                quesitionSanjiaochan1,
                questionSanjiaochan2,
                quesitionFuzi1,
                questionFuzi2,
                quesitionBanshou1,
                quesitionBanshou2,
                quesitionQizi1,
                quesitionQizi2,
                quesitionChazi1,
                quesitionChazi2,
                quesitionChizi1,
                quesitionChizi2,       
                quesitionDianzuan1,
                quesitionDianzuan2,  
                quesitionChuizi1,
                quesitionChuizi2,
            };
            foreach (var c in allqs)
            {
                c.SetActive(false);
            }
        }

        /// <summary>
        /// Replays the stage in gameLayer without changing it and clears ReAnswer first so the
        /// replay counts as a normal attempt; for a gameLayer outside 1..3 it only clears the flag.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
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
        }

        /// <summary>
        /// Plays the select sound, shows the cursor that belongs to the target and starts its
        /// Animator "isPlay" flag, then records the target as the current choice.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            // Compared by reference with toShowList; a target that matches neither entry leaves
            // both cursors as they were but still becomes currentChoiceTarget.
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor1.SetActive(true);
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }

            currentChoiceTarget = defaultTarget;
        }


        /// <summary>
        /// Called from the conveyor-entry completion to open input. The gameLayer parameter hides
        /// the field of that name, and all three branches do the same work: highlight
        /// toShowList[0], or with continueGame the stored currentChoiceTarget. It ends with
        /// SetCanChoice.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // Marks the intro as over and restarts the idle-tip countdown from the moment input
            // opens, not from the stage start.
            isPrologue = false;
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
        /// 物体初始化
        /// </summary>
        /// <param name="gameObjects">游戏物体列表</param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // World positions are recorded before any removal, because the shuffle empties the
            // input list.
            List<Vector3> recordPositions = new List<Vector3>();
            foreach (var pos_ in gameObjects)
            {
                recordPositions.Add(pos_.transform.position);
            }
            toShowList = new List<GameObject>();
            // j-- and then j++ leave j at 0, so the loop runs while i > 0, with i counting down
            // from Count. Each pass draws from the i items still left: for three items, ranges
            // [0,3), [0,2) and [0,1).
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int randomValue = Random.Range(0, i);
                toShowList.Add(gameObjects[randomValue]);
                gameObjects.RemoveAt(randomValue);
            }

            // Positions are handed out by slot. If A, B and C stood at p0, p1 and p2 and the draw
            // order was C, A, B, then C moves to p0, A to p1 and B to p2.
            for (int index = 0; index < recordPositions.Count; index++)
            {
                toShowList[index].transform.position = recordPositions[index];
            }
        }

        /// <summary>
        /// Deactivates all nine tip objects, so that only the tip chosen for the new stage is shown
        /// after the board slides in.
        /// </summary>
        public void HideAllTipTools()
        {
            tip1Laohuqian.SetActive(false);
            tip2Sanjiaochan.SetActive(false);
            tip3Fuzi.SetActive(false);

            tip4Banshou.SetActive(false);
            tip5Qizi.SetActive(false);
            tip6Chazi.SetActive(false);

            tip7Chizi.SetActive(false);
            tip8Dianzuan.SetActive(false);
            tip9Chuizi.SetActive(false);
        }

        /// <summary>
        /// Sets up stage 1: rebuilds the arrow-key map for the two boxes, draws the question set
        /// and variant, slides in the board with the matching tip, puts the matching question on
        /// the conveyor and runs the conveyor in; its completion opens input.
        /// </summary>
        public void StartGame1()
        {
            // The input map is rebuilt each stage with both boxes in layer 1 and xiangzi1 as the
            // starting point, which GetNextInputObject needs before any arrow key is handled.
            InitLayerChecks();
            AddCheckTarget(xiangzi1, 1);
            AddCheckTarget(xiangzi2, 1);
            SetDefaultInputObject(xiangzi1);
            toShowList = new List<GameObject>() { xiangzi1, xiangzi2 };
            HideAllTipTools();
            // Unity's integer Random.Range excludes its upper bound, so the index is 0, 1 or 2 and
            // winerID is 0 or 1.
            randomListStage1sIndex = UnityEngine.Random.Range(0, 3);
            winerID = UnityEngine.Random.Range(0, 2);

            // Board slides to y 230 over 2 s; on completion the T9L2TS clip plays and the tip for
            // the drawn index is shown.
            tiban.transform.DOLocalMove(new Vector3(0f, 230f, 0f), 2.0f).SetEase(Ease.OutQuad).OnComplete(()=> {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2TS");
                if (randomListStage1sIndex == 0)
                {
                    DoAndDelayShowGameObject(tip1Laohuqian,()=> {
                        // c is attached to the TrackEntry returned for the one-shot "ruchang", so
                        // it runs when that entry completes and then sets "daantixing" looping on
                        // track 0.
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip1Laohuqian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip1Laohuqian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip1Laohuqian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else if (randomListStage1sIndex == 1)
                {
                    DoAndDelayShowGameObject(tip2Sanjiaochan, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip2Sanjiaochan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip2Sanjiaochan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip2Sanjiaochan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else
                {
                    DoAndDelayShowGameObject(tip3Fuzi, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip3Fuzi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip3Fuzi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip3Fuzi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
            });

            // Shows the question for the drawn set and variant and fetches its "A" and "B"
            // children for the wrong-answer shake.
            if (randomListStage1sIndex == 0)
            {
                if (winerID == 0)
                {
                    quesitionLaohuqian1.SetActive(true);
                    // Setting Transform.parent keeps the world position, so the question stays
                    // where it is placed and then rides along with the conveyor tween.
                    quesitionLaohuqian1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionLaohuqian1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionLaohuqian1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionLaohuqian2.SetActive(true);
                    quesitionLaohuqian2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionLaohuqian2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionLaohuqian2.transform.Find("B").gameObject;
                }
            }
            else if (randomListStage1sIndex == 1)
            {
                if (winerID == 0)
                {
                    quesitionSanjiaochan1.SetActive(true);
                    quesitionSanjiaochan1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionSanjiaochan1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionSanjiaochan1.transform.Find("B").gameObject;
                }
                else
                {
                    questionSanjiaochan2.SetActive(true);
                    questionSanjiaochan2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = questionSanjiaochan2.transform.Find("A").gameObject;
                    currentQuesition1 = questionSanjiaochan2.transform.Find("B").gameObject;
                }
            }
            else
            {
                if (winerID == 0)
                {
                    quesitionFuzi1.SetActive(true);
                    quesitionFuzi1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionFuzi1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionFuzi1.transform.Find("B").gameObject;
                }
                else
                {
                    questionFuzi2.SetActive(true);
                    questionFuzi2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = questionFuzi2.transform.Find("A").gameObject;
                    currentQuesition1 = questionFuzi2.transform.Find("B").gameObject;
                }

            }
            // The conveyor loop clip is started only if it is not already playing; the answer
            // handlers start it when the conveyor leaves, and it may still be on here.
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T9L2CSD"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2CSD", true);
            }
            // The first conveyor entry takes 6 s and later ones 3 s, depending on whether
            // playCount has been incremented yet.
            float time = 6f;
            if (playCount != 0)
            {
                time = 3f;
            }
            // The conveyor moves to x 640 from wherever it stands, normally x 1920 after the snap
            // in the answer handlers. Its completion opens input via AfterGameInit and stops the
            // loop clip.
            chuansongdai.transform.DOLocalMove(new Vector3(640f, -144f, 0f), time).SetEase(Ease.OutQuad).OnComplete(()=> {
                AfterGameInit(1,false);
                SingletonMono<SoundMgr>.Instance.StopClip("T9L2CSD");
            });
            playCount++;
            // Schedules the introduction clip with a 2.0 delay, independent of the conveyor
            // timing.
            DelayDo(() => { PlaySoundDetal(); }, 2.0f);
        }

        /// <summary>
        /// Same sequence as StartGame1, using tips 4–6 and the Banshou, Qizi and Chazi questions;
        /// unlike StartGame1 and StartGame3 it leaves playCount unchanged.
        /// </summary>
        public void StartGame2()
        {
            InitLayerChecks();
            AddCheckTarget(xiangzi1, 1);
            AddCheckTarget(xiangzi2, 1);
            SetDefaultInputObject(xiangzi1);
            toShowList = new List<GameObject>() { xiangzi1, xiangzi2 };
            HideAllTipTools();
            randomListStage1sIndex = UnityEngine.Random.Range(0, 3);
            winerID = UnityEngine.Random.Range(0, 2);

            tiban.transform.DOLocalMove(new Vector3(0f, 230f, 0f), 2.0f).SetEase(Ease.OutQuad).OnComplete(() => {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2TS");
                if (randomListStage1sIndex == 0)
                {
                    DoAndDelayShowGameObject(tip4Banshou, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip4Banshou.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip4Banshou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip4Banshou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else if (randomListStage1sIndex == 1)
                {
                    DoAndDelayShowGameObject(tip5Qizi, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip5Qizi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip5Qizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip5Qizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else
                {
                    DoAndDelayShowGameObject(tip6Chazi, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip6Chazi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip6Chazi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip6Chazi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
            });

            if (randomListStage1sIndex == 0)
            {
                if (winerID == 0)
                {
                    quesitionBanshou1.SetActive(true);
                    quesitionBanshou1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionBanshou1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionBanshou1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionBanshou2.SetActive(true);
                    quesitionBanshou2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionBanshou2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionBanshou2.transform.Find("B").gameObject;
                }
            }
            else if (randomListStage1sIndex == 1)
            {
                if (winerID == 0)
                {
                    quesitionQizi1.SetActive(true);
                    quesitionQizi1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionQizi1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionQizi1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionQizi2.SetActive(true);
                    quesitionQizi2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionQizi2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionQizi2.transform.Find("B").gameObject;
                }
            }
            else
            {
                if (winerID == 0)
                {
                    quesitionChazi1.SetActive(true);
                    quesitionChazi1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChazi1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChazi1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionChazi2.SetActive(true);
                    quesitionChazi2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChazi2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChazi2.transform.Find("B").gameObject;
                }
            }
            float time = 6f;
            if (playCount != 0)
            {
                time = 3f;
            }
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T9L2CSD"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2CSD", true);
            }
            chuansongdai.transform.DOLocalMove(new Vector3(640f, -144f, 0f), time).SetEase(Ease.OutQuad).OnComplete(() => {
                // AfterGameInit is passed 1, which gives the same result as 2 because every branch
                // there does the same work.
                AfterGameInit(1, false);
                SingletonMono<SoundMgr>.Instance.StopClip("T9L2CSD");
            });
            time += 1.0f;
            DelayDo(() => { PlaySoundDetal(); }, 2.0f);

        }

        /// <summary>
        /// Same sequence as StartGame1, using tips 7–9 and the Chizi, Dianzuan and Chuizi
        /// questions.
        /// </summary>
        public void StartGame3()
        {
            InitLayerChecks();
            AddCheckTarget(xiangzi1, 1);
            AddCheckTarget(xiangzi2, 1);
            SetDefaultInputObject(xiangzi1);
            toShowList = new List<GameObject>() { xiangzi1, xiangzi2 };
            HideAllTipTools();
            randomListStage1sIndex = UnityEngine.Random.Range(0, 3);
            winerID = UnityEngine.Random.Range(0, 2);

            tiban.transform.DOLocalMove(new Vector3(0f, 230f, 0f), 2.0f).SetEase(Ease.OutQuad).OnComplete(() => {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2TS");
                if (randomListStage1sIndex == 0)
                {
                    DoAndDelayShowGameObject(tip7Chizi, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip7Chizi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip7Chizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip7Chizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else if (randomListStage1sIndex == 1)
                {
                    DoAndDelayShowGameObject(tip8Dianzuan, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip8Dianzuan.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip8Dianzuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip8Dianzuan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
                else
                {
                    DoAndDelayShowGameObject(tip9Chuizi, () => {
                        Spine.AnimationState.TrackEntryDelegate c = null;
                        c = (v) => {
                            tip9Chuizi.GetComponent<SkeletonGraphic>().AnimationState.Complete -= c;
                            tip9Chuizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        };
                        tip9Chuizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += c;
                    });
                }
            });

            if (randomListStage1sIndex == 0)
            {
                if (winerID == 0)
                {
                    quesitionChizi1.SetActive(true);
                    quesitionChizi1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChizi1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChizi1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionChizi2.SetActive(true);
                    quesitionChizi2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChizi2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChizi2.transform.Find("B").gameObject;
                }
            }
            else if (randomListStage1sIndex == 1)
            {
                if (winerID == 0)
                {
                    quesitionDianzuan1.SetActive(true);
                    quesitionDianzuan1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionDianzuan1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionDianzuan1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionDianzuan2.SetActive(true);
                    quesitionDianzuan2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionDianzuan2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionDianzuan2.transform.Find("B").gameObject;
                }
            }
            else
            {
                if (winerID == 0)
                {
                    quesitionChuizi1.SetActive(true);
                    quesitionChuizi1.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChuizi1.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChuizi1.transform.Find("B").gameObject;
                }
                else
                {
                    quesitionChuizi2.SetActive(true);
                    quesitionChuizi2.transform.parent = chuansongdai.transform;
                    currentQuesition0 = quesitionChuizi2.transform.Find("A").gameObject;
                    currentQuesition1 = quesitionChuizi2.transform.Find("B").gameObject;
                }
            }
            float time = 6f;
            if (playCount != 0)
            {
                time = 3f;
            }
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T9L2CSD"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2CSD", true);
            }
            chuansongdai.transform.DOLocalMove(new Vector3(640f, -144f, 0f), time).SetEase(Ease.OutQuad).OnComplete(() => {
                AfterGameInit(1, false);
                SingletonMono<SoundMgr>.Instance.StopClip("T9L2CSD");
            });
            playCount++;
            DelayDo(() => { PlaySoundDetal(); }, 2.0f);

        }
       
        /// <summary>
        /// Per frame: mirrors the pause state onto the cursor, counts play time, handles arrow
        /// navigation and Enter while canChoice is set, and advances the idle-tip timer.
        /// </summary>
        private void Update()
        {


            // While paused the cursor is hidden and nothing else runs; on resume it is reactivated
            // and its Animator flag is set again, because reactivating an Animator does not
            // restore parameter values set earlier.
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
            }

            if (canChoice)
            {
                Vector3 inputDirection = Vector3.zero;
                // Each arrow pressed this frame adds its direction. Up+Right gives (1,1,0), which
                // GetNextInputObject normalizes to a diagonal; Up+Down cancels to zero, so the
                // cursor does not move.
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

                if (inputDirection != Vector3.zero)
                {
                    // If no box lies in the pressed direction, GetNextInputObject returns the
                    // current one, so the highlight stays put but the select sound still plays.
                    GameObject target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    HightLightTarget(target);
                }

                // Input is closed before judging, so a second Enter cannot submit again while the
                // result animations run; the tip timer is stopped as well.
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
            // The timer advances only while armed and not yet fired; it fires DoTipContent only if
            // isTips is set.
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
        /// Disarms and resets the idle-tip timer and calls StopTipContent.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0.0f;
            StopTipContent();
        }

        /// <summary>
        /// Arms the idle-tip timer from zero; the count is advanced in Update.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Judges a stage-1 pick. With winerID 0, xiangzi1 wins and any other box loses; with
        /// winerID 1, xiangzi2 wins and anything else falls to the last branch. Example: winerID 1
        /// and xiangzi1 chosen → last branch, which shakes "A" and pulses the variant-2 answer.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {

            if (winerID == 0)
            {
                if (currentChoiceTarget == xiangzi1)
                {
                    GameObject winPrepareAnswerObject;
                    if (randomListStage1sIndex == 0)
                    { 
                            winPrepareAnswerObject = answerLaohuqian1;                      
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                            winPrepareAnswerObject = answerSanjiaochan1;
                    }
                    else
                    {
                            winPrepareAnswerObject = answerFuzi1;
                    }
                    // The answer is moved onto the board and the effect is attached at its local
                    // origin, so the effect travels with the answer's slide.
                    winPrepareAnswerObject.transform.parent = tiban.transform;
                    daduilizi.transform.parent = winPrepareAnswerObject.transform;
                    daduilizi.transform.localPosition = Vector3.zero;
                    DoAndDelayShowGameObject(daduilizi,()=> {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                        daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                    });
                    // The answer slides to (0, -25) in 1 s. Afterwards the effect is reset to its
                    // setup pose and hidden, the answer is hidden, and OnAnswerCorrect is
                    // scheduled with 0.5.
                    winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        SetDefaultSpineAnimation(daduilizi);
                        daduilizi.SetActive(false);
                        winPrepareAnswerObject.SetActive(false);
                        DelayDo(() => { OnAnswerCorrect(); daduilizi.SetActive(false);},0.5f);
                    });
                }
                else
                {

                    UnityEngine.Debug.Log("1:2");
                    // Vertical-only shake: 0.5 s, strength 20 on y, vibrato 10, randomness 0, no
                    // snapping, fading out.
                    currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    // With winerID 0 the losing pick is the xiangzi2 side, so the "B" half of the
                    // question is shaken.
                    currentQuesition1.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    GameObject ansewererror;
                    if (randomListStage1sIndex == 0)
                    {
                        ansewererror = answerLaohuqian1;
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                        ansewererror = answerSanjiaochan1;
                    }
                    else
                    {
                        ansewererror = answerFuzi1;
                    }
                    // Ten Yoyo loops of 0.5 s last 5 s in total; an even count of loops ends back
                    // at the starting scale.
                    ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                    OnAnswerError();
                }
            }
            else if (currentChoiceTarget == xiangzi2)
            {
                GameObject winPrepareAnswerObject;
                if (randomListStage1sIndex == 0)
                {
                    winPrepareAnswerObject = answerLaohuqian2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    winPrepareAnswerObject = answerSanjiaochan2;
                }
                else
                {
                    winPrepareAnswerObject = answerFuzi2;
                }
                winPrepareAnswerObject.transform.parent = tiban.transform;
                daduilizi.transform.parent = winPrepareAnswerObject.transform;
                daduilizi.transform.localPosition = Vector3.zero;
                DoAndDelayShowGameObject(daduilizi, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                    daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                });
                winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    SetDefaultSpineAnimation(daduilizi);
                    daduilizi.SetActive(false);
                    winPrepareAnswerObject.SetActive(false);
                    DelayDo(()=> { OnAnswerCorrect(); daduilizi.SetActive(false); }, 0.5f);
                });

            }
            else
            {
                
                currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                currentQuesition0.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                GameObject ansewererror;
                if (randomListStage1sIndex == 0)
                {
                    ansewererror = answerLaohuqian2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    ansewererror = answerSanjiaochan2;
                }
                else
                {
                    ansewererror = answerFuzi2;
                }
                ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                OnAnswerError();
            }

        }

        /// <summary>
        /// Judges a stage-2 pick with the same branch layout as OnChoiceGame1, using the Banshou,
        /// Qizi and Chazi answers.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            if (winerID == 0)
            {
                if (currentChoiceTarget == xiangzi1)
                {
                    GameObject winPrepareAnswerObject;
                    if (randomListStage1sIndex == 0)
                    {
                        winPrepareAnswerObject = answerBanshou1;
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                        winPrepareAnswerObject = answerQizi1;
                    }
                    else
                    {
                        winPrepareAnswerObject = answerChazi1;
                    }
                    winPrepareAnswerObject.transform.parent = tiban.transform;
                    daduilizi.transform.parent = winPrepareAnswerObject.transform;
                    daduilizi.transform.localPosition = Vector3.zero;
                    DoAndDelayShowGameObject(daduilizi, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                        daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                    });

                    winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                    {                
                        SetDefaultSpineAnimation(daduilizi);
                        daduilizi.SetActive(false);
                        winPrepareAnswerObject.SetActive(false);
                        DelayDo(() => { OnAnswerCorrect(); daduilizi.SetActive(false); }, 0.5f);
                    });
                }
                else
                {

                    UnityEngine.Debug.Log("2> 1:2");
                    currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    currentQuesition1.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    GameObject ansewererror;
                    if (randomListStage1sIndex == 0)
                    {
                        ansewererror = answerBanshou1;
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                        ansewererror = answerQizi1;
                    }
                    else
                    {
                        ansewererror = answerChazi1;
                    }
                    ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                    OnAnswerError();
                }
            }
            else if (currentChoiceTarget == xiangzi2)
            {
                GameObject winPrepareAnswerObject;
                if (randomListStage1sIndex == 0)
                {
                    winPrepareAnswerObject = answerBanshou2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    winPrepareAnswerObject = answerQizi2;
                }
                else
                {
                    winPrepareAnswerObject = answerChazi2;
                }
                winPrepareAnswerObject.transform.parent = tiban.transform;
                daduilizi.transform.parent = winPrepareAnswerObject.transform;
                daduilizi.transform.localPosition = Vector3.zero;
                DoAndDelayShowGameObject(daduilizi, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                    daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                });
                winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    SetDefaultSpineAnimation(daduilizi);
                    daduilizi.SetActive(false);
                    winPrepareAnswerObject.SetActive(false);
                    DelayDo(() => { OnAnswerCorrect(); daduilizi.SetActive(false); }, 0.5f);
                });

            }
            else
            {

                UnityEngine.Debug.Log("2> 2:1");
                currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                currentQuesition0.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                GameObject ansewererror;
                if (randomListStage1sIndex == 0)
                {
                    ansewererror = answerBanshou2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    ansewererror = answerQizi2;
                }
                else
                {
                    ansewererror = answerChazi2;
                }
                ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Judges a stage-3 pick with the same branch layout as OnChoiceGame1, using the Chizi,
        /// Dianzuan and Chuizi answers.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            if (winerID == 0)
            {
                if (currentChoiceTarget == xiangzi1)
                {
                    GameObject winPrepareAnswerObject;
                    if (randomListStage1sIndex == 0)
                    {
                        winPrepareAnswerObject = answerChizi1;
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                        winPrepareAnswerObject = answerDianzuan1;
                    }
                    else
                    {
                        winPrepareAnswerObject = answerChuizi1;
                    }
                    winPrepareAnswerObject.transform.parent = tiban.transform;
                    daduilizi.transform.parent = winPrepareAnswerObject.transform;
                    daduilizi.transform.localPosition = Vector3.zero;
                    DoAndDelayShowGameObject(daduilizi, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                        daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                    });

                    winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        SetDefaultSpineAnimation(daduilizi);
                        daduilizi.SetActive(false);
                        winPrepareAnswerObject.SetActive(false);
                        DelayDo(() => { OnAnswerCorrect(); daduilizi.SetActive(false); }, 0.5f);

                    });
                }
                else
                {

                    UnityEngine.Debug.Log("1:2");
                    currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    currentQuesition1.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                    GameObject ansewererror;
                    if (randomListStage1sIndex == 0)
                    {
                        ansewererror = answerChizi1;
                    }
                    else if (randomListStage1sIndex == 1)
                    {
                        ansewererror = answerDianzuan1;
                    }
                    else
                    {
                        ansewererror = answerChuizi1;
                    }
                    ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                    OnAnswerError();
                }
            }
            else if (currentChoiceTarget == xiangzi2)
            {
                GameObject winPrepareAnswerObject;
                if (randomListStage1sIndex == 0)
                {
                    winPrepareAnswerObject = answerChizi2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    winPrepareAnswerObject = answerDianzuan2;
                }
                else
                {
                    winPrepareAnswerObject = answerChuizi2;
                }
                winPrepareAnswerObject.transform.parent = tiban.transform;
                daduilizi.transform.parent = winPrepareAnswerObject.transform;
                daduilizi.transform.localPosition = Vector3.zero;
                DoAndDelayShowGameObject(daduilizi, () =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L2Zhengque");
                    daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                });
                winPrepareAnswerObject.transform.DOLocalMove(new Vector3(0f, -25f, 0f), 1.0f).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    SetDefaultSpineAnimation(daduilizi);
                    daduilizi.SetActive(false);
                    winPrepareAnswerObject.SetActive(false);
                    DelayDo(() => { OnAnswerCorrect();  daduilizi.SetActive(false); }, 0.5f);
                });

            }
            else
            {
                
                currentChoiceTarget.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                currentQuesition0.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0), 10, 0f, false, true);
                GameObject ansewererror;
                if (randomListStage1sIndex == 0)
                {
                    ansewererror = answerChizi2;
                }
                else if (randomListStage1sIndex == 1)
                {
                    ansewererror = answerDianzuan2;
                }
                else
                {
                    ansewererror = answerChuizi2;
                }
                ansewererror.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo);
                OnAnswerError(); 
            }
        }

        /// <summary>
        /// Clearing currentCursor as well as hiding both cursors keeps Update from showing a cursor
        /// again on the next resume.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Counts the correct answer, stops the introduction clip and hides cursors, records a PK
        /// win or clears ReAnswer, then runs two delayed steps: the 1.0 step plays the correct
        /// sound and "O", and the 2.5 (time1 + time2) step moves on.
        /// </summary>
        public void OnAnswerCorrect()
        {
            currectCount++;
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                ReAnswer = false;
            }
            float time1 = 1.0f;


            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () => {
                    ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false)
                        .Complete += (v) => { ox_spine.SetActive(false); };
                });
            }, time1);
            float time2 = 1.5f;

            DelayDo(() =>
            {
                float time3 = 1.0f;

                // True only in practice mode on stages 1 and 2: the conveyor and board leave and
                // then NextGame starts the next stage. On stage 3 or in PK mode NextGame follows a
                // further 1.0 delay, leading to GameOverSendScore or the Win report.
                if ((gameLayer + 1 <= 3) && !isPKModel)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L2CSD", true);
                    // The conveyor leaves to x -640 in 1.5 s and is then snapped to x 1920, so the
                    // next StartGame tween enters from the right; NextGame runs only after the
                    // snap.
                    chuansongdai.transform.DOLocalMove(new Vector3(-640f, -144f, 0f), 1.5f).SetEase(Ease.Linear).OnComplete(() => { chuansongdai.transform.localPosition = new Vector3(1920f, -144f, 0f); NextGame(); });
                    tiban.transform.DOLocalMove(new Vector3(0, 492f, 0), 2.0f).SetEase(Ease.InOutQuad);
                }
                else
                {
                    DelayDo(() => { NextGame(); }, time3);
                }
            }, time1 + time2);
        }
        /// <summary>
        /// Handles a wrong pick: the error sound and "X" play at once, and the delayed 2.0 step
        /// hides cursors, sends the conveyor and board out and calls NextGame. In practice mode
        /// errorCount rises and ReAnswer makes that call replay the stage; in PK mode PKResult
        /// false makes it report Lose.
        /// </summary>
        public void OnAnswerError()
        {
            DelayDo(() => {
                HideAllCursor();
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L2CSD", true);
                chuansongdai.transform.DOLocalMove(new Vector3(-640f, -144f, 0f), 1.5f).SetEase(Ease.Linear).OnComplete(() => { chuansongdai.transform.localPosition = new Vector3(1920f, -144f, 0f); NextGame(); });
                tiban.transform.DOLocalMove(new Vector3(0, 492f, 0), 2.0f).SetEase(Ease.InOutQuad);
            }, 2.0f);
            StopSoundDetal();
            if(isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () => {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false)
                    .Complete += (v) => { ox_spine.SetActive(false); };
            });
            
        }
        private void DoTipContent()
        {
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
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
        /// Returns a Spine graphic to its setup pose with no tracks, so that its next showing
        /// starts from rest; skipped when the Skeleton is not yet built.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose(); s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// PK mode is on only when DataMgr reports GamePlayModeEnum.Pk, in which case pkRound is
        /// also read from PkQuestionMgr. Review, DayTask, DayTaskRestart and every other mode give
        /// false.
        /// </summary>
        private bool IsPKMode()
        {
            bool flag = false;
            if (!flag)
            {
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

        /// <summary>
        /// Local position of each object recorded the first time it goes through
        /// DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Layer number → navigable objects; rebuilt by InitLayerChecks at each stage start.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Object that arrow navigation currently stands on; GetNextInputObject measures directions
        /// from it.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Hands the object, its recorded local position and the callback to a new DelayPlayer
        /// component added to that object.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            // Only the first call stores a position, so later calls for the same object always
            // pass the position recorded then, even if the object has moved since.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            Solraro.DelayPlayer delayPlayer = g.AddComponent<Solraro.DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// Same hand-off to a new DelayPlayer on the object, but without a recorded position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            Solraro.DelayPlayer delayPlayer = g.AddComponent<Solraro.DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Adds a new DelayPlayer to the panel's own GameObject on every call and returns what its
        /// DelayDo returns.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(System.Action action, float v)
        {
            Solraro.DelayPlayer player = gameObject.AddComponent<Solraro.DelayPlayer>();
            return player.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every active tween, not only this panel's, and killed tweens do
        /// not fire their OnComplete callbacks, so pending conveyor and board completions here
        /// never run.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
        }
        /// <summary>
        /// Replaces the navigation map, dropping any objects registered for an earlier stage.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds the object to the layer's list, creating the list if needed; an object already
        /// listed is not added again.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var checks = inputLayerChecks[layer];
            if (!checks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Uses the first layer whose list contains g as the navigation start. If no layer contains
        /// it, lastCheck and currentLayer keep their old values.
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
        }
        /// <summary>
        /// Needs currentLayer set by SetDefaultInputObject. Among the other objects in that layer,
        /// it keeps those within 60° of the input direction and returns the nearest one, or
        /// lastCheck if none qualifies. Example: with xiangzi2 straight to the right of xiangzi1,
        /// Right gives dot 1 &gt; 0.5 and xiangzi2 is chosen; Up gives dot 0 and the cursor stays.
        /// </summary>
        private UnityEngine.GameObject GetNextInputObject(UnityEngine.Vector3 inputDirection)
        {
            inputDirection = UnityEngine.Vector3.Normalize(inputDirection);
            var checks = inputLayerChecks[currentLayer];
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject nearestCheck = null;
            foreach (var check in checks)
            {
                if (check == lastCheck)
                {
                    continue;
                }
                UnityEngine.Vector3 direction = check.transform.position - lastCheck.transform.position;
                UnityEngine.Vector3 normalziedDirection = UnityEngine.Vector3.Normalize(direction);
                float dot = UnityEngine.Vector3.Dot(normalziedDirection, inputDirection);
                if (dot > cosAngle)
                {
                    // Squared distance keeps the same order as distance, so it is enough for
                    // finding the nearest candidate.
                    float magnitude = UnityEngine.Vector3.SqrMagnitude(direction);
                    if (magnitude < minDistance)
                    {
                        minDistance = magnitude;
                        nearestCheck = check;
                    }
                }
            }
            

            // The new object becomes the base for the next arrow press only when a candidate was
            // found; otherwise the current one is returned unchanged.
            if (nearestCheck != null)
            {
                lastCheck = nearestCheck;
            }
            return lastCheck;
        }
    }
}
