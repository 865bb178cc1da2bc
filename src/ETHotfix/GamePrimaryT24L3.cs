/*
 * Runs a three-stage quiz panel. A battle scene animates, covers slide over a grid of portraits,
 * and an outline hops across them and stops on one. The player then picks that portrait from three
 * choices with the arrow keys and Enter. The first completion of the zhanjiache animation calls
 * NextGame, which picks the stage from gameLayer, or from pkRound in PK mode. StartGameN records
 * cover targets, then AfterGameInit resets the covers and runs DoGameProgress, a chain of DelayDo
 * callbacks that ends by enabling input. Update routes Enter to OnChoiceGame1, which leads through
 * OnAnswerCorrect or OnAnswerError back to NextGame.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Spine.Unity;
using Spine;
namespace ETHotfix
{
    /// <summary>
    /// Most steps here run through DelayDo callbacks with fixed delays, and those delays are chosen
    /// to line up across methods. Changing one delay can make animations, sounds or input overlap
    /// with steps that follow it.
    /// </summary>
    public class GamePrimaryT24L3 : GameBasePanel
    {
        #region Game_Components
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// The only cursor the panel moves. HightLightTarget places it on the current choice, and
        /// Update hides or re-shows it around a pause.
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Shows the answer feedback. Start swaps the shaders on its "dui" and "cuo" child Images,
        /// and the answer handlers play Animator states with those names.
        /// </summary>
        public GameObject ox_spine;
        #endregion
        public GameObject bg;
        /// <summary>
        /// Its first animation completion after Start triggers the first NextGame. In every round
        /// DoGameProgress also waits for its "beigongji" to finish before an attack is drawn.
        /// </summary>
        public GameObject zhanjiache_spine;
        public GameObject xiongguo_spine;
        public GameObject yali_spine;
        /// <summary>
        /// Effect spine activated for attackType 2 or 3 by DoAnimWin and DoAnimLose.
        /// paodanBaozha_spine is the one used for attackType 1, and type 4 shows neither.
        /// </summary>
        public GameObject baozha_spine;
        public GameObject paodanBaozha_spine;
        /// <summary>
        /// Board holding the portraits and the question. Start hides it, DoGameProgress activates
        /// it with its "enter" Animator state, and the choice handlers play "out" after an answer.
        /// </summary>
        public GameObject tiban;
        public GameObject tiban_ban;
        public GameObject dangban;
        /// <summary>
        /// Stage 3 covers, listed in StartGame3 in the same order as portrait1 to portrait8.
        /// ResetDangbanPositions moves them to start positions and DoGameProgress tweens them to
        /// the positions StartGame3 recorded.
        /// </summary>
        public GameObject dangban_1;
        public GameObject dangban_2;
        public GameObject dangban_3;
        public GameObject dangban_4;
        public GameObject dangban_5;
        public GameObject dangban_6;
        public GameObject dangban_7;
        public GameObject dangban_8;
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Seconds of idle choice time before Update fires DoTipContent. The count runs only while
        /// tip is on and isTips is set.
        /// </summary>
        private float tipMaxTime = 10;
        public GameObject timu;
        public GameObject timu_1_spine;
        public GameObject timu_2_spine;
        public GameObject timu_3_spine;
        /// <summary>
        /// Stage 1 covers and portraits, four of each. They are listed in matching order in
        /// StartGame1 and DoGameProgress, so one index addresses both a portrait and its cover.
        /// </summary>
        public GameObject layer1Dangban1;
        public GameObject layer1Dangban2;
        public GameObject layer1Dangban3;
        public GameObject layer1Dangban4;
        public GameObject layer1Portrait1;
        public GameObject layer1Portrait2;
        public GameObject layer1Portrait3;
        public GameObject layer1Portrait4;
        /// <summary>
        /// Stage 2 covers and portraits, six of each, in matching list order like stage 1.
        /// </summary>
        public GameObject layer2Dangban1;
        public GameObject layer2Dangban2;
        public GameObject layer2Dangban3;
        public GameObject layer2Dangban4;
        public GameObject layer2Dangban5;
        public GameObject layer2Dangban6;
        public GameObject layer2Portrait1;
        public GameObject layer2Portrait2;
        public GameObject layer2Portrait3;
        public GameObject layer2Portrait4;
        public GameObject layer2Portrait5;
        public GameObject layer2Portrait6;
        /// <summary>
        /// Texture pool shuffled every round. The first ps.Count entries go onto the visible
        /// portraits, so the pool must hold at least eight textures, the count stage 3 uses.
        /// </summary>
        public List<Texture2D> portraits;
        public GameObject portrait1;
        public GameObject portrait2;
        public GameObject portrait3;
        public GameObject portrait4;
        public GameObject portrait5;
        public GameObject portrait6;
        public GameObject portrait7;
        public GameObject portrait8;
        /// <summary>
        /// Choice groups. DoGameProgress shows only tiban_timu1, whose children "1_spine",
        /// "2_spine" and "3_spine" are filled by OnAnswerOverGame1. tiban_timu2 holds the paired
        /// rows filled by OnAnswerOverGame2.
        /// </summary>
        public GameObject tiban_timu1;
        public GameObject tiban_timu2;
        public GameObject tiban_timu3;
        /// <summary>
        /// Per-stage portrait and cover containers. Each StartGameN activates its own pair and
        /// hides the other two.
        /// </summary>
        public GameObject tiban1Portraits;
        public GameObject tiban1Hides;
        public GameObject tiban2Portraits;
        public GameObject tiban2Hides;
        public GameObject tiban3Portraits;
        public GameObject tiban3Hides;
        /// <summary>
        /// Endless shake tween on gameContent, started by ShowTitle. The first zhanjiache
        /// completion kills it and recentres gameContent.
        /// </summary>
        Tweener shakeScene;
        /// <summary>
        /// Current stage, starting at 0. Outside PK mode each NextGame that is not a retry adds
        /// one, so stages 1, 2 and 3 are played and a value of 4 ends the game.
        /// </summary>
        int gameLayer;
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Set by OnAnswerError outside PK mode, so the next NextGame replays the same stage
        /// through RestartGame instead of advancing. OnAnswerCorrect and RestartGame clear it.
        /// </summary>
        bool ReAnswer;
        /// <summary>
        /// tip enables the idle timer, doTip marks that the tip has already fired this round, and
        /// tipCurrentTime counts seconds toward tipMaxTime. PauseTip and ReTip reset all three
        /// together.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        /// <summary>
        /// Object the Enter key submits. It is set by SetDefaultInputObject, by HightLightTarget
        /// and by arrow navigation in Update.
        /// </summary>
        GameObject currentChoiceTarget;
        GameObject currentCursor;
        bool isPrologue;
        bool isGameStart;
        /// <summary>
        /// Gate for arrow and Enter handling in Update. It turns on only after a round's choices
        /// are registered, and Enter turns it off.
        /// </summary>
        bool canChoice;
        /// <summary>
        /// Stage number supplied by PkQuestionMgr in PK mode. A value of 1 or 2 picks that stage,
        /// and any other value picks stage 3.
        /// </summary>
        int pkRound;
        Canvas canvas;
        /// <summary>
        /// Walks up the parents, starting from this object's parent, until one carries a Canvas,
        /// then caches it for later calls. Such an ancestor must exist; without one the walk
        /// reaches a null parent and throws.
        /// </summary>
        Canvas getCanvas()
        {
            if (this.canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
                while (true)
                {
                    var compon = parent.GetComponent<Canvas>();
                    if (compon != null)
                    {
                        break;
                    }
                    parent = parent.transform.parent;
                }
                this.canvas = parent.GetComponent<Canvas>();
                return this.canvas;
            }
            return this.canvas;
        }
        /// <summary>
        /// Sizes g to cover the screen in canvas units by dividing the pixel size by the canvas
        /// scale factor. Example: a 1920x1080 screen at scaleFactor 1.5 gives a sizeDelta of
        /// 1280x720.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            var rg = g.GetComponent<RectTransform>();
            rg.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        Action<bool> onpauseEvent;
        /// <summary>
        /// Prepares the scene before the title. It hides the outline template, maps pause to
        /// Time.timeScale, freezes the three character spines and hooks their first animation
        /// completions. It then reads the play mode and shows the title.
        /// </summary>
        protected override void Start()
        {
            outlineObj.SetActive( false);
            // Sets Time.timeScale to 0 while paused and back to 1 afterwards. OnDestroy also
            // restores 1, so leaving the panel while paused does not keep time stopped.
            RegisterGetPauseEvent((bool isPause) =>
            {
                if (isPause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            });
            tiban.SetActive(false);
            // timeScale 0 holds these spines still until ShowTitle's delayed callback sets them
            // back to 1 after the title.
            xiongguo_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
            yali_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
            zhanjiache_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
            // Each delegate removes itself from Complete on its first call. The switch to looping
            // "daiji" therefore happens once, when the current animation ends; later completions
            // are not handled here.
            Spine.AnimationState.TrackEntryDelegate eXiongguo = null;
            eXiongguo = new Spine.AnimationState.TrackEntryDelegate((v) =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eXiongguo;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete += eXiongguo;
            Spine.AnimationState.TrackEntryDelegate eYali = null;
            eYali = new Spine.AnimationState.TrackEntryDelegate((v) =>
            {
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eYali;
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete += eYali;
            Spine.AnimationState.TrackEntryDelegate eZhanjiache = null;
            // Entry point of the game flow. On zhanjiache's first completion it stops the shake,
            // recentres gameContent and calls NextGame once, which starts stage 1 or the PK stage.
            eZhanjiache = new Spine.AnimationState.TrackEntryDelegate((v) =>
            {
                if(shakeScene != null)
                {
                    // Kill(true) completes the tween before killing it. The explicit zero position
                    // afterwards makes sure no shake offset is left on gameContent.
                    shakeScene.Kill(true);
                    gameContent.transform.localPosition = new Vector3(0, 0, 0);
                }
                zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eZhanjiache;
                zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                NextGame();
            });
            zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete += eZhanjiache;
            // Shader.Find returns null for shaders not included in the build, so "UI/drawDui" and
            // "UI/drawCuo" must be present for these Images to render.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            onpauseEvent = (bool ispause) =>
            {
                if (ispause)
                {
                }
                else
                {
                }
            };
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            // InitLayerChecks must run before any AddCheckTarget call. Each round calls it again
            // to drop the previous round's choices.
            InitLayerChecks();
            // IsPKMode also stores pkRound in PK mode, so it has to run before the first NextGame
            // reads that value.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Puts g's SkeletonGraphic material back on the standard Spine premultiplied-alpha UI
        /// shader. g must carry a SkeletonGraphic.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            var skel = g.GetComponent<SkeletonGraphic>();
            skel.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with music and a name clip for 4 seconds, then reveals the game content,
        /// unfreezes the spines and starts the shake. The shake lasts 100 seconds with a 10-unit
        /// vertical strength, vibrato 5 and randomness 90. SetLoops(-1) repeats it until the
        /// zhanjiache handler kills it.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT24L3");
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                xiongguo_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
                yali_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
                zhanjiache_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
                shakeScene = gameContent.transform.DOShakePosition(100, new Vector3(0f, 10, 0), 5, 90, false, true).SetLoops(-1);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheXingzou");
            }, 4f);
        }
        public void InitAllGameStates()
        {
        }
        /// <summary>
        /// Each call adds a new DelayPlayer component to this object and returns that component.
        /// Every timed step in the panel, including those nested inside callbacks, therefore runs
        /// on its own component.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(System.Action action, float v)
        {
            var delayPlayer = base.gameObject.AddComponent<Solraro.DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }
        /// <summary>
        /// Seconds the outline stays on each portrait while DoRandom hops.
        /// </summary>
        float delayDoRandom = 0.3f;
        /// <summary>
        /// Drawn in DoGameProgress with Random.Range(1, 5), so it is 1 to 4. It picks the "gongji"
        /// animation suffix, and the effects and delays in DoAnimWin, DoAnimLose and OnAnswerError.
        /// </summary>
        int attackType = 1;
        bool playPrologue = true;
        string introduceString = string.Empty;
        /// <summary>
        /// PlaySoundDetal starts the stage intro clip. StopSoundDetal, called on every answer,
        /// stops the same clip.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L3_1");
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L3_1");
        }
        /// <summary>
        /// Input layer key used by arrow navigation. It is -1 until SetDefaultInputObject finds the
        /// default choice in a registered layer, and GetNextInputObject needs it to be a registered
        /// key.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Half-angle, in degrees, of the cone that arrow navigation searches. 60 gives a
        /// dot-product threshold of cos 60 = 0.5.
        /// </summary>
        float angleOfCheck = 60;
        /// <summary>
        /// Central state switch, called after the opening animation and after every answer. It
        /// reruns the stage when ReAnswer is set. In PK mode the first call plays the single stage
        /// chosen by pkRound, and the next call reports PKResult to PkQuestionMgr. Otherwise it
        /// advances gameLayer and starts the next stage, or sends the score after stage 3.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the idle count only if it is already running. The stage start later turns
            // it on through ReTip.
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
                    // playedPK limits PK mode to one stage: the call that follows its answer
                    // reports the result instead.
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
                    // Example: gameLayer 0 becomes 1 on the first call. After three correct
                    // answers the fourth call sees 4 and goes to GameOverSendScore.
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
        /// Replays the current gameLayer without advancing it. It reuses the cover targets recorded
        /// by the last StartGameN call, which AfterGameInit needs to reset and re-animate the
        /// covers.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the single cursor onto defaultTarget and makes that object the current choice. The
        /// cursor is placed at the target's world position, then shifted by (100, -120) in local
        /// space, right and down. SetAsLastSibling draws the target above its siblings.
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
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -120);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Portrait objects of the current stage, in the same order as dangbans. The answer indices
        /// and the random outline both index into this list.
        /// </summary>
        List<GameObject> ps;
        /// <summary>
        /// Outline clones made by StartRandomAPosition. clearOutLines destroys them and resets the
        /// list to null.
        /// </summary>
        List<GameObject> outlines;
        public GameObject outlineObj;
        /// <summary>
        /// answer1Index is the portrait the outline stopped on. answer2Index and answer3Index are
        /// two further distinct indices drawn by OnAnswerOverGame1.
        /// </summary>
        int answer1Index;
        int answer2Index;
        int answer3Index;

        /// <summary>
        /// Starts the outline hop over portraits. It clones the hidden outlineObj under the same
        /// parent, records the clone for clearOutLines, stores the list in ps and begins DoRandom
        /// at step 0. callBack receives the last step number after maxRandomCount hops.
        /// </summary>
        private void StartRandomAPosition(List<GameObject> portraits, int maxRandomCount, Action<int> callBack)
        {
            ps = portraits;
            var currentRandomCount = 0;
            var tempOutlineObj = GameObject.Instantiate(outlineObj, outlineObj.transform.parent).gameObject;
            tempOutlineObj.SetActive(true);
            if (outlines == null)
            {
                outlines = new List<GameObject>();
            }
            outlines.Add(tempOutlineObj);
            DoRandom(currentRandomCount, maxRandomCount, tempOutlineObj, callBack);
        }

        /// <summary>
        /// Places the outline on ps[step % ps.Count], waits delayDoRandom, and recurses until
        /// maxRandomCount steps have been shown; it then passes the last step to callback. Example:
        /// 7 steps over four portraits visit 0,1,2,3,0,1,2 in 2.1 seconds and call back with 6.
        /// Callers use 6 % 4 = 2, the portrait outlined last. maxRandomCount must be at least 1 for
        /// the count to reach it.
        /// </summary>
        private void DoRandom(int currentRandomCount, int maxRandomCount, GameObject tempOutlineObj, Action<int> callback)
        {
            Debug.Log(currentRandomCount + " currentRandomCount");
            var p = ps[currentRandomCount % ps.Count];
            tempOutlineObj.transform.position = p.transform.position;
            DelayDo(() =>
            {
                // currentRandomCount is this call's own parameter captured by the lambda.
                // Incrementing it passes the next step forward without affecting other calls.
                currentRandomCount++;
                if (currentRandomCount == maxRandomCount)
                {
                    callback(currentRandomCount - 1);
                }
                else
                {
                    DoRandom(currentRandomCount, maxRandomCount, tempOutlineObj, callback);
                }
            }, delayDoRandom);
        }
        /// <summary>
        /// Plays one round's animated lead-in and sets up its question. xiongguo and yali play
        /// "gongji" at once, and at 1 second zhanjiache plays "beigongji". When that ends an attack
        /// is drawn, and 0.5 seconds later all spines freeze. After another 0.5 seconds the
        /// portraits are assigned, the board enters, the covers drop in and the outline hop starts;
        /// the hop's callback builds the three choices.
        /// </summary>
        public void DoGameProgress()
        {
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L3_2");
            }, 2.5f);

            // Only tiban_timu1 is shown. The three timu images stay hidden until a stage's answer
            // callback fills them and reveals them.
            tiban_timu1.SetActive(true);
            tiban_timu2.SetActive(false);
            tiban_timu3.SetActive(false);
            timu_1_spine.transform.Find("Image").gameObject.SetActive(false);
            timu_2_spine.transform.Find("Image").gameObject.SetActive(false);
            timu_3_spine.transform.Find("Image").gameObject.SetActive(false);
            // The template stays hidden; StartRandomAPosition shows clones of it instead.
            outlineObj.SetActive(false);
            Spine.AnimationState.TrackEntryDelegate eXiongguo = null;
            eXiongguo = new Spine.AnimationState.TrackEntryDelegate((v) =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eXiongguo;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
            DelayDo(()=>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheBeiGongji");
            }, 0.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L3XiongguoGongji");
            // The handler is attached to this track entry's Complete, so when this "gongji" ends
            // xiongguo returns to looping "daiji".
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eXiongguo;
            Spine.AnimationState.TrackEntryDelegate eYali = null;
            eYali = new Spine.AnimationState.TrackEntryDelegate((v) =>
            {
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eYali;
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            });
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L3YaliGongji");
            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji", false).Complete += eYali;
            DelayDo(() =>
            {
                // Runs when zhanjiache's "beigongji" ends. Random.Range with int bounds excludes
                // the upper bound, so attackType is 1 to 4 and selects "gongji1" to "gongji4".
                Spine.AnimationState.TrackEntryDelegate eZhanjiacha = null;
                eZhanjiacha = new Spine.AnimationState.TrackEntryDelegate((v) =>
                {
                    zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.Complete -= eZhanjiacha;
                    attackType = UnityEngine.Random.Range(1, 5);
                    zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji" + attackType, false);
                    var delayTime = 0f;
                    if(attackType == 1)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheGongji1");
                        delayTime = 0.5f;
                    }
                    else if(attackType == 2)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheGongji2");
                        delayTime = 0.5f;
                    }
                    else if(attackType == 3)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheGongji3");
                        delayTime = 0.5f;
                    }
                    else if(attackType == 4)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T24L3ZhancheGongji4");
                        delayTime = 0.5f;
                    }
                    Debug.Log(attackType + "  attackType");
                    DelayDo(()=> {
                        // Freezing all three spines 0.5 seconds into the attack holds the pose
                        // while the player answers. DoAnimWin and DoAnimLose set timeScale back to
                        // 1 so the attack can finish.
                        zhanjiache_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
                        xiongguo_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
                        yali_spine.GetComponent<SkeletonGraphic>().timeScale = 0;
                        DelayDo(() =>
                        {
                            // portraits is shuffled by swapping each slot with a random one. Then
                            // the stage's portrait list is chosen and the pool is shuffled again.
                            // The first ps.Count entries are shown, so each round shows that many
                            // different pool entries in random order.
                            for (int i = 0; i < portraits.Count; i++)
                            {
                                int rndIndex = UnityEngine.Random.Range(0, portraits.Count);
                                Texture2D temp = portraits[i];
                                portraits[i] = portraits[rndIndex];
                                portraits[rndIndex] = temp;
                            }
                            if (gameLayer == 3)
                            {
                                ps = new List<GameObject>() { portrait1, portrait2, portrait3, portrait4, portrait5, portrait6, portrait7, portrait8 };
                            }
                            else if (gameLayer == 2)
                            {
                                ps = new List<GameObject>() { layer2Portrait1, layer2Portrait2, layer2Portrait3, layer2Portrait4, layer2Portrait5, layer2Portrait6 };
                            }
                            else if (gameLayer == 1)
                            {
                                ps = new List<GameObject>() { layer1Portrait1, layer1Portrait2, layer1Portrait3, layer1Portrait4 };
                            }
                            for (int i = 0; i < portraits.Count; i++)
                            {
                                int rndIndex = UnityEngine.Random.Range(0, portraits.Count);
                                Texture2D temp = portraits[i];
                                portraits[i] = portraits[rndIndex];
                                portraits[rndIndex] = temp;
                            }
                            for (int i = 0; i < ps.Count; i++)
                            {
                                // Sprite.Create wraps the whole texture with a centred pivot.
                                // OnChoiceGame1 later compares the sprite's texture with the
                                // chosen image's texture.
                                ps[i].GetComponent<Image>().sprite = Sprite.Create(portraits[i], new Rect(0, 0, portraits[i].width, portraits[i].height), new Vector2(0.5f, 0.5f));
                            }
                            tiban.SetActive(true);
                            tiban.GetComponent<Animator>().Play("enter");
                            // delayEnterTime is 6 seconds for every stage. deailEnterTime staggers
                            // the start of each cover's tween by 0.2 seconds.
                            var delayEnterTime = 6f;
                            var deailEnterTime = 0.2f;
                            if (gameLayer == 1)
                            {
                                delayEnterTime = 6f;
                            }
                            else if (gameLayer == 2)
                            {
                                delayEnterTime = 6f;
                            }
                            else if (gameLayer == 3)
                            {
                                delayEnterTime = 6f;
                            }
                            var delayDangbanBegin = 0f;
                            // Each cover tweens over 1 second from the position set by
                            // ResetDangbanPositions to the target StartGameN recorded. The delay
                            // is evaluated when DelayDo is called, so stage 1 covers start at 6.0,
                            // 6.2, 6.4 and 6.6 seconds.
                            foreach (var dangban in dangbanTargetPositions.Keys)
                            {
                                DelayDo(() =>
                                {
                                    dangban.transform.DOLocalMove(dangbanTargetPositions[dangban], 1).SetEase(Ease.OutQuad);
                                }, delayEnterTime + delayDangbanBegin);
                                delayDangbanBegin += deailEnterTime;
                            }
                            // The hop starts at delayEnterTime + delayDangbanBegin -
                            // deailEnterTime + 1, the moment the last cover's 1-second tween ends.
                            // For stage 1 that is 6 + 0.8 - 0.2 + 1 = 7.6 seconds; for stage 3's
                            // eight covers it is 8.4 seconds.
                            if (gameLayer == 3)
                            {
                                DelayDo(() =>
                                {
                                    // Random.Range(5, 20) gives 5 to 19 hops, so the outline moves
                                    // for 1.5 to 5.7 seconds.
                                    int maxCount = UnityEngine.Random.Range(5, 20);
                                    StartRandomAPosition(new List<GameObject>() { portrait1, portrait2, portrait3, portrait4, portrait5, portrait6, portrait7, portrait8 }, maxCount, (index) =>
                                    {
                                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L3_3");
                                        answer1Index = index % ps.Count;
                                        var temp1_cp = ps[answer1Index].GetComponent<Image>().sprite.texture;
                                        var temp1_index = answer1Index;
                                        
                                        // labelResult holds the indices already used. The loop
                                        // draws until two indices other than the answer are found,
                                        // which needs at least three portraits. The answer's
                                        // texture is appended last, so wrongPotraits ends with
                                        // three textures.
                                        var labelResult = new List<int>() { temp1_index };
                                        int t = 0;
                                        List<Texture2D> wrongPotraits = new List<Texture2D>();
                                        while (true)
                                        {
                                            var temp_index = UnityEngine.Random.Range(0, ps.Count);
                                            if (!labelResult.Contains(temp_index))
                                            {
                                                labelResult.Add(temp_index);
                                                wrongPotraits.Add(ps[temp_index].GetComponent<Image>().sprite.texture);
                                                t++;
                                            }
                                            if (t == 2)
                                            {
                                                break;
                                            }
                                        }
                                        wrongPotraits.Add(temp1_cp);
                                        // Swaps each of the three entries with a random one, so
                                        // the correct texture lands in a random timu slot.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            int rndIndex = UnityEngine.Random.Range(0, wrongPotraits.Count);
                                            Texture2D temp = wrongPotraits[i];
                                            wrongPotraits[i] = wrongPotraits[rndIndex];
                                            wrongPotraits[rndIndex] = temp;
                                        }
                                        timu_1_spine.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(wrongPotraits[0], new Rect(0, 0, wrongPotraits[0].width, wrongPotraits[0].height), new Vector2(0.5f, 0.5f));
                                        timu_2_spine.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(wrongPotraits[1], new Rect(0, 0, wrongPotraits[1].width, wrongPotraits[1].height), new Vector2(0.5f, 0.5f));
                                        timu_3_spine.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(wrongPotraits[2], new Rect(0, 0, wrongPotraits[2].width, wrongPotraits[2].height), new Vector2(0.5f, 0.5f));
                                        GameObject t1 = timu_1_spine.transform.Find("Image").gameObject;
                                        GameObject t2 = timu_2_spine.transform.Find("Image").gameObject;
                                        GameObject t3 = timu_3_spine.transform.Find("Image").gameObject;
                                        t1.SetActive(true);
                                        t2.SetActive(true);
                                        t3.SetActive(true);
                                        // The choices go into a fresh input layer 1.
                                        // SetDefaultInputObject finds t1 in that layer and makes
                                        // it currentLayer and lastCheck before the cursor
                                        // highlights it and input is enabled.
                                        InitLayerChecks();
                                        toShowList = new List<GameObject>() { t1, t2, t3 };
                                        AddCheckTargets(new List<GameObject>() { t1, t2, t3 }, 1);
                                        SetDefaultInputObject(toShowList[0]);
                                        HightLightTarget(toShowList[0]);
                                        ReTip();
                                        SetCanChoice();
                                    });
                                }, delayEnterTime + delayDangbanBegin - deailEnterTime + 1);
                            }
                            else if (gameLayer == 2)
                            {
                                // Stages 1 and 2 both finish the hop in OnAnswerOverGame1, which
                                // fills the three tiban_timu1 choices.
                                int maxCount1 = UnityEngine.Random.Range(5, 20);
                                DelayDo(() =>
                                {
                                    StartRandomAPosition(ps, maxCount1, (index) =>
                                    {
                                        answer1Index = index % ps.Count;
                                        OnAnswerOverGame1();
                                    });
                                }, delayEnterTime + delayDangbanBegin - deailEnterTime + 1);
                            }
                            else if (gameLayer == 1)
                            {
                                int maxCount1 = UnityEngine.Random.Range(5, 20);
                                DelayDo(() =>
                                {
                                    StartRandomAPosition(ps, maxCount1, (index) =>
                                    {

                                        answer1Index = index % ps.Count;
                                        OnAnswerOverGame1();
                                    });
                                }, delayEnterTime + delayDangbanBegin - deailEnterTime + 1);
                            }
                        }, 0.5f);
                    }, delayTime);
                });
                // Scheduled 1 second into the round. The delegate above continues the round when
                // this animation ends.
                zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false).Complete += eZhanjiacha;
            }, 1f);
        }


        /// <summary>
        /// Builds three rows of paired images in tiban_timu2. Row "1" shows answer1Index and
        /// answer2Index, and rows "2" and "3" each get a random pair. A pair is redrawn while both
        /// its indices are already used or the two are equal, so every new row has two different
        /// images, at least one of them unused. The rows are then shuffled like in
        /// OnAnswerOverGame1 and registered as choices.
        /// </summary>
        public void OnAnswerOverGame2()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L3_3");
            var temp1_cp = ps[answer1Index].GetComponent<Image>().sprite.texture;
            var temp1_index = answer1Index;

            var temp2_cp = ps[answer2Index].GetComponent<Image>().sprite.texture;
            var temp2_index = answer2Index;
            tiban_timu2.transform.Find("1/1/Image").GetComponent<Image>().sprite = Sprite.Create(temp1_cp, new Rect(0, 0, temp1_cp.width, temp1_cp.height), new Vector2(0.5f, 0.5f));
            tiban_timu2.transform.Find("1/2/Image").GetComponent<Image>().sprite = Sprite.Create(temp2_cp, new Rect(0, 0, temp2_cp.width, temp2_cp.height), new Vector2(0.5f, 0.5f));

            tiban_timu2.transform.Find("1/1/Image").gameObject.SetActive(true);
            tiban_timu2.transform.Find("1/2/Image").gameObject.SetActive(true);

            var labelResult = new List<int>() { temp1_index, temp2_index };

            var temp3_index = 0;
            var temp4_index = 0;

            while (true)
            {
                temp3_index = UnityEngine.Random.Range(0, ps.Count);
                temp4_index = UnityEngine.Random.Range(0, ps.Count);
                if (labelResult.Contains(temp3_index) && labelResult.Contains(temp4_index))
                {
                    continue;
                }
                if (temp3_index == temp4_index)
                {
                    continue;
                }
                labelResult.Add(temp3_index);
                labelResult.Add(temp4_index);
                break;

            }
            var temp3_cp = ps[temp3_index].GetComponent<Image>().sprite.texture;

            var temp4_cp = ps[temp4_index].GetComponent<Image>().sprite.texture;

            tiban_timu2.transform.Find("2/1/Image").GetComponent<Image>().sprite = Sprite.Create(temp3_cp, new Rect(0, 0, temp3_cp.width, temp3_cp.height), new Vector2(0.5f, 0.5f));
            tiban_timu2.transform.Find("2/2/Image").GetComponent<Image>().sprite = Sprite.Create(temp4_cp, new Rect(0, 0, temp4_cp.width, temp4_cp.height), new Vector2(0.5f, 0.5f));

            tiban_timu2.transform.Find("2/1/Image").gameObject.SetActive(true);
            tiban_timu2.transform.Find("2/2/Image").gameObject.SetActive(true);

            while (true)
            {
                temp3_index = UnityEngine.Random.Range(0, ps.Count);
                temp4_index = UnityEngine.Random.Range(0, ps.Count);
                if (labelResult.Contains(temp3_index) && labelResult.Contains(temp4_index))
                {
                    continue;
                }
                if (temp3_index == temp4_index)
                {
                    continue;
                }
                labelResult.Add(temp3_index);
                labelResult.Add(temp4_index);
                break;

            }
            var temp5_cp = ps[temp3_index].GetComponent<Image>().sprite.texture;

            var temp6_cp = ps[temp4_index].GetComponent<Image>().sprite.texture;

            tiban_timu2.transform.Find("3/1/Image").GetComponent<Image>().sprite = Sprite.Create(temp5_cp, new Rect(0, 0, temp5_cp.width, temp5_cp.height), new Vector2(0.5f, 0.5f));
            tiban_timu2.transform.Find("3/2/Image").GetComponent<Image>().sprite = Sprite.Create(temp6_cp, new Rect(0, 0, temp6_cp.width, temp6_cp.height), new Vector2(0.5f, 0.5f));

            tiban_timu2.transform.Find("3/1/Image").gameObject.SetActive(true);
            tiban_timu2.transform.Find("3/2/Image").gameObject.SetActive(true);

            GameObject t1 = tiban_timu2.transform.Find("1").gameObject;
            GameObject t2 = tiban_timu2.transform.Find("2").gameObject;
            GameObject t3 = tiban_timu2.transform.Find("3").gameObject;

            List<GameObject> tempChilds = new List<GameObject>() { t1, t2, t3 };
            for (int i = 0; i < tempChilds.Count; i++)
            {
                int rndIndex = UnityEngine.Random.Range(0, tempChilds.Count);
                GameObject temp = tempChilds[rndIndex];
                Vector3 temp2 = tempChilds[rndIndex].transform.position;
                tempChilds[rndIndex].transform.position = tempChilds[i].transform.position;
                tempChilds[i].transform.position = temp2;
                tempChilds[rndIndex] = tempChilds[i];
                tempChilds[i] = temp;
            }

            InitLayerChecks();
            toShowList = new List<GameObject>();
            toShowList.Add(tempChilds[0]);
            toShowList.Add(tempChilds[1]);
            toShowList.Add(tempChilds[2]);
            AddCheckTargets(tempChilds, 1);
            SetDefaultInputObject(toShowList[0]);
            HightLightTarget(toShowList[0]);
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// Fills the three tiban_timu1 choices. "1_spine" always gets the texture at answer1Index,
        /// and "2_spine" and "3_spine" get two other indices drawn by rejection, which needs ps to
        /// hold at least three portraits. The three choice objects are then shuffled on screen and
        /// registered as the only selectable targets.
        /// </summary>
        public void OnAnswerOverGame1()
        {
            var temp1_cp = ps[answer1Index].GetComponent<Image>().sprite.texture;
            var temp1_index = answer1Index;
            tiban_timu1.transform.Find("1_spine/Image").GetComponent<Image>().sprite = Sprite.Create(temp1_cp, new Rect(0, 0, temp1_cp.width, temp1_cp.height), new Vector2(0.5f, 0.5f));
            
            while (true)
            {
                answer2Index = UnityEngine.Random.Range(0, ps.Count);
                if (answer2Index == answer1Index)
                {
                    continue;
                }
                break;
            }
            while (true)
            {
                answer3Index = UnityEngine.Random.Range(0, ps.Count);
                if (answer3Index == answer1Index || answer3Index == answer2Index)
                {
                    continue;
                }
                break;
            }
            var temp2_cp = ps[answer2Index].GetComponent<Image>().sprite.texture;
            var temp2_index = answer2Index;
            var temp3_cp = ps[answer3Index].GetComponent<Image>().sprite.texture;
            var temp3_index = answer3Index;
            tiban_timu1.transform.Find("2_spine/Image").GetComponent<Image>().sprite = Sprite.Create(temp2_cp, new Rect(0, 0, temp2_cp.width, temp2_cp.height), new Vector2(0.5f, 0.5f));
            tiban_timu1.transform.Find("3_spine/Image").GetComponent<Image>().sprite = Sprite.Create(temp3_cp, new Rect(0, 0, temp3_cp.width, temp3_cp.height), new Vector2(0.5f, 0.5f));

            tiban_timu1.transform.Find("1_spine/Image").gameObject.SetActive(true);
            tiban_timu1.transform.Find("2_spine/Image").gameObject.SetActive(true);
            tiban_timu1.transform.Find("3_spine/Image").gameObject.SetActive(true);
            var labelResult = new List<int>() { temp1_index, temp2_index, temp3_index };

            GameObject t1 = tiban_timu1.transform.Find("1_spine").gameObject;
            GameObject t2 = tiban_timu1.transform.Find("2_spine").gameObject;
            GameObject t3 = tiban_timu1.transform.Find("3_spine").gameObject;

            List<GameObject> tempChilds = new List<GameObject>() { t1, t2, t3 };
            // Each swap exchanges both the screen positions and the list entries of two choices,
            // so tempChilds[k] always sits at the k-th original slot. The default highlight
            // toShowList[0] is therefore always the first slot, while the correct "1_spine" can
            // end up in any slot. Example: swapping 0 and 2 moves 1_spine to slot 2 and puts
            // 3_spine first.
            for(int i = 0; i < tempChilds.Count; i++)
            {
                int rndIndex = UnityEngine.Random.Range(0, tempChilds.Count);
                GameObject temp = tempChilds[rndIndex];
                Vector3 temp2 = tempChilds[rndIndex].transform.position;
                tempChilds[rndIndex].transform.position = tempChilds[i].transform.position;
                tempChilds[i].transform.position = temp2;
                tempChilds[rndIndex] = tempChilds[i];
                tempChilds[i] = temp;
            }

            InitLayerChecks();
            toShowList = new List<GameObject>();
            toShowList.Add(tempChilds[0]);
            toShowList.Add(tempChilds[1]);
            toShowList.Add(tempChilds[2]);
            AddCheckTargets(tempChilds, 1);
            SetDefaultInputObject(toShowList[0]);
            HightLightTarget(toShowList[0]);
            ReTip();
            SetCanChoice();
        }

        /// <summary>
        /// Resets the current stage's covers and starts DoGameProgress. Both ResetDangbanPositions
        /// and DoGameProgress switch on the gameLayer field.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            ResetDangbanPositions();
            DoGameProgress();
        }

        #region Game_Logic
        #region Random_Logic
        List<GameObject> toShowList;
        /// <summary>
        /// Shuffles gameObjects into toShowList by repeatedly taking a random remaining element,
        /// then moves each shuffled object to the original position of its new slot. RemoveAt
        /// empties the caller's list. Example: A, B, C at p0, p1, p2 might become C, A, B placed at
        /// p0, p1, p2.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> vector3s = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                vector3s.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, t = 0; i > 0; i--, t--, t++)
            {
                var rndIndex = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[rndIndex]);
                gameObjects.RemoveAt(rndIndex);
            }
            for (int i = 0; i < vector3s.Count; i++)
            {
                toShowList[i].transform.position = vector3s[i];
            }
        }
        #endregion
        #region Game_Progress

        void prologue()
        {
        }
        #endregion
        #region Game_Specific
        #region Enums
        /// <summary>
        /// Maps each cover to its resting local position. StartGameN captures the positions before
        /// ResetDangbanPositions moves the covers, and DoGameProgress tweens each cover back to its
        /// entry.
        /// </summary>
        Dictionary<GameObject, Vector3> dangbanTargetPositions;
        /// <summary>
        /// Covers of the current stage, in the same order as its portraits. The OnChoiceGame
        /// methods index it with the answer indices.
        /// </summary>
        List<GameObject> dangbans;

        /// <summary>
        /// Moves the current stage's covers to fixed start positions and restores full opacity,
        /// undoing the lift and fade from OnChoiceGame1. Stage 3 covers start at y 355 and stage 1
        /// and 2 covers at y 600. Covers that share a start point, such as dangban_1 and dangban_5,
        /// overlap until their tweens separate them.
        /// </summary>
        private void ResetDangbanPositions()
        {
            if(gameLayer == 3)
            {
                dangban_1.transform.localPosition = new Vector3(-210, 355, 0);
                dangban_1.GetComponent<Image>().color = Color.white;
                dangban_2.transform.localPosition = new Vector3(-70, 355, 0);
                dangban_2.GetComponent<Image>().color = Color.white;
                dangban_3.transform.localPosition = new Vector3(70, 355, 0);
                dangban_3.GetComponent<Image>().color = Color.white;
                dangban_4.transform.localPosition = new Vector3(210, 355, 0);
                dangban_4.GetComponent<Image>().color = Color.white;
                dangban_5.transform.localPosition = new Vector3(-210, 355, 0);
                dangban_5.GetComponent<Image>().color = Color.white;
                dangban_6.transform.localPosition = new Vector3(-70, 355, 0);
                dangban_6.GetComponent<Image>().color = Color.white;
                dangban_7.transform.localPosition = new Vector3(70, 355, 0);
                dangban_7.GetComponent<Image>().color = Color.white;
                dangban_8.transform.localPosition = new Vector3(210, 355, 0);
                dangban_8.GetComponent<Image>().color = Color.white;
            }
            else if(gameLayer == 1)
            {
                layer1Dangban1.transform.localPosition = new Vector3(-210, 600, 0);
                layer1Dangban1.GetComponent<Image>().color = Color.white;
                layer1Dangban2.transform.localPosition = new Vector3(-70, 600, 0);
                layer1Dangban2.GetComponent<Image>().color = Color.white;
                layer1Dangban3.transform.localPosition = new Vector3(70, 600, 0);
                layer1Dangban3.GetComponent<Image>().color = Color.white;
                layer1Dangban4.transform.localPosition = new Vector3(210, 600, 0);
                layer1Dangban4.GetComponent<Image>().color = Color.white;
            }
            else if(gameLayer == 2)
            {
                layer2Dangban1.transform.localPosition = new Vector3(-210, 600, 0);
                layer2Dangban1.GetComponent<Image>().color = Color.white;
                layer2Dangban2.transform.localPosition = new Vector3(-20, 600, 0);
                layer2Dangban2.GetComponent<Image>().color = Color.white;
                layer2Dangban3.transform.localPosition = new Vector3(170, 600, 0);
                layer2Dangban3.GetComponent<Image>().color = Color.white;
                layer2Dangban4.transform.localPosition = new Vector3(-210, 600, 0);
                layer2Dangban4.GetComponent<Image>().color = Color.white;
                layer2Dangban5.transform.localPosition = new Vector3(-20, 600, 0);
                layer2Dangban5.GetComponent<Image>().color = Color.white;
                layer2Dangban6.transform.localPosition = new Vector3(170, 600, 0);
                layer2Dangban6.GetComponent<Image>().color = Color.white;
            }
        }

        /// <summary>
        /// Sets up stage 1. It records the four covers' current local positions as targets, which
        /// must happen before AfterGameInit moves them. It also shows only the stage 1 containers,
        /// resets the tip and plays the intro clip; AfterGameInit then runs through DelayDo with a
        /// 0-second delay.
        /// </summary>
        public void StartGame1()
        {
            dangbanTargetPositions = new Dictionary<GameObject, Vector3>();
            dangbanTargetPositions.Add(layer1Dangban1, layer1Dangban1.transform.localPosition);
            dangbanTargetPositions.Add(layer1Dangban2, layer1Dangban2.transform.localPosition);
            dangbanTargetPositions.Add(layer1Dangban3, layer1Dangban3.transform.localPosition);
            dangbanTargetPositions.Add(layer1Dangban4, layer1Dangban4.transform.localPosition);
            dangbans = new List<GameObject>() { layer1Dangban1, layer1Dangban2, layer1Dangban3, layer1Dangban4};
            tiban1Portraits.SetActive(true);
            tiban1Hides.SetActive(true);
            tiban2Portraits.SetActive(false);
            tiban2Hides.SetActive(false);
            tiban3Portraits.SetActive(false);
            tiban3Hides.SetActive(false);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delayDo = 0f;
            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delayDo);
        }

        /// <summary>
        /// Same steps as StartGame1, for the six stage 2 covers and containers.
        /// </summary>
        public void StartGame2()
        {
            dangbanTargetPositions = new Dictionary<GameObject, Vector3>();
            dangbanTargetPositions.Add(layer2Dangban1, layer2Dangban1.transform.localPosition);
            dangbanTargetPositions.Add(layer2Dangban2, layer2Dangban2.transform.localPosition);
            dangbanTargetPositions.Add(layer2Dangban3, layer2Dangban3.transform.localPosition);
            dangbanTargetPositions.Add(layer2Dangban4, layer2Dangban4.transform.localPosition);
            dangbanTargetPositions.Add(layer2Dangban5, layer2Dangban5.transform.localPosition);
            dangbanTargetPositions.Add(layer2Dangban6, layer2Dangban6.transform.localPosition);
            dangbans = new List<GameObject>() { layer2Dangban1, layer2Dangban2, layer2Dangban3, layer2Dangban4, layer2Dangban5, layer2Dangban6 };
            tiban1Portraits.SetActive(false);
            tiban1Hides.SetActive(false);
            tiban2Portraits.SetActive(true);
            tiban2Hides.SetActive(true);
            tiban3Portraits.SetActive(false);
            tiban3Hides.SetActive(false);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delayDo = 0f;
            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delayDo);
        }

        /// <summary>
        /// Same steps as StartGame1, for the eight stage 3 covers and containers.
        /// </summary>
        public void StartGame3()
        {
            dangbanTargetPositions = new Dictionary<GameObject, Vector3>();
            dangbanTargetPositions.Add(dangban_1, dangban_1.transform.localPosition);
            dangbanTargetPositions.Add(dangban_2, dangban_2.transform.localPosition);
            dangbanTargetPositions.Add(dangban_3, dangban_3.transform.localPosition);
            dangbanTargetPositions.Add(dangban_4, dangban_4.transform.localPosition);
            dangbanTargetPositions.Add(dangban_5, dangban_5.transform.localPosition);
            dangbanTargetPositions.Add(dangban_6, dangban_6.transform.localPosition);
            dangbanTargetPositions.Add(dangban_7, dangban_7.transform.localPosition);
            dangbanTargetPositions.Add(dangban_8, dangban_8.transform.localPosition);
            dangbans = new List<GameObject>() { dangban_1, dangban_2, dangban_3, dangban_4 , dangban_5, dangban_6, dangban_7, dangban_8};
            tiban1Portraits.SetActive(false);
            tiban1Hides.SetActive(false);
            tiban2Portraits.SetActive(false);
            tiban2Hides.SetActive(false);
            tiban3Portraits.SetActive(true);
            tiban3Hides.SetActive(true);
            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            float delayDo = 0f;
            DelayDo(() =>
            {
                AfterGameInit(1);
            }, delayDo);
        }

        #endregion
        #endregion
        #region Logic_Management
        /// <summary>
        /// While set, Update replays introduceString every 10 seconds of game time. Each stage
        /// start and OnAnswerCorrect clear it.
        /// </summary>
        bool isReIntroduce;
        float reIntroduceTime;
        /// <summary>
        /// Per-frame driver. It hides the cursor during pause and counts game time, repeating the
        /// intro clip while isReIntroduce is set. While canChoice is on it reads arrow and Enter
        /// input, and it fires the idle tip.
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
            // The cursor was deactivated during the pause, so it is re-shown and its Animator
            // restarted.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            if (isPrologue)
            {
                return;
            }
            if (isGameStart)
            {
                // timerCount accumulates time played once the first NextGame has set isGameStart.
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    // Subtracting 10 instead of zeroing keeps the overshoot: at 10.02 the clip
                    // plays and 0.02 remains.
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }
            if (canChoice)
            {
                // Keys pressed in the same frame add up. Up and Right together give (1, 1, 0),
                // which GetNextInputObject normalises into a 45-degree search direction.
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
                    var target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(target);
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    // Every stage submits through OnChoiceGame1, which compares textures.
                    // canChoice is cleared first, so Enter presses in later frames are ignored.
                    OnChoiceGame1(currentChoiceTarget);
                }
            }
            // The tip fires once per round, because doTip stays true until PauseTip or ReTip
            // resets it.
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
        /// Stops the idle timer and clears any tip. ReTip restarts the count from zero with the
        /// timer on.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Resumes the frozen spines and shows the effect for the drawn attack. Type 1 gets the
        /// paodanbaozha effect with its sound, types 2 and 3 the baozha effect (with sound only for
        /// 2), and type 4 no effect. xiongguo and yali play "fangyu", and after 2 seconds all three
        /// return to looping "daiji".
        /// </summary>
        public void DoAnimWin()
        {
            if (attackType == 1)
            {
                paodanBaozha_spine.SetActive(true);
                paodanBaozha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "paodanbaozha", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3PaodanBaozha");
            }
            else if(attackType == 2 || attackType == 3)
            {
                baozha_spine.SetActive(true);
                baozha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            }
            if(attackType == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3Baozha");
            }
            
            xiongguo_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            yali_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            zhanjiache_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangyu", false);
            yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fangyu", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L3XiongguoFangyu");
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L3YaliFangyu");
            DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, 2);
        }
        /// <summary>
        /// Like DoAnimWin, but xiongguo and yali play "beigongji". The hit waits delay1 and the
        /// return to "daiji" waits delay2: 0 and 1.5 seconds normally, 1 and 2 seconds for
        /// attackType 4. OnAnswerError matches type 4 by waiting half a second longer.
        /// </summary>
        public void DoAnimLose()
        {
            xiongguo_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            yali_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            zhanjiache_spine.GetComponent<SkeletonGraphic>().timeScale = 1;
            var delay1 = 0f;
            var delay2 = 1.5f;
            Debug.Log(attackType + " attackType");
            if (attackType == 4)
            {
                delay1 = 1f;
                delay2 = 2f;
            }
            if (attackType == 1)
            {
                paodanBaozha_spine.SetActive(true);
                paodanBaozha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "paodanbaozha", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3PaodanBaozha");
            }
            else if(attackType == 2 || attackType == 3)
            {
                baozha_spine.SetActive(true);
                baozha_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            }
            if (attackType == 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3Baozha");
            }
            DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3XiongguoBeiGongji");
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L3YaliBeiGongji");
            }, delay1);
            DelayDo(() =>
            {
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                yali_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                zhanjiache_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            }, delay2);

        }

        /// <summary>
        /// Resolves the submitted choice. The cover at answer1Index is lifted 200 units over 1
        /// second and faded out over 0.5 seconds. The choice is correct when the first Image on or
        /// under it uses the same texture object as that portrait. Sprites made from one texture
        /// share it, so this is a reference match.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L3_3");
            var temp1_obj = dangbans[answer1Index % dangbans.Count];
            temp1_obj.transform.DOLocalMove(temp1_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp1_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);
            Debug.Log("ps.Count:"+ps.Count+"   answer1Index:"+ answer1Index+"  dangbans.cout:"+dangbans.Count);
            if (currentChoiceTarget.GetComponentInChildren<Image>().sprite.texture == ps[answer1Index%ps.Count].GetComponent<Image>().sprite.texture)
            {
                // The result handler at 1 second runs before the character animation at 2 seconds,
                // even though it is scheduled second.
                DelayDo(() =>
                {
                    DoAnimWin();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerCorrect();
                }, 1f);
            }
            else
            {

                DelayDo(() =>
                {
                    DoAnimLose();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerError();
                }, 1f);
            }
            SetCannotChoice();
        }

        /// <summary>
        /// Paired-choice variant. It lifts the covers at answer1Index and answer2Index and treats
        /// the choice named "1" as correct, the row OnAnswerOverGame2 fills with the answer pair.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            var temp1_obj = dangbans[answer1Index % dangbans.Count];
            temp1_obj.transform.DOLocalMove(temp1_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp1_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);

            var temp2_obj = dangbans[answer2Index % dangbans.Count];
            temp2_obj.transform.DOLocalMove(temp2_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp2_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);

            if (currentChoiceTarget.name == "1")
            {
                DelayDo(() =>
                {
                    DoAnimWin();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerCorrect();
                }, 1f);
            }
            else
            {
                DelayDo(() =>
                {
                    DoAnimLose();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerError();
                }, 1f);
            }
            SetCannotChoice();
        }

        /// <summary>
        /// Three-cover variant. It lifts the covers at all three answer indices and treats the
        /// choice named "1" as correct.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            var temp1_obj = dangbans[answer1Index % dangbans.Count];
            temp1_obj.transform.DOLocalMove(temp1_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp1_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);

            var temp2_obj = dangbans[answer2Index % dangbans.Count];
            temp2_obj.transform.DOLocalMove(temp2_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp2_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);

            var temp3_obj = dangbans[answer3Index % dangbans.Count];
            temp3_obj.transform.DOLocalMove(temp3_obj.transform.localPosition + new Vector3(0, 200), 1).SetEase(Ease.OutQuad);
            temp3_obj.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InQuad);

            if (currentChoiceTarget.name == "1")
            {
                DelayDo(() =>
                {
                    DoAnimWin();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerCorrect();
                }, 1f);
            }
            else
            {
                DelayDo(() =>
                {
                    DoAnimLose();
                }, 2f);
                DelayDo(() =>
                {
                    tiban.GetComponent<Animator>().Play("out");
                    OnAnswerError();
                }, 1f);
            }
            SetCannotChoice();
        }
        /// <summary>
        /// Clearing currentCursor also stops Update from re-showing the cursor after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Destroys every outline clone from this round. Setting the list to null lets
        /// StartRandomAPosition start a new one.
        /// </summary>
        private void clearOutLines()
        {
            if (outlines != null)
            {
                for (var i = 0; i < outlines.Count; i++)
                {
                    Destroy(outlines[i]);
                }
            }
            outlines = null;
        }

        /// <summary>
        /// Handles a correct answer. In PK mode it records PKResult; otherwise it counts the answer
        /// and clears ReAnswer. At 1 second the correct sound plays with the "dui" state of
        /// ox_spine. At 2.5 seconds DoGameFadeOut runs if another stage follows outside PK mode,
        /// and NextGame follows 1 second later, 3.5 seconds after this call.
        /// </summary>
        public void OnAnswerCorrect()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L3_3");
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L3_4");
            clearOutLines();
            isReIntroduce = false;
            reIntroduceTime = 0f;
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
            var delayDo = 1f;
            DelayDo(() =>
            {

                SingletonMono<SoundMgr>.Instance.PlayCorrect();

                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, delayDo);
            var delayTime = 1.5f;
            DelayDo(() =>
                {
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        DoGameFadeOut();
                    }
                    var delayOutTime = 1;
                    DelayDo(() =>
                        {
                            NextGame();
                        }, delayOutTime);
                }, delayDo + delayTime);
        }
        public void DoGameFadeOut()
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
        }
        bool PKResult;
        /// <summary>
        /// Handles a wrong answer. In PK mode it records PKResult as false; otherwise it counts an
        /// error and sets ReAnswer so the stage replays. The error sound and the "cuo" state play
        /// at once. NextGame follows after 3 seconds, or 3.5 seconds for attackType 4 to match
        /// DoAnimLose's longer delays.
        /// </summary>
        public void OnAnswerError()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L3_3");
            clearOutLines();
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
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });
            float t = 3f;
            if (isPKModel)
            {
                t = 3f;
            }
            if(attackType == 4)
            {
                t = t + 0.5f;
            }
            DelayDo(() =>
            {
                NextGame();
            }, t);
        }

        /// <summary>
        /// 做提示
        /// </summary>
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

        /// <summary>
        /// 停止提示
        /// </summary>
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
        /// Returns a spine to its setup pose with no tracks. Nothing happens if the skeleton is not
        /// built yet.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var spine = g.GetComponent<SkeletonGraphic>();
            if (spine.Skeleton != null)
            {
                spine.Skeleton.SetToSetupPose();
                spine.AnimationState.ClearTracks();
            }
        }

        bool playedPK;
        bool isPKModel;

        /// <summary>
        /// Maps the current play mode to PK or not. Review, DayTask, DayTaskRestart and any
        /// unlisted mode give false, while Pk also reads pkRound from PkQuestionMgr.
        /// </summary>
        bool IsPKMode()
        {
            var flag = false;
            if (!flag)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        //非PK游戏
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
        /// Records g's local position the first time g is seen and passes that stored position on
        /// every later call, so repeated feedback uses the original position even if g has moved.
        /// Each call adds a new DelayPlayer component to g.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var drwd = g.AddComponent<Solraro.DelayPlayer>();
            drwd.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var drwd = g.AddComponent<Solraro.DelayPlayer>();
            drwd.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        // 防止开关失活优化
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        #endregion
        #region Score_Sender
        #endregion
        #region Panel_Action
        /// <summary>
        /// Restores Time.timeScale to 1 in case the panel is destroyed while paused. It also kills
        /// every DOTween tween, including the endless shake and the cover tweens.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnRegisterGetPauseEvent();
            Time.timeScale = 1;
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
        }
        #endregion
        #endregion
        #region Other


        // dictionary is layers
        Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// Currently selected navigation target. GetNextInputObject measures from it and returns it
        /// when no target lies in the pressed direction.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Replaces the whole layer map, which drops every target registered in the previous round.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }
        /// <summary>
        /// Creates the layer's list on first use and ignores a target already in that layer.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// Removes the object from the first layer found to contain it.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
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

        public void ClearEvents()
        { }

        /// <summary>
        /// Returns the target in currentLayer closest to lastCheck by squared distance, excluding
        /// lastCheck itself. The distance is measured from lastCheck, not from the argument.
        /// Returns null when the layer holds a single target.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            var checks = inputLayerChecks[currentLayer];
            if (checks.Count == 1)
            {
                return null;
            }
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;
            foreach (var check in checks)
            {
                if (!(check == lastCheck.gameObject))
                {
                    Vector3 sub = check.transform.position - lastCheck.transform.position;
                    float distance = Vector3.SqrMagnitude(sub);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestTarget = check;
                    }
                }
            }
            return nearestTarget;
        }
        /// <summary>
        /// Finds the first layer containing g and makes g the navigation start and that layer
        /// current. If g is in no layer, lastCheck and currentLayer keep their old values, but g
        /// still becomes the current choice.
        /// </summary>
        void SetDefaultInputObject(GameObject g)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains((g.gameObject)))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
            currentChoiceTarget = g;
        }
        /// <summary>
        /// Moves the selection to the target nearest lastCheck, highlights it, then drops
        /// gameObject from its layer. When no other target exists, selection and layers stay as
        /// they are and null is returned.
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
        /// Finds the layer 1 target nearest to center by squared distance. Layer 1 must already
        /// exist in inputLayerChecks.
        /// </summary>
        GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 cp = center.transform.position;
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;

            var checks = inputLayerChecks[1];
            foreach (var check in checks)
            {
                Vector3 sub = cp - check.transform.position;
                float distance = Vector3.SqrMagnitude(sub);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestTarget = check;
                }
            }
            return nearestTarget;
        }

        /// <summary>
        /// 根据移动方向，获得下一个目标
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Considers currentLayer's targets other than lastCheck whose direction from lastCheck
            // lies within angleOfCheck of the input, and picks the nearest by squared distance.
            // Example with Right pressed: an offset of (100, 100) has a dot of 0.71, above cos 60
            // = 0.5, and qualifies. An offset of (50, 200) has a dot of 0.24 and is skipped.
            inputDirection = Vector3.Normalize(inputDirection);
            var checks = inputLayerChecks[(currentLayer)];
            float cos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);// cos（x）判断方向
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;
            foreach (var check in checks)
            {
                if ((!(check == lastCheck)))
                {
                    Vector3 sub = check.transform.position - lastCheck.transform.position;
                    Vector3 subNormalized = Vector3.Normalize(sub);
                    float dot = Vector3.Dot(subNormalized, inputDirection);
                    if (dot > cos)
                    {
                        float distance = Vector3.SqrMagnitude(sub);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearestTarget = check;

                        }
                    }
                }
            }
            // With no target in the cone the selection stays on lastCheck. lastCheck is returned
            // either way, so Update re-highlights the same object.
            if ((nearestTarget != null))
            {
                lastCheck = nearestTarget;
            }
            return lastCheck;
        }

        void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }
        /// <summary>
        /// Applies the premultiplied-alpha SkeletonGraphic shader to each object in the list. Every
        /// object needs a SkeletonGraphic component.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                var skel = g.GetComponent<SkeletonGraphic>();
                skel.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        #endregion
        #region Extends
        #endregion
    }
}
