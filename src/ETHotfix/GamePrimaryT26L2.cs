/*
 * Runs a three-level button-order puzzle on a UI panel. Each level shows one table of Spine
 * machine skeletons and OFF/ON buttons, picks one of three routes at random, and asks the player
 * to press the OFF buttons in that route's order. Start builds the line lookup and pause handler,
 * then ShowTitle leads to NextGame, which starts a level by gameLayer or PK round. Each StartGame
 * schedules staged setup on SDelayPlayer. Clicks or Enter lead to OnChoiceGame1, whose outcome
 * schedules NextGame again. Update advances SDelayPlayer only while unpaused, so every delay
 * freezes during pause.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using Solraro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace ETHotfix
{
    public partial class GamePrimaryT26L2 : GameBasePanel
    {
        #region 组件
        public GameObject title;//主界面title

        public GameObject gameContent;//游戏主界面

        /// <summary>
        /// The only cursor object; HightLightTarget always moves this one and HideAllCursor hides
        /// it.
        /// </summary>
        public GameObject cursor1;//高光组件（方框）

        /// <summary>
        /// Holds the "dui" and "cuo" images that Start gives custom shaders; it is shown through
        /// DoAndDelayShowGameObject and animated by Animator state name.
        /// </summary>
        public GameObject ox_spine;//正确 错误提示组件

        public GameObject particleArea;//遮罩

        public GameObject bg;

        /// <summary>
        /// Level containers. StartGameN keeps the current one at the local origin and pushes the
        /// other two to x = float.MaxValue. DoGameFadeOut slides the current one to x = -1300. Each
        /// needs a child named "xian", which PK-mode code repositions.
        /// </summary>
        public GameObject Table1;
        public GameObject Table2;
        public GameObject Table3;

        /// <summary>
        /// Graphics whose material float _Progress is tweened from 0 to 1 to draw a line. The name
        /// digits are level, route and step. Level 1 has two steps per route, level 2 three and
        /// level 3 four, matching the button counts.
        /// </summary>
        public Graphic Line1_1_1;
        public Graphic Line1_1_2;
        public Graphic Line1_2_1;
        public Graphic Line1_2_2;
        public Graphic Line1_3_1;
        public Graphic Line1_3_2;
        public Graphic Line2_1_1;
        public Graphic Line2_1_2;
        public Graphic Line2_1_3;
        public Graphic Line2_2_1;
        public Graphic Line2_2_2;
        public Graphic Line2_2_3;
        public Graphic Line2_3_1;
        public Graphic Line2_3_2;
        public Graphic Line2_3_3;
        public Graphic Line3_1_1;
        public Graphic Line3_1_2;
        public Graphic Line3_1_3;
        public Graphic Line3_1_4;
        public Graphic Line3_2_1;
        public Graphic Line3_2_2;
        public Graphic Line3_2_3;
        public Graphic Line3_2_4;
        public Graphic Line3_3_1;
        public Graphic Line3_3_2;
        public Graphic Line3_3_3;
        public Graphic Line3_3_4;

        /// <summary>
        /// Drives every delayed call in this panel. Start creates it, and Update advances it by
        /// Time.deltaTime only when not paused, so scheduled steps stop while the game is paused.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        #endregion
        #region 组件初始化和多余

        /// <summary>
        /// Clip names passed to SoundMgr: the title name played by ShowTitle, the level
        /// introduction used by PlaySoundDetal and StopSoundDetal, and the choice-item entrance
        /// clip.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT26L2";
        private string gameIntroduceString = "PrimaryIntroduceT26L2";
        private string choiceObjectString = "T7L4ChoiceItem";
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        private Canvas canvas;

        /// <summary>
        /// Seconds of tip time after which Update calls DoTipContent, provided isTips is on.
        /// </summary>
        private float tipMaxTime = 10f;

        private bool playPrologue = true;

        private string introduceString = string.Empty;

        /// <summary>
        /// Kept in a field so the same delegate instance is handed to RegisterGetPauseEvent.
        /// </summary>
        private Action<bool> onpauseEvent;

        /// <summary>
        /// Maps level*100 + route*10 + step to a line graphic, e.g. 231 to Line2_3_1. It is filled
        /// once in Start and read by OnChoiceGame1 and by the StartGame resets.
        /// </summary>
        Dictionary<int, Graphic> lineIDmap;
        /// <summary>
        /// Current level, 0 before the first NextGame. Non-PK NextGame increments it and
        /// OnAnswerError decrements it beforehand, so a failed level is replayed.
        /// </summary>
        private int gameLayer = 0;

        //记录原始位置指向目标位置
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Plays the level introduction once at volume 1; StopSoundDetal stops the same clip by
        /// name.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false, 1);
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false, 1);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        /// <summary>
        /// 获得Canvas组件
        /// </summary>
        /// <returns></returns>
        private Canvas getCanvas()
        {
            // The Canvas is searched once and then cached. The search starts at the parent, not at
            // this object, and climbs until a Transform carrying a Canvas is reached, so the panel
            // must sit somewhere under a Canvas.
            if (canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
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

        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            // Converts the screen size in pixels to canvas units by dividing by the scale factor,
            // e.g. 1920x1080 at scaleFactor 1.5 gives 1280x720, so the target covers the full
            // screen.
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }


        /// <summary>
        /// Gives every line graphic the Unlit/alphaProgress shader, whose _Progress float the
        /// StartGame resets and OnChoiceGame1 write.
        /// </summary>
        public void SetLineShader(List<Graphic> graphs)
        {
            foreach (Graphic g in graphs)
            {
                g.material.shader = Shader.Find("Unlit/alphaProgress");
            }
        }


        protected override void Start()
        {
            // Must run before any StartGame, which sets _Progress on these same materials.
            SetLineShader(new List<Graphic> {Line1_1_1 , Line1_1_2 , Line1_2_1 , Line1_2_2 , Line1_3_1 , Line1_3_2, Line2_1_1 , Line2_1_2 , Line2_1_3 , Line2_2_1 , Line2_2_2 , Line2_2_3 , Line2_3_1 , Line2_3_2 , Line2_3_3 , Line3_1_1 , Line3_1_2 , Line3_1_3 , Line3_1_4 , Line3_2_1 , Line3_2_2 , Line3_2_3 , Line3_2_4 , Line3_3_1 , Line3_3_2 , Line3_3_3 , Line3_3_4});
            // OnChoiceGame1 builds the same three-digit number, so a new route or step needs both
            // a graphic field and a matching entry here, or the lookup throws
            // KeyNotFoundException.
            lineIDmap = new Dictionary<int, Graphic>();
            lineIDmap.Add(111, Line1_1_1);
            lineIDmap.Add(112, Line1_1_2);
            lineIDmap.Add(121, Line1_2_1);
            lineIDmap.Add(122, Line1_2_2);
            lineIDmap.Add(131, Line1_3_1);
            lineIDmap.Add(132, Line1_3_2);
            lineIDmap.Add(211, Line2_1_1);
            lineIDmap.Add(212, Line2_1_2);
            lineIDmap.Add(213, Line2_1_3);
            lineIDmap.Add(221, Line2_2_1);
            lineIDmap.Add(222, Line2_2_2);
            lineIDmap.Add(223, Line2_2_3);
            lineIDmap.Add(231, Line2_3_1);
            lineIDmap.Add(232, Line2_3_2);
            lineIDmap.Add(233, Line2_3_3);
            lineIDmap.Add(311, Line3_1_1);
            lineIDmap.Add(312, Line3_1_2);
            lineIDmap.Add(313, Line3_1_3);
            lineIDmap.Add(314, Line3_1_4);
            lineIDmap.Add(321, Line3_2_1);
            lineIDmap.Add(322, Line3_2_2);
            lineIDmap.Add(323, Line3_2_3);
            lineIDmap.Add(324, Line3_2_4);
            lineIDmap.Add(331, Line3_3_1);
            lineIDmap.Add(332, Line3_3_2);
            lineIDmap.Add(333, Line3_3_3);
            lineIDmap.Add(334, Line3_3_4);
            // Created here before ShowTitle, the first method that schedules work on it.
            SDelayPlayer = new STimeStateTracker();


            // Only logs when the mask component is missing; setup continues either way.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // The "dui" and "cuo" children must exist under ox_spine, or Find returns null and
            // this throws.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");


            //处理暂停
            onpauseEvent = new Action<bool>((ispause) =>
            {
                // Pausing sets Time.timeScale to 0 and resuming sets it to 1. Both branches then
                // apply the same PK-only "xian" adjustment.
                if (ispause)
                {
                    Time.timeScale = 0f;
                    // isPKModel is read when the event fires, so it reflects the value assigned
                    // later in Start. Each table's "xian" child goes to (-157,1,0) at scale 1.37,
                    // then returns to (0,1,0) at scale 1 after 0.1 s of SDelayPlayer time. While
                    // paused that restore waits until play resumes, because Update does not
                    // advance SDelayPlayer.
                    if (isPKModel && isPKModel)
                    {
                        var xian = Table1.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        xian = Table2.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        xian = Table3.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        SDelayPlayer.DelayDo(() =>
                        {
                            xian = Table1.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                            xian = Table2.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                            xian = Table3.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                        }, 0.1f);
                    }
                }
                else
                {
                    Time.timeScale = 1f;
                    if (isPKModel && isPKModel)
                    {
                        var xian = Table1.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        xian = Table2.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        xian = Table3.transform.Find("xian");
                        xian.localPosition = new Vector3(-157, 1, 0);
                        xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                        SDelayPlayer.DelayDo(() =>
                        {
                            xian = Table1.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                            xian = Table2.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                            xian = Table3.transform.Find("xian");
                            xian.localPosition = new Vector3(0, 1, 0);
                            xian.localScale = new Vector3(1, 1, 1);
                        }, 0.1f);
                    }
                }
            });
            // Registers the handler with the base panel; OnDestroy unregisters it.
            this.RegisterGetPauseEvent(onpauseEvent);

            base.Start();
            // Clears the prologue flag that AddClickEvent and Update check before handling input.
            isPrologue = false;

            // Creates an empty inputLayerChecks before anything calls SetDefaultInputObject or
            // GetNextInputObject, both of which index into it.
            InitLayerChecks();

                // IsPKMode also stores the PK round in pkRound, which NextGame reads to choose the
                // level.
                isPKModel = IsPKMode();
                if (isPKModel)
                {
                    // In PK mode every DrawMesh under the panel gets empty begin and end draw
                    // callbacks, replacing whatever was assigned before.
                    DrawMesh[] drawMeshes = this.GetComponentsInChildren<DrawMesh>();
                    foreach (DrawMesh d in drawMeshes)
                    {
                        d.beginDraw = new Action<GameObject>((g) =>
                        {
                        });

                        d.endDraw = new Action<GameObject>((g) =>
                        {
                        });
                    }
                }
                // Starts the title sequence, which hands over to NextGame after 4 s.
                ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            // Puts the standard Spine premultiplied-alpha shader back on the object's
            // SkeletonGraphic material.
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        public void ShowTitle()
        {
            title.SetActive(true);
            // Background music loops at volume 0.48 while the title name clip plays once.
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false, 1.0f);

            // After 4 s of unpaused time the title is swapped for the game content and the first
            // level is chosen.
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }


        //开始每一轮对局的时候启动这个方法初始化
        public void InitAllGameStates()
        {

        }



        /// <summary>
        /// Called after the title and after every OnAnswerCorrect or OnAnswerError. It resumes the
        /// current level, starts a level, reports a PK result or ends the game, in that order of
        /// precedence.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;

            // A new cursor map is made for every round.
            remapCursor = new Dictionary<GameObject, GameObject>();



            // The tip timer is reset only if tips were running.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // ReAnswer wins over everything else: the current level resumes through RestartGame
            // and gameLayer is not incremented.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    // A PK session plays one level. The first call starts the level for pkRound
                    // (1, 2, or 3 for any other value). The next call, made after the answer,
                    // reports PKResult to PkQuestionMgr.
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
                        // PKResult was set true by OnAnswerCorrect or false by OnAnswerError.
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
                    // Non-PK play runs levels 1, 2, 3 in turn. After a wrong answer OnAnswerError
                    // has already decremented gameLayer, so this increment replays the same level.
                    // Reaching 4 ends the game and sends the score.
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
                        this.GameOverSendScore();
                    }
                }

            }


        }

        /// <summary>
        /// nextgame的中进行
        /// </summary>
        public void RestartGame()
        {
            // Resumes the current level keeping the selection in currentChoiceTarget rather than
            // returning focus to the first button. Clearing ReAnswer lets the next NextGame
            // advance normally.
            PlaySoundDetal();
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 高亮显示玩家的选项，创建引导手并播放动画
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            // playEffectChoice only adds the confirm sound; the highlight is identical either way.
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }


            //做高亮效果
            currentCursor = cursor1;
            // The cursor first takes the target's world position, then is shifted by (80,-100) in
            // its local space, placing it below and to the right of the target.
            currentCursor.transform.position = defaultTarget.transform.position;

            currentCursor.transform.localPosition += new Vector3(80, -100, 0);
            // Recording the target here is what the Enter key in Update and RestartGame later
            // read.
            currentChoiceTarget = defaultTarget;
            // Making the target the last sibling draws it above the other children of its parent.
            defaultTarget.transform.SetAsLastSibling();

            // Starts the cursor animation; Update sets the same bool again when it re-shows the
            // cursor after a pause.
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        /// <summary>
        /// Idle animation name for the current level. OnChoiceGame1 appends "_huidazhengque" for
        /// the correct-step animation, e.g. "ti2_huidazhengque".
        /// </summary>
        private string defaultState = "ti1";
        /// <summary>
        /// Gives the machine at index gamePorgress the level's looping glow animation and every
        /// other machine the looping idle animation. With gameLayer outside 1..3 the glow name
        /// stays "ti1_faguang" and defaultState keeps its previous value.
        /// </summary>
        public void DoGameProgress()
        {
            string progress = "ti1_faguang";
            if (gameLayer == 1)
            {
                progress = "ti1_faguang";
                defaultState = "ti1";
            }
            else if (gameLayer == 2)
            {
                progress = "ti2_faguang";
                defaultState = "ti2";
            }
            else if (gameLayer == 3)
            {
                progress = "ti3_faguang";
                defaultState = "ti3";
            }

            for (int i = 0; i < machines.Count; i++)
            {
                if (i != gamePorgress)
                {
                    machines[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, defaultState, true);
                }
                else
                {
                    machines[gamePorgress].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, progress, true);
                }
            }
        }

        /// <summary>
        /// Finishes a level's setup once the buttons exist: it refreshes machine animations,
        /// restarts the tip timer, sets keyboard focus and the cursor, then unlocks input. The
        /// parameter shadows the gameLayer field, and DoGameProgress still reads the field. For a
        /// value outside 1..3 focus and cursor are left as they were.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();

            ReTip();
            // A fresh level (continueGame false) focuses the first button in toShowList;
            // RestartGame passes true to keep currentChoiceTarget.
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
            // Input is unlocked last, after focus and cursor are in place.
            SetCanChoice();
        }

        //乱序显示
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Slot positions are captured in the input order before the list is consumed.
            List<Vector3> keys = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                keys.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();


            // The i-- and i++ cancel, so i stays 0 while iter counts down; the loop runs once per
            // object. Each pass takes a random index from 0 to iter-1, since int Random.Range
            // excludes the upper bound, and removes that object. The caller's list is empty
            // afterwards. For 3 objects it picks among 3, then 2, then 1.
            for (int iter = gameObjects.Count, i = 0; i < iter; iter--, i--, i++)
            {
                int rand = UnityEngine.Random.Range(0, iter);
                toShowList.Add(gameObjects[rand]);
                gameObjects.RemoveAt(rand);

            }

            // Object k of the shuffled order moves to the slot that object k held before. If the
            // input was [A,B,C] and the shuffle gives [C,A,B], C takes A's old position.
            for (int i = 0; i < keys.Count; i++)
            {
                toShowList[i].transform.position = keys[i];
            }
        }

        private void prologue()
        {
                
        }

        /// <summary>
        /// 为题目添加事件
        /// </summary>
        /// <param name="g"></param>
        public void AddClickEvent(GameObject g)
        {
            OtherEx.AddClickEvent(g).OnClick(() =>
            {

                // Clicks are ignored while paused or while input is locked, for example during a
                // line tween.
                var ok = false;
                if (isPause)
                {
                    ok = true;
                }
                if (!canChoice)
                {
                    ok = true;
                }

                if (ok)
                {
                    return;
                }
                if (isPrologue)
                    return;

                // A click also moves keyboard focus: lastCheck becomes the clicked button, so
                // arrow navigation continues from it.
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g);
                // Input is locked at once so further clicks are dropped; the choice is judged
                // after 0.2 s of unpaused time.
                SetCannotChoice();

                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);

                }, 0.2f);
            });
        }

        /// <summary>
        /// Sets up level 1, two machines and two buttons, in three timed stages. First comes an
        /// immediate reset and machine entry, then button setup after 0.5 s, then focus and unlock
        /// after 1.5 s. The last stage depends on toShowList and answerList filled in the 0.5 s
        /// stage.
        /// </summary>
        public void StartGame1()
        {
            // Clears every line in all three levels by setting _Progress to 0.
            foreach (var g in lineIDmap.Values)
            {
                g.material.SetFloat("_Progress", 0);
            }
            ti1xian1.SetActive(false);
            ti1xian2.SetActive(false);
            ti1xian3.SetActive(false);
            // GetComponentsInChildren without includeInactive returns the button itself and its
            // active descendants only, and all of them are deactivated. The button roots are
            // switched back on just below, leaving OFF and ON hidden until the 0.5 s stage.
            var trans = Table1ButtonA.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table1ButtonB.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            Table1ButtonA.SetActive(true);
            Table1ButtonB.SetActive(true);

            // Only Table1 stays at the origin; the others are pushed to x = float.MaxValue so they
            // are out of view.
            Table1.transform.localPosition = Vector3.zero;
            Table2.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            Table3.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            // Index-aligned with answerList: machine k reacts to step k.
            machines = new List<GameObject>();
            machines.Add(Table1Machine1);
            machines.Add(Table1Machine2);

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L2YinqingChuxian", false, 1);
            var inim = "ti1_ruchang";
            for (int i = 0; i < machines.Count; i++)
            {
                machines[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, inim, false);
            }

            // Replaced now but filled in the 0.5 s stage.
            answerList = new List<GameObject>();

            SDelayPlayer.DelayDo(() =>
            {
                // Picks a route index 0..2 and shows its line image. It fades to alpha 0.3 and
                // back twice, four Yoyo loops of 0.5 s, ending at its starting alpha.
                xians = new List<GameObject> { ti1xian1, ti1xian2, ti1xian3 };
                var index = UnityEngine.Random.Range(0, xians.Count);
                // roteID below is index + 1 and becomes the tens digit of the lineIDmap key.
                activeID = index;
                for (int i = 0; i < xians.Count; i++)
                {
                    if (i == index)
                    {
                        var t = xians[i];
                        t.SetActive(true);
                        t.GetComponent<Image>().DOFade(0.3f, 0.5f).SetLoops(4, LoopType.Yoyo);
                    }
                    else
                    {
                        xians[i].SetActive(false);
                    }
                }
                // The same PK-only "xian" offset-and-restore as in the pause handler.
                if (isPKModel)
                {
                    var xian = Table1.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table2.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table3.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        xian = Table1.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table2.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table3.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                    }, 0.1f);
                }

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L2AnniuChuxian", false, 1);

                // Each button's OFF child is shown with its BoneFollowerGraphic enabled while the
                // button skeleton plays its "ruchang" entry.
                var off = Table1ButtonA.transform.Find("OFF").gameObject;
                off.gameObject.SetActive(true);
                off.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table1ButtonA.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                var off2 = Table1ButtonB.transform.Find("OFF").gameObject;
                off2.gameObject.SetActive(true);
                off2.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table1ButtonB.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                // These maps link each ON child and its OFF child in both directions;
                // OnChoiceGame1 uses offOnMap to light the ON child of a correctly pressed button.
                onOffMap = new Dictionary<GameObject, GameObject>();
                offOnMap = new Dictionary<GameObject, GameObject>();

                var on = Table1ButtonA.transform.Find("ON").gameObject;
                on.SetActive(false);
                var on2 = Table1ButtonB.transform.Find("ON").gameObject;
                on2.SetActive(false);
                onOffMap.Add(on, off);
                offOnMap.Add(off, on);

                onOffMap.Add(on2, off2);
                offOnMap.Add(off2, on2);



                // Required press order for the chosen route: route 1 wants A then B, while routes
                // 2 and 3 both want B then A.
                if (index == 0)
                {
                    roteID = 1;
                    answerList.Add(off);
                    answerList.Add(off2);
                }
                else if (index == 1)
                {
                    roteID = 2;
                    answerList.Add(off2);
                    answerList.Add(off);

                }
                else
                {
                    roteID = 3;
                    answerList.Add(off2);
                    answerList.Add(off);


                }


                // The buttons become the only keyboard targets. The check lists are cleared, every
                // OFF object goes into layer 1, focus starts on button A, and each OFF object gets
                // a click handler.
                toShowList = new List<GameObject> { off, off2 };
                this.InitLayerChecks();

                var ts = new List<GameObject>();
                ts.AddRange(this.toShowList.ToArray());
                this.AddCheckTargets(ts);

                this.SetDefaultInputObject(toShowList[0]);
                foreach (var item in this.toShowList)
                {
                    this.AddClickEvent(item);
                }


                // The timed intro replay is turned off and tips are paused while the level
                // introduction plays.
                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();

            }, 0.5f);
            // Runs 1 s after the button stage. The step counter is reset before AfterGameInit so
            // DoGameProgress lights the first machine.
            SDelayPlayer.DelayDo(() =>
            {
                gamePorgress = 0;
                AfterGameInit(1);
            }, 1.5f);
        }

        /// <summary>
        /// Level 2 counterpart of StartGame1 with three machines and buttons A, B, C. It uses the
        /// same three stages and the same dependency of the 1.5 s stage on the 0.5 s stage.
        /// </summary>
        public void StartGame2()
        {
            Debug.Log("start game2!");
            foreach (var g in lineIDmap.Values)
            {
                g.material.SetFloat("_Progress", 0);
            }
            ti2xian1.SetActive(false);
            ti2xian2.SetActive(false);
            ti2xian3.SetActive(false);
            var trans = Table2ButtonA.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table2ButtonB.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table2ButtonC.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            Table2ButtonA.SetActive(true);
            Table2ButtonB.SetActive(true);
            Table2ButtonC.SetActive(true);

            Table1.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            Table2.transform.localPosition = new Vector3(0, 0, 0);
            Table3.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            machines = new List<GameObject>();
            machines.Add(Table2Machine1);
            machines.Add(Table2Machine2);
            machines.Add(Table2Machine3);

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L2YinqingChuxian", false, 1);
            var inim = "ti2_ruchang";
            for (int i = 0; i < machines.Count; i++)
            {
                machines[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, inim, false);
            }

            answerList = new List<GameObject>();
            SDelayPlayer.DelayDo(() =>
            {
                xians = new List<GameObject> { ti2xian1, ti2xian2, ti2xian3 };
                var index = UnityEngine.Random.Range(0, xians.Count);
                activeID = index;
                for (int i = 0; i < xians.Count; i++)
                {
                    if (i == index)
                    {
                        var t = xians[i];
                        t.SetActive(true);
                        t.GetComponent<Image>().DOFade(0.3f, 0.5f).SetLoops(4, LoopType.Yoyo);
                    }
                    else
                    {
                        xians[i].SetActive(false);
                    }
                }
                if (isPKModel)
                {
                    var xian = Table1.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table2.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table3.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        xian = Table1.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table2.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table3.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                    }, 0.1f);
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L2AnniuChuxian", false, 1);

                var off = Table2ButtonA.transform.Find("OFF").gameObject;
                off.gameObject.SetActive(true);
                off.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table2ButtonA.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                var off2 = Table2ButtonB.transform.Find("OFF").gameObject;
                off2.gameObject.SetActive(true);
                off2.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table2ButtonB.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);


                var off3 = Table2ButtonC.transform.Find("OFF").gameObject;
                off3.gameObject.SetActive(true);
                off3.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table2ButtonC.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                onOffMap = new Dictionary<GameObject, GameObject>();
                offOnMap = new Dictionary<GameObject, GameObject>();

                var on = Table2ButtonA.transform.Find("ON").gameObject;
                on.SetActive(false);
                var on2 = Table2ButtonB.transform.Find("ON").gameObject;
                on2.SetActive(false);
                var on3 = Table2ButtonC.transform.Find("ON").gameObject;
                on3.SetActive(false);
                onOffMap.Add(on, off);
                offOnMap.Add(off, on);

                onOffMap.Add(on2, off2);
                offOnMap.Add(off2, on2);

                onOffMap.Add(on3, off3);
                offOnMap.Add(off3, on3);


                // Press orders: route 1 is A,B,C; route 2 is B,C,A; route 3 is C,A,B. Route 3 also
                // rebuilds machines with the same three entries in the same order.
                if (index == 0)
                {
                    roteID = 1;
                    answerList.Add(off);
                    answerList.Add(off2);
                    answerList.Add(off3);
                }
                else if (index == 1)
                {
                    roteID = 2;
                    answerList.Add(off2);
                    answerList.Add(off3);
                    answerList.Add(off);

                }
                else
                {
                    roteID = 3;
                    answerList.Add(off3);
                    answerList.Add(off);
                    answerList.Add(off2);

                    machines = new List<GameObject>();
                    machines.Add(Table2Machine1);
                    machines.Add(Table2Machine2);
                    machines.Add(Table2Machine3);

                }


                toShowList = new List<GameObject> { off, off2, off3 };
                this.InitLayerChecks();

                var ts = new List<GameObject>();
                ts.AddRange(this.toShowList.ToArray());
                this.AddCheckTargets(ts);

                this.SetDefaultInputObject(toShowList[0]);
                foreach (var item in this.toShowList)
                {
                    this.AddClickEvent(item);
                }


                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();



            }, 0.5f);
            // Resets the step and finishes level 2 setup once the buttons exist.
            SDelayPlayer.DelayDo(() =>
            {
                gamePorgress = 0;

                Debug.Log(" mark! game2!");
                AfterGameInit(2);

            }, 1.5f);


        }

        /// <summary>
        /// Level 3 counterpart with four machines and buttons A to D, following the same timed
        /// stages.
        /// </summary>
        public void StartGame3()
        {
            foreach (var g in lineIDmap.Values)
            {
                g.material.SetFloat("_Progress", 0);
            }
            ti3xian1.SetActive(false);
            ti3xian2.SetActive(false);
            ti3xian3.SetActive(false);
            var trans = Table3ButtonA.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table3ButtonB.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table3ButtonC.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            trans = Table3ButtonD.transform.GetComponentsInChildren<Transform>();
            foreach (var t in trans)
            {
                t.gameObject.SetActive(false);
            }
            Table3ButtonA.SetActive(true);
            Table3ButtonB.SetActive(true);
            Table3ButtonC.SetActive(true);
            Table3ButtonD.SetActive(true);

            Table1.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            Table2.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
            Table3.transform.localPosition = new Vector3(0, 0, 0);
            machines = new List<GameObject>();
            machines.Add(Table3Machine1);
            machines.Add(Table3Machine2);
            machines.Add(Table3Machine3);
            machines.Add(Table3Machine4);

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L2YinqingChuxian", false, 1);
            var inim = "ti3_ruchang";
            for (int i = 0; i < machines.Count; i++)
            {
                machines[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, inim, false);
            }

            answerList = new List<GameObject>();
            SDelayPlayer.DelayDo(() =>
            {
                xians = new List<GameObject> { ti3xian1, ti3xian2, ti3xian3 };
                var index = UnityEngine.Random.Range(0, xians.Count);
                activeID = index;
                for (int i = 0; i < xians.Count; i++)
                {
                    if (i == index)
                    {
                        var t = xians[i];
                        t.SetActive(true);
                        t.GetComponent<Image>().DOFade(0.3f, 0.5f).SetLoops(4, LoopType.Yoyo);
                    }
                    else
                    {
                        xians[i].SetActive(false);
                    }
                }
                if (isPKModel)
                {
                    var xian = Table1.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table2.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    xian = Table3.transform.Find("xian");
                    xian.localPosition = new Vector3(-157, 1, 0);
                    xian.localScale = new Vector3(1.37f, 1.37f, 1f);
                    SDelayPlayer.DelayDo(() =>
                    {
                        xian = Table1.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table2.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                        xian = Table3.transform.Find("xian");
                        xian.localPosition = new Vector3(0, 1, 0);
                        xian.localScale = new Vector3(1, 1, 1);
                    }, 0.1f);
                }

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L2AnniuChuxian", false, 1);

                var off = Table3ButtonA.transform.Find("OFF").gameObject;
                off.gameObject.SetActive(true);
                off.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table3ButtonA.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                var off2 = Table3ButtonB.transform.Find("OFF").gameObject;
                off2.gameObject.SetActive(true);
                off2.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table3ButtonB.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);


                var off3 = Table3ButtonC.transform.Find("OFF").gameObject;
                off3.gameObject.SetActive(true);
                off3.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table3ButtonC.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);


                var off4 = Table3ButtonD.transform.Find("OFF").gameObject;
                off4.gameObject.SetActive(true);
                off4.GetComponent<BoneFollowerGraphic>().enabled = true;
                Table3ButtonD.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);


                onOffMap = new Dictionary<GameObject, GameObject>();
                offOnMap = new Dictionary<GameObject, GameObject>();

                var on = Table3ButtonA.transform.Find("ON").gameObject;
                on.SetActive(false);
                var on2 = Table3ButtonB.transform.Find("ON").gameObject;
                on2.SetActive(false);
                var on3 = Table3ButtonC.transform.Find("ON").gameObject;
                on3.SetActive(false);
                var on4 = Table3ButtonD.transform.Find("ON").gameObject;
                on4.SetActive(false);
                onOffMap.Add(on, off);
                offOnMap.Add(off, on);

                onOffMap.Add(on2, off2);
                offOnMap.Add(off2, on2);

                onOffMap.Add(on3, off3);
                offOnMap.Add(off3, on3);

                onOffMap.Add(on4, off4);
                offOnMap.Add(off4, on4);
                // Press orders: route 1 is B,A,C,D; route 2 is C,D,A,B; route 3 is A,B,C,D. In
                // route 2, pressing A, which sits third in the order, lights key 300 + 20 + 3 =
                // 323, Line3_2_3.
                if (index == 0)
                {
                    roteID = 1;
                    answerList.Add(off2);
                    answerList.Add(off);
                    answerList.Add(off3);
                    answerList.Add(off4);
                }
                else if (index == 1)
                {
                    roteID = 2;
                    answerList.Add(off3);
                    answerList.Add(off4);
                    answerList.Add(off);
                    answerList.Add(off2);
                }
                else
                {
                    roteID = 3;
                    answerList.Add(off);
                    answerList.Add(off2);
                    answerList.Add(off3);
                    answerList.Add(off4);
                }


                toShowList = new List<GameObject> { off, off2, off3, off4 };
                this.InitLayerChecks();

                var ts = new List<GameObject>();
                ts.AddRange(this.toShowList.ToArray());
                this.AddCheckTargets(ts);

                this.SetDefaultInputObject(toShowList[0]);
                foreach (var item in this.toShowList)
                {
                    this.AddClickEvent(item);
                }



                isReIntroduce = false;
                PauseTip();
                PlaySoundDetal();


            }, 0.5f);

            SDelayPlayer.DelayDo(() =>
            {
                gamePorgress = 0;

                // AfterGameInit's branches do identical work, so 2 here has the same effect as 3,
                // and DoGameProgress reads the gameLayer field, which is 3.
                AfterGameInit(2);

            }, 1.5f);
        }


        private void Update()
        {
            // While paused the cursor is hidden and the rest of Update is skipped, so
            // SDelayPlayer, timers and input all stop. On resume the cursor is shown again and its
            // animation restarted.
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
                // currentCursor is null after HideAllCursor, so resuming does not bring the cursor
                // back between an answer and the next HightLightTarget.
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }

            SDelayPlayer.Update(Time.deltaTime);


            // Delays still advance during a prologue, but timers and input do not.
            if (isPrologue) return;
                
            if (isGameStart)
            {
                this.timerCount += Time.deltaTime;
                // The clip named by introduceString repeats every 10 s while isReIntroduce is set.
                // Subtracting 10 instead of zeroing keeps the overshoot, e.g. 10.02 becomes 0.02.
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(this.introduceString, false, 1);
                    }
                }
            }

            if (canChoice)
            {
                // Arrow keys pressed on the same frame add up; Up+Right gives (1,1,0), which
                // GetNextInputObject normalizes to a diagonal.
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

                // Any arrow press re-highlights a target. If nothing lies in that direction,
                // GetNextInputObject returns the current focus, which is highlighted again.
                if (inputDirection != Vector3.zero)
                {
                    GameObject target = GetNextInputObject(inputDirection);
                    this.currentChoiceTarget = target;

                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                    this.HightLightTarget(target);

                }

                // Enter judges the focused button at once, without the 0.2 s delay a click has,
                // after locking input.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))//如果按下回车
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();

                    PauseTip();
                    this.OnChoiceGame1(this.currentChoiceTarget);
                }
            }


            // The tip timer counts until it fires once, and doTip stays true until PauseTip or
            // ReTip resets it. With isTips off the timer keeps counting without firing.
            if (tip && doTip == false)
            {
                tipCurrentTime += Time.deltaTime;
                if(isTips == true)//若开启提示开关，则限时弹提示
                {
                    if(tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }

        /// <summary>
        /// Stops and zeroes the tip timer and hides any tip content.
        /// </summary>
        public void PauseTip()
        {
            this.tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }


        /// <summary>
        /// Restarts the tip timer from zero; Update fires the tip after tipMaxTime seconds.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Judges one button press. It first draws the matching line over 3 s, then compares the
        /// button with the one required at the current step.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {

            SetCannotChoice();
            // The step digit is the pressed button's position in answerList plus 1, so the line
            // drawn depends on which button was pressed, not on the current step. Level 1, route 2
            // (order B,A): pressing A gives 100 + 20 + 2 = 122, Line1_2_2. A button absent from
            // answerList would give digit 0, which has no entry.
            var i = lineIDmap[gameLayer * 100 + roteID * 10 + (answerList.IndexOf(currentChoiceTarget) + 1)];
            Material m = i.material;
            float progress = 0f;
            // Tweens a local float from 0 to 1 over 3 s and copies it into _Progress on every
            // update; input stays locked until the result is handled.
            DOTween.To(() => progress, x => progress = x, 1, 3)
                .OnUpdate(() =>
                {
                    m.SetFloat("_Progress", progress);
                })


                .OnComplete(() =>
                {
                    // Correct when the pressed button is the one expected at step gamePorgress.
                    if (answerList[gamePorgress] == currentChoiceTarget)
                    {
                        machines[gamePorgress].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, defaultState + "_huidazhengque", false);
                        bool b = false;
                        // b is true unless this was the last step. The last index equals gameLayer
                        // because level N has N+1 buttons, so level 2 ends at step 2.
                        if (gameLayer == 1 && gamePorgress != 1)
                        {
                            b = true;
                        }
                        else if (gameLayer == 2 && gamePorgress != 2)
                        {
                            b = true;
                        }
                        else if (gameLayer == 3 && gamePorgress != 3)
                        {
                            b = true;
                        }
                        // The pressed button switches from OFF to ON and stays lit for the rest of
                        // the level.
                        offOnMap[currentChoiceTarget].SetActive(true);
                        currentChoiceTarget.SetActive(false);
                        // Mid-level, the step advances, the glow moves to the next machine and
                        // input unlocks; on the last step the level is finished.
                        if (b)
                        {
                            gamePorgress++;
                            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                            DoGameProgress();
                            SetCanChoice();
                        }
                        else
                        {

                            OnAnswerCorrect();
                        }

                    }
                    else
                    {
                        // On a wrong press, the machine at the pressed button's position in
                        // answerList plays the failure animation and explosion sound. After 0.5 s
                        // it returns to setup pose with its tracks cleared.
                        var index = 0;
                        for (int j = 0; j < answerList.Count; j++)
                        {
                            if (answerList[j] == currentChoiceTarget)
                            {
                                index = j;
                                break;
                            }
                        }
                        GameObject c = machines[index];
                        c.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T26L2Baozha", false, 1);
                        SDelayPlayer.DelayDo(() =>
                        {
                            SetDefaultSpineAnimation(c);
                        }, 0.5f);
                        OnAnswerError();
                    }

                });
        }



        /// <summary>
        /// Also clears currentCursor, so Update stops showing and hiding the cursor across pause
        /// and resume.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Finishes a level successfully. Machines return to idle loops, the intro stops, the
        /// cursor is hidden, and the result is recorded: PKResult in PK mode, otherwise
        /// currectCount is incremented.
        /// </summary>
        public void OnAnswerCorrect()
        {

            for (int i = 0; i < machines.Count; i++)
            {

                machines[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, defaultState, true);

            }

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




            //对号音效

            float SOUND_DUI_DELAY_TIME = 0;
            // The correct sound plays and ox_spine is shown with its "dui" animation.
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, SOUND_DUI_DELAY_TIME);
            float SWITCH_BG_DELAY_TIME = 1.5f;
            // After 1.5 s the table slides out unless this is level 3 or PK mode, and NextGame
            // follows 1 s later. Outside PK mode, after level 3 NextGame sees gameLayer 4 and
            // sends the score.
            SDelayPlayer.DelayDo(() =>
            {
                if (((gameLayer + 1) <= 3) && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float NEXT_GAME_DELAY_TIME = 1f;
                this.SDelayPlayer.DelayDo(() =>
                {

                    NextGame();
                }, NEXT_GAME_DELAY_TIME);


            }, SOUND_DUI_DELAY_TIME + SWITCH_BG_DELAY_TIME);

        }


        /// <summary>
        /// Slides the current level's table to x = -1300 over 1 s with OutQuad easing. Levels 1 and
        /// 2 also play the exit sound, level 3 does not.
        /// </summary>
        public void DoGameFadeOut()
        {
            if (gameLayer == 1)
            {

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L2TimukuangTuichang", false, 1);
                Table1.transform.DOLocalMove(new Vector3(-1300, 0, 0), 1).SetEase(Ease.OutQuad);
            }
            else if (gameLayer == 2)
            {

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L2TimukuangTuichang", false, 1);
                Table2.transform.DOLocalMove(new Vector3(-1300, 0, 0), 1).SetEase(Ease.OutQuad);
            }
            else if (gameLayer == 3)
            {
                Table3.transform.DOLocalMove(new Vector3(-1300, 0, 0), 1).SetEase(Ease.OutQuad);
            }
        }
        /// <summary>
        /// Finishes a level after a wrong press. The cursor is hidden, the intro stops, the error
        /// is recorded (PKResult false, or errorCount incremented), and the "cuo" mark is shown.
        /// </summary>
        public void OnAnswerError()
        {



            HideAllCursor();

            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = false;
            }



            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            // After 1 s the table slides out outside PK mode, and gameLayer is decremented so
            // NextGame's increment replays the same level. NextGame runs 1.5 s later, or 2 s in PK
            // mode, where playedPK is already set so it reports a loss.
            SDelayPlayer.DelayDo(() =>
            {
                if (!isPKModel)
                {
                    DoGameFadeOut();
                }

                gameLayer--;
                float SWITCH_BG_DELAY_TIME = 1.5f;
                if (isPKModel)
                {
                    SWITCH_BG_DELAY_TIME = 2f;
                }
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();

                }, SWITCH_BG_DELAY_TIME);

            }, 1);

        }

        /// <summary>
        /// Called once when the tip timer expires; here it only writes a log line.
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
        /// canChoice gates clicks, arrow navigation and Enter alike.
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
        /// Resets a machine skeleton to its setup pose and clears all animation tracks, doing
        /// nothing if the skeleton has not been built yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Outcome of the single PK level, reported by the second NextGame call.
        /// </summary>
        private bool PKResult = false;
        /// <summary>
        /// When set, NextGame resumes the current level via RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer = false;
        /// <summary>
        /// tip enables the tip timer, doTip marks that the tip has already fired, and
        /// tipCurrentTime is the elapsed tip time.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0;
        /// <summary>
        /// Set by the first NextGame in PK mode so the following call reports the result instead of
        /// starting another level.
        /// </summary>
        bool playedPK = false;

        /// <summary>
        /// Buttons of the current level in A, B, C, D order; the first is the initial keyboard
        /// focus.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// Button currently focused or just pressed, set by clicks, arrows, HightLightTarget and
        /// SetDefaultInputObject.
        /// </summary>
        GameObject currentChoiceTarget;

        /// <summary>
        /// Cursor placed by HightLightTarget, or null after HideAllCursor.
        /// </summary>
        GameObject currentCursor;



        bool isPrologue = false;


        /// <summary>
        /// Machines of the current level, rebuilt by each StartGame.
        /// </summary>
        List<GameObject> machines;

        public GameObject Table1Machine1;

        public GameObject Table1Machine2;

        public GameObject ti1xian1;
        public GameObject ti1xian2;
        public GameObject ti1xian3;


        /// <summary>
        /// Each button needs OFF and ON children and a SkeletonGraphic with a "ruchang" animation;
        /// its OFF child needs a BoneFollowerGraphic.
        /// </summary>
        public GameObject Table1ButtonA;
        public GameObject Table1ButtonB;

        /// <summary>
        /// The three route line images of the current level; only the chosen one is shown.
        /// </summary>
        List<GameObject> xians;

        /// <summary>
        /// Chosen route index 0..2, or -1 before the first level.
        /// </summary>
        int activeID = -1;

        Dictionary<GameObject, GameObject> onOffMap;

        Dictionary<GameObject, GameObject> offOnMap;

        /// <summary>
        /// Required press order for the chosen route, indexed by step.
        /// </summary>
        List<GameObject> answerList;

        /// <summary>
        /// Current step, an index into answerList and machines.
        /// </summary>
        int gamePorgress = 0;

        /// <summary>
        /// Route number 1..3, equal to activeID + 1, used as the tens digit of the lineIDmap key.
        /// </summary>
        int roteID = 0;


        public GameObject Table2Machine1;

        public GameObject Table2Machine2;

        public GameObject Table2Machine3;
        public GameObject ti2xian1;
        public GameObject ti2xian2;
        public GameObject ti2xian3;


        public GameObject Table2ButtonA;
        public GameObject Table2ButtonB;
        public GameObject Table2ButtonC;



        public GameObject Table3Machine1;

        public GameObject Table3Machine2;

        public GameObject Table3Machine3;
        public GameObject Table3Machine4;
        public GameObject ti3xian1;
        public GameObject ti3xian2;
        public GameObject ti3xian3;

        public GameObject Table3ButtonA;
        public GameObject Table3ButtonB;
        public GameObject Table3ButtonC;
        public GameObject Table3ButtonD;


        /// <summary>
        /// Enables the 10 s intro replay in Update; the StartGame stages and OnAnswerCorrect turn
        /// it off.
        /// </summary>
        bool isReIntroduce = false;

        float reIntroduceTime = 0;


        /// <summary>
        /// 是否开始游戏
        /// </summary>
        private bool isGameStart = false;

        /// <summary>
        /// 是否可以选择
        /// </summary>
        private bool canChoice = false;

        #endregion
        # region PK模式相关
        /// <summary>
        /// 当前是第几轮PK
        /// </summary>
        private int pkRound = 1;
        /// <summary>
        /// 是否是PK模式
        /// </summary>
        private bool isPKModel = false;

        /// <summary>
        /// 判断当前是否是PK模式，是则记录当前PK轮次
        /// </summary>
        /// <returns></returns>
        private bool IsPKMode()
        {
            // Only Pk mode returns true, and it also stores the round index from PkQuestionMgr in
            // pkRound. Review, DayTask, DayTaskRestart and every other mode return false.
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

        #endregion PK模式相关

        #region delay
        /// <summary>
        /// 储存node节点位置
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        #endregion

        #region 输入检测
        /// <summary>
        /// Layer that arrow navigation searches; -1 until SetDefaultInputObject finds the focused
        /// object in some layer.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Keyboard targets grouped by layer number; each level's button stage recreates it and
        /// puts all of its buttons in layer 1.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Half-angle in degrees of the cone around the arrow direction that GetNextInputObject
        /// searches.
        /// </summary>
        float angleOfCheck = 60f;

        /// <summary>
        /// Object that navigation measures from; updated by clicks, arrows and
        /// SetDefaultInputObject.
        /// </summary>
        GameObject lastCheck;

 

        /// <summary>
        /// Drops every layer and target; the StartGame stages call it before adding the new
        /// buttons.
        /// </summary>
        private void InitLayerChecks()
        {
            this.inputLayerChecks = new Dictionary<int, List<GameObject>>();

        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer = 1)
        {
            foreach (var item in gameObjects)
            {
                this.AddCheckTarget(item, layer);
            }
        }

        /// <summary>
        /// Creates the layer list on first use and skips an object already present in that layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer = 1)
        {
            if (!this.inputLayerChecks.ContainsKey(layer))
            {
                this.inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var targetList = this.inputLayerChecks[layer];

            if (!targetList.Contains(gameObject))
                this.inputLayerChecks[layer].Add(gameObject);
        }

        /// <summary>
        /// Removes the object only from the first layer that holds it; the loop ends right after
        /// the removal.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var key in this.inputLayerChecks.Keys)
            {
                if (this.inputLayerChecks[key].Contains(gameObject))
                {
                    this.inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// Sum of absolute components, e.g. (3,-4,0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component, e.g. (3,-4,0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Returns the extreme target of a layer for an axis direction: right gives the largest x,
        /// left the smallest x, up the smallest y and down the largest y. Ties keep the earliest
        /// entry, and any other direction returns null. The layer must exist and hold at least one
        /// object, since targets[0] is read first.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var targets = this.inputLayerChecks[layerID];


            if (dir == Vector3.right)
            {
                var curX = targets[0].transform.position.x;
                var ret = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    var x = targets[i].transform.position.x;
                    if (x > curX)
                    {
                        curX = x;
                        ret = targets[i];
                    }
                }
                return ret;
            }
            else if (dir == Vector3.left)
            {
                var curX = targets[0].transform.position.x;
                var ret = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    var x = targets[i].transform.position.x;
                    if (x < curX)
                    {
                        curX = x;
                        ret = targets[i];
                    }
                }
                return ret;

            }
            else if (dir == Vector3.up)
            {
                var curY = targets[0].transform.position.y;
                var ret = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    var y = targets[i].transform.position.y;
                    if (y < curY)
                    {
                        curY = y;
                        ret = targets[i];
                    }
                }
                return ret;
            }
            else if (dir == Vector3.down)
            {
                var curY = targets[0].transform.position.y;
                var ret = targets[0];
                for (int i = 0; i < targets.Count; i++)
                {
                    var y = targets[i].transform.position.y;
                    if (y > curY)
                    {
                        curY = y;
                        ret = targets[i];
                    }
                }
                return ret;
            }
            return null;
        }






        /// <summary>
        /// Returns the target nearest to lastCheck by Chebyshev distance, skipping lastCheck
        /// itself, or null when the current layer holds a single object. From (0,0), candidates at
        /// (30,-40) and (50,10) score 40 and 50, so the first wins.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var targetList = this.inputLayerChecks[this.currentLayer];

            float minDistance = float.MaxValue;

            GameObject ret = null;
            if (targetList.Count == 1)
            {
                ret = null;
            }
            else
            {
                foreach (var item in targetList)
                {
                    if (item != this.lastCheck)
                    {
                        var dir = item.transform.position - lastCheck.transform.position;
                        var dis = this.ChebyshevDistance(dir);
                        if (dis < minDistance)
                        {
                            minDistance = dis;
                            ret = item;

                        }
                    }


                }
            }

            return ret;
        }

        /// <summary>
        /// The first layer containing g becomes currentLayer and g becomes lastCheck.
        /// currentChoiceTarget is set even when g is in no layer, and then lastCheck and
        /// currentLayer keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var key in this.inputLayerChecks.Keys)
            {
                if (this.inputLayerChecks[key].Contains(g))
                {
                    this.lastCheck = g;
                    this.currentLayer = key;
                    break;
                }
            }
            this.currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves focus to the nearest other target, highlights it, and removes the passed object
        /// from its layer so it cannot be focused again. When no target is found,
        /// currentChoiceTarget becomes null and nothing else changes.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {


            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                this.lastCheck = currentChoiceTarget;
                this.HightLightTarget(lastCheck);
                this.RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }


        /// <summary>
        /// Returns the object in layer 1 closest to center by squared distance. If center is itself
        /// in layer 1 it is returned, with distance 0. An empty layer gives null.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            var centerPosition = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject ret = null;
            var layerCheckList = this.inputLayerChecks[1];

            foreach (var item in layerCheckList)
            {
                float distance = Vector3.SqrMagnitude(centerPosition - item.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    ret = item;
                }
            }

            return ret;
        }

        /// <summary>
        /// Picks the closest target whose direction from lastCheck lies within angleOfCheck of the
        /// input direction, makes it lastCheck and returns it. If none qualifies, lastCheck is
        /// returned unchanged.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            var layerCheckList = this.inputLayerChecks[this.currentLayer];
            // radian holds cos 60° = 0.5, and a target qualifies when the dot product of the unit
            // vectors exceeds it. From (0,0) with Right pressed, a target at (100,50) scores 0.894
            // and qualifies; one at (50,100) scores 0.447 and does not.
            var radian = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minDistance = float.MaxValue;

            GameObject ret = null;
            foreach (var item in layerCheckList)
            {
                if (item != this.lastCheck)
                {

                    var targetDirection = item.transform.position - this.lastCheck.transform.position;
                    var normalizedTargetDirection = Vector3.Normalize(targetDirection);
                    var dot = Vector3.Dot(normalizedTargetDirection, inputDirection);
                    if (dot > radian)
                    {
                        // 检查距离
                        var distance = Vector3.SqrMagnitude(targetDirection);
                        // Among qualifying targets the smallest squared distance wins, which gives
                        // the same order as true distance without a square root.
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            ret = item;
                        }
                    }
                }

            }


            if (ret != null)
            {

                this.lastCheck = ret;
            }


            return this.lastCheck;

        }
        #endregion
        #region delegate

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }
        /// <summary>
        /// The same shader reset as SetDefaultShader, applied to each object in the list.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
        }

        #endregion

        #region 组件方法
        /// <summary>
        /// 延时显示物体 并且附带动画效果 挪动位置到动画结束位置，然后执行动画 这种显示物体方法在执行之后会删除延时组件
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // The first local position seen for g is stored and passed on every later call, so
            // later calls use that position even if g has moved. A new DelayPlayer component is
            // added to g on each call.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer p = g.AddComponent<DelayPlayer>();
            p.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// 延时显示物体 并且附带动画效果 同时不挪动位置 这种显示物体方法在执行之后会删除延时组件
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Adds a DelayPlayer to g and passes the action on without storing any position.
            DelayPlayer p = g.AddComponent<DelayPlayer>();
            p.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// 添加延时组件并且设置延时功能之后返回动画组件
        /// </summary>
        /// <param name="action"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Adds a new DelayPlayer to this panel's object on each call, separate from
            // SDelayPlayer.
            DelayPlayer d = this.gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // DOTween.KillAll stops every running tween, not only this panel's, including
            // OnChoiceGame1 line tweens whose completion callbacks would otherwise still run.
            DOTween.KillAll();

            //清除所有监听事件
            OtherEx.Clear();
            //移除暂时事件
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }
        #endregion
    }
}
