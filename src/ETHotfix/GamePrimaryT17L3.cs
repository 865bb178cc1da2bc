/*
 * Runs a three-level puzzle on a 3×3 grid of doors. Each level opens the doors, empties some at
 * random (four, then two, then none) and queues the rest in shuffled order as targets. For each
 * target the panel plays two clips, one naming a neighbouring cell's colour and one naming a
 * direction, and replays them every 5 s. The player then moves a single cursor with the arrow
 * keys, or clicks a door, and confirms. A correct pick fires a laser and removes the target; a
 * wrong one costs one of three health icons, and NextGame then sends control to RestartGame, which
 * repeats the same target or, at zero health, restarts the level. Sequencing rests on DelayDo
 * timers and Spine completion callbacks, with gameLayer, health, activeDirens and currentDiren_men
 * as shared state; in PK mode one level chosen by pkRound is played and its result is handed to
 * PkQuestionMgr.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Solraro;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;
using Object = UnityEngine.Object;
namespace ETHotfix
{
    public class GamePrimaryT17L3 : GameBasePanel
    {

        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1, ox_spine;
        /// <summary>
        /// Scene references bound in the inspector; men1..men9 are the nine doors in grid order,
        /// and the per-door spine animations (jiguangN, gongjiN) are picked by which of these a
        /// door is.
        /// </summary>
        public GameObject bg, men, men1, men2, men3, men4, men5, men6, men7, men8, men9, jiguang_spine, sancha_spine, shushu, shushu_spine, shushubianshen_spine, anxin, anxin1_spine, anxin2_spine, anxin3_spine, texiao, texiao1, texiao2, spinPortalPurple, portalGlow, portalDust, portalLight, SwordSpinBlue, spineLinger, glow, sparks, fireworkPurle, flash;
        public SkeletonDataAsset hongseMen, chengseMen, huangseMen, lvseMen, lanseMen, ziseMen, huiseMen, heseMen, fenseMen;
        Canvas canvas;
        Stopwatch stopwatch = new Stopwatch();

        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT17L3");
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT17L3");
        }
        /// <summary>
        /// Walks up from the parent until a transform carrying a Canvas is found and caches it;
        /// some ancestor must have a Canvas, since the loop has no other exit.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                var trans = gameObject.transform.parent;
                while (true)
                {
                    if (trans.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    trans = trans.transform.parent;
                }
                canvas = trans.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }
        private void FullScreenTarget(GameObject g)
        {
            var gRect = g.GetComponent<RectTransform>();
            // Divides by the canvas scale so the rect fills the screen in canvas units: a
            // 1920×1080 screen at scaleFactor 2 gives a sizeDelta of 960×540.
            gRect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Current level, 1 to 3. Outside PK mode NextGame increments it, so it starts at 0 and
        /// reaching 4 means every level is done; in PK mode NextGame assigns it directly from
        /// pkRound.
        /// </summary>
        int gameLayer;

        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome of the single PK level, written by OnAnswerCorrect or OnAnswerError and read by
        /// the second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set by a wrong answer outside PK mode; the next NextGame sees it and goes to RestartGame
        /// instead of advancing to another level.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip arms the idle-hint timer, doTip records that the hint has already fired, and
        /// tipCurrentTime counts seconds since arming; Update advances them, PauseTip and ReTip
        /// reset them.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// False until NextGame starts the PK level; the following NextGame then reports the result
        /// instead of starting another level.
        /// </summary>
        bool playedPK;

        public GameObject xuetiao;
        /// <summary>
        /// Tells DoGameProgress to keep currentDiren_men rather than dequeue the next target;
        /// RestartGame sets it and DoGameProgress clears it on use.
        /// </summary>
        private bool reanswerGame;

        /// <summary>
        /// Holds the doors in order men1..men9 after each InitGameNContext, so index 4 is men5, the
        /// centre of the grid, used as the opening cursor position.
        /// </summary>
        List<GameObject> toShowList;
        GameObject currentChoiceTarget;
        private GameObject currentCursor;

        /// <summary>
        /// Remaining health, reset to 3 at each level start and lowered by one per wrong answer in
        /// GuaiwuGongjiWanjia, where it also indexes healthIcons.
        /// </summary>
        int health;

        private void AddClickEvent(GameObject g)
        {
            g.AddClickEvent().OnClick(() =>
            {
                // Clicks are dropped while paused, between answers (canChoice false) or during the
                // prologue.
                var flag = false;
                // 暂停
                if (isPause)
                {
                    flag = true;
                }
                // 无法选择
                if (!canChoice)
                {
                    flag = true;
                }
                // 开场白时不能选择
                if (isPrologue)
                {
                    flag = true;
                }
                if (flag)
                {
                    return;
                }

                // 按钮选择音效
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Both lastCheck and currentChoiceTarget move to the clicked door, so arrow-key
                // navigation continues from here and OnChoiceGame1 compares this door with the
                // target.
                lastCheck = g;
                currentChoiceTarget = g;
                HightLightTarget(g);
                // Locking choice at once stops a second click or Enter during the 0.2 s delay from
                // answering twice.
                SetCannotChoice();
                DelayDo(()=>{
                    OnChoiceGame1(g);
                },0.2f);
            });
        }

        /// <summary>
        /// Prepares materials and input, then starts the title sequence. InitLayerChecks must run
        /// before any check target is added, and isPKModel must be set before ShowTitle's delayed
        /// NextGame branches on it.
        /// </summary>
        protected override void Start()
        {
            #region 问题答案位的光效
            // Health icons stay hidden until a level's StartGame activates them with their
            // entrance animation.
            aixing1.SetActive(false);
            aixing2.SetActive(false);
            aixing3.SetActive(false);
            // Assigns shaders by name to each particle renderer; reading Renderer.material gives
            // each renderer its own material instance, so the change stays local to that renderer.
            spinPortalPurple.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            portalGlow.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            portalDust.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            SwordSpinBlue.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            spineLinger.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");

            glow.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            sparks.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");

            fireworkPurle.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            flash.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            // The marks for correct ("dui") and wrong ("cuo") get their own UI shaders;
            // OnAnswerCorrect and OnAnswerError later play Animator states of the same names on
            // ox_spine.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");

            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            #endregion

            // Every door gets its click handler once, at start; the handler itself ignores clicks
            // until canChoice is set.
            AddClickEvent(men1);
            AddClickEvent(men2);
            AddClickEvent(men3);
            AddClickEvent(men4);
            AddClickEvent(men5);
            AddClickEvent(men6);
            AddClickEvent(men7);
            AddClickEvent(men8);
            AddClickEvent(men9);
            // Transformation effects stay off until the first level's InitGameNContext switches
            // them on.
            texiao1.SetActive(false);
            texiao2.SetActive(false);
            base.Start();
            this.isPrologue = false;
            InitLayerChecks();

            //是否为PK模式
            isPKModel = IsPKMode();
            ShowTitle();

        }
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// True until the first InitGameNContext runs; it gates the protagonist's entrance tween
        /// and transformation sequence so they play only once per panel.
        /// </summary>
        bool isFirstGame = true;
        /// <summary>
        /// Shows the title for 4 s with background music and a name clip 0.1 s in, then swaps to
        /// the game content and calls NextGame to start the first level.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            //标题音乐播放
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
           
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT17L3");
            }, 0.1f);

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
        bool isGameStart;
        /// <summary>
        /// Single dispatcher, called after the title, after each finished level and after each
        /// wrong answer. A pending ReAnswer is handled before any level logic, so a wrong answer
        /// outside PK mode always retries rather than advancing.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            #region 中断重试方法 //PK模式之后
            // Resets the hint countdown without disarming it.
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
            #endregion
            if (isPKModel)
            {
                //PK模式时，隐藏掉血条
                xuetiao.transform.localPosition += new Vector3(0, 3000, 0);

                // First PK call plays the level picked by pkRound (1, 2, or any other value as
                // level 3); ReTip arms hints right away on this path.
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
                    // Second PK call: the level has ended, so the result goes to the PK manager
                    // and no level starts.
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
                // gameLayer becomes 1, 2, 3 in turn; the fourth increment falls through to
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
        /// Retry after a wrong answer. With health left the same target is asked again, because
        /// reanswerGame makes DoGameProgress keep currentDiren_men and continueGame leaves the
        /// cursor where it was. At zero health the doors close and, 2 s later, StartGameN restarts
        /// the whole level, refilling health and re-rolling the targets.
        /// </summary>
        public void RestartGame()
        {
            PauseTip();
            if (health > 0)
            {
                reanswerGame = true;
                ReAnswer = false;
                SetCanChoice();
                ReTip();
                AfterGameInit(gameLayer, true);
            }
            else
            {
                DoGameFadeOut();
                
                DelayDo(()=>{
                    if(gameLayer == 1){
                        StartGame1();
                    }else if(gameLayer == 2)
                    {
                        StartGame2();
                    }else if (gameLayer == 3)
                    {
                        StartGame3();
                    }
                },2);
            }
        }
        private int currentLayer = -1;
        /// <summary>
        /// Moves the single cursor onto the given object and records it as currentChoiceTarget; the
        /// confirm sound plays only when playEffectChoice is true. The looping aim animation is
        /// restarted on each call.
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
            if(gameLayer == 3)
            {
            }
            currentCursor = cursor1;

            currentCursor.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "miaozhun", true);
            currentCursor.transform.position = defaultTarget.transform.position;
            currentChoiceTarget = defaultTarget;
        }
        /// <summary>
        /// Penalty for a wrong answer: drops one health icon, then chains spine completions, first
        /// the attacker animation for the target door, then the protagonist's hit animation, then
        /// either the failure animation followed by idle (health at zero) or straight back to idle.
        /// </summary>
        public void GuaiwuGongjiWanjia(GameObject men)
        {

            #region 血量图标消失

            // Decrement before indexing: from health 3 the icon at index 2 (aixing3) vanishes
            // first, then index 1, then 0; RestartGame restarts the level once health reaches 0,
            // refilling it to 3.
            health -= 1;
            healthIcons[health].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);

            #endregion

            #region 三叉怪物攻击
            // The attacker animation is chosen by which door holds the current target, gongji1 to
            // gongji9; an object that is none of the doors keeps gongji1.
            string animation = "gongji1";

            if (men == men1)
            {
                animation = "gongji1";
            }
            else if (men == men2)
            {
                animation = ("gongji2");
            }
            else if (men == men3)
            {
                animation = ("gongji3");
            }
            else if (men == men4)
            {
                animation = ("gongji4");
            }
            else if (men == men5)
            {
                animation = "gongji5";
            }
            else if (men == men6)
            {
                animation = "gongji6";
            }
            else if (men == men7)
            {
                animation = "gongji7";
            }
            else if (men == men8)
            {
                animation = "gongji8";
            }
            else if (men == men9)
            {
                animation = "gongji9";
            }

            sancha_spine.transform.localPosition = Vector3.zero;
            sancha_spine.SetActive(true);

            // Declared before assignment so the lambda can refer to itself; each callback is
            // attached to the TrackEntry returned by SetAnimation, so it belongs to that single
            // play.
            Spine.AnimationState.TrackEntryDelegate spineEvent = null;
            spineEvent = (v) =>
            {
                sancha_spine.SetActive(false);
                SetDefaultSpineAnimation(sancha_spine);

                Spine.AnimationState.TrackEntryDelegate spineEvent1 = null;
                spineEvent1 = (v1) =>
                {
                    var animationState = shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState;
                    animationState.Complete -= spineEvent1;
                    
                    // health was already decremented above, so zero here means this hit took the
                    // last icon.
                    if(health <= 0)
                    {
                        Spine.AnimationState.TrackEntryDelegate spineEvent2 = null;
                        spineEvent2 = (v2)=>{
                            animationState.Complete-= spineEvent2;
                            animationState.SetAnimation(0, "beimian_daiji", true);
                        };
                        SingletonMono<SoundMgr>.Instance.PlayClip("T17L3Touyun");
                        animationState.SetAnimation(0, "beimian_shibai", false).Complete += 
                        spineEvent2;
                    }else
                    {
                        animationState.SetAnimation(0, "beimian_daiji", true);                        
                    }
                };
                
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L3ShushuShoushang");
                shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_beigongji", false).Complete += 
                spineEvent1;
            };

            sancha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animation, false).Complete +=
            spineEvent;

            #endregion

        }
        /// <summary>
        /// 发射激光
        /// </summary>
        public void FasheJiguang()
        {
            string animation = "jiguang1";

            if (currentChoiceTarget == men1)
            {
                animation = "jiguang1";
            }
            else if (currentChoiceTarget == men2)
            {
                animation = ("jiguang2");
            }
            else if (currentChoiceTarget == men3)
            {
                animation = ("jiguang3");
            }
            else if (currentChoiceTarget == men4)
            {
                animation = ("jiguang4");
            }
            else if (currentChoiceTarget == men5)
            {
                animation = "jiguang5";
            }
            else if (currentChoiceTarget == men6)
            {
                animation = "jiguang6";
            }
            else if (currentChoiceTarget == men7)
            {
                animation = "jiguang7";
            }
            else if (currentChoiceTarget == men8)
            {
                animation = "jiguang8";
            }
            else if (currentChoiceTarget == men9)
            {
                animation = "jiguang9";
            }

            // Returned to the local origin before being shown, so every shot starts from the same
            // place.
            jiguang_spine.transform.localPosition = Vector3.zero;
            jiguang_spine.SetActive(true);

            Spine.AnimationState.TrackEntryDelegate spineEvent = null;
            spineEvent = (v) =>
            {
                jiguang_spine.SetActive(false);
                SetDefaultSpineAnimation(jiguang_spine);

            };
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L3Jiguangbo");
            jiguang_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animation, false).Complete +=
            spineEvent;
        }

        /// <summary>
        /// Stops both hint clips and the periodic replay: destroying introduce2Player removes the
        /// DelayPlayer that Update created for the pending second clip, and clearing isReIntroduce
        /// keeps Update from scheduling more.
        /// </summary>
        void StopReplaySound()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            if (introduce2Player != null)
            {

                UnityEngine.Object.Destroy(introduce2Player);
            }
            SingletonMono<SoundMgr>.Instance.StopClip(introduceString2);
            isReIntroduce = false;
            reIntroduceTime = 0;
        }

        /// <summary>
        /// Last DelayPlayer created by Update's replay, kept so StopReplaySound can destroy it.
        /// </summary>
        Solraro.DelayPlayer introduce2Player;

        DG.Tweening.Tweener replaySound1;
        DG.Tweening.Tweener replaySound2;

        /// <summary>
        /// isPrologue blocks clicks and Update's game logic; isReIntroduce enables the 5 s replay
        /// of the two hint clips, timed by reIntroduceTime.
        /// </summary>
        bool isPrologue;
        bool isReIntroduce;
        float reIntroduceTime;

        /// <summary>
        /// Selects the question. Normally the head of the shuffled activeDirens becomes
        /// currentDiren_men and is removed, so activeDirens.Count is the number of questions still
        /// to come; on a retry the same door is kept. A fresh hint is then built and played, clip
        /// one at once and clip two 1.7 s later, after which periodic replay is enabled.
        /// </summary>
        public void DoGameProgress()
        {
            if (reanswerGame == false)
            {
                currentDiren_men = activeDirens[0];
                activeDirens.RemoveAt(0);
            }
            else
            {
                reanswerGame = false;
            }

            // Runs on retries too, and the neighbour is drawn at random each time, so a retried
            // question may be hinted from a different neighbour.
            GetCurrentMenInformation(currentDiren_men, out introduceString, out introduceString2);
            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(introduceString2);
                isReIntroduce = true;
            }, 1.7f);

        }
        /// <summary>
        /// Starts one question: picks the target and plays its hint, arms the hint timer, places
        /// the cursor, then unlocks input. The parameter shadows the field. A fresh level
        /// (continueGame false) puts the cursor on toShowList[4], the centre door; continuing keeps
        /// it on currentChoiceTarget. A layer outside 1..3 skips cursor placement but still enables
        /// choice.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            reIntroduceTime = 0;
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[4]);
                    HightLightTarget(toShowList[4]);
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
                    SetDefaultInputObject(toShowList[4]);
                    HightLightTarget(toShowList[4]);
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
                    SetDefaultInputObject(toShowList[4]);
                    HightLightTarget(toShowList[4]);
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
        /// Doors whose target is still to be asked, in shuffled order; InitGameNContext fills it
        /// and DoGameProgress consumes it. It holds door objects (menN), which are the keys of
        /// men_diren_maps.
        /// </summary>
        List<GameObject> activeDirens;

        /// <summary>
        /// Direction words for hints. Each value names where the target lies relative to the
        /// neighbour whose colour is spoken: the neighbour at id - 1 sits to the left in the grid,
        /// so the target lies to its right.
        /// </summary>
        private enum Direction2
        {
            right, left, up, down
        }

        /// <summary>
        /// Shuffles the objects' places: records each current position, draws the objects in random
        /// order into toShowList, then gives the i-th drawn object the i-th recorded position. The
        /// list passed in is emptied by the draw. For A, B, C drawn as C, A, B, C moves to A's old
        /// spot, A to B's and B to C's.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positions = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                positions.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; i > 0; i--, j--,j++)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }

        }

        private void prologue()
        {

        }
        public void AixingChuxian()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L3AixingChuxian");
        }

        /// <summary>
        /// Builds the two-part hint for a target door: looks up its baozi and that baozi's id 1..9,
        /// gathers every in-grid neighbour id with the direction from that neighbour to the target,
        /// picks one at random, and returns the neighbour's colour clip and the direction clip.
        /// Neighbours are chosen by id even when that cell's baozi is hidden.
        /// </summary>
        public void GetCurrentMenInformation(GameObject men,out string audio1,out string audio2)
        {
            var baozi = men_diren_maps[men];
            var selfID = diren_id_maps[baozi];

            Debug.Log("selfID:"+ selfID);
            List<int> ids = new List<int>();
            List<Direction2> dirs = new List<Direction2>();

            // 1 2 3
            // 4 5 6
            // 7 8 9

            if(selfID %3 != 1)
            {
                // Column tests use id % 3, where 1 is the left column and 0 the right; row tests
                // use id > 3 and id < 7. For id 5 all four neighbours qualify (4 right, 6 left, 2
                // down, 8 up); for id 1 only 2 (left) and 4 (up) do.
                ids.Add(selfID - 1);
                dirs.Add(Direction2.right);
            }
            if (selfID % 3 != 0)
            {
                ids.Add(selfID + 1);
                dirs.Add(Direction2.left);
            }
            if (selfID > 3 )
            {
                ids.Add(selfID - 3);
                dirs.Add(Direction2.down);
            }

            if (selfID < 7 )
            {
                ids.Add(selfID + 3);
                dirs.Add(Direction2.up);
            }

            // Random.Range with int bounds excludes the maximum, so index covers 0..Count-1; Count
            // is at least 2 for any id 1..9.
            var index = UnityEngine.Random.Range(0, ids.Count);
            audio1 = GetColorById(ids[index]);
            audio2 = dirAudios[dirs[index]];
        }
        
        /// <summary>
        /// Door to the baozi behind it, rebuilt by InitGlobalContext for each level; emptied doors
        /// keep their key with a null value, so lookups still succeed and OnChoiceGame1 checks for
        /// null.
        /// </summary>
        Dictionary<GameObject, GameObject> men_diren_maps;
        Dictionary<Direction2, string> dirAudios;

        public GameObject baozi1;
        public GameObject baozi2;
        public GameObject baozi3;
        public GameObject baozi4;
        public GameObject baozi5;
        public GameObject baozi6;
        public GameObject baozi7;
        public GameObject baozi8;
        public GameObject baozi9;
        Dictionary<GameObject, string> audio2_diren_position;

        /// <summary>
        /// Maps a grid id to its colour clip name; ids 1 to 8 have their own branches and every
        /// other value, 9 included, gets the final one.
        /// </summary>
        public string GetColorById(int id)
        {
            if(id == 1)
            {
                return "T17L3Hongse";
            }else if (id == 2)
            {
                return "T17L3Chengse";

            }else if (id == 3)
            {
                return "T17L3Huangse";
            }else if (id == 4)
            {
                return "T17L3Lvse";
            }else if (id == 5)
            {
                return "T17L3Lanse";
            }else if (id == 6)
            {
                return "T17L3Zise";
            }else if (id == 7)
            {
                return "T17L3Huise";
            }else if (id == 8)
            {
                return "T17L3Hese";
            }
            else
                {
                return "T17L3Fense";
            }

        }
        /// <summary>
        /// Baozi-to-id and id-to-baozi lookups; ids follow the grid order sketched in
        /// GetCurrentMenInformation.
        /// </summary>
        Dictionary<GameObject, int> diren_id_maps;
        Dictionary<int, GameObject> id_diren_maps;
        /// <summary>
        /// Recreates both id maps from scratch, so the Add calls never meet an existing key, and
        /// reactivates all nine baozi that a previous level hid.
        /// </summary>
        public void InitBaseData()
        {
            diren_id_maps = new Dictionary<GameObject, int>();
            id_diren_maps = new Dictionary<int, GameObject>();
            this.isReIntroduce = false;
            baozi1.SetActive(true);
            diren_id_maps.Add(baozi1, 1);
            id_diren_maps.Add(1, baozi1);
            baozi2.SetActive(true);
            diren_id_maps.Add(baozi2, 2);
            id_diren_maps.Add(2, baozi2);
            baozi3.SetActive(true);
            diren_id_maps.Add(baozi3, 3);
            id_diren_maps.Add(3, baozi3);
            baozi4.SetActive(true);
            diren_id_maps.Add(baozi4, 4);
            id_diren_maps.Add(4, baozi4);
            baozi5.SetActive(true);
            diren_id_maps.Add(baozi5, 5);
            id_diren_maps.Add(5, baozi5);
            baozi6.SetActive(true);
            diren_id_maps.Add(baozi6, 6);
            id_diren_maps.Add(6, baozi6);
            baozi7.SetActive(true);
            diren_id_maps.Add(baozi7, 7);
            id_diren_maps.Add(7, baozi7);
            baozi8.SetActive(true);
            diren_id_maps.Add(baozi8, 8);
            id_diren_maps.Add(8, baozi8);
            baozi9.SetActive(true);
            diren_id_maps.Add(baozi9, 9);
            id_diren_maps.Add(9, baozi9);
        }
        List<GameObject> healthIcons;
        public GameObject aixing1, aixing2, aixing3;
        /// <summary>
        /// Level 1 start: fresh ids and all baozi, three health icons replaying their entrance,
        /// health 3, hints off and the intro clip. On the very first level the protagonist tweens
        /// to its local origin over 1 s; InitGame1Context follows 3 s after the outer delay.
        /// </summary>
        public void StartGame1()
        {
            InitBaseData();
            AixingChuxian();
            healthIcons = new List<GameObject>() { aixing1, aixing2, aixing3 };
            for (int i = 0; i < healthIcons.Count; i++)
            {

                healthIcons[i].SetActive(true);
                healthIcons[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            health = 3;
            this.isReIntroduce = false;
            PauseTip();
            #region 开场白
            PlaySoundDetal();
            float f = 0;
            if (isFirstGame)
            {
                f = 0;
            }
            else
            {
                f = 0;
            }
            DelayDo(() =>
            {
                float q = 0;
                if (isFirstGame)
                {
                    q = 1;
                    shushu_spine.SetActive(true);
                    PlaySoundShushuEnter();
                    shushu_spine.transform.DOLocalMove(new Vector3(0, 0, 0), q).SetEase(Ease.OutSine);
                    shushu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);

                }
                float u;
                if (isFirstGame)
                {
                    u = 3;
                }
                else
                {
                    u = 0;
                }

                DelayDo(() =>
                {
                    InitGame1Context();
                }, 3);
            }, f);
            #endregion
        }
        public void PlaySoundRenwuBianShen()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L3RenwuGuangxiaoBianshen");
        }
        #region 第一关
        /// <summary>
        /// Sets up level 1 with five targets: opens all doors, empties four at random and shuffles
        /// the rest into activeDirens. All nine doors stay navigable on layer 1, emptied ones
        /// included, so choosing an empty door is simply a wrong answer.
        /// </summary>
        public void InitGame1Context()
        {
            InitGlobalContext();
            var choiceList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 };
            PlaySoundMenKaiGuan();
            foreach (var item in choiceList)
            {
                var doorAnimator = item.transform.Find("m").GetComponent<SkeletonGraphic>();
                doorAnimator.AnimationState.SetAnimation(0, "kaimen", false);
            }

            // Each pass removes the drawn door from choiceList, so the four emptied doors are
            // distinct and choiceList ends with 9 - 4 = 5 doors.
            var leftCount = 4;
            for (int i = 0; i < leftCount; i++)
            {
                var index = UnityEngine.Random.Range(0, choiceList.Count);
                var men = choiceList[index];
                choiceList.RemoveAt(index);
                var baozi = men_diren_maps[men];
                baozi.SetActive(false);
                // Kept in the map as null so OnChoiceGame1 can still look the door up.
                men_diren_maps[men] = null;
            }

            activeDirens = new List<GameObject>();

            foreach (var diren in choiceList)
            {
                activeDirens.Add(diren);

            }

            // Shuffles with activeDirens.Count random swaps; q1 may equal q2, which leaves the
            // list unchanged for that pass.
            for (int i = 0; i < activeDirens.Count; i++)
            {
                int q1 = UnityEngine.Random.Range(0, activeDirens.Count);
                int q2 = UnityEngine.Random.Range(0, activeDirens.Count);
                var temp = activeDirens[q1];
                activeDirens[q1] = activeDirens[q2];
                activeDirens[q2] = temp;
            }
            InitLayerChecks();
            toShowList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9};
            

            // Everything goes on layer 1, which SetDefaultInputObject then makes currentLayer for
            // keyboard navigation.
            AddCheckTargets(new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9}, 1);
            // First level played on this panel: show the effects and swap the walking figure for
            // the transformed one, showing its front idle for 1 s before its back idle. Later
            // levels only detach the previous win callback and go straight to back idle.
            if (isFirstGame)
            {
                PlaySoundRenwuBianShen();
                isFirstGame = false;
                texiao1.SetActive(true);
                texiao2.SetActive(true);
                texiao.SetActive(true);
                DelayDo(() =>
                {
                    shushu_spine.SetActive(false);
                    shushubianshen_spine.transform.localPosition = new Vector3(0,0,0);
                    DelayDo(()=>{
                        texiao.SetActive(false);
                    },0.5f);
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengmian_daiji", true);//正面待机
                    DelayDo(() => {
                        shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);//背面待机
                    }, 1);
                }, 1f);

            }
            else
            {
                if (globalSpineEvent != null)
                {
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= globalSpineEvent;
                }
                shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);

            }

            // The first question starts 2 s after the doors open.
            DelayDo(() =>
            {
                AfterGameInit(1,false);
            }, 2f);

        }
        #endregion

        #region 第二关
        /// <summary>
        /// Same start sequence as StartGame1 for level 2, ending in InitGame2Context.
        /// </summary>
        public void StartGame2()
        {
            health = 3;
            InitBaseData();
            isReIntroduce = false;
            #region 全部重生代码
            baozi1.SetActive(true);
            baozi2.SetActive(true);
            baozi3.SetActive(true);
            baozi4.SetActive(true);
            baozi5.SetActive(true);
            baozi6.SetActive(true);
            baozi7.SetActive(true);
            baozi8.SetActive(true);
            baozi9.SetActive(true);

            AixingChuxian();
            healthIcons = new List<GameObject>() { aixing1, aixing2, aixing3 };
            for (int i = 0; i < healthIcons.Count; i++)
            {
                healthIcons[i].SetActive(true);
                healthIcons[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }

            #endregion

            #region 针对第二关开场白中形象的代码
            this.isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float t = 0;
            if (isFirstGame)
            {
                t = 0;
            }
            else
            {
                t = 0;
            }
            DelayDo(() =>
            {
                float xu = 0;
                if (isFirstGame)
                {
                    xu = 1;
                    shushu_spine.SetActive(true);
                    PlaySoundShushuEnter();
                    shushu_spine.transform.DOLocalMove(new Vector3(0, 0, 0), xu).SetEase(Ease.OutSine);
                    shushu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                float nnn;
                if (isFirstGame)
                {
                    nnn = 3;
                }
                else
                {
                    nnn = 0;
                }
                var f2 = 0f;

                DelayDo(() =>
                {
                    InitGame2Context();
                }, 3);
            }, t);
            #endregion
        }
        public void PlaySoundShushuEnter()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L3ZhujueChuchang");
        }
        /// <summary>
        /// Rebuilds dirAudios and the door-to-baozi map for a level and puts every baozi into its
        /// looping idle animation. It must run before the random emptying in InitGameNContext,
        /// which writes nulls into this map.
        /// </summary>
        public void InitGlobalContext()
        {
            dirAudios = new Dictionary<Direction2, string>();
            dirAudios.Add(Direction2.up, "T17L3Shangfang");
            dirAudios.Add(Direction2.down, "T17L3Xiafang");
            dirAudios.Add(Direction2.left, "T17L3Zuobian");
            dirAudios.Add(Direction2.right, "T17L3Youbian");
            men_diren_maps = new Dictionary<GameObject, GameObject>();

            baozi1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men1, baozi1);
            baozi2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men2, baozi2);
            baozi3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men3, baozi3);
            baozi4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men4, baozi4);
            baozi5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men5, baozi5);
            baozi6.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men6, baozi6);
            baozi7.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men7, baozi7);
            baozi8.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men8, baozi8);
            baozi9.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            men_diren_maps.Add(men9, baozi9);
        }
        /// <summary>
        /// Same as InitGame1Context with two doors emptied, leaving seven targets.
        /// </summary>
        public void InitGame2Context()
        {
            InitGlobalContext();
            var choiceList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 };
            PlaySoundMenKaiGuan();
            foreach (var item in choiceList)
            {
                var doorAnimator = item.transform.Find("m").GetComponent<SkeletonGraphic>();
                doorAnimator.AnimationState.SetAnimation(0, "kaimen", false);
            }

            var leftCount = 2;
            for (int i = 0; i < leftCount; i++)
            {
                var index = UnityEngine.Random.Range(0, choiceList.Count);
                var men = choiceList[index];
                choiceList.RemoveAt(index);
                var baozi = men_diren_maps[men];
                baozi.SetActive(false);

                men_diren_maps[men] = null;
            }

            activeDirens = new List<GameObject>();

            foreach (var diren in choiceList)
            {
                activeDirens.Add(diren);

            }

            for (int i = 0; i < activeDirens.Count; i++)
            {
                int q1 = UnityEngine.Random.Range(0, activeDirens.Count);
                int q2 = UnityEngine.Random.Range(0, activeDirens.Count);
                var temp = activeDirens[q1];
                activeDirens[q1] = activeDirens[q2];
                activeDirens[q2] = temp;
            }
            InitLayerChecks();
            toShowList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 };
            

            AddCheckTargets(new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 }, 1);
            if (isFirstGame)
            {
                PlaySoundRenwuBianShen();
                isFirstGame = false;
                texiao1.SetActive(true);
                texiao2.SetActive(true);
                texiao.SetActive(true);
                DelayDo(() =>
                {
                    shushu_spine.SetActive(false);
                    shushubianshen_spine.transform.localPosition = new Vector3(0, 0, 0);
                    DelayDo(()=>{
                        texiao.SetActive(false);
                    },0.5f);
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengmian_daiji", true);
                    DelayDo(() => {
                        shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);
                    }, 1);
                }, 1f);
            }
            else
            {
                if (globalSpineEvent != null)
                {
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= globalSpineEvent;
                }
                shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);

            }

            DelayDo(() =>
            {
                AfterGameInit(2,false);
            }, 2f);
        }
        #endregion

        #region 第三关
        /// <summary>
        /// Level 3 start, the same sequence as the other levels, ending in InitGame3Context.
        /// </summary>
        public void StartGame3()
        {
            InitBaseData();
            this.isReIntroduce = false;

            #region 全部重生代码

            baozi1.SetActive(true);
            baozi2.SetActive(true);
            baozi3.SetActive(true);
            baozi4.SetActive(true);
            baozi5.SetActive(true);
            baozi6.SetActive(true);
            baozi7.SetActive(true);
            baozi8.SetActive(true);
            baozi9.SetActive(true);

            AixingChuxian();
            healthIcons = new List<GameObject>() { aixing1, aixing2, aixing3 };
            for (int i = 0; i < healthIcons.Count; i++)
            {
                healthIcons[i].SetActive(true);
                healthIcons[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            health = 3;
            #endregion

            #region 针对第三关开场白中形象的代码
            this.isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float t = 0;
            if (isFirstGame)
            {
                t = 0;
            }
            else
            {
                t = 0;
            }
            DelayDo(() =>
            {
                float xu = 0;
                if (isFirstGame)
                {
                    xu = 1;
                    shushu_spine.SetActive(true);
                    PlaySoundShushuEnter();
                    shushu_spine.transform.DOLocalMove(new Vector3(0, 0, 0), xu).SetEase(Ease.OutSine);
                    shushu_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                float nnn;
                if (isFirstGame)
                {
                    nnn = 3;
                }
                else
                {
                    nnn = 0;
                }
                var f2 = 0f;

                DelayDo(() =>
                {
                    InitGame3Context();
                }, 3);
            }, t);
            #endregion
        }
        /// <summary>
        /// Same as InitGame1Context with no door emptied: leftCount 0 skips the loop, so all nine
        /// doors are targets.
        /// </summary>
        public void InitGame3Context()
        {
            InitGlobalContext();
            var choiceList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 };
            PlaySoundMenKaiGuan();
            foreach (var item in choiceList)
            {
                var doorAnimator = item.transform.Find("m").GetComponent<SkeletonGraphic>();
                doorAnimator.AnimationState.SetAnimation(0, "kaimen", false);
            }

            var leftCount = 0;
            for (int i = 0; i < leftCount; i++)
            {
                var index = UnityEngine.Random.Range(0, choiceList.Count);
                var men = choiceList[index];
                choiceList.RemoveAt(index);
                var baozi = men_diren_maps[men];
                baozi.SetActive(false);

                men_diren_maps[men] = null;
            }

            activeDirens = new List<GameObject>();

            foreach (var diren in choiceList)
            {
                activeDirens.Add(diren);

            }

            for (int i = 0; i < activeDirens.Count; i++)
            {
                int q1 = UnityEngine.Random.Range(0, activeDirens.Count);
                int q2 = UnityEngine.Random.Range(0, activeDirens.Count);
                var temp = activeDirens[q1];
                activeDirens[q1] = activeDirens[q2];
                activeDirens[q2] = temp;
            }
            InitLayerChecks();
            toShowList = new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 };


            AddCheckTargets(new List<GameObject>() { men1, men2, men3, men4, men5, men6, men7, men8, men9 }, 1);

            if (isFirstGame)
            {
                isFirstGame = false;
                PlaySoundRenwuBianShen();
                texiao1.SetActive(true);
                texiao2.SetActive(true);
                texiao.SetActive(true);
                DelayDo(() =>
                {
                    shushu_spine.SetActive(false);
                    shushubianshen_spine.transform.localPosition = new Vector3(0, 0, 0);
                    DelayDo(()=>{
                        texiao.SetActive(false);
                    },0.5f);
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengmian_daiji", true);//正面待机
                    DelayDo(() => {
                        shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);//背面待机
                    }, 1);
                }, 1f);

            }
            else
            {
                if (globalSpineEvent != null)
                {
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= globalSpineEvent;
                }
                shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian_daiji", true);

            }

            DelayDo(() =>
            {

                AfterGameInit(3,false);
            }, 2f);
        }
        #endregion

        /// <summary>
        /// Callback from the level-complete cheer, kept in a field so the next level's setup can
        /// detach it before resetting the idle animation.
        /// </summary>
        Spine.AnimationState.TrackEntryDelegate globalSpineEvent;

        /// <summary>
        /// canChoice gates both clicks and keyboard input. pkRound defaults to 1 and is overwritten
        /// in IsPKMode for PK play.
        /// </summary>
        bool canChoice = false;
        int pkRound = 1;
        bool isPKModel = false;

        /// <summary>
        /// Per-frame driver: hides the cursor while paused and restores it afterwards, runs the
        /// hint replay, reads arrow and Enter input when choice is open, and fires the idle hint.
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
            // Re-showing the cursor after a pause restarts its aim loop on the reactivated object.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "miaozhun", true);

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
                    // Subtracting 5 instead of zeroing keeps the overshoot: at 5.02 s it drops to
                    // 0.02, so replays stay 5 s apart. The second clip again follows 1.7 s later.
                    if (reIntroduceTime > 5)
                    {
                        reIntroduceTime -= 5;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                        introduce2Player = DelayDo(() =>
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString2);

                        }, 1.7f);
                    }
                }
            }

            if (canChoice)
            {
                // Arrows pressed in the same frame add up: Up with Right gives (1,1,0), which
                // GetNextInputObject normalises to a diagonal; opposite arrows cancel to zero and
                // are ignored.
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
                    // GetNextInputObject returns lastCheck when nothing lies in that direction, so
                    // the cursor stays put while the select sound still plays.
                    var next = GetNextInputObject(inputDirection);
                    
                    currentChoiceTarget = next;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(next);
                }
                // Enter answers with the highlighted door at once, without the 0.2 s delay of the
                // click path; all three layers use the same handler.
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
                        OnChoiceGame1(currentChoiceTarget);

                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame1(currentChoiceTarget);

                    }
                }
            }
            // The hint fires once after tipMaxTime (10 s) without an answer, when the inherited
            // isTips allows it; doTip stops repeats until PauseTip or ReTip clears it.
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
        /// Disarms the hint timer and clears any visible hint.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }
        /// <summary>
        /// Restarts the hint countdown from zero and arms it.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }
        float tipMaxTime = 10;
        string introduceString2 = string.Empty;
        bool playPrologue = true;
        string introduceString = string.Empty;
        /// <summary>
        /// Setting currentCursor to null also stops Update from re-showing the cursor after a
        /// pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Judges an answer. The comparison uses currentChoiceTarget, which both input paths set to
        /// the chosen door beforehand. direnChoice is the baozi behind the chosen door, or null if
        /// that door was emptied; direnTarget is the baozi behind the target, which always comes
        /// from a door that was not emptied.
        /// </summary>
        public void OnChoiceGame1(GameObject choiceMen)
        {
            StopReplaySound();
            SetCannotChoice();

            var direnChoice = men_diren_maps[choiceMen];
            var direnTarget = men_diren_maps[currentDiren_men];

            // Correct: the laser fires at once, and 0.5 s later the baozi plays its hit animation;
            // when that completes the baozi is hidden and OnAnswerCorrect advances.
            if (currentChoiceTarget == currentDiren_men)
            {
                DelayDo(() =>
                {
                    Spine.AnimationState.TrackEntryDelegate spineEvent = null;
                    spineEvent = (v) =>
                    {
                        direnChoice.SetActive(false);
                        SetDefaultSpineAnimation(direnChoice);
                        OnAnswerCorrect();
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L3Dianji");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L3ShibingCanjiao");
                    direnChoice.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beidian", false).Complete += spineEvent;

                }, 0.5f);
                FasheJiguang();

            }
            else
            {
                // Wrong: a baozi behind the chosen door raises its shield and is reset after 2 s;
                // an empty door shows nothing.
                if (direnChoice != null)
                {
                    #region 诡物盾牌防御
                    DelayDo(() =>
                    {
                        SetDefaultSpineAnimation(direnChoice);
                    }, 2f);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L3Baohudun");
                    direnChoice.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dunpai", false);
                    #endregion
                }
                #region 士兵收到攻击飞晃
                SingletonMono<SoundMgr>.Instance.PlayClip("T17L3FeibiaoGongjiBaozha");

                // The real target reveals itself with its attack animation.
                direnTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false);

                #endregion
                #region 三叉怪物攻击玩家
                // 0.2 s later the laser (aimed at the chosen door) and the counter-attack run;
                // GuaiwuGongjiWanjia lowers health here, so RestartGame sees the updated value
                // when OnAnswerError's NextGame reaches it.
                DelayDo(() =>
                {
                    FasheJiguang();
                    GuaiwuGongjiWanjia(currentDiren_men);

                }, 0.2f);
                #endregion


                // The target's animation is reset and the miss is judged 2 s after the choice,
                // once the attack animations have played.
                DelayDo(() =>
                {
                    SetDefaultSpineAnimation(direnTarget);
                    OnAnswerError();
                }, 2f);


            }
        }
        /// <summary>
        /// Advances after a hit. In PK mode, clearing the last target ends the level at once with a
        /// win. Otherwise, while targets remain the next question starts 0.5 s later with the
        /// cursor left in place; after the last target the correct mark shows at 1 s, the cheer
        /// plays at 2.5 s and NextGame runs at 3.5 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();

            if (isPKModel)
            {
                if (activeDirens.Count == 0)
                {
                    PKResult = true;
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                    DelayDo(() =>
                    {
                        NextGame();
                    }, 2f);
                    return;
                }
            }
            // Counts the correct answer; ReAnswer is cleared so the next NextGame advances.
            currectCount++;
            ReAnswer = false;

            if (activeDirens.Count > 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                DelayDo(() =>
                {
                    // continueGame true keeps the cursor on the door just chosen, while
                    // reanswerGame is false, so DoGameProgress dequeues the next target.
                    AfterGameInit(gameLayer,true);
                }, 0.5f);
            }
            else
            {
                float f = 1;
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");

                }, f);
                float u = 1.5f;

                DelayDo(() =>
                {
                    // Once the one-shot cheer completes, the figure switches to its looping front
                    // idle.
                    globalSpineEvent = (v) =>
                    {
                        shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= globalSpineEvent;
                        shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengmian_daiji", true);//正面待机
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T17L3RenwuShengliKaixin");
                    shushubianshen_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhengmian_huanhu", false).Complete += globalSpineEvent;

                    // Doors close only when another level follows (after layers 1 and 2) and only
                    // outside PK mode.
                    if (gameLayer + 1 <= 3)
                    {
                        if (!isPKModel)
                        {
                            DoGameFadeOut();
                        }
                    }
                    float fff = 1;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, fff);
                }, f + u);
            }
        }

        public void PlaySoundMenKaiGuan()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T17L3JixiemenKaiguan");
        }
        /// <summary>
        /// Plays the closing animation on all nine doors with the door sound; used before a level
        /// restart and between levels.
        /// </summary>
        public void DoGameFadeOut()
        {
            men1.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men2.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men3.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men4.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men5.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men6.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men7.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men8.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            men9.transform.Find("m").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanmen", false);
            PlaySoundMenKaiGuan();

        }
        /// <summary>
        /// Outside PK mode a miss counts as an error and sets ReAnswer, so the NextGame call 1 s
        /// later retries; in PK mode it records a loss, and NextGame after 2 s reports it.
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
            float q = 1;
            if(isPKModel)
            {
                q = 2;
            }
            DelayDo(() =>
            {

                NextGame();
            }, q);
        }

        /// <summary>
        /// Shows the hint by looping the daantixing animation on the target door's menkuang_spine
        /// child; each door needs that child.
        /// </summary>
        private void DoTipContent()
        {
            var t = currentDiren_men.transform.Find("menkuang_spine").gameObject;

            t.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);


            Debug.Log("do tip content");
        }
        /// <summary>
        /// Resets the same child to its setup pose; skipped before any target has been chosen.
        /// </summary>
        private void StopTipContent()
        {
            if (currentDiren_men != null)
            {
                var t = currentDiren_men.transform.Find("menkuang_spine").gameObject;
                SetDefaultSpineAnimation(t);
            }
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
        /// Puts a spine back in setup pose with no tracks, so the next SetAnimation starts clean;
        /// objects whose skeleton is not built yet are skipped.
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
        /// Only GamePlayModeEnum.Pk counts as PK, and only then is pkRound read from PkQuestionMgr;
        /// every other mode gives false.
        /// </summary>
        bool IsPKMode()
        {
            var mode = SingletonMono<DataMgr>.Instance.GamePlayMode;
            bool isPK = false;
            if (!isPK)
            {
                switch (mode)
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
            return true;

        }

        /// <summary>
        /// 针对会出现Unactive情况的物体。会导致位置信息返回不正确。
        /// </summary>
        /// <param name="g"></param>
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Remembers the first local position seen for each object, so later calls pass that
            // original position even if the object has moved; each call adds a new DelayPlayer to
            // g.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            var t = g.AddComponent<DelayPlayer>();
            t.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// 适合于目前没有移动的情况，简化判定。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Adds a new DelayPlayer to g on every call and hands it the action.
            var t = g.AddComponent<DelayPlayer>();
            t.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// All timing in this class goes through here: each call adds a fresh DelayPlayer component
        /// to the panel and returns it, so callers such as Update can keep a handle and destroy it.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var t = this.gameObject.AddComponent<DelayPlayer>();
            return t.DelayDo(action, v);
        }


        /// <summary>
        /// Kills every active DOTween tween, not only this panel's, before clearing
        /// Solraro.OtherEx.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
        }

        public void ClearEvents()
        {



        }

        #region 可点击逻辑
        /// <summary>
        /// Replaces the layer map and drops all previous targets; each InitGameNContext calls it
        /// before adding the nine doors.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }
        /// <summary>
        /// Creates a layer's list on first use and ignores duplicates, so adding the same door
        /// twice leaves one entry.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var objectlist = inputLayerChecks[layer];
            if (!objectlist.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// Removes the object only from the first layer found holding it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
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
        /// Returns the object in currentLayer closest to lastCheck by squared distance, lastCheck
        /// itself excluded; returns null when the layer holds a single object.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var objectList = inputLayerChecks[currentLayer];
            var minDistance = float.MaxValue;
            GameObject nearest = null;
            if (objectList.Count == 1)
            {
                nearest = null;
            }
            else
            {
                foreach (var picture in objectList)
                {
                    if (picture != lastCheck)
                    {
                        var posOffset = picture.transform.position - lastCheck.transform.position;
                        var distance = Vector3.SqrMagnitude(posOffset);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearest = picture;
                        }
                    }
                }

            }
            return nearest;
        }

        GameObject lastCheck;
        /// <summary>
        /// Makes g the keyboard origin and sets currentLayer to the first layer containing it; if
        /// no layer holds g, lastCheck and currentLayer keep their old values while
        /// currentChoiceTarget still becomes g.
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
        /// Moves the selection to the nearest other target, highlights it and removes the given
        /// object from the layers; when there is no other target it leaves currentChoiceTarget null
        /// and changes nothing else.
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
        /// Nearest layer-1 object to center by squared distance; center itself wins with distance 0
        /// if it is in the layer.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            var centerPos = center.transform.position;
            var minDistance = float.MaxValue;
            GameObject nearest = null;
            var list = inputLayerChecks[1];
            foreach (var picture in list)
            {
                var posOffset = centerPos - picture.transform.position;
                var distance = Vector3.SqrMagnitude(posOffset);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearest = picture;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Half-angle in degrees of the cone GetNextInputObject searches.
        /// </summary>
        float angleOfCheck = 60;
        /// <summary>
        /// Moves keyboard focus in a direction: among currentLayer objects other than lastCheck,
        /// keeps those whose direction from lastCheck lies strictly within 60° of the input (dot
        /// above cos 60° = 0.5) and takes the nearest. Pressing right with one candidate straight
        /// right at distance 1 (dot 1) and one up-right at 45° and distance 1.41 (dot 0.71, squared
        /// distance 2): both pass and the first wins. A candidate exactly 60° off gives 0.5 and is
        /// excluded.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            var objectList = inputLayerChecks[currentLayer];
            float cos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var minDistance = float.MaxValue;
            GameObject next = null;
            foreach (var checkPicture in objectList)
            {
                if (checkPicture != lastCheck)
                {
                    var posOffset = checkPicture.transform.position - lastCheck.transform.position;
                    Vector3 directionNoraml = Vector3.Normalize(posOffset);
                    var cosCurrentAngle = Vector3.Dot(directionNoraml, inputDirection);
                    if (cosCurrentAngle > cos)
                    {
                        var distance = Vector3.SqrMagnitude(posOffset);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            next = checkPicture;
                        }
                    }
                }
            }
            if (next != null)
            {
                lastCheck = next;
            }
            // With no candidate lastCheck stays unchanged, so callers get the current object back
            // once lastCheck has been set.
            return lastCheck;
        }


        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var diren in gameObjects)
            {
                diren.SetActive(false);
            }

        }
        /// <summary>
        /// Gives each object's SkeletonGraphic the premultiplied-alpha spine shader by name.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var diren in gameObjects)
            {
                diren.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Door whose baozi is the current question; set by DoGameProgress and read for judging,
        /// hints and penalties.
        /// </summary>
        GameObject currentDiren_men;
        /// <summary>
        /// Navigation targets per layer; the levels here add every door to layer 1.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        #endregion

    }
}
