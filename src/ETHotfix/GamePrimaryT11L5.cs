/*
 * Runs a three-round picking game in which a thief, a police officer, a scrolling background and
 * four candidate objects per round are animated with Spine and DOTween, and the player chooses one
 * object with the arrow keys and Enter. Start records default positions and input groups, then
 * ShowTitle hands off to NextGame, which picks the round and calls StartGame1, StartGame2 or
 * StartGame3. Each StartGame method schedules a long chain of DelayDo callbacks that ends in
 * AfterGameInit, which enables input. Update moves the highlight through GetNextInputObject and,
 * on Enter, routes the choice to OnChoiceGame1/2/3. Those call OnAnswerCorrect or OnAnswerError,
 * whose animations end by calling NextGame again, so rounds advance, repeat or report a PK result.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ETModel;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class GamePrimaryT11L5 : GameBasePanel
    {
        /// <summary>
        /// Title object shown by ShowTitle for 4 seconds before gameContent replaces it.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// Four cursors, one per index of toShowList; HightLightTarget keeps exactly one of them
        /// active, the one whose number is the chosen object's index plus one.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        public GameObject cursor4;
        /// <summary>
        /// Result overlay that plays "O" after a correct answer or "X" after a wrong one, then
        /// deactivates itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;
        public GameObject bg;
        /// <summary>
        /// Per-round animated object. At the start of each round's reveal it becomes the "Lose"
        /// copy, and an Instantiate'd clone becomes the "Win" copy. The answer decides which of the
        /// two resumes.
        /// </summary>
        public GameObject timu1;
        public GameObject timu2;
        public GameObject timu3;


        /// <summary>
        /// Effect played 0.5 seconds into either answer sequence and reset to its setup pose when
        /// its "animation" track completes.
        /// </summary>
        public GameObject lizidonghua;
        public GameObject jingcha;
        public GameObject xiaotou;
        /// <summary>
        /// Four backdrop panels that enter with the same "ruchang" animation as toShowList[0] to
        /// toShowList[3], staggered in the same 0.5 second steps, and play "xiaoshi" when the round
        /// is cleared.
        /// </summary>
        public GameObject panel1;
        public GameObject panel2;
        public GameObject panle3;
        public GameObject panle4;

        /// <summary>
        /// Round 1 candidates. OnChoiceGame1 accepts only diaoxiang1_1, and DoTipContent animates
        /// that same object as the hint.
        /// </summary>
        public GameObject diaoxiang1_1;
        public GameObject diaoxiang1_2;
        public GameObject huaping1_1;
        public GameObject huaping1_2;

        /// <summary>
        /// Round 2 candidates. OnChoiceGame2 accepts only huaping2_3, which is also the object
        /// DoTipContent animates.
        /// </summary>
        public GameObject huaping2_1;
        public GameObject huaping2_2;
        public GameObject huaping2_3;
        public GameObject huaping2_4;

        /// <summary>
        /// Round 3 candidates. OnChoiceGame3 accepts only wenwu3_4, which is also the object
        /// DoTipContent animates.
        /// </summary>
        public GameObject wenwu3_1;
        public GameObject wenwu3_2;
        public GameObject wenwu3_3;
        public GameObject wenwu3_4;

        /// <summary>
        /// Local positions captured once in Start. Each StartGame method puts its four candidates
        /// back to these before reshuffling, because InitRandomList moves them between slots.
        /// </summary>
        Dictionary<GameObject, Vector3> defaultPositions;

        /// <summary>
        /// Current round, 1 to 3. In normal play NextGame increments it, and a value of 4 ends the
        /// game. In PK mode NextGame sets it directly from pkRound.
        /// </summary>
        int gameLayer;

        Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the single PK round: true after OnAnswerCorrect, false after OnAnswerError.
        /// NextGame reads it on its second PK call.
        /// </summary>
        bool PKResult;

        /// <summary>
        /// Set by a wrong answer outside PK mode. NextGame then calls RestartGame to replay the
        /// same round instead of advancing gameLayer.
        /// </summary>
        bool ReAnswer;

        /// <summary>
        /// tip means the idle hint timer is running. doTip means the hint has already fired for
        /// this wait, which stops Update from counting further.
        /// </summary>
        bool tip;

        bool doTip;

        /// <summary>
        /// Seconds accumulated by Update toward tipMaxTime; the hint fires once this reaches 15.
        /// </summary>
        float tipCurrentTime;

        float tipMaxTime = 15.0f;

        /// <summary>
        /// In PK mode the first NextGame plays a round and sets this flag. The next NextGame sees
        /// it and reports the result to PkQuestionMgr instead of playing again.
        /// </summary>
        bool playedPK;

        /// <summary>
        /// Set by the first NextGame. Update adds frame time to timerCount only after that.
        /// </summary>
        bool isGameStart;


        /// <summary>
        /// True until the first answer sequence that leads on to another round sets it false. While
        /// it is true, each StartGame plays the full run-in of both characters. Once it is false,
        /// the round starts with the shorter 4.5 second wait.
        /// </summary>
        bool prologue = true;

        /// <summary>
        /// Plays the round's narration. Each StartGame calls it when the scene freezes, and
        /// StopSoundDetal cuts it off as soon as either answer handler runs.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT11L5", false);
        }
        /// <summary>
        /// Plays the same clip the StartGame methods use as each candidate enters, with a log line
        /// first.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false);
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT11L5");
        }

        /// <summary>
        /// Lazily creates the map and records the object's current local position. Dictionary.Add
        /// throws on a duplicate key, so each object may be registered only once; Start registers
        /// all twelve candidates exactly once.
        /// </summary>
        public void SetDefaultPositions(GameObject g)
        {
            if (defaultPositions == null)
            {
                defaultPositions = new Dictionary<GameObject, Vector3>();
            }
            defaultPositions.Add(g, g.transform.localPosition);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an object that SetDefaultPositions never registered.
        /// </summary>
        public Vector3 GetDefaultPositions(GameObject g)
        {
            return defaultPositions[g];
        }

        /// <summary>
        /// Maps an input group number (the round) to the objects that arrow-key navigation may move
        /// between. GetNextInputObject searches only the list for currentLayer.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Order matters here. Positions must be captured before any StartGame reads them, and
        /// InitLayerChecks must create the dictionary before InitAllGameStates (run later from
        /// ShowTitle) adds to it. IsPKMode also sets pkRound, which NextGame reads.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            prologue = true;
            SetDefaultShader(bg);
            SetDefaultShader(xiaotou);
            SetDefaultShader(jingcha);
            SetDefaultPositions(diaoxiang1_1);
            SetDefaultPositions(diaoxiang1_2);
            SetDefaultPositions(huaping1_1);
            SetDefaultPositions(huaping1_2);
            SetDefaultPositions(huaping2_1);
            SetDefaultPositions(huaping2_2);
            SetDefaultPositions(huaping2_3);
            SetDefaultPositions(huaping2_4);
            SetDefaultPositions(wenwu3_1);
            SetDefaultPositions(wenwu3_2);
            SetDefaultPositions(wenwu3_3);
            SetDefaultPositions(wenwu3_4);
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Replaces the shader on the object's SkeletonGraphic material with the
        /// premultiplied-alpha Spine UI shader looked up by name. Start applies it to the
        /// background and both characters.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts the background music and the title clip, then after 4 seconds swaps the title for
        /// the game content, registers the navigation groups and starts the first round through
        /// NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT11L5", false);
            DelayDo(() => {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4);
        }

        /// <summary>
        /// Registers the four candidates of each round under that round's number. AddCheckTarget
        /// skips duplicates, so calling this again over an existing dictionary adds nothing.
        /// RestartGame still rebuilds the dictionary first.
        /// </summary>
        public void InitAllGameStates()
        {
            AddCheckTarget(diaoxiang1_1, 1);
            AddCheckTarget(diaoxiang1_2, 1);
            AddCheckTarget(huaping1_1, 1);
            AddCheckTarget(huaping1_2, 1);
            AddCheckTarget(huaping2_1, 2);
            AddCheckTarget(huaping2_2, 2);
            AddCheckTarget(huaping2_3, 2);
            AddCheckTarget(huaping2_4, 2);
            AddCheckTarget(wenwu3_1, 3);
            AddCheckTarget(wenwu3_2, 3);
            AddCheckTarget(wenwu3_3, 3);
            AddCheckTarget(wenwu3_4, 3);
        }

        /// <summary>
        /// Central dispatcher, called once after the title and again at the end of every answer
        /// sequence. It decides between replaying the round (ReAnswer), playing or reporting the
        /// single PK round, and advancing to the next round or ending the game.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // If the hint timer was running, its count and fired flag are cleared. Each branch
            // below also calls PauseTip or RestartGame, which stops it fully.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // A wrong answer outside PK mode replays the same gameLayer. Returning here keeps
            // gameLayer from being incremented.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            // In PK mode only one round is played, chosen by pkRound: 1 gives round 1, 2 gives
            // round 2 and any other value gives round 3. The NextGame call that follows its answer
            // sends Win or Lose and plays nothing more.
            if (isPKModel)
            {
                if (playedPK == false)
                {
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        PauseTip();
                        gameLayer = 1;
                        StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        PauseTip();
                        gameLayer = 2;
                        StartGame2();
                    }
                    else
                    {
                        PauseTip();
                        gameLayer = 3;
                        StartGame3();
                    }
                }
                else
                {
                    if (PKResult == true)
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    else
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
                return;
            }

            // Normal play steps through rounds in order. For example, gameLayer 0 after Start
            // becomes 1 and starts StartGame1. After round 3 is answered correctly it becomes 4,
            // which falls to GameOverSendScore.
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

        /// <summary>
        /// Replays the current round after a wrong answer. The navigation groups are rebuilt,
        /// ReAnswer is cleared so the next NextGame advances normally, and the hint is stopped. A
        /// gameLayer other than 1 or 2 replays round 3.
        /// </summary>
        public void RestartGame()
        {
            InitLayerChecks();
            InitAllGameStates();
            ReAnswer = false;
            PauseTip();
            if (gameLayer == 1)
            {
                StartGame1();
            }
            else if (gameLayer == 2)
            {
                StartGame2();
            }
            else
            {
                StartGame3();
            }
        }

        /// <summary>
        /// Reorders toShowList in place by world x, smallest first, by comparing each pair and
        /// swapping when the earlier one lies further right. After it runs, index 0 is the leftmost
        /// object, so cursor1 to cursor4 and the staggered entry order follow left-to-right screen
        /// order.
        /// </summary>
        void backupPosition()
        {
            for (int i = 0; i < toShowList.Count; i++)
            {
                for (int j = i + 1; j < toShowList.Count; j++)
                {
                    if (toShowList[i].transform.position.x>toShowList[j].transform.position.x)
                    {
                        var temp = toShowList[i];
                        toShowList[i] = toShowList[j];
                        toShowList[j] = temp;
                    }
                }
            }
        }
        /// <summary>
        /// Builds round 1. It resets the round's objects, shuffles the candidates into the four
        /// slots, optionally plays the chase prologue, then runs a nested DelayDo timeline. The
        /// thief looks back, the round object is split into Win and Lose copies, the scene freezes
        /// while narration plays, and the panels and candidates enter one pair at a time. The
        /// timeline ends in AfterGameInit(1), which allows input.
        /// </summary>
        public void StartGame1()
        {
            // Clears the position cache used by DoAndDelayShowGameObject, so positions recorded in
            // an earlier round are captured again from the current layout.
            ClearCache();
            // Resets the round object to the panel's origin and its Spine state to the setup pose
            // before the reveal copies are made from it.
            timu1.transform.localPosition = Vector3.zero;
            SetDefaultSpineAnimation(timu1);
            diaoxiang1_1.transform.localPosition = GetDefaultPositions(diaoxiang1_1);
            diaoxiang1_2.transform.localPosition = GetDefaultPositions(diaoxiang1_2);
            huaping1_1.transform.localPosition = GetDefaultPositions(huaping1_1);
            huaping1_2.transform.localPosition = GetDefaultPositions(huaping1_2);
            // A new list is passed because InitRandomList empties the list it receives while
            // shuffling.
            InitRandomList(new List<GameObject>()
            {
                diaoxiang1_1,diaoxiang1_2,huaping1_1,huaping1_2
            });
            // Starts the looping running sound unless it is already playing, so a replayed round
            // does not stack a second loop.
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
            }
            // The prologue brings the thief in from the right edge first. After his 3 second run
            // the background starts scrolling and the officer enters, with a 0.5 second lead-in
            // sound before the officer arrives.
            if (prologue)
            {
                float xiaotouMoveTime = 3;
                // The thief starts off screen at x 880 and runs linearly to x -267 in
                // xiaotouMoveTime seconds. OnAnswerCorrect and OnAnswerError bring him back to
                // that same stop.
                xiaotou.transform.localPosition = new Vector3(880, 0, 0);
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiaotou, () =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                    xiaotou.transform.DOLocalMove(new Vector3(-267, 0, 0), xiaotouMoveTime).SetEase(Ease.Linear);
                });
                float jingchaMoveTime = 1f;
                jingcha.transform.localPosition = new Vector3(880, -95, 0);
                DelayDo(() =>
                {
                    bg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "bg", true);

                    // The tween eases a captured local from 2 to 6 over 3 seconds with InCubic,
                    // and OnUpdate copies it into the background's animation TimeScale each frame.
                    // The scroll therefore accelerates slowly at first and then sharply.
                    float speed = 2;
                    var st = bg.GetComponent<SkeletonGraphic>().AnimationState;
                    DOTween.To(() =>
                    {
                        return speed;
                    }, v =>
                    {
                        speed = v;
                    }, 6, 3).OnUpdate(() =>
                    {
                        st.TimeScale = speed;
                    }).SetEase(Ease.InCubic);
                    // The officer starts at x 880, y -95 and eases to x 420 in jingchaMoveTime
                    // seconds, the same spot the answer handlers later return him to.
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(jingcha, () =>
                   {
                       jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                       jingcha.transform.DOLocalMove(new Vector3(420, -95, 0), jingchaMoveTime).SetEase(Ease.InOutQuint);
                   });
                    // Scheduled at jingchaMoveTime - 0.5, which is 0.5 seconds after the officer
                    // starts moving and 0.5 seconds before he stops.
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
                    }, jingchaMoveTime - 0.5f);
                    DelayDo(() =>
                    {
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        DelayDo(() =>
                        {
                            jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        }, 2.1f);
                    }, jingchaMoveTime);
                }, xiaotouMoveTime);
            }

            // Delay before the thief turns back. With the prologue it is 6.105 + 2 = 8.105
            // seconds. Without it the prologue time drops to 0 and the move time rises to 4.5, so
            // the thief turns after 4.5 seconds and the sound the prologue would have played is
            // played immediately.
            float xialuanimationTime = 6.105f;
            float daotimoveTime = 2;
            if (!prologue)
            {
                xialuanimationTime = 0;
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
                daotimoveTime = 4.5f;
            }
            // Input opens 8.105 + 1 + 1.5 + 0.5 + 2 = 13.105 seconds after this call with the
            // prologue, or 9.5 seconds without it, counting the nested delays below.
            DelayDo(() =>
            {
                // The look-back plays once; its Complete handler returns the thief to the looping
                // run.
                xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huitou", false).Complete += (v) =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                };
                DelayDo(() =>
                {
                    timu1.transform.localPosition = Vector3.zero;
                    // The existing round object becomes the Lose copy and an Instantiate'd clone
                    // under the same parent becomes the Win copy. Both are moved to the end of the
                    // sibling list so they draw above the backdrop. This runs each time the round
                    // reaches this point, including replays.
                    timu1Lose = timu1;
                    timu1Lose.transform.SetAsLastSibling();
                    timu1Win = Instantiate(timu1Lose, timu1Lose.transform.parent);
                    timu1Win.transform.SetAsLastSibling();
                    SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paochu", false, 1f);
                    // The Win copy plays its "yes" animation and, 0.3 seconds after that
                    // completes, slides to y -83 over 0.3 seconds. The Lose copy plays its "no"
                    // animation from the same start.
                    DoAndDelayShowGameObject(timu1Win, () =>
                    {
                        timu1Win.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu1_yes", false).Complete += (v) =>
                        {
                            DelayDo(() =>
                            {
                                timu1Win.transform.DOLocalMove(new Vector3(0, -83, 0), 0.3f);
                            }, 0.3f);
                        };
                    });
                    DoAndDelayShowGameObject(timu1Lose, () =>
                    {
                        timu1Lose.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu1_no", false);
                    });
                    // 1.5 seconds later the narration starts and the thief, background, officer
                    // and both round copies are frozen with TimeScale 0. The answer handlers
                    // restore TimeScale 1 to let only the chosen outcome continue.
                    DelayDo(() =>
                    {
                        PlaySoundDetal();
                        xiaotou.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        bg.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu1Win.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu1Lose.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        // 0.5 seconds after the freeze, panels and candidates enter in pairs at 0,
                        // 0.5, 1 and 1.5 seconds: panel1 with toShowList[0], panel2 with
                        // toShowList[1], panle3 with toShowList[2] and panle4 with toShowList[3].
                        DelayDo(() =>
                        {
                            string chuxian = "ruchang";
                            DoAndDelayShowGameObject(panel1, () =>
                            {
                                panel1.SetActive(true);
                                panel1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            DoAndDelayShowGameObject(toShowList[0], () =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panel2, () =>
                                {
                                    panel2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[1], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle3, () =>
                                {
                                    panle3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[2], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle4, () =>
                                {
                                    panle4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[3], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            // Fires 0.5 seconds after the last pair starts entering, and only from
                            // here on can the player move or confirm.
                            DelayDo(() =>
                            {
                                AfterGameInit(1);
                            }, 2f);
                        }, 0.5f);
                    }, 1.5f);
                }, 1);
            }, xialuanimationTime + daotimoveTime);
        }

        /// <summary>
        /// Builds round 2 on the same timeline as StartGame1, with round 2's objects and
        /// animations. After shuffling, backupPosition sorts the candidates so cursor numbering
        /// follows left-to-right order.
        /// </summary>
        public void StartGame2()
        {
            ClearCache();
            timu2.transform.localPosition = Vector3.zero;
            SetDefaultSpineAnimation(timu2);
            huaping2_1.transform.localPosition = GetDefaultPositions(huaping2_1);
            huaping2_2.transform.localPosition = GetDefaultPositions(huaping2_2);
            huaping2_3.transform.localPosition = GetDefaultPositions(huaping2_3);
            huaping2_4.transform.localPosition = GetDefaultPositions(huaping2_4);
            InitRandomList(new List<GameObject>()
            {
                huaping2_1,huaping2_2,huaping2_3,huaping2_4
            });
            // Sorting must happen after InitRandomList has moved the objects, because it compares
            // their current world x.
            backupPosition();
            if (prologue)
            {
                float xiaotouMoveTime = 3;
                xiaotou.transform.localPosition = new Vector3(880, 0, 0);
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiaotou, () =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                    xiaotou.transform.DOLocalMove(new Vector3(-267, 0, 0), xiaotouMoveTime).SetEase(Ease.Linear);
                });
                float jingchaMoveTime = 1f;
                jingcha.transform.localPosition = new Vector3(880, -95, 0);
                DelayDo(() =>
                {
                    float speed = 2;
                    var st = bg.GetComponent<SkeletonGraphic>().AnimationState;
                    DOTween.To(() =>
                    {
                        return speed;
                    }, v =>
                    {
                        speed = v;
                    }, 6, 3).OnUpdate(() =>
                    {
                        st.TimeScale = speed;
                    }).SetEase(Ease.InCubic);
                    bg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "bg", true);
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(jingcha, () =>
                    {
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        jingcha.transform.DOLocalMove(new Vector3(420, -95, 0), jingchaMoveTime).SetEase(Ease.InOutQuint);
                    });
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
                    }, jingchaMoveTime - 0.5f);
                    DelayDo(() =>
                    {
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        DelayDo(() =>
                        {
                            jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        }, 2.1f);
                    }, jingchaMoveTime);
                }, xiaotouMoveTime);
            }
            // Same timing as round 1: 8.105 seconds to the look-back with the prologue, 4.5
            // seconds without it.
            float xialuanimationTime = 6.105f;
            float daotimoveTime = 2;
            if (!prologue)
            {
                xialuanimationTime = 0;
                daotimoveTime = 4.5f;
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
            }
            DelayDo(() =>
            {
                xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huitou", false).Complete += (v) =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                };
                DelayDo(() =>
                {
                    timu2.transform.localPosition = Vector3.zero;
                    timu2Lose = timu2;
                    timu2Lose.transform.SetAsLastSibling();
                    timu2Win = Instantiate(timu2Lose, timu2Lose.transform.parent);
                    timu2Win.transform.SetAsLastSibling();
                    SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paochu", false, 1f);
                    DoAndDelayShowGameObject(timu2Win, () =>
                    {
                        timu2Win.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu2_yes", false).Complete += (v) =>
                        {
                            DelayDo(() =>
                            {
                                timu2Win.transform.DOLocalMove(new Vector3(0, -83, 0), 0.3f);
                            }, 0.3f);
                        };
                    });
                    DoAndDelayShowGameObject(timu2Lose, () =>
                    {
                        timu2Lose.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu2_no", false);
                    });
                    DelayDo(() =>
                    {
                        PlaySoundDetal();
                        xiaotou.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        bg.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu2Win.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu2Lose.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        // In this round the entry sound is played when each DelayDo fires, rather
                        // than inside the show callback.
                        DelayDo(() =>
                        {
                            string chuxian = "ruchang";
                            DoAndDelayShowGameObject(panel1, () =>
                            {
                                panel1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                            DoAndDelayShowGameObject(toShowList[0], () =>
                            {
                                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panel2, () =>
                                {
                                    panel2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                DoAndDelayShowGameObject(toShowList[1], () =>
                                {
                                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle3, () =>
                                {
                                    panle3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                DoAndDelayShowGameObject(toShowList[2], () =>
                                {
                                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle4, () =>
                                {
                                    panle4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            DelayDo(() =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                DoAndDelayShowGameObject(toShowList[3], () =>
                                {
                                    toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            DelayDo(() =>
                            {
                                AfterGameInit(2);
                            }, 2f);
                        }, 0.5f);
                    }, 1.5f);
                }, 1);
            }, xialuanimationTime + daotimoveTime);
        }

        /// <summary>
        /// Builds round 3 on the same timeline as StartGame1, using the wenwu3 candidates and the
        /// rengwenwu3 animations. Like round 2, it sorts the shuffled candidates left to right
        /// before they are shown.
        /// </summary>
        public void StartGame3()
        {
            ClearCache();
            timu3.transform.localPosition = Vector3.zero;
            SetDefaultSpineAnimation(timu3);
            wenwu3_1.transform.localPosition = GetDefaultPositions(wenwu3_1);
            wenwu3_2.transform.localPosition = GetDefaultPositions(wenwu3_2);
            wenwu3_3.transform.localPosition = GetDefaultPositions(wenwu3_3);
            wenwu3_4.transform.localPosition = GetDefaultPositions(wenwu3_4);
            InitRandomList(new List<GameObject>()
            {
                wenwu3_1,wenwu3_2,wenwu3_3,wenwu3_4
            });
            // Sorting runs before the running loop and prologue start, while the four candidates
            // sit at their newly assigned slots.
            backupPosition();
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
            }
            if (prologue)
            {
                float xiaotouMoveTime = 3;
                xiaotou.transform.localPosition = new Vector3(880, 0, 0);
                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiaotou, () =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                    xiaotou.transform.DOLocalMove(new Vector3(-267, 0, 0), xiaotouMoveTime).SetEase(Ease.Linear);
                });
                float jingchaMoveTime = 1f;
                jingcha.transform.localPosition = new Vector3(880, -95, 0);
                DelayDo(() =>
                {
                    float speed = 2;
                    var st = bg.GetComponent<SkeletonGraphic>().AnimationState;
                    DOTween.To(() =>
                    {
                        return speed;
                    }, v =>
                    {
                        speed = v;
                    }, 6, 3).OnUpdate(() =>
                    {
                        st.TimeScale = speed;
                    }).SetEase(Ease.InCubic);
                    bg.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "bg", true);
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(jingcha, () =>
                    {
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        jingcha.transform.DOLocalMove(new Vector3(420, -95, 0), jingchaMoveTime).SetEase(Ease.InOutQuint);
                    });
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
                    }, jingchaMoveTime - 0.5f);
                    DelayDo(() =>
                    {
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        DelayDo(() =>
                        {
                            jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        }, 2.1f);
                    }, jingchaMoveTime);
                }, xiaotouMoveTime);
            }
            float xialuanimationTime = 6.105f;
            float daotimoveTime = 2;
            if (!prologue)
            {
                xialuanimationTime = 0;
                daotimoveTime = 4.5f;
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Xiaotouzhanshu", false, 1f);
            }
            DelayDo(() =>
            {
                xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huitou", false).Complete += (v) =>
                {
                    xiaotou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotoupaobu", true);
                };
                DelayDo(() =>
                {
                    timu3.transform.localPosition = Vector3.zero;
                    timu3Lose = timu3;
                    timu3Lose.transform.SetAsLastSibling();
                    timu3Win = Instantiate(timu3Lose, timu3Lose.transform.parent);
                    timu3Win.transform.SetAsLastSibling();
                    SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paochu", false, 1f);

                    DoAndDelayShowGameObject(timu3Win, () =>
                    {
                        timu3Win.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu3_yes", false).Complete += (v) =>
                        {
                            DelayDo(() =>
                            {
                                timu3Win.transform.DOLocalMove(new Vector3(0, -83, 0), 0.3f);
                            }, 0.3f);
                        };
                    });
                    DoAndDelayShowGameObject(timu3Lose, () =>
                    {
                        timu3Lose.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "rengwenwu3_no", false);
                    });
                    DelayDo(() =>
                    {
                        PlaySoundDetal();
                        xiaotou.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        bg.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu3Win.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        timu3Lose.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                        DelayDo(() =>
                        {
                            string chuxian = "ruchang";
                            DoAndDelayShowGameObject(panel1, () =>
                            {
                                panel1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            DoAndDelayShowGameObject(toShowList[0], () =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                            });
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panel2, () =>
                                {
                                    panel2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[1], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 0.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle3, () =>
                                {
                                    panle3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[2], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(panle4, () =>
                                {
                                    panle4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            DelayDo(() =>
                            {
                                DoAndDelayShowGameObject(toShowList[3], () =>
                                {
                                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                                    toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                                });
                            }, 1.5f);
                            DelayDo(() =>
                            {
                                AfterGameInit(3);
                            }, 2f);
                        }, 0.5f);
                    }, 1.5f);
                }, 1);
            }, xialuanimationTime + daotimoveTime);
        }

        /// <summary>
        /// The current round's four candidates in cursor order: shuffled order in round 1,
        /// left-to-right order in rounds 2 and 3. HightLightTarget and the entry timeline index it
        /// 0 to 3.
        /// </summary>
        List<GameObject> toShowList;

        /// <summary>
        /// Object the player will submit with Enter. It is set by HightLightTarget, and Update also
        /// assigns it before highlighting.
        /// </summary>
        GameObject currentChoiceTarget;

        /// <summary>
        /// Cursor shown for the current highlight, or null after HideAllCursor. Update hides and
        /// reshows it around pauses.
        /// </summary>
        GameObject currentCursor;
        /// <summary>
        /// Highlights one candidate. It plays the select sound, enlarges the object to 1.2 scale,
        /// activates only the cursor matching the object's index in toShowList, records it as the
        /// current choice, brings it to the front and plays "xuanzhong". An object not found in
        /// toShowList changes no cursor.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

            defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor1.SetActive(true);
                // Setting "isPlay" on the cursor's child Animator starts its animation; Update
                // sets it again whenever it reactivates the cursor after a pause.
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;
            }
            else if (defaultTarget == toShowList[1])
            {

                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }
            else if (defaultTarget == toShowList[2])
            {

                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor4.SetActive(false);
                cursor3.SetActive(true);
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor3;
            }
            else if (defaultTarget == toShowList[3])
            {

                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(true);
                cursor4.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor4;
            }
            currentChoiceTarget = defaultTarget;
            // Moving the object to the last sibling draws it above its neighbours, so the enlarged
            // object is not covered.
            defaultTarget.transform.SetAsLastSibling();
            defaultTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", false);
        }

        /// <summary>
        /// Opens input for a round. It allows choices, restarts the hint timer, points keyboard
        /// navigation at the starting object and highlights it. The parameter shadows the gameLayer
        /// field, and its three branches do the same thing.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            SetCanChoice();
            ReTip();
            if (gameLayer == 1)
            {
                // A fresh round starts on toShowList[0]. With continueGame true the previous
                // currentChoiceTarget is kept, so it must already be set.
                if (continueGame == false)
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
                if (continueGame == false)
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
                if (continueGame == false)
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
        /// Shuffles which candidate sits in which slot. The local positions of the passed objects
        /// are recorded in list order, objects are drawn at random into toShowList, and then
        /// toShowList[k] is moved to the k-th recorded position. The slots stay fixed and only
        /// their occupants change. The passed list is left empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> allV = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                allV.Add(item.transform.localPosition);
            }
            toShowList = new List<GameObject>();
            // The j-- and j++ cancel out, so j stays 0 and only i counts down. With four objects,
            // i runs 4, 3, 2, 1, and each pass draws a random index below i from what is left. For
            // example, draws 2, 0, 1, 0 on [A, B, C, D] give [C, A, D, B].
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                var index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            // Example: with recorded slots P0 to P3 and toShowList [C, A, D, B], C moves to P0, A
            // to P1, D to P2 and B to P3.
            for (int k = 0; k < allV.Count; k++)
            {
                toShowList[k].transform.localPosition = allV[k];
            }
        }

        /// <summary>
        /// Handles Enter in round 1. The running sound plays for 1 second and the jump sound starts
        /// at 0.5 seconds, alongside the answer animation. Only diaoxiang1_1 counts as correct.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
            }
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
            }, 1f);

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Tiaojie", false);
            }, 0.5f);
            if (currentChoiceTarget == diaoxiang1_1)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }
        /// <summary>
        /// Same as OnChoiceGame1, with huaping2_3 as the only correct choice.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
            }
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
            }, 1f);

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Tiaojie", false);
            }, 0.5f);
            if (currentChoiceTarget == huaping2_3)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }
        /// <summary>
        /// Same as OnChoiceGame1, with wenwu3_4 as the only correct choice.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
            }
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T11L5Paobu");
            }, 1f);

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Tiaojie", false);
            }, 0.5f);
            if (currentChoiceTarget == wenwu3_4)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }

        /// <summary>
        /// Clearing currentCursor as well stops Update from reactivating a cursor while no choice
        /// is open.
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
        /// Per-round Win and Lose copies set during the reveal. The answer handlers hide the copy
        /// that did not happen and resume the one that did. They are null until that round's reveal
        /// has run.
        /// </summary>
        GameObject timu3Win;
        GameObject timu3Lose;
        GameObject timu2Win;
        GameObject timu2Lose;
        GameObject timu1Win;
        GameObject timu1Lose;

        /// <summary>
        /// Gate for arrow and Enter handling in Update. It is turned on by AfterGameInit and off as
        /// soon as Enter is pressed or an answer handler runs.
        /// </summary>
        bool canChoice;

        /// <summary>
        /// PK round index read from PkQuestionMgr in IsPKMode; only meaningful when isPKModel is
        /// true.
        /// </summary>
        int pkRound;

        bool isPKModel;

        /// <summary>
        /// Plays the success sequence. Input is locked, the Lose copy is hidden and the Win copy
        /// resumes, the thief runs 764 units left, and the officer lunges 50 units. After the lunge
        /// the success sound and "O" overlay play. If another non-PK round follows, the scene is
        /// reset to running. NextGame is then called about 3.5 seconds after the lunge ends.
        /// </summary>
        public void OnAnswerCorrect()
        {
            SetCannotChoice();
            StopSoundDetal();
            HideAllCursor();
            // In PK mode only the result is recorded for NextGame to report. Outside PK the
            // correct count rises and any pending replay is cancelled.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }
            // Picks the Win copy for the current round. A gameLayer other than 1 or 2 is treated
            // as round 3.
            GameObject targetGongyipin = null;
            if (gameLayer == 1)
            {
                targetGongyipin = timu1Win;
                timu1Lose.SetActive(false);
                timu1Lose.transform.localPosition = Vector3.zero;
            }
            else if (gameLayer == 2)
            {
                targetGongyipin = timu2Win;
                timu2Lose.SetActive(false);
                timu2Lose.transform.localPosition = Vector3.zero;
            }
            else
            {
                targetGongyipin = timu3Win;
                timu3Lose.SetActive(false);
                timu3Lose.transform.localPosition = Vector3.zero;
            }
            // Unfreezes the officer, who was stopped at TimeScale 0 during the reveal, so his jump
            // animation plays.
            jingcha.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;
            jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingcha_jump", false);
            DelayDo(() =>
            {
                DoAndDelayShowGameObject(lizidonghua, () =>
                {
                    lizidonghua.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false).Complete += (v) =>
                    {
                        SetDefaultSpineAnimation(lizidonghua);
                    };
                });

                // Restoring TimeScale 1 lets the Win copy finish its frozen "yes" animation,
                // including the slide it queues on Complete.
                targetGongyipin.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;

            }, 0.5f);

            // The thief unfreezes and moves from his stop at x -267 to x -1031 over 2 seconds.
            xiaotou.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;
            xiaotou.transform.DOLocalMove(xiaotou.transform.localPosition + new Vector3(-764, 0, 0), 2).SetEase(Ease.Linear);
            jingcha.transform.DOLocalMove(jingcha.transform.localPosition + new Vector3(-50, 0, 0), 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                 SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += (v) =>
                    {
                        ox_spine.SetActive(false);
                    };
                });
                float xiaotouReverseSpeed = 1;
                float xiaotouReverseMoveTime = 1.5f;
                // Waits xiaotouReverseSpeed + xiaotouReverseMoveTime = 1 + 1.5 = 2.5 seconds after
                // the lunge before resetting or moving on.
                DelayDo(() =>
                {
                    // The scene is reset only when a further round follows in normal play. For
                    // example, at gameLayer 2, 2 + 1 <= 3 holds, but at gameLayer 3, or in PK
                    // mode, the reset is skipped and the scene stays as it is until NextGame.
                    if (gameLayer + 1 <= 3&&isPKModel==false)
                    {
                        // Clearing prologue makes the next StartGame skip the character run-in and
                        // use the 4.5 second wait instead.
                        prologue = false;
                        targetGongyipin.SetActive(false);
                        targetGongyipin.transform.localPosition = Vector3.zero;
                        // The background's TimeScale is eased from 0 to 6 in 1 second with
                        // OutExpo, so the scroll restarts almost at full speed.
                        float speed = 0;
                        var st = bg.GetComponent<SkeletonGraphic>().AnimationState;
                        DOTween.To(() =>
                        {
                            return speed;
                        }, v =>
                        {
                            speed = v;
                        }, 6, xiaotouReverseSpeed).OnUpdate(() =>
                        {
                            st.TimeScale = speed;
                        }).SetEase(Ease.OutExpo);
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        if (!SingletonMono<SoundMgr>.Instance.isPlaying("T11L5Paobu"))
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Paobu", true);
                        }
                        jingcha.transform.DOLocalMove(new Vector3(420, -95, 0), xiaotouReverseMoveTime);
                        xiaotou.transform.DOLocalMove(new Vector3(-267, 0, 0), 3).SetEase(Ease.Linear);
                        // Each candidate plays "xiaoshi" and deactivates when it completes. A
                        // local copy of the element is used so each Complete handler deactivates
                        // its own object.
                        for (int i = 0; i < toShowList.Count; i++)
                        {
                            GameObject g = toShowList[i];
                            g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                            {
                                g.SetActive(false);
                            };
                        }
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItemDisappear", false, 1f);
                        panel1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panel2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panle3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panle4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                    }
                    // One more second passes before NextGame starts the next round, replays this
                    // one or reports the PK result.
                    float daluan = 1;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, daluan);
                }, xiaotouReverseSpeed + xiaotouReverseMoveTime);
            });
        }

        /// <summary>
        /// Plays the failure sequence. The Win copy is hidden and the Lose copy resumes, the
        /// officer jumps and then loops "jingcha_ku", a breaking sound plays 1.5 seconds in, and
        /// the error sound and "X" follow at 3 seconds. About 2.5 seconds later the scene is reset
        /// (outside PK), and NextGame follows after 1 more second, or 2 in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            HideAllCursor();
            SetCannotChoice();
            // In PK mode a wrong answer is final, so ReAnswer stays false and NextGame reports
            // Lose. Outside PK the error count rises and ReAnswer makes NextGame replay the round.
            if (isPKModel)
            {
                ReAnswer = false;
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            GameObject targetGongyipin = null;
            if (gameLayer == 1)
            {
                targetGongyipin = timu1Lose;
                timu1Win.SetActive(false);
                timu1Win.transform.localPosition = Vector3.zero;
            }
            else if (gameLayer == 2)
            {
                targetGongyipin = timu2Lose;
                timu2Win.SetActive(false);
                timu2Win.transform.localPosition = Vector3.zero;
            }
            else
            {
                targetGongyipin = timu3Lose;
                timu3Win.SetActive(false);
                timu3Win.transform.localPosition = Vector3.zero;
            }
            jingcha.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;
            jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingcha_jump", false).Complete += (v) =>
            {
                jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingcha_ku", true);

            };
            DelayDo(() =>
            {
                DoAndDelayShowGameObject(lizidonghua, () =>
                {
                    lizidonghua.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false).Complete += (v) =>
                    {
                        SetDefaultSpineAnimation(lizidonghua);
                    };
                });
                targetGongyipin.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;
               DelayDo(()=>{
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L5Wupingsui", false, 1f);
                },1);
            }, 0.5f);

            xiaotou.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1;
            xiaotou.transform.DOLocalMove(xiaotou.transform.localPosition + new Vector3(-764, 0, 0), 2).SetEase(Ease.Linear);
            jingcha.transform.DOLocalMove(jingcha.transform.localPosition + new Vector3(-50, 0, 0), 0.5f).SetEase(Ease.OutCubic);
            // Fixed 3 second delay from the start of the sequence, rather than waiting for the
            // lunge tween to complete as the success path does.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += (v) =>
                    {
                        ox_spine.SetActive(false);
                    };
                });
                float xiaotouReverseSpeed = 1;
                float xiaotouReverseMoveTime = 1.5f;
                DelayDo(() =>
                {
                    // Outside PK the scene is always reset, even in round 3, because a wrong
                    // answer leads to a replay of the same round.
                    if (isPKModel == false)
                    {
                        prologue = false;
                        targetGongyipin.SetActive(false);
                        targetGongyipin.transform.localPosition = Vector3.zero;
                        float speed = 0;
                        var st = bg.GetComponent<SkeletonGraphic>().AnimationState;
                        DOTween.To(() =>
                        {
                            return speed;
                        }, v =>
                        {
                            speed = v;
                        }, 6, xiaotouReverseSpeed).OnUpdate(() =>
                        {
                            st.TimeScale = speed;
                        }).SetEase(Ease.OutExpo);
                        jingcha.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "jingchapaobu", true);
                        jingcha.transform.DOLocalMove(new Vector3(420, -95, 0), xiaotouReverseMoveTime);
                        xiaotou.transform.DOLocalMove(new Vector3(-267, 0, 0), 3).SetEase(Ease.Linear);
                        for (int i = 0; i < toShowList.Count; i++)
                        {
                            GameObject g = toShowList[i];
                            g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                            {
                                g.SetActive(false);
                            };
                        }
                        panel1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panel2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panle3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                        panle4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete += (v) =>
                        {
                        };
                    }
                    // The PK path waits 2 seconds instead of 1 before handing control to NextGame.
                    float daluan = 1;
                    if (isPKModel)
                        daluan = 2;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, daluan);
                }, xiaotouReverseSpeed + xiaotouReverseMoveTime);
            }, 3f);
        }

        /// <summary>
        /// Per-frame driver. It handles pause by hiding the cursor, counts play time, turns arrow
        /// keys into highlight moves and Enter into an answer, and runs the 15 second hint timer.
        /// </summary>
        private void Update()
        {
            // While paused, only the current cursor is hidden and the rest of the frame is
            // skipped, so input, play time and the hint timer all stop.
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
            // After a pause the cursor is reactivated and its animation flag set again.
            if (currentCursor != null)
            {
                if (currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            if (isGameStart)
                timerCount += Time.deltaTime;
            if (canChoice == true)
            {
                // Each arrow pressed this frame adds a unit vector. Up and Right together give (1,
                // 1, 0), a diagonal. Opposite keys cancel to zero and do nothing.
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
                if (inputDirection != Vector3.zero)
                {
                    // GetNextInputObject returns the previous object when nothing lies in the
                    // pressed direction, so the current choice is highlighted again in place.
                    var nextGameObject = GetNextInputObject(inputDirection);
                    currentChoiceTarget = nextGameObject;
                    HightLightTarget(nextGameObject);
                }
                // Confirm is read through InputMgr rather than Input. The choice is locked and the
                // hint stopped before the round's OnChoiceGame handler judges currentChoiceTarget.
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

            // The timer counts only while the hint is armed and has not fired. The hint fires once
            // tipCurrentTime reaches 15 seconds, and only when isTips is set; otherwise the count
            // keeps growing without effect.
            if (tip == true)
            {
                if (doTip == false)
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
        /// Stops the hint timer, clears its state and returns every candidate to its setup pose,
        /// which also ends a looping hint animation.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Rearms the hint timer from zero. AfterGameInit calls it so the 15 second wait starts
        /// when input opens.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Plays the hint sound and loops "daantixing" on the current round's correct object, the
        /// same object its OnChoiceGame handler accepts.
        /// </summary>
        private void DoTipContent()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            if (gameLayer == 1)
            {
                diaoxiang1_1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);

            }
            else if (gameLayer == 2)
            {
                huaping2_3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
            }
            else if (gameLayer == 3)
            {
                wenwu3_4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
            }
            Debug.Log("do tip content");
        }

        /// <summary>
        /// Resets all twelve candidates regardless of round, so this also clears their entry and
        /// "xuanzhong" poses.
        /// </summary>
        private void StopTipContent()
        {
            SetDefaultSpineAnimation(diaoxiang1_1);
            SetDefaultSpineAnimation(diaoxiang1_2);
            SetDefaultSpineAnimation(huaping1_1);
            SetDefaultSpineAnimation(huaping1_2);
            SetDefaultSpineAnimation(huaping2_1);
            SetDefaultSpineAnimation(huaping2_2);
            SetDefaultSpineAnimation(huaping2_3);
            SetDefaultSpineAnimation(huaping2_4);
            SetDefaultSpineAnimation(wenwu3_1);
            SetDefaultSpineAnimation(wenwu3_2);
            SetDefaultSpineAnimation(wenwu3_3);
            SetDefaultSpineAnimation(wenwu3_4);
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

        /// <summary>
        /// Returns the object's Spine skeleton to its setup pose and clears all animation tracks.
        /// When the SkeletonGraphic's Skeleton is still null, nothing is changed.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
            if (sg.Skeleton != null)
            {
                sg.Skeleton.SetToSetupPose();
                sg.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Review, DayTask and DayTaskRestart count as normal play. Pk also stores the round index
        /// from PkQuestionMgr in pkRound. Any other mode is treated as normal play.
        /// </summary>
        bool IsPKMode()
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
            }
            return false;
        }


        /// <summary>
        /// Dropping the cache makes DoAndDelayShowGameObject record positions again, so each
        /// StartGame calls this first.
        /// </summary>
        void ClearCache()
        {
            doAndDelayShowGameObjectDictionary = null;
        }
        /// <summary>
        /// Local position of each object the first time it is passed to DoAndDelayShowGameObject
        /// since the last ClearCache.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Records the object's local position on first use in this round and reuses that stored
        /// value on later calls. It then adds a new DelayPlayer to the object and hands it the
        /// object, the stored position and the action. Each call adds another component.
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
            Solraro.DelayPlayer dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject but without a stored position; it adds a new DelayPlayer
        /// to the object and passes only the object and the action.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {

            Solraro.DelayPlayer dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules an action after v seconds by adding a new DelayPlayer to this panel's
        /// GameObject on every call and returning what that component's DelayDo returns.
        /// </summary>
        Solraro.DelayPlayer DelayDo(System.Action action, float v)
        {
            Solraro.DelayPlayer dp = gameObject.AddComponent<Solraro.DelayPlayer>();
            return dp.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every active DOTween tween, including any running character moves
        /// and background speed tweens started here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
        }





        /// <summary>
        /// Replaces any existing groups with an empty map. AddCheckTarget fails with a null map, so
        /// this must run before InitAllGameStates.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds an object to a group, creating the group on first use and ignoring an object
        /// already in it.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var objectList = inputLayerChecks[layer];
            if (!objectList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Points navigation at g by setting lastCheck and currentLayer to the first group
        /// containing it. If no group contains g, both stay unchanged.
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
        /// Chooses the nearest object in the current group that lies within angleOfCheck degrees of
        /// the pressed direction, measured from lastCheck in world space. If none qualifies,
        /// lastCheck is kept and returned. Requires SetDefaultInputObject to have run, since
        /// currentLayer starts at -1 and lastCheck at null.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> checkList = inputLayerChecks[currentLayer];
            // With angleOfCheck at 60 degrees, cosCheck is 0.5, so candidates must be within 60
            // degrees of the input on either side.
            float cosCheck = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float maxDistanceCheck = float.MaxValue;
            GameObject nextObject = null;
            foreach (var item in checkList)
            {
                if (item != lastCheck)
                {
                    Vector3 dire = item.transform.position - lastCheck.transform.position;
                    Vector3 dir = Vector3.Normalize(dire);
                    float cosValue = Vector3.Dot(dir, inputDirection);
                    // Example: pressing Right from (0, 0). An object at (100, 50) has direction
                    // (0.894, 0.447) and dot 0.894 > 0.5, so it qualifies with squared distance
                    // 12500. One at (50, 100) has dot 0.447 and is rejected.
                    if (cosValue > cosCheck)
                    {
                        // Squared distance avoids a square root and ranks candidates in the same
                        // order as true distance.
                        float distance = Vector3.SqrMagnitude(dire);
                        if (distance < maxDistanceCheck)
                        {
                            maxDistanceCheck = distance;
                            nextObject = item;
                        }
                    }
                }
            }
            if (nextObject != null)
            {
                lastCheck = nextObject;
            }
            return lastCheck;
        }

        /// <summary>
        /// Object navigation currently starts from, updated on every successful move.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Group currently navigated. It stays -1 until SetDefaultInputObject finds a group, and
        /// inputLayerChecks has no key -1.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Half-width, in degrees, of the cone each arrow press searches.
        /// </summary>
        float angleOfCheck = 60f;
    }
}
