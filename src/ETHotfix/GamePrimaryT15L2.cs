/*
 * Runs a three-layer selection game on a UI panel. After a title, each layer shows three of five
 * answer buttons chosen at random, the player moves `guangbiao` with the arrow keys or a click and
 * confirms with Enter or the click itself, and a hit is judged by how much `guangbiao`'s circle
 * collider overlaps the nearest remaining button. Control runs ShowTitle → NextGame → StartGameN,
 * then after 2.5 s AfterGameInit opens input; Update drives OnMoveGameN, and a confirm goes
 * through OnChoiceGame1 to OnAnswerCorrect or OnAnswerError, each of which ends in NextGame. The
 * shared fields gameLayer, gameProgress, ReAnswer, PKResult and canChoice decide whether NextGame
 * repeats the layer, advances, ends the game, or in PK mode reports one layer's win or loss. Every
 * timed step is queued through DelayDo, so later steps depend on those delays firing.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using ETModel;
using System.Linq;
using System;
namespace ETHotfix
{
	public class GamePrimaryT15L2: GameBasePanel
	{
        Stopwatch stopwatch = new Stopwatch();
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;

        public GameObject Background;

        public GameObject Panel1;
        public GameObject ti1_cankao;
        public GameObject ti1_button;
        public GameObject ti1_button_1;
        public GameObject ti1_button_2;
        public GameObject ti1_button_3;
        public GameObject ti1_button_4;
        public GameObject ti1_button_5;

        public GameObject Panel2;
        public GameObject Panel2Reference;
        public GameObject ti2_button;
        public GameObject ti2_button_1;
        public GameObject ti2_button_2;
        public GameObject ti2_button_3;
        public GameObject ti2_button_4;
        public GameObject ti2_button_5;

        public GameObject Panel3;
        public GameObject Panel3Reference;
        public GameObject ti3_button;
        public GameObject ti3_button_1;
        public GameObject ti3_button_2;
        public GameObject ti3_button_3;
        public GameObject ti3_button_4;
        public GameObject ti3_button_5;


        public GameObject guangbiao;
        public GameObject daduilizi;
        //--------------------------
        Canvas canvas;
        public GameObject clickButton;

        /// <summary>
        /// Lazily cached colliders of the reference areas for layers 1–3; the click handler maps a
        /// click inside one of them onto the same relative spot of that layer's answer area.
        /// </summary>
        BoxCollider cankao1Area;
        BoxCollider cankao2Area;
        CircleCollider2D cankao3Area;

        // 游戏图层
        int gameLayer = 0;


        // 相同子物体的映射表
        Dictionary<GameObject, GameObject> remapCursor;
        //--------------------------
        bool PKResult;
        /// <summary>
        /// Set after an answer that does not finish the layer (a correct pick before the third, or
        /// a wrong pick outside PK mode); NextGame then calls RestartGame and reopens input on the
        /// same layer instead of advancing.
        /// </summary>
        bool ReAnswer;

        //-----------------
        // 提示控件
        float tipMaxTime = 10;
        /// <summary>
        /// tip turns the idle-hint countdown on (ReTip) or off (PauseTip); doTip marks that the
        /// hint already fired, so it fires once per countdown, and tipCurrentTime accumulates frame
        /// time up to tipMaxTime seconds.
        /// </summary>
        bool tip = false;
        bool doTip;
        float tipCurrentTime;
        //-------------------
        bool playPrologue = true;
        /// <summary>
        /// In PK mode the first NextGame starts the one assigned layer and sets playedPK; every
        /// later NextGame reports PKResult to PkQuestionMgr instead of starting a game.
        /// </summary>
        bool playedPK;
        string introduceString = string.Empty;
        //-----------------
        List<GameObject> toShowList;
        GameObject currentChoiceTarget;
        /// <summary>
        /// Set by HightLightTarget and cleared by HideAllCursor; Update hides it while paused and
        /// shows it again on resume.
        /// </summary>
        GameObject currentCursor;
        bool isPrologue = false;
        /// <summary>
        /// Holds the three buttons left after StartGameN hides two of five. Each correct pick
        /// removes one here and in the parallel collider list below, so both lists keep the same
        /// members.
        /// </summary>
        List<GameObject> toshowQuesitions;
        //-----------------
        // 光标碰撞区域
        List<CircleCollider2D> toshowQuesitionsCircleArea;
        /// <summary>
        /// Filled by StartGameN's delayed block; OnChoiceGame1 uses its centre and radius, and only
        /// reopens input instead of judging while it is null.
        /// </summary>
        CircleCollider2D guangBiaoCirceArea;
        // 答案是否需要重复
        bool isReIntroduce = false;
        /// <summary>
        /// Accumulates only while isReIntroduce is true; Update replays introduceString each time
        /// it passes 10 seconds.
        /// </summary>
        float reIntroduceTime;

        bool isGameStart;
        //----------
        public float moveSpeed = 10;
        /// <summary>
        /// isHolding and currentHodingTime track one arrow held across frames; continuous movement
        /// starts only after maxHodingTime.
        /// </summary>
        bool isHolding;
        // 手动按下持续时间
        float currentHodingTime;
        // 最大按下持续事件，控制正常移动与持续的移动的判断
        float maxHodingTime = 0.5f;
        // 上一次操作的方向，用于确定按下方向持续时间
        Vector3 lastDir = Vector3.zero;


        /// <summary>
        /// Lazily filled caches shared by the OnMove and OnClick methods. ti1Area and ti2Area are
        /// 3D box colliders while ti3Area is a 2D circle collider, and only their axis-aligned
        /// bounds are used.
        /// </summary>
        Transform guangbiaoTransform;
        BoxCollider ti1Area;
        BoxCollider ti2Area;
        CircleCollider2D ti3Area;

        /// <summary>
        /// Gates both the keyboard handling in Update and the click handler; AfterGameInit opens
        /// it, and it is closed as soon as an answer is being judged.
        /// </summary>
        bool canChoice;

        /// <summary>
        /// Read from PkQuestionMgr in IsPKMode; 1 and 2 select that layer in NextGame, and any
        /// other value selects layer 3.
        /// </summary>
        int pkRound;
        bool isPKModel;
        //----------------
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        //---------------
        // check修改
        Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// State of the layer-based navigation helpers below. currentLayer starts at -1, which is
        /// no key of inputLayerChecks until SetDefaultInputObject picks a registered object, so
        /// those lookups need that call first.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Counts hits within a layer starting at 1: StartGameN sets it to 1 and each correct
        /// answer adds 1 after its delays, so a value of 3 in OnAnswerCorrect means the third shown
        /// button was hit.
        /// </summary>
        int gameProgress = 1;
        int currentLayer = -1;
        float angleOfCheck = 60;
        /// <summary>
        /// Approximation of π used only by Area for the case where one circle lies inside the
        /// other.
        /// </summary>
        float pi = 3.1416f;
        //---------------
        public void PlaySoundDetal()
        {
            // Started by each StartGameN and stopped by StopSoundDetal as soon as an answer is
            // judged, so the clip name must match in both places.
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT15L2", false, 1f);
        }
        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT15L2");
        }
        /// <summary>
        /// Finds the nearest ancestor that has a Canvas and caches it. The search starts at the
        /// parent, not this object, and the loop ends only when a Canvas is found, so this panel
        /// must sit under one.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    parent = parent.transform.parent;
                }
                canvas = parent.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }

        void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            // Dividing screen pixels by the canvas scale factor gives canvas units; a 1920×1080
            // screen with scaleFactor 2 yields a 960×540 sizeDelta, which fills the screen once
            // scaled.
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Wires the click handler and hides all three panels and guangbiao. After base.Start it
        /// decides PK mode before ShowTitle, because the NextGame queued by ShowTitle reads
        /// isPKModel.
        /// </summary>
        protected override void Start()
        {
            // Only the shader of each image's material is replaced; other material settings stay
            // as they are.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            clickButton.AddClickEvent().OnClickWithPosition(pos =>
            {
                // Clicks are ignored while paused or while canChoice is false, so a click cannot
                // start a second judgement while one is running or before the layer has opened.
                bool cant = false;
                if (isPause)
                {
                    cant = true;
                }
                if (!canChoice)
                {
                    cant = true;
                }
                if (cant)
                {
                    return;
                }
                // The click point becomes guangbiao's position. If it falls inside the current
                // layer's reference area, it is shifted by the offset between the reference and
                // the answer area: reference at (0,0), answer area at (5,0) and a click at (0.5,1)
                // give offset (-0.5,-1) and a new position of (5.5,1).
                guangbiao.transform.position = pos;
                if (gameLayer == 1)
                {
                    if (cankao1Area == null)
                    {
                        cankao1Area = ti1_cankao.GetComponent<BoxCollider>();
                    }
                    if (cankao1Area.bounds.Contains(guangbiao.transform.position))
                    {
                        UnityEngine.Debug.Log("in area1");
                        Vector3 offset = ti1_cankao.transform.position - guangbiao.transform.position;
                        guangbiao.transform.position = ti1_button.transform.position - offset;
                    }
                }
                else if (gameLayer == 2)
                {
                    if (cankao2Area == null)
                    {
                        cankao2Area = Panel2Reference.GetComponent<BoxCollider>();
                    }
                    if (cankao2Area.bounds.Contains(guangbiao.transform.position))
                    {
                        Vector3 offset = Panel2Reference.transform.position - guangbiao.transform.position;
                        guangbiao.transform.position = ti2_button.transform.position - offset;
                    }
                }
                else if (gameLayer == 3)
                {
                    if (cankao3Area == null)
                    {
                        cankao3Area = Panel3Reference.GetComponent<CircleCollider2D>();
                    }
                    // For layer 3 the test uses the axis-aligned bounds of the 2D circle collider,
                    // so the corners of its square bounds also count as inside.
                    if (cankao3Area.bounds.Contains(guangbiao.transform.position))
                    {
                        Vector3 offset = Panel3Reference.transform.position - guangbiao.transform.position;
                        guangbiao.transform.position = ti3_button.transform.position - offset;
                    }
                }
                // 设置选择光标的位置
                if (gameLayer == 1)
                {
                    // Only a point inside the answer area, reached directly or through the mapping
                    // above, triggers a judgement; any other click moves guangbiao but leaves
                    // input open. Layers 2 and 3 also judge through OnChoiceGame1, which works on
                    // whatever toshowQuesitionsCircleArea holds.
                    if (OnClickGame1())
                    {
                        guangbiao.SetActive(true);
                        OnChoiceGame1();
                    }
                }
                else if (gameLayer == 2)
                {
                    if (OnClickGame2())
                    {
                        guangbiao.SetActive(true);
                        OnChoiceGame1();
                    }
                }
                else if (gameLayer == 3)
                {
                    if (OnClickGame3())
                    {
                        guangbiao.SetActive(true);
                        OnChoiceGame1();
                    }
                }
            });
            // Panels start hidden; StartGameN shows one at a time.
            Panel1.SetActive(false);
            Panel2.SetActive(false);
            Panel3.SetActive(false);
            guangbiao.SetActive(false);

            base.Start();
            isPrologue = false;
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }
        void SetDefaultShader(GameObject g)
        {
            // Expects a SkeletonGraphic on g and swaps only the shader of its material.
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            /// 播放游戏名称
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT15L2", false, 1f);
            // After 4 seconds the title is replaced by gameContent and NextGame starts the first
            // layer, or the assigned layer in PK mode.
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                // 开始游戏
                NextGame();
            }, 4f);
        }



        /// <summary>
        /// Empty; called once between the title and the first NextGame.
        /// </summary>
        public void InitAllGameStates()
        {
        }
        /// <summary>
        /// Central step after the title and after every judged answer. A pending ReAnswer wins over
        /// everything else and reopens the same layer; otherwise PK mode starts its single layer
        /// once and afterwards reports a win or loss, while normal mode increments gameLayer.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the hint countdown only if it is running; a stopped countdown stays stopped.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {
                RestartGame();
                return;
            }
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
                    // PKResult becomes true only at the third correct pick of the layer; a wrong
                    // pick sets it false and calls NextGame, so a single error reports a loss.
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
                // Worked path: after the title gameLayer goes from 0 to 1 and layer 1 starts;
                // three hits later it becomes 2, then 3, and the fourth increment reaches
                // GameOverSendScore.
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
        /// Reopens the current layer without replaying its entrance: it clears ReAnswer, restarts
        /// the hint countdown and enables input, keeping the remaining buttons and gameProgress.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }
        /// <summary>
        /// Moves cursor1 onto the target and makes the target currentChoiceTarget. SetAsLastSibling
        /// puts it last among its siblings, so the UI draws it above them. The confirm sound plays
        /// only when asked, and the per-layer branches are empty.
        /// </summary>
        [ContextMenu("DoGameProgress")]
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            if (gameLayer == 1)
            {
            }
            else if (gameLayer == 2)
            {
            }
            else if (gameLayer == 3)
            {
            }
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }
        /// <summary>
        /// Shows guangbiao; AfterGameInit calls it first.
        /// </summary>
        [ContextMenu("DoGameProgress")]
        public void DoGameProgress()
        {
            guangbiao.SetActive(true);
        }
        /// <summary>
        /// SetCanChoice comes last, so input opens only after guangbiao is visible and the hint
        /// countdown has been reset.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            SetCanChoice();
        }
        /// <summary>
        /// Shuffles the objects by drawing a random remaining index each step, then moves each
        /// shuffled object onto the position recorded for that slot, so the set of positions stays
        /// the same while the objects swap. The passed list is emptied by RemoveAt. With A, B, C at
        /// p0, p1, p2, draws of 1, 1, 0 give B, C, A at p0, p1, p2.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> temp = new List<Vector3>();
            for (int i = 0; i < gameObjects.Count; i++)
            {
                GameObject g = gameObjects[i];
                temp.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            int count = gameObjects.Count;
            for (int i = count, j = 0; j < count; i--, j++)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < temp.Count; i++)
            {
                toShowList[i].transform.position = temp[i];
            }
        }

        void prologue()
        {
        }
        #region 第一题
        /// <summary>
        /// Sets gameProgress to 1, hides two of the five buttons at random and collects the
        /// CircleCollider2D of the three left, in the same order. Integer Random.Range excludes its
        /// upper bound, so the first draw is 0–4 and the second 0–3 over the shrunk list.
        /// </summary>
        public void StartGame1()
        {
            gameProgress = 0;
            gameProgress++;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            toshowQuesitions = new List<GameObject>() { ti1_button_1, ti1_button_2, ti1_button_3, ti1_button_4, ti1_button_5 };
            // 删除2个可选项
            for (int i = 0; i < 2; i++)
            {
                int index = UnityEngine.Random.Range(0, toshowQuesitions.Count);
                GameObject g = toshowQuesitions[index];
                g.SetActive(false);
                toshowQuesitions.RemoveAt(index);
            }
            toshowQuesitionsCircleArea = new List<CircleCollider2D>();
            for (int i = 0; i < toshowQuesitions.Count; i++)
            {
                toshowQuesitionsCircleArea.Add(toshowQuesitions[i].GetComponent<CircleCollider2D>());
            }

            // 播放当前题目出现的动画
            Panel1.SetActive(true);
            Panel2.SetActive(false);
            Panel3.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L2TimuChuxian", false, 1f);

            // Input stays closed until the delayed block runs 2.5 s later. It moves all five
            // buttons from under ti1_button to its parent, places guangbiao at local (315,0,0),
            // caches its collider for OnChoiceGame1, and lets AfterGameInit open choice.
            Panel1.GetComponent<Animator>().Play("ti1");
            DelayDo(
                () =>
                {
                    ti1_button_1.transform.parent = ti1_button.transform.parent;
                    ti1_button_2.transform.parent = ti1_button.transform.parent;
                    ti1_button_3.transform.parent = ti1_button.transform.parent;
                    ti1_button_4.transform.parent = ti1_button.transform.parent;
                    ti1_button_5.transform.parent = ti1_button.transform.parent;
                    guangbiao.transform.localPosition = new Vector3(315, 0f, 0f);
                    guangBiaoCirceArea = guangbiao.GetComponent<CircleCollider2D>();
                    guangbiao.SetActive(true);
                    AfterGameInit(1);
                }, 2.5f);
        }
        #endregion
        #region 第二题
        /// <summary>
        /// Same sequence as StartGame1 for Panel2 and the ti2 buttons; it replaces toshowQuesitions
        /// and the collider list that OnChoiceGame1 judges against.
        /// </summary>
        public void StartGame2()
        {
            gameProgress = 0;
            gameProgress++;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            toshowQuesitions = new List<GameObject>() { ti2_button_1, ti2_button_2, ti2_button_3, ti2_button_4, ti2_button_5 };
            // 删除2个可选项
            for (int i = 0; i < 2; i++)
            {
                int index = UnityEngine.Random.Range(0, toshowQuesitions.Count);
                GameObject g = toshowQuesitions[index];
                g.SetActive(false);
                toshowQuesitions.RemoveAt(index);
            }
            toshowQuesitionsCircleArea = new List<CircleCollider2D>();
            for (int i = 0; i < toshowQuesitions.Count; i++)
            {
                toshowQuesitionsCircleArea.Add(toshowQuesitions[i].GetComponent<CircleCollider2D>());
            }

            // 播放当前题目出现的动画
            Panel1.SetActive(false);
            Panel2.SetActive(true);
            Panel3.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L2TimuChuxian", false, 1f);

            Panel2.GetComponent<Animator>().Play("ti2");
            DelayDo(
                () =>
                {
                    ti2_button_1.transform.parent = ti2_button.transform.parent;
                    ti2_button_2.transform.parent = ti2_button.transform.parent;
                    ti2_button_3.transform.parent = ti2_button.transform.parent;
                    ti2_button_4.transform.parent = ti2_button.transform.parent;
                    ti2_button_5.transform.parent = ti2_button.transform.parent;
                    guangbiao.transform.localPosition = new Vector3(315, 0f, 0f);
                    guangBiaoCirceArea = guangbiao.GetComponent<CircleCollider2D>();
                    guangbiao.SetActive(true);
                    AfterGameInit(2);
                }, 2.5f);
        }
        #endregion
        #region 第三题
        /// <summary>
        /// Same sequence as StartGame1 for Panel3 and the ti3 buttons.
        /// </summary>
        public void StartGame3()
        {
            gameProgress = 0;
            gameProgress++;
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            toshowQuesitions = new List<GameObject>() { ti3_button_1, ti3_button_2, ti3_button_3, ti3_button_4, ti3_button_5 };
            // 删除2个可选项
            for (int i = 0; i < 2; i++)
            {
                int index = UnityEngine.Random.Range(0, toshowQuesitions.Count);
                GameObject g = toshowQuesitions[index];
                g.SetActive(false);
                toshowQuesitions.RemoveAt(index);
            }
            toshowQuesitionsCircleArea = new List<CircleCollider2D>();
            for (int i = 0; i < toshowQuesitions.Count; i++)
            {
                toshowQuesitionsCircleArea.Add(toshowQuesitions[i].GetComponent<CircleCollider2D>());
            }

            // 播放当前题目出现的动画
            Panel1.SetActive(false);
            Panel2.SetActive(false);
            Panel3.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L2TimuChuxian", false, 1f);

            Panel3.GetComponent<Animator>().Play("ti3");
            DelayDo(
                () =>
                {
                    ti3_button_1.transform.parent = ti3_button.transform.parent;
                    ti3_button_2.transform.parent = ti3_button.transform.parent;
                    ti3_button_3.transform.parent = ti3_button.transform.parent;
                    ti3_button_4.transform.parent = ti3_button.transform.parent;
                    ti3_button_5.transform.parent = ti3_button.transform.parent;
                    guangbiao.transform.localPosition = new Vector3(315, 0f, 0f);
                    guangBiaoCirceArea = guangbiao.GetComponent<CircleCollider2D>();
                    guangbiao.SetActive(true);
                    AfterGameInit(3);
                }, 2.5f);
        }
        #endregion
        // Update is called once per frame
        void Update()
        {
            // 当前时候处于暂停
            if (this.GetPause())
            {
                // 设置光标显示隐藏
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    // While paused, the visible cursor is hidden and the looping move sound is
                    // stopped; the rest of Update is skipped, including hint, re-ask and hold
                    // timing.
                    currentCursor.SetActive(false);
                }
                // 暂停声音
                if(SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T15L2GuangbiaoYidong");
                }
                return;
            }
            // On resume the cursor is shown again and its Animator bool isPlay is set.
            // currentCursor is null after HideAllCursor, so nothing reappears after an answer
            // until HightLightTarget sets it.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            // While isPrologue is true, input and hints are skipped and the move sound is
            // silenced; Start sets it false.
            if (isPrologue)
            {
                // 暂停声音
                if (SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T15L2GuangbiaoYidong");
                }
                return;
            }
            // 如果当前是处于游戏开始之后。那么开始计时，用于逐步激进的提示语句
            if (isGameStart)
            {
                // timerCount accumulates from the first NextGame on, including time while input is
                // closed, but not while paused.
                timerCount += Time.deltaTime;
                // 判断重复说问题
                if (isReIntroduce)
                {
                    // The re-ask timer keeps its remainder: at 10.02 s the clip replays and 0.02 s
                    // carries into the next 10-second period.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        // 重复播放
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1);
                    }
                }
            }
            // 是否为可操作状态
            if (canChoice)
            {
                // 操作当前光标的输入
                Vector3 holdInput = Vector3.zero;
                // Only one arrow counts per frame, with the priority up, down, right, left, so
                // diagonal movement cannot happen; key releases below use the same priority.
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    holdInput += Vector3.up;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    holdInput += Vector3.down;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    holdInput += Vector3.right;
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    holdInput += Vector3.left;
                }
                // 常规移动发生在向上按下后
                Vector3 unHoldInput = Vector3.zero;
                // A release makes a single step with a fixed delta of 3.5/80 instead of frame
                // time: at moveSpeed 10 that is 10 × 0.04375 = 0.4375 world units. A release also
                // ends a long hold, so it adds one such step there too.
                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    unHoldInput += Vector3.up;
                }
                else if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    unHoldInput += Vector3.down;
                }
                else if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    unHoldInput += Vector3.right;
                }
                else if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    unHoldInput += Vector3.left;
                }
                if (unHoldInput != Vector3.zero)
                {
                    if (!SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T15L2GuangbiaoYidong", true);
                    }
                    isHolding = false;
                    currentHodingTime = 0;
                    if (gameLayer == 1)
                    {
                        OnMoveGame1(unHoldInput, 3.5f / 80);
                    }
                    else if (gameLayer == 2)
                    {
                        OnMoveGame2(unHoldInput, 3.5f / 80);
                    }
                    else if (gameLayer == 3)
                    {
                        OnMoveGame3(unHoldInput, 3.5f / 80);
                    }
                }
                else if (holdInput != Vector3.zero && holdInput == lastDir)
                {
                    // A hold counts only when the same arrow was also held last frame (lastDir).
                    // After more than maxHodingTime (0.5 s), guangbiao moves every frame by
                    // moveSpeed × Time.deltaTime; before that nothing moves, so a short tap moves
                    // only on release.
                    isHolding = true;
                    currentHodingTime += Time.deltaTime;
                    if (currentHodingTime > maxHodingTime)
                    {
                        if (!SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T15L2GuangbiaoYidong", true);
                        }
                        // 开始持续移动，直接移动物体
                        if (gameLayer == 1)
                        {
                            OnMoveGame1(holdInput);
                        }
                        else if (gameLayer == 2)
                        {
                            OnMoveGame2(holdInput);
                        }
                        else if (gameLayer == 3)
                        {
                            OnMoveGame3(holdInput);
                        }
                    }
                    else
                    {
                        // 持续时间还不够长
                    }
                }
                else
                {
                    // No arrow, or a changed arrow, resets the hold timer and stops the looping
                    // move sound, so switching direction restarts the 0.5 s wait.
                    isHolding = false;
                    currentHodingTime = 0;
                    // 停止光标移动声音
                    if (SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T15L2GuangbiaoYidong");
                    }
                }
                // Stored after the checks so the next frame compares against this frame's arrow.
                lastDir = holdInput;
                // Enter closes input first, so later frames cannot confirm again while
                // OnChoiceGame1 and the delayed answer callbacks run; all three layers share
                // OnChoiceGame1.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    #region 确认选项
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();

                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame1();
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame1();
                    }
                    #endregion
                }
            }
            else
            {
                if (SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip("T15L2GuangbiaoYidong");
                }
            }
            // The hint fires once per countdown when isTips is set and tipMaxTime (10 s) of
            // unpaused time has passed; ReTip, or a NextGame while tip is on, starts a new
            // countdown.
            if (tip)
            {
                if (!doTip)
                {
                    tipCurrentTime += Time.deltaTime;
                    if (isTips && tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }
        /// <summary>
        /// Stops the countdown completely and calls StopTipContent; only ReTip turns it back on.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }
        /// <summary>
        /// Restarts the countdown from zero with the hint not yet fired.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }
        #region 第一题移动光标

        /// <summary>
        /// A delta of exactly 1 means use Time.deltaTime, so callers cannot request a fixed step of
        /// 1. After the move the position is snapped to the closest point of ti1Area's bounds,
        /// which keeps guangbiao inside the answer area; a zero dir normalizes to zero and leaves
        /// it in place.
        /// </summary>
        public void OnMoveGame1(Vector3 dir, float delta = 1)
        {
            dir = Vector3.Normalize(dir);
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti1Area == null)
            {
                ti1Area = ti1_button.GetComponent<BoxCollider>();
            }
            if (delta == 1)
            {
                delta = Time.deltaTime;
            }
            guangbiaoTransform.Translate(moveSpeed * dir * delta, Space.World);
            // 移动选择光标和当前显示的选项重合
            guangbiaoTransform.position = ti1Area.bounds.ClosestPoint(guangbiaoTransform.position);
        }
        /// <summary>
        /// Reports whether guangbiao lies inside ti1Area's bounds; the click handler calls it after
        /// placing guangbiao, and it fills the same caches as OnMoveGame1.
        /// </summary>
        public bool OnClickGame1()
        {
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti1Area == null)
            {
                ti1Area = ti1_button.GetComponent<BoxCollider>();
            }
            return ti1Area.bounds.Contains(guangbiaoTransform.position);
        }
        #endregion

        #region 第二题移动光标
        /// <summary>
        /// Reports whether guangbiao lies inside ti2Area's box bounds, filling the shared caches on
        /// first use.
        /// </summary>
        public bool OnClickGame2()
        {
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti2Area == null)
            {
                ti2Area = ti2_button.GetComponent<BoxCollider>();
            }
            return ti2Area.bounds.Contains(guangbiaoTransform.position);

        }
        /// <summary>
        /// Reports whether guangbiao lies inside the square bounds of ti3Area's circle collider,
        /// filling the shared caches on first use.
        /// </summary>
        public bool OnClickGame3()
        {
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti3Area == null)
            {
                ti3Area = ti3_button.GetComponent<CircleCollider2D>();
            }
            return ti3Area.bounds.Contains(guangbiaoTransform.position);

        }
        #endregion
        /// <summary>
        /// Same stepping and bounds clamping as OnMoveGame1, against ti2Area.
        /// </summary>
        public void OnMoveGame2(Vector3 dir, float delta = 1)
        {
            dir = Vector3.Normalize(dir);
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti2Area == null)
            {
                ti2Area = ti2_button.GetComponent<BoxCollider>();
            }
            if (delta == 1)
            {
                delta = Time.deltaTime;
            }
            guangbiaoTransform.Translate(moveSpeed * dir * delta, Space.World);
            // 移动选择光标和当前显示的选项重合
            guangbiaoTransform.position = ti2Area.bounds.ClosestPoint(guangbiaoTransform.position);
        }
        /// <summary>
        /// Same as OnMoveGame1, but the clamp uses the axis-aligned square around ti3Area's circle,
        /// so guangbiao can reach its corners.
        /// </summary>
        public void OnMoveGame3(Vector3 dir, float delta = 1)
        {
            dir = Vector3.Normalize(dir);
            if (guangbiaoTransform == null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            if (ti3Area == null)
            {
                ti3Area = ti3_button.GetComponent<CircleCollider2D>();
            }
            if (delta == 1)
            {
                delta = Time.deltaTime;
            }
            guangbiaoTransform.Translate(moveSpeed * dir * delta, Space.World);
            // 移动选择光标和当前显示的选项重合
            guangbiaoTransform.position = ti3Area.bounds.ClosestPoint(guangbiaoTransform.position);
        }

        /// <summary>
        /// Returns the overlap area of two circles from their centres (only x and y are used) and
        /// radii. Separate circles give 0 and a contained circle gives the smaller circle's area.
        /// Otherwise the lens is two sectors, with half-angles a1 and a2 from the law of cosines,
        /// minus the kite between the centres and crossing points, whose area is d·r1·sin(a1). For
        /// r1 = r2 = d = 1: a1 = a2 ≈ 1.0472, area ≈ 2.0944 − 0.8660 = 1.2284.
        /// </summary>
        float Area(Vector3 a, float r1, Vector3 b, float r2)
        {
            float d = Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
            // 没有交集
            if (d >= r1 + r2)
            {
                UnityEngine.Debug.Log("0..");
                return 0;
            }
            // 严格保证r1是小圆，r2是大圆
            if (r1 > r2)
            {
                // Swapping makes r1 the smaller radius, so the containment test below reads r2 −
                // r1 ≥ d.
                float rt;
                rt = r1;
                r1 = r2;
                r2 = rt;
            }
            // 小圆在大圆内部
            if (r2 - r1 >= d)
            {
                // Coincident centres always land here, since r2 − r1 ≥ 0 = d, so the divisions by
                // d in the other branch never see d = 0.
                UnityEngine.Debug.Log("p" + pi * (r1 * r1));
                return pi * (r1 * r1);
            }
            else
            {
                float a1 = Mathf.Acos((r1 * r1 + d * d - r2 * r2) / (2 * r1 * d));
                float a2 = Mathf.Acos((r2 * r2 + d * d - r1 * r1) / (2 * r2 * d));
                UnityEngine.Debug.Log("2p:"+(a1 * (r1 * r1) + a2 * (r2 * r2) - r1 * d * Mathf.Sin(a1)));
                return a1 * (r1 * r1) + a2 * (r2 * r2) - r1 * d * Mathf.Sin(a1);
            }
        }
        #region 第一题选择
        /// <summary>
        /// Judges guangbiao's current position for any layer. It closes input, finds the remaining
        /// button whose collider bounds are nearest to the centre of guangbiao's circle collider
        /// (SqrDistance is 0 when that centre is inside the bounds), and then measures the circle
        /// overlap.
        /// </summary>
        public void OnChoiceGame1()
        {
            guangbiao.GetComponent<Animator>().Play("hightLight");
            SetCannotChoice();
            // 查找距离选择光标距离最近的选择物体
            float dis = Mathf.Infinity;
            CircleCollider2D result = null;
            for (int i = 0; i < toshowQuesitionsCircleArea.Count; i++)
            {
                var g = toshowQuesitionsCircleArea[i];
                float tempDis;
                Bounds bounds = g.bounds;
                tempDis = bounds.SqrDistance(guangBiaoCirceArea.bounds.center);
                if (tempDis < dis)
                {
                    result = toshowQuesitionsCircleArea[i];
                    dis = tempDis;
                }
            }
            if (guangbiaoTransform == null && guangbiao != null)
            {
                guangbiaoTransform = guangbiao.transform;
            }
            // With no remaining button, or no cached guangbiao collider, input simply reopens
            // without a judgement.
            if (result != null && guangbiaoTransform != null && guangBiaoCirceArea != null)
            {
                // The overlap is computed from local positions and radii and divided by the square
                // of result's radius; a pick counts when that ratio is at least 0.3. With radius
                // 50 and an overlap of 900, 900/2500 = 0.36 counts as a hit.
                float area = Area(guangbiaoTransform.localPosition, guangBiaoCirceArea.radius, result.transform.localPosition, result.radius);
                // 选择的面积大于小圆面积的30%。整个选项认为是被选择的目标
                float s3Aera = result.radius * result.radius;
                float per = area / s3Aera;
                if (area / s3Aera >= 0.3)
                {
                    // 执行对的动画
                    daduilizi.transform.position = result.transform.position;
                    daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                    result.gameObject.SetActive(false);
                    toshowQuesitionsCircleArea.Remove(result);
                    toshowQuesitions.Remove(result.gameObject);
                    OnAnswerCorrect();
                }
                else
                {
                    OnAnswerError();
                }
            }
            else
            {
                SetCanChoice();
            }
        }
        /// <summary>
        /// Hides cursor1 and clears currentCursor, so Update stops toggling it until
        /// HightLightTarget sets it again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }
        /// <summary>
        /// Stops the re-ask and intro sound, hides the cursor, and decides what NextGame will do.
        /// Before the third hit ReAnswer is set so the layer continues; at the third hit it is
        /// cleared, and in PK mode PKResult becomes true. Outside PK mode currectCount counts every
        /// hit.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            // 隐藏所有光标
            HideAllCursor();
            if (isPKModel)
            {
                if (gameProgress == 3)
                {
                    PKResult = true;
                    ReAnswer = false;
                }
                else
                {
                    ReAnswer = true;
                }
            }
            else
            {
                currectCount++;
                if (gameProgress == 3)
                {
                    ReAnswer = false;
                }
                else
                {
                    ReAnswer = true;
                }
            }
            // Timing at the third hit: the correct sound and the dui animation start after 1 s,
            // the outer callback after 1 + 1.5 = 2.5 s, and NextGame after another 1 s, about 3.5
            // s in all. Before the third hit all three delays are 0 and only the short effect
            // sound plays.
            float dui_dongzhuo = 0;
            if (gameProgress == 3)
            {
                dui_dongzhuo = 1f;
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                }, dui_dongzhuo);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                dui_dongzhuo = 0f;
            }

            float dui_dongzhuo2 = 1.5f;
            if (gameProgress < 3)
            {
                dui_dongzhuo2 = 0;
            }

            DelayDo(() =>
            {
                float dui_dongzhuo3 = 0f;
                if (gameProgress == 3)
                {
                    guangbiao.SetActive(false);
                    dui_dongzhuo3 = 1f;
                    // The exit sound, reparenting and exit animation happen only outside PK mode
                    // and only for layers 1 and 2. The buttons go back under ti1_button or
                    // ti2_button, reversing the move done in StartGameN.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T15L2TimuTuichang", false, 1f);
                        if (gameLayer == 1)
                        {
                            ti1_button_1.transform.parent = ti1_button.transform;
                            ti1_button_2.transform.parent = ti1_button.transform;
                            ti1_button_3.transform.parent = ti1_button.transform;
                            ti1_button_4.transform.parent = ti1_button.transform;
                            ti1_button_5.transform.parent = ti1_button.transform;

                            Panel1.GetComponent<Animator>().Play("ti1out");
                        }
                        else if (gameLayer == 2)
                        {
                            ti2_button_1.transform.parent = ti2_button.transform;
                            ti2_button_2.transform.parent = ti2_button.transform;
                            ti2_button_3.transform.parent = ti2_button.transform;
                            ti2_button_4.transform.parent = ti2_button.transform;
                            ti2_button_5.transform.parent = ti2_button.transform;
                            Panel2.GetComponent<Animator>().Play("ti2out");
                        }

                    }
                }
                DelayDo(() =>
                {
                    // gameProgress is incremented here, after the delays, so the checks made
                    // earlier in this method still see the old value; StartGameN resets it to 1
                    // when the next layer starts.
                    gameProgress++;
                    this.NextGame();
                }, dui_dongzhuo3);
            }, dui_dongzhuo + dui_dongzhuo2);
        }
        /// <summary>
        /// Outside PK mode an error increments errorCount and sets ReAnswer, so NextGame reopens
        /// the same layer with the same remaining buttons and gameProgress. In PK mode it sets
        /// PKResult false, and since playedPK is already set, NextGame reports a loss. The wait
        /// before NextGame is 1 s, or 2 s in PK mode.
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
            ox_spine.GetComponent<Animator>().Play("cuo");
            float delay = 1;
            if (isPKModel)
            {
                delay = 2;
            }
            DelayDo(() =>
            {
                NextGame();
            }, delay);
        }
        #endregion
        /// <summary>
        /// Called once per hint countdown from Update; the per-layer branches are empty and only a
        /// log line is written.
        /// </summary>
        [ContextMenu("tip ")]
        private void DoTipContent()
        {
            if (gameLayer == 1)
            {

            }
            else if (gameLayer == 2)
            {
            }
            else if (gameLayer == 3)
            {
            }
            UnityEngine.Debug.Log("do tip content");
        }
        /// <summary>
        /// Called by PauseTip each time the countdown stops; it only logs.
        /// </summary>
        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }
        /// <summary>
        /// Read each frame by Update and by the click handler; AfterGameInit and the no-target case
        /// in OnChoiceGame1 set it.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }
        public void SetCannotChoice()
        {
            canChoice = false;
        }
        #region 设置可操作物体的动画和材质
        /// <summary>
        /// Resets g's skeleton to its setup pose and clears all animation tracks; it does nothing
        /// when the SkeletonGraphic has no skeleton yet, and it expects that component on g.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }
        #endregion
        /// <summary>
        /// Only GamePlayModeEnum.Pk yields true, and only then is pkRound read from PkQuestionMgr;
        /// Review, the DayTask modes and any mode not listed return false. Start calls it once and
        /// stores the result in isPKModel.
        /// </summary>
        bool IsPKMode()
        {
            bool isPK = false;
            #region 如果是pk模式
            if (!isPK)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        {
                            isPK = false;
                        }
                        break;
                    case GamePlayModeEnum.Pk:
                        {
                            pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                            isPK = true;
                        }
                        break;
                }
            }
            else
            {
                pkRound = 3;
                isPK = true;
            }
            #endregion
            return isPK;
        }
        /// <summary>
        /// Remembers the first local position seen for g and passes that same position on every
        /// later call, so repeated calls use the original spot rather than the current one; each
        /// call adds a new DelayPlayer component to g.
        /// </summary>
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

            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// Hands g and the action to a new DelayPlayer on g, without a stored position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Each call adds a fresh DelayPlayer to this panel's GameObject and returns it; the title,
        /// layer entry and answer feedback timings all go through here.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            DelayPlayer player = this.gameObject.AddComponent<DelayPlayer>();
            return player.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every active tween in the application, not only the tweens started
        /// by this panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
        }
        // 初始化检测列表
        void InitLayerChecks()
        {
            #region check
            // Resets the layer map; AddCheckTarget creates each layer's list on first use.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();

            #endregion
        }

        // 添加可检测物体
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Registers every object under the same layer key.
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }

        }
        /// <summary>
        /// Creates the layer's list on first use and ignores an object already in it, so each
        /// object appears at most once per layer.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var nchecks = inputLayerChecks[layer];
            if (!nchecks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// Removes the object from the first layer list that holds it and stops there, so an object
        /// registered under several layers leaves only one of them per call.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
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
        /// Looks in the currentLayer list, which must exist, and measures distances from lastCheck
        /// rather than from the argument, so lastCheck must be set first. A list of one, an empty
        /// list, or a list holding only lastCheck gives null; otherwise it returns the member
        /// nearest by squared distance.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        { 
            var nChecks = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject result = null;
            if (nChecks.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (var item in nChecks)
                {
                    if (item != lastCheck)
                    {
                        Vector3 distance = item.transform.position - lastCheck.transform.position;
                        float distanceFloat = Vector3.SqrMagnitude(distance);
                        if (distanceFloat < minDistance)
                        {
                            minDistance = distanceFloat;
                            result = item;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Makes g the navigation start: lastCheck and currentLayer come from the first layer that
        /// contains g. currentChoiceTarget becomes g even when no layer contains it, and then
        /// lastCheck and currentLayer keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
           
            foreach (var item in inputLayerChecks.Keys)
            {
                if(inputLayerChecks[item].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }
            currentChoiceTarget = g;
        }


        // 检测按钮输入，返回默认图形
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Moves the selection to the nearest other target, highlights it, and removes the
            // argument from the checks so it cannot be picked again; when no other target exists,
            // only currentChoiceTarget changes, to null.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                // 设置当前操作状态
                lastCheck = currentChoiceTarget;
                HightLightTarget(lastCheck);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }
        // 根据当前按键输入获取
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // 归一化输入
            inputDirection = Vector3.Normalize(inputDirection);
            // Chooses the nearest object in currentLayer within angleOfCheck (60°) of the input,
            // meaning a cosine above 0.5. Pressing right (1,0,0), an object at offset (1,1) has
            // cosine ≈ 0.707 and qualifies, while one at (0,1) has 0 and is skipped. If none
            // qualifies, lastCheck is returned unchanged.
            var nextInputLayer = inputLayerChecks[currentLayer];
            // 当前允许偏移的角度
            float angleOfCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            // 寻找下一个最近节点
            float minDistance = float.MaxValue;
            GameObject next = null;
            foreach (var item in nextInputLayer)
            {
                if (item != lastCheck)
                {
                    Vector3 distance = item.transform.position - lastCheck.transform.position;
                    // 归一化
                    Vector3 distanceNormal = Vector3.Normalize(distance);
                    float cos = Vector3.Dot(distanceNormal, inputDirection);
                    if (cos > angleOfCos)
                    {
                        float distanceFloat = Vector3.SqrMagnitude(distance);
                        if (distanceFloat < minDistance)
                        {
                            minDistance = distanceFloat;
                            next = item;
                        }
                    }
                }
            }
            if (next != null)
            {
                lastCheck = next;
            }
            return lastCheck;
        }

        /// <summary>
        /// Deactivates every listed object; an empty list does nothing.
        /// </summary>
        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }
        // 设置选项对应的材质
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Applies the same shader swap as SetDefaultShader to each object, each of which must
            // carry a SkeletonGraphic.
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
	}
}
