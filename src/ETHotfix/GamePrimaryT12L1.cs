/*
 * Runs a game in which the player moves a cursor to find the items picked at random for each of
 * three stages. After a 4 s title, each stage shows its background, picks one of four, two of five
 * or three of six candidate items, and maps every cursor to its item or to null. Arrow keys move
 * the highlight by direction and distance, and Enter judges the highlighted cursor. A hit clears
 * its map entry, and the stage passes once every entry is null. Normal mode plays stages 1 to 3
 * and retries after each judged pick; PK mode plays only the stage set by the PK round and reports
 * one win or loss. NextGame, the OnChoice handlers and OnAnswerCorrect/OnAnswerError share
 * gameLayer, ReAnswer, PKResult and the cursor map, and DelayDo timers link them in a loop.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Members used here but not declared in this class (GetPause, isTips, timerCount,
    /// currectCount, errorCount, GameOverSendScore) come from GameBasePanel; they gate pausing and
    /// the tip countdown and carry the score.
    /// </summary>
    public class GamePrimaryT12L1 : GameBasePanel
    {
        /// <summary>
        /// Shown alone for the 4 s opening in ShowTitle, then hidden once the first stage starts.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// Spine graphic that plays "O" after a stage pass and "X" after a miss on an unchosen
        /// cursor; a Complete handler hides it again when the animation ends.
        /// </summary>
        public GameObject ox_spine;

        public GameObject stage1;
        public GameObject stage2;
        public GameObject stage3;

        public GameObject stage1Background;

        /// <summary>
        /// Stage-1 candidates; RandomErrors picks exactly one of these four as the stage's answer.
        /// </summary>
        public GameObject stage1guozhi;
        public GameObject stage1mao;
        public GameObject stage1shizhong;
        public GameObject stage1zhaopian;


        public GameObject stage2Background;

        /// <summary>
        /// Stage-2 candidates; RandomErrors picks two of these five as answers.
        /// </summary>
        public GameObject stage2bi;
        public GameObject stage2dengzi;
        public GameObject stage2shaoping;
        public GameObject stage2shuben;
        public GameObject stage2shui;


        public GameObject stage3Background;

        /// <summary>
        /// Stage-3 candidates; RandomErrors picks three of these six as answers.
        /// </summary>
        public GameObject stage3taideng;
        public GameObject stage3loudou;
        public GameObject stage3zhiwu;
        public GameObject stage3pingzi;
        public GameObject stage3mao;
        public GameObject stage3jixiebi;

        public GameObject lizi;
        /// <summary>
        /// Divider graphic revealed at every stage start; stage 1 resets it to its setup pose,
        /// while stages 2 and 3 play "fengexianchuchang" once.
        /// </summary>
        public GameObject fengexian;

        /// <summary>
        /// Stage-1 cursors, one per stage-1 candidate; each is a key of guangbiaoAndErrorsMap and a
        /// navigation target on input layer 1.
        /// </summary>
        public GameObject guangbiao4_1;
        public GameObject guangbiao4_2;
        public GameObject guangbiao4_3;
        public GameObject guangbiao4_4;

        /// <summary>
        /// Six cursors shared by stages 2 and 3 (input layers 2 and 3); their pairing with items
        /// differs per stage and is set in the map-building blocks of StartGame2 and StartGame3.
        /// </summary>
        public GameObject guangbiao6_1;
        public GameObject guangbiao6_2;
        public GameObject guangbiao6_3;
        public GameObject guangbiao6_4;
        public GameObject guangbiao6_5;
        public GameObject guangbiao6_6;

        /// <summary>
        /// Full-screen image, sized in Start, that PlayEffect covers with a screenshot during each
        /// stage transition.
        /// </summary>
        public GameObject front;

        /// <summary>
        /// Template copied under the current stage at the found item's position when showGou is
        /// true; Start gives it the premultiplied-alpha Spine shader.
        /// </summary>
        public GameObject duicuo;

        /// <summary>
        /// Cursors already answered correctly, used to tell a repeat pick (soft error) from a plain
        /// miss. It is not cleared between stages, and stages 2 and 3 share the guangbiao6 cursors,
        /// so a cursor found in stage 2 still counts as chosen in stage 3.
        /// </summary>
        private List<GameObject> hasChoiced;
        /// <summary>
        /// Shown together after a stage pass with animation "xiansuo" plus the stage number, and
        /// hidden again 2.5 s later.
        /// </summary>
        public GameObject shoujijiemian;
        public GameObject shouji;

        /// <summary>
        /// Only when true do the OnChoice handlers copy duicuo onto the found item; nothing in this
        /// class sets it.
        /// </summary>
        private bool showGou = false;

        /// <summary>
        /// Current stage: 0 before the first, 1 to 3 while playing. In normal mode NextGame raises
        /// it, and reaching 4 ends the game.
        /// </summary>
        private int gameLayer = 0;

        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PK outcome that NextGame reports: true after a correct pick, false after any miss. In PK
        /// mode a miss does not set ReAnswer, so one miss ends the round as a loss.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// When true, the next NextGame call stays on the current stage through RestartGame instead
        /// of advancing; set after a miss in normal mode and after every non-final hit.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// tip enables the hint countdown in Update; doTip marks that the hint for the current
        /// countdown already fired, so it fires at most once until ReTip or PauseTip resets it.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;

        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Seconds of idle countdown before DoTipContent runs, provided the base class's isTips is
        /// on.
        /// </summary>
        private float tipMaxTime = 15;

        private float tipCurrentTime = 0;
        /// <summary>
        /// Set by the first NextGame in PK mode, so the second call reports the result instead of
        /// starting another stage.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Turned on by the first NextGame and never turned off here; it lets Update advance
        /// timerCount and the re-introduction timer.
        /// </summary>
        private bool isGameStart = false;

        /// <summary>
        /// Cursors of the current stage in declared order; AfterGameInit highlights element 0 when
        /// a stage first opens.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// Cursor that Enter will judge; updated by arrow navigation, HightLightTarget and
        /// GetNearestCheckTargetAndSetCurrentChoiceTargetIt, and re-highlighted by RestartGame.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Hidden while paused and re-shown afterwards by Update; HideAllCursor resets it to null.
        /// </summary>
        private GameObject currentCursor;
        /// <summary>
        /// Count and list of the items RandomErrors picked in its latest call.
        /// </summary>
        private int errorChoiceCount;
        private List<GameObject> errorGameObjects;
        /// <summary>
        /// Cursor to answer item for the current stage. A null value means the cursor has no answer
        /// or its answer was already found; pass is reached when no non-null value remains.
        /// </summary>
        private Dictionary<GameObject, GameObject> guangbiaoAndErrorsMap;
        /// <summary>
        /// While isReIntroduce is true, Update repeats introduceString every 10 s of
        /// reIntroduceTime; a correct pick or a new stage stops it.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;
        /// <summary>
        /// Only while true does Update read arrow keys and Enter; cleared on Enter and set again by
        /// AfterGameInit or RestartGame.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// PK stage index read from PkQuestionMgr in IsPKMode; NextGame maps 1 and 2 to stages 1
        /// and 2 and any other value to stage 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Clip replayed by the re-introduction timer and stopped by OnAnswerCorrect; each
        /// StartGame sets it.
        /// </summary>
        private string introduceString = string.Empty;

        /// <summary>
        /// Plays the spoken instructions once; StopSoundDetal cuts them off on every judged pick.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L1", false, 1f);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT12L1");
        }
        /// <summary>
        /// Walks up from the parent until a Transform carrying a Canvas is found, so the panel's
        /// own Canvas is never returned. The panel must sit under a Canvas, or the walk reaches a
        /// null parent and throws.
        /// </summary>
        public Canvas getCanvas()
        {
            Transform parent = gameObject.transform.parent;
            while (parent.GetComponent<Canvas>() == null)
            {
                parent = parent.transform.parent;
            }
            return parent.GetComponent<Canvas>();
        }
        /// <summary>
        /// Hides all stage content, reads the play mode, then starts the title; gameplay itself
        /// begins 4 s later inside ShowTitle.
        /// </summary>
        protected override void Start()
        {
            hasChoiced = new List<GameObject>();

            var rectSize = front.GetComponent<RectTransform>();
            // Dividing by scaleFactor turns screen pixels into canvas units, e.g. a 1920×1080
            // screen under a canvas with scaleFactor 1.5 gives 1280×720, so front exactly covers
            // the screen.
            rectSize.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;

            // Every stage object starts inactive; each StartGame reveals only its own stage, and
            // the active state of candidate items is later read to build the cursor map.
            HideGameObjects(new List<GameObject>()
            {
               gameContent,ox_spine,stage1,stage2,stage3,stage1Background,stage2Background,stage3Background,stage1guozhi,stage1mao,stage1shizhong,stage1zhaopian,stage2bi,stage2dengzi,stage2shaoping,stage2shuben,stage2shui,stage3taideng,stage3loudou,stage3zhiwu,stage3pingzi,stage3mao,stage3jixiebi,lizi,fengexian,guangbiao4_1,guangbiao4_2,guangbiao4_3,guangbiao4_4,guangbiao6_1,guangbiao6_2,guangbiao6_3,guangbiao6_4,guangbiao6_5,guangbiao6_6  ,shouji,shoujijiemian
            });

            SetDefaultShader(duicuo);

            base.Start();

            InitLayerChecks();
            // IsPKMode also fills pkRound; both must be set before ShowTitle's delayed NextGame
            // reads them.
            isPKModel = IsPKMode();
            ShowTitle();
        }
        /// <summary>
        /// Replaces the shader of the object's SkeletonGraphic material with the
        /// premultiplied-alpha SkeletonGraphic shader found by name.
        /// </summary>
        private void SetDefaultShader(GameObject g) {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        public void ShowTitle()
        {
            title.SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT12L1", false, 1f);

            // After the 4 s title, content is shown and NextGame enters the first stage before the
            // title is hidden.
            DelayDo(() =>
            {
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
                title.SetActive(false);
            }, 4);          
        }
        public void InitAllGameStates()
        {
            //初始化不变化的UI等
        }

        /// <summary>
        /// Central step after the title, after each judged pick and after each stage: it resumes
        /// the current stage, starts the next one, reports a PK result or ends the game.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // Recreated empty on every call.
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the hint countdown from zero only if it was running; a paused countdown
            // stays paused until a branch below calls ReTip.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // A retry keeps gameLayer and the current map, so found items stay found and only
            // input and timers are reset.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                //一题と一局Pkの関係：| 1段目 = PK一局 | 2段目 = PK二局 | 3段目 = PK三局 |
                if (isPKModel)
                {
                    // First call in PK mode: play just the stage that pkRound selects.
                    if (!playedPK)
                    {
                        //普通の関係。
                        playedPK = true;
                        // Only 1 and 2 are matched explicitly; any other pkRound, such as 3 or 0,
                        // falls through to stage 3.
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
                        //一題一局、多題多局関係。
                        if (PKResult == true)
                        {
                            // Second call in PK mode: the single stage is over (passed or missed),
                            // so PkQuestionMgr gets the result instead of a new stage starting.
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
                    // Normal mode counts up: calls after the title and after each pass give 1, 2,
                    // 3, and the fourth non-retry call gives 4 and sends the score.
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

        }

        /// <summary>
        /// 開始該局
        /// </summary>
        public void RestartGame()
        {
            // Resumes the current stage after a pick: clears the retry flag, re-enables input and
            // re-highlights the last judged cursor through AfterGameInit's continue path.
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, continueGame: true);
        }

        #region 選択時重要な処理
        /// <summary>
        /// Plays the select sound, hides every cursor of the stage's cursor set and then shows only
        /// defaultTarget with a one-shot highlight animation ("guangbiao1" in stage 1, "guangbiao2"
        /// in stages 2 and 3). For any gameLayer outside 1 to 3, only the sound plays and
        /// currentChoiceTarget is updated.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            //处理多余的光标
            if (gameLayer == 1)
            {
                guangbiao4_1.SetActive(false);
                guangbiao4_2.SetActive(false);
                guangbiao4_3.SetActive(false);
                guangbiao4_4.SetActive(false);

                defaultTarget.SetActive(true);
                defaultTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao1", false);
            }
            if (gameLayer == 2)
            {
                guangbiao6_1.SetActive(false);
                guangbiao6_2.SetActive(false);
                guangbiao6_3.SetActive(false);
                guangbiao6_4.SetActive(false);
                guangbiao6_5.SetActive(false);
                guangbiao6_6.SetActive(false);

                defaultTarget.SetActive(true);
                defaultTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao2", false);
            }
            if (gameLayer == 3)
            {
                guangbiao6_1.SetActive(false);
                guangbiao6_2.SetActive(false);
                guangbiao6_3.SetActive(false);
                guangbiao6_4.SetActive(false);
                guangbiao6_5.SetActive(false);
                guangbiao6_6.SetActive(false);

                defaultTarget.SetActive(true);
                defaultTarget.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guangbiao2", false);
            }
            // Kept even when gameLayer matched no branch, so Enter always judges the last
            // highlighted object.
            currentChoiceTarget = defaultTarget;
        }
        #endregion

        /// <summary>
        /// Final setup of a stage: restarts the re-introduction and hint timers, sets the
        /// navigation start and highlight, then enables input last, so no key is read before
        /// lastCheck and currentLayer are valid. The gameLayer parameter hides the field of the
        /// same name.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            isReIntroduce = true;
            reIntroduceTime = 0f;
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // A fresh stage starts on the first cursor in toShowList's declared order.
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    // On a retry the previously judged cursor stays highlighted; if it was removed
                    // from its input layer (stage 1 hit), SetDefaultInputObject finds no layer and
                    // lastCheck keeps its earlier value.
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

            // Input is enabled only after the highlight and the navigation origin are in place.
            SetCanChoice();
        }
        #region 生成题目乱序列表


        /// <summary>
        /// Shuffles the given objects and moves them so the shuffled order occupies the original
        /// positions in turn; the caller's list is emptied on return.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> vector3s = new List<Vector3>();
            foreach (GameObject gameObject in gameObjects)
            {
                vector3s.Add(gameObject.transform.position);
            }
            toShowList = new List<GameObject>();
            // rd is decremented and incremented again, so it stays 0 and the loop runs while count
            // > 0. Example with A,B,C: draws 2, 0, 0 pick C, then A, then B, giving C,A,B.
            for (int count = gameObjects.Count, rd = 0; rd < count; count--, rd--, rd++)
            {
                int to = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[to]);
                gameObjects.RemoveAt(to);//移除已经存储的选 防止重复
            }
            // Positions were saved before shuffling: for C,A,B from the example, C gets A's old
            // position, A gets B's, B gets C's.
            for (int i = 0; i < vector3s.Count; i++)
            {
                toShowList[i].transform.position = vector3s[i];
            }
        }

        #endregion

        #region 生成错误选项
        /// <summary>
        /// Picks errCount distinct items at random from the list, shows each one with a looping
        /// animation and records them. errCount must not exceed the list's count, as every pick
        /// removes one entry.
        /// </summary>
        public void RandomErrors(List<GameObject> errorGameObjectsToChoice, int errCount, string aniamtionName)
        {
            errorChoiceCount = errCount;
            errorGameObjects = new List<GameObject>();
            //错误选项构造
            for (int i = 0; i < errorChoiceCount; i++)
            {
                int t = UnityEngine.Random.Range(0, errorGameObjectsToChoice.Count);
                var tg = errorGameObjectsToChoice[t];
                // tg is declared inside the loop, so each callback captures its own item rather
                // than the last one picked.
                DoAndDelayShowGameObject(tg, () =>
                {
                    tg.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, aniamtionName, true);
                });
                errorGameObjects.Add(errorGameObjectsToChoice[t]);
                // Removing the picked entry keeps later draws from choosing it again; this changes
                // the list the caller passed in.
                errorGameObjectsToChoice.RemoveAt(t);
            }
        }
        #endregion

        /// <summary>
        /// Builds stage 1: transition effect, background, one random answer out of four, navigation
        /// on layer 1, and the cursor map; input opens 2 s later in AfterGameInit(1).
        /// </summary>
        public void StartGame1()
        {
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT12L1";
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L1GD", false, 1f);
            // Transition effect that snapshots the screen; it returns at once in PK mode.
            PlayEffect();
            DelayDo(() =>
            {
                PlaySoundDetal();
                stage1Background.SetActive(true);
                DoAndDelayShowGameObject(fengexian, () => {
                    SetDefaultSpineAnimation(fengexian);
                });
                stage1.SetActive(true);
                // Looping sound that stays on until OnAnswerCorrect stops it after a non-final
                // pass in normal mode.
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L1JiQiRenYiDong", true, 1f);
                DoAndDelayShowGameObject(stage1Background, () => {
                    stage1Background.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pic1", true);
                });
                #region 错误选项

                RandomErrors(new List<GameObject>()
                {
                    stage1guozhi,stage1mao,stage1shizhong,stage1zhaopian
                }, 1, "pic1");

                #endregion

                #region 设置输入响应对象
                // Navigation is rebuilt from scratch per stage, so only this stage's cursors can
                // be reached with the arrow keys.
                InitLayerChecks();
                AddCheckTargets(new List<GameObject>()
                {
                    guangbiao4_1,guangbiao4_2,guangbiao4_3,guangbiao4_4
                }, 1);
                #endregion

                // Declared order matters: element 0 is the cursor highlighted first by
                // AfterGameInit.
                toShowList = new List<GameObject>()
                {
                    guangbiao4_1,guangbiao4_2,guangbiao4_3,guangbiao4_4
                };

                #region 构造map
                // Pairs each cursor with the candidate item at its spot. An item that is active
                // here becomes that cursor's answer; an inactive one is revealed with its "huifu1"
                // loop and its cursor maps to null, so choosing it counts as a miss.
                guangbiaoAndErrorsMap = new Dictionary<GameObject, GameObject>();
                if (stage1guozhi.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao4_4] = stage1guozhi;
                }
                else
                {
                    DoAndDelayShowGameObject(stage1guozhi, () =>
                    {
                        stage1guozhi.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu1", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao4_4] = null;
                }

                if (stage1mao.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao4_3] = stage1mao;
                }
                else
                {
                    DoAndDelayShowGameObject(stage1mao, () =>
                    {
                        stage1mao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu1", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao4_3] = null;
                }

                if (stage1shizhong.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao4_1] = stage1shizhong;
                }
                else
                {
                    DoAndDelayShowGameObject(stage1shizhong, () => {
                        stage1shizhong.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu1", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao4_1] = null;
                }

                if (stage1zhaopian.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao4_2] = stage1zhaopian;
                }
                else
                {
                    DoAndDelayShowGameObject(stage1zhaopian, () =>
                    {
                        stage1zhaopian.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu1", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao4_2] = null;
                }
                #endregion
                // The 2 s wait lets the stage's reveal animations play before the highlight
                // appears and input is accepted.
                float delay = 2f;
                DelayDo(() =>
                {
                    AfterGameInit(1);
                }, delay);
            }, 0);
        }

        /// <summary>
        /// Same flow as StartGame1 on layer 2, but two of five items are picked, and the item
        /// reveal animations are "huifu" and "huifu2".
        /// </summary>
        public void StartGame2()
        {
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT12L1";
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L1GD", false, 1f);
            PlayEffect();
            DelayDo(() =>
            {
                PlaySoundDetal();
                stage2Background.SetActive(true);
                DoAndDelayShowGameObject(fengexian, () => {
                    fengexian.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fengexianchuchang", false);
                });
                stage2.SetActive(true);
                // Looping sound for this stage; like stage 1's, it is only stopped after a
                // non-final pass in normal mode.
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L1MaoPao", true, 1f);
                DoAndDelayShowGameObject(stage2Background, () =>
                {
                    stage2Background.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pic2", true);
                });
                #region 错误选项

                // Two answers out of five candidates, each revealed with the looping "pic2"
                // animation.
                RandomErrors(new List<GameObject>()
                {
                     stage2bi,stage2dengzi,stage2shaoping,stage2shuben,stage2shui
                }, 2, "pic2");

                #endregion

                #region 设置输入响应对象
                InitLayerChecks();
                AddCheckTargets(new List<GameObject>()
                {
                    guangbiao6_1,guangbiao6_2,guangbiao6_3,guangbiao6_4,guangbiao6_5,guangbiao6_6
                }, 2);
                #endregion

                toShowList = new List<GameObject>()
                {
                    guangbiao6_1,guangbiao6_2,guangbiao6_3,guangbiao6_4,guangbiao6_5,guangbiao6_6
                };

                #region 构造map
                // Five items fill five of the six cursors here; guangbiao6_3 is set to null below,
                // so choosing it in stage 2 is always a miss.
                guangbiaoAndErrorsMap = new Dictionary<GameObject, GameObject>();

                if (stage2bi.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_1] = stage2bi;
                }
                else
                {
                    DoAndDelayShowGameObject(stage2bi, () =>
                    {
                        stage2bi.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_1] = null;
                }

                if (stage2shuben.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_2] = stage2shuben;
                }
                else
                {
                    DoAndDelayShowGameObject(stage2shuben, () =>
                    {
                        stage2shuben.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu2", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_2] = null;
                }

                guangbiaoAndErrorsMap[guangbiao6_3] = null;

                if (stage2shaoping.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_4] = stage2shaoping;
                }
                else
                {
                    DoAndDelayShowGameObject(stage2shaoping, () =>
                    {
                        stage2shaoping.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu2", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_4] = null;
                }

                if (stage2dengzi.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_5] = stage2dengzi;
                }
                else
                {
                    DoAndDelayShowGameObject(stage2dengzi, () =>
                    {
                        stage2dengzi.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu2", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_5] = null;
                }

                if (stage2shui.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_6] = stage2shui;
                }
                else
                {
                    DoAndDelayShowGameObject(stage2shui, () =>
                    {
                        stage2shui.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu2", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_6] = null;
                }
                #endregion
                // Same 2 s wait as stage 1 before the highlight and input open on layer 2.
                float delay = 2f;
                DelayDo(() =>
                {
                    AfterGameInit(2);
                }, delay);
            }, 0);
        }

        /// <summary>
        /// Same flow on layer 3 with three of six items picked; all six cursors get an item, and
        /// the stage has no stage-level looping sound.
        /// </summary>
        public void StartGame3()
        {
            isReIntroduce = false;
            introduceString = "PrimaryIntroduceT12L1";
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L1GD", false, 1f);
            PlayEffect();
            DelayDo(() =>
            {
                PlaySoundDetal();
                stage3Background.SetActive(true);
                DoAndDelayShowGameObject(fengexian, () => {
                    fengexian.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fengexianchuchang", false);
                });
                stage3.SetActive(true);
                DoAndDelayShowGameObject(stage3Background, () =>
                {
                    stage3Background.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pic3", true);
                });
                #region 错误选项

                // Three answers out of six candidates, each revealed with the looping "pic3"
                // animation.
                RandomErrors(new List<GameObject>()
                {
                     stage3jixiebi,stage3loudou,stage3mao,stage3pingzi,stage3taideng,stage3zhiwu
                }, 3, "pic3");

                #endregion

                #region 设置输入响应对象
                InitLayerChecks();
                AddCheckTargets(new List<GameObject>()
                {
                    guangbiao6_1,guangbiao6_2,guangbiao6_3,guangbiao6_4,guangbiao6_5,guangbiao6_6
                }, 3);
                #endregion

                toShowList = new List<GameObject>()
                {
                    guangbiao6_1,guangbiao6_2,guangbiao6_3,guangbiao6_4,guangbiao6_5,guangbiao6_6
                };

                #region 构造map
                guangbiaoAndErrorsMap = new Dictionary<GameObject, GameObject>();
                if (stage3taideng.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_2] = stage3taideng;
                }
                else
                {
                    DoAndDelayShowGameObject(stage3taideng, () =>
                    {
                        stage3taideng.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu3", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_2] = null;
                }
                if (stage3loudou.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_4] = stage3loudou;
                }
                else
                {
                    DoAndDelayShowGameObject(stage3loudou, () =>
                    {
                        stage3loudou.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_4] = null;
                }
                if (stage3zhiwu.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_6] = stage3zhiwu;
                }
                else
                {
                    DoAndDelayShowGameObject(stage3zhiwu, () =>
                    {
                        stage3zhiwu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_6] = null;
                }
                if (stage3pingzi.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_1] = stage3pingzi;
                }
                else
                {
                    DoAndDelayShowGameObject(stage3pingzi, () =>
                    {
                        stage3pingzi.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_1] = null;
                }

                if (stage3mao.activeSelf)
                {
                    guangbiaoAndErrorsMap[guangbiao6_5] = stage3mao;
                }
                else
                {
                    DoAndDelayShowGameObject(stage3mao, () =>
                    {
                        stage3mao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu3", true);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_5] = null;
                }

                // The mechanical-arm item gets its own looping sound when it is an answer;
                // OnChoiceGame3 replaces it with a single play once it is found.
                if (stage3jixiebi.activeSelf)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L1JiXieShouBi", true, 1f);
                    guangbiaoAndErrorsMap[guangbiao6_3] = stage3jixiebi;
                    stage3jixiebi.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pic3", true);
                }
                else
                {
                    DoAndDelayShowGameObject(stage3jixiebi, () => {
                        SetDefaultSpineAnimation(stage3jixiebi);
                    });
                    guangbiaoAndErrorsMap[guangbiao6_3] = null;
                }
                #endregion
                // Same 2 s wait before AfterGameInit(3) highlights the first cursor and enables
                // input.
                float delay = 2f;
                DelayDo(() =>
                {
                    AfterGameInit(3);
                }, delay);
            }, 0);
        }


        #region 更新输入
        /// <summary>
        /// Per-frame driver: handles pause, then timers, then arrow and Enter input, then the hint
        /// countdown. While paused it returns early, so timerCount, the re-introduction timer,
        /// input and the tip countdown all freeze.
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

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 keeps the remainder, e.g. reaching 10.02 s plays the clip and
                    // leaves 0.02 s toward the next play.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }
            // Arrow keys pressed in the same frame add up: Up+Right gives (1,1,0), which
            // GetNextInputObject normalizes to a diagonal, while Up+Down cancel to zero and move
            // nothing.
            if (canChoice)
            {
                //检查输入 选择指针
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
                    GameObject next = GetNextInputObject(inputDirection);
                    currentChoiceTarget = next;
                    HightLightTarget(next);
                }
                // Enter is read from InputMgr rather than Unity's Input, unlike the arrow keys
                // above.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                    // Input stays closed until RestartGame, AfterGameInit or the next stage
                    // reopens it, so one press is judged once.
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
            // Counts only while tip is on and the hint has not fired; DoTipContent runs at most
            // once per countdown, when tipCurrentTime reaches 15 s.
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
        /// Stops the hint countdown and clears any shown hint; Enter calls it so no hint appears
        /// while a pick is being judged.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero without calling StopTipContent.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        #endregion

        /// <summary>
        /// Judges a stage-1 pick. Each stage-1 cursor is a key of the map, so the lookup cannot
        /// miss. Stage 1 has a single answer, so a hit also passes the stage.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            //根据输入的对象寻找错误图像
            if (guangbiaoAndErrorsMap[currentChoiceTarget] != null)
            {
                // A non-null value means this cursor's answer has not yet been found.
                GameObject errorGameObject = guangbiaoAndErrorsMap[currentChoiceTarget];
                //対生成コピー
                if (showGou)
                {
                    // Copy placed at a fixed local position per item inside stage1 and moved last
                    // among siblings so it draws on top.
                    var image = GameObject.Instantiate(duicuo, stage1.transform);
                    if (errorGameObject == stage1shizhong)
                    {
                        image.transform.localPosition = new Vector3(-237f, 126, 0);
                    }
                    else if (errorGameObject == stage1zhaopian)
                    {
                        image.transform.localPosition = new Vector3(250f, 126, 0);
                    }
                    else if (errorGameObject == stage1mao)
                    {
                        image.transform.localPosition = new Vector3(-237f, -137f, 0);
                    }
                    else if (errorGameObject == stage1guozhi)
                    {
                        image.transform.localPosition = new Vector3(250f, -137f, 0);
                    }
                    image.transform.SetAsLastSibling();
                }
                // Plays the item's "huifu1" animation once instead of its loop, showing it as
                // found.
                errorGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu1", false);
                // Measures from lastCheck, which arrow navigation keeps equal to the chosen
                // cursor; the result is null if no other cursor remains on the layer.
                var target = GetNearestCheckTarget(currentChoiceTarget);
                hasChoiced.Add(currentChoiceTarget);

                // Clearing the entry is what OnAnswerCorrect's pass check counts; a later pick of
                // this cursor becomes a repeat.
                guangbiaoAndErrorsMap[currentChoiceTarget] = null;//标记 已经选择过了 
                SetDefaultInputObject(target);
                // Stage 1 alone removes the found cursor from navigation, so arrows can no longer
                // land on it.
                RemoveCheckTarget(currentChoiceTarget);

                OnAnswerCorrect();
            }
            else
            {
                //已经选择过了 点击时 消除对错影响 继续该题
                if (hasChoiced.Contains(currentChoiceTarget))
                {
                    // Repeat pick of a found cursor: OnAnswerError(true) plays the lighter error
                    // sound and skips the "X" animation, but still counts as an error.
                    OnAnswerError(true);
                }
                else
                {
                    OnAnswerError(false);
                }
            }
        }

        /// <summary>
        /// Judges a stage-2 pick like stage 1, but the found cursor stays navigable and lastCheck
        /// is unchanged.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            //根据输入的对象寻找错误图像
            if (guangbiaoAndErrorsMap[currentChoiceTarget] != null)
            {
                GameObject errorGameObject = guangbiaoAndErrorsMap[currentChoiceTarget];
                //対生成コピー
                if (showGou)
                {
                    var image = GameObject.Instantiate(duicuo, stage2.transform);
                    if (errorGameObject == stage2bi)
                    {
                        image.transform.localPosition = new Vector3(-315f, 126, 0); ;
                    }
                    else if (errorGameObject == stage2shuben)
                    {
                        image.transform.localPosition = new Vector3(3f, 126, 0);
                    }
                    else if (errorGameObject == stage2shaoping)
                    {
                        image.transform.localPosition = new Vector3(-315, -142f, 0);
                    }
                    else if (errorGameObject == stage2dengzi)
                    {
                        image.transform.localPosition = new Vector3(3, -142f, 0);
                    }
                    else if (errorGameObject == stage2shui)
                    {
                        image.transform.localPosition = new Vector3(311, -142f, 0);
                    }
                    image.transform.SetAsLastSibling();
                }
                // The pen item uses "huifu"; the other stage-2 items use "huifu2", matching the
                // names used when they were revealed.
                if (errorGameObject == stage2bi)
                {
                    errorGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", false);
                }
                else
                {
                    errorGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu2", false);
                }
                hasChoiced.Add(currentChoiceTarget);

                guangbiaoAndErrorsMap[currentChoiceTarget] = null;//标记 已经选择过了
                OnAnswerCorrect();
            }
            else
            {
                //已经选择过了 点击时 消除对错影响 继续该题
                if (hasChoiced.Contains(currentChoiceTarget))
                {
                    OnAnswerError(true);
                }
                else
                {
                    OnAnswerError(false);
                }
            }
        }
        /// <summary>
        /// Judges a stage-3 pick; like stage 2, found cursors stay navigable.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            //根据输入的对象寻找错误图像
            if (guangbiaoAndErrorsMap[currentChoiceTarget] != null)
            {
                GameObject errorGameObject = guangbiaoAndErrorsMap[currentChoiceTarget];
                //対生成コピー
                if (showGou)
                {
                    var image = GameObject.Instantiate(duicuo, stage3.transform);
                    if (errorGameObject == stage3pingzi)
                    {
                        image.transform.localPosition = new Vector3(-315f, 126f, 0f);
                    }
                    else if (errorGameObject == stage3taideng)
                    {
                        image.transform.localPosition = new Vector3(3f, 126
                            , 0);
                    }
                    else if (errorGameObject == stage3jixiebi)
                    {
                        image.transform.localPosition = new Vector3(311, 126, 0);
                    }
                    else if (errorGameObject == stage3loudou)
                    {
                        image.transform.localPosition = new Vector3(-315f, -142f, 0);
                    }
                    else if (errorGameObject == stage3mao)
                    {
                        image.transform.localPosition = new Vector3(3f, -142f, 0);
                    }
                    else if (errorGameObject == stage3zhiwu)
                    {
                        image.transform.localPosition = new Vector3(311f, -142f, 0);
                    }
                    image.transform.SetAsLastSibling();
                }
                // Restarting the clip as a single play replaces the loop started in StartGame3.
                if (errorGameObject == stage3jixiebi)
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T12L1JiXieShouBi");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T12L1JiXieShouBi", false, 1f);
                }

                // Hourglass, plant and bottle use "huifu"; lamp, cat and arm use "huifu3",
                // matching their reveal animations.
                if (errorGameObject == stage3loudou || errorGameObject == stage3zhiwu || errorGameObject == stage3pingzi)
                {
                    errorGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu", false);
                }
                else
                {
                    errorGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huifu3", false);
                }


                hasChoiced.Add(currentChoiceTarget);
                guangbiaoAndErrorsMap[currentChoiceTarget] = null;//标记 已经选择过了 
                OnAnswerCorrect();
            }
            else
            {
                //已经选择过了 点击时 消除对错影响 继续该题
                if (hasChoiced.Contains(currentChoiceTarget))
                {
                    OnAnswerError(true);
                }
                else
                {
                    OnAnswerError(false);
                }
            }
        }

        /// <summary>
        /// Hides all ten cursors whatever the stage; the next HightLightTarget shows one again.
        /// </summary>
        public void HideAllCursor()
        {
            guangbiao4_1.SetActive(false);
            guangbiao4_2.SetActive(false);
            guangbiao4_3.SetActive(false);
            guangbiao4_4.SetActive(false);

            guangbiao6_1.SetActive(false);
            guangbiao6_2.SetActive(false);
            guangbiao6_3.SetActive(false);
            guangbiao6_4.SetActive(false);
            guangbiao6_5.SetActive(false);
            guangbiao6_6.SetActive(false);
            currentCursor = null;
        }
        /// <summary>
        /// Handles a hit: decides whether the stage is passed, scores the pick, and schedules
        /// either the pass sequence then NextGame, or a retry of the same stage.
        /// </summary>
        public void OnAnswerCorrect()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            isReIntroduce = false;
            reIntroduceTime = 0f;
            bool pass = true;
            // pass stays true only if every map value is null, i.e. every answer of the stage has
            // been found.
            foreach (GameObject i in guangbiaoAndErrorsMap.Keys)
            {
                if (guangbiaoAndErrorsMap[i] != null)
                {
                    pass = false;//还存在没有选择的
                }
            }
            // Every hit scores, not only the stage-completing one.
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
            float delayVictory = 1.5f;
            float soundDelayTime = 1f;

            // With DelayDo times in seconds, a pass runs: collection screen at 1 s, correct sound
            // and "O" at 1.5 s, NextGame at 3.5 s, collection hidden at 4 s, so the next stage's
            // transition starts before the collection screen closes.
            if (pass)
            {
                delayVictory = 1.5f;
                int id = 2;

                // id picks the collection animation: "xiansuo1" to "xiansuo3" for stages 1 to 3.
                if (gameLayer == 1)
                {
                    id = 1;
                }
                else if (gameLayer == 2)
                {
                    id = 2;
                }
                else
                {
                    id = 3;
                }

                DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
                        shouji.SetActive(true);
                        shoujijiemian.SetActive(true);
                        shoujijiemian.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiansuo" + id, false);

                        DelayDo(() =>
                        {
                            DelayDo(() =>
                          {
                              shoujijiemian.SetActive(false);
                              shouji.SetActive(false);
                          },2.5f);

                            SingletonMono<SoundMgr>.Instance.PlayCorrect();

                            DoAndDelayShowGameObject(ox_spine, () =>
                            {
                                ox_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += delegate (Spine.TrackEntry v) {
                                    ox_spine.SetActive(false);
                                };
                            });
                        }, 0.5f);
                    }, soundDelayTime);
            }
            else
            {
                // A non-final hit plays the correct sound at once, and setting soundDelayTime to 0
                // shortens the wait below to 1.5 s.
                SingletonMono<SoundMgr>.Instance.PlayCorrect(); soundDelayTime = 0;
            }
            DelayDo(() =>
            {

                if (pass)
                {
                    // Looping stage sounds stop only when a later stage follows in normal mode;
                    // after stage 3 or in PK mode they are left playing.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T12L1JiXieShouBi");
                        SingletonMono<SoundMgr>.Instance.StopClip("T12L1JiQiRenYiDong");
                        SingletonMono<SoundMgr>.Instance.StopClip("T12L1MaoPao");                    
                    }
                    float delay = 1f;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, delay);
                }
                else
                {
                    // Not passed yet: ReAnswer sends NextGame into RestartGame, keeping the found
                    // entries and resuming the stage.
                    ReAnswer = true;
                    NextGame();
                }
            }, soundDelayTime + delayVictory);
        }

        /// <summary>
        /// Handles a miss; isCorrect is true when the cursor was already found earlier. Normal mode
        /// counts an error and retries; PK mode records a loss that NextGame reports.
        /// </summary>
        public void OnAnswerError(bool isCorrect)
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
            // A repeat pick gets the lighter error effect, while a plain miss gets the full error
            // sound plus the "X" animation.
            if (isCorrect)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayError();

                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += delegate (Spine.TrackEntry v) {
                        ox_spine.SetActive(false);
                    };
                });
            }

            // PK mode waits 2 s instead of 1 s before NextGame reports the loss.
            float delay = 1f;
            if (isPKModel)
            {
                delay = 2f;
            }
            DelayDo(() =>
             {
                 NextGame();
             }, delay);

        }

        /// <summary>
        /// Only logs; Update calls it once when the 15 s hint countdown runs out.
        /// </summary>
        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        /// <summary>
        /// Only logs; PauseTip calls it every time the countdown is paused.
        /// </summary>
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice() { canChoice = false; }


        #region 对象动画播放和时间延迟播放处理

        /// <summary>
        /// Resets the skeleton to its setup pose and clears every animation track, doing nothing if
        /// the skeleton is not built yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var skeletonAnimation = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (skeletonAnimation.Skeleton != null)
            {
                skeletonAnimation.Skeleton.SetToSetupPose();
                skeletonAnimation.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Reports PK mode and, as a side effect, reads pkRound from PkQuestionMgr; any other play
        /// mode counts as normal.
        /// </summary>
        private bool IsPKMode()
        {
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region 延时协程
        /// <summary>
        /// 直接显示
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Hands the object to a new DelayPlayer on that object along with its cached local
        /// position and the callback.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            // Only the first call for an object stores its position, so objects shown again in
            // later stages (the divider each stage) always get their first recorded position.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // A new DelayPlayer component is added on every call.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// 只设置对象为false状态 方便联级使用
        /// </summary>
        /// <param name="g"></param>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Same hand-off to a new DelayPlayer, but without passing a stored position.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Runs action after v seconds through a new DelayPlayer added to this panel; each call
        /// adds one component and returns it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }
        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every running DOTween tween in the game without completing them, not only
            // tweens started by this panel.
            DOTween.KillAll(false);
        }

        #region 玩者习惯查找

        //输入层 -> 对象集合
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Dropping all layers makes any previous stage's cursors unreachable; StartGameN calls it
        /// before adding that stage's cursors.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        //对输入层增加对象
        /// <summary>
        /// 添加输入检查
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }
        /// <summary>
        /// 根据输入层次添加输入检查
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer's list on first use and skips duplicates, so a cursor appears at
            // most once per layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var gps = inputLayerChecks[layer];
            if (!gps.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// 闹钟不要了 就移除闹钟检查
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it and stops there.
            foreach (var l in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[l].Contains(gameObject))
                {
                    inputLayerChecks[l].Remove(gameObject);
                    break;
                }
            }

        }
        /// <summary>
        /// 获取 在层 上cache过的目标里 离输入对象近的目标 并更新currentInput
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetIt(GameObject gameObject)
        {
            // Same search as GetNearestCheckTarget, but also stores the result in
            // currentChoiceTarget. The parameter is not used; distance is measured from lastCheck.
            var list = inputLayerChecks[currentLayer];
            float minLength = float.MaxValue;

            GameObject response = null;

            foreach (var input in list)
            {
                if (input != lastCheck)
                {
                    Vector3 d = input.transform.position - lastCheck.transform.position;
                    float d2 = Vector3.SqrMagnitude(d);
                    if (d2 < minLength)
                    {
                        minLength = d2;
                        response = input;
                    }
                }
            }
            currentChoiceTarget = response;
            return response;
        }

        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Returns the cursor on currentLayer closest to lastCheck, excluding lastCheck itself.
            // Comparing squared distances gives the same order as real distances without a square
            // root. The parameter is not used.
            var list = inputLayerChecks[currentLayer];
            float minLength = float.MaxValue;

            GameObject response = null;

            foreach (var input in list)
            {
                if (input != lastCheck)
                {
                    Vector3 d = input.transform.position - lastCheck.transform.position;
                    float d2 = Vector3.SqrMagnitude(d);
                    if (d2 < minLength)
                    {
                        minLength = d2;
                        response = input;
                    }
                }
            }
            return response;
        }
        /// <summary>
        /// 设置输入起始点
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Sets the navigation origin and the active layer from the first layer holding g; if
            // no layer holds it (or g is null), both stay unchanged.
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
        //检查角的角度
        private float angleOfCheck = 60f;

        /// <summary>
        /// -1 matches no layer, so GetNextInputObject needs SetDefaultInputObject to run first;
        /// AfterGameInit does this before enabling input.
        /// </summary>
        private int currentLayer = -1;
        //输入检查必定更新输入
        private GameObject lastCheck;

        //获取下一个输入 通过输入角度 检查方向最相近的游标
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Picks the nearest cursor whose direction from lastCheck lies strictly within 60° of
            // the pressed direction. cos 60° is 0.5, so the dot product must exceed 0.5.
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            // 检查方向左右60度
            float maxAngleOfCheck = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minLength = float.MaxValue;

            GameObject response = null;

            foreach (var input in list)
            {
                if (input != lastCheck)
                {
                    Vector3 d = input.transform.position - lastCheck.transform.position;
                    // Example from lastCheck at (0,0): pressing Right, (100,0) has dot 1 and
                    // (100,100) about 0.71; both pass and the first wins at squared distance 10000
                    // against 20000. Pressing Up, only (100,100) passes.
                    Vector3 normalizedD = Vector3.Normalize(d);

                    // 小于
                    if (Vector3.Dot(normalizedD, inputDirection) > maxAngleOfCheck)
                    {
                        float d2 = Vector3.SqrMagnitude(d);
                        if (d2 < minLength)
                        {
                            minLength = d2;
                            response = input;
                        }
                    }
                }
            }
            // With no cursor in the cone, lastCheck is kept and returned, so the highlight stays
            // where it was.
            if (response != null)
            {
                lastCheck = response;
            }
            return lastCheck;
        }


        #endregion

        /// <summary>
        /// Deactivates each object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Gives each object's SkeletonGraphic material the premultiplied-alpha Spine shader, like
        /// SetDefaultShader does for one object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var gameObject in gameObjects)
            {
                gameObject.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Stage-transition effect in normal mode: front shows a screenshot of the current screen
        /// on a material using "UI/Byc2", becomes transparent after 0.95 s, and is cleared and
        /// hidden after 2 s.
        /// </summary>
        public void PlayEffect()
        {
            if (isPKModel)
            {
                return;
            }
            front.SetActive(true);
            Material mat = front.GetComponent<Image>().material;
            mat.shader = Shader.Find("UI/Byc2");
            // Passes the current Time.time to the shader's startTime property as the effect's
            // start moment.
            mat.SetFloat("startTime", Time.time);
            CaputureScreen((tex) =>
            {
                Image image = front.GetComponent<Image>();
                //设定前景色不透明
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
                // The screenshot covers the full texture rectangle as the sprite, with alpha
                // forced to 1 so it fully hides the stage being built underneath.
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                    new Vector2(tex.width / 2, tex.height / 2));
                DelayDo(() =>
                {
                    //设定前景色为全透明 前景内容是透明的
                    image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
                }, 0.95f);

                DelayDo(() =>
                {
                    image.sprite = null;
                    front.SetActive(false);
                    tex = null;
                    // Unloading unused assets and collecting garbage after dropping the sprite
                    // lets the screen-sized texture be released.
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                }, 2f);
            });
        }

        /// <summary>
        /// Stores the callback in a single field and starts the capture coroutine; a second call
        /// before the first finishes replaces the callback both coroutines will use.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        private Action<Texture2D> onComplete;
        /// <summary>
        /// Waits for the end of the frame so the frame is fully rendered before ReadPixels copies
        /// it.
        /// </summary>
        IEnumerator caputureScreen()
        {
            //当前帧绘制完成才开始截取。
            yield return new WaitForEndOfFrame();

            //截取屏幕图片。
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            // Copies the whole screen into an RGB24 texture without mipmaps; Apply uploads the
            // pixels before the callback gets the texture.
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            onComplete(texture);
        }
    }
}
