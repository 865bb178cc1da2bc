/*
 * Runs a three-round sorting game in a UI panel. In each round a box slides in on one conveyor and
 * a group of five items slides in on another. The jiqishou_spine arm picks a random item from two
 * pick lists. The player then chooses one of five target buttons, either with the arrow keys and
 * Enter or by dragging `button` onto it. OnChoiceGame1/2/3 fly the held item to the chosen slot
 * and compare the button with the item. A match fills that slot and raises gameProgress; a
 * mismatch shakes the item and returns it to its pick list. The shared state is gameLayer,
 * gameProgress, choiceOutTarget, currentChoiceTarget, lastCheck/currentLayer, inputLayerChecks and
 * ReAnswer. Calls run in this order: Start, ShowTitle, NextGame, StartGameN, AfterGameInit,
 * PlayGameProgress, then a choice, then OnAnswerCorrect or OnAnswerError, and back to NextGame. In
 * PK mode only the round picked by pkRound is played, and the win or loss goes to PkQuestionMgr.
 */
using DG.Tweening;
using RotateMode = DG.Tweening.RotateMode;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Relies on GameBasePanel members such as isPause, GetPause, timerCount, currectCount,
    /// errorCount, isTips and GameOverSendScore, which it reads and updates as the rounds advance.
    /// </summary>
    public class GamePrimaryT14L2 : GameBasePanel
    {
        #region Main
        /// <summary>
        /// Shown alone for the 4 second title phase in ShowTitle, then hidden when gameContent is
        /// turned on.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// The only cursor; HightLightTarget places it next to the highlighted button and
        /// HideAllCursor turns it off.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Holds the "dui" and "cuo" images whose shaders Start replaces; its Animator plays "dui"
        /// at the end of a round and "cuo" on every wrong answer.
        /// </summary>
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject hutao_spine;
        public GameObject chuansongdai1_spine;
        /// <summary>
        /// The box on the first conveyor; kept at local x -1000 off screen and tweened to x -271
        /// when a round starts, then back to -1000 before the next round.
        /// </summary>
        public GameObject csd1_xiangzi;
        /// <summary>
        /// Slot objects inside the box follow. Their world positions are where a chosen item flies,
        /// and the matching spine is shown with "baifang" when the answer is right.
        /// </summary>
        public GameObject csd1_xz_xiangzi;
        public GameObject csd1_xz_xz_chuju;
        public GameObject csd1_xz_xz_cj_guochan_spine;
        public GameObject csd1_xz_xz_cj_dacha_spine;
        public GameObject csd1_xz_xz_cj_dashao_spine;
        public GameObject csd1_xz_xz_cj_xiaocha_spine;
        public GameObject csd1_xz_xz_gongju;
        public GameObject csd1_xz_xz_gj_chuzi_spine;
        public GameObject csd1_xz_xz_gj_qizi_spine;
        public GameObject csd1_xz_xz_gj_banshou_spine;
        public GameObject csd1_xz_xz_gj_fuzi_spine;
        public GameObject csd1_xz_xz_gj_laohuqian_spine;
        public GameObject csd1_xz_xz_jimu;
        public GameObject csd1_xz_xz_jm_gongqiao_spine;
        public GameObject csd1_xz_xz_jm_lifangti_spine;
        public GameObject csd1_xz_xz_jm_yuanzhu_spine;
        public GameObject csd1_xz_xz_jm_sanjiao_spine;
        public GameObject csd1_xz_xz_jimu_changtiao_spine;
        /// <summary>
        /// Lid object; hidden at the start of each round and shown with its "gaizi" Animator state
        /// once all five slots are filled.
        /// </summary>
        public GameObject csd1_xz_xz_gaizi_anim;
        /// <summary>
        /// The csd2_ groups below hold the five pickable items per round; each group is parked at
        /// local x 860 and tweened to x 341 by its round.
        /// </summary>
        public GameObject chuansongdai2_spine;
        public GameObject csd2_chuju;
        public GameObject csd2_cj_guochan;
        public GameObject csd2_cj_dacha;
        public GameObject csd2_cj_dashao;
        public GameObject csd2_cj_xiaoshao;
        public GameObject csd2_cj_xiaocha;
        public GameObject csd2_gongju;
        public GameObject csd2_gj_chuizi;
        public GameObject csd2_gj_qizi;
        public GameObject csd2_gj_banshou;
        public GameObject csd2_gj_fuzi;
        public GameObject csd2_gj_laohuqian;
        public GameObject csd2_jimu;
        public GameObject csd2_jm_gongqiao;
        public GameObject csd2_jm_lifangti;
        public GameObject csd2_jm_yuanzhu;
        public GameObject csd2_jm_sanjiao;
        public GameObject csd2_jm_changtiao;
        /// <summary>
        /// The arm; tweened in its parent's local space to each pick position and back to zero, and
        /// plays "zhua" when grabbing and "fang" when a choice is made.
        /// </summary>
        public GameObject jiqishou_spine;
        /// <summary>
        /// Parent for an item while it flies to its slot, so the flight is no longer tied to the
        /// arm or the conveyor group.
        /// </summary>
        public GameObject daoju;
        public GameObject daoju_anim;
        /// <summary>
        /// One-shot effect spine; moved to the slot on a correct answer and parked at
        /// float.MaxValue afterwards so it is out of view without being deactivated.
        /// </summary>
        public GameObject daduilizi_spine;
        /// <summary>
        /// Parent the grabbed item is attached to, so it moves with the arm on the way back.
        /// </summary>
        public GameObject jiqishouFollow;
        /// <summary>
        /// Fifteen target buttons follow, five per round; the round's five are registered in
        /// inputLayerChecks and compared against the held item.
        /// </summary>
        public GameObject chuiziButton;
        public GameObject qiziButton;
        public GameObject banshouButton;
        public GameObject fuziButton;
        public GameObject laohuqianButton;
        public GameObject guochanButton;
        public GameObject dachaButton;
        public GameObject dashaoButton;
        public GameObject xiaoshaoButton;
        public GameObject xiaochanButton;
        public GameObject gongqiaoButton;
        public GameObject lifangtiButton;
        public GameObject yuanzhuButton;
        public GameObject sanjiaoButton;
        public GameObject changtiaoButton;
        public GameObject csd1_xz_xz_cj_xiaoshao_spine;
        /// <summary>
        /// Drag proxy; it takes on the held item's sprite while dragged and is faded to alpha 0.01
        /// when released, so it stays in place but is almost invisible.
        /// </summary>
        public GameObject button;
        private AudioClip zhuanwanClip;
        private AudioClip xingshiClip;
        private AudioClip daocheClip;
        private AudioClip zhuangcheClip;

        /// <summary>
        /// Cached by getCanvas after the first lookup.
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// Built in Start; SetCanChoice and SetCannotChoice switch dragging on and off together
        /// with canChoice.
        /// </summary>
        DragContent dragContent;
        #endregion


        /// <summary>
        /// Current round, 1 to 3. It is 0 before the first round, and NextGame raises it in normal
        /// mode, so a value of 4 ends the game.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Recreated as an empty dictionary on every NextGame call.
        /// </summary>
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome reported to PkQuestionMgr; set true after the fifth correct placement and false
        /// on any wrong answer.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// When true, the next NextGame call continues the current round through RestartGame
        /// instead of moving to the next round; RestartGame clears it again.
        /// </summary>
        private bool ReAnswer;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        private bool tip = false;
        private bool doTip = false;
        /// <summary>
        /// Squared world distance within which a dragged drop counts, so the drop must land within
        /// 2 units of a button's position.
        /// </summary>
        private float sqrMinDistance = 4;
        /// <summary>
        /// Seconds of idle choice time before DoTipContent runs once.
        /// </summary>
        private float tipMaxTime = 10f;

        private float tipCurrentTime;

        /// <summary>
        /// Marks that the single PK round has started, so the next NextGame call reports the result
        /// instead of starting another round.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Correct placements in the current round; the fifth one closes the box and ends the
        /// round.
        /// </summary>
        private int gameProgress;

        /// <summary>
        /// Which pick list (1 or 2) the held item came from and the arm position used to reach it,
        /// so a wrong answer can put both back.
        /// </summary>
        private int lastOutLayer = 1;
        private Vector3 lastOutHandPosition = Vector3.zero;

        /// <summary>
        /// Target buttons of the round; the first entry is the one highlighted after the first
        /// pick.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// The button the cursor is on and the one confirmed by Enter.
        /// </summary>
        private GameObject currentChoiceTarget;

        private GameObject currentCursor;

        /// <summary>
        /// The item the arm is currently holding; OnChoiceGame1/2/3 compare it with the chosen
        /// button.
        /// </summary>
        private GameObject choiceOutTarget;

        /// <summary>
        /// First world position seen for each picked item; a wrong answer tweens the item back to
        /// it.
        /// </summary>
        Dictionary<GameObject, Vector3> regionPositions;

        /// <summary>
        /// layer1 and layer2 hold pickable items, each with a parallel list of arm positions where
        /// index i of one matches index i of the other; layer1 is emptied before layer2 is used.
        /// </summary>
        List<GameObject> layer1;

        List<Vector3> layer1PickPosition;

        List<GameObject> layer2;

        List<Vector3> layer2PickPosition;

        /// <summary>
        /// isPrologue stops Update before timing and input; playPrologue is set false in Start.
        /// </summary>
        private bool isPrologue = false;//剧情未结束
        private bool playPrologue = true;
        /// <summary>
        /// While set, Update replays introduceString every 10 seconds; each round start clears it.
        /// </summary>
        private bool isReIntroduce = false;
        private float reIntroduceTime = 0;
        private bool isGameStart = false;//游戏已开始
        private bool canChoice = false;//可以操作

        /// <summary>
        /// PK round index from PkQuestionMgr; 1 plays round 1, 2 plays round 2, any other value
        /// plays round 3.
        /// </summary>
        private int pkRound = 0;
        private bool isPKModel;

        /// <summary>
        /// Duration in seconds of the box tween. It also sets the delay before the arm starts a
        /// round and before NextGame after the box leaves.
        /// </summary>
        private float csdSpeed = 1.848f;
        /// <summary>
        /// Duration of the item-group tween; it is longer than csdSpeed, so the belt sound is
        /// stopped when the group arrives.
        /// </summary>
        private float csd2Speed = 2.4750001f;

        #region funcs
        /// <summary>
        /// Plays the round introduction clip; StopSoundDetal cuts it off when a round ends or an
        /// answer is wrong.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L2");
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        /// <summary>
        /// The isPlaying check keeps several round starts from layering the looping belt clip on
        /// top of itself.
        /// </summary>
        public void StartCsd()
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T14L2Csd"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L2Csd", true, 1.0f);
            }
        }
        public void StopCsd()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T14L2Csd");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L2");
        }
        /// <summary>
        /// Walks up from the panel's parent until a transform with a Canvas is found, then caches
        /// that Canvas for later calls.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform transform = gameObject.transform.parent;
                while (true)
                {
                    if (transform.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    else
                    {
                        transform = transform.transform.parent;
                    }
                }
                canvas = transform.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        /// <summary>
        /// Converts the screen size in pixels to canvas units, e.g. 1920x1080 with scaleFactor 1.5
        /// gives a sizeDelta of 1280x720.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform content = g.GetComponent<RectTransform>();
            content.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Assigns shaders to the "dui" and "cuo" images and builds the drag handler. It stops both
        /// conveyor animations with TimeScale 0 and parks the box and item groups off screen so
        /// each round's tweens bring them in. It reads the play mode into isPKModel before
        /// ShowTitle, because NextGame depends on it.
        /// </summary>
        protected override void Start()
        {
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // BeginDrag copies the held item's sprite and size onto the proxy, so the player
            // appears to drag the item itself; it does nothing while paused or while choices are
            // closed.
            dragContent = button.AddDragEvent()
                .BeginDrag(() =>
                {
                    bool isReturn = false;
                    if (isPause)
                    {
                        isReturn = true;
                    }
                    if (!canChoice)
                    {
                        isReturn = true;
                    }
                    if (isReturn)
                    {
                        return;
                    }
                    var buttonI = button.GetComponent<Image>();
                    buttonI.sprite = choiceOutTarget.GetComponent<Image>().sprite;
                    buttonI.color = Color.white;
                    button.GetComponent<RectTransform>().sizeDelta = choiceOutTarget.GetComponent<RectTransform>().sizeDelta;
                })
                .EndDrag(() => {
                    bool isReturn = false;
                    if (isPause)
                    {
                        isReturn = true;
                    }
                    if (!canChoice)
                    {
                        isReturn = true;
                    }
                    if (isReturn)
                    {
                        return;
                    }
                    if (gameLayer == 1)
                    {
                        float c1 = Vector3.SqrMagnitude(button.transform.position - qiziButton.transform.position);
                        float c2 = Vector3.SqrMagnitude(button.transform.position - chuiziButton.transform.position);
                        float c3 = Vector3.SqrMagnitude(button.transform.position - fuziButton.transform.position);
                        float c4 = Vector3.SqrMagnitude(button.transform.position - laohuqianButton.transform.position);
                        float c5 = Vector3.SqrMagnitude(button.transform.position - banshouButton.transform.position);
                        float min = float.MaxValue;
                        GameObject minGameObject = null;
                        if (min > c1)
                        {
                            min = c1; minGameObject = qiziButton;
                        }
                        if (min > c2)
                        {
                            min = c2; minGameObject = chuiziButton;
                        }
                        if (min > c3)
                        {
                            min = c3; minGameObject = fuziButton;
                        }
                        if (min > c4)
                        {
                            min = c4; minGameObject = laohuqianButton;
                        }
                        if (min > c5)
                        {
                            min = c5; minGameObject = banshouButton;
                        }
                        if (min > sqrMinDistance)
                        {
                            DelayDo(() => { button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f); }, 0.2f);
                            return;
                        }
                        button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f);
                        HightLightTarget(minGameObject);
                        // Sets lastCheck so keyboard navigation and GetNearestCheckTarget measure
                        // from the dropped-on button.
                        lastCheck = minGameObject;
                        OnChoiceGame1(minGameObject);

                    }
                    else if (gameLayer == 2)
                    {
                        float c1 = Vector3.SqrMagnitude(button.transform.position - dachaButton.transform.position);
                        float c2 = Vector3.SqrMagnitude(button.transform.position - dashaoButton.transform.position);
                        float c3 = Vector3.SqrMagnitude(button.transform.position - guochanButton.transform.position);
                        float c4 = Vector3.SqrMagnitude(button.transform.position - xiaochanButton.transform.position);
                        float c5 = Vector3.SqrMagnitude(button.transform.position - xiaoshaoButton.transform.position);
                        float min = float.MaxValue;
                        GameObject minGameObject = null;
                        if (min > c1)
                        {
                            min = c1; minGameObject = dachaButton;
                        }
                        if (min > c2)
                        {
                            min = c2; minGameObject = dashaoButton;
                        }
                        if (min > c3)
                        {
                            min = c3; minGameObject = guochanButton;
                        }
                        if (min > c4)
                        {
                            min = c4; minGameObject = xiaochanButton;
                        }
                        if (min > c5)
                        {
                            min = c5; minGameObject = xiaoshaoButton;
                        }
                        if (min > sqrMinDistance)
                        {
                            DelayDo(() => { button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f); }, 0.2f);
                            return;
                        }
                        button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f);
                        HightLightTarget(minGameObject);
                        lastCheck = minGameObject;
                        OnChoiceGame2(minGameObject);
                    }
                    else if (gameLayer == 3)
                    {
                        float c1 = Vector3.SqrMagnitude(button.transform.position - changtiaoButton.transform.position);
                        float c2 = Vector3.SqrMagnitude(button.transform.position - gongqiaoButton.transform.position);
                        float c3 = Vector3.SqrMagnitude(button.transform.position - lifangtiButton.transform.position);
                        float c4 = Vector3.SqrMagnitude(button.transform.position - yuanzhuButton.transform.position);
                        float c5 = Vector3.SqrMagnitude(button.transform.position - sanjiaoButton.transform.position);
                        float min = float.MaxValue;
                        GameObject minGameObject = null;
                        if (min > c1)
                        {
                            min = c1; minGameObject = changtiaoButton;
                        }
                        if (min > c2)
                        {
                            min = c2; minGameObject = gongqiaoButton;
                        }
                        if (min > c3)
                        {
                            min = c3; minGameObject = lifangtiButton;
                        }
                        if (min > c4)
                        {
                            min = c4; minGameObject = yuanzhuButton;
                        }
                        if (min > c5)
                        {
                            min = c5; minGameObject = sanjiaoButton;
                        }
                        if (min > sqrMinDistance)
                        {
                            DelayDo(() => { button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f); }, 0.2f);
                            return;
                        }
                        button.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f);
                        HightLightTarget(minGameObject);
                        lastCheck = minGameObject;
                        OnChoiceGame3(minGameObject);
                    }
                })
                .SetAutoBack(true, 0.2f)
                .SetCanDrag(false);
            SetDefaultSpineAnimation(jiqishou_spine);

            // The follow point for the grabbed item is turned on only after the arm's pose has
            // been reset.
            DelayDo(() => { jiqishouFollow.SetActive(true); }, 0.5f);
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            Spine.AnimationState csd1 = chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd1.SetAnimation(0, "chuansongdai1", true);
            // TimeScale 0 shows the belt frozen on its first frame until a round starts it.
            csd1.TimeScale = 0;
            Spine.AnimationState csd2 = chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd2.SetAnimation(0, "chuansongdai2", true);
            csd2.TimeScale = 0;
            // Start positions the tweens begin from: box left at x -1000, item groups right at x
            // 860.
            csd1_xiangzi.transform.localPosition = new Vector3(-1000, -121, 0);
            csd2_jimu.transform.localPosition = new Vector3(860, -56, 0);
            csd2_chuju.transform.localPosition = new Vector3(860, -56, 0);
            csd2_gongju.transform.localPosition = new Vector3(860, -56, 0);

            // base.Start runs only after the panel's own objects are in their start state.
            base.Start();
            playPrologue = false;

            isPrologue = false;

            // Creates inputLayerChecks so later lookups find a dictionary; each round rebuilds it
            // anyway.
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays the title name and background music, then after a 4 second DelayDo shows the game
        /// content and calls NextGame to start the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT14L2");

            DelayDo(() => {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        public void InitAllGameStates()
        {
           
        }

        /// <summary>
        /// Central dispatcher called after the title and after every answer. In normal mode
        /// gameLayer goes 0→1→2→3 through StartGame1/2/3 and then 4 calls GameOverSendScore, while
        /// ReAnswer=true continues the same round instead. In PK mode the first call starts the
        /// round picked by pkRound, and later calls send Win or Lose. RestartGame clears ReAnswer
        /// after each partial success, so a wrong answer or the fifth correct one reaches the
        /// report branch.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Resets the idle tip timer only if tips were counting.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        if (pkRound == 1)
                        {
                            // PauseTip then ReTip restarts the tip timer from zero for the PK
                            // round.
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
                else
                {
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

        }

        /// <summary>
        /// Continues the current round with the next item. continueGame=true tells PlayGameProgress
        /// to put the cursor back on currentChoiceTarget rather than toShowList[0].
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 游戏默认光标显示在哪个物体上，然后播放物体的动画，跳动，
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            // A plain highlight plays the select sound; passing true plays the confirm sound
            // instead.
            if (!playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }
            // Puts the cursor on the target's world position and then shifts it by (50,-30) in its
            // local space, so it sits beside the button rather than covering it.
            currentCursor = cursor1;
            cursor1.SetActive(true);
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(50, -30, 0);
            currentChoiceTarget = defaultTarget;
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            // SetAsLastSibling draws the highlighted target above its siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        private void PlaySoundJixieShoubiYidong()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2JXSBYD", false, 0.6f);
        }

        /// <summary>
        /// Picks the next item, moves the arm to it, grabs it and brings it back, then opens input.
        /// Items come at random from layer1 until that list is empty, then from layer2. Each round
        /// has five items and a wrong answer returns one, so an item is always left while
        /// gameProgress is below 5.
        /// </summary>
        public void PlayGameProgress(bool continueGame)
        {
            Vector3 position = Vector3.zero;
            if (layer1 != null && layer1.Count > 0)
            {
                lastOutLayer = 1;
                // Random.Range with ints excludes the upper bound; for three items it yields 0, 1
                // or 2. The same index is removed from the item list and its position list to keep
                // them paired.
                int nextRandom = UnityEngine.Random.Range(0, layer1.Count);
                choiceOutTarget = layer1[nextRandom];
                layer1.RemoveAt(nextRandom);
                position = layer1PickPosition[nextRandom];
                lastOutHandPosition = position;
                layer1PickPosition.RemoveAt(nextRandom);
                if (regionPositions == null)
                {
                    regionPositions = new Dictionary<GameObject, Vector3>();
                }
                // Only the first position of an item is recorded, so a returned item goes back to
                // its original place however often it is picked.
                if (!regionPositions.ContainsKey(choiceOutTarget))
                {
                    regionPositions.Add(choiceOutTarget, choiceOutTarget.transform.position);
                }
            }
            else
            {
                lastOutLayer = 2;
                int nextRandom = UnityEngine.Random.Range(0, layer2.Count);
                choiceOutTarget = layer2[nextRandom];
                layer2.RemoveAt(nextRandom);
                position = layer2PickPosition[nextRandom];
                lastOutHandPosition = position;
                layer2PickPosition.RemoveAt(nextRandom);
                if (regionPositions == null)
                {
                    regionPositions = new Dictionary<GameObject, Vector3>();
                }
                if (!regionPositions.ContainsKey(choiceOutTarget))
                {
                    regionPositions.Add(choiceOutTarget, choiceOutTarget.transform.position);
                }
            }

            PlaySoundJixieShoubiYidong();
            // The arm moves in 1.5 seconds; everything after it runs in nested completion
            // callbacks, so the steps cannot overlap.
            jiqishou_spine.transform.DOLocalMove(position, 1.5f).SetEase(Ease.OutQuad).OnComplete(
                () =>
                {
                    // The delegate is declared as null first so its own body can refer to it and
                    // unsubscribe, making it run for this single "zhua" completion.
                    Spine.AnimationState.TrackEntryDelegate onZhuaComplete = null;
                    onZhuaComplete = delegate (TrackEntry v)
                    {
                        jiqishou_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onZhuaComplete;
                        PlaySoundJixieShoubiYidong();
                        jiqishou_spine.transform.DOLocalMove(Vector3.zero, 1.5f).SetEase(Ease.OutQuad).OnComplete(
                        () =>
                        {
                            UnityEngine.Debug.Log("over");
                            // The tip timer restarts only once the arm is back and the player can
                            // act.
                            ReTip();
                            if (gameLayer == 1)
                            {
                                if (!continueGame)
                                {
                                    // On a fresh round the cursor starts on toShowList[0]; on a
                                    // continued round it stays on the button picked last time,
                                    // which
                                    // GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget
                                    // may have moved to a neighbour.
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
                            // Input opens only here, after the arm has returned, so neither Enter
                            // nor dragging can act while the arm is moving.
                            SetCanChoice();
                        });
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L2JixieShou", false, 0.6f);
                    // Starts the grab animation and attaches the one-shot completion handler to
                    // this track entry.
                    jiqishou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhua", false).Complete += onZhuaComplete;
                    // After 0.8 seconds, inside the grab animation, the item is put under
                    // jiqishouFollow at (-50,-40) and lifted to (-50,20) in 0.3 seconds, so it
                    // rides back with the arm.
                    DelayDo(() => {
                        choiceOutTarget.transform.parent = jiqishouFollow.transform;
                        choiceOutTarget.transform.localPosition = new Vector3(-50, -40, 0);
                        choiceOutTarget.transform.DOLocalMove(new Vector3(-50, 20, 0), 0.3f).SetEase(Ease.Linear);
                    }, 0.8f);
                });
        }

        /// <summary>
        /// Forwards continueGame to PlayGameProgress; the branches in its callbacks read the
        /// gameLayer field.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            PlayGameProgress(continueGame);
        }

        /// <summary>
        /// Shuffles the given objects into toShowList, then gives them the original positions in
        /// order, so the objects trade places. Example: A,B,C at p0,p1,p2 shuffled to C,A,B puts C
        /// at p0, A at p1 and B at p2. Objects are removed from the caller's list until it is
        /// empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positions = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                positions.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--, j++)
            {
                int nextRandom = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[nextRandom]);
                gameObjects.RemoveAt(nextRandom);
            }
            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }
        }

        void prologue()
        {
        }

        /// <summary>
        /// Sets up the tool round: it hides the lid and the five slot spines and resets
        /// gameProgress. Both belts run at TimeScale 3 while the box and csd2_gongju slide in, and
        /// each belt stops when its own tween completes. The arm starts after csdSpeed, when the
        /// box has arrived.
        /// </summary>
        public void StartGame1()
        {
            csd1_xz_xz_gaizi_anim.SetActive(false);
            daoju.SetActive(true);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            gameProgress = 0;
            csd1_xz_xz_gj_chuzi_spine.SetActive(false);
            csd1_xz_xz_gj_banshou_spine.SetActive(false);
            csd1_xz_xz_gj_fuzi_spine.SetActive(false);
            csd1_xz_xz_gj_laohuqian_spine.SetActive(false);
            csd1_xz_xz_gj_qizi_spine.SetActive(false);

            Spine.AnimationState csd1 = chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd1.SetAnimation(0, "chuansongdai1", true);
            // TimeScale 3 runs the belt animation at triple speed only while the box is moving;
            // the OnComplete sets it back to 0.
            csd1.TimeScale = 3;
            StartCsd();
            Spine.AnimationState csd2 = chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd2.SetAnimation(0, "chuansongdai2", true);
            csd2.TimeScale = 3;
            csd1_xiangzi.transform.DOLocalMove(new Vector3(-271, -121, 0), csdSpeed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd1.TimeScale = 0;
            });

            csd1_xz_xz_gongju.SetActive(true);
            csd1_xz_xz_jimu.SetActive(false);
            csd1_xz_xz_chuju.SetActive(false);

            csd2_chuju.SetActive(false);
            csd2_jimu.SetActive(false);
            csd2_gongju.SetActive(true);
            // The group takes csd2Speed, longer than csdSpeed, so the belt sound is stopped when
            // this tween completes rather than the box tween.
            csd2_gongju.transform.DOLocalMove(new Vector3(341, -56, 0), csd2Speed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd2.TimeScale = 0;
                StopCsd();
            });

            // Three items for the first picks and two for the last, each paired by index with the
            // arm's local x position for that item.
            layer1 = new List<GameObject> { csd2_gj_qizi,csd2_gj_fuzi, csd2_gj_laohuqian };
            layer1PickPosition = new List<Vector3> { new Vector3(-12, 0, 0), new Vector3(52, 0, 0), new Vector3(180, 0, 0) };

            layer2 = new List<GameObject> { csd2_gj_banshou, csd2_gj_chuizi };
            layer2PickPosition = new List<Vector3> { new Vector3(127, 0, 0), new Vector3(-21, 0, 0) };

            // Rebuilds the input targets so the previous round's buttons are not reachable.
            InitLayerChecks();
            // All five buttons go under key 1 of inputLayerChecks; that key only groups buttons
            // for navigation and is not gameLayer.
            AddCheckTargets(new List<GameObject>() { chuiziButton, qiziButton, banshouButton, fuziButton, laohuqianButton }, 1);
            toShowList = new List<GameObject>() { chuiziButton, qiziButton, banshouButton, fuziButton, laohuqianButton };
            // Sets lastCheck and currentLayer before the first pick, so navigation measures from
            // this button.
            SetDefaultInputObject(chuiziButton);

            // Passing continueGame=false makes the cursor start on toShowList[0] after the first
            // pick.
            DelayDo(() => {
                AfterGameInit(1, false);
            }, csdSpeed);
        }

        /// <summary>
        /// Same sequence as StartGame1 for the utensil group; only TimeScale is set on the second
        /// belt, which keeps the chuansongdai2 track set earlier.
        /// </summary>
        public void StartGame2()
        {
            csd1_xz_xz_gaizi_anim.SetActive(false);
            daoju.SetActive(true);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            gameProgress = 0;
            csd1_xz_xz_cj_dacha_spine.SetActive(false);
            csd1_xz_xz_cj_dashao_spine.SetActive(false);
            csd1_xz_xz_cj_guochan_spine.SetActive(false);
            csd1_xz_xz_cj_xiaocha_spine.SetActive(false);
            csd1_xz_xz_cj_xiaoshao_spine.SetActive(false);


            Spine.AnimationState csd1 = chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd1.SetAnimation(0, "chuansongdai1", true);
            csd1.TimeScale = 3;
            StartCsd();
            Spine.AnimationState csd2 = chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd2.TimeScale = 3;
            csd1_xiangzi.transform.DOLocalMove(new Vector3(-271, -121, 0), csdSpeed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd1.TimeScale = 0;
            });

            csd1_xz_xz_gongju.SetActive(false);
            csd1_xz_xz_jimu.SetActive(false);
            csd1_xz_xz_chuju.SetActive(true);

            csd2_chuju.SetActive(true);
            csd2_jimu.SetActive(false);
            csd2_gongju.SetActive(false);
            csd2_chuju.transform.DOLocalMove(new Vector3(341, -56, 0), csd2Speed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd2.TimeScale = 0;
                StopCsd();
            });
            // Pick lists for this round; positions are the arm's local targets for each item,
            // paired by index.
            layer1 = new List<GameObject> { csd2_cj_dacha, csd2_cj_xiaoshao, csd2_cj_xiaocha };
            layer1PickPosition = new List<Vector3> { new Vector3(39, 0, 0), new Vector3(92, 0, 0), new Vector3(121, 0, 0) };

            layer2 = new List<GameObject> { csd2_cj_guochan, csd2_cj_dashao };
            layer2PickPosition = new List<Vector3> { new Vector3(-24, 0, 0), new Vector3(96, 0, 0) };

            InitLayerChecks();
            // Registered under the same key 1, so arrow navigation covers all five utensil
            // buttons.
            AddCheckTargets(new List<GameObject>() { guochanButton, dachaButton, xiaochanButton, dashaoButton, xiaoshaoButton }, 1);
            toShowList = new List<GameObject>() { guochanButton, dachaButton, xiaochanButton, dashaoButton, xiaoshaoButton };
            SetDefaultInputObject(guochanButton);
            DelayDo(() => {
                AfterGameInit(2, false);
            }, csdSpeed);

        }

        /// <summary>
        /// Same sequence as StartGame1 for the block group in csd2_jimu.
        /// </summary>
        public void StartGame3()
        {
            csd1_xz_xz_gaizi_anim.SetActive(false);
            daoju.SetActive(true);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            gameProgress = 0;
            csd1_xz_xz_jm_gongqiao_spine.SetActive(false);
            csd1_xz_xz_jm_lifangti_spine.SetActive(false);
            csd1_xz_xz_jm_sanjiao_spine.SetActive(false);
            csd1_xz_xz_jm_yuanzhu_spine.SetActive(false);
            csd1_xz_xz_jimu_changtiao_spine.SetActive(false);

            Spine.AnimationState csd1 = chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd1.SetAnimation(0, "chuansongdai1", true);
            csd1.TimeScale = 3;
            StartCsd();
            Spine.AnimationState csd2 = chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState;
            csd2.TimeScale = 3;
            csd1_xiangzi.transform.DOLocalMove(new Vector3(-271, -121, 0), csdSpeed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd1.TimeScale = 0;
            });

            csd1_xz_xz_gongju.SetActive(false);
            csd1_xz_xz_jimu.SetActive(true);
            csd1_xz_xz_chuju.SetActive(false);

            csd2_chuju.SetActive(false);
            csd2_jimu.SetActive(true);
            csd2_gongju.SetActive(false);
            csd2_jimu.transform.DOLocalMove(new Vector3(341, -56, 0), csd2Speed).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                csd2.TimeScale = 0;
                StopCsd();
            });
            // Pick lists for this round, paired by index with the arm's local x positions.
            layer1 = new List<GameObject> { csd2_jm_lifangti, csd2_jm_sanjiao, csd2_jm_changtiao };
            layer1PickPosition = new List<Vector3> { new Vector3(20.1f, 0, 0), new Vector3(75, 0, 0), new Vector3(197.7f, 0, 0) };

            layer2 = new List<GameObject> { csd2_jm_gongqiao, csd2_jm_yuanzhu };
            layer2PickPosition = new List<Vector3> { new Vector3(-44, 0, 0), new Vector3(119, 0, 0) };

            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { gongqiaoButton, lifangtiButton, yuanzhuButton, changtiaoButton, sanjiaoButton }, 1);
            // toShowList[0] is gongqiaoButton here, so it is the first highlight after the first
            // pick.
            toShowList = new List<GameObject>() { gongqiaoButton, lifangtiButton, yuanzhuButton, changtiaoButton, sanjiaoButton }; SetDefaultInputObject(gongqiaoButton);
            DelayDo(() => {
                AfterGameInit(3, false);
            }, csdSpeed);

        }

        /// <summary>
        /// Runs every frame. The cursor is hidden while paused and shown again afterwards, and
        /// isPrologue stops everything else. The method then advances the round timer and the
        /// replay timer, handles keyboard choice while canChoice is set, and counts the idle tip
        /// time.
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
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                // A reactivated cursor needs isPlay set again to resume its animation.
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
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
                    // Subtracting 10 instead of zeroing keeps the extra time, e.g. 10.02 becomes
                    // 0.02, so the replays stay 10 seconds apart.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                    }
                }
            }
            if (canChoice)
            {
                // Keys pressed in the same frame are added, so up and right give (1,1,0), which
                // GetNextInputObject normalizes into a diagonal.
                Vector3 input = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    input += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    input += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    input += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    input += Vector3.left;
                }
                if (input != Vector3.zero)
                {
                    var nextObject = GetNextInputObject(input);
                    currentChoiceTarget = nextObject;
                    HightLightTarget(nextObject);
                }
                // Enter closes input and stops the tip before dispatching, so a second press
                // cannot fire another choice while the item is flying.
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
            // The tip fires at most once per ReTip, because doTip stays true until ReTip or
            // PauseTip clears it.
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
        /// Stops tip counting and runs StopTipContent; ReTip starts counting again from zero.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        public void PlaySoundLizi()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2ZhengqueLizi", false, 1f);
        }

        /// <summary>
        /// Compares the chosen button with the held item for the tool round. ansType comes from the
        /// button and sets the slot's world position; choiceType comes from the item and sets its
        /// rotation. Example: qiziButton while holding csd2_gj_fuzi gives ansType 2 and choiceType
        /// 4, so the item flies to the qizi slot turned by -31 and is sent back. The parameter
        /// hides the field of the same name within this method.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            int ansType = 1;
            int choiceType = 1;
            Vector3 targetPosition = Vector3.zero;
            float rotateValue = 65;
            if (currentChoiceTarget == chuiziButton)
            {
                ansType = 1;
                targetPosition = csd1_xz_xz_gj_chuzi_spine.transform.position;
            }
            if (choiceOutTarget == csd2_gj_chuizi)
            {
                choiceType = 1;
                rotateValue = 27;
            }
            if (currentChoiceTarget == qiziButton)
            {
                ansType = 2;
                targetPosition = csd1_xz_xz_gj_qizi_spine.transform.position;
            }
            if (choiceOutTarget == csd2_gj_qizi)
            {
                choiceType = 2;
                rotateValue = -15;
            }
            if (currentChoiceTarget == banshouButton)
            {
                ansType = 3;
                targetPosition = csd1_xz_xz_gj_banshou_spine.transform.position;
            }
            if (choiceOutTarget == csd2_gj_banshou)
            {
                choiceType = 3;
                rotateValue = 26;
            }
            if (currentChoiceTarget == fuziButton)
            {
                ansType = 4;
                targetPosition = csd1_xz_xz_gj_fuzi_spine.transform.position;
            }
            if (choiceOutTarget == csd2_gj_fuzi)
            {
                choiceType = 4;
                rotateValue = -31;
            }
            if (currentChoiceTarget == laohuqianButton)
            {
                ansType = 5;
                targetPosition = csd1_xz_xz_gj_laohuqian_spine.transform.position;
            }
            if (choiceOutTarget == csd2_gj_laohuqian)
            {
                choiceType = 5;
                rotateValue = 65;
            }

            // The flight starts 1 second after the arm's "fang" animation; the closures capture
            // ansType, choiceType, targetPosition and rotateValue as they were computed above.
            DelayDo(() => {
                GameObject flyTarget = choiceOutTarget;
                // Reparenting to daoju before the tween makes the flight ignore the arm and the
                // conveyor group.
                flyTarget.transform.parent = daoju.transform;
                flyTarget.transform.DOMove(targetPosition, 0.7f).SetEase(Ease.OutQuad);
                // LocalAxisAdd rotates by rotateValue relative to the current angle; a wrong
                // answer later applies -rotateValue to undo it.
                flyTarget.transform.DORotate(Vector3.forward * rotateValue, 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).OnComplete(
                    () =>
                    {
                        if (ansType == choiceType)
                        {
                            // On a match the flying item is hidden and replaced by the slot's own
                            // spine, shown through DoAndDelayShowGameObject and playing "baifang".
                            flyTarget.SetActive(false);
                            {
                                if (ansType == 1)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_gj_chuzi_spine, () =>
                                    {
                                        csd1_xz_xz_gj_chuzi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });

                                }
                                else if (ansType == 2)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_gj_qizi_spine, () =>
                                     {
                                         csd1_xz_xz_gj_qizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                     });
                                }
                                else if (ansType == 3)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_gj_banshou_spine, () =>
                                    {
                                        csd1_xz_xz_gj_banshou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 4)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_gj_fuzi_spine, () =>
                                    {
                                        csd1_xz_xz_gj_fuzi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 5)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_gj_laohuqian_spine, () =>
                                    {
                                        csd1_xz_xz_gj_laohuqian_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                PlaySoundLizi();
                                // The effect is moved to where the item landed, played once, and
                                // parked far away 1 second later.
                                daduilizi_spine.transform.position = flyTarget.transform.position;
                                daduilizi_spine.SetActive(true);
                                daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                                DelayDo(() => {
                                    daduilizi_spine.transform.position = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    // Moves the cursor to the nearest remaining button and removes
                                    // the filled one from navigation, so it cannot be chosen
                                    // again; on the last button nothing is removed.
                                    GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                                    HideAllCursor();
                                    OnAnswerCorrect();
                                }, 1f);
                            }
                        }
                        else
                        {
                            // On a mismatch the item shakes for 0.7 seconds, then goes back into
                            // the list and hand position it came from. It is tweened to its
                            // recorded position and parented to csd2_gongju again, so the arm can
                            // pick it later.
                            flyTarget.transform.DOShakePosition(0.7f, 5, 10).OnComplete(() =>
                            {
                                if (lastOutLayer == 1)
                                {
                                    layer1.Add(flyTarget);
                                    layer1PickPosition.Add(lastOutHandPosition);
                                }
                                else
                                {
                                    layer2.Add(flyTarget);
                                    layer2PickPosition.Add(lastOutHandPosition);
                                }
                                flyTarget.transform.DOMove(regionPositions[flyTarget], 1).SetEase(Ease.OutQuad).OnComplete(
                                    () => { flyTarget.transform.parent = csd2_gongju.transform; });
                                flyTarget.transform.DORotate(Vector3.forward * -rotateValue, 0.7f, RotateMode.LocalAxisAdd);
                            });
                            // OnAnswerError runs at once rather than after the shake; its 1 second
                            // delay before NextGame lets the shake add the item back (at 0.7
                            // seconds) before the next pick.
                            OnAnswerError();
                        }
                    });
            }, 1f);

            // The release animation starts right away, while the item's flight waits 1 second in
            // DelayDo.
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2JixieShou");
            jiqishou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fang", false);
        }

        /// <summary>
        /// Same flow as OnChoiceGame1 for the utensil round, with its own slot positions and
        /// rotations; a returned item goes back under csd2_chuju.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            int ansType = 1;
            int choiceType = 1;
            Vector3 targetPosition = Vector3.zero;
            float rotateValue = 65;
            if (currentChoiceTarget == guochanButton)
            {
                ansType = 1;
                targetPosition = csd1_xz_xz_cj_guochan_spine.transform.position;
            }
            if (choiceOutTarget == csd2_cj_guochan)
            {
                choiceType = 1;
                rotateValue = -67;
            }
            if (currentChoiceTarget == dachaButton)
            {
                ansType = 2;
                targetPosition = csd1_xz_xz_cj_dacha_spine.transform.position;
            }
            if (choiceOutTarget == csd2_cj_dacha)
            {
                choiceType = 2;
                rotateValue = 32;
            }
            if (currentChoiceTarget == dashaoButton)
            {
                ansType = 3;
                targetPosition = csd1_xz_xz_cj_dashao_spine.transform.position;
            }
            if (choiceOutTarget == csd2_cj_dashao)
            {
                choiceType = 3;
                rotateValue = -32;
            }
            if (currentChoiceTarget == xiaoshaoButton)
            {
                ansType = 4;
                targetPosition = csd1_xz_xz_gj_fuzi_spine.transform.position;
                targetPosition = csd1_xz_xz_cj_xiaoshao_spine.transform.position;
            }
            if (choiceOutTarget == csd2_cj_xiaoshao)
            {
                choiceType = 4;
                rotateValue = -169;
            }
            if (currentChoiceTarget == xiaochanButton)
            {
                ansType = 5;
                targetPosition = csd1_xz_xz_cj_xiaocha_spine.transform.position;
            }
            if (choiceOutTarget == csd2_cj_xiaocha)
            {
                choiceType = 5;
                rotateValue = 125;
            }

            DelayDo(() => {
                GameObject flyTarget = choiceOutTarget;
                flyTarget.transform.parent = daoju.transform;
                flyTarget.transform.DOMove(targetPosition, 0.7f).SetEase(Ease.OutQuad);
                flyTarget.transform.DORotate(Vector3.forward * rotateValue, 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).OnComplete(
                    () =>
                    {
                        // The branch decides only between a match and a mismatch; the effect,
                        // cursor and progress steps are the same in all three rounds.
                        if (ansType == choiceType)
                        {
                            flyTarget.SetActive(false);
                            {
                                if (ansType == 1)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_cj_guochan_spine, () =>
                                     {
                                         csd1_xz_xz_cj_guochan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                     });

                                }
                                else if (ansType == 2)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_cj_dacha_spine, () =>
                                    {
                                        csd1_xz_xz_cj_dacha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 3)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_cj_dashao_spine, () =>
                                    {
                                        csd1_xz_xz_cj_dashao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 4)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_cj_xiaoshao_spine, () =>
                                    {
                                        csd1_xz_xz_cj_xiaoshao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 5)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_cj_xiaocha_spine, () =>
                                    {
                                        csd1_xz_xz_cj_xiaocha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                PlaySoundLizi();
                                daduilizi_spine.transform.position = flyTarget.transform.position;
                                daduilizi_spine.SetActive(true);
                                daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                                DelayDo(() => {
                                    daduilizi_spine.transform.position = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                                    HideAllCursor();
                                    OnAnswerCorrect();
                                }, 1f);
                            }
                        }
                        else
                        {
                            // Returns the item to the list it came from, in the same way as
                            // OnChoiceGame1.
                            flyTarget.transform.DOShakePosition(0.7f, 5, 10).OnComplete(() =>
                            {
                                if (lastOutLayer == 1)
                                {
                                    layer1.Add(flyTarget);
                                    layer1PickPosition.Add(lastOutHandPosition);
                                }
                                else
                                {
                                    layer2.Add(flyTarget);
                                    layer2PickPosition.Add(lastOutHandPosition);
                                }
                                flyTarget.transform.DOMove(regionPositions[flyTarget], 1).SetEase(Ease.OutQuad).OnComplete(
                                     () => { flyTarget.transform.parent = csd2_chuju.transform; });
                                flyTarget.transform.DORotate(Vector3.forward * -rotateValue, 0.7f, RotateMode.LocalAxisAdd);
                            });
                            OnAnswerError();
                        }
                    });
            }, 1f);

            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2JixieShou");
            jiqishou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fang", false);
        }
        /// <summary>
        /// Same flow as OnChoiceGame1 for the block round; a returned item goes back under
        /// csd2_jimu.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            int ansType = 1;
            int choiceType = 1;
            Vector3 targetPosition = Vector3.zero;
            float rotateValue = 65;
            if (currentChoiceTarget == gongqiaoButton)
            {
                ansType = 1;
                targetPosition = csd1_xz_xz_jm_gongqiao_spine.transform.position;
            }
            if (choiceOutTarget == csd2_jm_gongqiao)
            {
                choiceType = 1;
                rotateValue = 32;
            }
            if (currentChoiceTarget == lifangtiButton)
            {
                ansType = 2;
                targetPosition = csd1_xz_xz_jm_lifangti_spine.transform.position;
            }
            if (choiceOutTarget == csd2_jm_lifangti)
            {
                choiceType = 2;
                rotateValue = 56;
            }
            if (currentChoiceTarget == sanjiaoButton)
            {
                ansType = 3;
                targetPosition = csd1_xz_xz_jm_sanjiao_spine.transform.position;
            }
            if (choiceOutTarget == csd2_jm_sanjiao)
            {
                choiceType = 3;
                rotateValue = 170;
            }
            if (currentChoiceTarget == yuanzhuButton)
            {
                ansType = 4;
                targetPosition = csd1_xz_xz_jm_yuanzhu_spine.transform.position;
            }
            if (choiceOutTarget == csd2_jm_yuanzhu)
            {
                choiceType = 4;
                rotateValue = -60;
            }
            if (currentChoiceTarget == changtiaoButton)
            {
                ansType = 5;
                targetPosition = csd1_xz_xz_jimu_changtiao_spine.transform.position;
            }
            if (choiceOutTarget == csd2_jm_changtiao)
            {
                choiceType = 5;
                rotateValue = -69;
            }

            DelayDo(() => {
                GameObject flyTarget = choiceOutTarget;
                flyTarget.transform.parent = daoju.transform;
                flyTarget.transform.DOMove(targetPosition, 0.7f).SetEase(Ease.OutQuad);
                flyTarget.transform.DORotate(Vector3.forward * rotateValue, 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).OnComplete(
                    () =>
                    {
                        // A match shows the slot spine for ansType and then runs the shared
                        // effect, cursor and progress steps.
                        if (ansType == choiceType)
                        {
                            flyTarget.SetActive(false);
                            {
                                if (ansType == 1)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_jm_gongqiao_spine, () =>
                                    {
                                        csd1_xz_xz_jm_gongqiao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });

                                }
                                else if (ansType == 2)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_jm_lifangti_spine, () =>
                                    {
                                        csd1_xz_xz_jm_lifangti_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 3)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_jm_sanjiao_spine, () =>
                                    {
                                        csd1_xz_xz_jm_sanjiao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 4)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_jm_yuanzhu_spine, () =>
                                    {
                                        csd1_xz_xz_jm_yuanzhu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                else if (ansType == 5)
                                {
                                    DoAndDelayShowGameObject(csd1_xz_xz_jimu_changtiao_spine, () =>
                                    {
                                        csd1_xz_xz_jimu_changtiao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baifang", false);
                                    });
                                }
                                PlaySoundLizi();
                                daduilizi_spine.transform.position = flyTarget.transform.position;
                                daduilizi_spine.SetActive(true);
                                daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                                DelayDo(() => {
                                    daduilizi_spine.transform.position = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                                    HideAllCursor();
                                    OnAnswerCorrect();
                                }, 1f);
                            }
                        }
                        else
                        {
                            // Returns the item to the list it came from and rotates it back by
                            // -rotateValue.
                            flyTarget.transform.DOShakePosition(0.7f, 5, 10).OnComplete(() =>
                            {
                                if (lastOutLayer == 1)
                                {
                                    layer1.Add(flyTarget);
                                    layer1PickPosition.Add(lastOutHandPosition);
                                }
                                else
                                {
                                    layer2.Add(flyTarget);
                                    layer2PickPosition.Add(lastOutHandPosition);
                                }
                                flyTarget.transform.DOMove(regionPositions[flyTarget], 1).SetEase(Ease.OutQuad).OnComplete(
                                    () => { flyTarget.transform.parent = csd2_jimu.transform; });
                                flyTarget.transform.DORotate(Vector3.forward * -rotateValue, 0.7f, RotateMode.LocalAxisAdd);
                            });
                            OnAnswerError();
                        }
                    });
            }, 1f);

            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2JixieShou");
            jiqishou_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fang", false);
        }
        /// <summary>
        /// Clearing currentCursor also stops Update from turning the cursor back on after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Plays the happy animation, returning to "daiji" after 1 second, and raises gameProgress.
        /// Below 5, ReAnswer is set and NextGame runs after 1.5 seconds to pick the next item. At 5
        /// the lid closes, the "dui" mark plays at 1 second, and at 2.5 seconds the box and group
        /// leave before NextGame.
        /// </summary>
        public void OnAnswerCorrect()
        {
            DelayDo(() =>
            {
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

            },1.0f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2HutaoXiao", false, 1f);
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
            HideAllCursor();
            gameProgress++;
            
            // The fifth correct placement ends the round; with five items per round this is when
            // every slot is filled.
            if (gameProgress >= 5)
            {
                DoAndDelayShowGameObject(csd1_xz_xz_gaizi_anim, () =>
                {
                    csd1_xz_xz_gaizi_anim.GetComponent<Animator>().Play("gaizi");
                });
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L2HeziGaishang", false, 1f);
                }, 1f);
                
                isReIntroduce = false;
                reIntroduceTime = 0;
                StopSoundDetal();
                HideAllCursor();
                // In PK mode only the result is stored; in normal mode the score counts and
                // ReAnswer is cleared, so NextGame advances to the next round.
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    currectCount++;
                    ReAnswer = false;
                }
                float delay = 1f;
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                }, delay);
                float gaiZi1 = 1.5f;
                // Runs at delay + gaiZi1 = 2.5 seconds. After rounds 1 and 2 in normal mode the
                // belt runs "chuansongdai1_dao", the box slides back to x -1000 and the group
                // slides to x 860 in 1 second and is hidden. NextGame then runs csdSpeed later,
                // for example 2.5 + 1.848 = 4.348 seconds after this call.
                DelayDo(() => {
                    //add jump to next game
                    float chuansongdaiTime = 0;
                    // After round 3 or in PK mode chuansongdaiTime stays 0, so NextGame follows
                    // right after the 2.5 second delay.
                    if (gameLayer + 1 <= 3 && isPKModel == false)
                    {
                        chuansongdaiTime = csdSpeed;
                        Spine.AnimationState csd1 = chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState;
                        csd1.SetAnimation(0, "chuansongdai1_dao", true);
                        csd1.TimeScale = 3;
                        StartCsd();
                        if (gameLayer == 1)
                        {
                            DelayDo(() => { csd1_xz_xz_gongju.SetActive(false); }, 1f);
                            
                        }
                        else if (gameLayer == 2)
                        {
                            DelayDo(() => { csd1_xz_xz_chuju.SetActive(false); }, 1f);
                        }
                            
                        csd1_xiangzi.transform.DOLocalMove(new Vector3(-1000, -121, 0), csdSpeed).SetEase(Ease.Linear);
                        if (gameLayer == 1)
                        {
                            csd2_gongju.transform.DOLocalMove(new Vector3(860, -56, 0), 1f).SetEase(Ease.Linear).OnComplete(
                            () =>
                            {
                                csd2_gongju.SetActive(false);
                            });
                        }
                        else if (gameLayer == 2)
                        {
                            csd2_chuju.transform.DOLocalMove(new Vector3(860, -56, 0), 1f).SetEase(Ease.Linear).OnComplete(
                            () =>
                            {
                                csd2_chuju.SetActive(false);
                            });
                        }
                    }
                    DelayDo(() =>
                    {
                        NextGame();
                    }, chuansongdaiTime);
                }, delay + gaiZi1);
            }
            else
            {
                // A partial success keeps the round going; NextGame sees ReAnswer and calls
                // RestartGame.
                currectCount++;
                ReAnswer = true;
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    NextGame();
                }, 1.5f);
            }
        }

        /// <summary>
        /// Plays the sad animation once and returns to "daiji" through a handler that unsubscribes
        /// itself. It records the failure, PKResult in PK mode and otherwise errorCount with
        /// ReAnswer set, and calls NextGame after 1 second (2 seconds in PK mode). Outside PK mode
        /// that retries the same round with a fresh random pick, which may be the same returned
        /// item.
        /// </summary>
        public void OnAnswerError()
        {
            Spine.AnimationState.TrackEntryDelegate TrackEntryDelegate = null;
            TrackEntryDelegate = delegate(Spine.TrackEntry a)
            {
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= TrackEntryDelegate;
                hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            };
            SingletonMono<SoundMgr>.Instance.PlayClip("T14L2HutaoKu", false, 1f);
            hutao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false).Complete+= TrackEntryDelegate;
            HideAllCursor();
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
            float time = 1f;
            if (isPKModel)
            {
                time = 2f;
            }
            DelayDo(() =>
            {
                NextGame();
            }, time);
        }

        /// <summary>
        /// DoTipContent and StopTipContent only write a log line here.
        /// </summary>
        private void DoTipContent()
        {
            UnityEngine.Debug.Log("do tip content");
        }
        private void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        /// <summary>
        /// Drag and keyboard input are always enabled and disabled together through this pair.
        /// </summary>
        public void SetCanChoice()
        {
            dragContent.SetCanDrag(true);
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            dragContent.SetCanDrag(false);
            canChoice = false;
        }

        /// <summary>
        /// Resets the skeleton to its setup pose and clears all tracks, only when the Skeleton is
        /// already present.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeletonAnimation = g.GetComponent<SkeletonGraphic>();

            if (skeletonAnimation.Skeleton != null)
            {
                skeletonAnimation.Skeleton.SetToSetupPose();
                skeletonAnimation.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Returns true only for the Pk mode and stores the PK round index as a side effect;
        /// Review, DayTask, DayTaskRestart and any other mode give false.
        /// </summary>
        private bool IsPKMode()
        {
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    {
                        return false;
                    }
                case GamePlayModeEnum.Pk:
                    {
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// First local position seen for each object passed to DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject,Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Records an object's first local position, so every later call passes that original
        /// position rather than the current one. Each call adds a new DelayPlayer component to the
        /// object and hands it the object, the position and the action.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g,Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g,doAndDelayShowGameObjectDictionary[g],action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each call adds a fresh DelayPlayer to the panel's own gameObject and returns the result
        /// of its DelayDo.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// DOTween.KillAll stops every active tween, not only this panel's, so pending OnComplete
        /// callbacks such as NextGame do not run on destroyed objects.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// layer-checks
        /// </summary>
        Dictionary<int,List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Replaces the dictionary instead of clearing it, so each round starts with only the
        /// buttons it registers.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach(GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }
        /// <summary>
        /// Creates the list for a key on first use and skips a button that is already present.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer,new List<GameObject>());
            }
            var targets = inputLayerChecks[layer];
            if (!targets.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the button from the first key that holds it and stops there.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject)){
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// Button that navigation and nearest-target searches measure from; drag, keyboard and
        /// default selection all update it.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Key into inputLayerChecks for navigation; it stays -1 until SetDefaultInputObject finds
        /// a registered button.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// 找离当前游戏物体最近的物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distances are measured from lastCheck, not from the argument; a list with a single
            // entry returns null because no other button remains.
            var list = inputLayerChecks[currentLayer];
            float min = float.MaxValue;
            GameObject result = null;
            if (list.Count == 1)
            {
                result = null;
            }
            else
            {
                foreach (var val in list)
                {
                    if (val != lastCheck)
                    {
                        Vector3 vector = val.transform.position - lastCheck.transform.position;
                        float val2 = Vector3.SqrMagnitude(vector);
                        if (val2 < min)
                        {
                            min = val2;
                            result = val;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets lastCheck and currentLayer only if g is registered under some key;
        /// currentChoiceTarget is set either way.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach(int v in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[v].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = v;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Finds the neighbour first and only then removes the filled button, so the search still
        /// excludes it through lastCheck.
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
        /// Chooses the nearest button lying within angleOfCheck of the input direction. With 60
        /// degrees the cosine limit is 0.5: moving right, an offset of (3,1) gives 0.949 and
        /// qualifies, while (1,2) gives 0.447 and is skipped. If no button qualifies, lastCheck
        /// stays unchanged and is returned.
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            float min = Mathf.Cos(angleOfCheck * Mathf.PI / 180);
            float nearest = float.MaxValue;
            GameObject choiceGameObject = null;
            foreach (var val in list)
            {
                if (val != lastCheck)
                {
                    Vector3 vector = val.transform.position - lastCheck.transform.position;
                    var vectorNormalize = Vector3.Normalize(vector);
                    var degree = Vector3.Dot(vectorNormalize, inputDirection);
                    if (degree > min)
                    {
                        var vectorSqrMagnitude = Vector3.SqrMagnitude(vector);
                        if (vectorSqrMagnitude < nearest)
                        {
                            nearest = vectorSqrMagnitude;
                            choiceGameObject = val;
                        }
                    }
                }
            }
            if (choiceGameObject != null)
            {
                lastCheck = choiceGameObject;
            }
            return lastCheck;
        }

        /// <summary>
        /// Half-width in degrees of the cone GetNextInputObject searches in; a larger value accepts
        /// more sideways buttons.
        /// </summary>
        private float angleOfCheck = 60;

        #region haven't use

        /// <summary>
        /// Turns off every object in the list.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach(GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Gives every object in the list the premultiplied-alpha SkeletonGraphic shader, as
        /// SetDefaultShader does for one object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion

        /// <summary>
        /// Clip name that Update replays every 10 seconds while isReIntroduce is set.
        /// </summary>
        private string introduceString = string.Empty;
        #endregion
    }
}
