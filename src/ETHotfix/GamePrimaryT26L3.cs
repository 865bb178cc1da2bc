using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Solraro;
using LitJson;

namespace ETHotfix
{
    /// <summary>
    /// Several members used below, such as isPause, GetPause, isTips, timerCount, currectCount,
    /// errorCount, RegisterGetPauseEvent and GameOverSendScore, come from GameBasePanel rather than
    /// from this class.
    /// </summary>
    public class GamePrimaryT26L3 : GameBasePanel
    {
        /// <summary>
        /// Clip names handed to SoundMgr: the name clip plays once in ShowTitle, and the
        /// introduction clip is started by PlaySoundDetal and stopped by StopSoundDetal under the
        /// same name.
        /// </summary>
        string gamePrimaryNameString = "GamePrimaryNameT26L3";
        string gameIntroduceString = "PrimaryIntroduceT26L3";
        /// <summary>
        /// Seconds the player may stay idle, counted in Update while tip is on and doTip is off,
        /// before DoTipContent starts the hint pulse.
        /// </summary>
        float tipMaxTime = 20;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// Timer queue behind every DelayDo in this class; Start replaces it, Update ticks it only
        /// while the game is not paused, and OnDestroy stops all of its pending states.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        /// <summary>
        /// Templates cloned by InitObjs for the three vehicle kinds; clones are created under the
        /// template's own parent, and only the clones are positioned, scaled and animated.
        /// </summary>
        public GameObject feiji1;
        public GameObject huoche1;
        public GameObject xiaoqiche1;
        public GameObject huochePreset;
        public GameObject xiaoqichePreset;


        List<Vector3> leftRelaPositions2;
        List<Vector3> leftRelaPositions3;

        List<Vector3> rightRelaPositions2;
        List<Vector3> rightRelaPositions3;

        /// <summary>
        /// Local slot positions inside the three containers, one list per container and per vehicle
        /// count; the suffix is the count, and each list holds exactly that many entries stacked
        /// upward in one column at x -349, 0 or 347, matching fanyingduiPositions.
        /// </summary>
        List<Vector3> reactor1Positions3;
        List<Vector3> reactor2Positions3;
        List<Vector3> reactor3Positions3;

        List<Vector3> reactor1Positions4;
        List<Vector3> reactor2Positions4;
        List<Vector3> reactor3Positions4;

        List<Vector3> reactor1Positions5;
        List<Vector3> reactor2Positions5;
        List<Vector3> reactor3Positions5;




        /// <summary>
        /// Local positions of the three containers from left to right; the container with ID 1
        /// always goes to index 0, ID 2 to index 1 and ID 3 to index 2.
        /// </summary>
        List<Vector3> fanyingduiPositions;

        public GameObject unMoveableFeiji;
        public GameObject unMoveableHuoche;

        /// <summary>
        /// Particle effects started 0.3 seconds after the containers appear and stopped by
        /// DoGameFadeOut.
        /// </summary>
        public GameObject guang1;
        public GameObject guang2;
        public GameObject guang3;
        /// <summary>
        /// Containers used in levels 1 and 2; level 3 uses cheng, lv and lan2 instead and pushes
        /// these three out of view.
        /// </summary>
        public GameObject hong;
        public GameObject lan;
        public GameObject zi;
        public GameObject cheng;
        public GameObject lv;
        public GameObject lan2;

        /// <summary>
        /// Question board that starts each level at local y -455 and tweens up to -282; after a
        /// correct answer in levels 1 and 2 it tweens down to -488. ti1 to ti3 are the per-level
        /// contents, and each StartGame leaves exactly one of them active.
        /// </summary>
        public GameObject tiban;

        public GameObject ti1;
        public GameObject ti2;
        public GameObject ti3;




        int maxNumber = 20;
        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches in; 60 degrees gives a
        /// cosine threshold of 0.5.
        /// </summary>
        float angleOfCheck = 60;






        Canvas canvas;


        /// <summary>
        /// Kept in a field because the same delegate instance is handed to RegisterGetPauseEvent in
        /// Start.
        /// </summary>
        Action<bool> onpauseEvent;


        /// <summary>
        /// Effect reparented under the chosen container on a correct answer and hidden again one
        /// second later.
        /// </summary>
        public GameObject huidazhengqueTexiao;

        /// <summary>
        /// Current level, 1 to 3. Outside PK mode NextGame increments it from 0 and a value of 4
        /// ends the session; in PK mode it is set directly from pkRound.
        /// </summary>
        int gameLayer;

        string introduceString = string.Empty;

        /// <summary>
        /// PKResult holds the outcome of the single PK level. ReAnswer, when true, makes NextGame
        /// restart the current level instead of advancing. playedPK marks that the PK level has
        /// already been started, so the next NextGame call reports the result instead.
        /// </summary>
        bool PKResult;
        bool ReAnswer;
        bool playedPK;

        /// <summary>
        /// The three selectable containers of the current level in ID order 1, 2, 3; DoTipContent
        /// relies on this order to map a list index onto tempList1 to tempList3.
        /// </summary>
        List<GameObject> toShowList;
        GameObject currentChoiceTarget;

        /// <summary>
        /// Point totals of containers 1 to 3, copied from the rolled values in the same delayed
        /// step that calls AfterGameInit. The roll keeps the three totals pairwise different, so
        /// exactly one is strictly largest.
        /// </summary>
        int number1;
        int number2;
        int number3;

        /// <summary>
        /// Points per vehicle kind for the current level: 4/2/1 in level 1, 6/2/1 in level 2 and
        /// 7/3/1 in level 3.
        /// </summary>
        int feijiValue;
        int huocheValue;
        int qicheValue;

        /// <summary>
        /// Vehicle clones spawned into containers 1, 2 and 3; they are animated on answers and
        /// destroyed by DoGameFadeOut.
        /// </summary>
        List<GameObject> tempList1;
        List<GameObject> tempList2;
        List<GameObject> tempList3;

        /// <summary>
        /// Maps each container of the current level to its ID 1 to 3, linking it to number1 to
        /// number3 and tempList1 to tempList3; it is rebuilt at every level start.
        /// </summary>
        Dictionary<GameObject, int> choiceObjIDMap;

        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
        }

        string choiceObjectString = "T7L4ChoiceItem";

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }
        

        /// <summary>
        /// Walks up from this object's parent until the first ancestor with a Canvas component,
        /// then caches that canvas so later calls skip the walk.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform tran = gameObject.transform.parent;
                while(true)
                {
                    if(tran.GetComponent<Canvas>()!=null)
                    {
                        break;
                    }

                    tran = tran.transform.parent;
                }

                canvas = tran.GetComponent<Canvas>();
                return canvas;
            }

            return canvas;
        }


        /// <summary>
        /// Sizes a RectTransform to the whole screen in canvas units; for example a 1920x1080
        /// screen with a scaleFactor of 2 gives a sizeDelta of 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rect = g.GetComponent<RectTransform>();

            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Order matters here: the pause handler is registered and the shaders and position tables
        /// are prepared before base.Start, and IsPKMode must run before ShowTitle because NextGame
        /// later reads isPKModel and pkRound.
        /// </summary>
        protected override void Start()
        {
            // Clears bit 11 of the culling mask (value 2048), so the main camera stops drawing
            // objects on layer 11.
            Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << 11);

            SDelayPlayer = new STimeStateTracker();


            // Parks the question board at its hidden height before the first level tweens it up.
            tiban.transform.localPosition = new Vector3(0, -455, 0);

            // Accessing renderer.material gives each renderer its own material instance, so these
            // shader swaps do not change the shared material asset.
            Renderer[] renderers = guang1.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.material.shader = Shader.Find("Particles/Additive MASK");
            }

            renderers = guang2.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.material.shader = Shader.Find("Particles/Additive MASK");
            }

            renderers = guang3.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.material.shader = Shader.Find("Particles/Additive MASK");
            }


            renderers = huidazhengqueTexiao.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.material.shader = Shader.Find("Particles/Additive MASK");
            }


            // Container x positions line up with the reactor slot columns below, so spawned
            // vehicles stack directly over their container.
            fanyingduiPositions = new List<Vector3>();
            fanyingduiPositions.Add(new Vector3(-349f, -59f, 0));
            fanyingduiPositions.Add(new Vector3(0f, -59f, 0));
            fanyingduiPositions.Add(new Vector3(347, -59f, 0));


            leftRelaPositions2 = new List<Vector3>();
            leftRelaPositions2.Add(new Vector3(-240f, 0f, -30f));
            leftRelaPositions2.Add(new Vector3(-108f, 0f, -30f));




            leftRelaPositions3 = new List<Vector3>();
            leftRelaPositions3.Add(new Vector3(-263f, 0f, -30f));
            leftRelaPositions3.Add(new Vector3(-154f, 0f, -30f));
            leftRelaPositions3.Add(new Vector3(-55f, 0f, -30f));






            rightRelaPositions2 = new List<Vector3>();
            rightRelaPositions2.Add(new Vector3(372f, 0f, -30f));
            rightRelaPositions2.Add(new Vector3(494f, 0f, -30f));




            rightRelaPositions3 = new List<Vector3>();
            rightRelaPositions3.Add(new Vector3(328.7f, 0f, -30f));
            rightRelaPositions3.Add(new Vector3(437.7f, 0f, -30f));
            rightRelaPositions3.Add(new Vector3(536.7f, 0f, -30f));








            reactor1Positions3 = new List<Vector3>();
            reactor1Positions3.Add(new Vector3(-349f, 76f, -30f));
            reactor1Positions3.Add(new Vector3(-349f, 175f, -30f));
            reactor1Positions3.Add(new Vector3(-349f, 276f, -30f));


            reactor2Positions3 = new List<Vector3>();
            reactor2Positions3.Add(new Vector3(0f, 76f, -30f));
            reactor2Positions3.Add(new Vector3(0f, 175f, -30f));
            reactor2Positions3.Add(new Vector3(0f, 276f, -30f));


            reactor3Positions3 = new List<Vector3>();
            reactor3Positions3.Add(new Vector3(347f, 76f, -30f));
            reactor3Positions3.Add(new Vector3(347f, 175f, -30f));
            reactor3Positions3.Add(new Vector3(347f, 276f, -30f));







            // Four- and five-vehicle stacks use tighter vertical spacing than the three-vehicle
            // one, and InitObjs also shrinks those vehicles to 0.9 and 0.7 scale so they fit.
            reactor1Positions4 = new List<Vector3>();
            reactor1Positions4.Add(new Vector3(-349f, -2f, -30f));
            reactor1Positions4.Add(new Vector3(-349f, 100f, -30f));
            reactor1Positions4.Add(new Vector3(-349f, 201f, -30f));
            reactor1Positions4.Add(new Vector3(-349f, 292f, -30f));


            reactor2Positions4 = new List<Vector3>();
            reactor2Positions4.Add(new Vector3(0f, -2f, -30f));
            reactor2Positions4.Add(new Vector3(0f, 100f, -30f));
            reactor2Positions4.Add(new Vector3(0f, 201f, -30f));
            reactor2Positions4.Add(new Vector3(0f, 292f, -30f));


            reactor3Positions4 = new List<Vector3>();
            reactor3Positions4.Add(new Vector3(347f, -2f, -30f));
            reactor3Positions4.Add(new Vector3(347f, 100f, -30f));
            reactor3Positions4.Add(new Vector3(347f, 201f, -30f));
            reactor3Positions4.Add(new Vector3(347f, 292f, -30f));








            reactor1Positions5 = new List<Vector3>();
            reactor1Positions5.Add(new Vector3(-349f, -13f, -30f));
            reactor1Positions5.Add(new Vector3(-349f, 65f, -30f));
            reactor1Positions5.Add(new Vector3(-349f, 142f, -30f));
            reactor1Positions5.Add(new Vector3(-349f, 220f, -30f));
            reactor1Positions5.Add(new Vector3(-349f, 299f, -30f));



            reactor2Positions5 = new List<Vector3>();
            reactor2Positions5.Add(new Vector3(0f, -13f, -30f));
            reactor2Positions5.Add(new Vector3(0f, 65f, -30f));
            reactor2Positions5.Add(new Vector3(0f, 142f, -30f));
            reactor2Positions5.Add(new Vector3(0f, 220f, -30f));
            reactor2Positions5.Add(new Vector3(0f, 299f, -30f));



            reactor3Positions5 = new List<Vector3>();
            reactor3Positions5.Add(new Vector3(347f, -13f, -30f));
            reactor3Positions5.Add(new Vector3(347f, 65f, -30f));
            reactor3Positions5.Add(new Vector3(347f, 142f, -30f));
            reactor3Positions5.Add(new Vector3(347f, 220f, -30f));
            reactor3Positions5.Add(new Vector3(347f, 299f, -30f));





            // Gives the question contents of all three levels a cutout shader up front, since
            // StartGame only toggles which one is active.
            MeshRenderer[] meshrenders = ti1.GetComponentsInChildren<MeshRenderer>();
            foreach (var renderer in meshrenders)
            {
                renderer.material.shader = Shader.Find("Unlit/Transparent Cutout");
            }


            meshrenders = ti2.GetComponentsInChildren<MeshRenderer>();
            foreach (var renderer in meshrenders)
            {
                renderer.material.shader = Shader.Find("Unlit/Transparent Cutout");
            }

            meshrenders = ti3.GetComponentsInChildren<MeshRenderer>();
            foreach (var renderer in meshrenders)
            {
                renderer.material.shader = Shader.Find("Unlit/Transparent Cutout");
            }




            // The templates get the shader before any cloning, so every clone made from them in
            // InitObjs inherits it.
            feiji1.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            huoche1.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            xiaoqiche1.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            unMoveableFeiji.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            unMoveableHuoche.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            huochePreset.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");
            xiaoqichePreset.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent Cutout");


            // Only logs when particleArea lacks MaskArea2; setup continues either way.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }


            // The correct and wrong marks inside ox_spine get their own drawing shaders;
            // OnAnswerCorrect and OnAnswerError later play the dui and cuo animator states on the
            // same object.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");


            // Pause handler: both branches clear culling bit 11, and time scale is set to 0 while
            // paused and back to 1 when resumed, which also stops DOTween tweens that run on
            // scaled time.
            onpauseEvent = (bool ispause) =>
            {
                if (ispause)
                {
                    Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << 11);
                    UnityEngine.Time.timeScale = 0;
                }
                else
                {
                    Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << 11);
                    UnityEngine.Time.timeScale = 1;
                }
            };
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();

            // Keeps the prologue guards in Update and in the click handler open, so input and
            // timers work from the first level.
            isPrologue = false;

            // Creates the selection dictionary before any level adds targets; each StartGame
            // recreates it again.
            InitLayerChecks();

            // IsPKMode also stores pkRound as a side effect, which NextGame uses to choose the
            // level.
            isPKModel = IsPKMode();


            if (isPKModel)
            {
                // PK mode uses a child camera named Camera with an orthographic size of 3.7.
                GameObject Camaera = gameObject.transform.Find("Camera").gameObject;
                Camaera.GetComponent<Camera>().orthographicSize = 3.7f;
            }


            ShowTitle();
        }


        /// <summary>
        /// Restores a Spine SkeletonGraphic to the premultiplied-alpha shader.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }



        /// <summary>
        /// Shows the title and plays the background music and name clip; after four seconds the
        /// title is swapped for the game content and the first NextGame call starts play.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);


            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4);
        }


        /// <summary>
        /// Key into inputLayerChecks for keyboard navigation; it stays -1 until
        /// SetDefaultInputObject finds a layer containing its target.
        /// </summary>
        private int currentLayer = -1;

        public void InitAllGameStates()
        {
        }

        bool isPrologue = false;
        bool playPrologue = true;
        bool isReIntroduce;
        float reIntroduceTime;
        bool isGameStart = false;


        List<DG.Tweening.Tweener> tweens;

        /// <summary>
        /// Central step between rounds. A pending ReAnswer restarts the current level; in PK mode
        /// the first call starts the level numbered by pkRound (any value other than 1 or 2 means
        /// level 3) and the second reports win or lose; otherwise gameLayer advances and a value
        /// past 3 ends the session.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Clears the idle timer so a hint is not carried over from the previous round.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // Returns early so gameLayer is not advanced when the current level is replayed.
            if (ReAnswer)
            {
                RestartGame();

                return;
            }

            ///pk模式
            if (isPKModel)
            {
                // Setting playedPK before starting the level makes the following NextGame call,
                // from either answer handler, report the result.
                if (!playedPK)
                {
                    playedPK = true;
                    ///第一轮pk
                    if (pkRound == 1)
                    {
                        // ReTip turns the hint timer on here, but the StartGame method called next
                        // runs PauseTip again, so the timer really starts with AfterGameInit.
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
            ///非pk模式,游戏回顾或者每日任务
            else
            {
                // gameLayer starts at 0, so the first call gives level 1 and the fourth call,
                // after level 3, reaches GameOverSendScore.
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
        }


        /// <summary>
        /// Replays the current level without regenerating it: the introduction restarts, input
        /// reopens, the hint timer restarts and AfterGameInit keeps the current selection because
        /// continueGame is true.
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
        /// Moves the single cursor onto the target, records the target as the current choice and
        /// restarts the cursor animation; playEffectChoice adds the confirm sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }


            currentCursor = cursor1;


            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;

            // Moving the target to the last sibling makes the UI draw it above its siblings.
            defaultTarget.transform.SetAsLastSibling();


            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            // Offsets the cursor 100 units right and 100 down in local space from the target's
            // centre.
            currentCursor.transform.localPosition = currentCursor.transform.localPosition + new Vector3(100, -100, 0);
        }

        public void DoGameProgress()
        {
        }

        float tipCurrentTime=0;

        Dictionary<GameObject, GameObject> remapCursor; 
        GameObject currentCursor;

        /// <summary>
        /// Final step of level setup, called 1.5 seconds after a StartGame call or from
        /// RestartGame: restarts the hint timer, points keyboard navigation and the cursor at a
        /// default target and only then opens input. A fresh level defaults to the first container;
        /// a continued one keeps currentChoiceTarget.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();


            // The three level branches are identical; a gameLayer outside 1 to 3 skips the
            // highlight but still reaches SetCanChoice.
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
        /// Shuffles objects between their current world positions: the list is drawn empty at
        /// random into toShowList, then the original positions are handed out in their old order.
        /// With A, B, C at p0, p1, p2 and a draw order of B, C, A, B ends at p0, C at p1 and A at
        /// p2. The caller's list is left empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positions = new List<Vector3>();

            foreach (var g in gameObjects)
            {
                positions.Add(g.transform.position);
            }


            toShowList = new List<GameObject>();

            // Each pass picks one of the c objects still left, so every ordering is possible.
            for (int c = gameObjects.Count; c > 0; c--)
            {
                int rand = UnityEngine.Random.Range(0, c);
                toShowList.Add(gameObjects[rand]);
                gameObjects.RemoveAt(rand);
            }


            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }
        }

        /// <summary>
        /// Hooks a click handler onto the child named area of a container. A click is ignored while
        /// paused, while input is closed or during the prologue; otherwise it selects and
        /// highlights the container, closes input and judges it 0.2 seconds later.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            g.transform.Find("area").gameObject.AddClickEvent().OnClick(() =>
            {
                if (isPause||!canChoice)
                {
                    return;
                }

                if (isPrologue)
                {
                    return;
                }

                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g);

                // Input is closed before the delayed judgement so a second click or Enter cannot
                // judge twice.
                SetCannotChoice();

                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(g);
                }, 0.2f);
            });
        }


        private void prologue()
        {
        }

        #region 第一关
        /// <summary>
        /// Fills one container's slots in order: the first N1 slots get planes, the next M1 get
        /// trains, and every remaining slot gets a car, so the car count follows from the slot
        /// count rather than from L1. Each clone plays its entry animation and cross-fades into a
        /// looping spin after half a second.
        /// </summary>
        public void InitObjs(List<GameObject> tempList1, List<Vector3> reactor1Positions, int N1, int M1, int L1)
        {
            #region 反应器1

            for (int i = 0; i < reactor1Positions.Count; i++)
            {
                if (N1 > 0)
                {
                    N1--;
                    GameObject feiji = GameObject.Instantiate(feiji1, feiji1.transform.parent);
                    feiji.transform.localPosition = reactor1Positions[i];

                    // Slot count decides the scale: 3 keeps the template scale, 4 uses 0.9 and 5
                    // uses 0.7.
                    if (reactor1Positions.Count == 4)
                    {
                        feiji.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    }
                    else if (reactor1Positions.Count == 5)
                    {
                        feiji.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }


                    // The spin clip started half a second later is the one OnChoiceGame1 speeds up
                    // or interrupts, and DoTipContent pulses these clones.
                    feiji.GetComponentInChildren<Animation>().Play("ruchang");

                    SDelayPlayer.DelayDo(() =>
                    {
                        feiji.GetComponentInChildren<Animation>().CrossFade("xuanzhuan", 0.5f);
                    }, 0.5f);

                    tempList1.Add(feiji);
                }
                else if (M1 > 0)
                {
                    M1--;
                    GameObject huoche = GameObject.Instantiate(huoche1, huoche1.transform.parent);
                    huoche.transform.localPosition = reactor1Positions[i];
                    huoche.GetComponentInChildren<Animation>().Play("ruchang");

                    if (reactor1Positions.Count == 4)
                    {
                        huoche.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    }
                    else if (reactor1Positions.Count == 5)
                    {
                        huoche.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }

                    SDelayPlayer.DelayDo(() =>
                    {
                        huoche.GetComponentInChildren<Animation>().CrossFade("xuanzhuan", 0.5f);
                    }, 0.5f);

                    tempList1.Add(huoche);
                }
                else
                {
                    GameObject qiche = GameObject.Instantiate(xiaoqiche1, xiaoqiche1.transform.parent);
                    qiche.transform.localPosition = reactor1Positions[i];
                    qiche.GetComponentInChildren<Animation>().Play("ruchang");

                    if (reactor1Positions.Count == 4)
                    {
                        qiche.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    }
                    else if (reactor1Positions.Count == 5)
                    {
                        qiche.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    }

                    SDelayPlayer.DelayDo(() =>
                    {
                        qiche.GetComponentInChildren<Animation>().CrossFade("xuanzhuan", 0.5f);
                    }, 0.5f);

                    tempList1.Add(qiche);
                }
            }
            #endregion
        }

        /// <summary>
        /// Sets up level 1: slides the question board in, rolls three different vehicle mixes,
        /// places the three containers and their click handlers, then spawns vehicles after one
        /// second and opens input half a second after that.
        /// </summary>
        public void StartGame1()
        {
            Solraro.OtherEx.Clear();

            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);
            // Resets the board to its hidden height so the tween always starts from the same
            // place.
            tiban.transform.localPosition = new Vector3(0, -455, 0);

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L3TimukuangYidong", false);
            tiban.transform
                .DOLocalMove(new Vector3(0, -282, 0), 1)
                .SetEase(Ease.OutQuad)
               ;

            // Level 1 points: a plane is worth 4, a train 2 and a car 1.
            feijiValue = 4;
            huocheValue = 2;
            qicheValue = 1;

            #region 第一套物品,test1
            // Random.Range with ints excludes the upper bound, so N1 is 0 or 1 planes.
            int N1 = UnityEngine.Random.Range(0, 2);
            // M1 is 0 to 4 trains when there is no plane, but it is re-rolled to 0 or 1 when there
            // is one.
            int M1 = UnityEngine.Random.Range(0, 5 - N1); if (N1 > 0) { M1 = UnityEngine.Random.Range(0, 2); }
            // L1 is at most 5 - N1 - M1, so a container never holds more than five vehicles.
            int L1 = UnityEngine.Random.Range(0, 6 - N1 - M1);
            // Pads with cars up to three vehicles. Example: N1 0, M1 1, L1 0 gives 1 vehicle, so
            // L1 rises to 2, Value1 = 0*4 + 1*2 + 2*1 = 4 and num1 = 3.
            while (N1 + M1 + L1 < 3) { L1++; }
            int Value1 = N1 * feijiValue + M1 * huocheValue + L1 * qicheValue;
            int num1 = N1 + M1 + L1;
            #endregion

            #region 第二套物品,test2
            int N2 = 0;
            int M2 = 0;
            int L2 = 0;
            int Value2 = 0;
            // Re-rolls until the total differs from the first container's; for example totals of 5
            // and 5 are rejected and the whole mix is rolled again.
            while (true)
            {
                N2 = UnityEngine.Random.Range(0, 2);
                M2 = UnityEngine.Random.Range(0, 5 - N2); if (N2 > 0) { M2 = UnityEngine.Random.Range(0, 2); }
                L2 = UnityEngine.Random.Range(0, 6 - N2 - M2);
                while (N2 + M2 + L2 < 3) { L2++; }
                Value2 = N2 * feijiValue + M2 * huocheValue + L2 * qicheValue;
                if (Value2 != Value1)
                {
                    break;
                }
            }
            int num2 = N2 + M2 + L2;
            #endregion

            #region 第三套物品,test3
            int N3 = 0;
            int M3 = 0;
            int L3 = 0;
            int Value3 = 0;
            // The third mix must differ from both earlier totals, which leaves a unique strict
            // maximum for OnChoiceGame1 to find.
            while (true)
            {
                N3 = UnityEngine.Random.Range(0, 2);
                M3 = UnityEngine.Random.Range(0, 5 - N3); if (N3 > 0) { M3 = UnityEngine.Random.Range(0, 2); }
                L3 = UnityEngine.Random.Range(0, 6 - N3 - M3);
                while (N3 + M3 + L3 < 3) { L3++; }
                Value3 = N3 * feijiValue + M3 * huocheValue + L3 * qicheValue;
                if (Value3 != Value1 && Value3 != Value2)
                {
                    break;
                }
            }
            int num3 = N3 + M3 + L3;






            // num1 is always 3, 4 or 5 after the padding above, so the final else means exactly
            // five slots.
            List<Vector3> reactor1Positions = null;

            if (num1 == 3)
            {
                reactor1Positions = reactor1Positions3;
            }
            else if (num1 == 4)
            {
                reactor1Positions = reactor1Positions4;
            }
            else
            {
                reactor1Positions = reactor1Positions5;
            }




            List<Vector3> reactor2Positions = null;

            if (num2 == 3)
            {
                reactor2Positions = reactor2Positions3;
            }
            else if (num2 == 4)
            {
                reactor2Positions = reactor2Positions4;
            }
            else
            {
                reactor2Positions = reactor2Positions5;
            }



            List<Vector3> reactor3Positions = null;

            if (num3 == 3)
            {
                reactor3Positions = reactor3Positions3;
            }
            else if (num3 == 4)
            {
                reactor3Positions = reactor3Positions4;
            }
            else
            {
                reactor3Positions = reactor3Positions5;
            }

            #endregion


            SingletonMono<SoundMgr>.Instance.PlayClip("T26L3FanyingduiChuxian", false);
            // IDs 1 to 3 follow the left-to-right placement, tying each container to its total and
            // its vehicle list.
            choiceObjIDMap = new Dictionary<GameObject, int>();

            hong.transform.localPosition = fanyingduiPositions[0];
            hong.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            lan.transform.localPosition = fanyingduiPositions[1];
            lan.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            zi.transform.localPosition = fanyingduiPositions[2];
            zi.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            choiceObjIDMap.Add(hong, 1);
            choiceObjIDMap.Add(lan, 2);
            choiceObjIDMap.Add(zi, 3);

            // The glow particles start 0.3 seconds after the containers' entry animations.
            SDelayPlayer.DelayDo(() =>
            {
                guang1.SetActive(true);
                guang1.GetComponentInChildren<ParticleSystem>().Play(true);

                guang2.SetActive(true);
                guang2.GetComponentInChildren<ParticleSystem>().Play(true);

                guang3.SetActive(true);
                guang3.GetComponentInChildren<ParticleSystem>().Play(true);
            }, 0.3f);






            // Rebuilds navigation with just this level's three containers on layer 1.
            InitLayerChecks();
            toShowList = new List<GameObject> { hong, lan, zi };
            foreach (var g in toShowList)
            {
                // Containers are reused between levels 1 and 2; DoGameFadeOut removes the earlier
                // click events before the next level adds new ones.
                AddClickEvent(g);
            }
            List<GameObject> tempList = new List<GameObject>();
            tempList.AddRange(toShowList.ToArray());
            AddCheckTargets(tempList, 1);


            // Points keyboard navigation at the left container before the vehicles even exist, so
            // currentLayer is valid as soon as input opens.
            SetDefaultInputObject(toShowList[0]);
            isReIntroduce = false;

            // Keeps the hint timer off until AfterGameInit restarts it.
            PauseTip();
            PlaySoundDetal();

            float delayShow = 1.0f;

            // Vehicle lists are created inside the delayed step, so they only hold the new level's
            // clones from one second in.
            SDelayPlayer.DelayDo(() =>
            {
                tempList1 = new List<GameObject>();
                InitObjs(tempList1, reactor1Positions, N1, M1, L1);

                tempList2 = new List<GameObject>();
                InitObjs(tempList2, reactor2Positions, N2, M2, L2);

                tempList3 = new List<GameObject>();
                InitObjs(tempList3, reactor3Positions, N3, M3, L3);

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L3JiaotongGongjuChuxian", false);
            }, delayShow);


            // Totals are stored together with the AfterGameInit call that opens input, so an
            // answer is judged against this level's values.
            SDelayPlayer.DelayDo(() =>
            {
                number1 = Value1;
                number2 = Value2;
                number3 = Value3;
                AfterGameInit(1);
            }, delayShow + 0.5f);
        }
        #endregion

        #region 第二关
        /// <summary>
        /// Level 2 repeats level 1's generation and layout with planes worth 6, on the same three
        /// containers placed again; unlike level 1 it plays no board or vehicle sounds itself.
        /// </summary>
        public void StartGame2()
        {
            Solraro.OtherEx.Clear();

            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);
            tiban.transform.localPosition = new Vector3(0, -455, 0);

            tiban.transform
                .DOLocalMove(new Vector3(0, -282, 0), 1)
                .SetEase(Ease.OutQuad)
               ;

            // Example: N1 1, M1 0, L1 4 gives five vehicles in reactor1Positions5 at scale 0.7 and
            // a total of 6 + 0 + 4 = 10.
            feijiValue = 6;
            huocheValue = 2;
            qicheValue = 1;

            #region 第一套物品,test1
            int N1 = UnityEngine.Random.Range(0, 2);
            int M1 = UnityEngine.Random.Range(0, 5 - N1); if (N1 > 0) { M1 = UnityEngine.Random.Range(0, 2); }
            int L1 = UnityEngine.Random.Range(0, 6 - N1 - M1);
            while (N1 + M1 + L1 < 3) { L1++; }
            int Value1 = N1 * feijiValue + M1 * huocheValue + L1 * qicheValue;
            int num1 = N1 + M1 + L1;
            #endregion

            #region 第二套物品,test2
            int N2 = 0;
            int M2 = 0;
            int L2 = 0;
            int Value2 = 0;
            while (true)
            {
                N2 = UnityEngine.Random.Range(0, 2);
                M2 = UnityEngine.Random.Range(0, 5 - N2); if (N2 > 0) { M2 = UnityEngine.Random.Range(0, 2); }
                L2 = UnityEngine.Random.Range(0, 6 - N2 - M2);
                while (N2 + M2 + L2 < 3) { L2++; }
                Value2 = N2 * feijiValue + M2 * huocheValue + L2 * qicheValue;
                if (Value2 != Value1)
                {
                    break;
                }
            }
            int num2 = N2 + M2 + L2;
            #endregion

            #region 第三套物品,test3
            int N3 = 0;
            int M3 = 0;
            int L3 = 0;
            int Value3 = 0;
            while (true)
            {
                N3 = UnityEngine.Random.Range(0, 2);
                M3 = UnityEngine.Random.Range(0, 5 - N3); if (N3 > 0) { M3 = UnityEngine.Random.Range(0, 2); }
                L3 = UnityEngine.Random.Range(0, 6 - N3 - M3);
                while (N3 + M3 + L3 < 3) { L3++; }
                Value3 = N3 * feijiValue + M3 * huocheValue + L3 * qicheValue;
                if (Value3 != Value1 && Value3 != Value2)
                {
                    break;
                }
            }

            int num3 = N3 + M3 + L3;




            List<Vector3> reactor1Positions = null;

            if (num1 == 3)
            {
                reactor1Positions = reactor1Positions3;
            }
            else if (num1 == 4)
            {
                reactor1Positions = reactor1Positions4;
            }
            else
            {
                reactor1Positions = reactor1Positions5;
            }




            List<Vector3> reactor2Positions = null;

            if (num2 == 3)
            {
                reactor2Positions = reactor2Positions3;
            }
            else if (num2 == 4)
            {
                reactor2Positions = reactor2Positions4;
            }
            else
            {
                reactor2Positions = reactor2Positions5;
            }




            List<Vector3> reactor3Positions = null;

            if (num3 == 3)
            {
                reactor3Positions = reactor3Positions3;
            }
            else if (num3 == 4)
            {
                reactor3Positions = reactor3Positions4;
            }
            else
            {
                reactor3Positions = reactor3Positions5;
            }

            #endregion


            SingletonMono<SoundMgr>.Instance.PlayClip("T26L3FanyingduiChuxian", false);
            choiceObjIDMap = new Dictionary<GameObject, int>();



            hong.transform.localPosition = fanyingduiPositions[0];
            hong.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            lan.transform.localPosition = fanyingduiPositions[1];
            lan.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            zi.transform.localPosition = fanyingduiPositions[2];
            zi.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            choiceObjIDMap.Add(hong, 1);
            choiceObjIDMap.Add(lan, 2);
            choiceObjIDMap.Add(zi, 3);
            SDelayPlayer.DelayDo(() =>
            {
                guang1.SetActive(true);
                guang1.GetComponentInChildren<ParticleSystem>().Play(true);

                guang2.SetActive(true);
                guang2.GetComponentInChildren<ParticleSystem>().Play(true);

                guang3.SetActive(true);
                guang3.GetComponentInChildren<ParticleSystem>().Play(true);
            }, 0.3f);




            InitLayerChecks();
            toShowList = new List<GameObject> { hong, lan, zi };
            foreach (var g in toShowList)
            {
                AddClickEvent(g);
            }
            List<GameObject> tempList = new List<GameObject>();
            tempList.AddRange(toShowList.ToArray());
            AddCheckTargets(tempList, 1);


            SetDefaultInputObject(toShowList[0]);
            isReIntroduce = false;


            PauseTip();
            PlaySoundDetal();

            float delayShow = 1.0f;

            SDelayPlayer.DelayDo(() =>
            {
                tempList1 = new List<GameObject>();
                InitObjs(tempList1, reactor1Positions, N1, M1, L1);

                tempList2 = new List<GameObject>();
                InitObjs(tempList2, reactor2Positions, N2, M2, L2);

                tempList3 = new List<GameObject>();
                InitObjs(tempList3, reactor3Positions, N3, M3, L3);
            }, delayShow);

            SDelayPlayer.DelayDo(() =>
            {
                number1 = Value1;
                number2 = Value2;
                number3 = Value3;

                AfterGameInit(2);
            }, delayShow + 0.5f);
        }
        #endregion

        #region 第三关
        /// <summary>
        /// Level 3 uses the other three containers and values 7/3/1; otherwise generation, layout
        /// and timing match level 1.
        /// </summary>
        public void StartGame3()
        {
            // Pushes the level 1 and 2 containers to an x of float.MaxValue, far outside any
            // camera view, since they stay active.
            hong.transform.position = new Vector3(float.MaxValue, 0, 0);
            lan.transform.position = new Vector3(float.MaxValue, 0, 0);
            zi.transform.position = new Vector3(float.MaxValue, 0, 0);


            Solraro.OtherEx.Clear();

            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);
            tiban.transform.localPosition = new Vector3(0, -455, 0);

            tiban.transform
                .DOLocalMove(new Vector3(0, -282, 0), 1)
                .SetEase(Ease.OutQuad)
               ;

            // Example: N1 1, M1 1, L1 2 gives four vehicles at scale 0.9 and a total of 7 + 3 + 2
            // = 12.
            feijiValue = 7;
            huocheValue = 3;
            qicheValue = 1;

            #region 第一套物品,test1
            int N1 = UnityEngine.Random.Range(0, 2);
            int M1 = UnityEngine.Random.Range(0, 5 - N1); if (N1 > 0) { M1 = UnityEngine.Random.Range(0, 2); }
            int L1 = UnityEngine.Random.Range(0, 6 - N1 - M1);
            while (N1 + M1 + L1 < 3) { L1++; }
            int Value1 = N1 * feijiValue + M1 * huocheValue + L1 * qicheValue;
            int num1 = N1 + M1 + L1;
            #endregion

            #region 第二套物品,test2
            int N2 = 0;
            int M2 = 0;
            int L2 = 0;
            int Value2 = 0;
            while (true)
            {
                N2 = UnityEngine.Random.Range(0, 2);
                M2 = UnityEngine.Random.Range(0, 5 - N2); if (N2 > 0) { M2 = UnityEngine.Random.Range(0, 2); }
                L2 = UnityEngine.Random.Range(0, 6 - N2 - M2);
                while (N2 + M2 + L2 < 3) { L2++; }
                Value2 = N2 * feijiValue + M2 * huocheValue + L2 * qicheValue;
                if (Value2 != Value1)
                {
                    break;
                }
            }
            int num2 = N2 + M2 + L2;
            #endregion

            #region 第三套物品,test3
            int N3 = 0;
            int M3 = 0;
            int L3 = 0;
            int Value3 = 0;
            while (true)
            {
                N3 = UnityEngine.Random.Range(0, 2);
                M3 = UnityEngine.Random.Range(0, 5 - N3); if (N3 > 0) { M3 = UnityEngine.Random.Range(0, 2); }
                L3 = UnityEngine.Random.Range(0, 6 - N3 - M3);
                while (N3 + M3 + L3 < 3) { L3++; }
                Value3 = N3 * feijiValue + M3 * huocheValue + L3 * qicheValue;
                if (Value3 != Value1 && Value3 != Value2)
                {
                    break;
                }
            }
            int num3 = N3 + M3 + L3;





            List<Vector3> reactor1Positions = null;

            if (num1 == 3)
            {
                reactor1Positions = reactor1Positions3;
            }
            else if (num1 == 4)
            {
                reactor1Positions = reactor1Positions4;
            }
            else
            {
                reactor1Positions = reactor1Positions5;
            }




            List<Vector3> reactor2Positions = null;

            if (num2 == 3)
            {
                reactor2Positions = reactor2Positions3;
            }
            else if (num2 == 4)
            {
                reactor2Positions = reactor2Positions4;
            }
            else
            {
                reactor2Positions = reactor2Positions5;
            }




            List<Vector3> reactor3Positions = null;

            if (num3 == 3)
            {
                reactor3Positions = reactor3Positions3;
            }
            else if (num3 == 4)
            {
                reactor3Positions = reactor3Positions4;
            }
            else
            {
                reactor3Positions = reactor3Positions5;
            }

            #endregion



            SingletonMono<SoundMgr>.Instance.PlayClip("T26L3FanyingduiChuxian", false);
            choiceObjIDMap = new Dictionary<GameObject, int>();


            // The replacement containers take the same three slots and IDs, so OnChoiceGame1 and
            // DoTipContent need no level-specific handling.
            cheng.transform.localPosition = fanyingduiPositions[0];
            cheng.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            lv.transform.localPosition = fanyingduiPositions[1];
            lv.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            lan2.transform.localPosition = fanyingduiPositions[2];
            lan2.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            choiceObjIDMap.Add(cheng, 1);
            choiceObjIDMap.Add(lv, 2);
            choiceObjIDMap.Add(lan2, 3);
            SDelayPlayer.DelayDo(() =>
            {
                guang1.SetActive(true);
                guang1.GetComponentInChildren<ParticleSystem>().Play(true);

                guang2.SetActive(true);
                guang2.GetComponentInChildren<ParticleSystem>().Play(true);

                guang3.SetActive(true);
                guang3.GetComponentInChildren<ParticleSystem>().Play(true);
            }, 0.3f);



            InitLayerChecks();
            toShowList = new List<GameObject> { cheng, lv, lan2 };
            foreach (var g in toShowList)
            {
                AddClickEvent(g);
            }
            List<GameObject> tempList = new List<GameObject>();
            tempList.AddRange(toShowList.ToArray());
            AddCheckTargets(tempList, 1);

            SetDefaultInputObject(toShowList[0]);
            isReIntroduce = false;



            PauseTip();
            PlaySoundDetal();

            float delayShow = 1.0f;

            SDelayPlayer.DelayDo(() =>
            {
                tempList1 = new List<GameObject>();
                InitObjs(tempList1, reactor1Positions, N1, M1, L1);

                tempList2 = new List<GameObject>();
                InitObjs(tempList2, reactor2Positions, N2, M2, L2);

                tempList3 = new List<GameObject>();
                InitObjs(tempList3, reactor3Positions, N3, M3, L3);
            }, delayShow);

            SDelayPlayer.DelayDo(() =>
            {
                number1 = Value1;
                number2 = Value2;
                number3 = Value3;

                AfterGameInit(3);
            }, delayShow + 0.5f);
        }
        #endregion

        /// <summary>
        /// Per-frame driver: mirrors pause onto the cursor, advances delayed steps, counts play
        /// time and replays the introduction, reads arrow keys and Enter while input is open, and
        /// fires the idle hint.
        /// </summary>
        private void Update()
        {
            // While paused the method returns before SDelayPlayer.Update, so delayed steps, input
            // and the hint timer all freeze.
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
                    // Re-shows the cursor after a pause and also after HideAllCursor once
                    // HightLightTarget has assigned a cursor again.
                    if (currentCursor.activeSelf == false)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }



            // Only place the delay queue is ticked, so every DelayDo depends on Update running.
            SDelayPlayer.Update(Time.deltaTime);


            if (isPrologue)
            {
                return;
            }


            if (isGameStart)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;

                    // Subtracting 10 rather than resetting keeps the remainder, so a frame at
                    // 10.03 seconds leaves 0.03 and the repeat stays on a 10-second rhythm.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;

                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }


            // Arrow keys pressed in the same frame add up, so Up and Right together give the
            // diagonal (1, 1, 0), which GetNextInputObject normalises.
            if (canChoice)
            {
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
                    GameObject nextObject = GetNextInputObject(inputDirection);

                    // GetNextInputObject returns the previous selection when nothing lies in the
                    // pressed direction, so the cursor then stays put but the select sound still
                    // plays.
                    currentChoiceTarget = nextObject;


                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextObject);
                }


                // Enter judges the current selection at once, without the 0.2-second delay of a
                // click, and also stops the hint timer.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }
            }

            // A hint fires once per timer reset: doTip stays true until PauseTip, ReTip or
            // NextGame clears it, and the wait also requires the inherited isTips flag.
            if (tip)
            {
                if (!doTip)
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

        bool tip = false;
        bool doTip = false;

        /// <summary>
        /// Turns the hint timer off and zeroes it; StopTipContent only writes a log line.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;

            StopTipContent();
        }

        /// <summary>
        /// Restarts the hint countdown from zero and switches it on.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }



        /// <summary>
        /// Judges a choice: the container whose ID matches the strictly largest total is correct. A
        /// correct pick spins its vehicles three times faster and shows the effect, then calls
        /// OnAnswerCorrect one second later; a wrong pick plays the wrong-answer clip on that
        /// container's vehicles and reopens input 0.8 seconds later.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();


            // Defaults to 1 and only changes for a strict maximum; the distinct totals rolled in
            // StartGame ensure exactly one condition below holds.
            int maxId = 1;

            if (number1 > number2 && number1 > number3) { maxId = 1; }
            if (number2 > number1 && number2 > number3) { maxId = 2; }
            if (number3 > number1 && number3 > number2) { maxId = 3; }

            // The target must be one of the current level's containers, because the indexer throws
            // for a key the map does not hold.
            int choiceTargetID = choiceObjIDMap[currentChoiceTarget];


            if (maxId == choiceTargetID)
            {
                List<GameObject> testList = null;
                if (choiceTargetID == 1)
                {
                    testList = tempList1;
                }
                else if (choiceTargetID == 2)
                {
                    testList = tempList2;
                }
                else
                {
                    testList = tempList3;
                }
                // Iterating an Animation yields its AnimationState entries; only the spin state
                // gets speed 3.
                foreach (var g in testList)
                {
                    var hcAnim = g.GetComponentInChildren<Animation>();
                    foreach (AnimationState state in hcAnim)
                    {
                        if (state.name == "xuanzhuan")
                        {
                            state.speed = 3;
                        }
                    }
                }




                SingletonMono<SoundMgr>.Instance.PlayClip("T26L3ZhengqueLizi", false);
                // Reparenting places the effect relative to the chosen container, 67 units above
                // its pivot.
                huidazhengqueTexiao.transform.parent = currentChoiceTarget.transform;
                huidazhengqueTexiao.transform.localPosition = new Vector3(-1, 67, -144);
                huidazhengqueTexiao.SetActive(true);

                SDelayPlayer.DelayDo(() =>
                {
                    OnAnswerCorrect();
                    huidazhengqueTexiao.SetActive(false);
                },1);
            }
            else
            {
                List<GameObject> errorList = null;
                if (choiceTargetID == 1)
                {
                    errorList = tempList1;
                }
                else if (choiceTargetID == 2)
                {
                    errorList = tempList2;
                }
                else
                {
                    errorList = tempList3;
                }

                foreach(var g in errorList)
                {
                    var hcAnim = g.GetComponentInChildren<Animation>();
                    hcAnim.CrossFade("huidacuowu");
                }

                // After 0.8 seconds the vehicles cross-fade back to the spin and input reopens, so
                // outside PK mode the player can pick again within the same level.
                SDelayPlayer.DelayDo(() =>
                {
                    foreach (var g in errorList)
                    {
                        var hcAnim = g.GetComponentInChildren<Animation>();
                        hcAnim.CrossFade("xuanzhuan");
                    }
                    SetCanChoice();
                },0.8f);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Both handlers only close input.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        /// <summary>
        /// Clearing currentCursor stops Update from toggling it until HightLightTarget assigns it
        /// again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Handles a correct answer: stops the introduction, hides the cursor, records the result
        /// and shows the correct mark. After 1.5 seconds, outside PK mode and before level 3,
        /// DoGameFadeOut runs; NextGame follows 2.5 seconds after that, or 1 second after it on
        /// level 3.
        /// </summary>
        public void OnAnswerCorrect()
        {
            // The board slides out only between levels; after level 3 it stays.
            if (gameLayer < 3)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L3TimukuangYidong", false);
                tiban.transform
                .DOLocalMove(new Vector3(0, -455 - 33, 0), 1);

            }
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();

            // PK mode only stores the outcome for NextGame to report; otherwise the correct count
            // grows and any pending replay is cancelled.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }


            float delayShowDui = 0;
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, delayShowDui);

            float delayNextGame = 1.5f;

            // Worked timing outside PK mode: on level 1 fading starts at 1.5 seconds and NextGame
            // runs at 4.0 seconds; on level 3 there is no fade and NextGame runs at 2.5 seconds,
            // raising gameLayer to 4 and ending the session.
            SDelayPlayer.DelayDo(() =>
            {
                if ((gameLayer + 1) <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float delayTime = 2.5f;
                if (gameLayer == 3)
                {
                    delayTime = 1.0f;
                }

                SDelayPlayer.DelayDo(() =>
                 {
                     NextGame();
                 }, delayTime);

            }, delayShowDui + delayNextGame);
        }


        /// <summary>
        /// Clears the level: removes click handlers, stops the glow (hidden 0.3 seconds later),
        /// plays the vanish clip on every vehicle, then after one second destroys the vehicles and
        /// slides the containers down to local y -488.
        /// </summary>
        public void DoGameFadeOut()
        {
            foreach (var g in toShowList)
            {
                g.RemoveClickEvent();
            }

            // The current map and lists are captured in locals so the delayed step still acts on
            // this level's objects even if a new level has replaced the fields by then.
            Dictionary<GameObject, int> toFadeOutReactors = choiceObjIDMap;
            List<GameObject> todestroy1 = tempList1;
            List<GameObject> todestroy2 = tempList2;
            List<GameObject> todestroy3 = tempList3;

            guang1.GetComponentInChildren<ParticleSystem>().Stop(true);
            guang2.GetComponentInChildren<ParticleSystem>().Stop(true);
            guang3.GetComponentInChildren<ParticleSystem>().Stop(true);
            SDelayPlayer.DelayDo(() =>
            {
                guang1.SetActive(false);
                guang2.SetActive(false);
                guang3.SetActive(false);
            }, 0.3f);


            foreach (var g in tempList1)
            {
                g.GetComponentInChildren<Animation>().Play("xiaoshi");
            }
            foreach (var g in tempList2)
            {
                g.GetComponentInChildren<Animation>().Play("xiaoshi");
            }
            foreach (var g in tempList3)
            {
                g.GetComponentInChildren<Animation>().Play("xiaoshi");
            }

            SDelayPlayer.DelayDo(() =>
            {
                foreach (var g in todestroy1)
                {
                    GameObject.Destroy(g);
                }
                foreach (var g in todestroy2)
                {
                    GameObject.Destroy(g);
                }
                foreach (var g in todestroy3)
                {
                    GameObject.Destroy(g);
                }

                SingletonMono<SoundMgr>.Instance.PlayClip("T26L3FanyingduiTuichang", false);
                foreach (var g in toFadeOutReactors.Keys)
                {
                    g.transform.DOLocalMoveY(-455 - 33, 1);
                }
            }, 1);
        }

        /// <summary>
        /// Handles a wrong answer: stops the introduction, plays the error sound and shows the
        /// wrong mark. Outside PK mode it counts the error and sets ReAnswer, leaving the level
        /// open for another try; in PK mode it stores a loss and calls NextGame after two seconds.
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



            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float delayDoNextGame = 1;
            if (isPKModel)
            {
                delayDoNextGame = 2;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, delayDoNextGame);
            }
        }

        #region 关于提示的操作



        /// <summary>
        /// Pulses the vehicles of the correct container between scale 1 and 1.1 every 0.25 seconds
        /// in an endless yoyo loop, after killing the tweens of any earlier hint.
        /// </summary>
        private void DoTipContent()
        {
            if (tweens != null)
            {
                foreach (var t in tweens)
                {
                    t.Kill();
                }
            }
            tweens = new List<Tweener>();



            // The strict-maximum test matches OnChoiceGame1, so the hint always points at the
            // container that would be judged correct.
            for (int i = 0; i < toShowList.Count; i++)
            {
                int maxId = 1;

                if (number1 > number2 && number1 > number3) { maxId = 1; }
                if (number2 > number1 && number2 > number3) { maxId = 2; }
                if (number3 > number1 && number3 > number2) { maxId = 3; }

                int iId = choiceObjIDMap[toShowList[i]];
                if (maxId == iId)
                {
                    List<GameObject> testList = null;

                    // The list index i stands in for the container ID, which holds because
                    // toShowList is built in ID order 1, 2, 3.
                    if (i == 0)
                        testList = tempList1;
                    else if (i == 1)
                        testList = tempList2;
                    else
                        testList = tempList3;
                    for (int j = 0; j < testList.Count; j++)
                    {
                        // Entries can be destroyed objects once DoGameFadeOut has run, which
                        // Unity's null comparison reports as null.
                        if (testList[j] != null)
                        {
                            tweens.Add(testList[j].transform
                            .DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.25f)
                            .SetLoops(-1, LoopType.Yoyo));
                        }
                    }
                }


            }

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            UnityEngine.Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        #endregion
        /// <summary>
        /// Only gate for clicks and keyboard input; AfterGameInit, RestartGame and the wrong-answer
        /// delay open it, and a choice closes it.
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
        /// Resets a SkeletonGraphic to its setup pose and clears its tracks, doing nothing when no
        /// skeleton has been built yet.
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

        bool canChoice = false;

        /// <summary>
        /// PK level to play, read from PkQuestionMgr in IsPKMode; NextGame treats any value other
        /// than 1 or 2 as level 3.
        /// </summary>
        int pkRound = 0;
        bool isPKModel = false;

        /// <summary>
        /// Maps the play mode onto PK or not: review and daily-task modes and any unlisted mode
        /// return false, while Pk also fetches the round number.
        /// </summary>
        bool IsPKMode()
        {
            // With isDebug set to true the method would force PK mode on round 3.
            bool isDebug = false;
            if (!isDebug)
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
            else
            {
                pkRound = 3;
                return true;
            }
        }

        /// <summary>
        /// Remembers each object's local position from the first time it is shown, so later calls
        /// pass that same first position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;


        /// <summary>
        /// Adds a new DelayPlayer component on every call and hands it the object, its recorded
        /// position and the action.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObject(g,doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Cleans up on destruction: DOTween.KillAll stops every running tween in the application,
        /// and the pause callback and pending delayed steps are dropped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            Solraro.OtherEx.Clear();

            UnRegisterGetPauseEvent();

            SDelayPlayer.StopAllState();
        }


        #region 数据管理
        /// <summary>
        /// Keyboard navigation targets grouped by layer ID; every level puts its three containers
        /// on layer 1.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer list on first use and skips duplicates, so adding the same object
        /// twice keeps one entry.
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
        /// Removes the object only from the first layer found to hold it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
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
        /// Example: for (3, -4, 0) the Manhattan distance is 3 + 4 + 0 = 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Example: for (3, -4, 0) the Chebyshev distance is the largest absolute component, 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Returns the layer's object with the extreme coordinate for an axis direction: largest x
        /// for right, smallest x for left, smallest y for up and largest y for down. Ties keep the
        /// earlier object, a non-axis direction returns null, and the layer must exist and be
        /// non-empty.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir,int layerID = 1)
        {
            var layer = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float farestPos = layer[0].transform.position.x;
                GameObject farestObjcet = layer[0];
                for (int i = 0; i < layer.Count; i++)
                {
                    var xPos = layer[i].transform.position.x;
                    {
                        if (xPos > farestPos)
                        {
                            farestPos = xPos;
                            farestObjcet = layer[i];
                        }
                    }
                }
                return farestObjcet;
            }
            else if (dir == Vector3.left)
            {
                float farestPos = layer[0].transform.position.x;
                GameObject farestObjcet = layer[0];
                for (int i = 0; i < layer.Count; i++)
                {
                    var xPos = layer[i].transform.position.x;
                    {
                        if (xPos < farestPos)
                        {
                            farestPos = xPos;
                            farestObjcet = layer[i];
                        }
                    }
                }
                return farestObjcet;
            }
            else if (dir == Vector3.up)
            {
                float farestPos = layer[0].transform.position.y;
                GameObject farestObjcet = layer[0];
                for (int i = 0; i < layer.Count; i++)
                {
                    var yPos = layer[i].transform.position.y;
                    {
                        if (yPos < farestPos)
                        {
                            farestPos = yPos;
                            farestObjcet = layer[i];
                        }
                    }
                }
                return farestObjcet;
            }
            else if (dir == Vector3.down)
            {
                float farestPos = layer[0].transform.position.y;
                GameObject farestObjcet = layer[0];
                for (int i = 0; i < layer.Count; i++)
                {
                    var yPos = layer[i].transform.position.y;
                    {
                        if (yPos > farestPos)
                        {
                            farestPos = yPos;
                            farestObjcet = layer[i];
                        }
                    }
                }
                return farestObjcet;
            }
            return null;
        }
        
        /// <summary>
        /// Finds the object on the current layer closest to lastCheck by Chebyshev distance,
        /// skipping lastCheck itself; the argument is not used, and a layer with a single object
        /// returns null.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> query = (List<GameObject>)inputLayerChecks[currentLayer];
            float distance = float.MaxValue;
            GameObject target = null;
            if (query.Count == 1)
            {
                target = null;
            }
            else
            {

                foreach (var item in query)
                {
                    if (item != lastCheck)
                    {
                        Vector3 dir = item.transform.position - lastCheck.transform.position;
                        float chebyDistance = ChebyshevDistance(dir);
                        if (chebyDistance < distance)
                        {
                            distance = chebyDistance;
                            target = item;
                        }
                    }
                }
            }

            return target;
        }


        /// <summary>
        /// Makes g the current choice and, when some layer contains it, also the navigation anchor
        /// and current layer; otherwise lastCheck and currentLayer keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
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
        /// Moves selection to the nearest other target, highlights it and then removes the
        /// passed-in object from navigation, so it cannot be reached again.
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

        GameObject lastCheck;

        /// <summary>
        /// Returns the layer 1 object nearest to center by squared distance; if center itself is on
        /// layer 1 its distance is 0, so it returns itself.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerCheckPos = center.transform.position;
            float distance = float.MaxValue;
            GameObject nearestObject = null;
            List<GameObject> canInputObject = inputLayerChecks[1];

            foreach (var o in canInputObject)
            {
                float testDistance = Vector3.SqrMagnitude(centerCheckPos - o.transform.position);
                if (testDistance < distance)
                {
                    distance = testDistance;
                    nearestObject = o;
                }
            }


            return nearestObject;
        }




        /// <summary>
        /// Chooses the nearest object whose direction from lastCheck lies within angleOfCheck of
        /// the input. Example with the containers in one row: from the middle one, Right finds the
        /// right container at a dot product of 1, while Up finds nothing, since a purely sideways
        /// neighbour gives 0.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> canInputObject = (List<GameObject>)inputLayerChecks[currentLayer];

            // cos(60°) = 0.5, so a candidate needs a dot product above 0.5; one exactly at 60
            // degrees is excluded by the strict comparison below.
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float distance = float.MaxValue;
            GameObject nextObject = null;
            foreach (var o in canInputObject)
            {
                if (o != lastCheck)
                {
                    Vector3 dir = o.transform.position - lastCheck.transform.position;
                    Vector3 normalizedDir = Vector3.Normalize(dir);
                    float cosAngle2 = Vector3.Dot(normalizedDir, inputDirection);

                    if (cosAngle2 > cosAngle)
                    {
                        float testDistance = Vector3.SqrMagnitude(dir);
                        if (testDistance < distance)
                        {
                            distance = testDistance;
                            nextObject = o;
                        }
                    }
                }
            }


            // With no candidate, lastCheck is returned unchanged, so the selection stays where it
            // was.
            if (nextObject != null)
            {
                lastCheck = nextObject;
            }

            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Restores the premultiplied-alpha Spine shader on each object's SkeletonGraphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }



        #endregion

        public void ClearEvents()
        {
        }
    }
}
