/*
 * Runs a three-layer drag-and-place puzzle. In each layer the player fills the outlined slots of a
 * figure one step at a time, picking a piece with the arrow keys and Enter or by dragging it onto
 * the slot. Start shows a title and then calls NextGame, which advances gameLayer (or, in PK mode,
 * jumps straight to the layer given by pkRound). StartGame1/2/3 slide the frames in and call
 * DoGameProgress to lay out the candidates of the current step. Every choice goes through
 * OnChoiceGame1, which tweens the piece to its slot and ends in OnAnswerCorrect or OnAnswerError;
 * both set ReAnswer and call NextGame, which rebuilds the step, reopens it or moves on. gameLayer,
 * gameProgress, canChoice and the SDelayPlayer queue are shared by all of these, and every delayed
 * action runs only from Update.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    public class GamePrimaryT25L3 : GameBasePanel
    {
        #region 各种对象定义
        //宣传
        public GameObject title;

        //游戏本体
        public GameObject gameContent;
        /// <summary>
        /// Clip name that ShowTitle plays once while the title is on screen.
        /// </summary>
        private string gamePrimaryNameString = "GamePrimaryNameT25L3";
        /// <summary>
        /// Intro clip played by PlaySoundDetal and stopped by StopSoundDetal; StartGame1/2/3 copy
        /// it into introduceString so Update can repeat it.
        /// </summary>
        private string gameIntroduceString = "PrimaryIntroduceT25L3";
        /// <summary>
        /// Clip name played by playSoundChoiceObjectEnter.
        /// </summary>
        private string choiceObjectString = "T7L4ChoiceItem";

        //用于声音播放
        public STimeStateTracker SDelayPlayer;
        
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Filled on first use by getCanvas and reused after that.
        /// </summary>
        private Canvas canvas;

        //暂停事件响应
        Action<bool> onpauseEvent;
        
        //光标1
        public GameObject cursor1;

        //对错动画对象
        public GameObject ox_spine;

        #region 数据定义

        //基本固有属性
        private int gameLayer;

        /// <summary>
        /// Replaced with a new empty dictionary on every NextGame call.
        /// </summary>
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PK outcome that NextGame reports once the round's layer is over. OnAnswerCorrect sets it
        /// true only after the layer's final step; earlier steps and any wrong answer set it false.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Tells NextGame to stay in the current layer instead of advancing. OnAnswerCorrect sets
        /// it while steps remain, and OnAnswerError sets it in normal mode; RestartGame clears it.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// Seconds of idle time before Update fires DoTipContent.
        /// </summary>
        private float tipMaxTime = 10f;

        //提示
        private bool tip = false;
        /// <summary>
        /// Set once DoTipContent has fired, which stops the tip countdown until PauseTip or ReTip
        /// resets it.
        /// </summary>
        private bool doTip = false;
        /// <summary>
        /// Seconds counted by Update while tip is on and doTip is off.
        /// </summary>
        private float tipCurrentTime = 0;
        /// <summary>
        /// In PK mode the first NextGame call starts the round and sets this flag; every later call
        /// reports Win or Lose instead.
        /// </summary>
        private bool playedPK = false;

        private bool playPrologue = true;
        /// <summary>
        /// Clip that Update replays every 10 s while isReIntroduce is set.
        /// </summary>
        private string introduceString = string.Empty;

        #endregion

        #region 场景装饰对象定义

        /// <summary>
        /// Start only checks that this object carries a MaskArea2 component and logs an error if it
        /// does not.
        /// </summary>
        public GameObject particleArea;

        #endregion



       #region 题型一对象map

       /// <summary>
       /// Root of layer 1. Pieces are reparented under it while they fly to their slot, so the
       /// local poses in OnChoiceGame1 are measured in its space. It must have a child named
       /// "jiqiren", which is used to set the pieces' draw order.
       /// </summary>
       public GameObject ti1;
       /// <summary>
       /// Candidates for layer 1 step 1. The entry at index 0 when DoGameProgress runs becomes
       /// correctTarget, and DoGameProgress then reorders this same list by height.
       /// </summary>
       public List<GameObject> ti1_timu_shous;
       /// <summary>
       /// Slot for layer 1 step 1. It needs children named "kuang" (the blinking outline) and
       /// "jianying". Its world position is the drop point that EndDrag measures against.
       /// </summary>
       public GameObject ti1_shou;
       /// <summary>
       /// Candidates for layer 1 step 2, the last step of layer 1; handled the same way as
       /// ti1_timu_shous.
       /// </summary>
       public List<GameObject> ti1_timu_jiaos;
       /// <summary>
       /// Slot for layer 1 step 2. Filling it ends layer 1 and triggers the particle burst.
       /// </summary>
       public GameObject ti1_jiao;
       
       #endregion
       
       #region 题型二对象map

       /// <summary>
       /// Root of layer 2. It must have children named "jiaoB" and "jiqiren", which set the draw
       /// order of moving pieces.
       /// </summary>
       public GameObject ti2;
       /// <summary>
       /// Candidates for layer 2 step 1; index 0 on entry is the correct one.
       /// </summary>
       public List<GameObject> ti2_timu_shous;
       /// <summary>
       /// Slot for layer 2 step 1, with "kuang" and "jianying" children.
       /// </summary>
       public GameObject ti2_shou;
       /// <summary>
       /// Candidates for layer 2 step 2.
       /// </summary>
       public List<GameObject> ti2_timu_jiaoAs;
       /// <summary>
       /// Slot for layer 2 step 2.
       /// </summary>
       public GameObject ti2_jiaoA;
       /// <summary>
       /// Candidates for layer 2 step 3, the last step of that layer.
       /// </summary>
       public List<GameObject> ti2_timu_jiaoBs;
       /// <summary>
       /// Slot for layer 2 step 3. Filling it ends layer 2 and triggers the particle burst.
       /// </summary>
       public GameObject ti2_jiaoB;
       
       #endregion
       
       #region 题型三对象map

       /// <summary>
       /// Root of layer 3. Its children "jiqirentou", "shen" and "jiqiren" are looked up by name to
       /// set draw order, so renaming them breaks both dragging and keyboard choice.
       /// </summary>
       public GameObject ti3;
       /// <summary>
       /// Candidates for layer 3 step 1.
       /// </summary>
       public List<GameObject> ti3_timu_ers;
       /// <summary>
       /// Slot for layer 3 step 1.
       /// </summary>
       public GameObject ti3_er;
       /// <summary>
       /// Candidates for layer 3 step 4, the final step. When that step ends, its leftover
       /// candidates are kept rather than destroyed.
       /// </summary>
       public List<GameObject> ti3_timu_jiaos;
       /// <summary>
       /// Slot for layer 3 step 4. Filling it ends the layer and triggers the particle burst.
       /// </summary>
       public GameObject ti3_jiao;
       /// <summary>
       /// Candidates for layer 3 step 3.
       /// </summary>
       public List<GameObject> ti3_timu_shous;
       /// <summary>
       /// Slot for layer 3 step 3.
       /// </summary>
       public GameObject ti3_shou;
       /// <summary>
       /// Candidates for layer 3 step 2.
       /// </summary>
       public List<GameObject> ti3_timu_shens;
       /// <summary>
       /// Slot for layer 3 step 2.
       /// </summary>
       public GameObject ti3_shen;
       
       #endregion

       /// <summary>
       /// Pieces of the current step, ordered top to bottom and rebuilt by DoGameProgress.
       /// AfterGameInit selects index 0 when it is not continuing.
       /// </summary>
       List<GameObject> toShowList;

       /// <summary>
       /// The piece under the cursor, which Enter submits. HightLightTarget, SetDefaultInputObject,
       /// drag begin and arrow keys all write it.
       /// </summary>
       GameObject currentChoiceTarget;
       
       /// <summary>
       /// The cursor currently shown. HideAllCursor sets it to null, which also stops Update from
       /// toggling it on pause.
       /// </summary>
       GameObject currentCursor;

       /// <summary>
       /// Drag handlers of the current step, keyed by piece, so that SetCanChoice and
       /// SetCannotChoice can switch dragging for all of them together.
       /// </summary>
       private Dictionary<GameObject, Solraro.DragContent> dragContents;

       /// <summary>
       /// Right answer for the current step, compared by reference in OnChoiceGame1. It is set to
       /// null once that piece has been placed.
       /// </summary>
       GameObject correctTarget;

       /// <summary>
       /// While true, Update stops after ticking the timers and the drag handlers ignore input.
       /// Start sets it false.
       /// </summary>
       private bool isPrologue = false;

       /// <summary>
       /// Right and left frame panels. StartGame1/2/3 slide them in and DoGameFadeOut slides them
       /// out, both along local x only.
       /// </summary>
       public GameObject kuangR;
       public GameObject kuangL;
       /// <summary>
       /// Per-layer display roots. StartGame shows only its own layer's root, and leftover
       /// candidates of a finished layer are reparented under it.
       /// </summary>
       public GameObject rightTimu1;
       public GameObject rightTimu2;
       public GameObject rightTimu3;

       /// <summary>
       /// Current step within gameLayer, starting at 1. OnChoiceGame1 increments it on a correct
       /// answer, so after a layer's last step it is one past the step count: 3, 4 or 5 for layers
       /// 1, 2 and 3.
       /// </summary>
       int gameProgress = 0;

       /// <summary>
       /// Turns on the 10-second intro replay in Update; reIntroduceTime carries the remainder
       /// between replays.
       /// </summary>
       bool isReIntroduce = false;
       float reIntroduceTime = 0f;
       /// <summary>
       /// Set by the first NextGame call; only after that does Update count timerCount and replay
       /// the intro.
       /// </summary>
       bool isGameStart = false;
       
       /// <summary>
       /// Particle effect shown for 3 s after the last step of a layer.
       /// </summary>
       public GameObject huidazhengqueLizi;
       #endregion

       /// <summary>
       /// Marks that the last attempt was wrong, so RestartGame only reopens input instead of
       /// rebuilding the step.
       /// </summary>
       bool isErrorAnswer = false;
       
       //是否可以选择
       bool canChoice;

       /// <summary>
       /// PK round index from PkQuestionMgr: 1 and 2 pick those layers, and any other value picks
       /// layer 3. Only IsPKMode fills it.
       /// </summary>
       int pkRound;

       /// <summary>
       /// Result of IsPKMode, computed once in Start.
       /// </summary>
       private bool isPKModel;

       /// <summary>
       /// First local position seen for each object passed to DoAndDelayShowGameObject.
       /// </summary>
       Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary; 

        #region 物体输入相关

        /// <summary>
        /// Keyboard navigation candidates grouped by layer id. DoGameProgress always registers
        /// under id 1 and recreates the map through InitLayerChecks.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Object the keyboard selection stands on; GetNextInputObject and GetNearestCheckTarget
        /// measure from it.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Half-width in degrees of the search cone used by GetNextInputObject. 60 gives a
        /// dot-product threshold of cos 60° = 0.5.
        /// </summary>
        private float angleOfCheck = 60f;
        /// <summary>
        /// Layer id found by SetDefaultInputObject. It is -1 until then, and indexing
        /// inputLayerChecks with a missing key throws KeyNotFoundException.
        /// </summary>
        int currentLayer = -1;

        #endregion
        /// <summary>
        /// Plays the shared intro clip; StopSoundDetal stops the same clip name.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString);
        }

        /// <summary>
        /// Logs, then plays the entrance clip for selectable items.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        //获取画布
        private Canvas getCanvas()
        {
            // Walks upward starting from the parent, not from this object, until a transform with
            // a Canvas is found, then caches that Canvas. The loop has no other exit, so an
            // ancestor Canvas is required: without one, nowTrans becomes null and the next
            // GetComponent call throws.
            if (canvas == null)
            {
                Transform nowTrans = gameObject.transform.parent;
                while (true)
                {
                    Canvas tempPanel = nowTrans.GetComponent<Canvas>();
                    if (tempPanel != null)
                        break;

                    nowTrans = nowTrans.transform.parent;
                }

                // The loop broke on the transform that holds the Canvas, so reading it again
                // returns that same component.
                canvas = nowTrans.GetComponent<Canvas>();
                return canvas;
            }
            else
                return canvas;
        }

        /// <summary>
        /// Sizes g to cover the whole screen in canvas units. At 1920x1080 with scaleFactor 2, for
        /// example, sizeDelta becomes 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rect = g.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// 游戏开始入口
        protected override void Start()
        {
            // The queue must exist before ShowTitle schedules on it and before Update ticks it.
            SDelayPlayer = new STimeStateTracker();

            // Only logs when the component is missing; start-up continues either way.
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }
            // Assigns the named UI shaders to the materials of the right and wrong marks' Image
            // children "dui" and "cuo".
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            
              // Pause handler: timeScale 0 makes Time.deltaTime zero and halts scaled-time tweens,
              // and 1 resumes them.
              onpauseEvent = (ispause) =>
                {
                    if (ispause)
                    {
                        Time.timeScale=0f;
                    }
                    else
                    {
                        Time.timeScale=1f;
                    }
                };
                RegisterGetPauseEvent(onpauseEvent);
            
              //基本态初始化
            base.Start();
            isPrologue = false;
            // The input map must exist before DoGameProgress fills it, although DoGameProgress
            // also recreates it.
            InitLayerChecks();
            //PK初始化isPKModel()
            isPKModel = IsPKMode();
            

            // The NextGame call that ShowTitle schedules reads isPKModel and pkRound, which are
            // set just above.
            ShowTitle();
        }
        
        /// <summary>
        /// Resets a SkeletonGraphic's material shader to the premultiplied-alpha Spine shader.
        /// </summary>
        void SetDefaultShader(GameObject g )
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        //宣传展示
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString);
            // After 4 s of queue time the title gives way to the game content and NextGame starts
            // the first layer. The queue only advances in unpaused Updates, so pausing lengthens
            // this wait.
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();

               NextGame();

            }, 4);
        }

        public void InitAllGameStates()
        {
           //不需要载入的内容
        }

        /// 跳关游戏方法
        public void NextGame()
        {
            //设置游戏状态启动
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // A fresh call restarts any running tip countdown from zero.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // ReAnswer means the current layer is still open, either with steps left or after a
            // wrong try in normal mode, so the step is rebuilt or reopened instead of advancing.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }


            // PK mode plays a single layer. pkRound picks it on the first call, and the next call
            // that arrives without ReAnswer reports the result to PkQuestionMgr.
            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        PauseTip();
                        ReTip();
                        // gameLayer must be set before StartGame runs, because DoGameProgress and
                        // the drag handlers branch on it.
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
                    // PKResult is true only if the final step was answered correctly. A wrong
                    // answer in PK leaves ReAnswer false, so the flow lands here and reports Lose.
                    if (PKResult)
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    else
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                }
            }
            else
            {
                // Normal mode runs layers 1, 2 and 3 in order; the call after layer 3 finishes
                // reaches gameLayer 4 and sends the score.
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

        //重来
        public void RestartGame()
        {
            // Cleared first, so the following NextGame advances unless something sets the flag
            // again.
            ReAnswer = false;
            PauseTip();
            ReTip();
            
            // After a wrong answer the same pieces stay and the wrong one tweens back, so only
            // input is reopened. After a correct step with steps left, AfterGameInit rebuilds the
            // layout for the already incremented gameProgress.
            if (isErrorAnswer)
            {
                SetCanChoice();
                isErrorAnswer = false;
            }
            else
            {
                // continueGame true selects currentChoiceTarget, which DoGameProgress has just set
                // to the topmost new piece through SetDefaultInputObject.
                AfterGameInit(gameLayer,true,true);
            }
        }

        /// <summary>
        /// Moves the single cursor (cursor1) onto defaultTarget, makes that target the current
        /// choice and starts the cursor animation. playEffectChoice adds the confirm sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            if (!playEffectChoice)
            {
                
            }
            else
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
      
            // The world position is copied first and the offset is then added in local units, so
            // the cursor sits 190 right and 50 down from the target in its parent's space.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;


            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentCursor.transform.localPosition += new Vector3(190, -50, 0);
        }

        /// <summary>
        /// Registers a drag handler for piece g after delayTime (1.2 s when needDelay is true,
        /// otherwise 0) and stores it in dragContents. Dragging starts disabled and only
        /// SetCanChoice enables it, so a handler registered after the last SetCanChoice call stays
        /// inert until the next one.
        /// </summary>
        public void AddDragContent(GameObject g, bool needDelay)
        {
            if (dragContents == null)
            {
                dragContents = new Dictionary<GameObject, Solraro.DragContent>();
            }
            
            float delayTime = 0;
            if (needDelay)
            {
                 delayTime = 1.2f;
                SDelayPlayer.DelayDo(() =>
                {
                    
                }, delayTime + 0.3f);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                    
                }, delayTime + 0.1f);
            }

          

            // Parent and world position are read when this delayed call runs; the wrong-drop
            // animation later returns the piece to them.
            SDelayPlayer.DelayDo(() =>
            {
                //baseParent;
                Transform currentTrans = g.transform;

              

                Transform baseParent = currentTrans.parent;
                //basePosition;
               Vector3 basePosition = currentTrans.position;
               
               // Layer root the dragged piece is reparented into. Any gameLayer other than 1 or 2
               // uses ti3.
               GameObject ti = null;
               if (gameLayer == 1)
               {
                ti = ti1;
               }
               else if (gameLayer == 2)
               {
                ti = ti2;
               }
               else
               {
                ti = ti3;
               }

               Solraro.DragContent dragContent = null;
              // The chain starts with auto-back on at 0.5 and dragging off. EndDrag changes the
              // auto-back for each drop, and SetCanChoice turns dragging on.
              dragContent = Solraro.OtherEx.AddDragEvent(g).SetAutoBack(true, 0.5f).SetCanDrag(false).BeginDrag(() =>
                {
                  
                    
                    // Ignored while paused or while choices are closed, so a drag during an answer
                    // animation does nothing.
                    bool a = false;
                    if (isPause)
                    {
                        a = true;
                    }

                    if (!canChoice)
                    {
                        a = true;
                    }

                    if (a)
                        return;


                    // During a prologue, drags are ignored as well.
                    if (isPrologue)
                        return;

                    // Moving the piece under the layer root lets the sibling index below put it in
                    // front of or behind named parts of the figure.
                    currentTrans.parent = ti.transform;


                    // Draw order per step: layer 2 steps 2 and 3 go right after "jiaoB"; layer 3
                    // steps 1 to 3 go after "jiqirentou" (by +1, +1 and +2), and step 4 takes that
                    // child's own index; every other case goes right after "jiqiren".
                    if (gameLayer == 2 && gameProgress == 2)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiaoB").GetSiblingIndex() + 1);
                    }
                    else if (gameLayer == 2 && gameProgress == 3)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiaoB").GetSiblingIndex() + 1);
                    }
                    else if (gameLayer == 3 && gameProgress == 1)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqirentou").GetSiblingIndex() + 1);
                    }
                    else if (gameLayer == 3 && gameProgress == 2)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqirentou").GetSiblingIndex() + 1);
                    }
                    else if (gameLayer == 3 && gameProgress == 3)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqirentou").GetSiblingIndex() + 2);
                    }
                    else if (gameLayer == 3 && gameProgress == 4)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqirentou").GetSiblingIndex());
                    }   
                    else
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqiren").GetSiblingIndex() + 1);
                    }

                    // Starting a drag also moves the keyboard origin, the current choice and the
                    // cursor onto this piece.
                    lastCheck = g;
                    currentChoiceTarget = g;
                    HightLightTarget(g);
                }).EndDrag(() =>
                {
                    bool a = false;
                    if (isPause)
                    {
                        a = true;
                    }

                    if (!canChoice)
                    {
                        a = true;
                    }

                    if (a)
                        return;
                    
                    
                    if (isPrologue)
                        return;
                    // Slot for the current step; this local name hides the component's own
                    // gameObject property.
                    GameObject gameObject = null;

           

                    if (gameLayer == 1 && gameProgress == 1)
                    {
                       gameObject = ti1_shou;
                    }
                    else if (gameLayer == 1 && gameProgress == 2)
                    {
                        gameObject = ti1_jiao;
                    }
                    
                    
                    else if (gameLayer == 2 && gameProgress == 1)
                    {
                       gameObject = ti2_shou;
                    }
                    else if (gameLayer == 2 && gameProgress == 2)
                    {
                        gameObject = ti2_jiaoA;
                    }
                    else if (gameLayer == 2 && gameProgress == 3)
                    {
                        gameObject = ti2_jiaoB;
                    }
                    
                    
                    else if (gameLayer == 3 && gameProgress == 1)
                    {
                       gameObject = ti3_er;
                    }
                    else if (gameLayer == 3 && gameProgress == 2)
                    {
                        gameObject = ti3_shen;
                    }
                    else if (gameLayer == 3 && gameProgress == 3)
                    {
                        gameObject = ti3_shou;
                    }
                    else if (gameLayer == 3 && gameProgress == 4)
                    {
                        gameObject = ti3_jiao;
                    }


                    // A drop counts only if the piece ends within 1 world unit of the slot. Such a
                    // drop is judged by OnChoiceGame1 as a drop (isFinger); any other drop just
                    // sets a quicker 0.2 s auto-back.
                    if (Vector3.Distance(g.transform.position,gameObject.transform.position)<1)
                    {
                        // Auto-back is switched off so that the tween in OnChoiceGame1 alone moves
                        // the piece.
                        dragContent.SetAutoBack(false, 0.5f);
                        // This callback runs only for a wrong drop. It shakes the piece for 1 s,
                        // tweens it back to the position and parent it had at registration, and
                        // calls OnAnswerError as soon as the shake ends.
                        OnChoiceGame1(g, true,() =>
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T25L3CuowuDoudong");
                            currentTrans.DOShakeRotation(1, Vector3.forward*45, 20, 90, true).OnComplete(() =>
                            {
                                currentTrans.DOMove(basePosition, 1, false).SetEase(Ease.OutQuad).OnComplete(() =>
                                {
                                    currentTrans.parent = baseParent;   
                                });
                                currentTrans.DOLocalRotate(Vector3.zero, 1).SetEase(Ease.OutQuad);
                                OnAnswerError();
                            });
                        });
                    }
                    else
                    {
                        dragContent.SetAutoBack(true, 0.2f);
                    }
                    
                });
              // Dictionary.Add throws if g is already a key; DoGameProgress clears the map before
              // scheduling new registrations.
              dragContents.Add(g,dragContent);
            }, delayTime);
            
        
        }

        /// <summary>
        /// Builds the current step from gameLayer and gameProgress. It picks the correct piece,
        /// shuffles and sorts the candidates, registers them for keyboard and drag input, fades
        /// them in, and shows the slot with a blinking outline. needDelay is true when called from
        /// StartGame (drags register after 1.2 s) and false when called from AfterGameInit.
        /// </summary>
        public void DoGameProgress(bool needDelay = true)
        {
            // Solraro.OtherEx is cleared and dragContents emptied before this step's pieces are
            // registered again.
            Solraro.OtherEx.Clear();
            if (dragContents != null)
            {
                dragContents.Clear();
            }
            GameObject kuangObject = null;
            // Recreating the map keeps candidates from earlier steps out of keyboard navigation.
            InitLayerChecks();
            toShowList = new List<GameObject>();

            List<GameObject> toShowListForInput = new List<GameObject>();
            if (gameLayer == 1)
            {
                if (gameProgress == 1)
                {
                   // Index 0 is read before the shuffle and the sort, so correctTarget is
                   // whichever piece stands first in the list on entry.
                   correctTarget = ti1_timu_shous[0];
                   // Swaps local positions, not list entries. With 3 pieces, i=0 with r=2 swaps
                   // the spots of pieces 0 and 2, then i=1 and i=2 each swap with another random
                   // spot. The positions permute while the list order stays unchanged.
                   for (var i = 0; i < ti1_timu_shous.Count; i++)
                   {
                       int r = UnityEngine.Random.Range(0, ti1_timu_shous.Count);
                       Vector3 p = ti1_timu_shous[r].transform.localPosition;
                       ti1_timu_shous[r].transform.localPosition = ti1_timu_shous[i].transform.localPosition;
                        ti1_timu_shous[i].transform.localPosition = p;
                   }
                   // ints is the same List object as the field, so the sort below reorders
                   // ti1_timu_shous itself.
                   List<GameObject> ints = ti1_timu_shous;

                   //冒泡排序
                   for (int i = 0; i < ints.Count - 1; i++)
                   {
                       // Pairwise swaps put the highest world y first: y values 10, 30, 20 become
                       // 30, 20, 10. World positions already reflect the local positions assigned
                       // just above.
                       for (int j = i + 1; j < ints.Count; j++)
                       {
                           if (ints[i].transform.position.y < ints[j].transform.position.y)
                           {
                               GameObject temp = ints[i];
                               ints[i] = ints[j];
                               ints[j] = temp;
                           }
                       }
                   }
                   toShowList.AddRange(ti1_timu_shous.ToArray());
                   toShowListForInput.AddRange(ti1_timu_shous.ToArray());
                   AddCheckTargets(toShowListForInput,1);
                   // After the sort, index 0 is the topmost piece, so the cursor starts at the
                   // top. The later steps reach the same piece through
                   // GetFarestObject(Vector3.up).
                   SetDefaultInputObject(toShowList[0]);
                   
                   for (int i = 0; i < ti1_timu_shous.Count; i++)
                   {
                       GameObject g = ti1_timu_shous[i];
                       g.SetActive(true);
                       // Fades each piece's Image alpha to 1 over 0.3 s.
                       ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                       AddDragContent(g, needDelay);
                   }

                   rightTimu1.SetActive(true);
                   ti1_shou.SetActive(true);
                   // The slot's "kuang" child is the outline that the end of this method sets
                   // blinking.
                   kuangObject = ti1_shou.transform.Find("kuang").gameObject;
                   kuangObject.SetActive(true);
                }
                else if (gameProgress == 2)
                {
                   correctTarget = ti1_timu_jiaos[0];
                   for (var i = 0; i < ti1_timu_jiaos.Count; i++)
                   {
                       int r = UnityEngine.Random.Range(0, ti1_timu_jiaos.Count);
                       Vector3 p = ti1_timu_jiaos[r].transform.localPosition;
                       ti1_timu_jiaos[r].transform.localPosition = ti1_timu_jiaos[i].transform.localPosition;
                       ti1_timu_jiaos[i].transform.localPosition = p;
                   }
                   List<GameObject> ints = ti1_timu_jiaos;

                   //冒泡排序
                   for (int i = 0; i < ints.Count - 1; i++)
                   {
                       for (int j = i + 1; j < ints.Count; j++)
                       {
                           if (ints[i].transform.position.y < ints[j].transform.position.y)
                           {
                               GameObject temp = ints[i];
                               ints[i] = ints[j];
                               ints[j] = temp;
                           }
                       }
                   }
                   toShowList.AddRange(ti1_timu_jiaos.ToArray());
                   toShowListForInput.AddRange(ti1_timu_jiaos.ToArray());
                   AddCheckTargets(toShowListForInput,1);
                   // Picks the same piece as index 0 of the sorted list, because ties keep the
                   // earlier entry.
                   SetDefaultInputObject(GetFarestObject(Vector3.up));
                   for (int i = 0; i < ti1_timu_jiaos.Count; i++)
                   {
                       GameObject g = ti1_timu_jiaos[i];
                       g.SetActive(true);
                       ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                       AddDragContent(g, needDelay);
                   }

                   rightTimu1.SetActive(true);
                   ti1_jiao.SetActive(true);
                   kuangObject = ti1_jiao.transform.Find("kuang").gameObject;
                   kuangObject.SetActive(true);
                }
            }
            else if (gameLayer == 2)
            {
                if (gameProgress == 1)
                {
                    // Same procedure as layer 1, applied to ti2_timu_shous. Here the sort reorders
                    // that field in place.
                    List<GameObject> ints = ti2_timu_shous;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu2.SetActive(true);
                    ti2_shou.SetActive(true);
                    kuangObject = ti2_shou.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
                else if (gameProgress == 2)
                {
                    // Same procedure for layer 2 step 2.
                    List<GameObject> ints = ti2_timu_jiaoAs;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu2.SetActive(true);
                    ti2_jiaoA.SetActive(true);
                    kuangObject = ti2_jiaoA.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
                else if (gameProgress == 3)
                {
                    // Same procedure for layer 2 step 3.
                    List<GameObject> ints = ti2_timu_jiaoBs;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu2.SetActive(true);
                    ti2_jiaoB.SetActive(true);
                    kuangObject = ti2_jiaoB.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
            }
            else if (gameLayer == 3)
            {
                if (gameProgress == 1)
                {
                    // Same procedure for layer 3 step 1.
                    List<GameObject> ints = ti3_timu_ers;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu3.SetActive(true);
                    ti3_er.SetActive(true);
                    kuangObject = ti3_er.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
                else if (gameProgress == 2)
                {
                    // Same procedure for layer 3 step 2.
                    List<GameObject> ints = ti3_timu_shens;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu3.SetActive(true);
                    ti3_shen.SetActive(true);
                    kuangObject = ti3_shen.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
                else if (gameProgress == 3)
                {
                    // Same procedure for layer 3 step 3.
                    List<GameObject> ints = ti3_timu_shous;

                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu3.SetActive(true);
                    ti3_shou.SetActive(true);
                    kuangObject = ti3_shou.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }

                if (gameProgress == 4)
                {
                    // Same procedure for layer 3 step 4.
                    List<GameObject> ints = ti3_timu_jiaos;
                    correctTarget = ints[0];
                    for (var i = 0; i < ints.Count; i++)
                    {
                        int r = UnityEngine.Random.Range(0, ints.Count);
                        Vector3 p = ints[r].transform.localPosition;
                        ints[r].transform.localPosition = ints[i].transform.localPosition;
                        ints[i].transform.localPosition = p;
                    }

                    //冒泡排序
                    for (int i = 0; i < ints.Count - 1; i++)
                    {
                        for (int j = i + 1; j < ints.Count; j++)
                        {
                            if (ints[i].transform.position.y < ints[j].transform.position.y)
                            {
                                GameObject temp = ints[i];
                                ints[i] = ints[j];
                                ints[j] = temp;
                            }
                        }
                    }

                    toShowList.AddRange(ints.ToArray());
                    toShowListForInput.AddRange(ints.ToArray());
                    AddCheckTargets(toShowListForInput, 1);

                    SetDefaultInputObject(GetFarestObject(Vector3.up));
                    for (int i = 0; i < ints.Count; i++)
                    {
                        GameObject g = ints[i];

                        g.SetActive(true);
                        ShortcutExtensions46.DOFade(g.GetComponent<Image>(), 1, 0.3f);
                        AddDragContent(g, needDelay);
                    }

                    rightTimu3.SetActive(true);
                    ti3_jiao.SetActive(true);
                    kuangObject = ti3_jiao.transform.Find("kuang").gameObject;
                    kuangObject.SetActive(true);
                }
            }

            // kuangObject stays null for any layer and step with no branch above (layer 1 step 3,
            // for example), and then nothing blinks.
            if (kuangObject != null)
            {
                // Alpha goes between full and 0.3, taking 0.5 s each way; -1 loops means the tween
                // never completes on its own.
                ShortcutExtensions46.DOFade(kuangObject.GetComponent<Image>(),0.3f,0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Starts play of a prepared step. It can rebuild the step with no drag delay, starts the
        /// intro replay timer and the tips, moves the cursor onto toShowList[0] (fresh start) or
        /// currentChoiceTarget (continuing), and opens choices. The gameLayer parameter hides the
        /// field; for values outside 1 to 3 no piece is selected, but choices still open.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false,bool dogameProgress = true)
        {
            if (dogameProgress)
            {
                DoGameProgress(false);
            }

            // Resets the replay timer so the next intro repeat comes 10 s from now.
            isReIntroduce = true;
            reIntroduceTime = 0f;
            
            ReTip();
            //统一初始化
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

            // Enables every handler already in dragContents.
            SetCanChoice();
        }

        /// <summary>
        /// Randomly reorders gameObjects into toShowList, then puts each object at the world
        /// position that the original list held at the same index. It removes every item from the
        /// list passed in, so that list is empty afterwards.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> beforePositions = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                beforePositions.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            
           // i counts the remaining items, and each pass picks one of them uniformly.
           for (int i = gameObjects.Count, j = 0;  i > 0; i--, j--, j++)
            {
                
                int index = UnityEngine.Random.Range(0,i);
                
                    toShowList.Add(gameObjects[index]);
                
                gameObjects.RemoveAt(index);
            }

            // Example: A, B and C at p0, p1 and p2, drawn as C, A, B, end up with C at p0, A at p1
            // and B at p2.
            for (int i = 0; i < beforePositions.Count; i++)
            {
                toShowList[i].transform.position = beforePositions[i];
            }
        }

        #region 过场动画
        //播放动画片段入口

        private void prologue()
        {
            
        }

        #endregion

        //游戏1入口加载内容
        public void StartGame1()
        {
           SingletonMono<SoundMgr>.Instance.PlayClip("T25L3TimukuangRuchang");

            // The frames start off-screen at local x 880 and -915 and slide to 312 and -268 over 1
            // s; DoGameFadeOut runs the reverse.
            kuangR.transform.localPosition = new Vector3(880, kuangR.transform.localPosition.y, kuangR.transform.localPosition.z);
            kuangR.transform.DOLocalMoveX(312, 1).SetEase(Ease.OutQuad);
            kuangL.transform.localPosition = new Vector3(-915, kuangL.transform.localPosition.y, kuangL.transform.localPosition.z);
            kuangL.transform.DOLocalMoveX(-268, 1).SetEase(Ease.OutQuad);

            // Only this layer's root and its display root are shown.
            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);
            rightTimu1.SetActive(true);
            rightTimu2.SetActive(false);
            rightTimu3.SetActive(false);
            
            //滑动游戏开始
            gameProgress = 1;
            // The intro replay stays off until AfterGameInit turns it on 1.2 s later.
            isReIntroduce = false;
            introduceString = gameIntroduceString;
            PauseTip();
            PlaySoundDetal();
            // Drags register after 1.2 s (needDelay is true), and AfterGameInit also runs at 1.2
            // s; the drag registrations are queued before it.
            float delayTime = 1.2f;
            
            //游戏内容进行初始化
            DoGameProgress(true);
            SDelayPlayer.DelayDo(() =>
            {
                // continueGame false selects toShowList[0], and dogameProgress false avoids
                // rebuilding the step that was just built.
                AfterGameInit(1,false,false);
            }, delayTime);
        }


        //游戏2入口加载内容
        public void StartGame2()
        {
            // Same sequence as StartGame1, applied to layer 2.
            SingletonMono<SoundMgr>.Instance.PlayClip("T25L3TimukuangRuchang");
            kuangR.transform.localPosition = new Vector3(880, kuangR.transform.localPosition.y, kuangR.transform.localPosition.z);
            kuangR.transform.DOLocalMoveX(312, 1).SetEase(Ease.OutQuad);
            kuangL.transform.localPosition = new Vector3(-915, kuangL.transform.localPosition.y, kuangL.transform.localPosition.z);
            kuangL.transform.DOLocalMoveX(-268, 1).SetEase(Ease.OutQuad);
            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);
            rightTimu1.SetActive(false);
            rightTimu2.SetActive(true);
            rightTimu3.SetActive(false);
            //滑动游戏开始
            gameProgress = 1;
            isReIntroduce = false;
            introduceString = gameIntroduceString;
            PauseTip();
            PlaySoundDetal();
            float delayTime = 1.2f;
            
            //游戏内容进行初始化
            DoGameProgress(true);
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(2,false,false);
            }, delayTime);
        }

        //游戏3入口加载内容
        public void StartGame3()
        {
            // Same sequence as StartGame1, applied to layer 3.
            SingletonMono<SoundMgr>.Instance.PlayClip("T25L3TimukuangRuchang");

            kuangR.transform.localPosition = new Vector3(880, kuangR.transform.localPosition.y, kuangR.transform.localPosition.z);
            kuangR.transform.DOLocalMoveX(312, 1).SetEase(Ease.OutQuad);
            kuangL.transform.localPosition = new Vector3(-915, kuangL.transform.localPosition.y, kuangL.transform.localPosition.z);
            kuangL.transform.DOLocalMoveX(-268, 1).SetEase(Ease.OutQuad);

            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);
            rightTimu1.SetActive(false);
            rightTimu2.SetActive(false);
            rightTimu3.SetActive(true);
            
            //滑动游戏开始
            gameProgress = 1;
            isReIntroduce = false;
            introduceString = gameIntroduceString;
            PauseTip();
            PlaySoundDetal();
            float delayTime = 1.2f;
            
            //游戏内容进行初始化
            DoGameProgress(true);
            SDelayPlayer.DelayDo(() =>
            {
                AfterGameInit(3,false,false);
            }, delayTime);
        }
        /// <summary>
        /// Drives the game each frame: cursor visibility on pause, the SDelayPlayer queue, intro
        /// replays, keyboard choice and the tip timer. While paused it returns before ticking the
        /// queue, so every scheduled step waits.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if(currentCursor!=null && currentCursor.activeSelf)
                currentCursor.SetActive(false);
                return;
            }
            else
            {
                // On resume the cursor is shown again and its Animator's isPlay is set once more.
                if(currentCursor!=null && !currentCursor.activeSelf){
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
             
            }
            
            // The only place the queue advances; without this call no delayed action in this class
            // runs.
            SDelayPlayer.Update(Time.deltaTime);
            
            if (isPrologue)
                return;
            if(isGameStart)
            {
                // timerCount is an inherited field that accumulates play time once the game has
                // started.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting keeps the overshoot: at 10.02 s the clip plays and the timer
                    // restarts from 0.02 s.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }


            #region 操作实现

            // Keys are read only while canChoice is set.
            if (canChoice)
            {
                Vector3 vector3 = Vector3.zero;
                // Several arrows in one frame add up: Up plus Right gives (1,1,0), which
                // GetNextInputObject normalizes into a 45° search.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    vector3 += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    vector3 += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    vector3 += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    vector3 += Vector3.left;
                }

                // Up plus Down cancels to zero and is ignored.
                if (vector3 != Vector3.zero)
                {
                    // If nothing lies in the search cone, the same object comes back, and the
                    // select sound and highlight still play.
                    GameObject got = GetNextInputObject(vector3);
                    currentChoiceTarget = got;

                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(got);
                }

                // Enter submits the highlighted piece. Choices close first, so no further key or
                // drag is taken while it animates.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget, false);
                }
            }

            #endregion

            #region 提示系统更新
            //提示状态
            if (tip && !doTip)
            {
                // Counts even while isTips is off, so a tip fires on the first frame after isTips
                // turns on if 10 s have already passed.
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

            #endregion
        }
        /// <summary>
        /// Stops the tip countdown and any playing tip. It is called whenever a step starts or an
        /// answer is being judged.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;

            StopTipContent();
        }
        /// <summary>
        /// Restarts the countdown from zero with tips on.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }
        /// <summary>
        /// Judges currentChoiceTarget for the current step and animates it to that step's slot. For
        /// each layer and step it picks the layer root plus the slot's local position and z
        /// rotation in that root; the answer is correct only if the piece is correctTarget.
        /// isFinger marks a drop from EndDrag: the piece is already reparented, moves take 0.2 s,
        /// and on a wrong answer callBack replaces the built-in shake.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isFinger = false, Action callBack = null)
        {
            SetCannotChoice();


            // Defaults to ti1 and a zero pose, which any layer and step outside the listed ones
            // keep.
            GameObject ti = ti1;

            Vector3 localPosition = Vector3.zero;
            Vector3 localRotate = Vector3.zero;


            bool answerCorrect = false;
            if (gameLayer == 1)
            {
                if (gameProgress == 1)
                {
                    ti = ti1;
                    // Local pose inside ti1 where the layer 1 step 1 piece comes to rest; the
                    // other branches give each step's pose in the same way.
                    localPosition = new Vector3(163, -35, 0);
                    localRotate = Vector3.forward*142.626f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect = true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
                else if (gameProgress == 2)
                {
                    ti = ti1;
                    localPosition = new Vector3(118, -181.6f, 0);
                    localRotate = Vector3.forward*115;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect =true;
                    }
                    else
                    {
                        answerCorrect =false;
                    }
                }
            }
            else if (gameLayer == 2)
            {
                if (gameProgress == 1)
                {
                    ti = ti2;
                    localPosition = new Vector3(172.3f, -121.5f, 0);
                    localRotate = Vector3.forward*128.766f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect =true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
                else if (gameProgress == 2)
                {
                    ti = ti2;
                    localPosition = new Vector3(-15.4f, -239.8f, 0);
                    localRotate = Vector3.forward*89;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect =true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
                else if (gameProgress == 3)
                {
                    ti = ti2;
                    localPosition = new Vector3(84f, -239.4f, 0);
                    localRotate = Vector3.forward*92.438f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect =true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
            }
            else if (gameLayer == 3)
            {
                if (gameProgress == 1)
                {
                    ti = ti3;
                    localPosition = new Vector3(104f, 175f, 0);
                    localRotate = Vector3.forward*52.471f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect = true;
                    }
                    else
                    {
                        answerCorrect =false;
                    }
                }
                else if (gameProgress == 2)
                {
                    ti = ti3;
                    localPosition = new Vector3(-19.2f, -24f, 0);
                    localRotate = Vector3.zero;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect = true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
                else if (gameProgress == 3)
                {
                    ti = ti3;
                    localPosition = new Vector3(-148f, -72.6f, 0);
                    localRotate = Vector3.forward*60.464f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect =true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
                else if (gameProgress == 4)
                {
                    ti = ti3;
                    localPosition = new Vector3(34.5f, -188.4f, 0);
                    localRotate = Vector3.forward*91.399f;
                    if (currentChoiceTarget == correctTarget)
                    {
                        answerCorrect = true;
                    }
                    else
                    {
                        answerCorrect = false;
                    }
                }
            }

            // Captured before reparenting, so a wrong keyboard answer can tween back to this world
            // position and parent.
            Transform currentTrans = currentChoiceTarget.transform;
            Vector3 basePosition = currentTrans.position;
            Transform baseParent = currentTrans.parent;

            if (!isFinger)
            {
                // Reparenting under the layer root is what makes the local pose above refer to
                // that root's space.
                currentTrans.parent = ti.transform;

                // For layer 3, the keyboard path orders pieces relative to "shen", while EndDrag
                // uses "jiqirentou"; layer 3 step 1 falls to "jiqiren" here.
                if (gameLayer == 2 && gameProgress == 2)
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("jiaoB").GetSiblingIndex() + 1);
                }
                else if (gameLayer == 2 && gameProgress == 3)
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("jiaoB").GetSiblingIndex() + 1);
                }
                else if (gameLayer == 3 && gameProgress == 2)
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("shen").GetSiblingIndex() + 1);
                }
                else if (gameLayer == 3 && gameProgress == 3)
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("shen").GetSiblingIndex() + 2);
                }
                else if (gameLayer == 3 && gameProgress == 4)
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("shen").GetSiblingIndex());
                }
                else
                {
                    currentTrans.SetSiblingIndex(ti.transform.Find("jiqiren").GetSiblingIndex());
                }
            }

            // A dropped piece is already near the slot, so it snaps into place in 0.2 s instead of
            // flying for 1 s.
            float moveTime = 1f;

            if (isFinger)
            {
                moveTime = 0.2f;
            }

            // Captured because gameProgress is incremented below, before the tween and the delayed
            // calls read it.
            int progress = gameProgress;

            SingletonMono<SoundMgr>.Instance.PlayClip("T25L3WupingFei");
            currentTrans.DOLocalMove(localPosition, moveTime,false).SetEase(Ease.OutQuad).OnComplete(
                () =>
                {
                    // On arrival, layer 3 step 3 is re-ordered to just after "shen", and step 4 to
                    // one below the index of "jiqiren".
                    if (gameLayer == 3 && progress == 3)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("shen").GetSiblingIndex() + 1);
                    }
                    else if (gameLayer == 3 && progress == 4)
                    {
                        currentTrans.SetSiblingIndex(ti.transform.Find("jiqiren").GetSiblingIndex() - 1);
                    }

                    if (answerCorrect)
                    {
                        
                    }
                });
            currentTrans.DOLocalRotate(localRotate, moveTime).SetEase(Ease.OutQuad);

           // On a correct answer gameProgress advances at once, so OnAnswerCorrect sees the count
           // of completed steps.
           if (answerCorrect)
           {
               gameProgress++;
               
               float delayTime = 1;
               if (isFinger)
               {
                   delayTime = 0.2f;
               }
               // Blink: alpha goes to 0.5 and back twice (4 yoyo loops of 0.3 s) after delayTime.
               // The delayed call below fires at delayTime + 1.2 s, exactly as the blink ends: 2.2
               // s for the keyboard, 1.4 s for a drop.
               ShortcutExtensions46.DOFade(currentChoiceTarget.GetComponent<Image>(),0.5f,0.3f).SetLoops(4, LoopType.Yoyo).SetDelay(delayTime); 
               SDelayPlayer.DelayDo(() =>
               {
                   // The moving piece is hidden, and the finished slot art is shown with its
                   // "jianying" and "kuang" children turned off.
                   currentChoiceTarget.SetActive(false);


                   if (gameLayer == 1 && progress == 1)
                   {
                       ti1_shou.SetActive(true);
                       ti1_shou.transform.Find("jianying").gameObject.SetActive(false);
                       ti1_shou.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 1 && progress == 2)
                   {
                       
                       // Last step of layer 1: the particle burst is shown for 3 s, with its sound
                       // starting 0.5 s in.
                       SDelayPlayer.DelayDo(() =>
                       {
                           SingletonMono<SoundMgr>.Instance.PlayClip("T25L3ZhengqueLizi");
                       }, 0.5f);
                       huidazhengqueLizi.SetActive(true);
                       huidazhengqueLizi.GetComponentInChildren<ParticleSystem>().Play(true);
                       SDelayPlayer.DelayDo(() =>
                       {
                           huidazhengqueLizi.SetActive(false);
                       }, 3);
                       ti1_jiao.SetActive(true);
                       ti1_jiao.transform.Find("jianying").gameObject.SetActive(false);
                       ti1_jiao.transform.Find("kuang").gameObject.SetActive(false);
                   }

                   else if (gameLayer == 2 && progress == 1)
                   {
                       ti2_shou.SetActive(true);
                       ti2_shou.transform.Find("jianying").gameObject.SetActive(false);
                       ti2_shou.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 2 && progress == 2)
                   {
                       ti2_jiaoA.SetActive(true);
                       ti2_jiaoA.transform.Find("jianying").gameObject.SetActive(false);
                       ti2_jiaoA.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 2 && progress == 3)
                   {
                       // Last step of layer 2: the same 3 s particle burst.
                       SDelayPlayer.DelayDo(() =>
                       {
                           SingletonMono<SoundMgr>.Instance.PlayClip("T25L3ZhengqueLizi");
                       }, 0.5f);
                       huidazhengqueLizi.SetActive(true);
                       huidazhengqueLizi.GetComponentInChildren<ParticleSystem>().Play(true);
                       SDelayPlayer.DelayDo(() =>
                       {
                           huidazhengqueLizi.SetActive(false);
                       }, 3);
                       ti2_jiaoB.SetActive(true);
                       ti2_jiaoB.transform.Find("jianying").gameObject.SetActive(false);
                       ti2_jiaoB.transform.Find("kuang").gameObject.SetActive(false);
                   }

                   
                   else if (gameLayer == 3 && progress == 1)
                   {
                       ti3_er.SetActive(true);
                       ti3_er.transform.Find("jianying").gameObject.SetActive(false);
                       ti3_er.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 3 && progress == 2)
                   {
                       ti3_shen.SetActive(true);
                       ti3_shen.transform.Find("jianying").gameObject.SetActive(false);
                       ti3_shen.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 3 && progress == 3)
                   {
                       ti3_shou.SetActive(true);
                       ti3_shou.transform.Find("jianying").gameObject.SetActive(false);
                       ti3_shou.transform.Find("kuang").gameObject.SetActive(false);
                   }
                   else if (gameLayer == 3 && progress == 4)
                   {
                       // Last step of layer 3: the same 3 s particle burst.
                       SDelayPlayer.DelayDo(() =>
                       {
                           SingletonMono<SoundMgr>.Instance.PlayClip("T25L3ZhengqueLizi");
                       }, 0.5f);
                       huidazhengqueLizi.SetActive(true);
                       huidazhengqueLizi.GetComponentInChildren<ParticleSystem>().Play(true);
                       SDelayPlayer.DelayDo(() =>
                       {
                           huidazhengqueLizi.SetActive(false);
                       }, 3);
                       ti3_jiao.SetActive(true);
                       ti3_jiao.transform.Find("jianying").gameObject.SetActive(false);
                       ti3_jiao.transform.Find("kuang").gameObject.SetActive(false);
                   }

                   // Cleared so that no piece can match until DoGameProgress picks the next right
                   // answer.
                   correctTarget = null;
                   OnAnswerCorrect();
               },delayTime+1.2f);
                   
            }
            else
            {
                // On a wrong answer it waits 1 s (0.2 s for a drop) with choices still closed.
                float waitTime = 1;
                if (isFinger)
                {
                    waitTime = 0.2f;
                }

                SDelayPlayer.DelayDo(() =>
                {
                    // Keyboard path: shake for moveTime, then tween back to the saved world
                    // position and parent, and call OnAnswerError as the return starts.
                    if (!isFinger)
                    {
                        
                        SingletonMono<SoundMgr>.Instance.PlayClip("T25L1CuowuDoudong");
                        currentTrans.DOShakeRotation(moveTime, Vector3.forward*45, 20, 90, true).OnComplete(() =>
                        {
                            currentTrans.DOMove(basePosition, 1, false).SetEase(Ease.OutQuad).OnComplete(() =>
                            {
                                currentTrans.parent = baseParent;
                            });
                            currentTrans.DOLocalRotate(Vector3.zero, 1).SetEase(Ease.OutQuad);
                            OnAnswerError();
                        });
                    }
                    else
                    {
                        // Drop path: the EndDrag callback does its own shake and return.
                        if (callBack != null)
                        {
                            callBack();
                        }
                    }
                }, waitTime);
            }
        }

        /// <summary>
        /// Only closes choices.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        public void HideAllCursor()
        {
            cursor1.SetActive(false);

            currentCursor = null;
        }

        /// <summary>
        /// Runs after a correct placement. It stops the intro, hides the cursor, and uses ReAnswer
        /// to record whether the layer has steps left (layer 1 has 2, layer 2 has 3, layer 3 has
        /// 4). It then removes the candidates of the finished step and either rebuilds at once
        /// through NextGame or shows the right mark and moves on.
        /// </summary>
        public void OnAnswerCorrect()
        {
           
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            isReIntroduce = false;
            reIntroduceTime = 0f;
            StopSoundDetal();
            
            HideAllCursor();

            if (isPKModel)
            {
                // gameProgress is already one past the finished step. In layer 2, after step 2 it
                // is 3 < 4, so steps remain; after step 3 it is 4, the layer is done and PKResult
                // becomes true.
                if ((gameLayer == 1 && gameProgress < 3) || (gameLayer == 2 && gameProgress < 4)|| (gameLayer == 3 && gameProgress < 5))
                {
                    ReAnswer = true;
                    PKResult = false;
                }
                else
                {
                    ReAnswer = false;
                    PKResult = true;
                } 
            }
            else
            {
                // currectCount is inherited and counts correct steps, not whole layers.
                currectCount++;
                if ((gameLayer == 1 && gameProgress < 3) || (gameLayer == 2 && gameProgress < 4)|| (gameLayer == 3 && gameProgress < 5))
                {
                    ReAnswer = true;
                }
                else
                {
                    ReAnswer = false;
                } 
            }

            List<GameObject> temp = null;
            // Number of the step just completed, used to pick its candidate list; in layer 3 any
            // value above 3 picks ti3_timu_jiaos.
            int gameSubProgress = gameProgress - 1;
            if (gameLayer == 1)
            {
                if (gameSubProgress == 1)
                {
                    temp = ti1_timu_shous;
                }
                else if (gameSubProgress == 2)
                {
                    temp = ti1_timu_jiaos;
                }
            }
            else if (gameLayer == 2)
            {
                if (gameSubProgress == 1)
                {
                    temp = ti2_timu_shous;
                }
                else if (gameSubProgress == 2)
                {
                    temp = ti2_timu_jiaoAs;
                }
                else if (gameSubProgress == 3)
                {
                    temp = ti2_timu_jiaoBs;
                }
            }
            else
            {
                if (gameSubProgress == 1)
                {
                    temp = ti3_timu_ers;
                }
                else if (gameSubProgress == 2)
                {
                    temp = ti3_timu_shens;
                }
                else if (gameSubProgress == 3)
                {
                    temp = ti3_timu_shous;
                }
                else
                {
                    temp = ti3_timu_jiaos;
                }
            }

            // Every candidate loses its drag event; the placed piece, already hidden, is otherwise
            // left alone.
            foreach (var e in temp)
            {
                Solraro.OtherEx.RemoveDragEvent(e);
                if (e != currentChoiceTarget)
                {
                    // After a layer's last step, the wrong candidates move under that layer's
                    // display root and are destroyed after 3.5 s, except after layer 3 step 4,
                    // where they are kept. In the middle of a layer they fade out over 1 s and are
                    // then destroyed.
                    if (!ReAnswer)
                    {
                        Solraro.OtherEx.RemoveDragEvent(e);
                        if (gameLayer == 1)
                        {
                            e.transform.parent =  rightTimu1.transform;
                        }
                        else if (gameLayer == 2)
                        {
                            e.transform.parent =  rightTimu2.transform;
                        }
                        else
                        {
                            e.transform.parent =  rightTimu3.transform;
                        }

                        if (gameLayer == 3 && gameProgress == 5)
                        {
                            
                        }
                        else
                        {
                            SDelayPlayer.DelayDo(() => { GameObject.Destroy(e); }, 3.5f);
                        }
                    }
                    else
                    {
                        ShortcutExtensions46.DOFade(e.GetComponent<Image>(), 0, 1).OnComplete(() =>
                        {
                            Solraro.OtherEx.RemoveDragEvent(e);
                            GameObject.Destroy(e);
                        });
                    }

                   
                }
            }

            // Steps remain: NextGame sees ReAnswer, and RestartGame rebuilds the layout for the
            // new gameProgress without the 1.2 s drag delay.
            if (ReAnswer)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                NextGame();
                return;
            }
            else
            {
                // Layer done: the right mark shows at 1 s, the frames slide out at 2.5 s (only
                // when another layer follows in normal mode), and NextGame runs at 3.5 s, the same
                // delay after which the leftover candidates are destroyed.
                float delayTime = 1;
                SDelayPlayer.DelayDo(() =>
                {
                    //表演一个对动画
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, delayTime);
                           
                float waitForNextTime = 1.5f;

                SDelayPlayer.DelayDo(() =>
                {
                    if ((gameLayer + 1) <= 3 && !isPKModel && !ReAnswer)
                    {
                        DoGameFadeOut();
                    }

                    float waitTime = 1;

                    SDelayPlayer.DelayDo(() => { NextGame(); }, waitTime);
                }, delayTime + waitForNextTime);
            }
        }


        /// <summary>
        /// Reverse of the StartGame slide: the frames move from 312 and -268 back to 880 and -915
        /// over 1 s.
        /// </summary>
        public void DoGameFadeOut()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T25L3TimukuangTuichang");
            kuangR.transform.localPosition = new Vector3(312, kuangR.transform.localPosition.y, kuangR.transform.localPosition.z);
            kuangR.transform.DOLocalMoveX(880, 1).SetEase(Ease.OutQuad);
            kuangL.transform.localPosition = new Vector3(-268, kuangL.transform.localPosition.y, kuangL.transform.localPosition.z);
            kuangL.transform.DOLocalMoveX(-915, 1).SetEase(Ease.OutQuad);
            if (gameLayer == 1)
            {
            }
            else if (gameLayer == 2)
            {
                
            }
            else if (gameLayer == 3)
            {
                
            }
        }

        /// <summary>
        /// Handles a wrong answer. In normal mode it counts the error and sets ReAnswer, so
        /// NextGame reopens the same step through RestartGame. In PK mode it only clears PKResult,
        /// so NextGame reports Lose. NextGame runs after 1 s, or 2 s in PK.
        /// </summary>
        public void OnAnswerError()
        {
            // RestartGame reads this flag to reopen input instead of rebuilding the step.
            isErrorAnswer = true;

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
            // Error sound and the "cuo" mark animation play together.
            SingletonMono<SoundMgr>.Instance.PlayError();

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            float waitTime = 1;

            if (isPKModel)
            {
                waitTime = 2;
            }

            SDelayPlayer.DelayDo(() => { NextGame(); }, waitTime);
        }

        //进程提示内容播放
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

            Debug.Log("do tip content");
            
        }
        //提示内容停止播放
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens choices for the keyboard (through canChoice in Update) and for dragging (through
        /// every registered handler).
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
            if (dragContents != null)
            {
                foreach (var dragContent in dragContents.Values)
                {
                    if (dragContent != null)
                    {
                        dragContent.SetCanDrag(true);
                    }
                }   
            }
        }

        /// <summary>
        /// Closes choices for the keyboard and for every registered drag handler.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
            if (dragContents != null)
            {
                foreach (var dragContent in dragContents.Values)
                {
                    if (dragContent != null)
                    {
                        dragContent.SetCanDrag(false);
                    }
                }
            }
        }

        //重置gameobject对象的动画 并清除动画过程存储
        void SetDefaultSpineAnimation(GameObject g)
        {
            // Puts the skeleton back in its setup pose and clears all animation tracks; nothing
            // happens while the Skeleton is null.
            SkeletonGraphic spine = g.GetComponent<SkeletonGraphic>();
            if (spine.Skeleton != null)
            {
                spine.Skeleton.SetToSetupPose();
                spine.AnimationState.ClearTracks();
            }
        }


        /// <summary>
        /// 类型判定方法
        /// </summary>
        /// <returns></returns>
        private bool IsPKMode()
        {
            bool bl = false;
            if (!bl)
            {
                // Reads the play mode: Pk stores pkRound from PkQuestionMgr and returns true,
                // while Review, DayTask, DayTaskRestart and any other mode return false.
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
        /// Records g's local position the first time g is passed here and hands that same position
        /// to a new Solraro.DelayPlayer on every call, so later calls reuse the first position even
        /// if g has moved. A new component is added on each call.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g,Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g,g.transform.localPosition);
            }
            
            var dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObject(g,doAndDelayShowGameObjectDictionary[g],action);
        }
        
        /// <summary>
        /// Adds a new Solraro.DelayPlayer to g on each call and runs it without a stored position.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }


        /// <summary>
        /// Kills all DOTween tweens without completing them, clears Solraro.OtherEx, unregisters
        /// the pause handler and stops the delay queue.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        #region 物体输入相关

        void InitLayerChecks()
        {
            // Any earlier candidates and their layer lists are discarded.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        
        void AddCheckTargets(List<GameObject> gameObjects,int layer )
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject,layer);
            }
        }
        
        /// <summary>
        /// Creates the layer list on first use and adds each object at most once per layer.
        /// </summary>
        void AddCheckTarget(GameObject gameObject,int layer )
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer,new List<GameObject>());
            }

            var checkList = inputLayerChecks[layer];
            if (!checkList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
           
        }

        /// <summary>
        /// Removes the object only from the first layer list that holds it.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var button in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[button].Contains(gameObject))
                {
                    inputLayerChecks[button].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Sum of the absolute components: (3,-4,0) gives 7.
        /// </summary>
        float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }
        
        /// <summary>
        /// Largest absolute component: (3,-4,0) gives 4.
        /// </summary>
        float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x) , Mathf.Abs(dir.y)), Mathf.Abs(dir.z)); 
        }
        
        /// <summary>
        /// Returns the candidate in currentLayer closest to lastCheck by Chebyshev distance,
        /// skipping lastCheck itself, or null when the layer holds one item or none. It needs
        /// currentLayer set by SetDefaultInputObject and a non-null lastCheck.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var checkList = inputLayerChecks[currentLayer];
            if (checkList.Count <= 1)
            {
                return null;
            }
            else
            {
                float minDis = float.MaxValue;
                GameObject nearGO = null;
                foreach (var button in checkList)
                {
                    if (button != lastCheck)
                    {
                        Vector3 p = button.transform.position - lastCheck.transform.position;
                        var mDis = ChebyshevDistance(p);
                        if (mDis < minDis)
                        {
                            minDis = mDis;
                            nearGO = button;
                        }
                    }
                }

                return nearGO;
            }
        }

        /// <summary>
        /// Returns the candidate lying furthest along one of the four axis directions in world
        /// space; ties keep the earlier entry. Any other direction returns null, and an empty list
        /// or a missing layer id throws.
        /// </summary>
        GameObject GetFarestObject(Vector3 dir,int layerID = 1)
        {
            var checkList = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float x = checkList[0].transform.position.x;
                GameObject beginObjectG = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    float x2 = checkList[i].transform.position.x;
                    if (x2 > x)
                    {
                        x = x2;
                        beginObjectG = checkList[i];
                    }
                }

                return beginObjectG;
            }
            else if (dir == Vector3.left)
            {
                float x = checkList[0].transform.position.x;
                GameObject beginObjectG = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    float x2 = checkList[i].transform.position.x;
                    if (x2 < x)
                    {
                        x = x2;
                        beginObjectG = checkList[i];
                    }
                }

                return beginObjectG;
                
            }
            else if (dir == Vector3.down)
            {
                float x = checkList[0].transform.position.y;
                GameObject beginObjectG = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    float x2 = checkList[i].transform.position.y;
                    if (x2 < x)
                    {
                        x = x2;
                        beginObjectG = checkList[i];
                    }
                }

                return beginObjectG;
            }
            else if (dir == Vector3.up)
            {
                float x = checkList[0].transform.position.y;
                GameObject beginObjectG = checkList[0];
                for (int i = 0; i < checkList.Count; i++)
                {
                    float x2 = checkList[i].transform.position.y;
                    if (x2 > x)
                    {
                        x = x2;
                        beginObjectG = checkList[i];
                    }
                }

                return beginObjectG;
            }

            return null;
        }
        
        /// <summary>
        /// Makes g the keyboard origin and the current choice. lastCheck and currentLayer change
        /// only if g appears in some layer list, but currentChoiceTarget is set either way.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
        {
            foreach (var button in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[button].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = button;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the selection to the nearest other candidate, highlights it and drops the given
        /// object from navigation. If nothing is found, only currentChoiceTarget changes, becoming
        /// null.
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
        /// Nearest layer-1 candidate to center by squared distance; if center itself is listed, it
        /// wins with distance 0.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 r = center.transform.position;
            float minDis = float.MaxValue;
            GameObject nearGO = null;
            List<GameObject> lists = inputLayerChecks[1];
            foreach (var button in lists)
            {
                float s = Vector3.SqrMagnitude(r - button.transform.position);
                if (s < minDis)
                {
                    minDis = s;
                    nearGO = button;
                }
            }

            return nearGO;
        }
        
        /// <summary>
        /// Keyboard step: among the currentLayer candidates other than lastCheck, it keeps those
        /// whose direction from lastCheck is within angleOfCheck of the input (dot product above
        /// 0.5) and picks the closest. Pressing Right from (0,0), for example, (100,20) has a dot
        /// of about 0.98 and qualifies, while (30,100) has about 0.29 and does not. With no
        /// qualifier, lastCheck is returned unchanged.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var checkList = inputLayerChecks[currentLayer];
            float angleThreshold = Mathf.Cos(angleOfCheck*Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject nearGO = null;
            foreach (var checkPoint in checkList)
            {
                if (checkPoint != lastCheck)
                {
                    Vector3 direction = checkPoint.transform.position - lastCheck.transform.position;
                    // A candidate at exactly the same spot as lastCheck normalizes to zero, gives
                    // a dot of 0 and is never chosen.
                    Vector3 directionNormalized = Vector3.Normalize(direction);
                    float s = Vector3.Dot(directionNormalized, inputDirection);
                    if (s > angleThreshold)
                    {
                       var disSq = Vector3.SqrMagnitude(direction);
                       if (disSq < minDis)
                       {
                           minDis = disSq;
                           nearGO = checkPoint;
                       }
                    }
                }
            }

            if (nearGO != null)
            {
                lastCheck = nearGO;
            }

            return lastCheck;
        }

        /// <summary>
        /// Deactivates each object in the list.
        /// </summary>
        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }
        /// <summary>
        /// Gives each object's SkeletonGraphic the premultiplied-alpha Spine shader, as
        /// SetDefaultShader does for a single object.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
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
