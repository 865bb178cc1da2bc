/*
 * Runs a three-round sorting game on a conveyor: an item comes out of a door at the belt's center,
 * and the player sends it left, down or right onto one of three boards, or up into a recycling
 * box, by swiping or with the arrow keys. ShowTitle calls NextGame after four seconds. NextGame
 * picks the round, StartGame1/2/3 fill the item pool and slot lists, and DoGameProgress draws an
 * item and opens the door. OnChoiceGame1 judges each move, and OnAnswerCorrect or OnAnswerError
 * loops back through RestartGame or NextGame. The first non-PK round is preceded by a two-step
 * guided prologue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using AnimationState = Spine.AnimationState;
using TrackEntry = Spine.TrackEntry;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// Relies on members it does not declare, such as isPause, GetPause, isTips, timerCount,
    /// currectCount, errorCount and GameOverSendScore, which come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT14L1 : GameBasePanel
    {
        #region 对象映射

        /// <summary>
        /// Receives the swipe registered in Start; the direction at the end of the swipe is turned
        /// into one of the four destination IDs used by OnChoiceGame1.
        /// </summary>
        public GameObject button1;

        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// The only cursor object; HightLightTarget makes it the current cursor, and Update then
        /// hides or shows it as the game pauses and resumes.
        /// </summary>
        public GameObject cursor1;

        /// <summary>
        /// Its children "dui" and "cuo" get custom shaders in Start, and its Animator plays states
        /// with the same names after a right or wrong answer.
        /// </summary>
        public GameObject ox_spine;

        // 背景
        public GameObject bg;

        // 传送带
        public GameObject chuansongdai;

        // 传送带动效
        public GameObject chuansongdai1_spine;
        /// <summary>
        /// The four belt animations are always switched together: their AnimationState.TimeScale is
        /// set to 0 to stop the belt and to 1 to run it.
        /// </summary>
        public GameObject chuansongdai2_spine;
        public GameObject chuansongdai3_spine;
        public GameObject chuansongdai4_spine;

        // 传送带方向
        public GameObject chuansongdai_fangxiang1_spine;
        /// <summary>
        /// Hint arrows shown by DoTipContent; fangxiang2 is also the down-key hint in the prologue,
        /// and fangxiang4, declared further down, is the up-key hint.
        /// </summary>
        public GameObject chuansongdai_fangxiang2_spine;
        public GameObject chuansongdai_fangxiang3_spine;

        // 机器人框
        public GameObject chuansongdai_kuang;

        // 机器人回收
        public GameObject chuansongdai_huishou;

        // 门
        public GameObject men;
        public GameObject men_diban;
        /// <summary>
        /// The door plays "kaimen" to open and "guanmen" to close; its sibling order is raised and
        /// lowered around those animations so it draws over or under the item.
        /// </summary>
        public GameObject men_men_spine;

        // 玩具
        public GameObject wanju;

        // 玩具图_主
        public GameObject wanju_pingguo;
        /// <summary>
        /// Items that come out of the door; DoGameProgress maps the drawn ID to one of these per
        /// round, and wanju_zuqiu is used in both round 1 and round 3.
        /// </summary>
        public GameObject wanju_buwawa;
        public GameObject wanju_konglong;
        public GameObject wanju_zuqiu;
        public GameObject wanju_maozi;
        public GameObject wanju_beizi;
        public GameObject wanju_shoutao;
        public GameObject wanju_wanjuqiang;

        // 玩具图_干扰
        public GameObject wanju_ganrao_xiangjiao;
        /// <summary>
        /// Distractor items; each round maps two of them to IDs 4 and 5, and they only count as
        /// correct when sent up to the recycling box.
        /// </summary>
        public GameObject wanju_ganrao_pingzi;
        public GameObject wanju_ganrao_yanjing;
        public GameObject wanju_ganrao_xiezi;
        public GameObject wanju_ganrao_feiji;
        public GameObject wanju_ganrao_jiqiren;

        // 板
        public GameObject ban;

        // 板1
        public GameObject ban_1;
        /// <summary>
        /// Each category group holds three slot images that are switched on one at a time as
        /// matching items are sorted; StartGame1/2/3 put them into answerList1..3 in this order.
        /// </summary>
        public GameObject ban_1_ge_pingguo;
        public GameObject ban_1_ge_pingguo_pingguo1;
        public GameObject ban_1_ge_pingguo_pingguo2;
        public GameObject ban_1_ge_pingguo_pingguo3;
        public GameObject ban_1_ge_buwawa;
        public GameObject ban_1_ge_buwawa_buwawa1;
        public GameObject ban_1_ge_buwawa_buwawa2;
        public GameObject ban_1_ge_buwawa_buwawa3;
        public GameObject ban_1_ge_konglong;
        public GameObject ban_1_ge_konglong_konglong1;
        public GameObject ban_1_ge_konglong_konglong2;
        public GameObject ban_1_ge_konglong_konglong3;

        // 板2
        public GameObject ban_2_ge_zuqiu;
        public GameObject ban_2_ge_zuqiu_zuqiu1;
        public GameObject ban_2_ge_zuqiu_zuqiu2;
        public GameObject ban_2_ge_zuqiu_zuqiu3;
        public GameObject ban_2_ge_maozi;
        public GameObject ban_2_ge_maozi_maozi1;
        public GameObject ban_2_ge_maozi_maozi2;
        public GameObject ban_2_ge_maozi_maozi3;

        // 板3
        public GameObject ban_3;
        public GameObject ban_3_ge_beizi;
        public GameObject ban_3_ge_beizi_beizi1;
        public GameObject ban_3_ge_beizi_beizi2;
        public GameObject ban_3_ge_beizi_beizi3;
        public GameObject ban_3_ge_shoutao;
        public GameObject ban_3_ge_shoutao_shoutao1;
        public GameObject ban_3_ge_shoutao_shoutao2;
        public GameObject ban_3_ge_shoutao_shoutao3;
        public GameObject ban_3_ge_wanjuqiang;
        public GameObject ban_3_ge_wanjuqiang_wanjuqiang1;
        public GameObject ban_3_ge_wanjuqiang_wanjuqiang2;
        public GameObject ban_3_ge_wanjuqiang_wanjuqiang3;

        // 队伍里子
        public GameObject daduilizi_spine;

        /// <summary>
        /// Bottom board; it is parked at y -450 and slides in to y -292.8.
        /// </summary>
        public GameObject ban_2;

        // 设置特效
        public GameObject chuansongdai_fangxiang4_spine;

        #endregion

        #region 私有成员

        /// <summary>
        /// Cached by getCanvas after the first lookup.
        /// </summary>
        Canvas canvas;

        //actionID 整体控制层级
        int gameLayer = 0;

        // 儿童的手、区域
        Dictionary<GameObject, GameObject> remapCursor;

        //pk状态中判断正确与否的布尔值
        bool PKResult;

        //环节中需要重答一题
        bool ReAnswer;

        /// <summary>
        /// While true, Update advances tipCurrentTime; ReTip sets it and PauseTip clears it.
        /// </summary>
        bool tip;

        /// <summary>
        /// Set once the hint is shown, so the hint fires only once until ReTip or PauseTip resets
        /// it.
        /// </summary>
        bool doTip;

        float tipCurrentTime;

        /// <summary>
        /// In PK mode the first NextGame call starts the round and sets this flag; the next
        /// NextGame call reports the win or loss instead of starting another round.
        /// </summary>
        bool playedPK;

        /// <summary>
        /// Pool of item IDs still to be drawn for the current round; a correct answer removes one
        /// occurrence of that ID, and a wrong answer leaves the pool as it is.
        /// </summary>
        List<int> outputObjs;

        /// <summary>
        /// Number of items placed on the left, bottom and right boards this round; the round ends
        /// once all three reach 3.
        /// </summary>
        int correct1;
        int correct2;
        int correct3;

        // 乱序的选项列表
        List<GameObject> toShowList;

        // 当前被指向的目标
        GameObject currentChoiceTarget;

        /// <summary>
        /// Update only manages the cursor's visibility while this is non-null; HideAllCursor sets
        /// it back to null.
        /// </summary>
        GameObject currentCursor;

        /// <summary>
        /// The item currently on the belt; it keeps the previous object whenever DoGameProgress
        /// draws an ID that its round table does not map.
        /// </summary>
        GameObject outPutGameObject;

        #endregion

        // 一个倍速参数，可以快速调整演示进度
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Tween durations are multiplied by this value and the belt spines are sped up by its
        /// inverse; with 0.2, a 3.5 s move takes 0.7 s and the belts run at 5x.
        /// </summary>
        float mutiplySpeed = 0.2f;
        /// <summary>
        /// Seconds of idle time before DoTipContent shows the direction arrow for the current item.
        /// </summary>
        float tipMaxTime = 10f;

        /// <summary>
        /// Clip replayed by Update every ten seconds while isReIntroduce is true.
        /// </summary>
        string introduceString = string.Empty;

        /// <summary>
        /// Called at the start of every round's setup; StopSoundDetal cuts it off as soon as any
        /// answer is judged.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L1");
            Debug.Log("播放提示：请将物品按照提示进行分类");
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L1");
        }

        /// <summary>
        /// 获取Canvas
        /// </summary>
        /// <returns></returns>
        Canvas getCanvas()
        {
            // Returns the cached canvas so the parent walk below happens only once.
            if (canvas != null)
            {
                return canvas;
            }
            else
            {
                // Walks up from the direct parent, so an ancestor must carry a Canvas; the loop
                // does not stop at the root on its own.
                var curParent = gameObject.transform.parent;
                while (curParent.GetComponent<Canvas>() == null)
                {
                    curParent = curParent.transform.parent;
                }

                canvas = curParent.GetComponent<Canvas>();
                return canvas;
            }
        }

        void FullScreenTarget(GameObject g)
        {
            RectTransform tree = g.GetComponent<RectTransform>();
            // Converts screen pixels to canvas units; for example, a 1920x1080 screen with
            // scaleFactor 2 gives a 960x540 rect.
            tree.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Item ID drawn by DoGameProgress: 1 to 3 are board items and 4 or 5 are distractors; it
        /// stays -1 until the first draw.
        /// </summary>
        int outputID = -1;

        public float remap(float from, float to, float newFrom, float newTo, float x)
        {
            // Linear map with clamping: x is first placed in 0..1 between from and to, then scaled
            // into newFrom..newTo. For example, remap(0, 10, 0, 100, 15) clamps to 1 and returns
            // 100. If from equals to, the division has no finite result.
            return (Mathf.Clamp01((x - from) / (to - from))) * (newTo - newFrom) + newFrom;
        }

        /// <summary>
        /// Consumed by the first non-PK StartGame call, so the prologue plays only once per panel.
        /// </summary>
        bool playPrologue = true;
        /// <summary>
        /// Delay after the door starts opening before the item is placed at the belt center and
        /// shown.
        /// </summary>
        float showObjTime = 0.2f;

        protected override void Start()
        {
            // The shader is swapped on each image's material before first use, so the later "dui"
            // and "cuo" animations draw with these shaders.
            var image1 = ox_spine.transform.Find("dui").GetComponent<Image>();
            Material mat1 = image1.material;
            mat1.shader = Shader.Find("UI/drawDui");

            var image2 = ox_spine.transform.Find("cuo").GetComponent<Image>();
            Material mat2 = image2.material;
            mat2.shader = Shader.Find("UI/drawCuo");

            // Every item, slot, arrow and particle starts hidden; rounds and the prologue switch
            // on only what they need.
            HideGameObjects(new List<GameObject>() {
                chuansongdai_fangxiang1_spine,
                chuansongdai_fangxiang2_spine,
                chuansongdai_fangxiang3_spine,

                 wanju_pingguo,
                 wanju_buwawa,
                 wanju_konglong,
                 wanju_zuqiu,
                 wanju_maozi,
                 wanju_beizi,
                 wanju_shoutao,
                 wanju_wanjuqiang,
                 wanju_ganrao_xiangjiao,
                 wanju_ganrao_pingzi,
                 wanju_ganrao_yanjing,
                 wanju_ganrao_xiezi,
                 wanju_ganrao_jiqiren,
                 wanju_ganrao_feiji,
                 ban_1_ge_pingguo,
                 ban_1_ge_pingguo_pingguo1,
                 ban_1_ge_pingguo_pingguo2,
                 ban_1_ge_pingguo_pingguo3,
                 ban_1_ge_buwawa,
                 ban_1_ge_buwawa_buwawa1,
                 ban_1_ge_buwawa_buwawa2,
                 ban_1_ge_buwawa_buwawa3,
                 ban_1_ge_konglong,
                 ban_1_ge_konglong_konglong1,
                 ban_1_ge_konglong_konglong2,
                 ban_1_ge_konglong_konglong3,
                 ban_2_ge_zuqiu,
                 ban_2_ge_zuqiu_zuqiu1,
                 ban_2_ge_zuqiu_zuqiu2,
                 ban_2_ge_zuqiu_zuqiu3,
                 ban_2_ge_maozi,
                 ban_2_ge_maozi_maozi1,
                 ban_2_ge_maozi_maozi2,
                 ban_2_ge_maozi_maozi3,
                 ban_3_ge_beizi,
                 ban_3_ge_beizi_beizi1,
                 ban_3_ge_beizi_beizi2,
                 ban_3_ge_beizi_beizi3,
                 ban_3_ge_shoutao,
                 ban_3_ge_shoutao_shoutao1,
                 ban_3_ge_shoutao_shoutao2,
                 ban_3_ge_shoutao_shoutao3,
                 ban_3_ge_wanjuqiang,
                 ban_3_ge_wanjuqiang_wanjuqiang1,
                 ban_3_ge_wanjuqiang_wanjuqiang2,
                 ban_3_ge_wanjuqiang_wanjuqiang3,
                 daduilizi_spine,
                 chuansongdai_fangxiang4_spine,
            });

            // Parks the recycling box above its in-game position at y 314.4, which the rounds and
            // the prologue slide it down to.
            chuansongdai_huishou.transform.localPosition = new Vector3(0f, 405f, 0f);

            // Component-level speed stays at 1/mutiplySpeed, while the per-state TimeScale below
            // is what stops and starts the belts.
            chuansongdai1_spine.GetComponent<SkeletonGraphic>().timeScale = 1f / mutiplySpeed;
            chuansongdai2_spine.GetComponent<SkeletonGraphic>().timeScale = 1f / mutiplySpeed;
            chuansongdai3_spine.GetComponent<SkeletonGraphic>().timeScale = 1f / mutiplySpeed;
            chuansongdai4_spine.GetComponent<SkeletonGraphic>().timeScale = 1f / mutiplySpeed;

            //板1
            ban_1.transform.localPosition = new Vector3(-746f, 56f, 0f);
            //板2
            ban_2.transform.localPosition = new Vector3(0f, -450f, 0f);
            //板3
            ban_3.transform.localPosition = new Vector3(750f, 0f, 0f);


            // 添加触屏操作
            button1.AddSlideEvent().EndSlide((dir) =>
            {
                // 触控事件
                dir = Vector3.Normalize(dir);
                // Maps the swipe angle onto 0..1, running in reverse, before picking a direction.
                // Right (1,0): atan2 = 0, giving 0.5. Up (0,1): π/2 gives 0.25. Down: -π/2 gives
                // 0.75. Left: π gives 0. A zero-length swipe normalizes to zero, has atan2 0 and
                // so reads as right.
                float touchToRectAngle = remap(-Mathf.PI, Mathf.PI, 1, 0, Mathf.Atan2(dir.y, dir.x));
                int touchID = 1;

                // Each quarter is centered on one axis: left gives 1, up gives 4, right gives 3
                // and down gives 2, matching the arrow keys in Update. Boundary values go to the
                // first branch that matches.
                if (touchToRectAngle >= 0 && touchToRectAngle <= 0.125f || touchToRectAngle <= 1f && touchToRectAngle >= 0.875)
                {
                    touchID = 1;
                }
                else if (touchToRectAngle >= 0.125f && touchToRectAngle <= 0.375f)
                {
                    touchID = 4;
                }
                else if (touchToRectAngle >= 0.375f && touchToRectAngle <= 0.625f)
                {
                    touchID = 3;
                }
                else if (touchToRectAngle >= 0.625f && touchToRectAngle <= 0.875f)
                {
                    touchID = 2;
                }

                // Pausing blocks swipes in both the prologue and the main game.
                bool stopInput = false;
                // 控制游戏输入
                if(isPause) 
                    stopInput = true;
                if (stopInput) return;

                // During the prologue only the one scripted direction is accepted (down in step 1,
                // up in step 2); all other swipes are swallowed by the return.
                if (isPrologue)
                {
                    if (canPrologueChoice)
                    {
                        if (prologueProgress == 1 && touchID == 2)
                        {
                            OnChoicePrologue1();
                        }

                        if (prologueProgress == 2 && touchID == 4)
                        {
                            OnChoicePrologue2();
                        }
                    }

                    return;
                }

                // Outside the prologue, swipes count only while canChoice is true, which is from
                // the door closing until OnChoiceGame1 runs.
                if (!canChoice) stopInput = true;
                if (stopInput) return;
                OnChoiceGame1(touchID);

            });

            // Makes sure the looping belt sound is off until an item is on the belt.
            StopCsd();

            // 播放导航特效
            chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdai", true);
            // The looping belt animation is set but frozen at TimeScale 0; the door-closed
            // handlers set it back to 1.
            chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
            chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdai", true);
            chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
            chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdai", true);
            chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
            chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuansongdai", true);
            chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;

            // The prologue flag is set by StartGame1 later, not here, so input stays in main-game
            // mode until a round begins.
            isPrologue = false;

            // IsPKMode fills pkRound and isPKModel here, before ShowTitle's four-second delay ends
            // in NextGame, which reads both.
            base.Start();
            InitLayerChecks();
            isPKModel = IsPKMode();


            ShowTitle();
        }

        /// <summary>
        /// Resets a spine's material to the standard premultiplied-alpha SkeletonGraphic shader.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        public void ShowTitle()
        {
            title.SetActive(true);
            // Loops the background music at volume 0.48 alongside the game-name clip.
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true,0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT14L1");
            // After the four-second title card, the content is shown and the first round is
            // chosen.
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();

            },4f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Chooses what runs next. If ReAnswer is set, the same round continues with a new item. In
        /// PK mode, the first call starts the round given by pkRound, and the second reports Win or
        /// Lose from PKResult. Otherwise gameLayer advances from 1 to 3, and a fourth call ends the
        /// game.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            // Rebuilt empty on every call.
            remapCursor = new Dictionary<GameObject, GameObject>();
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // Handled before the PK branch, so a partly finished PK round also continues here
            // instead of reporting a result.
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

                    // pkRound 1 and 2 pick rounds 1 and 2; any other value plays round 3.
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

                    return;
                }

                // A single wrong answer in PK mode sets PKResult false, so the round reports Lose
                // on this second call.
                if (PKResult)
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
                return;
            }

            // gameLayer starts at 0, so the first call plays round 1; when it reaches 4, the score
            // is sent.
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

        /// <summary>
        /// ReAnswer is cleared first so the next NextGame call does not land here again, then a
        /// fresh item is drawn for the same gameLayer.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Plays the select sound, or the confirm sound when playEffectChoice is true. It then
        /// moves cursor1 onto the target and raises the target to the last sibling so it draws on
        /// top.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            //play Sound effect
            if (!playEffectChoice)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }

            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
            //整体显示在上层，不被遮挡
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Draws a random entry from outputObjs, so each ID's chance follows its count. With the
        /// starting pool of 13, IDs 1 to 3 each have 3/13 and IDs 4 and 5 each have 2/13. It then
        /// picks the item object for the round and runs the door sequence that reveals it.
        /// </summary>
        public void DoGameProgress()
        {
            //玩具
            int random = UnityEngine.Random.Range(0, outputObjs.Count);
            // The random index is replaced by the ID stored at that index.
            random = outputObjs[random];
            Debug.Log(random);
            outputID = random;

            // ID 1 goes to the left board, 2 to the bottom board, 3 to the right board, and 4 and
            // 5 to the two distractors of the round.
            if (gameLayer == 1)
            {
                if (random == 1)
                {
                    outPutGameObject = wanju_pingguo;
                }
                else if (random == 2)
                {
                    outPutGameObject = wanju_zuqiu;
                }
                else if (random == 3)
                {
                    outPutGameObject = wanju_beizi;
                }
                else if (random == 4)
                {
                    outPutGameObject = wanju_ganrao_xiangjiao;
                }
                else if (random == 5)
                {
                    outPutGameObject = wanju_ganrao_pingzi;
                }
            }
            else if (gameLayer == 2)
            {
                if (random == 1)
                {
                    outPutGameObject = wanju_buwawa;
                }
                else if (random == 2)
                {
                    outPutGameObject = wanju_maozi;
                }
                else if (random == 3)
                {
                    outPutGameObject = wanju_shoutao;
                }
                else if (random == 4)
                {
                    outPutGameObject = wanju_ganrao_yanjing;
                }
                else if (random == 5)
                {
                    outPutGameObject = wanju_ganrao_xiezi;
                }
            }
            else if (gameLayer == 3)
            {
                if (random == 1)
                {
                    outPutGameObject = wanju_konglong;
                }
                else if (random == 2)
                {
                    outPutGameObject = wanju_zuqiu;
                }
                else if (random == 3)
                {
                    outPutGameObject = wanju_wanjuqiang;
                }
                else if (random == 4)
                {
                    outPutGameObject = wanju_ganrao_feiji;
                }
                else if (random == 5)
                {
                    outPutGameObject = wanju_ganrao_jiqiren;
                }
            }

            // Only false before any item has been assigned; after that, the previous item is
            // reused if no ID matched.
            if (outPutGameObject != null)
            {
                // The door is raised to draw over the item while it opens, and is lowered once the
                // opening animation completes so the item shows in front.
                men_men_spine.transform.SetAsLastSibling();

                // Declared as null first so the lambda can refer to its own delegate in its body.
                AnimationState.TrackEntryDelegate onDoorOpened = null;
                onDoorOpened = (TrackEntry v) => {
                    men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorOpened;
                    men_men_spine.transform.SetAsFirstSibling();
                    AnimationState.TrackEntryDelegate onDoorClosed = null;
                    onDoorClosed = (TrackEntry v1) => {
                        men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorClosed;
                        // The belts start moving only after the door has fully closed.
                        chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                        chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                        chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                        chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;

                        StartCsd();

                        // Input is enabled only here, so a press during the door animation is
                        // ignored.
                        SetCanChoice();
                    };

                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L1GuanbiJixieMen");
                    men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false).Complete += onDoorClosed;
                };

                // Runs showObjTime after the door starts opening, so the item appears behind the
                // opening door at the belt center.
                DelayDo(() => {
                    outPutGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                    outPutGameObject.SetActive(true);
                }, showObjTime);

                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1DakaiJixieMen");
                men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += onDoorOpened;
            }
        }

        /// <summary>
        /// Draws the next item and restarts the hint countdown, which therefore also counts the
        /// door animation time.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
        }

        /// <summary>
        /// 因为直接DOtween乱序垃圾直接的位置太明显了，所以写个指定乱序
        /// </summary>
        /// <param name="gameObjects"></param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Shuffles which object sits where without changing the set of positions. With A, B
            // and C at pA, pB and pC, a draw order of C, A, B puts C at pA, A at pB and B at pC.
            // The input list is emptied by the draw loop.
            List<Vector3> list = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                list.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();

            int menuCount = gameObjects.Count;
            // Each pass picks one of the i remaining objects and removes it, so every object is
            // drawn exactly once.
            for (int i = menuCount; i > 0; i--)
            {
                int randomIndex = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[randomIndex]);
                gameObjects.RemoveAt(randomIndex);

            }

            // Saved positions are handed out in their original order to the objects in the
            // shuffled order.
            for (int i = 0; i < list.Count; i++)
            {
                toShowList[i].transform.position = list[i];
            }
        }

        #region 游戏进度

        /// <summary>
        /// True from the first StartGame call until OnChoicePrologue2; Update and the swipe handler
        /// then only accept the scripted prologue moves.
        /// </summary>
        bool isPrologue;
        /// <summary>
        /// Opened after each prologue door closes and cleared by the key path in Update, so one key
        /// press starts only one prologue step.
        /// </summary>
        bool canPrologueChoice;
        /// <summary>
        /// 1 waits for the down move with the ball; 2 waits for the up move with the bottle.
        /// </summary>
        int prologueProgress;
        /// <summary>
        /// Unfilled slot images per board for the current round; the head of the list is switched
        /// on and removed on each correct placement.
        /// </summary>
        List<GameObject> answerList1;
        List<GameObject> answerList2;
        List<GameObject> answerList3;
        bool isReIntroduce;
        float reIntroduceTime;
        /// <summary>
        /// Set by the first NextGame; from then on Update accumulates timerCount.
        /// </summary>
        bool isGameStart;
        /// <summary>
        /// Guards OnChoiceGame1 for both keys and swipes; it is set when the door closes and
        /// cleared as soon as a choice is made.
        /// </summary>
        bool canChoice;
        /// <summary>
        /// Filled by IsPKMode from the PK manager's game index.
        /// </summary>
        int pkRound;
        bool isPKModel;

        /// <summary>
        /// First tutorial step. Only board 2 slides in with its ball group. The door reveals the
        /// ball, and once the door closes the voice, the down arrow and the belts start and
        /// prologue input opens. OnChoicePrologue1 continues the sequence.
        /// </summary>
        void prologue()
        {
            stopwatch = Stopwatch.StartNew();
            canPrologueChoice = false;
            prologueProgress = 1;

            ban_2_ge_zuqiu.SetActive(true);

            ban_2.transform.DOLocalMove(new Vector3(0, -292.8f, 0), 0.5f).SetEase(Ease.OutQuad);

            men_men_spine.transform.SetAsLastSibling();

            AnimationState.TrackEntryDelegate onDoorOpened = null;
            onDoorOpened = (TrackEntry v) => {
                men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorOpened;
                men_men_spine.transform.SetAsFirstSibling();
                AnimationState.TrackEntryDelegate onDoorClosed = null;
                onDoorClosed = (TrackEntry v1) => {
                    men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorClosed;
                    Debug.Log("播放语音：请按向下键，将物品放入指定区域。");
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L1Prologue1");

                    // fangxiang2 marks the down direction, the move step 1 expects.
                    chuansongdai_fangxiang2_spine.SetActive(true);
                    chuansongdai_fangxiang2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);

                    chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                    chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                    chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                    chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;

                    StartCsd();

                    canPrologueChoice = true;
                };

                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1GuanbiJixieMen");
                men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false).Complete += onDoorClosed;
            };

            DelayDo(() => {
                wanju_zuqiu.transform.localPosition = new Vector3(0f, 0f, 0f);
                wanju_zuqiu.SetActive(true);
            }, showObjTime);

            SingletonMono<SoundMgr>.Instance.PlayClip("T14L1DakaiJixieMen");
            men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += onDoorOpened;
        }

        /// <summary>
        /// Sets up round 1: the recycling box and the three boards slide in, the item pool and slot
        /// lists are filled, the counters are reset, and the first item is drawn. In non-PK mode
        /// the very first call runs the prologue instead and returns; OnChoicePrologue2 calls this
        /// again afterwards.
        /// </summary>
        public void StartGame1()
        {
            isReIntroduce = false;
            PauseTip();

            float time = 0;
            if (!isPKModel)
            {
                // playPrologue is cleared here, so the call made after the prologue falls through
                // to the normal setup.
                if (playPrologue)
                {
                    isPrologue = true;
                    playPrologue = false;
                    prologue();
                    return;
                }
            }

            // With time 0, the setup still runs through DelayDo on a DelayPlayer instead of
            // inline.
            DelayDo(() => {
                //传送带回收框出场
                chuansongdai_huishou.transform.DOLocalMove(new Vector3(0f, 314.4f, 0f), 0.5f).SetEase(Ease.OutQuad);
                //机器人小队入场
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1TanchuKuangRuchang");
                // The boards enter 0.5 s apart: left, then bottom, then right, each with its own
                // sound.
                ban_1.transform.DOLocalMove(new Vector3(-574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L1TanchuKuangRuchang");
                    ban_2.transform.DOLocalMove(new Vector3(0, -292.8f, 0), 0.5f).SetEase(Ease.OutQuad);
                }, 0.5f);
                DelayDo(() => {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L1TanchuKuangRuchang");
                    ban_3.transform.DOLocalMove(new Vector3(574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                }, 1.0f);
                //播放提示
                PlaySoundDetal();

                // The prologue switched this slot on; it is hidden again so round 1 starts with
                // board 2 empty.
                ban_2_ge_zuqiu_zuqiu1.SetActive(false);

                // Three of each board item and two of each distractor, 13 in total; the round ends
                // once all nine board items have been placed, even if distractors remain.
                outputObjs = new List<int>() { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 5, 5 };

                // Board slots filled in order 1, 2, 3 as correct items arrive.
                answerList1 = new List<GameObject>() {
                ban_1_ge_pingguo_pingguo1,
                ban_1_ge_pingguo_pingguo2,
                ban_1_ge_pingguo_pingguo3,
                };
                answerList2 = new List<GameObject>() {
                ban_2_ge_zuqiu_zuqiu1,
                ban_2_ge_zuqiu_zuqiu2,
                ban_2_ge_zuqiu_zuqiu3,
                };
                answerList3 = new List<GameObject>() {
                ban_3_ge_beizi_beizi1,
                ban_3_ge_beizi_beizi2,
                ban_3_ge_beizi_beizi3,
                };

                // The counters decide the end of the round in OnAnswerCorrect, so they must start
                // from zero each round.
                correct1 = 0;
                correct2 = 0;
                correct3 = 0;

                ban_1_ge_pingguo.SetActive(true);
                ban_2_ge_zuqiu.SetActive(true);
                ban_3_ge_beizi.SetActive(true);

                // 随机显示值出现
                AfterGameInit(1);
            }, time);
        }

        /// <summary>
        /// Sets up round 2 like StartGame1, with the doll, hat and glove categories, and swaps
        /// which slot groups are visible on the boards.
        /// </summary>
        public void StartGame2()
        {
            isReIntroduce = false;
            PauseTip();

            float time = 0;
            if (!isPKModel)
            {
                // Reached only if this round is the first one played with the prologue still
                // pending; the non-PK sequence always starts at round 1.
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    prologue();
                    return;
                }
            }

            DelayDo(() => {
                //传送带回收框出场
                chuansongdai_huishou.transform.DOLocalMove(new Vector3(0f, 314.4f, 0f), 0.5f).SetEase(Ease.OutQuad);
                //机器人小队入场
                ban_1.transform.DOLocalMove(new Vector3(-574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                DelayDo(() => {
                    ban_2.transform.DOLocalMove(new Vector3(0, -292.8f, 0), 0.5f).SetEase(Ease.OutQuad);
                }, 0.5f);
                DelayDo(() => {
                    ban_3.transform.DOLocalMove(new Vector3(574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                }, 1.0f);
                //播放提示
                PlaySoundDetal();

                outputObjs = new List<int>() { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 5, 5 };

                answerList1 = new List<GameObject>() {
                ban_1_ge_buwawa_buwawa1,
                ban_1_ge_buwawa_buwawa2,
                ban_1_ge_buwawa_buwawa3,
                };
                answerList2 = new List<GameObject>() {
                ban_2_ge_maozi_maozi1,
                ban_2_ge_maozi_maozi2,
                ban_2_ge_maozi_maozi3,
                };
                answerList3 = new List<GameObject>() {
                ban_3_ge_shoutao_shoutao1,
                ban_3_ge_shoutao_shoutao2,
                ban_3_ge_shoutao_shoutao3,
                };

                correct1 = 0;
                correct2 = 0;
                correct3 = 0;

                // Hides the round 1 category groups before showing those of round 2.
                ban_1_ge_pingguo.SetActive(false);
                ban_2_ge_zuqiu.SetActive(false);
                ban_3_ge_beizi.SetActive(false);

                ban_1_ge_buwawa.SetActive(true);
                ban_2_ge_maozi.SetActive(true);
                ban_3_ge_shoutao.SetActive(true);

                // 随机显示值出现
                AfterGameInit(2);
            }, time);
        }

        /// <summary>
        /// Sets up round 3 like the others, with the dinosaur, ball and toy-gun categories.
        /// </summary>
        public void StartGame3()
        {
            isReIntroduce = false;
            PauseTip();

            float time = 0;
            if (!isPKModel)
            {
                if (playPrologue)
                {
                    playPrologue = false;
                    isPrologue = true;
                    prologue();
                    return;
                }
            }

            DelayDo(() => {
                //传送带回收框出场
                chuansongdai_huishou.transform.DOLocalMove(new Vector3(0f, 314.4f, 0f), 0.5f).SetEase(Ease.OutQuad);
                //机器人小队入场
             ban_1.transform.DOLocalMove(new Vector3(-574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                DelayDo(() => {
                    ban_2.transform.DOLocalMove(new Vector3(0, -292.8f, 0), 0.5f).SetEase(Ease.OutQuad);
                }, 0.5f);
                DelayDo(() => {
                    ban_3.transform.DOLocalMove(new Vector3(574f, 56f, 0f), 0.5f).SetEase(Ease.OutQuad);
                }, 1.0f);
                //播放提示
                PlaySoundDetal();

                outputObjs = new List<int>() { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 5, 5 };

                answerList1 = new List<GameObject>() {
                ban_1_ge_konglong_konglong1,
                ban_1_ge_konglong_konglong2,
                ban_1_ge_konglong_konglong3,
                };
                answerList2 = new List<GameObject>() {
                ban_2_ge_zuqiu_zuqiu1,
                ban_2_ge_zuqiu_zuqiu2,
                ban_2_ge_zuqiu_zuqiu3,
                };
                answerList3 = new List<GameObject>() {
                ban_3_ge_wanjuqiang_wanjuqiang1,
                ban_3_ge_wanjuqiang_wanjuqiang2,
                ban_3_ge_wanjuqiang_wanjuqiang3,
                };

                correct1 = 0;
                correct2 = 0;
                correct3 = 0;

                ban_1_ge_buwawa.SetActive(false);
                ban_2_ge_maozi.SetActive(false);
                ban_3_ge_shoutao.SetActive(false);
                // Board 2 reuses the ball group from round 1, whose slot images were switched on
                // then, so they are hidden again before being refilled.
                ban_2_ge_zuqiu_zuqiu1.SetActive(false);
                ban_2_ge_zuqiu_zuqiu2.SetActive(false);
                ban_2_ge_zuqiu_zuqiu3.SetActive(false);

                ban_1_ge_konglong.SetActive(true);
                ban_2_ge_zuqiu.SetActive(true);
                ban_3_ge_wanjuqiang.SetActive(true);

                // 随机显示值出现
                AfterGameInit(3);

            }, time);
        }

        #endregion

        #region 游戏逻辑区域

        /// <summary>
        /// Each frame: pause handling, prologue keys, timers, arrow keys for sorting, and the
        /// idle-hint countdown, in that order. While paused, or during the prologue, the method
        /// returns early, so the later steps are skipped.
        /// </summary>
        private void Update()
        {
            // 检测暂停
            if (GetPause())
            {
                // 光标存在则隐藏
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                return;
            }
            else
            {
                // 光标存在则显示
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    // Restarts the cursor's Animator when it becomes visible again after a pause.
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            if (isPrologue)
            {
                if (canPrologueChoice)
                {
                    // Keyboard prologue steps clear canPrologueChoice before starting, so holding
                    // or repeating the key does not start the step twice.
                    if (prologueProgress == 1 && Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        canPrologueChoice = false;
                        OnChoicePrologue1();
                    }

                    if (prologueProgress == 2 && Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        canPrologueChoice = false;
                        OnChoicePrologue2();
                    }
                }
                return;
            }

            if (isGameStart)
            {
                // Play-time counter kept on the base panel; it keeps running through the round but
                // stops while paused.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 keeps the remainder: 10.02 s becomes 0.02 s, so replays stay
                    // on a ten-second rhythm.
                    if (reIntroduceTime > 10)
                    {
                        //重新提示语音
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            // Same ID mapping as swipes: up gives 4, down gives 2, right gives 3 and left gives 1.
            // The else-if chain handles at most one key per frame.
            if (canChoice)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    OnChoiceGame1(4);
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    OnChoiceGame1(2);
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    OnChoiceGame1(3);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    OnChoiceGame1(1);
                }
            }




            // The hint needs both the local timer and the base panel's isTips setting; doTip stops
            // it from firing again every frame.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    //do tip
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Stops the countdown and hides all four arrows, including any hint already shown.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the countdown from zero without touching the arrows.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Second tutorial step: the bottle moves up into the recycling box. Board 2 slides out and
        /// the belts stop, then round 1 starts for real.
        /// </summary>
        public void OnChoicePrologue2()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT14L1Prologue2");

            float currectTime = 3.5f;
            // 3.5 × 0.2 gives a 0.7 s move to the recycling box.
            var tween = wanju_ganrao_pingzi.transform.DOLocalMove(new Vector3(0f, 357f, 0f), currectTime * mutiplySpeed).SetEase(Ease.Linear);
            tween.OnComplete(() => {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1ZhengqueLizi");

                daduilizi_spine.transform.localPosition = new Vector3(0f, 310f, 0f);
                daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                daduilizi_spine.SetActive(true);

                DelayDo(() => {
                    daduilizi_spine.SetActive(false);
                }, 1.0f);

                //传送带回收框出场
                ban_2.transform.DOLocalMove(new Vector3(0, -450, 0), 0.5f).SetEase(Ease.InQuad);

                // Stops the belt sound, and the lines below freeze the belt animations, since no
                // item is on the belt.
                StopCsd();

                chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;

                chuansongdai_fangxiang4_spine.SetActive(false);

                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                // Cleared before StartGame1 so that input leaves prologue mode; playPrologue is
                // already false, so the normal setup runs.
                isPrologue = false;
                StartGame1();
            });
        }

        /// <summary>
        /// Stops the looping belt sound.
        /// </summary>
        public void StopCsd()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T14L1CSD");
        }

        /// <summary>
        /// Only starts the loop if it is not already playing, so repeated calls do not stack
        /// copies.
        /// </summary>
        public void StartCsd()
        {
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T14L1CSD"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1CSD",true);
            }
        }

        /// <summary>
        /// First tutorial response: the ball moves down onto board 2 and fills its first slot with
        /// particles. Two seconds later the recycling box drops in and the door reveals a bottle.
        /// After the door closes, the up arrow and voice play and prologueProgress moves to 2.
        /// </summary>
        public void OnChoicePrologue1()
        {
            float currectTime = 3.5f;
            var tween = wanju_zuqiu.transform.DOLocalMove(new Vector3(0f, -353f, 0f), currectTime * mutiplySpeed).SetEase(Ease.Linear);
            tween.OnComplete(() => {
                SingletonMono<SoundMgr>.Instance.PlayClip("T14L1ZhengqueLizi");

                StopCsd();
                chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;

                chuansongdai_fangxiang2_spine.SetActive(false);

                // This slot stays on until StartGame1 hides it again.
                ban_2_ge_zuqiu_zuqiu1.SetActive(true);

                // The particle spine is moved to the slot's world position so it plays over the
                // slot that was just filled.
                daduilizi_spine.transform.position = ban_2_ge_zuqiu_zuqiu1.transform.position;
                daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                daduilizi_spine.SetActive(true);

                DelayDo(() => {
                    daduilizi_spine.SetActive(false);
                }, 1.0f);

                // Waits two seconds so the particles (one second) finish before the second item
                // appears.
                DelayDo(() => {

                    //提示消失,传送带回收出场
                    chuansongdai_huishou.transform.DOLocalMove(new Vector3(0f, 314.4f, 0f), 0.5f).SetEase(Ease.OutQuad);

                    men_men_spine.transform.SetAsLastSibling();

                    AnimationState.TrackEntryDelegate onDoorOpened = null;
                    onDoorOpened = (TrackEntry v) => {
                        men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorOpened;
                        men_men_spine.transform.SetAsFirstSibling();
                        AnimationState.TrackEntryDelegate onDoorClosed = null;
                        onDoorClosed = (TrackEntry v1) => {
                            canPrologueChoice = true;
                            men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= onDoorClosed;
                            Debug.Log("播放语音：不对的物品，按向上键回收处理哦。");
                            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT14L1Prologue2");

                            // 播放导航特效
                            StartCsd();

                            chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                            chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                            chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
                            chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;

                            chuansongdai_fangxiang4_spine.SetActive(true);
                            chuansongdai_fangxiang4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);

                            // Step 2 now accepts only the up move.
                            prologueProgress = 2;
                            canPrologueChoice = true;
                        };

                        SingletonMono<SoundMgr>.Instance.PlayClip("T14L1GuanbiJixieMen");
                        men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false).Complete += onDoorClosed;
                    };

                    DelayDo(() => {
                        wanju_ganrao_pingzi.transform.localPosition = new Vector3(0f, 0f, 0f);
                        wanju_ganrao_pingzi.SetActive(true);
                    }, showObjTime);

                    SingletonMono<SoundMgr>.Instance.PlayClip("T14L1DakaiJixieMen");
                    men_men_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaimen", false).Complete += onDoorOpened;
                }, 2.0f);
            });
        }

        /// <summary>
        /// Sends the current item to the chosen destination and judges it. IDs 1 to 3 are correct
        /// only for the matching board; any other choice goes up and is correct for distractors 4
        /// and 5. When the tween completes, the belts stop, the item hides, and the answer handlers
        /// run.
        /// </summary>
        public void OnChoiceGame1(int choiceID)
        {
            PauseTip();
            SetCannotChoice();
            var currectTime = 5.7f;
            var time = 3.5f;
            SetCannotChoice();
            bool correct = false;
            Tweener tween = null;
            if (choiceID == 1)
            {
                // Sideways moves are longer (565 units) and take 5.7 × 0.2 = 1.14 s, while
                // vertical moves (about 355 units) take 0.7 s, so all four move at roughly 500
                // units per second.
                tween = outPutGameObject.transform.DOLocalMove(new Vector3(-565f, 0, 0f), currectTime * mutiplySpeed).SetEase(Ease.Linear);
                // The board counter goes up at choice time, before the tween ends, so
                // OnAnswerCorrect sees the updated count.
                if (outputID == 1) { correct1++; correct = true; } else { correct = false; }
            }
            else if (choiceID == 2)
            {
                tween = outPutGameObject.transform.DOLocalMove(new Vector3(0, -353f, 0), time * mutiplySpeed).SetEase(Ease.Linear);
                if (outputID == 2) { correct2++; correct = true; } else { correct = false; }
            }
            else if (choiceID == 3)
            {
                tween = outPutGameObject.transform.DOLocalMove(new Vector3(565f, 0, 0f), currectTime * mutiplySpeed).SetEase(Ease.Linear);
                if (outputID == 3) { correct3++; correct = true; } else { correct = false; }
            }
            else
            {
                tween = outPutGameObject.transform.DOLocalMove(new Vector3(0, 357f, 0), time * mutiplySpeed).SetEase(Ease.Linear);
                // Also catches any choiceID outside 1 to 3.
                if (outputID == 4 || outputID == 5) { correct = true; } else { correct = false; }
            }


            if (tween != null)
                tween.OnComplete(() =>
                {
                    StopCsd();

                    chuansongdai1_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                    chuansongdai2_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                    chuansongdai3_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;
                    chuansongdai4_spine.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0f;

                    // The item is hidden at its destination; DoGameProgress moves it back to the
                    // center the next time it is drawn.
                    outPutGameObject.SetActive(false);
                    if (correct)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T14L1ZhengqueLizi");
                        // Removes one occurrence, so each board item can be placed at most three
                        // times and each distractor recycled at most twice.
                        outputObjs.Remove(outputID);

                        if (outputID == 1)
                        {
                            daduilizi_spine.transform.position = answerList1[0].transform.position;
                            daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                            daduilizi_spine.SetActive(true);

                            DelayDo(() => {
                                daduilizi_spine.SetActive(false);
                            }, 1.0f);

                            // Switches on the next free slot and drops it from the list, so the
                            // next correct item fills the following slot.
                            answerList1[0].SetActive(true);
                            answerList1.RemoveAt(0);
                        }
                        else if (outputID == 2)
                        {
                            daduilizi_spine.transform.position = answerList2[0].transform.position;
                            daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                            daduilizi_spine.SetActive(true);

                            DelayDo(() => {
                                daduilizi_spine.SetActive(false);
                            }, 1.0f);

                            answerList2[0].SetActive(true);
                            answerList2.RemoveAt(0);
                        }
                        else if (outputID == 3)
                        {
                            daduilizi_spine.transform.position = answerList3[0].transform.position;
                            daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                            daduilizi_spine.SetActive(true);

                            DelayDo(() => {
                                daduilizi_spine.SetActive(false);
                            }, 1.0f);

                            answerList3[0].SetActive(true);
                            answerList3.RemoveAt(0);
                        }
                        else
                        {
                            // Distractors play their particles over the recycling box instead of a
                            // slot.
                            daduilizi_spine.transform.localPosition = new Vector3(0f, 310f, 0f);
                            daduilizi_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                            daduilizi_spine.SetActive(true);

                            DelayDo(() => {
                                daduilizi_spine.SetActive(false);
                            }, 1.0f);
                        }

                        OnAnswerCorrect();
                    }
                    else
                    {
                        // The item ID stays in outputObjs, so the same kind of item can be drawn
                        // again.
                        OnAnswerError();
                    }
                });
        }

        /// <summary>
        /// Hides the cursor and clears currentCursor so Update stops showing it again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Decides between continuing the round and finishing it. The round finishes only when all
        /// three counters are 3. Otherwise RestartGame draws the next item at once.
        /// </summary>
        public void OnAnswerCorrect()
        {
            //stop hit animation or other sound
            isReIntroduce = false;
            reIntroduceTime = 0.0f;

            StopSoundDetal();
            //hide cursos
            HideAllCursor();

            bool nextGame = false;
            // In PK mode this is the only way PKResult becomes true: all nine board items placed
            // without a wrong answer.
            if (correct1 == 3 && correct2 == 3 && correct3 == 3)
            {
                nextGame = true;
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    currectCount++;
                    ReAnswer = false;
                }
            }
            else
            {
                // Partial progress is counted in PK mode as well, since this branch does not check
                // isPKModel.
                currectCount++;
                Debug.Log("正确了");
                ReAnswer = true;
            }

            if (nextGame)
            {
                // One second later the correct sound and the ox "dui" animation play; the rest
                // waits 2.5 s in total before acting.
                float correctAnimTime = 1f;
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                }, correctAnimTime);

                //wait to do next game init
                float time = 1.5f;
                DelayDo(() =>
                {
                    // Boards slide out only when another non-PK round follows; after round 3 or in
                    // PK mode they stay in place.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        //回收框回收
                        ban_1.transform.DOLocalMove(new Vector3(-746f, 56f, 0f), 0.5f).SetEase(Ease.InQuad);
                        DelayDo(() =>
                        {
                            ban_2.transform.DOLocalMove(new Vector3(0, -450, 0), 0.5f).SetEase(Ease.InQuad);
                        }, 0.5f);
                        // The right board uses the same 0.5 s delay as the bottom board, so the
                        // two leave together after the left one.
                        DelayDo(() =>
                        {
                            ban_3.transform.DOLocalMove(new Vector3(750, 0, 0), 0.5f).SetEase(Ease.InQuad);
                        }, 0.5f);
                    }

                    // NextGame runs 3.5 s after the last correct answer: 1 s, plus 1.5 s, plus 1
                    // s.
                    float nextGameDelay = 1f;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, nextGameDelay);
                }, correctAnimTime + time);
            }
            else
            {
                //do same game init
                RestartGame();
            }
        }

        /// <summary>
        /// In non-PK mode, the error is counted and ReAnswer makes NextGame continue the same round
        /// with a new draw. In PK mode, PKResult becomes false and the next NextGame call reports
        /// Lose.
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

            float time = 1f;
            // PK mode waits two seconds instead of one before moving on.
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
        /// Shows the arrow toward the correct destination of the current item: 1 left, 2 down, 3
        /// right, and any other ID up to the recycling box.
        /// </summary>
        private void DoTipContent()
        {
            if (outputID == 1)
            {
                chuansongdai_fangxiang1_spine.SetActive(true);
                chuansongdai_fangxiang1_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);
            }
            else if (outputID == 2)
            {
                chuansongdai_fangxiang2_spine.SetActive(true);
                chuansongdai_fangxiang2_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);
            }
            else if (outputID == 3)
            {
                chuansongdai_fangxiang3_spine.SetActive(true);
                chuansongdai_fangxiang3_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);
            }
            else
            {
                chuansongdai_fangxiang4_spine.SetActive(true);
                chuansongdai_fangxiang4_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiang", true);
            }
            Debug.Log("do tip content");
        }

        /// <summary>
        /// Hides all four arrows regardless of which one DoTipContent showed.
        /// </summary>
        private void StopTipContent()
        {
            chuansongdai_fangxiang1_spine.SetActive(false);
            chuansongdai_fangxiang2_spine.SetActive(false);
            chuansongdai_fangxiang3_spine.SetActive(false);
            chuansongdai_fangxiang4_spine.SetActive(false);
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Opens input for OnChoiceGame1; it is only called once the door has closed.
        /// </summary>
        public void SetCanChoice()
        {
            canChoice = true;
        }

        /// <summary>
        /// Called twice at the start of OnChoiceGame1; either call closes input before the tween
        /// starts.
        /// </summary>
        public void SetCannotChoice()
        {
            canChoice = false;
        }


        /// <summary>
        /// Returns a spine to its setup pose and clears all tracks; it is skipped when the skeleton
        /// has not been created yet.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            var spine = g.GetComponent<SkeletonGraphic>();
            if (spine.Skeleton != null)
            {
                spine.Skeleton.SetToSetupPose();
                spine.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Review, DayTask and DayTaskRestart count as normal play. Pk reads pkRound from the PK
        /// manager and returns true, and any other mode returns false.
        /// </summary>
        private bool IsPKMode()
        {
            // Always false here, so the forced round-3 PK setup below is never taken.
            bool testModel = false;
            if (testModel)
            {
                pkRound = 3;
                return true;
            }
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Remembers the first local position seen for each object, so later calls use that
        /// position instead of wherever the object has moved.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Records the object's starting local position on the first call, then hands the object,
        /// that position and the action to a new DelayPlayer added to the object.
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

            // Each call adds another DelayPlayer component to the object.
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject, but it passes no stored position.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 延迟执行action
        /// </summary>
        /// <param name="action"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            // Each delayed action adds its own DelayPlayer to the panel's GameObject, which is how
            // several delays can run at once.
            DelayPlayer player = gameObject.AddComponent<DelayPlayer>();
            return player.DelayDo(action, v);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // KillAll stops every active DOTween tween, including tweens not started by this
            // panel.
            DOTween.KillAll();
            OtherEx.Clear();
        }

        #endregion

        #region 检测依据

        /// <summary>
        /// 最大检测角度，在这个角度范围内的视为合理的检测
        /// </summary>
        float angleOfCheck = 60;
        /// <summary>
        /// 分层检测值
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// 当前的检测层数
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// 最后检测的对象
        /// </summary>
        GameObject lastCheck;

        /// <summary>
        /// 初始化输入检测层
        /// </summary>
        void InitLayerChecks()
        {
            // Layers are created on demand by AddCheckTarget.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds each object to the given layer, skipping any already in it.
        /// </summary>
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// 检测层添加对象
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            // A layer's list is created the first time an object is added to it; the same object
            // may still appear in several layers.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var list = inputLayerChecks[layer];
            // Duplicates within one layer are ignored.
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除当前检测对象
        /// </summary>
        /// <param name="gameObject"></param>
        void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it only; the break also stops the
            // loop from scanning further layers.
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 获取最近可点击的判定
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distance is measured from lastCheck, not from the parameter, and the lookup needs
            // SetDefaultInputObject to have set currentLayer and lastCheck first. The result is
            // the closest other target in the layer by squared distance, or null if the layer
            // holds only lastCheck.
            var checkTargets = inputLayerChecks[currentLayer];
            float minDistance = float.MaxValue;
            GameObject minCheckTarget = null;

            foreach (var g in checkTargets)
            {
                if (g != lastCheck)
                {
                    Vector3 v = g.transform.position - lastCheck.transform.position;
                    float dist = Vector3.SqrMagnitude(v);
                    if (dist < minDistance)
                    {
                        minDistance = dist;
                        minCheckTarget = g;
                    }
                }
            }
            return minCheckTarget;
        }

        /// <summary>
        /// 设置一个默认的输入对象
        /// </summary>
        /// <param name="g"></param>
        void SetDefaultInputObject(GameObject g)
        {
            //根据对象找到对应的层,并设置为默认判定
            foreach (var layer in inputLayerChecks.Keys)
            {
                // The first layer containing the object becomes current; if no layer contains it,
                // currentLayer and lastCheck keep their old values.
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }

            //设置最近选择对象
            currentChoiceTarget = g;
        }

        /// <summary>
        /// 获取最近的几个可能的目标并且设置为当前的选择对象
        /// 并且移除前一个目标，因为已经选中过了
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Moves the selection to the nearest other target and highlights it, then removes the
            // previous object from its layer. If no other target exists, the highlight receives
            // null.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            lastCheck = currentChoiceTarget;

            // cursor
            HightLightTarget(lastCheck);
            RemoveCheckTarget(gameObject);
            return currentChoiceTarget;
        }

        /// <summary>
        /// 获取下一个输入对象
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var checkTargets = inputLayerChecks[currentLayer];
            // 60° gives cos 0.5, so only targets within 60° of the input direction are considered.
            // With lastCheck at the origin and input to the right, a target at (1,1) has cos 0.707
            // and qualifies, while one at (0,1) has cos 0 and is skipped.
            float cosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject minCheckTarget = null;

            foreach (var g in checkTargets)
            {
                if (g != lastCheck)
                {
                    //计算两点方向
                    Vector3 v = g.transform.position - lastCheck.transform.position;
                    Vector3 normalize_v = Vector3.Normalize(v);

                    // 利用夹角的远近来比较大小
                    float cos_ = Vector3.Dot(normalize_v, inputDirection);

                    // 角度小于设置的检测阈值视为合理的选项
                    if (cos_ > cosAngle)
                    {
                        // Squared distance is enough for comparing which target is nearer.
                        float dist = Vector3.SqrMagnitude(v);
                        // 如果间距小，视为更合理的选项
                        if (dist < minDistance)
                        {
                            minDistance = dist;
                            minCheckTarget = g;
                        }
                    }
                }
            }

            // With no target inside the cone, lastCheck is returned unchanged, so the selection
            // stays put.
            if (minCheckTarget != null)
            {
                lastCheck = minCheckTarget;
            }

            return lastCheck;
        }

        #endregion

        /// <summary>
        /// Deactivates every object in the list.
        /// </summary>
        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the standard SkeletonGraphic shader to each object's spine material.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
    }
}
