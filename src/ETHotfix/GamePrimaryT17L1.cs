/*
 * Runs a three-stage grid game on a UI panel. Each stage shows a board of unlit lamp cells (9, 16
 * or 20), plays a row clip and then a column clip for a randomly drawn cell, and lets the player
 * pick that cell with the arrow keys plus Enter, or with a click. Control flows from Start to
 * ShowTitle and NextGame, then into StartGame1, 2 or 3, which build the cell maps and target lists
 * and then call AfterGameInit after delays. Update handles input, audio replays and the idle tip.
 * OnChoiceGame1 judges a pick and hands off to OnAnswerCorrect or OnAnswerError, which loop back
 * through RestartGame2 or NextGame. In PK mode only the stage chosen by the PK round is played,
 * and the result is reported to PkQuestionMgr.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ease = DG.Tweening.Ease;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Solraro;
using System;
using System.Diagnostics;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

namespace ETHotfix
{
    using Debuger = UnityEngine.Debug;
    /// <summary>
    /// Holds Inspector-assigned scene objects for three boards. ban_ti1ban holds 3 rows of 3 cells,
    /// ban_ti2ban holds 4 rows of 4, and ban_ti3ban holds 5 rows of 4. Each "Off" spine object is a
    /// selectable cell, and each matching "ON" object is the light that is shown when that cell is
    /// answered correctly.
    /// </summary>
    public class GamePrimaryT17L1:GameBasePanel
    {
        /// <summary>
        /// Activated by ShowTitle and hidden again 4 seconds later.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// HightLightTarget uses one cursor per stage. It activates exactly one of the three
        /// according to gameLayer and moves it onto the focused cell. On a correct answer, the
        /// active cursor's Animator plays "click".
        /// </summary>
        public GameObject cursor1;
        public GameObject Cursor2;
        public GameObject Cursor3;

        /// <summary>
        /// Start gives its "dui" and "cuo" child images custom shaders. Its Animator plays "dui"
        /// after the last correct target of a stage and "cuo" after any wrong pick.
        /// </summary>
        public GameObject ox_spine;

        public GameObject men;

        /// <summary>
        /// Each door object has a "men_spine" child. DoGameFadeOut plays the Spine "kaimen"
        /// animation on it, and StartGame2 and StartGame3 jump it to its end state when a stage
        /// begins.
        /// </summary>
        public GameObject men_ti1;
        public GameObject men_ti2;
        public GameObject men_ti3;

        public GameObject ban;
        /// <summary>
        /// Stage 1 board. It is placed at local y -533 and slid to -191 over 1 second when the
        /// stage opens. DoGameFadeOut slides it to -555 and then deactivates it.
        /// </summary>
        public GameObject ban_ti1ban;
        public GameObject ban_ti1ban_deng_Off;
        /// <summary>
        /// Stage 1 cells. StartGame1 maps them in row-major order to ids 0 to 8, so id = row * 3 +
        /// column with both counted from zero.
        /// </summary>
        public GameObject ban_tiban_deng_Off_1_spine;
        public GameObject ban_tiban_deng_Off_2_spine;
        public GameObject ban_tiban_deng_Off_3_spine;
        public GameObject ban_tiban_deng_Off_4_spine;
        public GameObject ban_tiban_deng_Off_5_spine;
        public GameObject ban_tiban_deng_Off_6_spine;
        public GameObject ban_tiban_deng_Off_7_spine;
        public GameObject ban_tiban_deng_Off_8_spine;
        public GameObject ban_tiban_deng_Off_9_spine;
        /// <summary>
        /// Stage 1 lights. OnChoiceGame1 activates the light paired with the correct cell through
        /// remapTargetToLights.
        /// </summary>
        public GameObject ban_ti1ban_deng_ON;
        public GameObject ban_ti1ban_deng_ON_1;
        public GameObject ban_ti1ban_deng_ON_2;
        public GameObject ban_ti1ban_deng_ON_3;
        public GameObject ban_ti1ban_deng_ON_4;
        public GameObject ban_ti1ban_deng_ON_5;
        public GameObject ban_ti1ban_deng_ON_6;
        public GameObject ban_ti1ban_deng_ON_7;
        public GameObject ban_ti1ban_deng_ON_8;
        public GameObject ban_ti1ban_deng_ON_9;
        public GameObject ban_ti1ban_xiankuang;
        public GameObject ban_ti1ban_xiankuang_hang;
        public GameObject ban_ti1ban_xiankuang_lie;

        /// <summary>
        /// Stage 2 board. The prologue also uses it, playing its Animator's "prologue" state.
        /// StartGame2 destroys that Animator before the board is used for play.
        /// </summary>
        public GameObject ban_ti2ban;
        public GameObject ban_ti2ban_deng_Off;
        /// <summary>
        /// Stage 2 cells, mapped to ids 0 to 15 with 4 per row. For example, id 6 is the third cell
        /// of the second row and carries the clips Row2 and Col3.
        /// </summary>
        public GameObject ban_ti2ban_deng_Off_1_spine;
        public GameObject ban_ti2ban_deng_Off_2_spine;
        public GameObject ban_ti2ban_deng_Off_3_spine;
        public GameObject ban_ti2ban_deng_Off_4_spine;
        public GameObject ban_ti2ban_deng_Off_5_spine;
        public GameObject ban_ti2ban_deng_Off_6_spine;
        public GameObject ban_ti2ban_deng_Off_7_spine;
        public GameObject ban_ti2ban_deng_Off_8_spine;
        public GameObject ban_ti2ban_deng_Off_9_spine;
        public GameObject ban_ti2ban_deng_Off_10_spine;
        public GameObject ban_ti2ban_deng_Off_11_spine;
        public GameObject ban_ti2ban_deng_Off_12_spine;
        public GameObject ban_ti2ban_deng_Off_13_spine;
        public GameObject ban_ti2ban_deng_Off_14_spine;
        public GameObject ban_ti2ban_deng_Off_15_spine;
        public GameObject ban_ti2ban_deng_Off_16_spine;
        public GameObject ban_ti2ban_deng_ON;
        public GameObject ban_ti2ban_deng_ON_1;
        public GameObject ban_ti2ban_deng_ON_2;
        public GameObject ban_ti2ban_deng_ON_3;
        public GameObject ban_ti2ban_deng_ON_4;
        public GameObject ban_ti2ban_deng_ON_5;
        public GameObject ban_ti2ban_deng_ON_6;
        public GameObject ban_ti2ban_deng_ON_7;
        public GameObject ban_ti2ban_deng_ON_8;
        public GameObject ban_ti2ban_deng_ON_9;
        public GameObject ban_ti2ban_deng_ON_10;
        public GameObject ban_ti2ban_deng_ON_11;
        public GameObject ban_ti2ban_deng_ON_12;
        public GameObject ban_ti2ban_deng_ON_13;
        public GameObject ban_ti2ban_deng_ON_14;
        public GameObject ban_ti2ban_deng_ON_15;
        public GameObject ban_ti2ban_deng_ON_16;


        public GameObject ban_ti3ban;
        public GameObject ban_ti3ban_deng_Off;
        /// <summary>
        /// Stage 3 cells, mapped to ids 0 to 19 with 4 per row over 5 rows. For example, id 17
        /// carries the clips Row5 and Col2.
        /// </summary>
        public GameObject ban_ti3ban_deng_Off_1_spine;
        public GameObject ban_ti3ban_deng_Off_2_spine;
        public GameObject ban_ti3ban_deng_Off_3_spine;
        public GameObject ban_ti3ban_deng_Off_4_spine;
        public GameObject ban_ti3ban_deng_Off_5_spine;
        public GameObject ban_ti3ban_deng_Off_6_spine;
        public GameObject ban_ti3ban_deng_Off_7_spine;
        public GameObject ban_ti3ban_deng_Off_8_spine;
        public GameObject ban_ti3ban_deng_Off_9_spine;
        public GameObject ban_ti3ban_deng_Off_10_spine;
        public GameObject ban_ti3ban_deng_Off_11_spine;
        public GameObject ban_ti3ban_deng_Off_12_spine;
        public GameObject ban_ti3ban_deng_Off_13_spine;
        public GameObject ban_ti3ban_deng_Off_14_spine;
        public GameObject ban_ti3ban_deng_Off_15_spine;
        public GameObject ban_ti3ban_deng_Off_16_spine;
        public GameObject ban_ti3ban_deng_Off_17_spine;
        public GameObject ban_ti3ban_deng_Off_18_spine;
        public GameObject ban_ti3ban_deng_Off_19_spine;
        public GameObject ban_ti3ban_deng_Off_20_spine;
        /// <summary>
        /// Stage 3 lights. StartGame3 deactivates all of them before the board slides in.
        /// </summary>
        public GameObject ban_ti3ban_deng_ON_1;
        public GameObject ban_ti3ban_deng_ON_2;
        public GameObject ban_ti3ban_deng_ON_3;
        public GameObject ban_ti3ban_deng_ON_4;
        public GameObject ban_ti3ban_deng_ON_5;
        public GameObject ban_ti3ban_deng_ON_6;
        public GameObject ban_ti3ban_deng_ON_7;
        public GameObject ban_ti3ban_deng_ON_8;
        public GameObject ban_ti3ban_deng_ON_9;
        public GameObject ban_ti3ban_deng_ON_10;
        public GameObject ban_ti3ban_deng_ON_11;
        public GameObject ban_ti3ban_deng_ON_12;
        public GameObject ban_ti3ban_deng_ON_13;
        public GameObject ban_ti3ban_deng_ON_14;
        public GameObject ban_ti3ban_deng_ON_15;
        public GameObject ban_ti3ban_deng_ON_16;
        public GameObject ban_ti3ban_deng_ON_17;
        public GameObject ban_ti3ban_deng_ON_18;
        public GameObject ban_ti3ban_deng_ON_19;
        public GameObject ban_ti3ban_deng_ON_20;

        /// <summary>
        /// StartGame2 deactivates these stage 2 row and column frames when the stage begins.
        /// </summary>
        public GameObject ban_ti2ban_xiankuang_hang;
        public GameObject ban_ti2ban_xiankuang_lie;

        /// <summary>
        /// StartGame3 deactivates these stage 3 row and column frames when the stage begins.
        /// </summary>
        public GameObject ban_ti3ban_xiankuang_hang;
        public GameObject ban_ti3ban_xiankuang_lie;

        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Cache filled lazily by getCanvas on the first call.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// Update's pause branch returns early only while this is true. NextGame clears it once the
        /// game or the PK round has ended.
        /// </summary>
        private bool isgaming = true;

        /// <summary>
        /// 剩余难度等级
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Seconds the player may sit idle, with the tip timer armed, before DoTipContent starts
        /// pulsing the target cell.
        /// </summary>
        private float tipMaxTime = 10.0f;
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the latest answer in PK mode. NextGame reads it on the call after the PK
        /// stage has started and reports Win or Lose.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// Set by a wrong answer outside PK mode. The next NextGame call then runs RestartGame and
        /// replays the same target instead of moving to a new stage.
        /// </summary>
        private bool ReAnswer = false;

        /// <summary>
        /// ReTip sets this to arm the idle timer and PauseTip clears it to disarm it.
        /// </summary>
        private bool tip = false;
        /// <summary>
        /// Marks that the pulse has already started, so that Update starts it only once per arming.
        /// </summary>
        private bool doTip = false;
        private float tipCurrentTime = 0.0f;

        /// <summary>
        /// In PK mode, the first NextGame call starts the stage and sets this flag; the next call
        /// reports the result.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Cells of the current stage in declaration order. AfterGameInit focuses element 0 when
        /// the stage is not being continued.
        /// </summary>
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        /// <summary>
        /// Set by OnAnswerError so that the next DoGameProgress keeps targetID and both clip names
        /// instead of popping a new target.
        /// </summary>
        private bool reDoGameProgress;

        /// <summary>
        /// Id of the cell the player must find, compared with remapTargetToIDs. It stays -1 until
        /// DoGameProgress draws the first target.
        /// </summary>
        private int targetID = -1;
        private string audio1 = string.Empty;
        private string audio2 = string.Empty;
	    private Tweener replaySound1; 
	    private Tweener replaySound2; 

        /// <summary>
        /// True only during the 16-second prologue playback window, which starts 4 seconds after
        /// prologue() is called. During that window, Update restarts the prologue clip if it is not
        /// playing, for example after a pause.
        /// </summary>
        private bool onPrologue = false;
        /// <summary>
        /// Set when StartGame1 schedules the prologue and cleared when the prologue ends. While
        /// set, Update skips timers and input and clicks are ignored.
        /// </summary>
        bool isPrologue = false;

        /// <summary>
        /// Each StartGameN rebuilds both maps for its own board. They map a cell to its light and
        /// to its id.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapTargetToLights;
        private Dictionary<GameObject, int> remapTargetToIDs;

        /// <summary>
        /// Parallel queues: index i of each of the three lists describes the same drawn cell.
        /// DoGameProgress removes index 0 from all three together to keep them aligned.
        /// </summary>
        private List<int> targetNumbers;
        private List<string> targetNumbersAudio1;
        private List<string> targetNumbersAudio2;
        /// <summary>
        /// Pools that targets are drawn from without repetition. The three lists are kept
        /// index-aligned, so pool index k holds a cell id and its row and column clips.
        /// </summary>
        private List<int> canSelectNumbers;
        private List<string> canSelectNumbersAudio1;
        private List<string> canSelectNumbersAudio2;
        private string introduceString2 = string.Empty;


        /// <summary>
        /// While set, Update replays both target clips every 5 seconds. reIntroduceTime holds the
        /// time accumulated toward the next replay.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0;
        /// <summary>
        /// Set by NextGame. From then on, Update advances timerCount and the replay timer.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// DelayPlayer that plays the delayed second clip of a replay. StopReplaySound destroys it
        /// so a pending column clip cannot sound after an answer.
        /// </summary>
        private DelayPlayer introduce2Player;
        private Tweener tipTween;
        private bool canChoice;
        /// <summary>
        /// PK stage index taken from PkQuestionMgr by IsPKMode. Round 1 plays stage 1, round 2
        /// plays stage 2, and any other value plays stage 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// Lets the prologue run at most once per panel, and only outside PK mode.
        /// </summary>
        private bool playPrologue = true;
        /// <summary>
        /// Makes the first stage started after the title wait 4 seconds, matching the 4 seconds for
        /// which the title stays up.
        /// </summary>
        private bool isFirstStart = true;
        private string introduceString = string.Empty;
        /// <summary>
        /// Seconds after a door starts opening before DoGameFadeOut activates the next door object.
        /// </summary>
        public float activeTime = 1.0f;
        /// <summary>
        /// Plays the stage introduction clip. Each StartGameN calls it when its board slides in,
        /// and StopSoundDetal stops it on any answer.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L1");
        }
        public void playSoundChoiceObjectEnter() {
             UnityEngine.Debug.Log("播放可选物体入场的声音");
             SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT17L1");
        }


        /// <summary>
        /// Walks up from this object's parent until it finds a transform with a Canvas, caches that
        /// Canvas and returns it. Later calls return the cached value directly.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                        break;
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
        /// Sizes a RectTransform to the screen in canvas units. For example, a 1920x1080 screen
        /// with scaleFactor 2 gives a sizeDelta of 960x540.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform rt = g.GetComponent<RectTransform>();

            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }


        /// <summary>
        /// Order matters here. PK detection must run before ShowTitle, because ShowTitle
        /// immediately calls NextGame, and NextGame branches on isPKModel and pkRound.
        /// </summary>
        protected override void Start()
        {
            RegisterGetPauseEvent((bool ispause) => {
                if (ispause) {
                    return;
                } 
            });
            isgaming = true;
            ((Graphic)ox_spine.transform.Find("dui").GetComponent<Image>()).material.shader = Shader.Find("UI/drawDui");
            ((Graphic)ox_spine.transform.Find("cuo").GetComponent<Image>()).material.shader = Shader.Find("UI/drawCuo");
            base.Start();
            isPrologue = false;
            // Creates an empty navigation map. Each StartGameN replaces it again with its own
            // cells.
            InitLayerChecks();
            isPKModel = IsPKMode();

            ///游戏标题的显示：
            ShowTitle();
            // PauseGame applies pause state through Time.timeScale.
            RegisterGetPauseEvent(PauseGame);
        }

        /// <summary>
        /// Resets the material shader of the object's SkeletonGraphic to the Spine
        /// premultiplied-alpha UI shader.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title, starts the background music and name clip, and starts the first stage
        /// at once. The title is hidden after 4 seconds, which lines up with the 4-second
        /// isFirstStart wait in StartGameN.
        /// </summary>
        public  void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT17L1");
            gameContent.SetActive(true);
 
            InitAllGameStates();
            NextGame();
            DelayDo(()=>{
                title.SetActive(false);
            },4.0f);
        }

        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// Central dispatcher. It is called after the title, about 1 to 2 seconds after every wrong
        /// answer, and after the last target of a stage. It either retries the current stage,
        /// starts a stage, or finishes. Outside PK mode, gameLayer goes 0→1→2→3 across calls, and
        /// the fourth call sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the idle timer if it is armed, so a new stage never inherits elapsed tip
            // time.
            if (tip)
            {
                tipCurrentTime = 0.0f;
                doTip = false;
            }
            // Retry path after a wrong answer outside PK mode. The stage and the target stay the
            // same.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                if(!playedPK)
                {
                    playedPK = true;
                    // pkRound selects a single stage, and gameLayer is set directly rather than
                    // incremented.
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
                    // In PK mode a wrong answer also calls NextGame, so one mistake reaches this
                    // branch with PKResult false and reports Lose. Finishing every target
                    // correctly reports Win.
                    if (PKResult)
                    {
                        isgaming = false;
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        isgaming = false;
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                }
            }
            else
            {
                // gameLayer starts at the int default of 0, so the first call selects stage 1.
                gameLayer = gameLayer + 1;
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
                    // Reached on the fourth call, after stage 3 has completed.
                    isgaming = false;
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Called 1 second after a correct answer while targets remain. It keeps the stage and the
        /// cursor position, and AfterGameInit pops the next target because reDoGameProgress is
        /// false.
        /// </summary>
        public void RestartGame2()
        {
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Called after a wrong answer. Clearing ReAnswer first makes the following NextGame
        /// advance normally. reDoGameProgress, already set by OnAnswerError, makes DoGameProgress
        /// replay the same target.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();

            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Chooses the cursor for the current gameLayer, puts it on the target's world position and
        /// records the target as the current choice. playEffectChoice only decides whether the
        /// confirm sound plays.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget,bool playEffectChoice = false)
        {//显示选择的游戏物体的意图。高亮
            if(!playEffectChoice)
            {
                
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm(); 
            }
            //选择指针的替换
            if (gameLayer==1)
            {
                currentCursor = cursor1;
                cursor1.SetActive(true);
                Cursor2.SetActive(false);
                Cursor3.SetActive(false);
            }
            if (gameLayer == 2)
            {
                currentCursor = Cursor2;
                cursor1.SetActive(false);
                Cursor2.SetActive(true);
                Cursor3.SetActive(false);
            }
            if (gameLayer == 3)
            {currentCursor = Cursor3;
                cursor1.SetActive(false);
                Cursor2.SetActive(false);
                Cursor3.SetActive(true);
            }
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            // Makes the cell the last sibling, so it draws above the other cells of its board.
            defaultTarget.transform.SetAsLastSibling();
        }
     
        /// <summary>
        /// Stops both target clips, cancels any pending delayed column clip and switches off the
        /// 5-second replay. It is called on every answer so no prompt overlaps the feedback.
        /// </summary>
        private void StopReplaySound()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            if (introduce2Player != null)
            {
                GameObject.Destroy(introduce2Player);
            }
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString2);
            isReIntroduce = false;
            reIntroduceTime = 0.0f;
        }

        /// <summary>
        /// Chooses the target and announces it. Normally it pops the head of the three parallel
        /// queues. After a wrong answer (reDoGameProgress), it keeps the previous values. For
        /// example, with stage 1 queues starting [4], [Row2], [Col2], targetID becomes 4 and the
        /// clips Row2 and Col2 play.
        /// </summary>
        public void DoGameProgress()
        {
            if (!reDoGameProgress)
            {
                // If the queue is empty, targetID and both clips keep their previous values.
                if (targetNumbers.Count > 0)
                {
                    targetID = targetNumbers[0];
                    targetNumbers.RemoveAt(0);
                    audio1 = targetNumbersAudio1[0];
                    audio2 = targetNumbersAudio2[0];
                    targetNumbersAudio1.RemoveAt(0);
                    targetNumbersAudio2.RemoveAt(0);
                }
            }
            else
            {
                //重放语音新的提示音；
                reDoGameProgress = false;
            }

            // Stored so that Update can replay the same pair every 5 seconds.
            introduceString = audio1;
            introduceString2 = audio2;
            //游戏内功能模块提示音 进行提示操作
            
            SingletonMono<SoundMgr>.Instance.PlayClip(audio1); 
            // The replay flag is set only when the second clip starts. Because AfterGameInit has
            // just reset reIntroduceTime, the first replay comes about 6 seconds after the first
            // clip.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(audio2);
                isReIntroduce = true;
            }, 1.0f);
        }

        /// <summary>
        /// Prepares input for the current target: it announces the target, re-arms the idle tip,
        /// focuses a cell and enables choosing. The parameter shadows the gameLayer field.
        /// continueGame keeps focus on the cell last chosen; otherwise focus goes to the first cell
        /// of toShowList.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            reIntroduceTime = 0.0f;

            ReTip();

            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // SetDefaultInputObject sets lastCheck and currentLayer, which arrow
                    // navigation in GetNextInputObject starts from.
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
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
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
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
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }

            // Input opens only after focus is set, so the first arrow press always has a lastCheck
            // to move from.
            SetCanChoice();
        }

       

        /// <summary>
        /// Shuffles the given objects and places them in the original slots in the new order, so
        /// the layout is permuted while the occupied positions stay the same. The caller's list is
        /// emptied in the process.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> vector3s = new List<Vector3>();

            foreach (GameObject g in gameObjects)
            {
                vector3s.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();
            // j++ and j-- cancel, so j stays 0 while i counts down from Count to 1, giving Count
            // iterations. With 3 objects A, B, C: k is drawn from [0,3), then [0,2), then [0,1),
            // each removal taking one object.
            for (int i = gameObjects.Count, j = 0; j < i; j--, i--, j++)
            {
                int k = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[k]);
                gameObjects.RemoveAt(k);
            }

            // Slot i receives the i-th shuffled object. For example, if the shuffle yields C, A,
            // B, then C moves to A's old position, A to B's, and B to C's.
            for (int i = 0; i < vector3s.Count; i++)
            {
                toShowList[i].transform.position = vector3s[i];
            }
        }


        /// <summary>
        /// After 4 seconds, shows the stage 2 board, plays its "prologue" animation and clip, and
        /// starts the playback window. 16 seconds later it hides the board and clears both prologue
        /// flags. StartGame1's 20-second wait equals these 4 plus 16 seconds.
        /// </summary>
        private void prologue()
        {
            DelayDo(() =>
            {
                onPrologue = true;
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangRuchang");
                ban_ti2ban.SetActive(true);
                ban_ti2ban.GetComponent<Animator>().Play("prologue");
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1Prologue");
                DelayDo(() =>
                {
                    ban_ti2ban.SetActive(false);
                    isPrologue = false;
                    onPrologue = false;
                }, 16.0f);
            }, 4.0f);
        }

        /// <summary>
        /// Sets up stage 1. It hides the other boards, builds the id and light maps for 9 cells,
        /// draws 4 distinct targets, registers click and navigation targets, and after a wait
        /// slides the board in. AfterGameInit then opens input.
        /// </summary>
        public void StartGame1()
        {
            men_ti2.SetActive(false);
            ban_ti1ban.SetActive(false);
            ban_ti2ban.SetActive(false);
            ban_ti3ban.SetActive(false);

            isReIntroduce = false;

            PauseTip();

            // Wait before the board appears: 20 seconds on a normal first start with the prologue,
            // 4 seconds on a first start in PK mode, and 0 otherwise.
            float prologueWaitTime = 0.0f;

            if (isFirstStart)///如果是第一次开始第一个游戏
            {
                prologueWaitTime = 4.0f;
                isFirstStart = false;
            }
            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                isPrologue = true;
                prologueWaitTime = 20.0f;
                prologue();
            }

            remapTargetToIDs = new Dictionary<GameObject, int>();
            remapTargetToIDs.Add(ban_tiban_deng_Off_1_spine, 0);
            remapTargetToIDs.Add(ban_tiban_deng_Off_2_spine, 1);
            remapTargetToIDs.Add(ban_tiban_deng_Off_3_spine, 2);
            remapTargetToIDs.Add(ban_tiban_deng_Off_4_spine, 3);
            remapTargetToIDs.Add(ban_tiban_deng_Off_5_spine, 4);
            remapTargetToIDs.Add(ban_tiban_deng_Off_6_spine, 5);
            remapTargetToIDs.Add(ban_tiban_deng_Off_7_spine, 6);
            remapTargetToIDs.Add(ban_tiban_deng_Off_8_spine, 7);
            remapTargetToIDs.Add(ban_tiban_deng_Off_9_spine, 8);

            remapTargetToLights = new Dictionary<GameObject, GameObject>();
            remapTargetToLights.Add(ban_tiban_deng_Off_1_spine, ban_ti1ban_deng_ON_1);
            remapTargetToLights.Add(ban_tiban_deng_Off_2_spine, ban_ti1ban_deng_ON_2);
            remapTargetToLights.Add(ban_tiban_deng_Off_3_spine, ban_ti1ban_deng_ON_3);
            remapTargetToLights.Add(ban_tiban_deng_Off_4_spine, ban_ti1ban_deng_ON_4);
            remapTargetToLights.Add(ban_tiban_deng_Off_5_spine, ban_ti1ban_deng_ON_5);
            remapTargetToLights.Add(ban_tiban_deng_Off_6_spine, ban_ti1ban_deng_ON_6);
            remapTargetToLights.Add(ban_tiban_deng_Off_7_spine, ban_ti1ban_deng_ON_7);
            remapTargetToLights.Add(ban_tiban_deng_Off_8_spine, ban_ti1ban_deng_ON_8);
            remapTargetToLights.Add(ban_tiban_deng_Off_9_spine, ban_ti1ban_deng_ON_9);

            // Index k of each pool describes cell id k. For example, index 5 is id 5 with Row2 and
            // Col3.
            canSelectNumbers = new List<int>()
            {
                0,1,2,
                3,4,5,
                6,7,8
            };

            canSelectNumbersAudio1 = new List<string>()
            {
                "Row1","Row1","Row1",
                "Row2","Row2","Row2",
                "Row3","Row3","Row3"
            };

            canSelectNumbersAudio2 = new List<string>()
            {
                "Col1","Col2","Col3",
                "Col1","Col2","Col3",
                "Col1","Col2","Col3"
            };


            targetNumbers = new List<int>();
            targetNumbersAudio1 = new List<string>();
            targetNumbersAudio2 = new List<string>();
            // Draws 4 distinct cells. Removing the same index from all three pools keeps each id
            // paired with its clips. Random.Range with int bounds excludes the maximum, so the
            // first draw picks from 0 to 8, the next from 0 to 7, and so on.
            for (int i = 1; i <= 4; i++)
            {
                int index = UnityEngine.Random.Range(0, canSelectNumbers.Count);
                targetNumbers.Add(canSelectNumbers[index]);
                targetNumbersAudio1.Add(canSelectNumbersAudio1[index]);
                targetNumbersAudio2.Add(canSelectNumbersAudio2[index]);
                canSelectNumbers.RemoveAt(index);
                canSelectNumbersAudio1.RemoveAt(index);
                canSelectNumbersAudio2.RemoveAt(index);
            }

            // Declaration order, so cell 1 receives the default focus.
            toShowList = new List<GameObject>()
            {
            ban_tiban_deng_Off_1_spine,ban_tiban_deng_Off_2_spine,ban_tiban_deng_Off_3_spine,
            ban_tiban_deng_Off_4_spine,ban_tiban_deng_Off_5_spine,ban_tiban_deng_Off_6_spine,
            ban_tiban_deng_Off_7_spine,ban_tiban_deng_Off_8_spine,ban_tiban_deng_Off_9_spine
            };

            // Replaces the navigation map before adding cells, so the arrow keys only reach the
            // current board.
            InitLayerChecks();

            foreach (GameObject g in toShowList)
            {
                AddClickEvent(g);
            }

            // Registered under key 1. SetDefaultInputObject later finds this key and stores it as
            // currentLayer.
            AddCheckTargets(new List<GameObject>()
            {

            ban_tiban_deng_Off_1_spine,ban_tiban_deng_Off_2_spine,ban_tiban_deng_Off_3_spine,
            ban_tiban_deng_Off_4_spine,ban_tiban_deng_Off_5_spine,ban_tiban_deng_Off_6_spine,
            ban_tiban_deng_Off_7_spine,ban_tiban_deng_Off_8_spine,ban_tiban_deng_Off_9_spine


            },1);

            // Timeline after the wait: the intro clip plays, the board slides from y -533 to -191
            // over 1 second, and 5.5 seconds later AfterGameInit(1) runs. On a normal first run,
            // input opens about 25.5 seconds after StartGame1 is called.
            DelayDo(() =>
            {
                PlaySoundDetal();

                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangRuchang");
                ban_ti1ban.transform.localPosition = new Vector3(0.0f, -533.0f, 0.0f);
                ban_ti1ban.SetActive(true);
                ban_ti1ban.transform.DOLocalMove(new Vector3(0.0f, -191.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad);

                DelayDo(() =>
                {
                    ///现实目标物体的信息
                    AfterGameInit(1);
                }, 5.5f);
            }, prologueWaitTime);
        }


        /// <summary>
        /// Sets up stage 2 in the same way as stage 1, with 16 cells and 5 targets. It also puts
        /// door 1 in its opened end state, which matters when PK round 2 starts here without stage
        /// 1 having run.
        /// </summary>
        public void StartGame2()
        {
            // Destroys the Animator that played "prologue", leaving the board's position to the
            // DOLocalMove tween below.
            Destroy(ban_ti2ban.GetComponent<Animator>());
            HideGameObjects(new List<GameObject>()
            {
                ban_ti2ban_xiankuang_lie,
                ban_ti2ban_xiankuang_hang
            });


            // Advances the door spine by 1 second and jumps its Animator to the end of the "men"
            // state, using layer 0 at normalized time 1.0.
            men_ti1.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Update(1.0f);
            men_ti1.transform.Find("men_spine").GetComponent<Animator>().Play("men", 0, 1.0f);


            men_ti3.SetActive(false);
            ban_ti1ban.SetActive(false);
            ban_ti2ban.SetActive(false);
            ban_ti3ban.SetActive(false);

            isReIntroduce = false;

            PauseTip();

            // There is no prologue here. The 4-second wait applies only when this is the first
            // stage started, as in PK round 2.
            float prologueWaitTime = 0.0f;
            if (isFirstStart)
            {
                prologueWaitTime = 4.0f;
                isFirstStart = false;
            }


            remapTargetToIDs = new Dictionary<GameObject, int>();
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_1_spine, 0);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_2_spine, 1);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_3_spine, 2);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_4_spine, 3);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_5_spine, 4);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_6_spine, 5);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_7_spine, 6);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_8_spine, 7);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_9_spine, 8);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_10_spine, 9);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_11_spine, 10);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_12_spine, 11);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_13_spine, 12);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_14_spine, 13);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_15_spine, 14);
            remapTargetToIDs.Add(ban_ti2ban_deng_Off_16_spine, 15);

            remapTargetToLights = new Dictionary<GameObject, GameObject>();
            remapTargetToLights.Add(ban_ti2ban_deng_Off_1_spine, ban_ti2ban_deng_ON_1);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_2_spine, ban_ti2ban_deng_ON_2);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_3_spine, ban_ti2ban_deng_ON_3);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_4_spine, ban_ti2ban_deng_ON_4);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_5_spine, ban_ti2ban_deng_ON_5);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_6_spine, ban_ti2ban_deng_ON_6);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_7_spine, ban_ti2ban_deng_ON_7);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_8_spine, ban_ti2ban_deng_ON_8);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_9_spine, ban_ti2ban_deng_ON_9);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_10_spine, ban_ti2ban_deng_ON_10);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_11_spine, ban_ti2ban_deng_ON_11);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_12_spine, ban_ti2ban_deng_ON_12);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_13_spine, ban_ti2ban_deng_ON_13);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_14_spine, ban_ti2ban_deng_ON_14);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_15_spine, ban_ti2ban_deng_ON_15);
            remapTargetToLights.Add(ban_ti2ban_deng_Off_16_spine, ban_ti2ban_deng_ON_16);

            // Every stage 2 light starts off. Only a correct pick turns one on.
            foreach (GameObject g in remapTargetToLights.Values)
            {
                g.SetActive(false);
            }

            canSelectNumbers = new List<int>()
            {
                0,1,2,3,
                4,5,6,7,
                8,9,10,11,
                12,13,14,15
            };

            canSelectNumbersAudio1 = new List<string>()
            {
                 "Row1","Row1","Row1","Row1",
                "Row2","Row2","Row2","Row2",
                  "Row3","Row3","Row3","Row3",
                "Row4","Row4","Row4","Row4"
            };

            canSelectNumbersAudio2 = new List<string>()
            {
                 "Col1","Col2","Col3","Col4",
                  "Col1","Col2","Col3","Col4",
                  "Col1","Col2","Col3","Col4",
                  "Col1","Col2","Col3","Col4"
            };


            targetNumbers = new List<int>();
            targetNumbersAudio1 = new List<string>();
            targetNumbersAudio2 = new List<string>();
            // 5 of the 16 cells become targets, each distinct.
            for (int i = 1; i <= 5; i++)
            {
                int index = UnityEngine.Random.Range(0, canSelectNumbers.Count);
                targetNumbers.Add(canSelectNumbers[index]);
                targetNumbersAudio1.Add(canSelectNumbersAudio1[index]);
                targetNumbersAudio2.Add(canSelectNumbersAudio2[index]);
                canSelectNumbers.RemoveAt(index);
                canSelectNumbersAudio1.RemoveAt(index);
                canSelectNumbersAudio2.RemoveAt(index);
            }

            toShowList = new List<GameObject>()
            {
                ban_ti2ban_deng_Off_1_spine,ban_ti2ban_deng_Off_2_spine,ban_ti2ban_deng_Off_3_spine,
                ban_ti2ban_deng_Off_4_spine,ban_ti2ban_deng_Off_5_spine,ban_ti2ban_deng_Off_6_spine,
                ban_ti2ban_deng_Off_7_spine,ban_ti2ban_deng_Off_8_spine,ban_ti2ban_deng_Off_9_spine,
                ban_ti2ban_deng_Off_10_spine,ban_ti2ban_deng_Off_11_spine,ban_ti2ban_deng_Off_12_spine,
                ban_ti2ban_deng_Off_13_spine,ban_ti2ban_deng_Off_14_spine,ban_ti2ban_deng_Off_15_spine,
                ban_ti2ban_deng_Off_16_spine
            };

            InitLayerChecks();

            foreach (GameObject g in toShowList)
            {
                AddClickEvent(g);
            }


            AddCheckTargets(new List<GameObject>()
            {
                ban_ti2ban_deng_Off_1_spine,ban_ti2ban_deng_Off_2_spine,ban_ti2ban_deng_Off_3_spine,
                ban_ti2ban_deng_Off_4_spine,ban_ti2ban_deng_Off_5_spine,ban_ti2ban_deng_Off_6_spine,
                ban_ti2ban_deng_Off_7_spine,ban_ti2ban_deng_Off_8_spine,ban_ti2ban_deng_Off_9_spine,
                ban_ti2ban_deng_Off_10_spine,ban_ti2ban_deng_Off_11_spine,ban_ti2ban_deng_Off_12_spine,
                ban_ti2ban_deng_Off_13_spine,ban_ti2ban_deng_Off_14_spine,ban_ti2ban_deng_Off_15_spine,
                ban_ti2ban_deng_Off_16_spine
            },1);

            DelayDo(() =>
            {
                PlaySoundDetal();

                ban_ti2ban.transform.localPosition = new Vector3(0.0f, -533.0f, 0.0f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangRuchang");
                ban_ti2ban.SetActive(true);
                ban_ti2ban.transform.DOLocalMove(new Vector3(0.0f, -191.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad);
                DelayDo(() =>
                {
                    AfterGameInit(2);
                }, 5.5f);
            }, prologueWaitTime);
        }


        /// <summary>
        /// Sets up stage 3 with 20 cells and 6 targets. Doors 1 and 2 are put in their end state
        /// and door 3 is shown.
        /// </summary>
        public void StartGame3()
        {

            HideGameObjects(new List<GameObject>()
            {
                ban_ti3ban_xiankuang_lie,
                ban_ti3ban_xiankuang_hang
            });
            // Advances the first two door spines by 1 second and moves door 1's Animator to the
            // end of "men2". PK round 3, which starts directly here, then shows the same scene as
            // the normal path.
            men_ti1.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Update(1.0f);
            men_ti2.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Update(1.0f);
            men_ti1.transform.Find("men_spine").GetComponent<Animator>().Play("men2", 0, 1.0f);

            men_ti3.SetActive(true);
            ban_ti1ban.SetActive(false);
            ban_ti2ban.SetActive(false);
            ban_ti3ban.SetActive(false);

            isReIntroduce = false;

            PauseTip();

            float prologueWaitTime = 0.0f;

            if (isFirstStart)///如果是第一次开始第一个游戏
            {
                prologueWaitTime = 4.0f;
                isFirstStart = false;
            }

            remapTargetToIDs = new Dictionary<GameObject, int>();
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_1_spine, 0);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_2_spine, 1);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_3_spine, 2);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_4_spine, 3);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_5_spine, 4);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_6_spine, 5);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_7_spine, 6);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_8_spine, 7);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_9_spine, 8);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_10_spine, 9);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_11_spine, 10);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_12_spine, 11);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_13_spine, 12);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_14_spine, 13);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_15_spine, 14);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_16_spine, 15);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_17_spine, 16);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_18_spine, 17);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_19_spine, 18);
            remapTargetToIDs.Add(ban_ti3ban_deng_Off_20_spine, 19);

            remapTargetToLights = new Dictionary<GameObject, GameObject>();
            remapTargetToLights.Add(ban_ti3ban_deng_Off_1_spine, ban_ti3ban_deng_ON_1);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_2_spine, ban_ti3ban_deng_ON_2);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_3_spine, ban_ti3ban_deng_ON_3);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_4_spine, ban_ti3ban_deng_ON_4);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_5_spine, ban_ti3ban_deng_ON_5);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_6_spine, ban_ti3ban_deng_ON_6);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_7_spine, ban_ti3ban_deng_ON_7);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_8_spine, ban_ti3ban_deng_ON_8);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_9_spine, ban_ti3ban_deng_ON_9);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_10_spine, ban_ti3ban_deng_ON_10);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_11_spine, ban_ti3ban_deng_ON_11);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_12_spine, ban_ti3ban_deng_ON_12);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_13_spine, ban_ti3ban_deng_ON_13);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_14_spine, ban_ti3ban_deng_ON_14);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_15_spine, ban_ti3ban_deng_ON_15);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_16_spine, ban_ti3ban_deng_ON_16);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_17_spine, ban_ti3ban_deng_ON_17);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_18_spine, ban_ti3ban_deng_ON_18);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_19_spine, ban_ti3ban_deng_ON_19);
            remapTargetToLights.Add(ban_ti3ban_deng_Off_20_spine, ban_ti3ban_deng_ON_20);

            foreach (GameObject g in remapTargetToLights.Values)
            {
                g.SetActive(false);
            }

            canSelectNumbers = new List<int>()
            {
                0,1,2,3,
                4,5,6,7,
                8,9,10,11,
                12,13,14,15,
                16,17,18,19
            };

            canSelectNumbersAudio1 = new List<string>()
            {
               "Row1", "Row1", "Row1", "Row1",
       "Row2", "Row2", "Row2", "Row2",
       "Row3", "Row3", "Row3", "Row3",
       "Row4", "Row4", "Row4", "Row4",
       "Row5", "Row5", "Row5", "Row5"
            };

            canSelectNumbersAudio2 = new List<string>()
            {
                 "Col1", "Col2", "Col3", "Col4",
       "Col1", "Col2", "Col3", "Col4",
       "Col1", "Col2", "Col3", "Col4",
       "Col1", "Col2", "Col3", "Col4",
       "Col1", "Col2", "Col3", "Col4"
            };


            targetNumbers = new List<int>();
            targetNumbersAudio1 = new List<string>();
            targetNumbersAudio2 = new List<string>();
            // 6 of the 20 cells become targets, each distinct.
            for (int i = 1; i <= 6; i++)
            {
                int index = UnityEngine.Random.Range(0, canSelectNumbers.Count);
                targetNumbers.Add(canSelectNumbers[index]);
                targetNumbersAudio1.Add(canSelectNumbersAudio1[index]);
                targetNumbersAudio2.Add(canSelectNumbersAudio2[index]);
                canSelectNumbers.RemoveAt(index);
                canSelectNumbersAudio1.RemoveAt(index);
                canSelectNumbersAudio2.RemoveAt(index);
            }

            toShowList = new List<GameObject>()
            {
                ban_ti3ban_deng_Off_1_spine,ban_ti3ban_deng_Off_2_spine,ban_ti3ban_deng_Off_3_spine,
                ban_ti3ban_deng_Off_4_spine,ban_ti3ban_deng_Off_5_spine,ban_ti3ban_deng_Off_6_spine,
                ban_ti3ban_deng_Off_7_spine,ban_ti3ban_deng_Off_8_spine,ban_ti3ban_deng_Off_9_spine,
                ban_ti3ban_deng_Off_10_spine,ban_ti3ban_deng_Off_11_spine,ban_ti3ban_deng_Off_12_spine,
                ban_ti3ban_deng_Off_13_spine,ban_ti3ban_deng_Off_14_spine,ban_ti3ban_deng_Off_15_spine,
                ban_ti3ban_deng_Off_16_spine,ban_ti3ban_deng_Off_17_spine,ban_ti3ban_deng_Off_18_spine,
                ban_ti3ban_deng_Off_19_spine,ban_ti3ban_deng_Off_20_spine
            };

            InitLayerChecks();
            foreach (GameObject g in toShowList)
            {
                AddClickEvent(g);
            }

            AddCheckTargets(new List<GameObject>()
            {
                ban_ti3ban_deng_Off_1_spine,ban_ti3ban_deng_Off_2_spine,ban_ti3ban_deng_Off_3_spine,
                ban_ti3ban_deng_Off_4_spine,ban_ti3ban_deng_Off_5_spine,ban_ti3ban_deng_Off_6_spine,
                ban_ti3ban_deng_Off_7_spine,ban_ti3ban_deng_Off_8_spine,ban_ti3ban_deng_Off_9_spine,
                ban_ti3ban_deng_Off_10_spine,ban_ti3ban_deng_Off_11_spine,ban_ti3ban_deng_Off_12_spine,
                ban_ti3ban_deng_Off_13_spine,ban_ti3ban_deng_Off_14_spine,ban_ti3ban_deng_Off_15_spine,
                ban_ti3ban_deng_Off_16_spine,ban_ti3ban_deng_Off_17_spine,ban_ti3ban_deng_Off_18_spine,
                ban_ti3ban_deng_Off_19_spine,ban_ti3ban_deng_Off_20_spine
            },1);

            DelayDo(() =>
            {
                PlaySoundDetal();

                ban_ti3ban.transform.localPosition = new Vector3(0.0f, -533.0f, 0.0f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangRuchang");
                ban_ti3ban.SetActive(true);
                ban_ti3ban.transform.DOLocalMove(new Vector3(0.0f, -191.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad);
                DelayDo(() =>
                {
                    AfterGameInit(3);
                }, 5.5f);
            }, prologueWaitTime);

        }



        /// <summary>
        /// Freezes or resumes scaled time. With timeScale 0, Time.deltaTime is 0, so Update's
        /// timers stop. DOTween tweens on the default scaled update also halt.
        /// </summary>
        void PauseGame(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
       /// <summary>
       /// Half-angle of the cone in which arrow navigation looks for the next cell.
       /// GetNextInputObject compares against its cosine, about 0.707.
       /// </summary>
       readonly float angleOfCheck = 45.0f;//两个物体检测用的角度偏移
        /// <summary>
        /// Per-frame order: pause handling, then the prologue guard, then the replay timer, then
        /// input, then the idle tip. An early return in the pause or prologue branch skips
        /// everything after it.
        /// </summary>
        private void Update()  //核心功能的实现
        {
            // Returns before any timer or input is processed. While the prologue is running, its
            // clip is also paused.
            if (GetPause() && isgaming)
            {
                if (isPrologue)
                {
                    SingletonMono<SoundMgr>.Instance.PauseClip("T17L1Prologue");
                }
                return;
            }
            // Restarts the prologue clip when it has stopped during the playback window, for
            // example after resuming.
            if (onPrologue)
            {
                if (isPrologue && !SingletonMono<SoundMgr>.Instance.isPlaying("T17L1Prologue"))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L1Prologue");
                }
            }
            if (isPrologue)
            {
                return;
            }

            // timerCount keeps growing while the game is started, independently of canChoice.
            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 5 instead of zeroing keeps the overshoot. With 5.02 accumulated,
                    // 0.02 carries over, so replays do not drift. Each replay plays the row clip
                    // and then the column clip 1 second later.
                    if (reIntroduceTime > 5.0f)
                    {
                        reIntroduceTime -= 5.0f;

                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                        introduce2Player = DelayDo(() =>
                          {
                              SingletonMono<SoundMgr>.Instance.PlayClip(introduceString2);
                          }, 1.0f);
                    }
                }
            }

            if (canChoice)
            {
                Vector3 inputDirection = Vector3.zero;
                ///添加对应的输入状态
                //上下左右。
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    // Directions add up, so pressing Up and Right in the same frame gives (1,1,0).
                    // GetNextInputObject normalizes it to about (0.707,0.707) and treats it as a
                    // diagonal search.
                    inputDirection = inputDirection + Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection = inputDirection + Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection = inputDirection + Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection = inputDirection + Vector3.left;
                }

                // The select sound plays even when no cell lies in the cone, because
                // GetNextInputObject then returns the unchanged lastCheck.
                if (inputDirection != Vector3.zero)
                {
                    GameObject target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }

                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    //选择游戏功能内容并且判定正确否
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    // Choosing is disabled before judging, so further Enter presses are ignored
                    // until AfterGameInit enables it again.
                    SetCannotChoice();
                    PauseTip();
                    // All three stages share one judge, since the id and light maps already belong
                    // to the active board.
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
            }


            //进行显示提示的提示（）
            if (tip && !doTip)
            {
                // Idle time counts only while the tip is armed and the pulse has not started.
                // isTips must also be true for the pulse to fire after tipMaxTime, 10 seconds.
                tipCurrentTime += Time.deltaTime;
                if (isTips == true && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Disarms the idle timer and stops any running pulse. Stages and answers call it so that a
        /// stale tip never shows.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0.0f;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the idle timer from zero without touching a pulse that is already running.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0.0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Compares the picked cell's id with targetID. A target missing from the current maps
        /// makes the Dictionary indexer throw KeyNotFoundException, so only cells of the active
        /// board can be judged.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            #region do content
            GameObject remapLight = remapTargetToLights[currentChoiceTarget];
            int id = remapTargetToIDs[currentChoiceTarget];
            if (id == targetID)
            {
                // The light stays on for the rest of the stage, marking cells already found.
                remapLight.SetActive(true);
                if (currentCursor != null)
                {
                    currentCursor.GetComponent<Animator>().Play("click");
                }
                OnAnswerCorrect();
            }
            else
            {
                // The picked cell plays "huidacuowu" once. When that entry completes, the handler
                // removes itself and returns the cell to its setup pose with its tracks cleared.
                GameObject captureGameObject = currentChoiceTarget;
                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = (TrackEntry te) =>
                {
                    captureGameObject.GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    SetDefaultSpineAnimation(captureGameObject);
                };
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += trackEntryDelegate;
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1CuowuJingbao");
                OnAnswerError();
            }
            #endregion
        }

        /// <summary>
        /// Also clears currentCursor, so the "click" animation in OnChoiceGame1 is skipped while no
        /// cursor is shown.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            Cursor2.SetActive(false);
            Cursor3.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Stops the prompts and records the answer, then follows one of two paths. If targets
        /// remain, RestartGame2 runs 1 second later. For the last target, "dui" plays at 1 second,
        /// and at 2.5 seconds either the door transition with a 3-second wait runs (normal mode,
        /// stages 1 and 2) or a 1-second wait is used, after which NextGame runs. Stage 1's final
        /// answer therefore reaches NextGame at 5.5 seconds.
        /// </summary>
        public void OnAnswerCorrect()
        {
            StopReplaySound();
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount += 1;/*积分的增加操作*/
                ReAnswer = false;
            }


            // This count is taken after DoGameProgress has already popped the current target, so 0
            // means the final target was just found.
            if (targetNumbers.Count > 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                DelayDo(() =>
                {
                    RestartGame2();
                }, 1.0f);
            }
            else
            {
                float timewait = 1.0f;

                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                }, timewait);

                float timewait2 = 1.5f;
                DelayDo(() =>
                {
                    float waitTime = 1.0f;
                    // Door transitions happen only between normal stages. Stage 3 and PK mode go
                    // straight to NextGame after 1 second.
                    if ((gameLayer + 1) <= 3 && !isPKModel)
                    {
                        HideAllCursor();
                        waitTime = 3.0f;
                        DoGameFadeOut();
                    }

                    DelayDo(() =>
                    {
                        NextGame();
                    }, waitTime);
                }, timewait + timewait2);
            }
        }

        /// <summary>
        /// Plays the transition sounds, then opens the current door with "kaimen", slides the board
        /// down to y -555 over 1 second and deactivates it. After activeTime, it shows the next
        /// door. The Complete handler of each door removes itself after running once.
        /// </summary>
        public void DoGameFadeOut()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TimukuangRuchang");
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L1JixiemenDakai");
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L1TongdaomenKuaisuXiangqian");
            }, 1.5f);
            if (gameLayer == 1)
            {
                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = (TrackEntry te) =>
                {
                    men_ti1.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    men_ti1.transform.Find("men_spine").GetComponent<Animator>().Play("men");
                    men_ti3.SetActive(false);
                };
                men_ti1.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += trackEntryDelegate;
                ban_ti1ban.transform.DOLocalMove(new Vector3(0.0f, -555.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    ban_ti1ban.SetActive(false);
                });
                DelayDo(() =>
                {
                    men_ti2.SetActive(true);
                }, activeTime);
            }
            else if (gameLayer == 2)
            {
                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = (TrackEntry te) =>
                {
                    men_ti2.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                    men_ti1.transform.Find("men_spine").GetComponent<Animator>().Play("men2");
                };
                men_ti2.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += trackEntryDelegate;
                ban_ti2ban.transform.DOLocalMove(new Vector3(0.0f, -555.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    ban_ti2ban.SetActive(false);
                });
                DelayDo(() =>
                {
                    men_ti3.SetActive(true);
                }, activeTime);
            }
            else if (gameLayer == 3)
            {
                Spine.AnimationState.TrackEntryDelegate trackEntryDelegate = null;
                trackEntryDelegate = (TrackEntry te) =>
                {
                    men_ti3.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.Complete -= trackEntryDelegate;
                };
                men_ti3.transform.Find("men_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += trackEntryDelegate;
                ban_ti3ban.transform.DOLocalMove(new Vector3(0.0f, -555.0f, 0.0f), 1.0f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    ban_ti3ban.SetActive(false);
                });
            }

        }

        /// <summary>
        /// Marks the same target for replay and records the error, plays "cuo", and calls NextGame
        /// after 1 second, or 2 seconds in PK mode. Outside PK mode, ReAnswer routes NextGame to
        /// RestartGame. In PK mode, NextGame reports Lose because playedPK is already set.
        /// </summary>
        public void OnAnswerError()
        {
            StopReplaySound();
            reDoGameProgress = true;
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount += 1;/*错误数量的增加操作*/
                ReAnswer = true;
            }

            
            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");
            float waitTime = 1.0f;
            if (isPKModel)
            {
                waitTime = 2.0f;
            }
            DelayDo(() =>
            {
                NextGame();
            }, waitTime);
        }

        /// <summary>
        /// Kills any earlier pulse, then finds the cell whose id equals targetID and scales it to
        /// 1.2 and back every 0.5 seconds without end. The OnKill callback restores scale 1, so
        /// stopping the pulse leaves the cell at normal size.
        /// </summary>
        private void DoTipContent()
        {
            if (tipTween != null)
            {
                tipTween.Kill();
                tipTween = null;
            }
            foreach (GameObject g in remapTargetToIDs.Keys)
            {
                int id = remapTargetToIDs[g];
                if (id == targetID)
                {
                    GameObject captureGameObject = g;
                    tipTween = captureGameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnKill(() =>
                    {
                        captureGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    });
                }
            }
            Debuger.Log("do tip content");
        }

        /// <summary>
        /// Killing the tween triggers its OnKill callback, which resets the cell's scale.
        /// </summary>
        private void StopTipContent()
        {
            if (tipTween != null)
            {
                tipTween.Kill();
                tipTween = null;
            }
            Debuger.Log("stop tip content");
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
        /// Does nothing when the skeleton has not been built yet. Otherwise it resets bones and
        /// slots and clears every animation track.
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
        /// Reads the play mode from DataMgr. PK mode also stores the stage index from
        /// PkQuestionMgr. Review, DayTask, DayTaskRestart and any other mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool test = false;

            if (!test)
            {
                GamePlayModeEnum gamePlayModeEnum = SingletonMono<DataMgr>.Instance.GamePlayMode;
                switch (gamePlayModeEnum)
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
                // The test branch forces stage 3.
                pkRound = 3;
                return true;
            }
        }


        /// <summary>
        /// Stores the first local position seen for each object. Later calls reuse it, so the
        /// object is always restored to where it first was rather than to a moved position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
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
            // Each call adds a new DelayPlayer component to the object.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each call adds a new DelayPlayer component to this panel and returns the result of its
        /// DelayDo. StopReplaySound shows that destroying the returned component cancels the
        /// pending action.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// Restores normal time so that destroying the panel while paused does not leave the game
        /// frozen. DOTween.KillAll stops every tween, not only this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Time.timeScale = 1;
            DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
        }

        #region MyRegion
        /// <summary>
        /// Maps a layer key to the cells navigation may move between. The stages shown here
        /// register only key 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// The cell navigation measures from. Clicks, SetDefaultInputObject and successful arrow
        /// moves update it.
        /// </summary>
        private GameObject lastCheck;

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
        /// A cell already in the layer is not added twice, so repeated registration keeps one
        /// entry.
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
        /// Removes the object from the first layer that contains it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(gameObject))
                {
                    inputLayerChecks[i].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the cell of currentLayer closest to lastCheck by squared distance, excluding
        /// lastCheck itself. With only one cell in the layer, it returns null.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject minDistanceTarget = null;
            if (gameObjects.Count == 1)
            {
                minDistanceTarget = null;
            }
            else
            {
                foreach (GameObject g in gameObjects)
                {
                    if (g != lastCheck)
                    {
                        Vector3 vector = g.transform.position - lastCheck.transform.position;
                        float distance = Vector3.SqrMagnitude(vector);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            minDistanceTarget = g;
                        }
                    }
                }
            }
            return minDistanceTarget;
        }

        /// <summary>
        /// -1 until SetDefaultInputObject finds the focused cell in a layer. GetNextInputObject
        /// looks the layer up by this key.
        /// </summary>
        private int currentLayer = -1;
        /// <summary>
        /// Records the layer containing g and makes g the navigation origin. If g is in no layer,
        /// lastCheck and currentLayer keep their old values, while currentChoiceTarget still
        /// becomes g.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = i;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves focus to the nearest other cell and highlights it, then removes the given object
        /// from navigation. When no candidate exists, it returns null and removes nothing.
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
        /// A click counts only when the game is not paused, choosing is enabled and no prologue is
        /// running. Choosing is then disabled, the cell is highlighted and it is judged 0.5 seconds
        /// later, so the cursor is visible on the cell before feedback.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.AddClickEvent().OnClick(() =>
            {
                bool isleave = false;
                if (isPause)
                {
                    isleave = true;
                }
                if (!canChoice)
                {
                    isleave = true;
                }
                if (isleave)
                {
                    return;
                }
                if (isPrologue)
                {
                    return;
                }
                SetCannotChoice();
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g);
                DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.5f);
            });
        }

        /// <summary>
        /// Returns the layer 1 cell nearest to center by squared distance. If center is itself
        /// registered, it is returned at distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 cp = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject minGameObject = null;
            List<GameObject> pos = inputLayerChecks[1];
            foreach (GameObject g in pos)
            {
                float distance = Vector3.SqrMagnitude(cp - g.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minGameObject = g;
                }
            }
            return minGameObject;
        }

        /// <summary>
        /// Moves to the nearest cell that lies within 45 degrees of the pressed direction from
        /// lastCheck. For example, with lastCheck at (0,0) and Right pressed, a cell at (100,0) has
        /// dot 1 and squared distance 10000, and one at (100,50) has dot about 0.894 and squared
        /// distance 12500, so (100,0) wins. A cell at (0,100) has dot 0 and is ignored.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);//方向
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            // A dot product above this cosine means the direction to the cell is less than 45
            // degrees from the input, since both vectors are normalized.
            float offSetAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject minDistanceTarget = null;

            foreach (GameObject g in gameObjects)
            {
                if (g != lastCheck)
                {
                    Vector3 vector = g.transform.position - lastCheck.transform.position;
                    Vector3 normalizedVector = Vector3.Normalize(vector);
                    float angle = Vector3.Dot(normalizedVector, inputDirection);
                    if (angle > offSetAngle)
                    {
                        float distance = Vector3.SqrMagnitude(vector);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            minDistanceTarget = g;
                        }
                    }
                }
            }
            // When no cell lies in the cone, focus stays where it was and the same cell is
            // returned.
            if (minDistanceTarget != null)
            {
                lastCheck = minDistanceTarget;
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
        /// Applies the same Spine premultiplied-alpha shader as SetDefaultShader to each object in
        /// the list.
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
