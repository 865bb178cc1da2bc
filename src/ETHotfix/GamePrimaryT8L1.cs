/*
 * Runs a three-question multiple-choice game: after a title, each stage's four Spine choices are
 * shuffled into four slots and animated in one by one, and the player moves a highlight with the
 * arrow keys and confirms with Enter. NextGame is the hub that advances stages. OnAnswerCorrect
 * and OnAnswerError both schedule it again through DelayDo, and outside PK mode a wrong answer
 * makes it reopen the same question instead of advancing. In PK mode only the stage picked by
 * pkRound is played, and the following NextGame call reports win or lose to PkQuestionMgr. Update
 * drives the instruction replay, the hint timer and keyboard input, and all of it stops while the
 * panel is paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Panel for this game, built on GameBasePanel. It uses the inherited timerCount, currectCount,
    /// errorCount, isTips, GetPause and GameOverSendScore.
    /// </summary>
    public class GamePrimaryT8L1 : GameBasePanel
    {
        /// <summary>
        /// Seconds the player may sit on a question after ReTip before Update shows the answer hint
        /// through DoTipContent.
        /// </summary>
        private float tipMaxTime = 15;
        /// <summary>
        /// Half-width in degrees of the cone that arrow navigation searches. GetNextInputObject
        /// turns it into a dot-product threshold of cos(60°) = 0.5.
        /// </summary>
        private float angleOfCheck = 60;
        /// <summary>
        /// Clip name replayed by Update while isReIntroduce is set, and stopped by OnAnswerCorrect.
        /// Each StartGame sets it before use.
        /// </summary>
        private string introduceString = string.Empty;

        public GameObject title;    //始入场标题
        public GameObject gameContent;

        public GameObject stage1;
        public GameObject stage2;
        public GameObject stage3;

        public GameObject choice1Stage1;
        public GameObject choice2Stage1;
        public GameObject choice3Stage1;
        public GameObject choice4Stage1;

        public GameObject choice1Stage2;
        public GameObject choice2Stage2;
        public GameObject choice3Stage2;
        public GameObject choice4Stage2;

        public GameObject choice1Stage3;
        public GameObject choice2Stage3;
        public GameObject choice3Stage3;
        public GameObject choice4Stage3;

        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        public GameObject cursor4;

        public GameObject ox_spine;

        /// <summary>
        /// Current stage, 1 to 3. Outside PK mode NextGame increments it, and a value past 3 ends
        /// the game. In PK mode StartGame1/2/3 set it directly.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PK outcome of the single played stage. OnAnswerCorrect sets it true and OnAnswerError
        /// sets it false; NextGame reads it on its second PK call.
        /// </summary>
        bool PKResult;
        /// <summary>
        /// Set by a wrong answer outside PK mode. It makes the next NextGame call RestartGame on
        /// the same stage instead of moving to the next one.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// True while the hint countdown is running. PauseTip clears it and ReTip sets it.
        /// </summary>
        private bool tip;
        /// <summary>
        /// Set once the hint has been shown, so Update stops counting and does not trigger
        /// DoTipContent again until ReTip or PauseTip clears it.
        /// </summary>
        private bool doTip;
        /// <summary>
        /// Seconds accumulated toward tipMaxTime. It only grows while tip is set and doTip is
        /// clear.
        /// </summary>
        private float tipCurrentTime;

        /// <summary>
        /// In PK mode, marks that the one stage has already started, so the next NextGame call
        /// reports the result instead of starting a stage.
        /// </summary>
        bool playedPK;
        /// <summary>
        /// Current stage's choices in shuffled order. Index k is the object InitRandomList placed
        /// at the k-th slot, and HightLightTarget uses that index to pick cursor k+1.
        /// </summary>
        List<GameObject> toShowList;
        /// <summary>
        /// Choice that Enter submits. HightLightTarget and Update's arrow handling keep it equal to
        /// the highlighted object.
        /// </summary>
        GameObject currentChoiceTarget;

        /// <summary>
        /// Cursor shown for the current highlight, or null after HideAllCursor. Update hides it
        /// during pause and shows it again afterwards.
        /// </summary>
        GameObject currentCursor;

        /// <summary>
        /// Set by the first NextGame call. From then on Update accumulates timerCount and the
        /// instruction replay time.
        /// </summary>
        bool isGameStart;

        //重新阐述时间
        bool isReIntroduce;
        /// <summary>
        /// Seconds since the instructions last played. Update replays them when this passes 10,
        /// then moves it back by 13.
        /// </summary>
        float reIntroduceTime;


        //允许选择
        private bool canChoice;

        /// <summary>
        /// PK stage index read from PkQuestionMgr in IsPKMode. A value of 1 selects stage 1, 2
        /// selects stage 2, and any other value selects stage 3.
        /// </summary>
        private int pkRound;

        /// <summary>
        /// Decided once in Start by IsPKMode and not changed after.
        /// </summary>
        bool isPKModel;



        /// <summary>
        /// Each object's localPosition recorded the first time DoAndDelayShowGameObject sees it.
        /// Later calls pass this first value, not the current position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Layer key of inputLayerChecks that navigation searches. It stays -1 until
        /// SetDefaultInputObject finds the default choice in a layer.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Maps stage number to its four choice objects. GetNextInputObject searches only the list
        /// for currentLayer.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Object navigation measures from. Every move starts at its position, and it only changes
        /// when a candidate is found.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Plays the stage instruction clip once. StartGame1/2/3 call it as each stage opens.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT8L1", false);
        }

        /// <summary>
        /// Stops the instruction clip so it does not talk over the right or wrong feedback.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT8L1");
        }

        /// <summary>
        /// Entry sound played as each choice starts its "ruchang" animation.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false);
        }

        /// <summary>
        /// Sets up the panel before play. The dictionary and PK mode are ready here, and the
        /// title's 4-second delay then runs InitAllGameStates and the first NextGame.
        /// </summary>
        protected override void Start()
        {
            // Switches all twelve choice SkeletonGraphics to the premultiplied-alpha Spine UI
            // shader before any of them is shown.
            base.Start();

            //设置spine材质
            (choice1Stage1.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice2Stage1.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice3Stage1.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice4Stage1.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            (choice1Stage2.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice2Stage2.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice3Stage2.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice4Stage2.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            (choice1Stage3.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice2Stage3.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice3Stage3.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            (choice4Stage3.GetComponent<SkeletonGraphic>()).material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            // Must run before ShowTitle's delayed InitAllGameStates, because AddCheckTarget writes
            // into the dictionary created here.
            InitLayerChecks();
            // Also fills pkRound when the mode is PK, so this must come before the first NextGame.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        //显示标题
        public void ShowTitle()
        {
            // Shows the title, starts the music and the title voice. After 4 seconds it swaps to
            // the game content and starts the first stage.
            title.SetActive(true);
            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            //播放标题语音
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT8L1");

            //4秒后隐藏标题动画
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        /// <summary>
        /// 初始化所有游戏状态
        /// </summary>
        public void InitAllGameStates()
        {
            //第一层问题
            AddCheckTarget(choice1Stage1, 1);
            // Registers each stage's four choices under layer keys 1, 2 and 3. Arrow navigation
            // can then only move between choices of the same stage.
            AddCheckTarget(choice2Stage1, 1);
            AddCheckTarget(choice3Stage1, 1);
            AddCheckTarget(choice4Stage1, 1);

            //第二层问题
            AddCheckTarget(choice1Stage2, 2);
            AddCheckTarget(choice2Stage2, 2);
            AddCheckTarget(choice3Stage2, 2);
            AddCheckTarget(choice4Stage2, 2);

            //第三层问题
            AddCheckTarget(choice1Stage3, 3);
            AddCheckTarget(choice2Stage3, 3);
            AddCheckTarget(choice3Stage3, 3);
            AddCheckTarget(choice4Stage3, 3);
        }
        public void NextGame()
        {
            // Runs for every transition: the first stage, each answer's follow-up and the retry
            // after a wrong answer.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            //开启提示的话，就重新提示，
            if (tip)
            {
                // Resets a running hint countdown so time spent on feedback does not count toward
                // the next hint.
                tipCurrentTime = 0;
                doTip = false;
            }

            //反答的话，就重新开始本次游戏
            if (ReAnswer)
            {
                // Retry path outside PK mode. It returns before gameLayer++, so the same four
                // choices stay on screen and input is simply re-enabled.
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                if (!playedPK)
                {
                    // First PK call: pkRound picks one stage. For example, pkRound 2 runs
                    // StartGame2, and the answer then calls NextGame again, which lands in the
                    // else branch below.
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        PauseTip();
                        ReTip();
                        StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        ReTip();
                        StartGame2();
                    }
                    else
                    {
                        PauseTip();
                        ReTip();
                        StartGame3();
                    }
                }
                else
                {
                    // Second PK call: the single answer decides the reported result, and the panel
                    // does not start another stage.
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
                //答题层级加1
                gameLayer++;
                // Example: the first call takes gameLayer from 0 to 1 and starts stage 1. After a
                // correct answer at stage 3 the value becomes 4, and GameOverSendScore runs.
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
                    //游戏结束
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Stops the hint countdown and returns all choices to their idle animation. This removes a
        /// visible "daantixing" hint.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Starts the hint countdown from zero. NextGame always calls PauseTip first, so a running
        /// hint is cleared before the countdown restarts.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Re-enables input on the current stage after a wrong answer. Choices, shuffle and the
        /// highlighted target are left unchanged.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();

        }


        /// <summary>
        /// Moves the highlight to defaultTarget. It restores the current stage's four choices to
        /// scale 1, enlarges the target to 1.2, and shows the cursor that matches the target's slot
        /// index in toShowList.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            // Plays the select sound on every call, including when an arrow press finds no new
            // target and the same choice is highlighted again.
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            if (gameLayer == 1)
            {
                choice1Stage1.transform.localScale = Vector3.one;
                choice2Stage1.transform.localScale = Vector3.one;
                choice3Stage1.transform.localScale = Vector3.one;
                choice4Stage1.transform.localScale = Vector3.one;
            }

            if (gameLayer == 2)
            {
                choice1Stage2.transform.localScale = Vector3.one;
                choice2Stage2.transform.localScale = Vector3.one;
                choice3Stage2.transform.localScale = Vector3.one;
                choice4Stage2.transform.localScale = Vector3.one;
            }

            if (gameLayer == 3)
            {
                choice1Stage3.transform.localScale = Vector3.one;
                choice2Stage3.transform.localScale = Vector3.one;
                choice3Stage3.transform.localScale = Vector3.one;
                choice4Stage3.transform.localScale = Vector3.one;
            }


            // Scale 1.2 is the highlight. The loops above undo the previous highlight first.
            defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            // Cursor k+1 is tied to slot k, not to a choice. After a shuffle, cursor1 follows
            // whichever choice sits in the first slot.
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor1.SetActive(true);
                currentCursor = cursor1;
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor2.SetActive(true);
                currentCursor = cursor2;
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[2])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor4.SetActive(false);
                cursor3.SetActive(true);
                currentCursor = cursor3;
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[3])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(true);
                currentCursor = cursor4;
                cursor4.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            currentChoiceTarget = defaultTarget;
            // Moves the target to the end of its parent's children, so it draws above its siblings
            // in the UI and the enlarged choice is not covered.
            defaultTarget.transform.SetAsLastSibling();
        }

        //一道题的 物品都出来之后的一系列动作
        public void AfterGameInit(int gameLayer)
        {
            //设置重新阐述
            isReIntroduce = true;
            reIntroduceTime = 0;

            ReTip();

            // All three branches are the same. A gameLayer outside 1 to 3 gets no default
            // highlight, but SetCanChoice still runs.
            if (gameLayer == 1)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }
            else if (gameLayer == 2)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }
            else if (gameLayer == 3)
            {
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }

            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the given choices into toShowList and moves them so the k-th shuffled object
        /// stands at the k-th original position. The caller's list ends up empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            //方位初始化
            List<Vector3> originalPos = new List<Vector3>();

            foreach (var item in gameObjects)
            {
                originalPos.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();
            // Here j stays 0 and i counts down from Count, so the loop runs once per object. Each
            // pass picks a random index among the i objects still in the list and removes that
            // object.
            for (int i = gameObjects.Count, j = 0; j < i; i--,j--, j++)
            {
                // The integer overload of Random.Range excludes the upper bound, so index ranges
                // from 0 to i-1 and always refers to an object still in the list.
                var index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            // Example: original slots P1..P4 and shuffled order [c3, c1, c4, c2]. c3 moves to P1,
            // c1 to P2, c4 to P3 and c2 to P4.
            for (int i = 0; i < originalPos.Count; i++)
            {
                toShowList[i].transform.position = originalPos[i];
            }
        }

        /// <summary>
        /// Opens stage 1. It shuffles the choices, hides them, staggers their entrances at 0, 0.5,
        /// 1 and 1.5 seconds, and calls AfterGameInit(1) at 2 seconds. StartGame2 and StartGame3
        /// repeat this with their own objects.
        /// </summary>
        public void StartGame1()
        {
            // Turns off the instruction replay while the stage opens. PlaySoundDetal plays the
            // clip once, and AfterGameInit restarts the replay timer.
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT8L1";

            gameLayer = 1;
            PlaySoundDetal();

            var reList = new List<GameObject>()
            {
                choice1Stage1, choice2Stage1, choice3Stage1, choice4Stage1
            };

            // The shuffle must come before the entrance steps, because they address toShowList
            // slots rather than named choices.
            InitRandomList(reList);

            var chuxian = "ruchang";

            // Choices start hidden so each one appears only when its DoAndDelayShowGameObject
            // runs.
            choice1Stage1.SetActive(false);
            choice2Stage1.SetActive(false);
            choice3Stage1.SetActive(false);
            choice4Stage1.SetActive(false);
            stage1.SetActive(true);

            DoAndDelayShowGameObject(toShowList[0], () =>
            {
                playSoundChoiceObjectEnter();
                // Each choice plays its entrance once, and the Complete handler then switches it
                // to the looping "daiji" idle.
                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
                 {
                     playSoundChoiceObjectEnter();
                     toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                     {
                         toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                     };
                 });
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 1f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[3], () =>
                 {
                     playSoundChoiceObjectEnter();
                     toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                     {
                         toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                     };
                 });
            }, 1.5f);


            DelayDo(() =>
            {
                // At 2 seconds, 0.5 seconds after the last entrance starts, input is enabled
                // through AfterGameInit.
                AfterGameInit(1);
            }, 2);

        }

        /// <summary>
        /// Same sequence as StartGame1, for stage 2 and layer 2.
        /// </summary>
        public void StartGame2()
        {
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT8L1";

            gameLayer = 2;
            PlaySoundDetal();

            var reList = new List<GameObject>()
            {
                choice1Stage2, choice2Stage2, choice3Stage2, choice4Stage2
            };

            InitRandomList(reList);

            var chuxian = "ruchang";

            choice1Stage2.SetActive(false);
            choice2Stage2.SetActive(false);
            choice3Stage2.SetActive(false);
            choice4Stage2.SetActive(false);
            stage2.SetActive(true);

            DoAndDelayShowGameObject(toShowList[0], () =>
            {
                playSoundChoiceObjectEnter();
                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 1f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[3], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 1.5f);


            DelayDo(() =>
            {
                AfterGameInit(2);
            }, 2);
        }

        /// <summary>
        /// Same sequence as StartGame1, for stage 3 and layer 3.
        /// </summary>
        public void StartGame3()
        {
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT8L1";
            gameLayer = 3;
            PlaySoundDetal();

            var reList = new List<GameObject>()
            {
                choice1Stage3, choice2Stage3, choice3Stage3, choice4Stage3
            };

            InitRandomList(reList);

            var chuxian = "ruchang";

            choice1Stage3.SetActive(false);
            choice2Stage3.SetActive(false);
            choice3Stage3.SetActive(false);
            choice4Stage3.SetActive(false);
            stage3.SetActive(true);

            DoAndDelayShowGameObject(toShowList[0], () =>
            {
                playSoundChoiceObjectEnter();
                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                };
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 1f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[3], () =>
                {
                    playSoundChoiceObjectEnter();
                    toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false).Complete += (e) =>
                    {
                        toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    };
                });
            }, 1.5f);

            DelayDo(() =>
            {
                AfterGameInit(3);
            }, 2);
        }

        /// <summary>
        /// Handles pause, the timers, arrow navigation, Enter confirmation and the hint countdown
        /// each frame.
        /// </summary>
        void Update()
        {
            // While paused, the cursor is hidden and the method returns early. Timers, input and
            // the hint countdown all stand still.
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

            if (currentCursor != null)
            {
                // When the pause ends, the cursor is shown again and its animation restarted.
                if (!currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }


            //开始游戏，总时间开始叠加
            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Example: the clip replays at about 10.02 seconds, and the time drops to
                    // about -2.98. The next replay then needs 13 more seconds, so replays after
                    // the first come about every 13 seconds.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime = reIntroduceTime - 13;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }



            //可选择的话
            if (canChoice)
            {
                // Arrow presses in the same frame are added together. Up plus Right gives a
                // diagonal, and Up plus Down cancels to zero, so no move happens.
                Vector3 inputDirection = Vector3.zero;
                //向上
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection += Vector3.up;
                }

                //向下
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection += Vector3.down;
                }

                //向右
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection += Vector3.right;
                }

                //向左
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection += Vector3.left;
                }

                if (inputDirection != Vector3.zero)
                {

                    // Returns the current choice when no other choice lies within the 60° cone, so
                    // the highlight may stay where it is.
                    GameObject nextInput = GetNextInputObject(inputDirection);

                    currentChoiceTarget = nextInput;
                    HightLightTarget(nextInput);
                }

                // 可选项上面的回车输入
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // Input is disabled and the hint stopped before the answer is judged, so a
                    // second Enter cannot submit twice while the feedback plays.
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

            // 提示逻辑
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                // The hint only fires when the inherited isTips is set. doTip stops it from firing
                // again on later frames.
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        //确认/回车 选择  第一关
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            if (currentChoiceTarget == choice4Stage1) //选择正确
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }
        }

        //确认/回车 选择 第二关
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            if (currentChoiceTarget == choice4Stage2) //选择正确
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }
        }
        //确认/回车 选择 第三关
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            if (currentChoiceTarget == choice4Stage3) //选择正确
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }
        }



        /// <summary>
        /// Hides all four cursors and clears currentCursor. After this, Update's pause handling has
        /// no cursor to show again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            cursor4.SetActive(false);

            currentCursor = null;
        }

        /// <summary>
        /// Handles a correct answer. It stops the instructions and counts the answer, shows the "O"
        /// mark at 0.3 seconds, clears the choices at 1.8 seconds and calls NextGame at 2.8
        /// seconds.
        /// </summary>
        public void OnAnswerCorrect()
        {
            //回答正确，停止指引语音
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            //重新播放指引取消
            isReIntroduce = false;
            reIntroduceTime = 0;
            currectCount++;

            StopSoundDetal();
            HideAllCursor();

            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                // Clears any retry flag left from an earlier wrong answer, so NextGame advances to
                // the next stage.
                ReAnswer = false;
            }

            //播放正确的音频
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                 {
                     ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += (v) =>
                     {
                         // The mark object is deactivated when its animation completes, ready for
                         // the next answer.
                         ox_spine.SetActive(false);
                     };
                 });
            }, 0.3f);

            //播放消失并进入下一题
            DelayDo(() =>
            {
                // True only for stages 1 and 2. After stage 3 the choices are not cleared, because
                // NextGame ends the game or reports the PK result.
                if ((gameLayer + 1) <= 3)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItemDisappear", false);
                    foreach (var item in toShowList)
                    {
                        item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete +=
                            (e) =>
                            {
                                // Each choice deactivates itself when its "xiaoshi" animation
                                // completes.
                                item.SetActive(false);
                            };
                    }
                }


                // One second after the clearing starts, the next stage or the result follows.
                DelayDo(() =>
                {
                    NextGame();
                }, 1.0f);
            }, 0.3f + 1.5f);
        }

        /// <summary>
        /// Handles a wrong answer. It shows the "X" mark and calls NextGame after 1 second (2 in PK
        /// mode). Outside PK mode it counts the error and flags a retry; in PK mode it records a
        /// loss.
        /// </summary>
        public void OnAnswerError()
        {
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

            Debug.Log("1");
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += (v) =>
                 {
                     ox_spine.SetActive(false);
                 };
                Debug.Log("3");
            });
            Debug.Log("2");

            // PK mode waits 2 seconds before NextGame reports the loss, instead of 1 second before
            // the retry.
            var time = 1f;

            if (isPKModel)
            {
                time = 2;
            }
            //播放错误并重新回答
            DelayDo(() =>
            {
                NextGame();
            }, time);
        }

        //完成提示
        private void DoTipContent()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            var daanTixing = "daantixing";
            if (gameLayer == 1)
            {
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(choice4Stage1, () =>
                {
                    choice4Stage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, daanTixing, true);
                });
            }
            else if (gameLayer == 2)
            {
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(choice4Stage2, () =>
                {
                    choice4Stage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, daanTixing, true);
                });
            }
            else if (gameLayer == 3)
            {
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(choice4Stage3, () =>
                {
                    choice4Stage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, daanTixing, true);
                });
            }

            Debug.Log("do tip content");
        }

        /// <summary>
        /// Resets all twelve choices across the three stages, so a hint is cleared whichever stage
        /// is active.
        /// </summary>
        private void StopTipContent()
        {
            SetDefaultSpineAnimation(choice1Stage1);
            SetDefaultSpineAnimation(choice2Stage1);
            SetDefaultSpineAnimation(choice3Stage1);
            SetDefaultSpineAnimation(choice4Stage1);

            SetDefaultSpineAnimation(choice1Stage2);
            SetDefaultSpineAnimation(choice2Stage2);
            SetDefaultSpineAnimation(choice3Stage2);
            SetDefaultSpineAnimation(choice4Stage2);

            SetDefaultSpineAnimation(choice1Stage3);
            SetDefaultSpineAnimation(choice2Stage3);
            SetDefaultSpineAnimation(choice3Stage3);
            SetDefaultSpineAnimation(choice4Stage3);

            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens keyboard input. Update only reads arrows and Enter while this flag is set.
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
        /// Puts g back on looping "daiji". It does nothing if the skeleton is not built, and does
        /// not restart "daiji" if it is already playing, so the idle loop is not reset.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();

            if (skeletonGraphic.Skeleton != null)
            {
                if (skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name != "daiji")
                {
                    skeletonGraphic.AnimationState.SetAnimation(0, "daiji", true);
                }
            }
        }

        /// <summary>
        /// Only GamePlayModeEnum.Pk returns true and reads pkRound. Review, DayTask, DayTaskRestart
        /// and any other value return false.
        /// </summary>
        bool IsPKMode()
        {
            switch (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode)
            {
                case ETHotfix.GamePlayModeEnum.Review:
                case ETHotfix.GamePlayModeEnum.DayTask:
                case ETHotfix.GamePlayModeEnum.DayTaskRestart:
                    return false;
                case ETHotfix.GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
            }
            return false;
        }

        #region Althought slower, it is safer
        /// <summary>
        /// Althought slower, it is safer
        /// </summary>
        /// <param name="targetObj"></param>
        public void DestroyILBehavior(MonoBehaviour targetObj)
        {
            // Creates an empty object scheduled for destruction after one second, then destroys
            // the given behaviour.
            var tempobj = new GameObject();
            Destroy(tempobj, 1);
            Destroy(targetObj);
        }

        /// <summary>
        /// Adds a new DelayPlayer to g on each call and passes it g's first recorded localPosition
        /// together with the action.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // The dictionary is created on first use, and each object's position is recorded only
            // once. Repeated calls for ox_spine therefore all pass its original position.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var dealyPlayer = g.AddComponent<DelayPlayer>();
            dealyPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to g that runs the action without passing a position.
        /// DoTipContent uses it on choices already in place.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dealyPlayer = g.AddComponent<DelayPlayer>();
            dealyPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules the action after v seconds through a new DelayPlayer added to this panel's
        /// object. Each call adds one component.
        /// </summary>
        DelayPlayer DelayDo(Action action, float v)
        {
            var dealyPlayer = this.gameObject.AddComponent<DelayPlayer>();
            return dealyPlayer.DelayDo(action, v);
        }
        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every active DOTween tween without completing it, not only those started by
            // this panel.
            DOTween.KillAll(false);
        }

        /// <summary>
        /// Must run before AddCheckTarget, which indexes this dictionary without creating it.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds gameObject under layer, creating the list on first use. A duplicate add is ignored,
        /// so calling InitAllGameStates twice still leaves four entries per layer.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var curLayerList = inputLayerChecks[layer];

            if (!curLayerList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Makes g the navigation start and selects the first layer whose list contains it. If no
        /// layer contains g, both fields keep their old values.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
        {
            foreach (int item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the nearest choice, in the current layer, whose direction from lastCheck lies
        /// within angleOfCheck of the input, and makes it the new lastCheck. It needs currentLayer
        /// set by SetDefaultInputObject; with -1 the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // The input is normalized so the dot product below is the cosine of the angle between
            // the input and the direction to each candidate.
            inputDirection = Vector3.Normalize(inputDirection);
            var currentLayerTargets = inputLayerChecks[currentLayer];

            // With angleOfCheck 60 this is 0.5. A choice straight right of the current one gives a
            // dot of 1 for Right and passes; one straight above gives 0 and is rejected.
            float minDot = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject res = null;
            foreach (var item in currentLayerTargets)
            {
                if (item != lastCheck)
                {
                    var directionToVec3 = item.transform.position - lastCheck.transform.position;
                    var directionToVec3Norlized = Vector3.Normalize(directionToVec3);

                    var curDot = Vector3.Dot(directionToVec3Norlized, inputDirection);
                    if (curDot > minDot)
                    {
                        // Squared distance is enough to compare candidates, so no square root is
                        // needed. The closest choice inside the cone wins.
                        float dis = Vector3.SqrMagnitude(directionToVec3);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            res = item;
                        }
                    }
                }
            }

            if (res != null)
            {
                lastCheck = res;
            }

            // When no candidate qualifies this is the unchanged lastCheck, and the highlight stays
            // on the same choice.
            return lastCheck;
        }
    }
}
