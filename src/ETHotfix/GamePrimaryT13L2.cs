/*
 * Runs a three-round keyboard matching game on a UI panel. In each round a character walks in
 * through a door, a bubble shows a random pick of one variant from each of four item categories,
 * and the player rebuilds that combination using the arrow keys and Enter. Start hides the scene
 * pieces and goes through ShowTitle to NextGame, which chooses the round (or, in PK mode, the
 * single round the PK manager assigns) and calls StartGame1, StartGame2 or StartGame3. Each of
 * those chains Spine completion callbacks and finishes by registering ten navigation targets and
 * calling AfterGameInit. Update turns arrow presses into cursor moves through GetNextInputObject
 * and passes Enter to OnChoiceGame1, which records picks in the choice fields and, on the confirm
 * button, compares them by reference with the want fields. OnAnswerCorrect and OnAnswerError
 * update counters or the PK result and loop back into NextGame, where ReAnswer makes a failed
 * round restart without drawing new targets.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Solraro;
using System.Linq;


namespace ETHotfix
{
    /// <summary>
    /// A panel driven by the GameBasePanel lifecycle (Start, OnDestroy) and by its own Update. It
    /// uses inherited members such as GetPause, isTips, timerCount, currectCount, errorCount and
    /// GameOverSendScore. Almost all of its state is GameObject visibility toggled with SetActive,
    /// together with a few reference fields that say what is selected, what was asked for and which
    /// round is running.
    /// </summary>
    public class GamePrimaryT13L2 : GameBasePanel
    {
        /// <summary>
        /// ShowTitle activates the title for 4 seconds when the panel starts, then hides it and
        /// reveals gameContent.
        /// </summary>
        [SerializeField]
        public GameObject title;
        /// <summary>
        /// Stays hidden until the title delay ends. Only then does ShowTitle activate it and call
        /// NextGame, so no round content shows while the title is on screen.
        /// </summary>
        public GameObject gameContent;
        
        /// <summary>
        /// 我选择的物品选中框
        /// </summary>
        public GameObject cursor1;

        /// <summary>
        /// Holds the two result images "dui" and "cuo", whose shaders Start replaces, and an
        /// Animator. OnAnswerCorrect plays the Animator state "dui" and OnAnswerError plays "cuo".
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// 场景背景
        /// </summary>
        public GameObject bg;

        // -----------------------       场景图片

        /// <summary>
        /// 门
        /// </summary>
        public GameObject men_spine;


        // -----------------------       人物

        /// <summary>
        /// 大象
        /// </summary>
        public GameObject daxiang;

        /// <summary>
        /// The spine object carries the round-1 entrance ("ruchang") and idle ("daiji") animations.
        /// The daxiang_ce group below is the exit version. Its numbered children 1 to 5 follow the
        /// same order as the bubble's paopao_* variants, and OnAnswerCorrect turns on the one that
        /// matches each choice before it plays the Animator state renwu_chuchang.
        /// </summary>
        public GameObject daxiang_spine;
        public GameObject daxiang_ce;
        public GameObject daxiang_shen;
        public GameObject daxiang_tou;
        public GameObject daxiang_shou;
        public GameObject daxiang_xuegaotong;
        public GameObject daxiang_xuegaotong2;
        public GameObject daxiang_xuegaoqiu1;
        public GameObject daxiang_xuegaoqiu2;
        public GameObject daxiang_xuegaoqiu3;
        public GameObject daxiang_xuegaoqiu4;
        public GameObject daxiang_xuegaoqiu5;
        public GameObject daxiang_zhuangshi;
        public GameObject daxiang_zhuangshi1;
        public GameObject daxiang_zhuangshi2;
        public GameObject daxiang_zhuangshi3;
        public GameObject daxiang_zhuangshi4;
        public GameObject daxiang_zhuangshi5;
        public GameObject daxiang_shuiguo;
        public GameObject daxiang_shuiguo1;
        public GameObject daxiang_shuiguo2;
        public GameObject daxiang_shuiguo3;
        public GameObject daxiang_shuiguo4;
        public GameObject daxiang_shuiguo5;
        public GameObject daxiang_tangguo;
        public GameObject daxiang_tangguo1;
        public GameObject daxiang_tangguo2;
        public GameObject daxiang_tangguo3;
        public GameObject daxiang_tangguo4;
        public GameObject daxiang_tangguo5;
        public GameObject daxiang_xuegaotong1;

        /// <summary>
        /// 熊猫
        /// </summary>
        public GameObject xiong;

        /// <summary>
        /// The same layout as the daxiang group, used in round 3 (gameLayer 3): StartGame3 animates
        /// xiong_spine in, and OnAnswerCorrect fills the xiong_ce exit group from the four choices.
        /// </summary>
        public GameObject xiong_spine;
        public GameObject xiong_ce;
        public GameObject xiong_shen;
        public GameObject xiong_tou;
        public GameObject xiong_shou;
        public GameObject xiong_xuegaotong;
        public GameObject xiong_xuegaotong2;
        public GameObject xiong_xuegaoqiu;
        public GameObject xiong_xuegaoqiu1;
        public GameObject xiong_xuegaoqiu2;
        public GameObject xiong_xuegaoqiu3;
        public GameObject xiong_xuegaoqiu4;
        public GameObject xiong_xuegaoqiu5;
        public GameObject xiong_zhuangshi;
        public GameObject xiong_zhuangshi1;
        public GameObject xiong_zhuangshi2;
        public GameObject xiong_zhuangshi3;
        public GameObject xiong_zhuangshi4;
        public GameObject xiong_zhuangshi5;
        public GameObject xiong_shuiguo;
        public GameObject xiong_shuiguo1;
        public GameObject xiong_shuiguo2;
        public GameObject xiong_shuiguo3;
        public GameObject xiong_shuiguo4;
        public GameObject xiong_shuiguo5;
        public GameObject xiong_tangguo;
        public GameObject xiong_tangguo1;
        public GameObject xiong_tangguo2;
        public GameObject xiong_tangguo3;
        public GameObject xiong_tangguo4;
        public GameObject xiong_tangguo5;
        public GameObject xiong_xuegaotong1;

        /// <summary>
        /// 猪
        /// </summary>
        public GameObject zhu;

        /// <summary>
        /// The same layout again, used in round 2 (gameLayer 2) by StartGame2 and by the gameLayer
        /// 2 branch of OnAnswerCorrect.
        /// </summary>
        public GameObject zhu_spine;
        public GameObject zhu_ce;
        public GameObject zhu_shen;
        public GameObject zhu_tou;
        public GameObject zhu_shou;
        public GameObject zhu_xuegaotong;
        public GameObject zhu_xuegaotong2;
        public GameObject zhu_xuegaoqiu;
        public GameObject zhu_xuegaoqiu1;
        public GameObject zhu_xuegaoqiu2;
        public GameObject zhu_xuegaoqiu3;
        public GameObject zhu_xuegaoqiu4;
        public GameObject zhu_xuegaoqiu5;
        public GameObject zhu_zhuangshi;
        public GameObject zhu_zhuangshi1;
        public GameObject zhu_zhuangshi2;
        public GameObject zhu_zhuangshi3;
        public GameObject zhu_zhuangshi4;
        public GameObject zhu_zhuangshi5;
        public GameObject zhu_shuiguo;
        public GameObject zhu_shuiguo1;
        public GameObject zhu_shuiguo2;
        public GameObject zhu_shuiguo3;
        public GameObject zhu_shuiguo4;
        public GameObject zhu_shuiguo5;
        public GameObject zhu_tangguo;
        public GameObject zhu_tangguo1;
        public GameObject zhu_tangguo2;
        public GameObject zhu_tangguo3;
        public GameObject zhu_tangguo4;
        public GameObject zhu_tangguo5;
        public GameObject zhu_xuegaotong1;

        /// <summary>
        /// 泡泡
        /// </summary>
        public GameObject paopao;

        /// <summary>
        /// The numbered paopao_* variants also serve as answer keys. When the bubble finishes
        /// appearing, StartGame1 to 3 store one per category in the want fields, and OnChoiceGame1
        /// stores one per category in the choice fields, so checking the answer is a plain
        /// reference comparison between these objects.
        /// </summary>
        public GameObject paopao_spine;
        public GameObject paopao_xuegaotong;
        public GameObject paopao_xuegaoqiu;
        public GameObject paopao_xuegaoqiu1;
        public GameObject paopao_xuegaoqiu2;
        public GameObject paopao_xuegaoqiu3;
        public GameObject paopao_xuegaoqiu4;
        public GameObject paopao_xuegaoqiu5;
        public GameObject paopao_zhuangshi;
        public GameObject paopao_zhuangshi1;
        public GameObject paopao_zhuangshi2;
        public GameObject paopao_zhuangshi3;
        public GameObject paopao_zhuangshi4;
        public GameObject paopao_zhuangshi5;
        public GameObject paopao_shuiguo;
        public GameObject paopao_shuiguo1;
        public GameObject paopao_shuiguo2;
        public GameObject paopao_shuiguo3;
        public GameObject paopao_shuiguo4;
        public GameObject paopao_shuiguo5;
        public GameObject paopao_tangguo;
        public GameObject paopao_tangguo1;
        public GameObject paopao_tangguo2;
        public GameObject paopao_tangguo3;
        public GameObject paopao_tangguo4;
        public GameObject paopao_tangguo5;
        public GameObject paopao_xuegaotong1;

        /// <summary>
        /// 雪糕筒 还没飞出的雪糕筒
        /// </summary>
        public GameObject xuegaotong;

        /// <summary>
        /// 雪糕筒 飞出之后的
        /// </summary>
        public GameObject xuegaotong2;

        /// <summary>
        /// The preview of the current xuegao pick: OnChoiceGame1 enables the unnumbered parent and,
        /// after the flight delay, exactly one numbered child (for example, area3button leaves only
        /// xuegaoqiu3 on). StartGame1 to 3 hide all six at the start of each round.
        /// </summary>
        public GameObject xuegaoqiu;
        public GameObject xuegaoqiu1;
        public GameObject xuegaoqiu2;
        public GameObject xuegaoqiu3;
        public GameObject xuegaoqiu4;
        public GameObject xuegaoqiu5;

        /// <summary>
        /// The preview for the category whose table panel is zhuangshi_zhuozi and whose answer key
        /// is paopao_zhuangshi*. It works like the xuegaoqiu set: at most one numbered child is on
        /// after a pick.
        /// </summary>
        public GameObject zhuanshi;
        public GameObject zhuanshi1;
        public GameObject zhuanshi2;
        public GameObject zhuanshi3;
        public GameObject zhuanshi4;
        public GameObject zhuanshi5;

        /// <summary>
        /// Previews for the shuiguo and tangguo categories, handled like the xuegaoqiu set. Each
        /// shows one numbered child matching the area button last confirmed while that category's
        /// table was active.
        /// </summary>
        public GameObject shuiguo;
        public GameObject shuiguo1;
        public GameObject shuiguo2;
        public GameObject shuiguo3;
        public GameObject shuiguo4;
        public GameObject shuiguo5;
        public GameObject tangguo;
        public GameObject tangguo1;
        public GameObject tangguo2;
        public GameObject tangguo3;
        public GameObject tangguo4;
        public GameObject tangguo5;
        /// <summary>
        /// Shown together with xuegaotong and xuegaotong2 when the bubble's "chuxian" animation
        /// completes, and hidden again by Start until then.
        /// </summary>
        public GameObject xuegaotong1;

        // -----------------------  桌子

        public GameObject zhuozi;
        public GameObject zhuozi_spine;
        public GameObject ban_zhuozi;

        /// <summary>
        /// Numbered templates for each category; Start hides all of them. OnChoiceGame1 clones the
        /// one for the chosen area (for example, shuiguo4_zhuozi for area4button while the shuiguo
        /// table is active) and flies the clone to the preview spot. The unnumbered *_zhuozi
        /// objects are the four table panels, and exactly one of them is kept active and referenced
        /// by currentArea.
        /// </summary>
        public GameObject shuiguo_zhuozi;
        public GameObject shuiguo1_zhuozi;
        public GameObject shuiguo2_zhuozi;
        public GameObject shuiguo3_zhuozi;
        public GameObject shuiguo4_zhuozi;
        public GameObject shuiguo5_zhuozi;
        public GameObject tangguo_zhuozi;
        public GameObject tangguo1_zhuozi;
        public GameObject tangguo2_zhuozi;
        public GameObject tangguo3_zhuozi;
        public GameObject tangguo4_zhuozi;
        public GameObject tangguo5_zhuozi;
        public GameObject xuegao_zhuozi;
        public GameObject xuegao1_zhuozi;
        public GameObject xuegao2_zhuozi;
        public GameObject xuegao3_zhuozi;
        public GameObject xuegao4_zhuozi;
        public GameObject xuegao5_zhuozi;
        public GameObject zhuangshi_zhuozi;
        public GameObject zhuangshi1_zhuozi;
        public GameObject zhuangshi2_zhuozi;
        public GameObject zhuangshi3_zhuozi;
        public GameObject zhuangshi4_zhuozi;
        public GameObject zhuangshi5_zhuozi;

        // -------------   下部分的图标场景

        public GameObject tubiao;
        public GameObject ban_tubiao;
        /// <summary>
        /// Category icons. The plain icon shows for each category that is not selected and is
        /// hidden for the selected one, whose *2_tubiao variant shows instead. StartGame1 to 3 and
        /// the category branches of OnChoiceGame1 always leave exactly one *2 icon visible.
        /// </summary>
        public GameObject shuiguo_tubiao;
        public GameObject tangguo_tubiao;
        public GameObject xuegao_tubiao;
        public GameObject zhuangshi_tubiao;

        // -----------------------  雄果Spine
        public GameObject xiongguo_spine;

        // -----------------------
        public GameObject paopao_xuegaotong2;

        // -----------------------  按钮区
        public GameObject xuegaoButton;
        /// <summary>
        /// The four category buttons switch currentArea. quedingButton submits the four choices.
        /// All of them, plus the five area buttons, form the ten keyboard targets registered for
        /// each round.
        /// </summary>
        public GameObject shuiguoButton;
        public GameObject tangguoButton;
        public GameObject zhuangshiButton;
        public GameObject quedingButton;

        /// <summary>
        /// Area buttons 1 to 5 pick variant 1 to 5 of whichever category currentArea points at. The
        /// same button fills a different choice field depending on the active table.
        /// </summary>
        public GameObject area1button;
        public GameObject area2button;
        public GameObject area3button;
        public GameObject area4button;
        public GameObject area5button;

        public GameObject xuegao2_tubiao;
        public GameObject shuiguo2_tubiao;
        public GameObject zhuangshi2_tubiao;
        public GameObject tangguo2_tubiao;

        /// <summary>
        /// Seconds of idle time (counted in tipCurrentTime while tip is on) before Update calls
        /// DoTipContent. The inherited isTips flag must also be true.
        /// </summary>
        private float tipMaxTime = 10f;

        /// <summary>
        /// Filled on first use by getCanvas and reused afterwards, so the parent walk happens only
        /// once per panel.
        /// </summary>
        private Canvas canvas;

        private GameObject floatingTarget;

        /// <summary>
        /// The active table panel. OnChoiceGame1 compares it by reference against the four *_zhuozi
        /// panels to decide which choice field an area button fills. OnAnswerCorrect resets it to
        /// xuegao_zhuozi before the next round.
        /// </summary>
        private GameObject currentArea;

        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// 0 before the first round. In normal mode NextGame increments it (1, 2, 3, then game over
        /// at 4). In PK mode NextGame assigns it directly from pkRound. Update, AfterGameInit and
        /// OnAnswerCorrect branch on it.
        /// </summary>
        private int gameLayer;

        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Written by OnAnswerCorrect (true) or OnAnswerError (false) in PK mode only. The second
        /// NextGame call in PK mode reads it to report Win or Lose.
        /// </summary>
        private bool PKResult;

        /// <summary>
        /// Set true by OnAnswerError outside PK mode and false by OnAnswerCorrect. While it is
        /// true, NextGame replays the same round through RestartGame instead of advancing
        /// gameLayer.
        /// </summary>
        private bool ReAnswer;


        /// <summary>
        /// Starts true. The first round start in non-PK mode clears it and plays the prologue, so
        /// the prologue runs at most once per panel.
        /// </summary>
        private bool hasPrologue = true;
        /// <summary>
        /// tip turns on the idle timer. doTip records that the tip already fired, so DoTipContent
        /// runs once per timer run. tipCurrentTime is the time accumulated in seconds. ReTip and
        /// PauseTip reset all three together.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;


        /// <summary>
        /// false until the first NextGame call in PK mode. That call plays the assigned round and
        /// sets it, so the next call reports the result instead of playing again.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Ordered list of the round's navigation targets. On a fresh round, AfterGameInit places
        /// the cursor on index 0, which is xuegaoButton in the lists built by StartGame1 to 3.
        /// </summary>
        private List<GameObject> toShowList;
        /// <summary>
        /// The object under the cursor. Update passes it to OnChoiceGame1 on Enter, and RestartGame
        /// re-highlights it so the cursor stays where the player left it.
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Non-null while a cursor should be visible. Update hides it during pause and shows it
        /// again afterwards. HideAllCursor sets it to null so it stays hidden after an answer.
        /// </summary>
        private GameObject currentCursor;
        /// <summary>
        /// The target variant per category, drawn at random when the bubble finishes appearing.
        /// They are compared by reference with the choice fields when the confirm button is
        /// pressed.
        /// </summary>
        private GameObject wantXuegao;
        private GameObject wantzhuangshi;
        private GameObject wantshuiguo;
        private GameObject wanttangguo;

        /// <summary>
        /// When isReIntroduce is true, Update replays introduceString every 10 seconds using
        /// reIntroduceTime as the accumulator. OnAnswerCorrect and each round start clear it.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;
        private string introduceString = string.Empty;

        /// <summary>
        /// Set by the first NextGame call. From then on Update adds frame time to timerCount.
        /// </summary>
        private bool isGameStart;
        /// <summary>
        /// null until the player picks that category. They are cleared at the start of each round
        /// but kept by RestartGame, so after a wrong answer only the differing picks need changing.
        /// </summary>
        private GameObject choiceXuegao;
        private GameObject choiceShuiguo;
        private GameObject choiceTangguo;
        private GameObject choiceZhuangshi;

        /// <summary>
        /// Gates all keyboard handling in Update. OnChoiceGame1 clears it at once, and it is set
        /// again only by RestartGame or AfterGameInit, so input is blocked during flights and
        /// answer animations.
        /// </summary>
        private bool canChoice;

        /// <summary>
        /// Read from the PK manager in IsPKMode. NextGame maps 1 to round 1, 2 to round 2 and any
        /// other value to round 3.
        /// </summary>
        private int pkRound;

        private bool isPKModel;

        /// <summary>
        /// -1 until SetDefaultInputObject finds the layer holding the default target. It is the key
        /// used for inputLayerChecks lookups, so those lookups need a layer registered under this
        /// key.
        /// </summary>
        private int currentLayer = -1;


        public GamePrimaryT13L2()
        {
        }

        /// <summary>
        /// Plays the spoken round instructions once at full volume. StopSoundDetal stops them using
        /// the same clip name, so the two strings must match.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2", false, 1f);
        }

        /// <summary>
        /// Logs a message, then plays the item-entry clip once.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT13L2");
        }


        /// <summary>
        /// Each of these wrappers plays one named clip once (no loop) at volume 1 through the
        /// SoundMgr singleton. The StartGame methods call PlaySoundKaiMen both when the door starts
        /// opening and again when it is told to close.
        /// </summary>
        public void PlaySoundKaiMen()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2KaiGuanMen", false, 1f);
        }

        public void PlaySoundRenwuJinchang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2RenwuJinchang", false, 1f);
        }

        public void PlaySoundRenwuZoulu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2RenwuZoulu", false, 1f);
        }

        public void PlaySoundShiwuFei()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2ShiwuFei", false, 1f);
        }

        public void PlaySoundXuegaoQipao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2XuegaoQipao", false, 1f);
        }

        public void PlaySoundXuegaoFei()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L2XuegaoFei", false, 1f);
        }
        

        /// <summary>
        /// Returns the Canvas of the nearest ancestor, walking transform.parent upward from this
        /// panel and caching the result. The loop stops only when it finds a Canvas, so the panel
        /// must sit under one.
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
        /// Sizes g's RectTransform to cover the screen in canvas units. Screen pixels are divided
        /// by the canvas scale factor; for example, 1920x1080 at scaleFactor 2 gives a sizeDelta of
        /// 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var t = g.GetComponent<RectTransform>();
            t.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        protected override void Start()
        {
            // Gives the two result images under ox_spine the custom shaders UI/drawDui and
            // UI/drawCuo. Shader.Find returns null for a shader that is not included in the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            floatingTarget = null;
            // Hides every character group with all of its variants, the bubble and its keys, the
            // preview items and the prologue character. Each of them appears only when its round's
            // animation chain enables it.
            HideGameObjects(new List<GameObject>()
            {
                daxiang,
                daxiang_spine,
                daxiang_ce,
                daxiang_shen,
                daxiang_tou,
                daxiang_shou,
                daxiang_xuegaotong,
                daxiang_xuegaotong2,

                daxiang_xuegaoqiu1,
                daxiang_xuegaoqiu2,
                daxiang_xuegaoqiu3,
                daxiang_xuegaoqiu4,
                daxiang_xuegaoqiu5,

                daxiang_zhuangshi,
                daxiang_zhuangshi1,
                daxiang_zhuangshi2,
                daxiang_zhuangshi3,
                daxiang_zhuangshi4,
                daxiang_zhuangshi5,

                daxiang_shuiguo,
                daxiang_shuiguo1,
                daxiang_shuiguo2,
                daxiang_shuiguo3,
                daxiang_shuiguo4,
                daxiang_shuiguo5,

                daxiang_tangguo,
                daxiang_tangguo1,
                daxiang_tangguo2,
                daxiang_tangguo3,
                daxiang_tangguo4,
                daxiang_tangguo5,

                daxiang_xuegaotong1,
                xiong,
                xiong_spine,
                xiong_ce,
                xiong_shen,
                xiong_tou,
                xiong_shou,
                xiong_xuegaotong,
                xiong_xuegaotong2,


                xiong_xuegaoqiu,
                xiong_xuegaoqiu1,
                xiong_xuegaoqiu2,
                xiong_xuegaoqiu3,
                xiong_xuegaoqiu4,
                xiong_xuegaoqiu5,
                xiong_zhuangshi,
                xiong_zhuangshi1,
                xiong_zhuangshi2,
                xiong_zhuangshi3,
                xiong_zhuangshi4,
                xiong_zhuangshi5,
                xiong_shuiguo,
                xiong_shuiguo1,
                xiong_shuiguo2,
                xiong_shuiguo3,
                xiong_shuiguo4,
                xiong_shuiguo5,
                xiong_tangguo,
                xiong_tangguo1,
                xiong_tangguo2,
                xiong_tangguo3,
                xiong_tangguo4,
                xiong_tangguo5,
                xiong_xuegaotong1,
                zhu,
                zhu_spine,
                zhu_ce,
                zhu_shen,
                zhu_tou,
                zhu_shou,
                zhu_xuegaotong,
                zhu_xuegaotong2,
                zhu_xuegaoqiu,
                zhu_xuegaoqiu1,
                zhu_xuegaoqiu2,
                zhu_xuegaoqiu3,
                zhu_xuegaoqiu4,
                zhu_xuegaoqiu5,
                zhu_zhuangshi,
                zhu_zhuangshi1,
                zhu_zhuangshi2,
                zhu_zhuangshi3,
                zhu_zhuangshi4,
                zhu_zhuangshi5,
                zhu_shuiguo,
                zhu_shuiguo1,
                zhu_shuiguo2,
                zhu_shuiguo3,
                zhu_shuiguo4,
                zhu_shuiguo5,
                zhu_tangguo,
                zhu_tangguo1,
                zhu_tangguo2,
                zhu_tangguo3,
                zhu_tangguo4,
                zhu_tangguo5,
                zhu_xuegaotong1,
                paopao,
                paopao_spine,
                paopao_xuegaotong,
                paopao_xuegaoqiu,
                paopao_xuegaoqiu1,
                paopao_xuegaoqiu2,
                paopao_xuegaoqiu3,
                paopao_xuegaoqiu4,
                paopao_xuegaoqiu5,
                paopao_zhuangshi,
                paopao_zhuangshi1,
                paopao_zhuangshi2,
                paopao_zhuangshi3,
                paopao_zhuangshi4,
                paopao_zhuangshi5,
                paopao_shuiguo,
                paopao_shuiguo1,
                paopao_shuiguo2,
                paopao_shuiguo3,
                paopao_shuiguo4,
                paopao_shuiguo5,
                paopao_tangguo,
                paopao_tangguo1,
                paopao_tangguo2,
                paopao_tangguo3,
                paopao_tangguo4,
                paopao_tangguo5,
                paopao_xuegaotong1,
                xuegaotong,
                xuegaotong2,
                xuegaoqiu,
                xuegaoqiu1,
                xuegaoqiu2,
                xuegaoqiu3,
                xuegaoqiu4,
                xuegaoqiu5,
                paopao_xuegaotong2,
                xiongguo_spine
            });
            // Hides the other three table panels and every numbered template. Only xuegao_zhuozi
            // stays visible, matching the currentArea set below, because the xuegao category has
            // to be chosen before any other.
            shuiguo_zhuozi.SetActive(false);
            shuiguo1_zhuozi.SetActive(false);
            shuiguo2_zhuozi.SetActive(false);
            shuiguo3_zhuozi.SetActive(false);
            shuiguo4_zhuozi.SetActive(false);
            shuiguo5_zhuozi.SetActive(false);
            tangguo_zhuozi.SetActive(false);
            tangguo1_zhuozi.SetActive(false);
            tangguo2_zhuozi.SetActive(false);
            tangguo3_zhuozi.SetActive(false);
            tangguo4_zhuozi.SetActive(false);
            tangguo5_zhuozi.SetActive(false);
            zhuangshi_zhuozi.SetActive(false);
            zhuangshi1_zhuozi.SetActive(false);
            zhuangshi2_zhuozi.SetActive(false);
            zhuangshi3_zhuozi.SetActive(false);
            zhuangshi4_zhuozi.SetActive(false);
            zhuangshi5_zhuozi.SetActive(false);

            xuegao_zhuozi.SetActive(true);
            xuegao1_zhuozi.SetActive(false);
            xuegao2_zhuozi.SetActive(false);
            xuegao3_zhuozi.SetActive(false);
            xuegao4_zhuozi.SetActive(false);
            xuegao5_zhuozi.SetActive(false);
            currentArea = xuegao_zhuozi;



            // These four entries have empty callbacks. Pointer down, up, drag and click on the
            // buttons therefore run no game logic, and all input goes through the keyboard code in
            // Update.
            EventTrigger.Entry trigger_downArea = new EventTrigger.Entry();
            trigger_downArea.eventID = EventTriggerType.PointerDown;
            trigger_downArea.callback.AddListener((arg0) => { });

            EventTrigger.Entry trigger_upArea = new EventTrigger.Entry();
            trigger_upArea.eventID = EventTriggerType.PointerUp;
            trigger_upArea.callback.AddListener((arg0) => { });

            EventTrigger.Entry trigger_drag = new EventTrigger.Entry();
            trigger_drag.eventID = EventTriggerType.Drag;
            trigger_drag.callback.AddListener((arg0) => { });

            EventTrigger.Entry trigger_click = new EventTrigger.Entry();
            trigger_click.eventID = EventTriggerType.PointerClick;
            trigger_click.callback.AddListener((arg0) => { });

            // Assigning a new list removes any entries set on the EventTrigger beforehand. The
            // same entry instances are then shared by all five area buttons.
            area1button.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            area1button.GetComponent<EventTrigger>().triggers.Add(trigger_downArea);
            area1button.GetComponent<EventTrigger>().triggers.Add(trigger_drag);
            area1button.GetComponent<EventTrigger>().triggers.Add(trigger_upArea);

            area2button.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            area2button.GetComponent<EventTrigger>().triggers.Add(trigger_downArea);
            area2button.GetComponent<EventTrigger>().triggers.Add(trigger_drag);
            area2button.GetComponent<EventTrigger>().triggers.Add(trigger_upArea);

            area3button.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            area3button.GetComponent<EventTrigger>().triggers.Add(trigger_downArea);
            area3button.GetComponent<EventTrigger>().triggers.Add(trigger_drag);
            area3button.GetComponent<EventTrigger>().triggers.Add(trigger_upArea);

            area4button.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            area4button.GetComponent<EventTrigger>().triggers.Add(trigger_downArea);
            area4button.GetComponent<EventTrigger>().triggers.Add(trigger_drag);
            area4button.GetComponent<EventTrigger>().triggers.Add(trigger_upArea);

            area5button.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            area5button.GetComponent<EventTrigger>().triggers.Add(trigger_downArea);
            area5button.GetComponent<EventTrigger>().triggers.Add(trigger_drag);
            area5button.GetComponent<EventTrigger>().triggers.Add(trigger_upArea);

            // The category and confirm buttons each get only the empty click entry, which replaces
            // whatever triggers they had.
            shuiguoButton.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            shuiguoButton.GetComponent<EventTrigger>().triggers.Add(trigger_click);

            xuegaoButton.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            xuegaoButton.GetComponent<EventTrigger>().triggers.Add(trigger_click);

            tangguoButton.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            tangguoButton.GetComponent<EventTrigger>().triggers.Add(trigger_click);

            zhuangshiButton.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            zhuangshiButton.GetComponent<EventTrigger>().triggers.Add(trigger_click);

            quedingButton.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>();
            quedingButton.GetComponent<EventTrigger>().triggers.Add(trigger_click);



            // InitLayerChecks must run before any AddCheckTargets call, so inputLayerChecks
            // exists. IsPKMode also sets pkRound as a side effect, and the first NextGame call
            // that ShowTitle schedules reads it.
            base.Start();
            InitLayerChecks();
            isPKModel = IsPKMode();
            ShowTitle();
        }


        /// <summary>
        /// Puts back the standard Spine premultiplied-alpha shader on g's SkeletonGraphic material.
        /// The shader must be included in the build for Shader.Find to return it.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader =
                Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }


        /// <summary>
        /// Shows the title, starts the looping background music at volume 0.48 and plays the
        /// game-name clip. After 4 seconds it swaps to the game content and starts the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2",true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT13L2", false, 1f);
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



        /// <summary>
        /// The single entry point between rounds; it is called once from ShowTitle and after every
        /// answer. isGameStart starts the play timer. The ReAnswer check comes before anything
        /// else, so a failed non-PK round replays before the mode logic can advance gameLayer.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the idle timer only if it was already running. The StartGame methods then
            // pause it until the round is ready.
            if (tip)
            {
                tipCurrentTime = 0f;
                doTip = false;
            }

            if (ReAnswer)
            {
                RestartGame();
                return;
            }


            // PK mode runs exactly one round. The first call plays the round chosen by pkRound (1,
            // 2, anything else gives 3). The next call, made after the answer handlers, reports
            // PKResult to the PK manager instead.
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
                // Normal mode advances one round per call. Starting from 0, successive calls give
                // 1, 2 and 3, and the fourth call finds 4 and sends the score.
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
                    GameOverSendScore();
                }
            }
        }


        /// <summary>
        /// Re-enables input and re-highlights currentChoiceTarget without touching the choices,
        /// wants, currentArea or the round's targets. The player resumes exactly where they were.
        /// </summary>
        public void RestartGame()
        {
            SetCanChoice();
            AfterGameInit(gameLayer, true);
        }


        /// <summary>
        /// Plays the select sound and moves cursor1 onto the target. It first copies the world
        /// position, then shifts it by (50, -50) in the cursor's local space so the marker sits at
        /// the target's lower right.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            currentCursor = cursor1;
            cursor1.transform.position = defaultTarget.transform.position;
            cursor1.transform.localPosition += new Vector3(50f, -50f);

            currentChoiceTarget = defaultTarget;
            // Moving the target to the end of its sibling list draws it above its siblings in UI
            // order, so the highlighted button is not covered.
            defaultTarget.transform.SetAsLastSibling();
        }


        /// <summary>
        /// ReTip starts the idle timer for the new or resumed choice step. For layers 1 to 3, a
        /// fresh round (continueGame false) starts the cursor on toShowList[0], and a resumed one
        /// keeps currentChoiceTarget. SetDefaultInputObject must run before any arrow press so
        /// lastCheck and currentLayer point at a registered target.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            ReTip();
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

            // Input is enabled for every gameLayer value, including values outside 1 to 3, where
            // no highlight is set.
            SetCanChoice();
        }


        /// <summary>
        /// Shuffles the given objects into toShowList and then puts the original positions back in
        /// the original order, so the objects trade places on screen. The caller's list is empty
        /// afterwards because each pick is removed from it.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            var position = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                position.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();

            int count = gameObjects.Count;
            // The i-- and i++ cancel out, so i stays 0 while count drops by one on each pass. The
            // loop runs once per element; with 3 objects it draws from ranges of 3, 2 and 1.
            for (int i = 0; i < count; count--, i--, i++)
            {
                var random = Random.Range(0, count);
                toShowList.Add(gameObjects[random]);
                gameObjects.RemoveAt(random);
            }

            // Position k is given to the k-th shuffled object. For example, if the shuffle gives
            // B, C, A, then B moves to A's old spot, C to B's and A to C's.
            for (int i = 0; i < position.Count; i++)
            {
                toShowList[i].transform.position = position[i];
            }
        }

        /// <summary>
        /// Slides the prologue character in from local x 900 to (348, -428) over 1 second. It then
        /// talks with "shuohua01", and 4 seconds after arriving switches to idle and slides back to
        /// x 900 over 1 second. The whole sequence takes about 6 seconds, which is why the round
        /// start that plays it is delayed.
        /// </summary>
        void PlayPrologue()
        {
            Vector3 nowPos = new Vector3( 348f, -428f, 0 );
            xiongguo_spine.transform.localPosition = new Vector3(900f, -428f, 0);
            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(xiongguo_spine, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterEnter", false, 1f);
                // onComplete fires when the slide-in ends. The talk animation starts at once,
                // while the return trip is scheduled 4 seconds later by DelayDo.
                xiongguo_spine.transform.DOLocalMove( nowPos, 1f ).SetEase( Ease.OutQuad ).onComplete = () =>
                    {
                    DelayDo( () =>
                        {
                            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation( 0, "daiji", true );
                            SingletonMono<SoundMgr>.Instance.PlayClip( "T13CharacterQuit", false, 1f );
                            xiongguo_spine.transform.DOLocalMove( new Vector3( 900f, -428f, 0 ), 1f, false ).SetEase( Ease.InQuad );
                        }, 4f );
                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation( 0, "shuohua01", false );
                };
                // The idle loop runs during the slide-in. The tween's onComplete replaces it with
                // the talk animation on arrival.
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
        }

        /// <summary>
        /// Round 1: resets the bubble, icons and choices, then runs the entrance chain. The door
        /// opens (action3), daxiang walks in (action1), the bubble appears (action2), and action2
        /// draws the wanted items and hands control to the keyboard through AfterGameInit(1).
        /// </summary>
        public void StartGame1()
        {
            // GetComponentsInChildren includes the root and, by default, only active objects.
            // paopao itself and every visible child are hidden, so the previous round's keys
            // disappear.
            Transform[] ts = paopao.GetComponentsInChildren<Transform>();
            foreach (Transform aaa in ts)
            {
                aaa.gameObject.SetActive(false);
            }


            // Resets the category icons to the state where xuegao is selected, which matches
            // currentArea being xuegao_zhuozi after Start or after a correct answer.
            xuegao_tubiao.SetActive(false);
            shuiguo_tubiao.SetActive(true);
            tangguo_tubiao.SetActive(true);
            zhuangshi_tubiao.SetActive(true);
            xuegao2_tubiao.SetActive(true);
            shuiguo2_tubiao.SetActive(false);
            tangguo2_tubiao.SetActive(false);
            zhuangshi2_tubiao.SetActive(false);

            choiceXuegao = null;
            choiceShuiguo = null;
            choiceTangguo = null;
            choiceZhuangshi = null;


            isReIntroduce = false;
            PauseTip();
            float delayTime = 0f;
            // The prologue plays only on the first round start outside PK mode, pushing the
            // entrance chain back by 5 seconds. The instructions start 1 second in, under the
            // prologue. In every other case they play at once.
            if (!isPKModel)
            {
                if (hasPrologue)
                {
                    hasPrologue = false; //第一次进入第一关才播放叙述
                    delayTime = 5f;
                    PlayPrologue();
                    DelayDo(() =>
                    {
                        PlaySoundDetal();
                    }, 1f);
                }
                else
                {
                    PlaySoundDetal();
                }
            }
            else
            {
                PlaySoundDetal();
            }

            tangguo.SetActive(false);
            tangguo1.SetActive(false);
            tangguo2.SetActive(false);
            tangguo3.SetActive(false);
            tangguo4.SetActive(false);
            tangguo5.SetActive(false);
            shuiguo.SetActive(false);
            shuiguo1.SetActive(false);
            shuiguo2.SetActive(false);
            shuiguo3.SetActive(false);
            shuiguo4.SetActive(false);
            shuiguo5.SetActive(false);
            zhuanshi.SetActive(false);
            zhuanshi1.SetActive(false);
            zhuanshi2.SetActive(false);
            zhuanshi3.SetActive(false);
            zhuanshi4.SetActive(false);
            zhuanshi5.SetActive(false);
            xuegaoqiu.SetActive(false);
            xuegaoqiu1.SetActive(false);
            xuegaoqiu2.SetActive(false);
            xuegaoqiu3.SetActive(false);
            xuegaoqiu4.SetActive(false);
            xuegaoqiu5.SetActive(false);


            // Each TrackEntryDelegate is first declared as null and then assigned, so the lambda
            // can refer to itself. The callbacks are declared in reverse of the order they fire
            // in.
            DelayDo(() =>
            {
                DoAndDelayShowGameObject(daxiang_spine, () =>
                {
                    Spine.AnimationState.TrackEntryDelegate action1 = null;
                    action1 = (v) =>
                    {
                        daxiang_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action1;
                        daxiang_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                        paopao.SetActive(true);
                        Spine.AnimationState.TrackEntryDelegate action2 = null;
                        action2 = (v1) =>
                        {
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action2;
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                            paopao_xuegaotong.SetActive(true);
                            paopao_xuegaotong1.SetActive(true);
                            paopao_xuegaotong2.SetActive(true);

                            // Random.Range with int arguments excludes the upper bound, so rand is
                            // 1 to 5, each with probability 1/5. The final else therefore only
                            // ever covers the value 5.
                            var rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantXuegao = paopao_xuegaoqiu1;
                            }
                            else if (rand == 2)
                            {
                                wantXuegao = paopao_xuegaoqiu2;
                            }
                            else if (rand == 3)
                            {
                                wantXuegao = paopao_xuegaoqiu3;
                            }
                            else if (rand == 4)
                            {
                                wantXuegao = paopao_xuegaoqiu4;
                            }
                            else
                            {
                                wantXuegao = paopao_xuegaoqiu5;
                            }

                            wantXuegao.SetActive(true);
                            paopao_xuegaoqiu.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantzhuangshi = paopao_zhuangshi1;
                            }
                            else if (rand == 2)
                            {
                                wantzhuangshi = paopao_zhuangshi2;
                            }
                            else if (rand == 3)
                            {
                                wantzhuangshi = paopao_zhuangshi3;
                            }
                            else if (rand == 4)
                            {
                                wantzhuangshi = paopao_zhuangshi4;
                            }
                            else
                            {
                                wantzhuangshi = paopao_zhuangshi5;
                            }

                            wantzhuangshi.SetActive(true);
                            paopao_zhuangshi.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantshuiguo = paopao_shuiguo1;
                            }
                            else if (rand == 2)
                            {
                                wantshuiguo = paopao_shuiguo2;
                            }
                            else if (rand == 3)
                            {
                                wantshuiguo = paopao_shuiguo3;
                            }
                            else if (rand == 4)
                            {
                                wantshuiguo = paopao_shuiguo4;
                            }
                            else
                            {
                                wantshuiguo = paopao_shuiguo5;
                            }

                            wantshuiguo.SetActive(true);
                            paopao_shuiguo.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wanttangguo = paopao_tangguo1;
                            }
                            else if (rand == 2)
                            {
                                wanttangguo = paopao_tangguo2;
                            }
                            else if (rand == 3)
                            {
                                wanttangguo = paopao_tangguo3;
                            }
                            else if (rand == 4)
                            {
                                wanttangguo = paopao_tangguo4;
                            }
                            else
                            {
                                wanttangguo = paopao_tangguo5;
                            }

                            wanttangguo.SetActive(true);
                            paopao_tangguo.SetActive(true);

                            xuegaotong.SetActive(true);
                            xuegaotong2.SetActive(true);
                            xuegaotong1.SetActive(true);

                            // A fresh layer dictionary drops the previous round's targets before
                            // the ten buttons are registered under layer 1. AfterGameInit then
                            // sets the cursor on xuegaoButton and enables input.
                            InitLayerChecks();
                            toShowList = new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            };
                            AddCheckTargets(new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            }, 1);
                            AfterGameInit(1);
                        };

                        paopao.SetActive(true);
                        DoAndDelayShowGameObject(paopao_spine, () =>
                        {
                            PlaySoundXuegaoQipao();
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuxian",
                                false).Complete += action2;
                        });
                    };

                    Spine.AnimationState.TrackEntryDelegate action3 = null;
                    action3 = (v) =>
                    {
                        // When the door finishes opening, the daxiang root is shown with its exit
                        // group hidden, the walk-in animation starts, and the door is told to
                        // close behind it.
                        daxiang.SetActive(true);
                        daxiang_ce.SetActive(false);
                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action3;
                        daxiang_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false)
                            .Complete += action1;

                        PlaySoundRenwuZoulu();
                        PlaySoundKaiMen();
                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guan", false);
                    };

                    // The door-open sound and the "kai" animation start together. Completing "kai"
                    // starts everything else in the chain.
                    PlaySoundKaiMen();
                    men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kai", false).Complete +=
                        action3;
                });
            }, delayTime);
        }

        /// <summary>
        /// Round 2, with the same chain as StartGame1 but using the zhu group. Here the
        /// instructions play immediately. A prologue, if one is still pending outside PK mode,
        /// delays the chain by 11 seconds instead of 5.
        /// </summary>
        public void StartGame2()
        {
            Transform[] ts = paopao.GetComponentsInChildren<Transform>();
            foreach (Transform aaa in ts)
            {
                aaa.gameObject.SetActive(false);
            }


            xuegao_tubiao.SetActive(false);
            shuiguo_tubiao.SetActive(true);
            tangguo_tubiao.SetActive(true);
            zhuangshi_tubiao.SetActive(true);
            xuegao2_tubiao.SetActive(true);
            shuiguo2_tubiao.SetActive(false);
            tangguo2_tubiao.SetActive(false);
            zhuangshi2_tubiao.SetActive(false);

            (choiceXuegao, choiceShuiguo, choiceTangguo, choiceZhuangshi) = (null, null, null, null);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delayTime = 0f;
            if (!isPKModel)
            {
                if (hasPrologue)
                {
                    hasPrologue = false; //第一次进入第一关才播放叙述
                    delayTime = 5f + 6f;
                    PlayPrologue();
                }
            }

            tangguo.SetActive(false);
            tangguo1.SetActive(false);
            tangguo2.SetActive(false);
            tangguo3.SetActive(false);
            tangguo4.SetActive(false);
            tangguo5.SetActive(false);
            shuiguo.SetActive(false);
            shuiguo1.SetActive(false);
            shuiguo2.SetActive(false);
            shuiguo3.SetActive(false);
            shuiguo4.SetActive(false);
            shuiguo5.SetActive(false);
            zhuanshi.SetActive(false);
            zhuanshi1.SetActive(false);
            zhuanshi2.SetActive(false);
            zhuanshi3.SetActive(false);
            zhuanshi4.SetActive(false);
            zhuanshi5.SetActive(false);
            xuegaoqiu.SetActive(false);
            xuegaoqiu1.SetActive(false);
            xuegaoqiu2.SetActive(false);
            xuegaoqiu3.SetActive(false);
            xuegaoqiu4.SetActive(false);
            xuegaoqiu5.SetActive(false);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(zhu_spine, () =>
                {
                    Spine.AnimationState.TrackEntryDelegate action1 = null;
                    action1 = (v) =>
                    {
                        zhu_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action1;
                        zhu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                        paopao.SetActive(true);
                        Spine.AnimationState.TrackEntryDelegate action2 = null;
                        action2 = (v1) =>
                        {
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action2;
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                            paopao_xuegaotong.SetActive(true);
                            paopao_xuegaotong1.SetActive(true);
                            paopao_xuegaotong2.SetActive(true);

                            var rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantXuegao = paopao_xuegaoqiu1;
                            }
                            else if (rand == 2)
                            {
                                wantXuegao = paopao_xuegaoqiu2;
                            }
                            else if (rand == 3)
                            {
                                wantXuegao = paopao_xuegaoqiu3;
                            }
                            else if (rand == 4)
                            {
                                wantXuegao = paopao_xuegaoqiu4;
                            }
                            else
                            {
                                wantXuegao = paopao_xuegaoqiu5;
                            }

                            wantXuegao.SetActive(true);
                            paopao_xuegaoqiu.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantzhuangshi = paopao_zhuangshi1;
                            }
                            else if (rand == 2)
                            {
                                wantzhuangshi = paopao_zhuangshi2;
                            }
                            else if (rand == 3)
                            {
                                wantzhuangshi = paopao_zhuangshi3;
                            }
                            else if (rand == 4)
                            {
                                wantzhuangshi = paopao_zhuangshi4;
                            }
                            else
                            {
                                wantzhuangshi = paopao_zhuangshi5;
                            }

                            wantzhuangshi.SetActive(true);
                            paopao_zhuangshi.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantshuiguo = paopao_shuiguo1;
                            }
                            else if (rand == 2)
                            {
                                wantshuiguo = paopao_shuiguo2;
                            }
                            else if (rand == 3)
                            {
                                wantshuiguo = paopao_shuiguo3;
                            }
                            else if (rand == 4)
                            {
                                wantshuiguo = paopao_shuiguo4;
                            }
                            else
                            {
                                wantshuiguo = paopao_shuiguo5;
                            }

                            wantshuiguo.SetActive(true);
                            paopao_shuiguo.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wanttangguo = paopao_tangguo1;
                            }
                            else if (rand == 2)
                            {
                                wanttangguo = paopao_tangguo2;
                            }
                            else if (rand == 3)
                            {
                                wanttangguo = paopao_tangguo3;
                            }
                            else if (rand == 4)
                            {
                                wanttangguo = paopao_tangguo4;
                            }
                            else
                            {
                                wanttangguo = paopao_tangguo5;
                            }

                            wanttangguo.SetActive(true);
                            paopao_tangguo.SetActive(true);

                            xuegaotong.SetActive(true);
                            xuegaotong2.SetActive(true);
                            xuegaotong1.SetActive(true);

                            InitLayerChecks();
                            toShowList = new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            };
                            AddCheckTargets(new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            }, 1);
                            AfterGameInit(2);
                        };

                        paopao.SetActive(true);
                        DoAndDelayShowGameObject(paopao_spine, () =>
                        {
                            PlaySoundXuegaoQipao();
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuxian",
                                false).Complete += action2;
                        });
                    };

                    Spine.AnimationState.TrackEntryDelegate action3 = null;
                    action3 = (v) =>
                    {
                        zhu.SetActive(true);
                        zhu_ce.SetActive(false);
                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action3;


                        // zhu_spine is passed through DoAndDelayShowGameObject again, and the
                        // walk-in animation is set only inside that callback, after the root zhu
                        // has been activated.
                        DoAndDelayShowGameObject(zhu_spine, () =>
                        {
                            zhu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false)
                                .Complete += action1;
                        });

                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guan", false);

                        PlaySoundRenwuZoulu();
                        PlaySoundKaiMen();
                    };

                    PlaySoundKaiMen();
                    men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kai", false).Complete +=
                        action3;
                });
            }, delayTime);
        }

        /// <summary>
        /// Round 3, using the xiong group. It follows the StartGame2 pattern, including the
        /// immediate instructions and the 11-second prologue delay.
        /// </summary>
        public void StartGame3()
        {
            Transform[] ts = paopao.GetComponentsInChildren<Transform>();
            foreach (Transform aaa in ts)
            {
                aaa.gameObject.SetActive(false);
            }


            xuegao_tubiao.SetActive(false);
            shuiguo_tubiao.SetActive(true);
            tangguo_tubiao.SetActive(true);
            zhuangshi_tubiao.SetActive(true);
            xuegao2_tubiao.SetActive(true);
            shuiguo2_tubiao.SetActive(false);
            tangguo2_tubiao.SetActive(false);
            zhuangshi2_tubiao.SetActive(false);

            (choiceXuegao, choiceShuiguo, choiceTangguo, choiceZhuangshi) = (null, null, null, null);

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delayTime = 0f;
            if (!isPKModel)
            {
                if (hasPrologue)
                {
                    hasPrologue = false; //第一次进入第一关才播放叙述
                    delayTime = 5f + 6f;
                    PlayPrologue();
                }
            }

            tangguo.SetActive(false);
            tangguo1.SetActive(false);
            tangguo2.SetActive(false);
            tangguo3.SetActive(false);
            tangguo4.SetActive(false);
            tangguo5.SetActive(false);
            shuiguo.SetActive(false);
            shuiguo1.SetActive(false);
            shuiguo2.SetActive(false);
            shuiguo3.SetActive(false);
            shuiguo4.SetActive(false);
            shuiguo5.SetActive(false);
            zhuanshi.SetActive(false);
            zhuanshi1.SetActive(false);
            zhuanshi2.SetActive(false);
            zhuanshi3.SetActive(false);
            zhuanshi4.SetActive(false);
            zhuanshi5.SetActive(false);
            xuegaoqiu.SetActive(false);
            xuegaoqiu1.SetActive(false);
            xuegaoqiu2.SetActive(false);
            xuegaoqiu3.SetActive(false);
            xuegaoqiu4.SetActive(false);
            xuegaoqiu5.SetActive(false);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(xiong_spine, () =>
                {
                    Spine.AnimationState.TrackEntryDelegate action1 = null;
                    action1 = (v) =>
                    {
                        xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action1;
                        xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                        paopao.SetActive(true);
                        Spine.AnimationState.TrackEntryDelegate action2 = null;
                        action2 = (v1) =>
                        {
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action2;
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                            paopao_xuegaotong.SetActive(true);
                            paopao_xuegaotong1.SetActive(true);
                            paopao_xuegaotong2.SetActive(true);

                            var rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantXuegao = paopao_xuegaoqiu1;
                            }
                            else if (rand == 2)
                            {
                                wantXuegao = paopao_xuegaoqiu2;
                            }
                            else if (rand == 3)
                            {
                                wantXuegao = paopao_xuegaoqiu3;
                            }
                            else if (rand == 4)
                            {
                                wantXuegao = paopao_xuegaoqiu4;
                            }
                            else
                            {
                                wantXuegao = paopao_xuegaoqiu5;
                            }

                            wantXuegao.SetActive(true);
                            paopao_xuegaoqiu.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantzhuangshi = paopao_zhuangshi1;
                            }
                            else if (rand == 2)
                            {
                                wantzhuangshi = paopao_zhuangshi2;
                            }
                            else if (rand == 3)
                            {
                                wantzhuangshi = paopao_zhuangshi3;
                            }
                            else if (rand == 4)
                            {
                                wantzhuangshi = paopao_zhuangshi4;
                            }
                            else
                            {
                                wantzhuangshi = paopao_zhuangshi5;
                            }

                            wantzhuangshi.SetActive(true);
                            paopao_zhuangshi.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wantshuiguo = paopao_shuiguo1;
                            }
                            else if (rand == 2)
                            {
                                wantshuiguo = paopao_shuiguo2;
                            }
                            else if (rand == 3)
                            {
                                wantshuiguo = paopao_shuiguo3;
                            }
                            else if (rand == 4)
                            {
                                wantshuiguo = paopao_shuiguo4;
                            }
                            else
                            {
                                wantshuiguo = paopao_shuiguo5;
                            }

                            wantshuiguo.SetActive(true);
                            paopao_shuiguo.SetActive(true);

                            rand = Random.Range(1, 6);
                            if (rand == 1)
                            {
                                wanttangguo = paopao_tangguo1;
                            }
                            else if (rand == 2)
                            {
                                wanttangguo = paopao_tangguo2;
                            }
                            else if (rand == 3)
                            {
                                wanttangguo = paopao_tangguo3;
                            }
                            else if (rand == 4)
                            {
                                wanttangguo = paopao_tangguo4;
                            }
                            else
                            {
                                wanttangguo = paopao_tangguo5;
                            }

                            wanttangguo.SetActive(true);
                            paopao_tangguo.SetActive(true);

                            xuegaotong.SetActive(true);
                            xuegaotong2.SetActive(true);
                            xuegaotong1.SetActive(true);

                            InitLayerChecks();
                            toShowList = new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            };
                            AddCheckTargets(new List<GameObject>
                            {
                                xuegaoButton,
                                shuiguoButton,
                                tangguoButton,
                                zhuangshiButton,
                                quedingButton,
                                area1button,
                                area2button,
                                area3button,
                                area4button,
                                area5button
                            }, 1);
                            // AfterGameInit runs the same highlight code for layers 1 to 3, so
                            // this call starts the cursor on toShowList[0] just like the other
                            // rounds.
                            AfterGameInit(2);
                        };

                        paopao.SetActive(true);
                        DoAndDelayShowGameObject(paopao_spine, () =>
                        {
                            PlaySoundXuegaoQipao();
                            paopao_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuxian",
                                false).Complete += action2;
                        });
                    };

                    Spine.AnimationState.TrackEntryDelegate action3 = null;
                    action3 = (v) =>
                    {
                        // xiong_spine is switched off before its root is shown and is then brought
                        // back through DoAndDelayShowGameObject, which receives the position
                        // cached the first time xiong_spine passed through that helper.
                        xiong_spine.SetActive(false);
                        xiong_ce.SetActive(false);
                        xiong.SetActive(true);
                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= action3;

                        DoAndDelayShowGameObject(xiong_spine, () =>
                        {
                            xiong_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false)
                                .Complete += action1;
                        });

                        men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guan", false);

                        PlaySoundRenwuZoulu();
                        PlaySoundKaiMen();
                    };



                    men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kai", false).Complete +=
                        action3;

                    PlaySoundKaiMen();
                });
            }, delayTime);
        }

        /// <summary>
        /// Runs once per frame: cursor visibility during pause, the play timer and repeated
        /// introduction, keyboard navigation and selection, and the idle tip timer, in that order.
        /// While paused it returns early, so no timers advance and no keys are read.
        /// </summary>
        private void Update()
        {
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
                    if (!currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(true);
                        // Coming out of pause, the cursor is reactivated and its Animator is told
                        // to play again through the "isPlay" bool.
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of resetting keeps the overshoot. For example, 10.02
                    // becomes 0.02, so replays stay on a steady 10-second rhythm.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }


            if (canChoice)
            {
                var inputDirection = Vector3.zero;

                // GetKeyDown fires only on the frame a key goes down, and the four checks add
                // together. Up and Right pressed in the same frame give (1, 1, 0), which
                // GetNextInputObject normalizes to a 45-degree diagonal.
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

                // Moving the cursor also updates currentChoiceTarget. If no target lies in the
                // pressed direction, GetNextInputObject returns lastCheck and the cursor stays
                // put.
                if (inputDirection != Vector3.zero)
                {
                    var next = GetNextInputObject(inputDirection);
                    currentChoiceTarget = next;
                    HightLightTarget(next);
                }

                // Enter blocks further input and stops the tip before handling the pick, so
                // holding or repeating Enter cannot trigger a second selection while the first one
                // is in flight.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SetCannotChoice();
                    PauseTip();
                    // All three rounds share OnChoiceGame1 because they use the same buttons and
                    // the same selection rules.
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

            // The timer runs only while tip is on and has not yet fired. Once it reaches
            // tipMaxTime with isTips set, DoTipContent runs once until ReTip or PauseTip resets
            // doTip.
            if (tip && (!doTip))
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
        /// Turns the tip timer off and clears it. Called at round starts and on every Enter, so an
        /// idle tip never fires during animations.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        /// <summary>
        /// Turns the tip timer on from zero. AfterGameInit calls it each time the player regains
        /// control.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Handles one confirmed pick. An area button fills the choice for the active category and
        /// flies a cloned template to the preview. A category button switches currentArea. The
        /// confirm button judges the answer. Every branch except xuegao picks first requires
        /// choiceXuegao to be set. isFinger skips the flight and cleans up at once.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isFinger = false)
        {
            SetCannotChoice();
            float delayTime = 0.5f;

            // The four preview parents are enabled on every pick. Only the numbered children
            // chosen so far become visible inside them.
            xuegaoqiu.SetActive(true);
            shuiguo.SetActive(true);
            tangguo.SetActive(true);
            zhuanshi.SetActive(true);

            // Without isFinger, the clone flies for 0.5 seconds and the preview updates when it
            // lands. With isFinger, the delay is 0 and both happen at once.
            if (isFinger)
            {
                delayTime = 0f;
            }

            GameObject theChoiceTarget = null;
            // area1button in the xuegao table always records paopao_xuegaoqiu1. Recording a paopao
            // variant rather than a table object lets the confirm check compare choices and wants
            // by reference.
            if (currentChoiceTarget == area1button)
            {
                if (currentArea == xuegao_zhuozi)
                {
                    theChoiceTarget = Instantiate(xuegao1_zhuozi, xuegao1_zhuozi.transform.parent);
                    DelayDo(() =>
                    {
                        xuegaoqiu1.SetActive(true);
                        xuegaoqiu2.SetActive(false);
                        xuegaoqiu3.SetActive(false);
                        xuegaoqiu4.SetActive(false);
                        xuegaoqiu5.SetActive(false);
                    }, delayTime);
                    choiceXuegao = paopao_xuegaoqiu1;
                }
                else
                {
                    // Until a xuegao variant is chosen, picks in the other tables are refused: the
                    // reminder clip plays and RestartGame returns control with nothing recorded.
                    if (choiceXuegao == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);

                        Debug.Log("应该先选雪糕");
                        RestartGame();
                        return;
                    }

                    if (currentArea == shuiguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(shuiguo1_zhuozi, shuiguo1_zhuozi.transform.parent);
                        choiceShuiguo = paopao_shuiguo1;
                        DelayDo(() =>
                        {
                            shuiguo1.SetActive(true);
                            shuiguo2.SetActive(false);
                            shuiguo3.SetActive(false);
                            shuiguo4.SetActive(false);
                            shuiguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == tangguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(tangguo1_zhuozi, tangguo1_zhuozi.transform.parent);
                        choiceTangguo = paopao_tangguo1;
                        DelayDo(() =>
                        {
                            tangguo1.SetActive(true);
                            tangguo2.SetActive(false);
                            tangguo3.SetActive(false);
                            tangguo4.SetActive(false);
                            tangguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == zhuangshi_zhuozi)
                    {
                        theChoiceTarget = Instantiate(zhuangshi1_zhuozi, zhuangshi1_zhuozi.transform.parent);
                        choiceZhuangshi = paopao_zhuangshi1;
                        DelayDo(() =>
                        {
                            zhuanshi1.SetActive(true);
                            zhuanshi2.SetActive(false);
                            zhuanshi3.SetActive(false);
                            zhuanshi4.SetActive(false);
                            zhuanshi5.SetActive(false);
                        }, delayTime);
                    }
                }
            }
            else if (currentChoiceTarget == area2button)
            {
                if (currentArea == xuegao_zhuozi)
                {
                    theChoiceTarget = Instantiate(xuegao2_zhuozi, xuegao2_zhuozi.transform.parent);
                    choiceXuegao = paopao_xuegaoqiu2;
                    DelayDo(() =>
                    {
                        xuegaoqiu1.SetActive(false);
                        xuegaoqiu2.SetActive(true);
                        xuegaoqiu3.SetActive(false);
                        xuegaoqiu4.SetActive(false);
                        xuegaoqiu5.SetActive(false);
                    }, delayTime);
                }
                else
                {
                    if (choiceXuegao == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);

                        Debug.Log("应该先选雪糕");
                        RestartGame();
                        return;
                    }

                    if (currentArea == shuiguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(shuiguo2_zhuozi, shuiguo2_zhuozi.transform.parent);
                        choiceShuiguo = paopao_shuiguo2;
                        DelayDo(() =>
                        {
                            shuiguo1.SetActive(false);
                            shuiguo2.SetActive(true);
                            shuiguo3.SetActive(false);
                            shuiguo4.SetActive(false);
                            shuiguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == tangguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(tangguo2_zhuozi, tangguo2_zhuozi.transform.parent);
                        choiceTangguo = paopao_tangguo2;
                        DelayDo(() =>
                        {
                            tangguo1.SetActive(false);
                            tangguo2.SetActive(true);
                            tangguo3.SetActive(false);
                            tangguo4.SetActive(false);
                            tangguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == zhuangshi_zhuozi)
                    {
                        theChoiceTarget = Instantiate(zhuangshi2_zhuozi, zhuangshi2_zhuozi.transform.parent);
                        choiceZhuangshi = paopao_zhuangshi2;
                        DelayDo(() =>
                        {
                            zhuanshi1.SetActive(false);
                            zhuanshi2.SetActive(true);
                            zhuanshi3.SetActive(false);
                            zhuanshi4.SetActive(false);
                            zhuanshi5.SetActive(false);
                        }, delayTime);
                    }
                }
            }
            else if (currentChoiceTarget == area3button)
            {
                if (currentArea == xuegao_zhuozi)
                {
                    theChoiceTarget = Instantiate(xuegao3_zhuozi, xuegao3_zhuozi.transform.parent);
                    choiceXuegao = paopao_xuegaoqiu3;
                    DelayDo(() =>
                    {
                        xuegaoqiu1.SetActive(false);
                        xuegaoqiu2.SetActive(false);
                        xuegaoqiu3.SetActive(true);
                        xuegaoqiu4.SetActive(false);
                        xuegaoqiu5.SetActive(false);
                    }, delayTime);
                }
                else
                {
                    if (choiceXuegao == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);

                        Debug.Log("应该先选雪糕");
                        RestartGame();
                        return;
                    }

                    if (currentArea == shuiguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(shuiguo3_zhuozi, shuiguo3_zhuozi.transform.parent);
                        choiceShuiguo = paopao_shuiguo3;
                        DelayDo(() =>
                        {
                            shuiguo1.SetActive(false);
                            shuiguo2.SetActive(false);
                            shuiguo3.SetActive(true);
                            shuiguo4.SetActive(false);
                            shuiguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == tangguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(tangguo3_zhuozi, tangguo3_zhuozi.transform.parent);
                        choiceTangguo = paopao_tangguo3;
                        DelayDo(() =>
                        {
                            tangguo1.SetActive(false);
                            tangguo2.SetActive(false);
                            tangguo3.SetActive(true);
                            tangguo4.SetActive(false);
                            tangguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == zhuangshi_zhuozi)
                    {
                        theChoiceTarget = Instantiate(zhuangshi3_zhuozi, zhuangshi3_zhuozi.transform.parent);
                        choiceZhuangshi = paopao_zhuangshi3;
                        DelayDo(() =>
                        {
                            zhuanshi1.SetActive(false);
                            zhuanshi2.SetActive(false);
                            zhuanshi3.SetActive(true);
                            zhuanshi4.SetActive(false);
                            zhuanshi5.SetActive(false);
                        }, delayTime);
                    }
                }
            }
            else if (currentChoiceTarget == area4button)
            {
                if (currentArea == xuegao_zhuozi)
                {
                    theChoiceTarget = Instantiate(xuegao4_zhuozi, xuegao4_zhuozi.transform.parent);
                    choiceXuegao = paopao_xuegaoqiu4;
                    DelayDo(() =>
                    {
                        xuegaoqiu1.SetActive(false);
                        xuegaoqiu2.SetActive(false);
                        xuegaoqiu3.SetActive(false);
                        xuegaoqiu4.SetActive(true);
                        xuegaoqiu5.SetActive(false);
                    }, delayTime);
                }
                else
                {
                    if (choiceXuegao == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);

                        Debug.Log("应该先选雪糕");
                        RestartGame();
                        return;
                    }

                    if (currentArea == shuiguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(shuiguo4_zhuozi, shuiguo4_zhuozi.transform.parent);
                        choiceShuiguo = paopao_shuiguo4;
                        DelayDo(() =>
                        {
                            shuiguo1.SetActive(false);
                            shuiguo2.SetActive(false);
                            shuiguo3.SetActive(false);
                            shuiguo4.SetActive(true);
                            shuiguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == tangguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(tangguo4_zhuozi, tangguo4_zhuozi.transform.parent);
                        choiceTangguo = paopao_tangguo4;
                        DelayDo(() =>
                        {
                            tangguo1.SetActive(false);
                            tangguo2.SetActive(false);
                            tangguo3.SetActive(false);
                            tangguo4.SetActive(true);
                            tangguo5.SetActive(false);
                        }, delayTime);
                    }
                    else if (currentArea == zhuangshi_zhuozi)
                    {
                        theChoiceTarget = Instantiate(zhuangshi4_zhuozi, zhuangshi4_zhuozi.transform.parent);
                        choiceZhuangshi = paopao_zhuangshi4;
                        DelayDo(() =>
                        {
                            zhuanshi1.SetActive(false);
                            zhuanshi2.SetActive(false);
                            zhuanshi3.SetActive(false);
                            zhuanshi4.SetActive(true);
                            zhuanshi5.SetActive(false);
                        }, delayTime);
                    }
                }
            }
            else if (currentChoiceTarget == area5button)
            {
                if (currentArea == xuegao_zhuozi)
                {
                    theChoiceTarget = Instantiate(xuegao5_zhuozi, xuegao5_zhuozi.transform.parent);
                    choiceXuegao = paopao_xuegaoqiu5;
                    DelayDo(() =>
                    {
                        xuegaoqiu1.SetActive(false);
                        xuegaoqiu2.SetActive(false);
                        xuegaoqiu3.SetActive(false);
                        xuegaoqiu4.SetActive(false);
                        xuegaoqiu5.SetActive(true);
                    }, delayTime);
                }
                else
                {
                    if (choiceXuegao == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);

                        Debug.Log("应该先选雪糕");
                        RestartGame();
                        return;
                    }

                    if (currentArea == shuiguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(shuiguo5_zhuozi, shuiguo5_zhuozi.transform.parent);
                        choiceShuiguo = paopao_shuiguo5;
                        DelayDo(() =>
                        {
                            shuiguo1.SetActive(false);
                            shuiguo2.SetActive(false);
                            shuiguo3.SetActive(false);
                            shuiguo4.SetActive(false);
                            shuiguo5.SetActive(true);
                        }, delayTime);
                    }
                    else if (currentArea == tangguo_zhuozi)
                    {
                        theChoiceTarget = Instantiate(tangguo5_zhuozi, tangguo5_zhuozi.transform.parent);
                        choiceTangguo = paopao_tangguo5;
                        DelayDo(() =>
                        {
                            tangguo1.SetActive(false);
                            tangguo2.SetActive(false);
                            tangguo3.SetActive(false);
                            tangguo4.SetActive(false);
                            tangguo5.SetActive(true);
                        }, delayTime);
                    }
                    else if (currentArea == zhuangshi_zhuozi)
                    {
                        theChoiceTarget = Instantiate(zhuangshi5_zhuozi, zhuangshi5_zhuozi.transform.parent);
                        choiceZhuangshi = paopao_zhuangshi5;
                        DelayDo(() =>
                        {
                            zhuanshi1.SetActive(false);
                            zhuanshi2.SetActive(false);
                            zhuanshi3.SetActive(false);
                            zhuanshi4.SetActive(false);
                            zhuanshi5.SetActive(true);
                        }, delayTime);
                    }
                }
            }
            else
            {
                // Category buttons and the confirm button also require a xuegao pick, so the first
                // valid action in a round is always an area button in the xuegao table, which is
                // the table active at round start.
                if (choiceXuegao == null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T13L2Xuegaoxianxuan", false, 1f);


                    Debug.Log("应该先选雪糕");
                    RestartGame();
                    return;
                }

                // Switching categories updates currentArea, swaps the icons so only xuegao2_tubiao
                // is highlighted, and shows only the xuegao table. RestartGame then returns
                // control immediately because nothing flies.
                if (currentChoiceTarget == xuegaoButton)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2_Xuegao", false, 1f);

                    currentArea = xuegao_zhuozi;
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    xuegao_tubiao.SetActive(false);
                    shuiguo_tubiao.SetActive(true);
                    tangguo_tubiao.SetActive(true);
                    zhuangshi_tubiao.SetActive(true);
                    xuegao2_tubiao.SetActive(true);
                    shuiguo2_tubiao.SetActive(false);
                    tangguo2_tubiao.SetActive(false);
                    zhuangshi2_tubiao.SetActive(false);
                    xuegao_zhuozi.SetActive(true);
                    shuiguo_zhuozi.SetActive(false);
                    tangguo_zhuozi.SetActive(false);
                    zhuangshi_zhuozi.SetActive(false);
                    RestartGame();
                }
                else if (currentChoiceTarget == shuiguoButton)
                {
                    currentArea = shuiguo_zhuozi;
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2_Shuiguo", false, 1f);

                    xuegao_tubiao.SetActive(true);
                    shuiguo_tubiao.SetActive(false);
                    tangguo_tubiao.SetActive(true);
                    zhuangshi_tubiao.SetActive(true);
                    xuegao2_tubiao.SetActive(false);
                    shuiguo2_tubiao.SetActive(true);
                    tangguo2_tubiao.SetActive(false);
                    zhuangshi2_tubiao.SetActive(false);
                    xuegao_zhuozi.SetActive(false);
                    shuiguo_zhuozi.SetActive(true);
                    tangguo_zhuozi.SetActive(false);
                    zhuangshi_zhuozi.SetActive(false);
                    RestartGame();
                }
                else if (currentChoiceTarget == tangguoButton)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2_Tangguo", false, 1f);

                    currentArea = tangguo_zhuozi;
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    xuegao_tubiao.SetActive(true);
                    shuiguo_tubiao.SetActive(true);
                    tangguo_tubiao.SetActive(false);
                    zhuangshi_tubiao.SetActive(true);
                    xuegao2_tubiao.SetActive(false);
                    shuiguo2_tubiao.SetActive(false);
                    tangguo2_tubiao.SetActive(true);
                    zhuangshi2_tubiao.SetActive(false);
                    xuegao_zhuozi.SetActive(false);
                    shuiguo_zhuozi.SetActive(false);
                    tangguo_zhuozi.SetActive(true);
                    zhuangshi_zhuozi.SetActive(false);
                    RestartGame();
                }
                else if (currentChoiceTarget == zhuangshiButton)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2_Peiliao", false, 1f);

                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    currentArea = zhuangshi_zhuozi;
                    xuegao_tubiao.SetActive(true);
                    shuiguo_tubiao.SetActive(true);
                    tangguo_tubiao.SetActive(true);
                    zhuangshi_tubiao.SetActive(false);
                    xuegao2_tubiao.SetActive(false);
                    shuiguo2_tubiao.SetActive(false);
                    tangguo2_tubiao.SetActive(false);
                    zhuangshi2_tubiao.SetActive(true);
                    xuegao_zhuozi.SetActive(false);
                    shuiguo_zhuozi.SetActive(false);
                    tangguo_zhuozi.SetActive(false);
                    zhuangshi_zhuozi.SetActive(true);
                    RestartGame();
                }
                else if (currentChoiceTarget == quedingButton)
                {
                    // All four choices must be set. Otherwise the "not finished" clip plays and
                    // control returns with every choice kept.
                    if (choiceShuiguo == null || choiceTangguo == null || choiceXuegao == null ||
                        choiceZhuangshi == null)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L2_HaimeiWancheng", false, 1f);
                        Debug.Log("还需要更多的选择");
                        RestartGame();
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        // Reference equality against the want fields. For example, wants of
                        // variant 3, 1, 5 and 2 need exactly those four paopao objects in the
                        // choice fields. Neither answer branch calls RestartGame, so input stays
                        // blocked until the next round is ready.
                        if (choiceShuiguo == wantshuiguo && choiceTangguo == wanttangguo && choiceXuegao == wantXuegao &&
                            choiceZhuangshi == wantzhuangshi)
                        {
                            OnAnswerCorrect();
                        }
                        else
                        {
                            OnAnswerError();
                        }
                    }
                }
            }
            // Only area-button picks create a clone. It becomes visible, scales to 1 and moves to
            // local (368, 273) over delayTime with OutQuad easing. It is destroyed and input
            // restored at the same moment the preview swap is scheduled.
            if (!isFinger)
            {
                if (theChoiceTarget != null)
                {
                    PlaySoundShiwuFei();
                    theChoiceTarget.SetActive(true);
                    theChoiceTarget.transform.DOScale(new Vector3(1f, 1f, 1f), delayTime);
                    theChoiceTarget.transform.DOLocalMove(new Vector3(368, 273, 0), delayTime, false).SetEase(Ease.OutQuad);
                    DelayDo(() =>
                    {
                        Destroy(theChoiceTarget);
                        RestartGame();
                    }, delayTime);
                }
            }
            else
            {
                // With isFinger, the clone is destroyed at once and control returns without any
                // flight.
                Destroy(theChoiceTarget);
                RestartGame();
            }
        }

        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
        }

        /// <summary>
        /// Setting currentCursor to null matters: Update only re-shows a non-null cursor, so the
        /// cursor stays hidden during answer animations until the next HightLightTarget.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Plays the success sequence and moves on. Timeline from the call: at 1.0 s the correct
        /// sound and the "dui" state play; at 1.5 s the cone resets and the character's exit
        /// version appears with the chosen variants; at 3.5 s the character root is hidden, the
        /// tables reset to xuegao, and NextGame runs.
        /// </summary>
        public void OnAnswerCorrect()
        {
            paopao.SetActive(false);
            // The cone's local position is saved before the "fly" animation moves it, so it can be
            // put back with idle state and scale 1 for the next round.
            var basePosiion = xuegaotong.transform.localPosition;
            PlaySoundXuegaoFei();
            xuegaotong.GetComponent<Animator>().Play("fly");
            DelayDo(() =>
            {
                xuegaotong.SetActive(false);
                xuegaotong.GetComponent<Animator>().Play("idle");
                xuegaotong.transform.localPosition = basePosiion;
                xuegaotong.transform.localScale = new Vector3(1f, 1f, 1f);
                if (gameLayer == 1)
                {
                    DoAndDelayShowGameObject(daxiang_ce, () =>
                    {
                        daxiang_ce.SetActive(true);
                        daxiang_shen.SetActive(true);
                        daxiang_tou.SetActive(true);
                        daxiang_shou.SetActive(true);
                        daxiang_xuegaotong.SetActive(true);
                        daxiang_xuegaotong1.SetActive(true);
                        daxiang_xuegaotong2.SetActive(true);

                        // Maps the chosen paopao variant to the same-numbered variant on the exit
                        // version, for example paopao_xuegaoqiu4 to daxiang_xuegaoqiu4. The
                        // character leaves holding exactly what was picked.
                        if (choiceXuegao == paopao_xuegaoqiu1)
                        {
                            daxiang_xuegaoqiu1.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu2)
                        {
                            daxiang_xuegaoqiu2.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu3)
                        {
                            daxiang_xuegaoqiu3.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu4)
                        {
                            daxiang_xuegaoqiu4.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu5)
                        {
                            daxiang_xuegaoqiu5.SetActive(true);
                        }

                        daxiang_zhuangshi.SetActive(true);

                        if (choiceZhuangshi == paopao_zhuangshi1)
                        {
                            daxiang_zhuangshi1.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi2)
                        {
                            daxiang_zhuangshi2.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi3)
                        {
                            daxiang_zhuangshi3.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi4)
                        {
                            daxiang_zhuangshi4.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi5)
                        {
                            daxiang_zhuangshi5.SetActive(true);
                        }

                        daxiang_shuiguo.SetActive(true);

                        if (choiceShuiguo == paopao_shuiguo1)
                        {
                            daxiang_shuiguo1.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo2)
                        {
                            daxiang_shuiguo2.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo3)
                        {
                            daxiang_shuiguo3.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo4)
                        {
                            daxiang_shuiguo4.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo5)
                        {
                            daxiang_shuiguo5.SetActive(true);
                        }

                        daxiang_tangguo.SetActive(true);

                        if (choiceTangguo == paopao_tangguo1)
                        {
                            daxiang_tangguo1.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo2)
                        {
                            daxiang_tangguo2.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo3)
                        {
                            daxiang_tangguo3.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo4)
                        {
                            daxiang_tangguo4.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo5)
                        {
                            daxiang_tangguo5.SetActive(true);
                        }

                        // The Animator on the exit group plays renwu_chuchang while the Spine
                        // version is hidden. The root is hidden 2 seconds later, after the
                        // walk-out.
                        PlaySoundRenwuZoulu();
                        daxiang_ce.GetComponent<Animator>().Play("renwu_chuchang");
                        daxiang_spine.SetActive(false);
                    });
                    DelayDo(() =>
                    {
                        daxiang.SetActive(false);
                    }, 2f);
                }
                else if (gameLayer == 2)
                {
                    DoAndDelayShowGameObject(zhu_ce, () =>
                    {
                        zhu_ce.SetActive(true);
                        zhu_shen.SetActive(true);
                        zhu_tou.SetActive(true);
                        zhu_shou.SetActive(true);
                        zhu_xuegaotong.SetActive(true);
                        zhu_xuegaotong1.SetActive(true);
                        zhu_xuegaotong2.SetActive(true);

                        zhu_xuegaoqiu.SetActive(true);

                        if (choiceXuegao == paopao_xuegaoqiu1)
                        {
                            zhu_xuegaoqiu1.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu2)
                        {
                            zhu_xuegaoqiu2.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu3)
                        {
                            zhu_xuegaoqiu3.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu4)
                        {
                            zhu_xuegaoqiu4.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu5)
                        {
                            zhu_xuegaoqiu5.SetActive(true);
                        }

                        zhu_zhuangshi.SetActive(true);

                        if (choiceZhuangshi == paopao_zhuangshi1)
                        {
                            zhu_zhuangshi1.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi2)
                        {
                            zhu_zhuangshi2.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi3)
                        {
                            zhu_zhuangshi3.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi4)
                        {
                            zhu_zhuangshi4.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi5)
                        {
                            zhu_zhuangshi5.SetActive(true);
                        }

                        zhu_shuiguo.SetActive(true);

                        if (choiceShuiguo == paopao_shuiguo1)
                        {
                            zhu_shuiguo1.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo2)
                        {
                            zhu_shuiguo2.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo3)
                        {
                            zhu_shuiguo3.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo4)
                        {
                            zhu_shuiguo4.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo5)
                        {
                            zhu_shuiguo5.SetActive(true);
                        }

                        zhu_tangguo.SetActive(true);

                        if (choiceTangguo == paopao_tangguo1)
                        {
                            zhu_tangguo1.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo2)
                        {
                            zhu_tangguo2.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo3)
                        {
                            zhu_tangguo3.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo4)
                        {
                            zhu_tangguo4.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo5)
                        {
                            zhu_tangguo5.SetActive(true);
                        }

                        PlaySoundRenwuZoulu();
                        zhu_ce.GetComponent<Animator>().Play("renwu_chuchang");
                        zhu_spine.SetActive(false);
                    });
                    DelayDo(() =>
                    {
                        zhu.SetActive(false);
                    }, 2f);
                }
                else if (gameLayer == 3)
                {
                    DoAndDelayShowGameObject(xiong_ce, () =>
                    {
                        xiong_ce.SetActive(true);
                        xiong_shen.SetActive(true);
                        xiong_tou.SetActive(true);
                        xiong_shou.SetActive(true);
                        xiong_xuegaotong.SetActive(true);
                        xiong_xuegaotong1.SetActive(true);
                        xiong_xuegaotong2.SetActive(true);
                        xiong_xuegaoqiu.SetActive(true);

                        if (choiceXuegao == paopao_xuegaoqiu1)
                        {
                            xiong_xuegaoqiu1.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu2)
                        {
                            xiong_xuegaoqiu2.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu3)
                        {
                            xiong_xuegaoqiu3.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu4)
                        {
                            xiong_xuegaoqiu4.SetActive(true);
                        }
                        else if (choiceXuegao == paopao_xuegaoqiu5)
                        {
                            xiong_xuegaoqiu5.SetActive(true);
                        }

                        xiong_zhuangshi.SetActive(true);

                        if (choiceZhuangshi == paopao_zhuangshi1)
                        {
                            xiong_zhuangshi1.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi2)
                        {
                            xiong_zhuangshi2.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi3)
                        {
                            xiong_zhuangshi3.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi4)
                        {
                            xiong_zhuangshi4.SetActive(true);
                        }
                        else if (choiceZhuangshi == paopao_zhuangshi5)
                        {
                            xiong_zhuangshi5.SetActive(true);
                        }

                        xiong_shuiguo.SetActive(true);

                        if (choiceShuiguo == paopao_shuiguo1)
                        {
                            xiong_shuiguo1.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo2)
                        {
                            xiong_shuiguo2.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo3)
                        {
                            xiong_shuiguo3.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo4)
                        {
                            xiong_shuiguo4.SetActive(true);
                        }
                        else if (choiceShuiguo == paopao_shuiguo5)
                        {
                            xiong_shuiguo5.SetActive(true);
                        }

                        xiong_tangguo.SetActive(true);

                        if (choiceTangguo == paopao_tangguo1)
                        {
                            xiong_tangguo1.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo2)
                        {
                            xiong_tangguo2.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo3)
                        {
                            xiong_tangguo3.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo4)
                        {
                            xiong_tangguo4.SetActive(true);
                        }
                        else if (choiceTangguo == paopao_tangguo5)
                        {
                            xiong_tangguo5.SetActive(true);
                        }

                        PlaySoundRenwuZoulu();
                        xiong_ce.GetComponent<Animator>().Play("renwu_chuchang");
                        xiong_spine.SetActive(false);
                    });

                    DelayDo(() =>
                    {
                        xiong.SetActive(false);
                    }, 2f);
                }
            }, 1.5f);

            // Stops the repeated introduction and the instructions and hides the cursor right
            // away, before the delayed animations start.
            isReIntroduce = false;
            reIntroduceTime = 0f;
            StopSoundDetal();
            HideAllCursor();
            // In PK mode only PKResult changes. Outside PK mode the correct count rises and
            // ReAnswer is cleared, so NextGame moves on to the next round.
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                currectCount = currectCount + 1;
                ReAnswer = false;
            }

            var delayTime = 1.0f;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();

                ox_spine.GetComponent<Animator>().Play("dui");
            }, delayTime);

            var tailTime = 1.5f;
            // The nested delay fires 1.0 s after a 2.5 s delay, so the tables reset and NextGame
            // runs 3.5 s after the answer, at the same point the character root is hidden.
            DelayDo(() =>
            {
                float ttt = 1.0f;
                DelayDo(() =>
                {
                    zhuangshi_zhuozi.SetActive(false);
                    shuiguo_zhuozi.SetActive(false);
                    tangguo_zhuozi.SetActive(false);
                    xuegao_zhuozi.SetActive(true);
                    currentArea = xuegao_zhuozi;
                    NextGame();
                }, ttt);
            }, delayTime + tailTime);
        }

        /// <summary>
        /// Shakes the cone (rotation strength 30 on x and y, 10 vibrations, randomness 90, over 1
        /// second), stops the instructions, plays the error sound and the "cuo" state, then calls
        /// NextGame after 1 second, or 2 seconds in PK mode.
        /// </summary>
        public void OnAnswerError()
        {
            xuegaotong.transform.DOShakeRotation(1, new Vector3(30f, 30f, 0f), 10, 90f);
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                // Outside PK mode, ReAnswer makes NextGame replay the round. Choices and wants are
                // kept, so the player corrects the existing picks instead of starting over.
                errorCount = errorCount + 1;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            ox_spine.GetComponent<Animator>().Play("cuo");

            float delay = 1.0f;
            if (isPKModel)
            {
                delay = 2.0f;
            }

            DelayDo(() => { NextGame(); }, delay);
        }


        /// <summary>
        /// The tip hook called by Update; at present it only writes a log line. StopTipContent,
        /// below, does the same when PauseTip runs.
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
        /// canChoice is the only gate on keyboard input. These two setters are the only places it
        /// changes.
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
        /// Returns g's skeleton to its setup pose and clears every animation track. It skips both
        /// steps when the SkeletonGraphic has not built a skeleton yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var gSkeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (gSkeletonGraphic.Skeleton != null)
            {
                gSkeletonGraphic.Skeleton.SetToSetupPose();
                gSkeletonGraphic.AnimationState.ClearTracks();
            }
        }
        
        /// <summary>
        /// Reads the play mode from DataMgr. The local flag starts false, so the switch always
        /// runs. Review, daily-task and other modes return false; Pk mode stores the PK game index
        /// in pkRound and returns true.
        /// </summary>
        bool IsPKMode()
        {
            bool isPKModel = false;
            if (!isPKModel)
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
            pkRound = 3;
            return true;
        }
        
        #region 故事块

        

        /// <summary>
        /// The local position each object had the first time it was passed to
        /// DoAndDelayShowGameObject. Later calls reuse that first position even if the object has
        /// moved since.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Caches g's first local position and hands g, that position and the callback to a new
        /// DelayPlayer component added to g. Each call adds another component.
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

            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject but without any stored position. The prologue uses it
        /// because it places the character itself before the slide-in.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Schedules action after v seconds through a DelayPlayer added to this panel's GameObject.
        /// Every call adds a new component and returns it.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(Action action, float v)
        {
            var delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        #endregion

        #region 销毁

        /// <summary>
        /// DOTween.KillAll(false) stops every running tween in the app without jumping to its end
        /// values, so tweens started by this panel cannot run on destroyed objects.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll(false);

            OtherEx.Clear();
        }

        #endregion


        #region 针对几何图形的定点配平算法

        /*
         如何配平
         1. 做一个layerDictionary 中间点
         2. 给layerDictionary每一层一个表
         3. 采取方向输入法（Up up up right or ↑↑↑→) 去选定最近的一个物体
         1.建立表 IDictionary<int, List<GameObject>> inputLayerChecks
         2.输入index添加并且rgb
         3.changeLayer
         4.被输入的为lastCheck 更改对应的GetLastCheck
        */
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// The object the keyboard cursor last landed on. Every distance and direction in the
        /// search methods below is measured from its world position.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Replaces the dictionary with an empty one, dropping all registered targets. The round
        /// setups call it right before registering that round's buttons.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Registers each object under the given layer. The StartGame methods register all ten
        /// buttons under layer 1.
        /// </summary>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        private void AddCheckTarget(GameObject gameObject, int layer) //添加方向传感器
        {
            // Creates the layer's list on first use and skips objects already present, so
            // registering the same list twice leaves no duplicates.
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
        /// Removes the object from the first layer that holds it and stops there. Because
        /// AddCheckTarget avoids duplicates within a layer, one removal clears it from that layer.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var i in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[i].Contains(gameObject))
                {
                    inputLayerChecks[i].Remove(gameObject);
                    break;
                }
            }
        }

        private GameObject GetNearestCheckTarget(GameObject gameObject) //得到最近的方向传感器
        {
            // Looks up currentLayer directly, so the layer must be registered. The nearest other
            // target by squared world distance wins, and the result is null when lastCheck is the
            // only entry.
            var checkList = inputLayerChecks[currentLayer];
            var currentMin = float.MaxValue;
            GameObject currentMinTarget = null;
            foreach (var checkTarget in checkList)
            {
                if (checkTarget != lastCheck)
                {
                    var curDistance = checkTarget.transform.position - lastCheck.transform.position;
                    var curDistanceSquare = Vector3.SqrMagnitude(curDistance);
                    if (curDistanceSquare < currentMin)
                    {
                        currentMin = curDistanceSquare;
                        currentMinTarget = checkTarget;
                    }
                }
            }

            return currentMinTarget;
        }

        /// <summary>
        /// Finds the first layer holding g and makes g the navigation origin in it. If g is in no
        /// layer, lastCheck and currentLayer keep their old values. currentChoiceTarget is set to g
        /// in either case.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var i in inputLayerChecks.Keys)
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
        /// 根据当前层找到离lastCheck最近的物体 且该物体设置为currentChoiceTarget
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(
            GameObject gameObject) //得到最近的方向传感器
        {
            // Same nearest search as GetNearestCheckTarget, but the winner also becomes
            // currentChoiceTarget. lastCheck is not moved.
            var checkList = inputLayerChecks[currentLayer];
            var currentMin = float.MaxValue;
            GameObject currentMinTarget = null;
            foreach (var checkTarget in checkList)
            {
                if (checkTarget != lastCheck)
                {
                    var curDistance = checkTarget.transform.position - lastCheck.transform.position;
                    var curDistanceSquare = Vector3.SqrMagnitude(curDistance);
                    if (curDistanceSquare < currentMin)
                    {
                        currentMin = curDistanceSquare;
                        currentMinTarget = checkTarget;
                    }
                }
            }

            currentChoiceTarget = currentMinTarget;
            return currentMinTarget;
        }

        /// <summary>
        /// Half-angle in degrees of the cone used by GetNextInputObject. Only targets within 60
        /// degrees of the pressed direction can be chosen.
        /// </summary>
        private float angleOfCheck = 60f;

        /// <summary>
        /// 根据输入方向得到下一个输入物体
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // The input is normalized so the dot product below equals the cosine of the angle
            // between the input and each candidate's direction.
            inputDirection = Vector3.Normalize(inputDirection);
            var checkList = inputLayerChecks[currentLayer];
            // cos(60 degrees) = 0.5. A candidate passes only if its dot product is strictly above
            // 0.5, which means strictly inside the cone.
            var cosThresholdValue = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var currentMin = float.MaxValue;
            GameObject currentMinTarget = null;
            foreach (var checkTarget in checkList)
            {
                if (checkTarget != lastCheck)
                {
                    var curDistanceVector3 = checkTarget.transform.position - lastCheck.transform.position;
                    var curDirectionVector3 = Vector3.Normalize(curDistanceVector3);
                    var inputDot = Vector3.Dot(curDirectionVector3, inputDirection);
                    // Direction filters first, distance picks second. Seen from lastCheck at (0,
                    // 0) with Right pressed: a target at (100, 50) has dot 0.894 and passes with
                    // squared distance 12500, while one at (40, 80) has dot 0.447 and is rejected
                    // even though it is closer (8000).
                    if (inputDot > cosThresholdValue)
                    {
                        var curDistanceSquare = Vector3.SqrMagnitude(curDistanceVector3);
                        if (curDistanceSquare < currentMin)
                        {
                            currentMin = curDistanceSquare;
                            currentMinTarget = checkTarget;
                        }
                    }
                }
            }

            // If nothing lies in the cone, lastCheck is unchanged and returned, so the caller
            // re-highlights the current target instead of jumping.
            if (currentMinTarget != null)
            {
                lastCheck = currentMinTarget;
            }

            return lastCheck;
        }

        #endregion

        #region 将GameObject数组做统一方法

        /// <summary>
        /// Calls SetActive(false) on each object in turn. Start uses it to hide the long list of
        /// scene pieces in one call.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Gives each object's SkeletonGraphic material the standard Spine premultiplied-alpha
        /// shader, like SetDefaultShader does for a single object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
    }
}
