/*
 * Runs a three-round matching mini-game on a UI canvas. In each round, four speech bubbles briefly
 * show an item and then turn into question marks. A walking character then stops at the bubbles
 * one at a time, and the player picks the matching item from four choices, either with the arrow
 * keys and Enter or by dragging the round 1 items. Start hides all pieces and shows a title.
 * NextGame then advances gameLayer and calls StartGame1, StartGame2 or StartGame3, which shuffle
 * the bubbles and choices and schedule AfterGameInit through DelayDo. DoGameProgress plays the
 * walk for the current gameProgress (1 to 4), onAnimatorCallBack opens input, and each choice goes
 * through OnChoiceGame1, OnChoiceGame2 or OnChoiceGame3 to OnAnswerCorrect or OnAnswerError. The
 * shared fields gameLayer, gameProgress, showList, toShowList, ReAnswer and isReanswer decide
 * whether the same step is replayed, the next step walked, the next round started, or in PK mode a
 * win or loss reported to PkQuestionMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Solraro;
using System;
using Spine.Unity;
using Spine;

namespace ETHotfix
{
	/// <summary>
	/// The counters currectCount, errorCount and timerCount, the checks isPause, GetPause and
	/// isTips, and GameOverSendScore are inherited from GameBasePanel; the round flow below updates
	/// them as answers come in.
	/// </summary>
	public class GamePrimaryT14L5 : GameBasePanel
	{
        #region render objects    
		/// <summary>
		/// Shown on its own for the first 4 seconds by ShowTitle, then switched off in favour of
		/// gameContent.
		/// </summary>
		public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// The single selection marker: HightLightTarget moves it beside the chosen item,
        /// HideAllCursor disables it, and Update hides and re-shows it around pauses.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Feedback object. Start swaps the shaders on its "dui" and "cuo" Image children, and its
        /// Animator plays the "dui" state after a finished round and "cuo" after every wrong
        /// answer.
        /// </summary>
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject bg_ban;

        /// <summary>
        /// Root of round 1. StartGame1 activates it and deactivates ti2 and ti3; in PK mode Start
        /// does the same according to pkRound.
        /// </summary>
        public GameObject ti1;
        public GameObject ti1_luxian;
        public GameObject ti1_luxian_luzhang1;
        public GameObject ti1_luxian_luzhang2;
        public GameObject ti1_luxian_luzhang3;
        public GameObject ti1_qipao;
        /// <summary>
        /// Each bubble is read by child path: "spine/a" must hold a SkeletonGraphic showing the
        /// answer, and "wenhao" is the question mark that replaces it after the opening display.
        /// </summary>
        public GameObject ti1_qipao_1;
        public GameObject ti1_qipao_1_daoju_shouji_spine;
        public GameObject ti1_qipao_1_wenhao;
        public GameObject ti1_qipao_1_dui;
        public GameObject ti1_qipao_1_cuo;

        public GameObject ti1_qipao_2;
        public GameObject ti1_qipao_2_daoju_shu_spine;
        public GameObject ti1_qipao_2_wenhao;
        public GameObject ti1_qipao_2_dui;
        public GameObject ti1_qipao_2_cuo;

        public GameObject ti1_qipao_3;
        public GameObject ti1_qipao_3_daoju_gu_spine;
        public GameObject ti1_qipao_3_wenhao;
        public GameObject ti1_qipao_3_dui;
        public GameObject ti1_qipao_3_cuo;

        public GameObject ti1_qipao_4;
        public GameObject ti1_qipao_4_daoju_zuqiu_spine;
        public GameObject ti1_qipao_4_wenhao;
        public GameObject ti1_qipao_4_dui;
        public GameObject ti1_qipao_4_cuo;

        /// <summary>
        /// In rounds 2 and 3 a choice counts as correct only when the chosen item's GameObject name
        /// equals the current bubble's name, so these bubbles and the matching daoju objects must
        /// carry identical names in the scene.
        /// </summary>
        public GameObject ti2_qipao_1;
        public GameObject ti2_qipao_1_daoju_aoteman_spine;
        public GameObject ti2_qipao_1_wenhao;
        public GameObject ti2_qipao_1_dui;
        public GameObject ti2_qipao_1_cuo;

        public GameObject ti2_qipao_2;
        public GameObject ti2_qipao_2_daoju_gouxiong_spine;
        public GameObject ti2_qipao_2_wenhao;
        public GameObject ti2_qipao_2_dui;
        public GameObject ti2_qipao_2_cuo;

        public GameObject ti2_qipao_3;
        public GameObject ti2_qipao_3_daoju_jiqiren_spine;
        public GameObject ti2_qipao_3_wenhao;
        public GameObject ti2_qipao_3_dui;
        public GameObject ti2_qipao_3_cuo;

        public GameObject ti2_qipao_4;
        public GameObject ti2_qipao_4_daoju_konglong_spine;
        public GameObject ti2_qipao_4_wenhao;
        public GameObject ti2_qipao_4_dui;
        public GameObject ti2_qipao_4_cuo;

        public GameObject ti3_qipao_1;
        public GameObject ti3_qipao_1_daoju_maozi_spine;
        public GameObject ti3_qipao_1_wenhao;
        public GameObject ti3_qipao_1_dui;
        public GameObject ti3_qipao_1_cuo;

        public GameObject ti3_qipao_2;
        public GameObject ti3_qipao_2_daoju_paiqiu_spine;
        public GameObject ti3_qipao_2_wenhao;
        public GameObject ti3_qipao_2_dui;
        public GameObject ti3_qipao_2_cuo;

        public GameObject ti3_qipao_3;
        public GameObject ti3_qipao_3_daoju_qiche_spine;
        public GameObject ti3_qipao_3_wenhao;
        public GameObject ti3_qipao_3_dui;
        public GameObject ti3_qipao_3_cuo;

        public GameObject ti3_qipao_4;
        public GameObject ti3_qipao_4_daoju_saoxie_spine;
        public GameObject ti3_qipao_4_wenhao;
        public GameObject ti3_qipao_4_dui;
        public GameObject ti3_qipao_4_cuo;

        public GameObject ti2;
        public GameObject ti2_luxian;
        public GameObject ti2_luxian_luzhang1;
        public GameObject ti2_luxian_luzhang2;
        public GameObject ti2_luxian_luzhang3;

        public GameObject ti3;
        public GameObject ti3_luxian;
        public GameObject ti3_luxian_luxian1;
        public GameObject ti3_luxian_luxian2;
        public GameObject ti3_luxian_luxian3;

        /// <summary>
        /// The walking character. Its Animator must contain a state "0" plus one state per step,
        /// from "ti1_0-1" to "ti3_3-4", which DoGameProgress plays for the matching gameProgress.
        /// </summary>
        public GameObject tumeimei_anim;
        public GameObject tumeimei_anim_zheng_spine;
        public GameObject tumeimei_anim_ce_spine;
        public GameObject tumeimei_anim_bei_spine;

        public GameObject daoju;
        /// <summary>
        /// Round 1 choices. They are matched against the bubble by SkeletonDataAsset, and they are
        /// the only items SetCanDrag and SetCannotDrag wire up for dragging.
        /// </summary>
        public GameObject daoju_gu_spine;
        public GameObject daoju_zuqiu_spine;
        public GameObject daoju_shu_spine;
        public GameObject daoju_shouji_spine;

        /// <summary>
        /// Round 2 choices. They are placed in the right-hand column from rightBaseLocalPositions
        /// and matched by GameObject name.
        /// </summary>
        public GameObject daoju_aoteman;
        public GameObject daoju_gouxiong;
        public GameObject daoju_jiqiren;
        public GameObject daoju_konglong;
        /// <summary>
        /// Round 3 choices, handled exactly like the round 2 set.
        /// </summary>
        public GameObject daoju_maozi;
        public GameObject daoju_paiqiu;
        public GameObject daoju_qiche;
        public GameObject daoju_saoxie;




        /// <summary>
        /// Every entry is activated at the very beginning of Start, before the bubbles and items
        /// are hidden.
        /// </summary>
        [SerializeField]
        public List<GameObject> delayShowObjs;



        #endregion

        #region local objects

        /// <summary>
        /// Filled by getCanvas on first use and returned directly afterwards.
        /// </summary>
        private Canvas canvas;

		private List<GameObject> dataAssets;

        private List<Material> materialAssets;

		/// <summary>
		/// Fetched in Start while tumeimei_anim is still active, then reused by every StartGame
		/// call and every DoGameProgress walk.
		/// </summary>
		private Animator tumeimei_animator;

		//制作slidecontent
		private SlideContent guContent;
		/// <summary>
		/// Handles returned by AddSlideEvent for each draggable round 1 item, handed to
		/// OnChoiceGame1 on a successful drop. SetCanDrag overwrites them each time input opens.
		/// </summary>
		private SlideContent shoujiContent;
		private SlideContent shuContent;
		private SlideContent zuqiuContent;

		/// <summary>
		/// Four column slots used by rounds 2 and 3. Start fills them with local y values 244, 65,
		/// -110 and -258 at x 0, from top to bottom.
		/// </summary>
		private List<Vector3> rightBaseLocalPositions;


		//层级
		private int gameLayer;

		/// <summary>
		/// remap 重新制定cursor的目标，在使用拖拽的情况下，cursor不会变到拖拽的控件下。所以需要重新remap
		/// </summary>
		private Dictionary<GameObject, GameObject> remapCursor;

		//PKRES 
		private bool PKResult;

		//待解决问题
		private bool ReAnswer;


		//提示
		private bool tip;
		//处理提示中
		private bool doTip;
		//计时器
		private float tipCurrentTime;
		/// <summary>
		/// Seconds of idling, counted in Update while tip is on, before DoTipContent runs for the
		/// current step.
		/// </summary>
		private float tipMaxTime = 10;//10秒提示


		//是否已经玩过pk模式
		private bool playedPK = false;

        //要显示的物体集合
        private List<GameObject> toShowList;



        //当前选择的目标
        private GameObject currentChoiceTarget;

        //游戏1中的当前光标
        private GameObject currentCursor;

        //现在显示的图标 通过判断这个区分现在应该显示谁 注意这个要和当前显示的物体进行配对才能判断
        private SkeletonDataAsset currentTargetAsset;

        //当前左边问题的内容
        private string currentLeftName = string.Empty;

        //是否重游 入场动画，自由选择
        bool continueGame;

        /// <summary>
        /// Set by OnAnswerError and cleared by DoGameProgress: while true, the next step replays
        /// without the walk animation. ReAnswer, by contrast, makes NextGame route to RestartGame
        /// instead of starting a round.
        /// </summary>
        private bool isReanswer;
        #endregion

        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// 教学模式的开始
        /// </summary>
        bool isPrologue;



        /// <summary>
        /// 开场动画的开关，表示开场动画是不是播放的状态,开场动画是一开就播放的，继续游戏 也要播放开场动画
        /// </summary>
        bool playPrologue = true;



        #region for game1

        /// <summary>
        /// 游戏1中 物体的list
        /// </summary>
        List<GameObject> choiceList;

        /// <summary>
        /// 游戏进度从1开始 1 2 3 4 对应的物体就是 showlist【0,1,2,3 】
        /// </summary>
        int gameProgress = 1;
        #endregion


        #region for introduction
        /// <summary>
        /// The current round's four bubbles. Index gameProgress - 1 is the bubble the character
        /// stands at, so the list order is the walking order.
        /// </summary>
        List<GameObject> showList;

        /// <summary>
        /// Clip name that Update replays every 10 seconds while isReIntroduce is set.
        /// </summary>
        string introduceString = string.Empty;
        #endregion





        #region re introduce

        /// <summary>
        /// Each StartGame call and OnAnswerCorrect switch the repeat off, and OnAnswerCorrect also
        /// zeroes the elapsed time kept in reIntroduceTime.
        /// </summary>
        bool isReIntroduce = false;
        float reIntroduceTime = 0f;

        #endregion




        #region  Drag

        /// <summary>
        /// 精度
        /// </summary>
        public float sqrMinDst = 2;

        /// <summary>
        /// Set by the first NextGame call. From then on Update adds frame time to timerCount and
        /// runs the reintroduce timer.
        /// </summary>
        bool isGameStart = false;

        #endregion


        #region slide

        /// <summary>
        /// Clone created when a drag begins; the choice methods take the drag path while it is
        /// non-null. A destroyed clone compares equal to null under Unity's overloaded equality, so
        /// keyboard choices made after it is gone take the other path.
        /// </summary>
        GameObject slideTarget;

        #endregion

        #region add drag event method
        /// <summary>
        /// Gate for both keyboard and drag choices. It is opened at the end of onAnimatorCallBack
        /// and closed as soon as any choice is made, so only one answer is accepted per step.
        /// </summary>
        bool canChoice;


        #endregion

        #region 多层输入控制


        /// <summary>
        /// 角度，用于判断是不是在焦点范围内
        /// </summary>
        float angleOfCheck = 90f;

        //第几轮pk
        int pkRound = 0;

        //是不是pk模式的玩法
        bool isPKModel = false;


        /// <summary>
        /// 每个Layer都有一组需要检查的gameObject，这些个gameObject都可以被按下
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 当前层级
        /// </summary>
        int currentLayer = -1;

        //上一次点过的目标，显示过的目标，箭头指向的目标
        GameObject lastCheck;

        //做光效动画的物体
        //这个用作给物体做动画 比如说 延时显示物体

        /// <summary>
        /// The do and delay show game object dictionary.为了能够在游戏动画中，保存main show 的原来的位置
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        #endregion

        #region  语音

        /// <summary>
        /// Plays the round's spoken instructions once. The StartGame methods start it,
        /// OnAnswerError repeats it, and StopSoundDetal cuts it off on every answer.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L5", false, 1f);
        }


        //选择可选物体的声音


        public void playSoundChoiceObjectEnter()
        {
            // Logs and plays the item-entry clip once at full volume.
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }

        public void StopSoundDetal()
        {
            // Stops the instruction clip started by PlaySoundDetal; OnAnswerCorrect and
            // OnAnswerError call this before their own feedback sounds.
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L5");
        }


        #endregion

        #region for canvas

        /// <summary>
        /// Walks up from the parent transform until it finds an object carrying a Canvas, then
        /// caches that Canvas so later calls return immediately. The search starts above this
        /// object and expects some ancestor to have a Canvas.
        /// </summary>
        private Canvas getCanvas()
        {

            if (canvas == null)
            {
                var parent = gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    else
                    {
                        parent = parent.transform.parent;
                    }
                }
                // The Canvas is looked up again on the found parent and stored in the cache field.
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
            var recTranform = g.GetComponent<RectTransform>();
            // Divides the screen size by the canvas scale factor so the RectTransform covers the
            // screen in canvas units. For example, a 1920×1080 screen at scale 1.5 gives a size of
            // 1280×720.
            recTranform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        #endregion



        #region  FrameWork


        /// <summary>
        /// Init this instance.
        /// </summary>
        protected override void Start()
        {
            // The slot list for rounds 2 and 3 is created here, so StartGame2 and StartGame3
            // depend on Start having run first.
            rightBaseLocalPositions = new List<Vector3>();
            rightBaseLocalPositions.Add(new Vector3(0, 244, 0));
            rightBaseLocalPositions.Add(new Vector3(0, 65, 0));
            rightBaseLocalPositions.Add(new Vector3(0, -110, 0));
            rightBaseLocalPositions.Add(new Vector3(0, -258, 0));


            foreach (var item in delayShowObjs)
            {
                item.SetActive(true);
            }

            // Shader.Find resolves shaders by name and returns null when the named shader is not
            // available at runtime.
            this.ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            this.ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // The Animator is fetched before tumeimei_anim is disabled. The character then stays
            // hidden until a StartGame call reactivates it.
            tumeimei_animator = tumeimei_anim.GetComponent<Animator>();
            tumeimei_anim.SetActive(false);

            // Every bubble, bubble part and choice item of all three rounds starts hidden.
            // ShowLeftQuesition, the StartGame methods and onAnimatorCallBack switch them on as
            // each round needs them.
            HideGameObjects(new List<GameObject>() { this.ti1_qipao_1, this.ti1_qipao_1_cuo, this.ti1_qipao_1_daoju_shouji_spine, this.ti1_qipao_1_dui, this.ti1_qipao_1_wenhao,
                this.ti1_qipao_2, this.ti1_qipao_2_cuo, this.ti1_qipao_2_daoju_shu_spine, this.ti1_qipao_2_dui, this.ti1_qipao_2_dui, this.ti1_qipao_2_wenhao,
                this.ti1_qipao_3, this.ti1_qipao_3_cuo, this.ti1_qipao_3_daoju_gu_spine, this.ti1_qipao_3_dui, this.ti1_qipao_3_wenhao,
                this.ti1_qipao_4, this.ti1_qipao_4_cuo, this.ti1_qipao_4_daoju_zuqiu_spine, this.ti1_qipao_4_dui, this.ti1_qipao_4_wenhao,this.daoju_gu_spine,
                this.daoju_zuqiu_spine,this.daoju_shu_spine,this.daoju_shouji_spine,



                this.ti2_qipao_1,this.ti2_qipao_1_daoju_aoteman_spine, this.ti2_qipao_1_wenhao,this.ti2_qipao_1_dui,this.ti2_qipao_1_cuo,
                this.ti2_qipao_2,this.ti2_qipao_2_daoju_gouxiong_spine,this.ti2_qipao_2_wenhao,this.ti2_qipao_2_dui,this.ti2_qipao_2_cuo,
                this.ti2_qipao_3,this.ti2_qipao_3_daoju_jiqiren_spine,this.ti2_qipao_3_wenhao,this.ti2_qipao_3_dui,this.ti2_qipao_3_cuo,
                this.ti2_qipao_4,this.ti2_qipao_4_daoju_konglong_spine,this.ti2_qipao_4_wenhao,this.ti2_qipao_4_dui,this.ti2_qipao_4_cuo,

                this.ti3_qipao_1,this.ti3_qipao_1_daoju_maozi_spine,this.ti3_qipao_1_wenhao,this.ti3_qipao_1_dui,this.ti3_qipao_1_cuo,
                this.ti3_qipao_2,this.ti3_qipao_2_daoju_paiqiu_spine,this.ti3_qipao_2_wenhao,this.ti3_qipao_2_dui,this.ti3_qipao_2_cuo,
                this.ti3_qipao_3,this.ti3_qipao_3_daoju_qiche_spine,this.ti3_qipao_3_wenhao,this.ti3_qipao_3_dui,this.ti3_qipao_3_cuo,
                this.ti3_qipao_4,this.ti3_qipao_4_daoju_saoxie_spine,this.ti3_qipao_4_wenhao,this.ti3_qipao_4_dui,this.ti3_qipao_4_cuo,

                this.daoju_aoteman,this.daoju_gouxiong,this.daoju_jiqiren,this.daoju_konglong,this.daoju_maozi,this.daoju_paiqiu,this.daoju_qiche,this.daoju_saoxie

            });

            // base.Start runs only after the scene objects above are hidden.
            base.Start();
            isPrologue = false;



            // The layer map starts empty; each StartGame call rebuilds it with that round's four
            // items.
            InitLayerChecks();

            // IsPKMode also stores pkRound from PkQuestionMgr, which the block below and NextGame
            // both read.
            isPKModel = IsPKMode();

            // In PK mode only the root for pkRound is shown. A pkRound other than 1, 2 or 3 leaves
            // the three roots as they are.
            if (isPKModel)
            {
                if (pkRound == 1)
                {
                    ti1.SetActive(true);
                    ti2.SetActive(false);
                    ti3.SetActive(false);
                }
                else 
                {
                    if (pkRound == 2)
                    {
                        ti1.SetActive(false);
                        ti2.SetActive(true);
                        ti3.SetActive(false);

                    }
                    else
                    {
                        if (pkRound == 3)
                        {
                            ti1.SetActive(false);
                            ti2.SetActive(false);
                            ti3.SetActive(true);
                        }
                    }
                }
            }

            // Every session begins with the title sequence, which later calls NextGame.
            ShowTitle();

        }

        /// <summary>
        /// Resets a SkeletonGraphic's material to the standard premultiplied-alpha Spine shader;
        /// the object must carry a SkeletonGraphic.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }


        public void ShowTitle()
        {
            title.SetActive(true);
            // Background music loops at volume 0.48 while the game's name clip plays once over it.
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT14L5", false, 1f);
            // After 4 seconds the title gives way to gameContent and the first NextGame call,
            // which starts round 1 or the PK round.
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


        #endregion





        #region Game Process




        /// <summary>
        /// Nexts the game.里面包含一个每个小游戏开始的整个过程
        /// </summary>
        public void NextGame()
        {
            // Marks the game as running, so Update's timers count from here on.
            isGameStart = true;

            // Each step starts with an empty remapCursor.
            remapCursor = new Dictionary<GameObject, GameObject>();


            //此处应该有更良好的设计 为 本游戏将可以选择范围缩小到了4个物体内进行 所有，这样就不需要检测整个屏幕
            if (tip)
            {
                // An active tip timer restarts from zero, so a new step gets the full 10 seconds
                // before a hint.
                tipCurrentTime = 0f;
                doTip = false;
            }


            // After a wrong answer outside PK mode, ReAnswer replays the same step instead of
            // advancing to the next round.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            // PK mode plays one round only. The first call starts the round picked by pkRound (any
            // value other than 1 or 2 runs round 3); any later call reports the stored PKResult to
            // PkQuestionMgr.
            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        // PauseTip followed by ReTip leaves the tip flag on with a zeroed timer,
                        // but StartGame1 calls PauseTip again immediately, so the tip stays off
                        // until onAnimatorCallBack.
                        PauseTip();
                        ReTip();
                        gameLayer = 1;
                        StartGame1();
                    }
                    else
                    {
                        if (pkRound == 2)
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

                }
                else
                {

                    // Reached after OnAnswerError or after the fourth correct step of the PK
                    // round, both of which call NextGame.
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
                // Normal play walks gameLayer from 0 to 1, 2 and 3. The fourth call, with
                // gameLayer 4, ends the game and sends the score.
                gameLayer++;
                if (gameLayer == 1)
                {

                    PauseTip();
                    StartGame1();
                }
                else
                {
                    if (gameLayer == 2)
                    {
                        PauseTip();
                        StartGame2();

                    }

                    else
                    {
                        if (gameLayer == 3)
                        {
                            PauseTip();
                            StartGame3();
                        }
                        else
                        {
                            // Runs once all three rounds have been completed in normal play.
                            GameOverSendScore();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the game.重新开始的动画整个过程
        /// </summary>
        public void RestartGame()
        {
            // Clears ReAnswer first so the following NextGame advances normally. Passing true for
            // continueGame makes onAnimatorCallBack keep the cursor on the previous choice instead
            // of jumping to the top item. OnAnswerCorrect also uses this method to walk to the
            // next step.
            ReAnswer = false;
            PauseTip();

            //restartGame
            AfterGameInit(gameLayer, true);
        }






        #endregion


        #region base framework method




        /// <summary>
        /// Optionally plays the confirm effect, then moves cursor1 onto the target, records it as
        /// currentChoiceTarget and brings it to the front.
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


            // cursor1 is the only cursor, and assigning it here re-enables Update's pause handling
            // after HideAllCursor has cleared currentCursor.
            currentCursor = cursor1;


            // The cursor is first placed on the target's world position, then shifted 70 right and
            // 80 down in its parent's local space so it sits beside the item rather than on top of
            // it.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(70, -80, 0f);

            currentChoiceTarget = defaultTarget;

            // Making the target the last sibling draws it above the other UI items under the same
            // parent.
            defaultTarget.transform.SetAsLastSibling();
        }



        #endregion



        #region Game Talk

        public void DoGameProgress()
        {
            // Logs the count and names of the current bubbles before each step.
            Debug.Log(showList.Count);
            foreach (var item in showList)
            {
                Debug.Log("get:" + item.gameObject.name);
            }

            // Base wait before input opens; each step adds the length of its walk clip. For
            // example, round 1 step 3 waits 0.5 + 5 = 5.5 seconds.
            float tempDelayTime = 0.5f;

            if (!isReanswer)
            {
                // The looping motorcycle clip plays during the walk and is stopped in
                // onAnimatorCallBack.
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L5Motuoche", true, 1f);//放在code中控制音频播放开始
                // Round 1 compares choices by SkeletonDataAsset, so it stores the asset of the
                // current bubble's "spine/a". Rounds 2 and 3 store the bubble's name in
                // currentLeftName instead.
                if (gameLayer == 1)
                {
                    if (gameProgress == 1)
                    {


                        // Only round 1 steps assign currentTargetAsset, which OnChoiceGame1 and
                        // DoTipContent compare against.
                        this.currentTargetAsset = showList[0].transform.Find("spine/a").GetComponent<SkeletonGraphic>().skeletonDataAsset;
                        // Each state is played for its matching gameProgress value: "ti1_0-1" for
                        // step 1 through "ti1_3-4" for step 4.
                        this.tumeimei_animator.Play("ti1_0-1");
                        tempDelayTime = tempDelayTime + 0.5f;
                    }
                    else
                    {
                        if (gameProgress == 2)
                        {
                            this.currentTargetAsset = showList[1].transform.Find("spine/a").GetComponent<SkeletonGraphic>().skeletonDataAsset;
                            this.tumeimei_animator.Play("ti1_1-2");
                            tempDelayTime = tempDelayTime + 2.1f;
                        }
                        else
                        {
                            if (gameProgress == 3)
                            {
                                this.currentTargetAsset = showList[2].transform.Find("spine/a").GetComponent<SkeletonGraphic>().skeletonDataAsset;
                                this.tumeimei_animator.Play("ti1_2-3");
                                tempDelayTime = tempDelayTime + 5;
                            }
                            else
                            {
                                if (gameProgress == 4)
                                {
                                    this.currentTargetAsset = showList[3].transform.Find("spine/a").GetComponent<SkeletonGraphic>().skeletonDataAsset;
                                    this.tumeimei_animator.Play("ti1_3-4");
                                    tempDelayTime = tempDelayTime + 4.15f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (gameLayer == 2)
                    {
                        if (gameProgress == 1)
                        {
                            // The name stored here is what OnChoiceGame2 compares the chosen
                            // item's name against.
                            this.currentLeftName = showList[0].name;
                            this.tumeimei_animator.Play("ti2_0-1");
                            tempDelayTime = tempDelayTime + 1.15f;
                        }
                        else
                        {
                            if (gameProgress == 2)
                            {
                                this.currentLeftName = showList[1].name;
                                this.tumeimei_animator.Play("ti2_1-2");
                                tempDelayTime = tempDelayTime + 2.15f;
                            }
                            else
                            {
                                if (gameProgress == 3)
                                {
                                    this.currentLeftName = showList[2].name;
                                    this.tumeimei_animator.Play("ti2_2-3");
                                    tempDelayTime = tempDelayTime + 5f;
                                }
                                else
                                {
                                    if (gameProgress == 4)
                                    {
                                        this.currentLeftName = showList[3].name;
                                        this.tumeimei_animator.Play("ti2_3-4");
                                        tempDelayTime = tempDelayTime + 2.15f;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (gameLayer == 3)
                        {
                            if (gameProgress == 1)
                            {
                                // Round 3 uses the same name-based target as round 2, read from
                                // the round 3 bubbles.
                                this.currentLeftName = showList[0].name;
                                this.tumeimei_animator.Play("ti3_0-1");
                                tempDelayTime = tempDelayTime + 1.2f;
                            }
                            else
                            {
                                if (gameProgress == 2)
                                {
                                    this.currentLeftName = showList[1].name;
                                    this.tumeimei_animator.Play("ti3_1-2");
                                    tempDelayTime = tempDelayTime + 2.05f;
                                }
                                else
                                {
                                    if (gameProgress == 3)
                                    {
                                        this.currentLeftName = showList[2].name;
                                        this.tumeimei_animator.Play("ti3_2-3");
                                        tempDelayTime = tempDelayTime + 4.15f;
                                    }
                                    else
                                    {
                                        if (gameProgress == 4)
                                        {
                                            this.currentLeftName = showList[3].name;
                                            this.tumeimei_animator.Play("ti3_3-4");
                                            tempDelayTime = tempDelayTime + 3.05f;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //是重答
                isReanswer = false;
            }


            // The callback fires after tempDelayTime: 0.5 seconds on a replay, where
            // currentTargetAsset and currentLeftName keep their values because gameProgress has
            // not moved.
            DelayDo(() =>
            {
                onAnimatorCallBack();
            }, tempDelayTime);


        }

        /// <summary>
        /// Ends the walk: stops its sound, shows the bubbles reached so far, restarts the tip
        /// timer, selects a starting item and re-enables dragging and choosing.
        /// </summary>
        public void onAnimatorCallBack()
        {
            // Stops the walk sound only if it is still playing.
            if (SingletonMono<SoundMgr>.Instance.isPlaying("T14L5Motuoche"))
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L5Motuoche");
            }


            // Bubbles up to the current one are shown and later ones hidden. For example,
            // gameProgress 2 gives showCount 1, so showList[0] and [1] are active and [2] and [3]
            // are hidden. A bubble reopened here shows the question mark that ShowLeftQuesition
            // left in it.
            float showCount = this.gameProgress - 1;

            for (int i = 0; i < 4; i++)
            {
                if (showCount < i)
                {
                    showList[i].SetActive(false);
                }
                else
                {
                    showList[i].SetActive(true);
                }

            }


            // The idle tip countdown restarts as soon as input opens.
            ReTip();
            // All three rounds follow the same rule: a fresh step selects toShowList[0], the
            // topmost item, while a continued step keeps currentChoiceTarget.
            // SetDefaultInputObject must run before the arrow keys are used, so that lastCheck and
            // currentLayer are set.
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

            // Drag handlers are registered for the round 1 items in every round. Choice is enabled
            // last, so no input is accepted during the setup above.
            SetCanDrag();
            SetCanChoice();

        }



        /// <summary>
        /// Afters the game init.在游戏每次开始之前做一些特殊的init，主要是进度相关的一些东西
        /// </summary>
        /// <param name="gameLayer">Game layer.</param>
        /// <param name="iscontinueGame">If set to <c>true</c> iscontinue game.</param>
        public void AfterGameInit(int gameLayer, bool iscontinueGame = false)
        {
            // Only continueGame is stored here; DoGameProgress reads gameLayer and gameProgress
            // from the fields.
            continueGame = iscontinueGame;

            DoGameProgress();

            return;
        }






        /// <summary>
        /// 打乱List的物体的位置
        /// </summary>
        /// <param name="gameObjects">Game objects.</param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Records the original world positions, then draws the objects in random order and
            // gives the i-th drawn object the i-th original position, so the objects trade places
            // among themselves.
            List<Vector3> positions = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                positions.Add(item.transform.position);
            }
            // toShowList is replaced by the shuffled order.
            toShowList = new List<GameObject>();

            //初始化数据
            int count = gameObjects.Count;
            // i is decremented and then incremented back on each pass, so it stays 0 and only
            // count shrinks. With 4 objects the loop draws from 4, 3, 2 and then 1 remaining
            // entries. Each draw removes the entry from gameObjects, so the caller's list is left
            // empty.
            for (int i = 0; i < count; i--, count--, i++)
            {
                int randomNum = UnityEngine.Random.Range(0, count);

                toShowList.Add(gameObjects[randomNum]);
                gameObjects.RemoveAt(randomNum);
            }


            // positions and toShowList have the same length, one entry per input object.
            for (int i = 0; i < positions.Count; i++)
            {

                toShowList[i].transform.position = positions[i];
            }



        }


        #endregion

        #region prologue

        private void prologue()
        {

        }





        #endregion

        #region 游戏1


        /// <summary>
        /// After the delay, plays the bubble sound and opens the bubble with its answer's "ruchang"
        /// entry animation. Five seconds later it hides the answer, shows the question mark and
        /// closes the bubble. The bubble is thus left holding the question mark, which
        /// onAnimatorCallBack shows when it reopens it.
        /// </summary>
        private void ShowLeftQuesition(GameObject qipao, float delay)
        {
            DelayDo(() =>
            {
                //ruchang
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L5QipaokuangChuxian", false, 1f); 
                var qipao1 = qipao;
                    qipao1.SetActive(true);
                    var daan = qipao1.transform.Find("spine/a").gameObject;
                    // The answer is handed to DoAndDelayShowGameObject with the entry animation as
                    // its action; that method also records the answer's first local position.
                    DoAndDelayShowGameObject(daan, () =>
                    {
                        daan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                    });

                    var wenhao = qipao1.transform.Find("wenhao").gameObject;


                    // The inner delay counts from the bubble's opening, so a bubble opened at 2.5
                    // seconds closes at 7.5 seconds.
                    DelayDo(() =>
                    {
                        daan.SetActive(false);
                        wenhao.SetActive(true);
                    qipao1.SetActive(false);

                }, 5f);
            }, delay);
        }


        //命令在特定时机完成
        public void StartGame1()
        {

            // Builds round 1. Timeline: motor sound from 0 to 1 second, bubbles open at 1 to 2.5
            // seconds and close at 6 to 7.5 seconds, items enter at 5.5 to 7 seconds, and at 7.5
            // seconds the walk to the first bubble starts.
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L5Motuoche", true, 1f);

            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);


            // Progress restarts at 1, so showList[0] is the first target.
            gameProgress = 1;
            tumeimei_anim.SetActive(true);
            //ReIntroduce
            isReIntroduce = false;

            PauseTip();

            //tumeimei_anim必须一开始存在，否则动画机可能会偷懒
            tumeimei_animator.Play("0");
            // The motor sound for the idle state stops after 1 second.
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L5Motuoche");
            }, 1f);


            showList = new List<GameObject>()
            {
                ti1_qipao_1,ti1_qipao_2,ti1_qipao_3,ti1_qipao_4
            };

            // Five random pair swaps mix the bubble order. A pair may pick the same index twice,
            // in which case that swap changes nothing.
            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, showList.Count);
                int random2 = UnityEngine.Random.Range(0, showList.Count);
                var tempQipao = showList[random];
                showList[random] = showList[random2];
                showList[random2] = tempQipao;
            }


            // The slots are fixed and slot 0 is visited first. Shuffling therefore changes which
            // item is asked at each stop, not the route the character walks.
            showList[0].transform.localPosition = new Vector3(203, -80, 0);
            showList[1].transform.localPosition = new Vector3(-233, -74, 0);
            showList[2].transform.localPosition = new Vector3(-388, 275, 0);
            showList[3].transform.localPosition = new Vector3(74, 265, 0);

            float temp1 = 0;



            // Staggered by 0.5 seconds; each bubble closes 5 seconds after it opens.
            ShowLeftQuesition(showList[0], temp1 + 1f);
            ShowLeftQuesition(showList[1], temp1 + 1.5f);
            ShowLeftQuesition(showList[2], temp1 + 2);
            ShowLeftQuesition(showList[3], temp1 + 2.5f);

            // The spoken instructions start together with the bubble display.
            PlaySoundDetal();

            // At 7.5 seconds all four bubbles are forced closed and the first walk begins with
            // continueGame false.
            DelayDo(() =>
            {
                showList[0].SetActive(false);
                showList[1].SetActive(false);
                showList[2].SetActive(false);
                showList[3].SetActive(false);
                AfterGameInit(1, false);
            }, temp1 + 7.5f);




            choiceList = new List<GameObject>();
            choiceList.Add(this.daoju_gu_spine);
            choiceList.Add(this.daoju_zuqiu_spine);
            choiceList.Add(this.daoju_shu_spine);
            choiceList.Add(this.daoju_shouji_spine);

            // The round 1 items trade places among their own scene positions: the positions are
            // shuffled with five random swaps and reassigned in list order.
            List<Vector3> temp = new List<Vector3>();
            temp.Add(this.daoju_gu_spine.transform.position);
            temp.Add(this.daoju_zuqiu_spine.transform.position);
            temp.Add(this.daoju_shu_spine.transform.position);
            temp.Add(this.daoju_shouji_spine.transform.position);

            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, temp.Count);
                int random2 = UnityEngine.Random.Range(0, temp.Count);
                var tempPos = temp[random];
                temp[random] = temp[random2];
                temp[random2] = tempPos;
            }

            for (int i = 0; i < temp.Count; i++)
            {
                choiceList[i].transform.position = temp[i];
            }

            //排序，把y坐标大的显示在前面//冒泡排序
            for (int i = 0; i < choiceList.Count - 1; i++)
            {
                // Compare-and-swap sort by world y, largest first, so choiceList[0] is the topmost
                // item. toShowList below inherits this order, and the keyboard starts on it.
                for (int j = i + 1; j < choiceList.Count; j++)
                {
                    if (choiceList[i].transform.position.y < choiceList[j].transform.position.y)
                    {
                        var temp22 = choiceList[i];
                        choiceList[i] = choiceList[j];
                        choiceList[j] = temp22;
                    }
                }
            }

            // Rebuilding the layer map drops the previous round's items, so only these four can be
            // reached with the arrow keys. Every round registers its items under layer 1.
            InitLayerChecks();
            toShowList = new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            };
            //设置可操作物体
            AddCheckTargets(new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            }, 1);


            // Items enter at 5.5, 6, 6.5 and 7 seconds, top to bottom.
            var rongchangdelay = 5;
            //设置入场时间
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 0;
                var pos = choiceList[nums].transform.position;
                // The item is parked at x = float.MaxValue while it is activated and its "ruchang"
                // animation is set, then returned to its shuffled spot within the same call.
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 0.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 1;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 2;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 3;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 2f + rongchangdelay);
        }




        #endregion

        #region second


        /// <summary>
        /// Starts the game2.
        /// </summary>
        public void StartGame2()
        {
            // Same flow and timing as StartGame1, but with the round 2 bubbles at their own slots.
            // The round 2 items are placed in the right-column slots instead of trading their
            // scene positions.
            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);



            gameProgress = 1;
            tumeimei_anim.SetActive(true);
            //ReIntroduce
            isReIntroduce = false;

            PauseTip();

            //tumeimei_anim必须一开始存在，否则动画机可能会偷懒

            SingletonMono<SoundMgr>.Instance.PlayClip("T14L5Motuoche", true, 1f);

            tumeimei_animator.Play("0");
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L5Motuoche");
            }, 1f);

            showList = new List<GameObject>()
            {
                ti2_qipao_1,ti2_qipao_2,ti2_qipao_3,ti2_qipao_4
            };

            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, showList.Count);
                int random2 = UnityEngine.Random.Range(0, showList.Count);
                var tempQipao = showList[random];
                showList[random] = showList[random2];
                showList[random2] = tempQipao;
            }


            // Round 2 bubble slots; slot 0 is still the first stop of the walk.
            showList[0].transform.localPosition = new Vector3(80, -80, 0);
            showList[1].transform.localPosition = new Vector3(-416, -81, 0);
            showList[2].transform.localPosition = new Vector3(-259, 266, 0);
            showList[3].transform.localPosition = new Vector3(219, 285, 0);

            float temp1 = 0;



            ShowLeftQuesition(showList[0], temp1 + 1f);
            ShowLeftQuesition(showList[1], temp1 + 1.5f);
            ShowLeftQuesition(showList[2], temp1 + 2);
            ShowLeftQuesition(showList[3], temp1 + 2.5f);

            PlaySoundDetal();

            DelayDo(() =>
            {
                showList[0].SetActive(false);
                showList[1].SetActive(false);
                showList[2].SetActive(false);
                showList[3].SetActive(false);
                AfterGameInit(2, false);
            }, temp1 + 7.5f);




            choiceList = new List<GameObject>();
            choiceList.Add(this.daoju_aoteman);
            choiceList.Add(this.daoju_gouxiong);
            choiceList.Add(this.daoju_jiqiren);
            choiceList.Add(this.daoju_konglong);
			//排序，把y坐标大的显示在前面 ，对与本关 所以需要绑定互换，因为位置设定的基点是base local position

			List<Vector3> temp = new List<Vector3>();
            // temp starts as the slot positions in top-to-bottom order: y 244, 65, -110, -258.
            temp.Add(rightBaseLocalPositions[0]);
            temp.Add(rightBaseLocalPositions[1]);
            temp.Add(rightBaseLocalPositions[2]);
            temp.Add(rightBaseLocalPositions[3]);

			//冒泡排序
			//step1 sort
			for (int i = 0; i < temp.Count - 1; i++)
            {
	            // Sorts temp ascending by y and mirrors every swap in choiceList. Traced on the
	            // base values, temp ends as -258, -110, 65, 244 and choiceList as daoju_konglong,
	            // daoju_jiqiren, daoju_gouxiong, daoju_aoteman.
	            for (int j = i + 1; j < temp.Count; j++)
	            {
		            if (temp[i].y > temp[j].y)
		            {
			            var tempPos = temp[i];
			            temp[i] = temp[j];
			            temp[j] = tempPos;

			            var temp2 = choiceList[i];
			            choiceList[i] = choiceList[j];
			            choiceList[j] = temp2;
		            }
	            }
            }

            // Only the slot list is shuffled here, so each item receives a random slot whatever
            // the order above.
            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, temp.Count);
                int random2 = UnityEngine.Random.Range(0, temp.Count);
                var tempPos = temp[random];
                temp[random] = temp[random2];
                temp[random2] = tempPos;


            }

            for (int i = 0; i < temp.Count; i++)
            {
                // localPosition is used because the slots are local values with x 0, which puts
                // all four items in one column under their parent.
                choiceList[i].transform.localPosition = temp[i];
            }

			//step2 sort
			for (int i = 0; i < choiceList.Count - 1; i++)
			{
				// Re-sorts by world y, largest first, so choiceList and toShowList run top to
				// bottom and toShowList[0] is whichever item landed in the top slot.
				for (int j = i + 1; j < choiceList.Count; j++)
				{
					if (choiceList[i].transform.position.y < choiceList[j].transform.position.y)
					{
						var temp22 = choiceList[i];
						choiceList[i] = choiceList[j];
						choiceList[j] = temp22;
					}
				}
			}

			// Replaces the previous round's navigation targets with the four round 2 items.
			InitLayerChecks();
            toShowList = new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            };
            //设置可操作物体
            AddCheckTargets(new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            }, 1);



            // Same entry schedule as round 1: 5.5, 6, 6.5 and 7 seconds, top to bottom.
            var rongchangdelay = 5;
            //设置入场时间
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 0;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 0.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 1;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 2;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 3;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 2f + rongchangdelay);

        }





        #endregion

        #region 第三个

        /// <summary>
        /// Starts the game3.
        /// </summary>
        public void StartGame3()
        {
            // Same as StartGame2, but with the round 3 bubbles, bubble slots and items.
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true); 


            gameProgress = 1;
            tumeimei_anim.SetActive(true);
            //ReIntroduce
            isReIntroduce = false;

            PauseTip();

            //tumeimei_anim必须一开始存在，否则动画机可能会偷懒
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L5Motuoche", true, 1f);
            tumeimei_animator.Play("0");
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T14L5Motuoche");
            }, 1f);


            showList = new List<GameObject>()
            {
                 ti3_qipao_1,ti3_qipao_2,ti3_qipao_3,ti3_qipao_4
            };

            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, showList.Count);
                int random2 = UnityEngine.Random.Range(0, showList.Count);
                var tempQipao = showList[random];
                showList[random] = showList[random2];
                showList[random2] = tempQipao;
            }


            // Round 3 bubble slots, visited in list order like the other rounds.
            showList[0].transform.localPosition = new Vector3(59, -80, 0);
            showList[1].transform.localPosition = new Vector3(-418, -73, 0);
            showList[2].transform.localPosition = new Vector3(-254, 280, 0);
            showList[3].transform.localPosition = new Vector3(219, 285, 0);

            float temp1 = 0;



            ShowLeftQuesition(showList[0], temp1 + 1f);
            ShowLeftQuesition(showList[1], temp1 + 1.5f);
            ShowLeftQuesition(showList[2], temp1 + 2);
            ShowLeftQuesition(showList[3], temp1 + 2.5f);

            PlaySoundDetal();

            DelayDo(() =>
            {
                showList[0].SetActive(false);
                showList[1].SetActive(false);
                showList[2].SetActive(false);
                showList[3].SetActive(false);
                AfterGameInit(3, false);
            }, temp1 + 7.5f);





            choiceList = new List<GameObject>();
            choiceList.Add(this.daoju_maozi);
            choiceList.Add(this.daoju_paiqiu);
            choiceList.Add(this.daoju_qiche);
            choiceList.Add(this.daoju_saoxie);


            //排序，把y坐标大的显示在前面//冒泡排序 for game layer 2 . 和game layer3 针对这种情况

            List<Vector3> temp = new List<Vector3>();
            // The same four column slots as round 2.
            temp.Add(rightBaseLocalPositions[0]);
            temp.Add(rightBaseLocalPositions[1]);
            temp.Add(rightBaseLocalPositions[2]);
            temp.Add(rightBaseLocalPositions[3]);

            //step 1 sort


            for (int i = 0; i < temp.Count - 1; i++)
            {
                // Mirrors slot swaps into choiceList exactly as in round 2, giving the reversed
                // order when run on the base values.
                for (int j = i + 1; j < temp.Count; j++)
                {
                    if (temp[i].y > temp[j].y)
                    {
                        var tempPos = temp[i];
                        temp[i] = temp[j];
                        temp[j] = tempPos;

                        var temp2 = choiceList[i];
                        choiceList[i] = choiceList[j];
                        choiceList[j] = temp2;
                    }
                }
            }

            // Each round 3 item receives a random column slot from this shuffle.
            for (int i = 0; i < 5; i++)
            {
                int random = UnityEngine.Random.Range(0, temp.Count);
                int random2 = UnityEngine.Random.Range(0, temp.Count);
                var tempPos = temp[random];
                temp[random] = temp[random2];
                temp[random2] = tempPos;


            }

            for (int i = 0; i < temp.Count; i++)
            {
                choiceList[i].transform.localPosition = temp[i];
            }

			//step 2 sort
			for (int i = 0; i < choiceList.Count - 1; i++)
			{
				// Orders the items top to bottom by world y, so the keyboard starts on the topmost
				// one.
				for (int j = i + 1; j < choiceList.Count; j++)
				{
					if (choiceList[i].transform.position.y < choiceList[j].transform.position.y)
					{
						var temp22 = choiceList[i];
						choiceList[i] = choiceList[j];
						choiceList[j] = temp22;
					}
				}
			}

			// Only the round 3 items remain navigable after this rebuild.
			InitLayerChecks();
            toShowList = new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            };
            //设置可操作物体
            AddCheckTargets(new List<GameObject>()
            {
              choiceList[0],choiceList[1],choiceList[2],choiceList[3]
            }, 1);



            var rongchangdelay = 5;
            //设置入场时间
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 0;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 0.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 1;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 2;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 1.5f + rongchangdelay);
            DelayDo(() =>
            {
                PlaySoundWupingChuxian();
                var nums = 3;
                var pos = choiceList[nums].transform.position;
                choiceList[nums].transform.position = new Vector3(float.MaxValue, 0, 0);
                choiceList[nums].SetActive(true);
                choiceList[nums].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                choiceList[nums].transform.position = pos;
            }, 2f + rongchangdelay);
        }






        #endregion

        #region 錯誤的和正確的

        private void PlaySoundWupingChuxian()
        {
            // One entry sound per item, played by each scheduled entry in the StartGame methods.
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingChuxian", false, 1f);
        }

        #endregion



        #region 级联控制坚挺输入

        /// <summary>
        /// Runs every frame: handles pause, the reintroduce timer, arrow-key navigation, Enter to
        /// confirm and the idle tip timer, in that order.
        /// </summary>
        void Update()
        {
            // While paused, the cursor is hidden and nothing else runs. On resume it is shown
            // again and its child Animator's "isPlay" flag is set.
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

            // isPrologue blocks timers and input after the pause check; Start sets it false.
            if (isPrologue)
            {
                return;
            }


            if (isGameStart)
            {
                // timerCount only accumulates once the first NextGame has run.
                timerCount += Time.deltaTime;

                //reintroduce
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 keeps the overshoot. For example, 10.3 seconds leaves 0.3
                    // seconds toward the next replay.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }


            if (canChoice)
            {
                // Keys pressed in the same frame add up, so Up and Right together give a diagonal
                // (1, 1, 0), which GetNextInputObject normalises.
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
                    // GetNextInputObject returns the current item when nothing lies in that
                    // direction, so the cursor stays put but the select sound still plays.
                    var nowTarget = GetNextInputObject(inputDirection);

                    currentChoiceTarget = nowTarget;

                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                    HightLightTarget(nowTarget);
                }


                // Enter closes choice and pauses the tip before dispatching, so a second press is
                // ignored while the answer animates.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                    SetCannotChoice();

                    PauseTip();
                    //调用点击函数 游戏1   .
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else
                    {
                        if (gameLayer == 2)
                        {
                            OnChoiceGame2(currentChoiceTarget);
                        }
                        else
                        {
                            if (gameLayer == 3)
                            {
                                OnChoiceGame3(currentChoiceTarget);
                            }
                        }
                    }
                }
            }


            // The tip fires once per step, because doTip stays true until ReTip or PauseTip resets
            // it. Elapsed time grows even while isTips is false, so turning isTips on after 10
            // seconds fires the tip on the next frame.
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
        /// 这里的提示分为两种，一种是超时提示，第二种是直接提示，判定错误的直接提示直接暂停提示计时器
        /// </summary>
        public void PauseTip()
        {
            // Stops the countdown and returns the choice items to their setup pose, which also
            // ends any looping "daantixing" hint.
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }


        /// <summary>
        /// Res the tip.换下一组动画其实就恢复计时器的计时
        /// </summary>
        public void ReTip()
        {

            // Restarts the idle countdown from zero; onAnimatorCallBack calls this when input
            // opens.
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }



        /// <summary>
        /// Ares the set.可操作区域和不可操作区域表示,一方面要设定 可操作区域的范围，另一方面要把小手要把没有答案的图片的范围设进去
        /// </summary>
        public void SetCannotDrag()
        {
            // Turns off raycasts and slide handlers on the four round 1 items. Every choice method
            // calls this first, so no second drag can start while an answer plays out.
            daoju_gu_spine.GetComponent<SkeletonGraphic>().raycastTarget = false;
            daoju_gu_spine.RemoveSlideEvent();

            daoju_shouji_spine.GetComponent<SkeletonGraphic>().raycastTarget = false;
            daoju_shouji_spine.RemoveSlideEvent();

            daoju_shu_spine.GetComponent<SkeletonGraphic>().raycastTarget = false;
            daoju_shu_spine.RemoveSlideEvent();

            daoju_zuqiu_spine.GetComponent<SkeletonGraphic>().raycastTarget = false;
            daoju_zuqiu_spine.RemoveSlideEvent();


        }


        /// <summary>
        /// Sets the can drag.
        /// </summary>
        public void SetCanDrag()
        {
            // Each item gets raycasts plus begin, move and end slide handlers. The four blocks
            // differ only in the item and in the SlideContent field they fill.
            daoju_gu_spine.GetComponent<SkeletonGraphic>().raycastTarget = true;
            guContent = daoju_gu_spine.AddSlideEvent().BeginSlide(() =>
            {      

                var g = daoju_gu_spine;
                // A drag moves a clone drawn on top, leaving the original in its slot as the
                // return target.
                slideTarget = Instantiate(g, g.transform.parent);
                slideTarget.transform.SetAsLastSibling();
                slideTarget.transform.position = g.transform.position;

            }).OnSlide((Vector3 v) =>
            {
                // v is added to the original's position, so the handler treats it as an offset
                // from the original item.
                slideTarget.transform.position = v + daoju_gu_spine.transform.position;
            }).EndSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_gu_spine.transform.position;

                //拖拽选取物体 与何种程度上 算作和物体吻合
                bool isBreak = false;
                // A drop made while paused or while choice is closed is ignored.
                if (isPause)
                {
                    isBreak = true;
                }

                if (!canChoice)
                {
                    isBreak = true;
                }

                if (isBreak)
                {
                    return;
                }




                // The drop counts only when the clone lies within sqrMinDst, a squared world
                // distance, of the current bubble. With the default of 2, that is about 1.41
                // units.
                var sqr = Vector3.SqrMagnitude(showList[gameProgress - 1].transform.position - slideTarget.transform.position);
                //这里没有做目标是不是激活的检测，但是不激活其实受控制的
                if (sqr < sqrMinDst)
                {
                    currentChoiceTarget = daoju_gu_spine;
                    // The dropped item becomes the selection before the answer is checked, so a
                    // replay after an error starts from it.
                    HightLightTarget(daoju_gu_spine);


                    OnChoiceGame1(daoju_gu_spine, guContent);


                }
                else
                {
                    // A miss tweens the clone back to the original over 0.2 seconds and then
                    // destroys it.
                    var temp = slideTarget;
                    temp.transform.DOMove(daoju_gu_spine.transform.position, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Destroy(temp);
                    });
                }



            });





            daoju_shouji_spine.GetComponent<SkeletonGraphic>().raycastTarget = true;
            // Same handlers as above, for daoju_shouji_spine.
            shoujiContent = daoju_shouji_spine.AddSlideEvent().BeginSlide(() =>
            {

                var g = daoju_shouji_spine;
                slideTarget = Instantiate(g, g.transform.parent);
                slideTarget.transform.SetAsLastSibling();
                slideTarget.transform.position = g.transform.position;

            }).OnSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_shouji_spine.transform.position;
            }).EndSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_shouji_spine.transform.position;

                //拖拽选取物体 与何种程度上 算作和物体吻合
                bool isBreak = false;
                if (isPause)
                {
                    isBreak = true;
                }

                if (!canChoice)
                {
                    isBreak = true;
                }

                if (isBreak)
                {
                    return;
                }




                var sqr = Vector3.SqrMagnitude(showList[gameProgress - 1].transform.position - slideTarget.transform.position);
                if (sqr < sqrMinDst)
                {
                    currentChoiceTarget = daoju_shouji_spine;
                    HightLightTarget(daoju_shouji_spine);


                    OnChoiceGame1(daoju_shouji_spine, shoujiContent);


                }
                else
                {
                    var temp = slideTarget;
                    temp.transform.DOMove(daoju_shouji_spine.transform.position, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Destroy(temp);
                    });
                }



            });


            daoju_shu_spine.GetComponent<SkeletonGraphic>().raycastTarget = true;
            // Same handlers as above, for daoju_shu_spine.
            shuContent = daoju_shu_spine.AddSlideEvent().BeginSlide(() =>
            {

                var g = daoju_shu_spine;
                slideTarget = Instantiate(g, g.transform.parent);
                slideTarget.transform.SetAsLastSibling();
                slideTarget.transform.position = g.transform.position;

            }).OnSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_shu_spine.transform.position;
            }).EndSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_shu_spine.transform.position;

                //拖拽选取物体 与何种程度上 算作和物体吻合
                bool isBreak = false;
                if (isPause)
                {
                    isBreak = true;
                }

                if (!canChoice)
                {
                    isBreak = true;
                }

                if (isBreak)
                {
                    return;
                }




                var sqr = Vector3.SqrMagnitude(showList[gameProgress - 1].transform.position - slideTarget.transform.position);
                if (sqr < sqrMinDst)
                {
                    currentChoiceTarget = daoju_shu_spine;
                    HightLightTarget(daoju_shu_spine);


                    OnChoiceGame1(daoju_shu_spine, shuContent);


                }
                else
                {
                    var temp = slideTarget;
                    temp.transform.DOMove(daoju_shu_spine.transform.position, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Destroy(temp);
                    });
                }



            });

            //个性化的东西 多少是需要手动设计的
            daoju_zuqiu_spine.GetComponent<SkeletonGraphic>().raycastTarget = true;
            // Same handlers as above, for daoju_zuqiu_spine.
            zuqiuContent = daoju_zuqiu_spine.AddSlideEvent().BeginSlide(() =>
            {

                var g = daoju_zuqiu_spine;
                slideTarget = Instantiate(g, g.transform.parent);
                slideTarget.transform.SetAsLastSibling();
                slideTarget.transform.position = g.transform.position;

            }).OnSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_zuqiu_spine.transform.position;
            }).EndSlide((Vector3 v) =>
            {
                slideTarget.transform.position = v + daoju_zuqiu_spine.transform.position;

                //拖拽选取物体 与何种程度上 算作和物体吻合
                bool isBreak = false;
                if (isPause)
                {
                    isBreak = true;
                }

                if (!canChoice)
                {
                    isBreak = true;
                }

                if (isBreak)
                {
                    return;
                }



                var sqr = Vector3.SqrMagnitude(showList[gameProgress - 1].transform.position - slideTarget.transform.position);
                if (sqr < sqrMinDst)
                {
                    currentChoiceTarget = daoju_zuqiu_spine;
                    HightLightTarget(daoju_zuqiu_spine);


                    OnChoiceGame1(daoju_zuqiu_spine, zuqiuContent);


                }
                else
                {
                    var temp = slideTarget;
                    temp.transform.DOMove(daoju_zuqiu_spine.transform.position, 0.2f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Destroy(temp);
                    });
                }






            });





        }


        #endregion





        #region choice


        /// <summary>
        /// Ons the choice game1.
        /// </summary>
        /// <param name="currentChoiceTarget">Current choice target.</param>
        /// <param name="slidecontent">Slidecontent.</param>
        public void OnChoiceGame1(GameObject currentChoiceTarget, SlideContent slidecontent = null)
        {
            // Checks a round 1 answer by comparing the chosen item's SkeletonDataAsset with the
            // one stored for the current bubble. Both the drag and keyboard paths play out on a
            // clone and end in OnAnswerCorrect or OnAnswerError.
            SetCannotDrag();
            SetCannotChoice();

            var targetAsset = currentChoiceTarget.GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset;


            if (targetAsset == this.currentTargetAsset)
            {
                // A dropped clone already sits on the bubble, so a correct drag finishes at once.
                if (slideTarget != null)
                {
                    OnAnswerCorrect();
                    Destroy(slideTarget);

                }
                else
                {
                    // Keyboard choice: a clone flies from the item to the current bubble in 0.5
                    // seconds before the result is applied.
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        OnAnswerCorrect();
                        Destroy(temp);
                    });
                }

            }
            else
            {
                if (slideTarget != null)
                {
                    // Wrong drop: the clone plays "huidacuowu". When it completes, the handler
                    // unsubscribes itself so it runs only once, flies the clone back to the
                    // original in 0.5 seconds, then reports the error and clears slideTarget.
                    Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack = null;

                    errorAnimationCallBack = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                    {
                        slideTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack;
                        slideTarget.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                        {

                            OnAnswerError();
                        Destroy(slideTarget);
                            slideTarget = null;
                        });
                    });

                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                    slideTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack;
                }
                else
                {
                    // Wrong keyboard choice: fly to the bubble, play the error animation, fly
                    // back, then report the error.
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack1 = null;

                        errorAnimationCallBack1 = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                        {
                            temp.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack1;
                            temp.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {

                                OnAnswerError();
                            Destroy(temp);


                            });
                        });

                        SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                        temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack1;

                    });
                }
            }



        }


        /// <summary>
        /// Same flow as OnChoiceGame1, but correctness is a name comparison with currentLeftName.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {

            SetCannotDrag();
            SetCannotChoice();

            // GameObject.name is compared as an exact, case-sensitive string.
            if (currentChoiceTarget.name == this.currentLeftName)
            {

                if (slideTarget != null)
                {
                    OnAnswerCorrect();
                    Destroy(slideTarget);

                }
                else
                {
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        OnAnswerCorrect();
                        Destroy(temp);
                    });
                }

            }
            else
            {
                if (slideTarget != null)
                {
                    Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack = null;

                    errorAnimationCallBack = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                    {
                        slideTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack;
                        slideTarget.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                        {

                            OnAnswerError();
                        Destroy(slideTarget);
                            slideTarget = null;
                        });
                    });

                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                    slideTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack;
                }
                else
                {
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack1 = null;

                        errorAnimationCallBack1 = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                        {
                            temp.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack1;
                            temp.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {

                                OnAnswerError();
                            Destroy(temp);


                            });
                        });

                        SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                        temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack1;

                    });
                }
            }
        }

        /// <summary>
        /// Same flow as OnChoiceGame2, used for round 3.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotDrag();
            SetCannotChoice();

            if (currentChoiceTarget.name == this.currentLeftName)
            {
                if (slideTarget != null)
                {
                    OnAnswerCorrect();
                    Destroy(slideTarget);

                }
                else
                {
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        OnAnswerCorrect();
                        Destroy(temp);
                    });
                }

            }
            else
            {

                if (slideTarget != null)
                {
                    Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack = null;

                    errorAnimationCallBack = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                    {
                        slideTarget.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack;
                        slideTarget.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                        {

                            OnAnswerError();
                        Destroy(slideTarget);
                            slideTarget = null;
                        });
                    });

                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                    slideTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack;
                }
                else
                {
                    var temp = Instantiate(currentChoiceTarget, currentChoiceTarget.transform.parent);
                    temp.transform.position = currentChoiceTarget.transform.position;


                    temp.transform.DOMove(showList[gameProgress - 1].transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        Spine.AnimationState.TrackEntryDelegate errorAnimationCallBack1 = null;

                        errorAnimationCallBack1 = new Spine.AnimationState.TrackEntryDelegate((TrackEntry v) =>
                        {
                            temp.GetComponent<SkeletonGraphic>().AnimationState.Complete -= errorAnimationCallBack1;
                            temp.transform.DOMove(currentChoiceTarget.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
                            {

                                OnAnswerError();
                            Destroy(temp);


                            });
                        });

                        SingletonMono<SoundMgr>.Instance.PlayClip("T14L5WupingCuowu", false, 1f);
                        temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete += errorAnimationCallBack1;

                    });
                }
            }
        }



        #endregion

        /// <summary>
        /// Clearing currentCursor also stops Update from toggling the cursor during pauses, until
        /// HightLightTarget assigns it again.
        /// </summary>
        public void HideAllCursor()
        {
            this.cursor1.SetActive(false);
            currentCursor = null;
        }



        #region 回答正确和回答错误

        /// <summary>
        /// Records the win and reveals the answer in the current bubble. It then either advances to
        /// the next step after 0.5 seconds or, after the fourth step, plays the round-complete
        /// sequence.
        /// </summary>
        public void OnAnswerCorrect()
        {
            this.isReIntroduce = false;
            this.reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();
            // PK mode only remembers the outcome; normal play counts it and clears ReAnswer.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount++;
                ReAnswer = false;
            }
            //动画，语音播报，当前答案 入框 
            GameObject rightAns = null;
            GameObject questionMark = null;
            // Any gameProgress other than 1, 2 or 3 is treated as step 4.
            if (gameProgress == 1)
            {
                rightAns = showList[0].transform.Find("spine/a").gameObject;
                questionMark = showList[0].transform.Find("wenhao").gameObject;
            }
            else
            {
                if (gameProgress == 2)
                {
                   rightAns = showList[1].transform.Find("spine/a").gameObject;
                    questionMark = showList[1].transform.Find("wenhao").gameObject;
                }
                else
                {
                    if (gameProgress == 3)
                    {
                        rightAns = showList[2].transform.Find("spine/a").gameObject;
                        questionMark = showList[2].transform.Find("wenhao").gameObject;
                    }
                    else
                    {
                        rightAns = showList[3].transform.Find("spine/a").gameObject;
                        questionMark = showList[3].transform.Find("wenhao").gameObject;
                    }
                }
            }


              // The answer's entry animation is replayed through DoAndDelayShowGameObject, which
              // passes along the local position recorded for this object on its first use.
              DoAndDelayShowGameObject(rightAns, () =>
                {
                    rightAns.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });


            questionMark.SetActive(false);
            // Steps 1 to 3: after 0.5 seconds gameProgress moves on, and RestartGame walks to the
            // next bubble while keeping the cursor on the last item.
            if (this.gameProgress < 4)
            {

                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();//语音
                    DelayDo(() =>
                    {
                        this.gameProgress++;
                        RestartGame();
                    }, 0.5f);
                }

            }
            else
            {
                // Step 4 timeline: at 1 second the correct sound and the ox "dui" state play; at
                // 2.5 seconds this round's bubbles and items are hidden; at 3.5 seconds NextGame
                // starts the next round, ends the game or reports the PK win.
                float temp11 = 1f;
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    this.ox_spine.GetComponent<Animator>().Play("dui");
                }, temp11);

                float temp = 1.5f;
                //整个关卡过去消失

                DelayDo(() =>
                    {

                    // Only rounds 1 and 2 of normal play clear their objects here. After round 3,
                    // and in PK mode, they stay on screen when NextGame runs.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        if (gameLayer == 1)
                        {
                            this.ti1_qipao_1.SetActive(false);
                            this.ti1_qipao_2.SetActive(false);
                            this.ti1_qipao_3.SetActive(false);
                            this.ti1_qipao_4.SetActive(false);
                            this.daoju_zuqiu_spine.SetActive(false);
                            this.daoju_gu_spine.SetActive(false);
                            this.daoju_shouji_spine.SetActive(false);
                            this.daoju_shu_spine.SetActive(false);
                        }
                        else
                        {
                            if (gameLayer == 2)
                            {
                                this.ti2_qipao_1.SetActive(false);
                                this.ti2_qipao_2.SetActive(false);
                                this.ti2_qipao_3.SetActive(false);
                                this.ti2_qipao_4.SetActive(false);
                                this.daoju_aoteman.SetActive(false);
                                this.daoju_gouxiong.SetActive(false);
                                this.daoju_jiqiren.SetActive(false);
                                this.daoju_konglong.SetActive(false);
                            }
                        }
                    }





                    float temp1 = 1f;
                        DelayDo(() =>
                        {
                            NextGame();
                        }, temp1);

                    }, temp + temp11);


            }
        }



        /// <summary>
        /// Records the miss, plays the error feedback, and 1 second later (2 seconds in PK mode)
        /// repeats the instructions and calls NextGame. That call replays the step in normal play
        /// or reports the PK loss.
        /// </summary>
        public void OnAnswerError()
        {
            // isReanswer makes the replayed step skip the walk animation and open input after 0.5
            // seconds.
            isReanswer = true;
            HideAllCursor();
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                // ReAnswer is what makes the following NextGame call RestartGame instead of
                // advancing gameLayer.
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            this.ox_spine.GetComponent<Animator>().Play("cuo");
            float nextDelayTime = 1f;
            if (isPKModel)
            {
                nextDelayTime = 2;
            }
            DelayDo(() =>
            {
                PlaySoundDetal();
                NextGame();
            }, nextDelayTime);
        }




        #endregion



		#region Tip


		/// <summary>
		/// Dos the tip content.
		/// </summary>
		private void DoTipContent()
        {

            // Loops "daantixing" on the first toShowList item whose SkeletonDataAsset equals
            // currentTargetAsset, and does nothing when none match. currentTargetAsset is only
            // assigned during round 1 steps.
            var spine = this.toShowList[0].GetComponent<SkeletonGraphic>().skeletonDataAsset;
            if (spine == currentTargetAsset)
            {
                this.toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
            }
            else
            {
                var spine1 = this.toShowList[1].GetComponent<SkeletonGraphic>().skeletonDataAsset;
                if (spine1 == currentTargetAsset)
                {
                    this.toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);

                }
                else
                {
                    var spine2 = this.toShowList[2].GetComponent<SkeletonGraphic>().skeletonDataAsset;
                    if (spine2 == currentTargetAsset)
                    {
                        this.toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                    }
                    else
                    {
                        var spine3 = this.toShowList[3].GetComponent<SkeletonGraphic>().skeletonDataAsset;
                        if (spine3 == currentTargetAsset)
                        {
                            this.toShowList[3].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                        }
                    }
                }
            }

            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            // toShowList is still null when NextGame's PauseTip runs before the first round has
            // built it.
            if (toShowList == null)
            {
                return;
            }
            // All four items are reset, since the hint may be on any of them.
            SetDefaultSpineAnimation(toShowList[0]);
            SetDefaultSpineAnimation(toShowList[1]);
            SetDefaultSpineAnimation(toShowList[2]);
            SetDefaultSpineAnimation(toShowList[3]);
            Debug.Log("stop tip content");
        }






		#endregion


		#region HelpMethod

		public void SetCanChoice()
        {
            // Read by Update and by the drag end handlers; SetCannotChoice closes it again.
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }



        /// <summary>
        /// Returns an item to its setup pose and clears its animation tracks. Items whose Skeleton
        /// is still null are skipped.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var skeleton = g.GetComponent<SkeletonGraphic>();
            if (skeleton.Skeleton != null)
            {
                skeleton.Skeleton.SetToSetupPose();
                skeleton.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Determines whether this instance is a PK mode.
        /// </summary>
        /// <returns><c>true</c> if this instance is a PK mode; otherwise, <c>false</c>.</returns>
        private bool IsPKMode()
        {

            // defaultIsPK is always false here, so the mode always comes from DataMgr. The else
            // branch, which pins pkRound to 3, is reached only if that value is set to true.
            var defaultIsPK = false;

            //设计特殊模式的出入口
            if (!defaultIsPK)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                        break;
                    case GamePlayModeEnum.DayTask:
                        break;
                    case GamePlayModeEnum.DayTaskRestart:
                        break;
                    case GamePlayModeEnum.Pk:
                        // PK is the only mode that returns true, and it also reads the round index
                        // from PkQuestionMgr.
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                    default:
                        break;
                }

                return false;
            }
            else
            {
                pkRound = 3;
                return true;
            }
        }


		#endregion


		#region delayRes
		/// <summary>
		/// Does the and delay show game object.
		/// </summary>
		/// <param name="g">The game object.</param>
		/// <param name="action">Action.</param>
		private void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            // Records each object's local position the first time it is seen and passes that first
            // position on every later call, even if the object has moved since. Each call adds a
            // new DelayPlayer component to the object.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer d = g.AddComponent<DelayPlayer>();

            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);

        }




        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {


            // Adds a DelayPlayer to g and passes the action on without any recorded position.
            DelayPlayer d = g.AddComponent<DelayPlayer>();

            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);

        }


        private DelayPlayer DelayDo(System.Action action, float v)
        {
            // Each call adds a separate DelayPlayer to this panel's GameObject and returns it, so
            // every scheduled action has its own component.
            DelayPlayer d = this.gameObject.AddComponent<DelayPlayer>();



            return d.DelayDo(action, v);
        }
		#endregion

		#region 输入控制

		protected override void OnDestroy()
        {
            base.OnDestroy();
            // KillAll(false) kills every active tween without completing it, including tweens on
            // objects outside this panel.
            DOTween.KillAll(false);

            OtherEx.Clear();
        }


        //手写方式
        private void InitLayerChecks()
        {
            // Replaces the whole map, dropping every registered target; the StartGame methods
            // refill it.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }

        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Layers are created on demand, and an object already in the layer is not added twice.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var temp = inputLayerChecks[layer];

            if (!temp.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        private void RemoveCheckTarget(GameObject gameObject)
        {

            // Removes the object only from the first layer that contains it.
            foreach (var temp in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[temp].Contains(gameObject))
                {
                    inputLayerChecks[temp].Remove(gameObject);
                    break;
                }
            }
        }


        /// <summary>
        /// Returns the target in currentLayer closest to lastCheck, or null when that layer holds
        /// one item or none. currentLayer must already be a registered layer, or the dictionary
        /// lookup throws.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {


            var checkThisLayer = inputLayerChecks[currentLayer];

            //获取当前层级的距离最小值，所以遍历单纯考虑close dst
            //最近的那个目标，且没有被check。

            float tempSqrMin = float.MaxValue;
            GameObject tempGameObject = null;

            if (checkThisLayer.Count == 1)
            {
                tempGameObject = null;
            }
            else
            {
                foreach (var temp in checkThisLayer)
                {

                    // lastCheck itself is skipped, so the result is always a different item.
                    if (temp != lastCheck)
                    {
                        var tempDir = temp.transform.position - lastCheck.transform.position;

                        var tempSqr = Vector3.SqrMagnitude(tempDir);

                        if (tempSqr < tempSqrMin)
                        {
                            tempSqrMin = tempSqr;
                            tempGameObject = temp;
                        }
                    }

                }
            }


            return tempGameObject;
        }

        /// <summary>
        /// Finds the layer holding g and makes g the navigation origin. If no layer holds g, only
        /// currentChoiceTarget changes.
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

            currentChoiceTarget = g;
        }


        /// <summary>
        /// Moves the selection to the nearest other target, highlights it, and removes the given
        /// object from the layer map so it cannot be reached again.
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

        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Normalising the direction keeps the dot product below equal to the cosine between
            // the two directions.
            inputDirection = Vector3.Normalize(inputDirection);

            var checkThisLayer = inputLayerChecks[currentLayer];

            float tempSqrMin = float.MaxValue;

            // With angleOfCheck at 90°, the cosine is about 0, so a candidate counts when it lies
            // in the half-plane the key points into. For example, from the slot at y 65, pressing
            // Up gives the item at 244 a dot of 1 and the one at -110 a dot of -1; the nearest
            // candidate with a positive dot wins.
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            GameObject directionCheck = null;

            foreach (var temp in checkThisLayer)
            {
                if (temp != lastCheck)
                {
                    var tempDir = temp.transform.position - lastCheck.transform.position;
                    var normalTempDir = Vector3.Normalize(tempDir);

                    float tempdot = Vector3.Dot(normalTempDir, inputDirection);

                    if (tempdot > cosAngle)
                    {
                        var tempSqr = Vector3.SqrMagnitude(tempDir);

                        if (tempSqr < tempSqrMin)
                        {
                            tempSqrMin = tempSqr;
                            directionCheck = temp;
                        }
                    }
                }
            }





            // Without a candidate, lastCheck stays the same and the caller re-highlights the
            // current item.
            if (directionCheck != null)
            {
                lastCheck = directionCheck;
            }

            return lastCheck;
        }

		#endregion


		// 基础隐藏
		private void HideGameObjects(List<GameObject> gameObjects)
		{
			// Deactivates every object in the list; the list must not contain null entries.
			foreach (var gameObject in gameObjects)
			{
				gameObject.SetActive(false);
			}
		}

		private void SetDefaultShaders(List<GameObject> gameObjects)
		{
			// Applies the same shader as SetDefaultShader to each object; each must carry a
			// SkeletonGraphic.
			foreach (var gameObject in gameObjects)
			{
				gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
			}
		}
	}
}
