/*
 * Runs a keyboard-driven choice panel. After a title screen it plays up to three rounds, and in
 * each the player moves a cursor between registered objects with the arrow keys and confirms with
 * Enter or Space. Targets are grouped by layer in inputLayerChecks, lastCheck and currentLayer
 * hold the current position, and HightLightTarget moves cursor1 onto the chosen object. Timed
 * steps are queued on SDelayPlayer, whose Update is called from this class's Update only while the
 * panel is not hard-paused. OnAnswerCorrect and OnAnswerError show a tick or cross animation and
 * record the result, then call NextGame. NextGame retries the round, advances to the next one, or
 * in PK mode plays a single round and then reports the result to PkQuestionMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using Solraro;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using System.Diagnostics;
using UnityEngine.Serialization;

namespace ETHotfix
{

    /// <summary>
    /// isTips, timerCount, currectCount, errorCount, GetPause and GameOverSendScore are not
    /// declared in this class and are inherited from GameBasePanel.
    /// </summary>
    public class moban : GameBasePanel
    {

        public GameObject title;
        public GameObject gameContent;
		/// <summary>
		/// The only cursor object; HightLightTarget always makes it currentCursor.
		/// </summary>
		public GameObject cursor1;

        /// <summary>
        /// Has child Images named "dui" and "cuo" and an Animator with states of the same names,
        /// played after a correct or a wrong answer.
        /// </summary>
        public GameObject ox_spine;

        public GameObject particleArea;
        /// <summary>
        /// Start replaces this with a new instance, so any value assigned in the Inspector is
        /// discarded.
        /// </summary>
        public STimeStateTracker SDelayPlayer;

        /// <summary>
        /// Cache filled lazily by getCanvas.
        /// </summary>
        Canvas canvas;

        /// <summary>
        /// Kept in a field so the delegate stays referenced after it is registered with the base
        /// panel.
        /// </summary>
        Action<bool> onpauseEvent;
        string gamePrimaryNameString = "GamePrimaryNameT8L1";
        /// <summary>
        /// Intro clip played at the start of each round and stopped as soon as any answer is given.
        /// </summary>
        string gameIntroduceString = "PrimaryIntroduceT8L1";
        //自主擦除的声音
        string choiceObjectString = "T7L4ChoiceItem";

        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Walks up from the parent, not from this object, to the first ancestor that has a Canvas,
        /// then caches it. With no Canvas ancestor the walk reaches a null transform and throws.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform transform = gameObject.transform.parent;
                while (transform.GetComponent<Canvas>() == null){
                    transform = transform.transform.parent;
                }
                canvas = transform.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }

        /// <summary>
        /// Both this and StopSoundDetal do nothing when no SoundMgr instance exists.
        /// </summary>
        public void PlaySoundDetal()
        {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {

                        SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
                    }

        }
        public void playSoundChoiceObjectEnter() {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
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
        /// <summary>
        /// Converts the screen size in pixels to canvas units, e.g. 1920x1080 at scaleFactor 1.5
        /// gives a sizeDelta of 1280x720.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform rect = g.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        protected override void Start()
        {

            // Must exist before ShowTitle queues its delayed start on it.
            SDelayPlayer = new STimeStateTracker();

            // Only logs; Start continues even when the MaskArea2 component is missing.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // Assigns the tick and cross images shaders looked up by name.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // A hard pause freezes Unity time through timeScale. Update separately hides the
            // cursor and skips all game logic while GetPause() is true.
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
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();
            // Set after base.Start, so whatever the base does to isPrologue is overridden here.
            isPrologue = false;
            //选项层级
            InitLayerChecks();
            //判断为pk模式
            isPKModel = IsPKMode();

            // Runs last because its delayed NextGame relies on isPKModel, pkRound and
            // inputLayerChecks, which the previous lines set up.
            ShowTitle();
        }




        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        public void ShowTitle()
        {
            title.SetActive(true);


            if (SingletonMono<SoundMgr>.Instance != null)
            {
                // Starts looping background music at volume 0.48 before the title voice clip.
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            }






            // After 4 seconds the title gives way to the game content and the first round starts.
            // The wait runs on SDelayPlayer, so it does not advance during a hard pause.
            SDelayPlayer.DelayDo(() =>
            {

                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();

                NextGame();


            }, 4f);



        }

        /// <summary>
        /// tip turns the hint countdown on, doTip latches once the hint has fired, and
        /// tipCurrentTime counts seconds toward tipMaxTime.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        float tipMaxTime = 10f;

        /// <summary>
        /// The first StartGame call outside PK mode clears this, so the 11-second prologue wait
        /// happens at most once per panel.
        /// </summary>
        bool playPrologue = true;

        public void InitAllGameStates()
        {

        }

        //PK中是否已经玩过了
        bool playedPK;

        /// <summary>
        /// Decides what follows a title or an answer: it retries the current layer, starts the next
        /// layer, or in PK mode plays one round and then reports. isGameStart set here lets Update
        /// start counting timerCount.
        /// </summary>
        public void NextGame()
        {

            isGameStart = true;

            remapCursor = new Dictionary<GameObject, GameObject>();
            // Hint counters are reset only when the countdown is already running; otherwise the
            // StartGame and RestartGame calls below reset them.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // OnAnswerError sets ReAnswer only outside PK mode, so a wrong answer there replays
            // the same layer instead of advancing.
            if (ReAnswer)
            {
                //重新开始游戏
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    // The first call in PK mode plays a single round. The next call, made after
                    // the answer, hands the outcome to PkQuestionMgr instead.
                    if (!playedPK)
                    {
                        playedPK = true;
                        // pkRound comes from IsPKMode. The values 1 and 2 pick those rounds, and
                        // any other value, including the initial 0, plays round 3.
                        if (pkRound == 1)
                        {
                            //开启提示
                            PauseTip();
                            ReTip();
                            gameLayer = 1;
                            StartGame1();

                        }
                        else if (pkRound == 2)
                        {
                            //开启提示
                            PauseTip();
                            ReTip();
                            gameLayer = 2;
                            StartGame2();

                        }
                        else
                        {
                            //开启提示
                            PauseTip();
                            ReTip();
                            gameLayer = 3;
                            StartGame3();

                        }
                    }
                    else
                    {
                        // PKResult holds whatever the last answer handler stored: true from
                        // OnAnswerCorrect, false from OnAnswerError.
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

                    // Outside PK mode each call moves one layer forward: 0 to 1, 1 to 2, 2 to 3. A
                    // fourth call ends the game through GameOverSendScore.
                    gameLayer++;
                    if (gameLayer == 1)
                    {
                        //开启提示
                        PauseTip();
                        StartGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        //开启提示

                        PauseTip();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        //开启提示
                        PauseTip();
                        StartGame3();
                    }
                    else
                    {
                        GameOverSendScore();
                    }
                }

            }




        }
        //重新开始游戏
        public void RestartGame()
        {
            // Replays the same layer without the prologue. continueGame true puts the cursor back
            // on the last chosen target instead of toShowList[0].
            PlaySoundDetal();
            ReAnswer = false;
            SetCanChoice();

            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// PKResult is written by the answer handlers and read by NextGame's second PK call.
        /// ReAnswer requests a retry on the next NextGame.
        /// </summary>
        bool PKResult;
        bool ReAnswer;

        /// <summary>
        /// Moves cursor1 onto defaultTarget, restarts its animation and records the target as the
        /// current choice. Update and AfterGameInit call it, and so does the nearest-target helper.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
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

            // The cursor first snaps to the target's world position and is then offset by (100,
            // -80) in its parent's local units, so it sits down and to the right of the target.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            // Moving the target to the last sibling draws it above its siblings in the UI.
            defaultTarget.transform.SetAsLastSibling();
        }

        public void DoGameProgress()
        {

        }

        /// <summary>
        /// The gameLayer parameter shadows the field of the same name. Each layer branch sets both
        /// the navigation start (lastCheck, currentLayer) and the visible cursor.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            ReTip();

            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // Expects InitRandomList to have filled toShowList and the targets to be
                    // registered with AddCheckTarget, so that SetDefaultInputObject can find their
                    // layer.
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            if (gameLayer == 2)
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
            if (gameLayer == 3)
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

            // Input opens only after the default target and the cursor are in place.
            SetCanChoice();
        }

        /// <summary>
        /// Shuffled order built by InitRandomList; its first entry is the default target of a fresh
        /// round.
        /// </summary>
        List<GameObject> toShowList;

        //打乱选项的位置
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Records the slot positions before shuffling, so the set of positions stays the same
            // and only the objects trade places.
            List<Vector3> keepPosition = new List<Vector3>();
            foreach (var item in gameObjects)
            {

                keepPosition.Add(item.transform.position);
            }


            toShowList = new List<GameObject>();
            // count drops by one each pass while i stays 0, so the loop draws once per original
            // item from the shrinking list. It empties the caller's gameObjects list.
            for (int i = 0, count = gameObjects.Count; i < count; count--, i--, i++)
            {
                int random = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[random]);
                gameObjects.RemoveAt(random);
            }
            // Puts the i-th drawn object into the i-th original slot. E.g. A, B, C at p0, p1, p2
            // drawn as C, A, B leaves C at p0, A at p1 and B at p2.
            for (int i = 0; i < keepPosition.Count; i++)
            {
                toShowList[i].transform.position = keepPosition[i];
            }


        }

        /// <summary>
        /// When true, Update replays introduceString every 10 seconds; reIntroduceTime holds the
        /// seconds since the last replay.
        /// </summary>
        bool isReIntroduce;
        float reIntroduceTime = 0;

        /// <summary>
        /// Local position of each object the first time DoAndDelayShowGameObject sees it; later
        /// calls reuse that first value.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        void prologue()
        {
            //入场动画



        }

        /// <summary>
        /// StartGame1, StartGame2 and StartGame3 share the same flow: stop hints, play the intro
        /// clip, then run AfterGameInit after an optional prologue wait.
        /// </summary>
        public void StartGame1()
        {
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            // Stays 0 in PK mode and after the first round, so AfterGameInit is queued with no
            // wait.
            float prologueTime = 0;
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    prologueTime = 11;
                    prologue();
                }

            }
            SDelayPlayer.DelayDo(() =>
            {

                AfterGameInit(1);


            }, prologueTime);

        }
        public void StartGame2()
        {
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float prologueTime = 0;
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    prologueTime = 11;
                    prologue();
                }
                
            }
            SDelayPlayer.DelayDo(() =>
            {

                AfterGameInit(1);


            }, prologueTime);

        }

        public void StartGame3()
        {
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float prologueTime = 0;
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    prologueTime = 11;
                    prologue();
                }
                
            }
            SDelayPlayer.DelayDo(() =>
            {

                AfterGameInit(1);


            }, prologueTime);

        }

        //是否可以选择
        bool canChoice;

        //pk轮次
        int pkRound = 0;
        //目前选择层数
        int gameLayer;
        /// <summary>
        /// Fixed once in Start by IsPKMode.
        /// </summary>
        bool isPKModel;
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Drives everything per frame. In order: pause handling, SDelayPlayer timing, the prologue
        /// gate, timers, arrow and confirm input, then the hint countdown.
        /// </summary>
        private void Update()
        {
            //硬暂停
            if (GetPause())
            {
                // During a hard pause only the cursor is hidden and the method returns, so delays,
                // input and hints all stop.
                if (currentCursor != null && currentCursor.activeSelf == true)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                // After unpausing the cursor is shown again with its animation restarted. A cursor
                // cleared by HideAllCursor stays hidden.
                if (currentCursor != null && currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
            // Called only after the pause check, so queued delays freeze while paused.
            SDelayPlayer.Update(Time.deltaTime);

            // During the prologue queued delays keep running, but timers, input and hints are
            // skipped.
            if (isPrologue)
            {
                return;
            }

            if(isGameStart){
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting instead of zeroing keeps the overshoot, e.g. 10.02 s leaves 0.02
                    // s toward the next replay.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                        }
                    }
                }
            }

            if (canChoice)
            {
                // Arrow presses are summed, so opposite keys in the same frame cancel to zero and
                // move nothing, while Up+Right becomes a diagonal.
                Vector3 getDirection = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    getDirection += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    getDirection += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    getDirection += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    getDirection += Vector3.left;
                }

                if (getDirection != Vector3.zero)
                {
                    // GetNextInputObject also updates lastCheck, so the next move starts from the
                    // new target.
                    GameObject result = GetNextInputObject(getDirection);
                    currentChoiceTarget = result;
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    }
                    HightLightTarget(result);
                }
                bool choice = false;
                // Confirms with the Enter mapping of InputMgr when that manager exists, and falls
                // back to the Space key only when it does not.
                if (SingletonMono<InputMgr>.Instance != null)
                {


                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        choice = true;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        choice = true;
                    }
                }


                if (choice)
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    }
                    // Input closes before dispatching, so holding or repeating the key cannot
                    // submit twice.
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    if (gameLayer == 2)
                    {
                        OnChoiceGame2(currentChoiceTarget);
                    }
                    if (gameLayer == 3)
                    {
                        OnChoiceGame3(currentChoiceTarget);
                    }
                }
            }

            //提示倒计时逻辑
            if (tip)
            {
                // The countdown runs while tip is on and the hint has not fired, even when isTips
                // is false. If isTips turns on after 10 seconds, the hint fires on the next frame.
                if (!doTip)
                {
                    tipCurrentTime += Time.deltaTime;
                    if (isTips)
                    {
                        if (tipCurrentTime >= tipMaxTime)
                        {
                            // doTip latches, so the hint fires once until ReTip or PauseTip resets
                            // it.
                            doTip = true;
                            DoTipContent();
                        }
                    }

                }
            }
        }

        //玩家输入关闭
        public void PauseTip()
        {
            // Stops the countdown and clears any shown hint.
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }
        //玩家输入开启
        public void ReTip()
        {
            // Restarts the 10-second countdown from zero.
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        //选择游戏的结果
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();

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
        /// Clearing currentCursor also stops Update's pause handling from showing the cursor again.
        /// </summary>
        public void HideAllCursor()
        {

            cursor1.SetActive(false);

            currentCursor = null;

        }
        bool isGameStart;
        /// <summary>
        /// Stops the intro clip and hides the cursor, then records the result. Outside PK mode it
        /// counts the correct answer and clears ReAnswer. It then queues the feedback and the next
        /// round.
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

            // Timeline: at 1 s the correct sound and the "dui" animation play; at 2.5 s the round
            // may fade out; at 3.5 s NextGame runs.
            float introduce = 1f;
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

            }, introduce);



            float animationPlayT = 1.5f;

            //游戏结束隐藏自己展示侦探位
            SDelayPlayer.DelayDo(() =>
            {
                // Fades out only while another layer remains, e.g. after layers 1 and 2 but not
                // after layer 3, and never in PK mode.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }

                float chc = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, chc);



            }, introduce + animationPlayT);
        }
        /// <summary>
        /// 游戏结束消失
        /// </summary>
        public void DoGameFadeOut()
        {

            if (gameLayer == 1)
            {
                return;
            }
            if (gameLayer == 2)
            {
                return;
            }
            if (gameLayer == 3)
            {
                return;
            }
        }
        /// <summary>
        /// Records the miss, either as PKResult false or as errorCount plus a retry request. It
        /// plays the error sound and the "cuo" animation at once, then calls NextGame after 1
        /// second, or 2 in PK mode.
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

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
            }

            DoAndDelayShowGameObject(ox_spine, () =>
            {

                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            float answerTime = 1;
            if (isPKModel)
            {
                answerTime = 2;
            }
            SDelayPlayer.DelayDo(() =>
            {

                NextGame();
            }, answerTime);
        }
        /// <summary>
        /// Runs when the hint countdown expires. The branch taken depends on gameLayer.
        /// </summary>
        private void DoTipContent()
        {
            if (gameLayer == 1)
            {
                //提示游戏1

            }
            if (gameLayer == 2)
            {
                //提示游戏2
            }
            if (gameLayer == 3)
            {
                //提示游戏3

            }
            Debug.Log("do tip content");

        }


        private void StopTipContent()
        {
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
        /// Resets a Spine graphic to its setup pose and clears its animation tracks. Nothing
        /// happens when the skeleton is not built yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            Spine.Unity.SkeletonGraphic sk = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (sk.Skeleton != null)
            {
                sk.Skeleton.SetToSetupPose();
                sk.AnimationState.ClearTracks();
            }
        }

        //判断是pk模式
        private bool IsPKMode()
        {
            // Fixed false, so the else branch that forces PK round 3 is not taken.
            bool forceToPkMode = false;
            if (!forceToPkMode)
            {
                // Without a DataMgr instance the panel runs in normal mode.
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
                        // Only PK mode reads a round index from PkQuestionMgr; the other modes
                        // leave pkRound at 0.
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

        //动画滞后展示
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // The dictionary is created on first use, and g's position is recorded only the first
            // time g is seen.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            // Each call adds a new DelayPlayer component to g and passes it the recorded first
            // position.
            DelayPlayer dy = g.AddComponent<DelayPlayer>();
            dy.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);

        }
        //动画滞后展示
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer dy = g.AddComponent<DelayPlayer>();
            dy.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);

        }
        //延迟动作执行
        DelayPlayer DelayDo(Action action, float v)
        {
            // Adds a fresh DelayPlayer to this panel's GameObject on every call and returns what
            // its DelayDo returns.
            DelayPlayer playerDelay = this.gameObject.AddComponent<DelayPlayer>();
            return playerDelay.DelayDo(action, v);
        }
        /// <summary>
        /// Tears down after the base: tweens, OtherEx state, the pause callback, and any state
        /// still held by SDelayPlayer.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // DOTween.KillAll stops every active tween, not only those started by this panel.
            DOTween.KillAll();

            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }


        #region 选择层




        /// <summary>
        /// Maps a layer number to the targets the cursor can move between. Filled through
        /// AddCheckTarget and read by all navigation helpers.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Must run before any target is added; Start calls it before ShowTitle.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }


        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var go in gameObjects)
            {
                AddCheckTarget(go, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object already in that layer. The
        /// same object can still sit in different layers.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var layerCheckList = inputLayerChecks[layer];
            if (!layerCheckList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }


        /// <summary>
        /// Removes the object only from the first layer found to contain it.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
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
        /// Sum of the absolute components, e.g. (3, -5, 0) gives 8.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }
        /// <summary>
        /// Largest absolute component, e.g. (3, -5, 0) gives 5.
        /// </summary>
        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Scans one layer for its extreme target along dir. Right picks the largest x, left the
        /// smallest x, up the smallest y and down the largest y. Any other dir returns null, and an
        /// empty or missing layer throws.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> checks = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float maxposition = checks[0].transform.position.x;
                GameObject result = checks[0];
                for (int i = 0; i < checks.Count; ++i)
                {
                    float compare = checks[i].transform.position.x;
                    if (compare > maxposition)
                    {
                        maxposition = compare;
                        result = checks[i];
                    }
                }
                return result;
            }
            if (dir == Vector3.left)
            {
                float minposition = checks[0].transform.position.x;
                GameObject result = checks[0];
                for (int i = 0; i < checks.Count; ++i)
                {
                    float compare = checks[i].transform.position.x;
                    if (compare < minposition)
                    {
                        minposition = compare;
                        result = checks[i];
                    }
                }
                return result;
            }
            if (dir == Vector3.up)
            {
                float minposition = checks[0].transform.position.y;
                GameObject result = checks[0];
                for (int i = 0; i < checks.Count; ++i)
                {
                    float compare = checks[i].transform.position.y;
                    if (compare < minposition)
                    {
                        minposition = compare;
                        result = checks[i];
                    }
                }
                return result;
            }
            if (dir == Vector3.down)
            {
                float maxposition = checks[0].transform.position.y;
                GameObject result = checks[0];
                for (int i = 0; i < checks.Count; ++i)
                {
                    float compare = checks[i].transform.position.y;
                    if (compare > maxposition)
                    {
                        maxposition = compare;
                        result = checks[i];
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Picks the target in currentLayer closest to lastCheck by Chebyshev distance, skipping
        /// lastCheck itself. It returns null when the layer holds one object.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {


            List<GameObject> checks = inputLayerChecks[currentLayer];
            if (checks.Count == 1)
            {
                return null;
            }


            float distance = float.MaxValue;
            GameObject result = null;
            foreach (var c in checks)
            {
                if (c != lastCheck)
                {
                    Vector3 dir = c.transform.position - lastCheck.transform.position;
                    float dis = ChebyshevDistance(dir);

                    if (dis < distance)
                    {
                        distance = dis;
                        result = c;
                    }

                }
            }




            return result;
            

        }

        /// <summary>
        /// Sets lastCheck and currentLayer from the first layer that contains g. If g is in no
        /// layer they keep their old values, yet g still becomes the current choice.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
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
        /// Moves to the nearest target and highlights it, then drops gameObject from its layer.
        /// Nothing changes when no other target exists.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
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
        /// Returns the layer 1 target closest to center by squared distance, or null when the layer
        /// is empty.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 cP = center.transform.position;
            float minsqr = float.MaxValue;
            GameObject keepGameObject = null;

            var checks = inputLayerChecks[1];
            foreach (var item in checks)
            {
                float distance = Vector3.SqrMagnitude(cP - item.transform.position);
                if (distance < minsqr)
                {
                    minsqr = distance;
                    keepGameObject = item;
                }
            }
            return keepGameObject;
        }

        /// <summary>
        /// Finds the closest target in currentLayer whose direction from lastCheck lies within
        /// angle degrees of the input, then stores it in lastCheck. currentLayer must already be
        /// set by SetDefaultInputObject, since its starting value -1 is not a layer key.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30)
        {                      
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> layers = inputLayerChecks[currentLayer];

            // At 30 degrees cos is about 0.866, so a target qualifies only when its unit direction
            // has a dot product with the input above that.
            float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
            float nearestDistance = float.MaxValue;
            GameObject result = null;
            foreach (var i in layers)
            {
                if (i != lastCheck)
                {

                    Vector3 dir = i.transform.position - lastCheck.transform.position;
                    Vector3 normalized = Vector3.Normalize(dir);
                    float f = Vector3.Dot(normalized, inputDirection);

                    //防止方向不同的游戏对象被选中
                    if (f > cos)
                    {
                        float distance = Vector3.SqrMagnitude(dir);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            result = i;
                        }
                    }
                }
            }
            if (result != null)
            {

                lastCheck = result;
            }
            else
            {
                // A layer holding only the current target leaves the cursor where it is.
                if (layers.Count == 1)
                {
                    return lastCheck;
                }
                // When no target matches, the cone widens by 15 degrees and the search repeats.
                // Angles run 30, 45, ... 375, and 375 stops the search. A target exactly opposite
                // the input never qualifies, because its dot product of -1 never exceeds any
                // cosine.
                if (angle <= 360)
                {
                    return GetNextInputObject(inputDirection, angle + 15);
                }
                else
                {
                    return lastCheck;
                }
            }

            return lastCheck;

        }

        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {

                go.SetActive(false);
            }
        }

        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {

              go.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }

        }
        string introduceString = string.Empty;
        /// <summary>
        /// -1 until SetDefaultInputObject finds the layer of the default target.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Current navigation anchor; all direction and distance checks measure from it.
        /// </summary>
        GameObject lastCheck;
        GameObject currentChoiceTarget;
        GameObject currentCursor;


        /// <summary>
        /// While true, Update runs only pause handling and queued delays.
        /// </summary>
        bool isPrologue;
        #endregion
    }



}
