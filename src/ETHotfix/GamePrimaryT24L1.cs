/*
 * Runs a three-level board game on a UI canvas: a character hops along a route of points by the
 * number last passed to TriggerANumber, confirmed with the Enter input or the OK button.
 * StartGame1–3 rebuild a per-level occupancy map, scatter forward and backward step tiles, three
 * keys and fish onto random route indices, then open input. OnChoiceGame1 builds the hop path,
 * chains DOTween hops through DoCharacterMove and, on landing, resolves the tile there: step tiles
 * start another move, a fish ends the round as an error, a key fills a slot, and reaching the
 * route end wins only with all three keys. OnAnswerCorrect and OnAnswerError schedule the fade-out
 * and NextGame, which advances the level, replays it after an error, or reports a PK result.
 * Nearly all timing goes through DelayDo.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// Inherits the pause flag, hint switch, score counters, GameOverSendScore and the pause-event
    /// helpers from GameBasePanel. The public scene fields below are Unity-serialized and assigned
    /// in the inspector.
    /// </summary>
    public class GamePrimaryT24L1 : GameBasePanel
    {
        /// <summary>
        /// Scene references named after the hierarchy. Start looks up children of several of them
        /// by path, such as "dui", "qipao2" or "a/b", so renaming those children makes Start fail.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject bg;
        public GameObject bg_spine;
        public GameObject yaoshi;
        public GameObject yaoshi_a;
        public GameObject yaoshi_a_2;
        public GameObject yaoshi_a_1;
        public GameObject yaoshi_b;
        public GameObject yaoshi_b_2;
        public GameObject yaoshi_b_1;
        public GameObject yaoshi_c;
        public GameObject yaoshi_c_2;
        public GameObject yaoshi_c_1;
        public GameObject qipao_texiao;
        public GameObject dixing;
        public GameObject dixing_1;
        public GameObject dixing_2;
        public GameObject dixing_3;
        public GameObject daoju;
        public GameObject daoju_yaoshi_spine;
        public GameObject daoju_yaoshi_spine_Image;
        public GameObject daoju_jia_spine;
        public GameObject daoju_jia_spine_Image;
        public GameObject daoju_jian_spine;
        public GameObject daoju_jian_spine_Image;
        public GameObject daoju_yu_spine;
        public GameObject daoju_yu_spine_dian_texiao;
        public GameObject daoju_yu_spine_dian_texiao_LightningOrbSharp;
        public GameObject daoju_yu_spine_dian_texiao_LightningOrbSharp_Ring;
        public GameObject xiongguo_spine;
        public GameObject ruchang_texiao;
        public GameObject yaoshi_texiao;
        /// <summary>
        /// Board whose Animator plays "enter" once per panel and "tibanLoop" each round. Its speed
        /// is set to 0 while the character moves and back to tibanSpeed whenever input opens.
        /// </summary>
        public GameObject tiban;
        public GameObject tiban_ban;
        public GameObject tiban_ban_1;
        public GameObject tiban_ban_2;
        public GameObject tiban_ban_3;
        public GameObject tiban_ban_4;
        public GameObject tiban_ban_5;
        public GameObject tiban_ban_6;
        public GameObject win_texiao;
        public GameObject kaichangqipao_texiao;
        
        public GameObject okButton;
        /// <summary>
        /// Cached by getCanvas on first use.
        /// </summary>
        Canvas canvas;
        
        /// <summary>
        /// Route points per level in walk order. Index 0 is where the character appears. Tiles are
        /// placed on indices 1..20 for levels 1 and 2 and 1..22 for level 3, so each list needs at
        /// least one entry more than the highest index placed.
        /// </summary>
        public List<GameObject> rote1;
        public List<GameObject> rote2;
        public List<GameObject> rote3;
        
        /// <summary>
        /// Indexed by step value. Slot 0 is null, so a value of 1..5 from Random.Range(1, 6) picks
        /// add1..add5 or reduce1..reduce5 directly.
        /// </summary>
        private List<Texture2D> addFootStepTextures;
        private List<Texture2D> reduceFootStepTextures;
        
        public GameObject footEffect;
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Seconds of idle time, counted in Update while the hint timer runs, before DoTipContent
        /// fires once.
        /// </summary>
        float tipMaxTime = 10f;
        bool playPrologue = true;

        /// <summary>
        /// Current level, 1..3. It starts at 0, and NextGame's normal path increments it before
        /// choosing StartGame1..3, so reaching 4 sends the score instead.
        /// </summary>
        int gameLayer;
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome of the single PK round, set by OnAnswerCorrect or OnAnswerError and reported to
        /// PkQuestionMgr by the following NextGame call.
        /// </summary>
        bool PKResult;
        /// <summary>
        /// Set after a non-PK error so NextGame replays the same level instead of advancing.
        /// OnAnswerCorrect and RestartGame clear it.
        /// </summary>
        bool ReAnswer;
        /// <summary>
        /// tip switches the idle timer on, doTip latches once the hint has fired, and
        /// tipCurrentTime holds the seconds counted. PauseTip and ReTip reset all three together.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        /// <summary>
        /// Guards the PK path: the first NextGame call in PK mode plays the round, and the next
        /// call reports the result instead.
        /// </summary>
        bool playedPK;
        
        List<GameObject> toShowList;

        GameObject currentChoiceTarget;
        GameObject currentCursor;

        /// <summary>
        /// While true, Update and the OK button ignore input. Start clears it after base.Start.
        /// </summary>
        bool isPrologue;

        /// <summary>
        /// Counted up only by the first StartGame call, so the board's "enter" animation plays once
        /// per panel, not once per level.
        /// </summary>
        int gameCount;

        /// <summary>
        /// Animator speed for the board while input is open: 1.6666666 on level 1, 2 on level 2 and
        /// 2.5 on level 3.
        /// </summary>
        float tibanSpeed;
        /// <summary>
        /// Route index the character stands on, starting at 0 each level. After each landing it is
        /// also the key looked up in usesMap and in the tile maps.
        /// </summary>
        int currentIndex;

        public Texture2D add1Texture;
        public Texture2D add2Texture;
        public Texture2D add3Texture;
        public Texture2D add4Texture;
        public Texture2D add5Texture;
        public Texture2D reduce1Texture;
        public Texture2D reduce2Texture;
        public Texture2D reduce3Texture;
        public Texture2D reduce4Texture;
        public Texture2D reduce5Texture;
        
        /// <summary>
        /// Route index to occupied flag, rebuilt per level with keys 1..20, 1..21 or 1..22, all
        /// false. Placement sets entries to true and nothing sets them back, so a consumed tile's
        /// index still reads as occupied.
        /// </summary>
        Dictionary<int, bool> usesMap;
        /// <summary>
        /// Route index to key object. InitFishPositions also adds fish here, so its values include
        /// the fish, while fishsmap holds the fish alone.
        /// </summary>
        Dictionary<int, GameObject> keysMap;
        /// <summary>
        /// The index maps (route index to tile) lose an entry when the character lands on that
        /// tile. The value maps (tile to step value 1..5) keep every tile, so the value can still
        /// be read after removal and DoGameFadeOut can still destroy the object.
        /// </summary>
        Dictionary<int, GameObject> addFootstepsmap;
        Dictionary<GameObject, int> addFootstepsContents;
        Dictionary<int, GameObject> reduceFootstepsmap;
        Dictionary<GameObject, int> reduceFootstepsContents;
        Dictionary<int, GameObject> fishsmap;
        /// <summary>
        /// Key slots still waiting to be shown, in a, b, c order. Each collected key takes the
        /// first slot, and an empty list at the route end means a win.
        /// </summary>
        List<GameObject> yaoshiToshows;

        /// <summary>
        /// Clip name Update replays every 10 s while isReIntroduce is on.
        /// </summary>
        string introduceString = string.Empty;

        /// <summary>
        /// Plays the level instruction clip. StopSoundDetal stops the same clip when a round ends.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L1");
        }
        public void PlaySounXiongguoTiao()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L1XiongguoTiao");
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT24L1");
        }

        /// <summary>
        /// Walks up from the parent until a transform carrying a Canvas is found, then caches that
        /// Canvas. The panel must sit under a Canvas for the walk to stop.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform tempTransform = gameObject.transform.parent;
                while (tempTransform.GetComponent<Canvas>() == null)
                {
                    tempTransform = tempTransform.transform.parent;
                }

                canvas = tempTransform.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }
        /// <summary>
        /// Sizes a UI rect to the whole screen in canvas units by dividing pixels by the canvas
        /// scaleFactor. For example, a 1920x1080 screen at scaleFactor 2 gives 960x540.
        /// </summary>
        void FullScreenTarget(GameObject g)
        {
            RectTransform m_RectTransform = g.GetComponent<RectTransform>();
            m_RectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Sets up background audio, pause handling, runtime shaders and the OK button, then
        /// resolves the play mode and shows the title. isPKModel and pkRound are set here, before
        /// the delayed NextGame from ShowTitle reads them.
        /// </summary>
        protected override void Start()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L1HaidiBeijing", true);
            //注册暂停事件    
            RegisterGetPauseEvent((bool isPause) =>
            {
                // Pausing sets Time.timeScale to 0, which halts DOTween's default time-scaled
                // tweens and makes Update's Time.deltaTime counts add nothing. OnDestroy sets it
                // back to 1.
                if (isPause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            });
            // Shaders are assigned by name at run time. Shader.Find returns only shaders included
            // in the build, and every Find by path in this block expects that child to exist under
            // its parent.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            
            // Slot 0 is left null so the list index equals the step value 1..5 drawn during
            // placement.
            addFootStepTextures = new List<Texture2D>()
            {
                null,
                add1Texture,
                add2Texture,
                add3Texture,
                add4Texture,
                add5Texture,
            };
            reduceFootStepTextures = new List<Texture2D>()
            {
                null,
                reduce1Texture,
                reduce2Texture,
                reduce3Texture,
                reduce4Texture,
                reduce5Texture,
            };
            
            footEffect.GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            footEffect.transform.Find("Glow").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            footEffect.transform.Find("Dust").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            
            qipao_texiao.GetComponent<Renderer>().material.shader = Shader.Find("UI/Unlit/Transparent Area");
            qipao_texiao.transform.Find("qipao2").GetComponent<Renderer>().material.shader = Shader.Find("UI/Unlit/Transparent Area");
            qipao_texiao.transform.Find("qipao3").GetComponent<Renderer>().material.shader = Shader.Find("UI/Unlit/Transparent Area");
            qipao_texiao.transform.Find("qipao4").GetComponent<Renderer>().material.shader = Shader.Find("UI/Unlit/Transparent Area");
            qipao_texiao.transform.Find("qipao5").GetComponent<Renderer>().material.shader = Shader.Find("UI/Unlit/Transparent Area");
            
            ruchang_texiao.transform.Find("a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            ruchang_texiao.transform.Find("a/a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            ruchang_texiao.transform.Find("a/b").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            ruchang_texiao.transform.Find("a/d").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            ruchang_texiao.transform.Find("a/e").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            ruchang_texiao.transform.Find("a/f").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            
            yaoshi_texiao.transform.Find("a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/a").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/b").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/c").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/d").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/e").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/f").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            yaoshi_texiao.transform.Find("a/g").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
            yaoshi_texiao.transform.Find("a/h").GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            win_texiao.transform.Find("a").GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Alpha Blended Area");
            daoju_yu_spine_dian_texiao_LightningOrbSharp.GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");
            daoju_yu_spine_dian_texiao_LightningOrbSharp_Ring.GetComponent<Renderer>().material.shader =
                Shader.Find("Mobile/Particles/Additive");

            kaichangqipao_texiao.GetComponent<Renderer>().material.shader =
                Shader.Find("UI/Unlit/Transparent Area");
            
            // The bubble effect is switched on from the start, before any level is built.
            qipao_texiao.SetActive(true);
            

            // Same confirm path as the Enter input in Update. It is ignored while paused, while
            // input is closed or during the prologue. Otherwise it closes input, stops the hint
            // and resolves a forward move of lastNumber steps.
            okButton.AddClickEvent().OnClick(() =>
            {
                bool isPause = false;
                if (this.isPause)
                {
                    isPause = true;
                }

                if (!canChoice)
                {
                    isPause = true;
                }

                if (isPause)
                {
                    return;
                }

                if (isPrologue)
                {
                    return;
                }

                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                SetCannotChoice();
                PauseTip();
                OnChoiceGame1(true, lastNumber);
            });
            base.Start();
            
            
            isPrologue = false;
            // The selection tables must exist before any of the nearest-target helpers run.
            InitLayerChecks();

            isPKModel = IsPKMode();
            ShowTitle();
        }
        /// <summary>
        /// Gives a Spine graphic the premultiplied-alpha SkeletonGraphic shader.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
        /// <summary>
        /// Shows the title and name clip for 4 s. It then starts the opening bubbles, hides the
        /// title, shows the game content, and 2 s later (6 s after the call) enters the first round
        /// through NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2");
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT24L1");
            DelayDo(() =>
            {
                //开场动画
                kaichangqipao_texiao.SetActive(true);
                kaichangqipao_texiao.GetComponent<ParticleSystem>().Play();
                title.SetActive(false);

                gameContent.SetActive(true);

                InitAllGameStates();

                DelayDo(() =>
                {
                    NextGame();
                }, 2f);
            }, 4f);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Chooses what runs next. After a non-PK error, ReAnswer replays the current level. In PK
        /// mode, the first call plays the single level given by pkRound, and the second call
        /// reports Win or Lose. Otherwise gameLayer goes up by one: 0 becomes 1 and starts level 1,
        /// while 3 becomes 4 and sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the idle timer only when it is already running.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            if (ReAnswer)
            {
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
            }
            else
            {
                if (isPKModel)
                {
                    if (!playedPK)
                    {
                        playedPK = true;
                        // pkRound 1 and 2 pick levels 1 and 2. Any other value, including 0, picks
                        // level 3.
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
                    gameLayer += 1;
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
        /// Replays the instruction and reopens input on the current level through AfterGameInit,
        /// without rebuilding any tiles.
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
        /// Moves cursor1 onto the target and makes the target the last sibling so it draws above
        /// its siblings in the UI. The per-level branches do nothing.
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
            
            currentCursor = cursor1;
            
            currentCursor.transform.position = defaultTarget.transform.position;

            currentChoiceTarget = defaultTarget;

            defaultTarget.transform.SetAsLastSibling();
        }
        /// <summary>
        /// Starts the board loop animation and opens input 0.5 s later. SetCanChoice also sets the
        /// board speed back to tibanSpeed.
        /// </summary>
        public void DoGameProgress()
        {
            tiban.GetComponent<Animator>().Play("tibanLoop");
            DelayDo((() =>
            {
                SetCanChoice();
            }), 0.5f);
        }
        /// <summary>
        /// Runs at the end of each StartGame and from RestartGame: it begins the board loop and
        /// restarts the idle timer from 0.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
        }

        /// <summary>
        /// 初始化一个位置随机不重复的列表
        /// </summary>
        /// <param name="gameObjects"></param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            //先获取位置
            List<Vector3> orgVectors = new List<Vector3>();
            // Shuffles the objects, then moves the i-th drawn object onto the i-th original
            // position, so the set of positions stays the same while objects swap places. The
            // passed list is empty afterwards because every draw removes its object from it.
            foreach (var g in gameObjects)
            {
                orgVectors.Add(g.transform.position);
            }


            //再随机生成列表
            toShowList = new List<GameObject>();
            // j-- followed by j++ leaves j at 0, so i runs from Count down to 1 and each pass
            // draws one of the i objects left. With 3 objects the draws pick from 3, then 2, then
            // 1.
            for (int i = gameObjects.Count, j = 0; i > j; i--, j--, j++)
            {
                int random = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[random]);
                gameObjects.RemoveAt(random);
            }


            //再按位置顺序生成
            for (int i = 0; i < orgVectors.Count; i++)
            {
                toShowList[i].transform.position = orgVectors[i];
            }
        }

        void prologue()
        {
        }


        /// <summary>
        /// Step count set by TriggerANumber and used as the forward distance on confirm. It starts
        /// at -1 until a number arrives.
        /// </summary>
        int lastNumber = -1;
        public void TriggerANumber(int number)
        {
            lastNumber = number;

        }

        /// <summary>
        /// Places exactly three keys, one per key slot, on distinct free indices in [start, end].
        /// It replaces keysMap, so it must run after usesMap is rebuilt and before
        /// InitFishPositions, which adds into the new map. The redraw loop ends only when it finds
        /// a free index, so the range must still hold three free slots.
        /// </summary>
        public void InitYaoshiPositions(int start, int end, List<GameObject> rote)
        {
            keysMap = new Dictionary<int, GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // Each key is a clone of the template, created under the template's parent.
                GameObject keyItem = Instantiate(daoju_yaoshi_spine, daoju_yaoshi_spine.transform.parent);
                
                while (true)
                {
                    // Random.Range with int arguments excludes the maximum, so end + 1 makes end
                    // itself possible.
                    int random = UnityEngine.Random.Range(start, end + 1);
                    if (usesMap[random] == false)
                    {
                        usesMap[random] = true;
                        keysMap.Add(random,keyItem);
                        keyItem.transform.position = rote[random].transform.position;
                        keyItem.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        // The key's child Image is shown and its BoneFollowerGraphic enabled 0.1 s
                        // after placement. The lambda captures this iteration's keyItem, so each
                        // delay acts on its own key.
                        DelayDo(() =>
                        {
                            var image = keyItem.transform.Find("Image").gameObject;
                            image.SetActive(true);
                            image.GetComponent<BoneFollowerGraphic>().enabled = true;
                        },0.1f);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Places initCount forward tiles on free indices in [start, end]. Each tile gets a value
        /// 1..5 that sets both its sprite and its extra steps. An index whose two neighbours are
        /// both already occupied, by any kind of tile, is redrawn: with 4 and 6 taken, 5 is
        /// redrawn, while with only 4 taken, 5 is accepted.
        /// </summary>
        public void InitAddFootstepsPositions(int start, int end, List<GameObject> rote, int initCount)
        {
            addFootstepsContents = new Dictionary<GameObject, int>();
            addFootstepsmap = new Dictionary<int, GameObject>();

            for (int i = 0; i < initCount; i++)
            {
                GameObject footstepItem = Instantiate(daoju_jia_spine, daoju_jia_spine.transform.parent);

                while (true)
                {
                    int random = UnityEngine.Random.Range(start, end + 1);
                    if (usesMap[random] == false)
                    {
                        bool forwardExist = usesMap.ContainsKey(random + 1);
                        bool backExist = usesMap.ContainsKey(random - 1);
                        bool forwardIsFootStep = false;
                        bool backIsFootStep = false;
                        if (forwardExist)
                        {
                            if (usesMap[random + 1] == true)
                            {
                                forwardIsFootStep = true;
                            }
                        }
                        
                        if (backExist)
                        {
                            if (usesMap[random - 1] == true)
                            {
                                backIsFootStep = true;
                            }
                        }

                        if (forwardIsFootStep && backIsFootStep)
                        {
                            continue;
                        }
                        
                        
                        usesMap[random] = true;
                        addFootstepsmap.Add(random, footstepItem);

                        // The value 1..5 is used as the texture index, as the "T24L1Qianjin" clip
                        // suffix and as the number of extra steps walked.
                        int randomColor = UnityEngine.Random.Range(1, 6);

                        Texture2D texture = addFootStepTextures[randomColor];
                        // A new Sprite is built from the chosen texture for each tile, covering
                        // the whole texture with a centred pivot.
                        footstepItem.transform.Find("Image").GetComponent<Image>().sprite =
                            Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        
                        addFootstepsContents.Add(footstepItem, randomColor);
                        footstepItem.transform.position = rote[random].transform.position;
                        footstepItem.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        // Tiles sit at 0.7 scale, 25 local units below their route point.
                        footstepItem.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
                        footstepItem.transform.localPosition += new Vector3(0,-25,0);
                        DelayDo(() =>
                        {
                            var image = footstepItem.transform.Find("Image").gameObject;
                            image.SetActive(true);
                            image.GetComponent<BoneFollowerGraphic>().enabled = true;
                        },0.1f);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same placement and neighbour rule as the forward tiles, for backward tiles.
        /// Their value 1..5 is the number of steps walked back and the "T24L1Houtui" clip suffix.
        /// It runs after the forward tiles, so those indices already count as occupied in its
        /// checks.
        /// </summary>
        public void InitReduceFootstepsPositions(int start, int end, List<GameObject> rote, int initCount)
        {
            reduceFootstepsContents = new Dictionary<GameObject, int>();
            reduceFootstepsmap = new Dictionary<int, GameObject>();
            for (int i = 0; i < initCount; i++)
            {
                GameObject footstepItem = Instantiate(daoju_jian_spine, daoju_jia_spine.transform.parent);

                while (true)
                {
                    int random = UnityEngine.Random.Range(start, end + 1);
                    if (usesMap[random] == false)
                    {
                        bool forwardExist = usesMap.ContainsKey(random + 1);
                        bool backExist = usesMap.ContainsKey(random - 1);
                        bool forwardIsFootStep = false;
                        bool backIsFootStep = false;
                        if (forwardExist)
                        {
                            if (usesMap[random + 1] == true)
                            {
                                forwardIsFootStep = true;
                            }
                        }

                        if (backExist)
                        {
                            if (usesMap[random - 1] == true)
                            {
                                backIsFootStep = true;
                            }
                        }

                        if (forwardIsFootStep && backIsFootStep)
                        {
                            continue;
                        }


                        usesMap[random] = true;
                        reduceFootstepsmap.Add(random, footstepItem);

                        int randomColor = UnityEngine.Random.Range(1, 6);

                        Texture2D texture = reduceFootStepTextures[randomColor];
                        footstepItem.transform.Find("Image").GetComponent<Image>().sprite =
                            Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                        reduceFootstepsContents.Add(footstepItem, randomColor);
                        footstepItem.transform.position = rote[random].transform.position;
                        footstepItem.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        footstepItem.transform.localScale =new Vector3(0.7f,0.7f,0.7f);
                        footstepItem.transform.localPosition += new Vector3(0, -25, 0);
                        DelayDo(() =>
                        {
                            var image = footstepItem.transform.Find("Image").gameObject;
                            image.SetActive(true);
                            image.GetComponent<BoneFollowerGraphic>().enabled = true;
                        }, 0.1f);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Places initCount fish on free indices with no neighbour rule, adding each to both
        /// fishsmap and keysMap. fishsmap is rebuilt here but keysMap is not, so
        /// InitYaoshiPositions has to run first.
        /// </summary>
        public void InitFishPositions(int start, int end, List<GameObject> rote,int initCount)
        {
            fishsmap = new Dictionary<int, GameObject>();
            for (int i = 0; i < initCount; i++)
            {
                GameObject fishItem = Instantiate(daoju_yu_spine, daoju_yu_spine.transform.parent);
                
                while (true)
                {
                    int random = UnityEngine.Random.Range(start, end + 1);
                    if (usesMap[random] == false)
                    {
                        usesMap[random] = true;
                        keysMap.Add(random,fishItem);
                        fishsmap.Add(random,fishItem);

                        // The electric effect child stays hidden until the character lands on this
                        // fish.
                        fishItem.transform.Find("dian_texiao").gameObject.SetActive(false);
                        fishItem.transform.position = rote[random].transform.position;
                        fishItem.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                      
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets up level 1: a 20-slot occupancy map, board speed 1.6666666, terrain 1, the three
        /// key slots reset to their empty look, and the character placed at route point 0, shown 1
        /// s after its entry effect. It places 3 forward tiles, 3 backward tiles, 3 keys and 3 fish
        /// (12 of 20 slots), and 1 s later sets the board speed and opens input through
        /// AfterGameInit.
        /// </summary>
        public void StartGame1()
        {
            // keyCount is reset here, but the win test reads yaoshiToshows instead.
            keyCount = 0;
            
            usesMap = new Dictionary<int, bool>();
            for (int i = 1; i <= 20; i++)
            {
                usesMap.Add(i, false);
            }

            currentIndex = 0;
            tibanSpeed = 1.6666666f;

            isFinalChoice = false;

            // A fresh list of the three slots for the key-landing code to drain. The "_1" objects
            // start hidden and the "_2" objects shown.
            yaoshiToshows = new List<GameObject>()
            {
                yaoshi_a_1,
                yaoshi_b_1,
                yaoshi_c_1,
            };
            yaoshi.SetActive(true);
            yaoshi_a_1.SetActive(false);
            yaoshi_a_2.SetActive(true);
            yaoshi_b_1.SetActive(false);
            yaoshi_b_2.SetActive(true);
            yaoshi_c_1.SetActive(false);
            yaoshi_c_2.SetActive(true);

            dixing.SetActive(true);
            dixing_1.SetActive(true);

            xiongguo_spine.SetActive(false);
            xiongguo_spine.transform.position = rote1[0].transform.position;

            ruchang_texiao.transform.position = xiongguo_spine.transform.position;
            ruchang_texiao.SetActive(true);
            ruchang_texiao.transform.Find("a").GetComponent<ParticleSystem>().Play();

            DelayDo(() =>
            {
                xiongguo_spine.SetActive(true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_daiji", true);
            }, 1f);

            if (gameCount == 0)
            {
                gameCount += 1;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float delayTime = 1f;

            // Order matters here: forward tiles first, then backward tiles and keys, and fish last
            // because fish are added into the keysMap that InitYaoshiPositions creates.
            InitAddFootstepsPositions(1, 20, rote1, 3);
            InitReduceFootstepsPositions(1, 20, rote1,3);
            InitYaoshiPositions(1, 20, rote1);
            InitFishPositions(1, 20, rote1,3);

            DelayDo(() =>
            {
                tiban.GetComponent<Animator>().speed = tibanSpeed;
                AfterGameInit(1);
            }, delayTime);
        }

        /// <summary>
        /// Same steps as StartGame1 for level 2, with a 21-slot map, board speed 2, terrain 2 and
        /// rote2. Tiles use indices 1..20 only: 4 forward, 3 backward, 3 keys and 4 fish, filling
        /// 14 slots.
        /// </summary>
        public void StartGame2()
        {
            keyCount = 0;
            
            usesMap = new Dictionary<int, bool>();
            for (int i = 1; i <= 21; i++)
            {
                usesMap.Add(i, false);
            }

            currentIndex = 0;
            tibanSpeed = 2f;

            isFinalChoice = false;

            yaoshiToshows = new List<GameObject>()
            {
                yaoshi_a_1,
                yaoshi_b_1,
                yaoshi_c_1,
            };
            yaoshi.SetActive(true);
            yaoshi_a_1.SetActive(false);
            yaoshi_a_2.SetActive(true);
            yaoshi_b_1.SetActive(false);
            yaoshi_b_2.SetActive(true);
            yaoshi_c_1.SetActive(false);
            yaoshi_c_2.SetActive(true);

            dixing.SetActive(true);
            dixing_1.SetActive(false);
            dixing_2.SetActive(true);

            xiongguo_spine.SetActive(false);
            xiongguo_spine.transform.position = rote2[0].transform.position;

            ruchang_texiao.transform.position = xiongguo_spine.transform.position;
            ruchang_texiao.SetActive(true);
            ruchang_texiao.transform.Find("a").GetComponent<ParticleSystem>().Play();

            DelayDo(() =>
            {
                xiongguo_spine.SetActive(true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_daiji", true);
            }, 1f);

            if (gameCount == 0)
            {
                gameCount += 1;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float delayTime = 1f;
            InitAddFootstepsPositions(1, 20, rote2,4);
            InitReduceFootstepsPositions(1, 20, rote2,3);
            InitYaoshiPositions(1, 20, rote2);
            InitFishPositions(1, 20, rote2,4);
            
            DelayDo(() =>
            {
                tiban.GetComponent<Animator>().speed = tibanSpeed;
                AfterGameInit(2);
            }, delayTime);
        }

        /// <summary>
        /// Same steps for level 3, with a 22-slot map, board speed 2.5, terrain 3 and rote3. Tiles
        /// use indices 1..22: 4 forward, 4 backward, 3 keys and 4 fish, filling 15 of 22 slots.
        /// </summary>
        public void StartGame3()
        {
            keyCount = 0;
            
            usesMap = new Dictionary<int, bool>();
            for (int i = 1; i <= 22; i++)
            {
                usesMap.Add(i, false);
            }

            currentIndex = 0;
            tibanSpeed = 2.5f;

            isFinalChoice = false;

            yaoshiToshows = new List<GameObject>()
            {
                yaoshi_a_1,
                yaoshi_b_1,
                yaoshi_c_1,
            };
            yaoshi.SetActive(true);
            yaoshi_a_1.SetActive(false);
            yaoshi_a_2.SetActive(true);
            yaoshi_b_1.SetActive(false);
            yaoshi_b_2.SetActive(true);
            yaoshi_c_1.SetActive(false);
            yaoshi_c_2.SetActive(true);

            dixing.SetActive(true);
            dixing_1.SetActive(false);
            dixing_2.SetActive(false);
            dixing_3.SetActive(true);


            xiongguo_spine.SetActive(false);
            xiongguo_spine.transform.position = rote3[0].transform.position;

            ruchang_texiao.transform.position = xiongguo_spine.transform.position;
            ruchang_texiao.SetActive(true);
            ruchang_texiao.transform.Find("a").GetComponent<ParticleSystem>().Play();

            DelayDo(() =>
            {
                xiongguo_spine.SetActive(true);
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_daiji", true);
            }, 1f);

            if (gameCount == 0)
            {
                gameCount += 1;
                tiban.SetActive(true);
                tiban.GetComponent<Animator>().Play("enter");
            }

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float delayTime = 1f;
            InitAddFootstepsPositions(1, 22, rote3,4);
            InitReduceFootstepsPositions(1, 22, rote3,4);
            InitYaoshiPositions(1, 22, rote3);
            InitFishPositions(1, 22, rote3,4);
            DelayDo(() =>
            {
                tiban.GetComponent<Animator>().speed = tibanSpeed;
                AfterGameInit(3);
            }, delayTime);
        }

        /// <summary>
        /// Runs each frame and does nothing while paused or in the prologue. Otherwise it advances
        /// the round and instruction-repeat timers, turns the Enter input into a confirm while
        /// input is open, and fires the idle hint once after tipMaxTime.
        /// </summary>
        void Update()
        {
            
            if (GetPause())
            {
                return;
            }

            if (isPrologue)
            {
                return;
            }

            if (isGameStart)
            {
                // timerCount grows only after NextGame has started a round.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the leftover time, so the clip
                    // repeats on a steady 10 s beat. For example, at 10.02 s it plays and the
                    // count carries 0.02.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;

                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            

            // Input closes before the move starts, so further Enter presses are ignored until the
            // landing reopens it.
            if (canChoice)
            {
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(true, lastNumber);
                }
            }

            // The hint fires once per idle period: doTip stays true until PauseTip or ReTip resets
            // it. The inherited isTips flag must also be on.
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

        /// <summary>
        /// Stops the idle timer and clears its state. ReTip restarts counting from 0.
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

        /// <summary>
        /// Index into nextPositions of the hop in progress.
        /// </summary>
        private int moveID;
        /// <summary>
        /// Called once, after the last hop has landed.
        /// </summary>
        private Action domoveCallback;
        /// <summary>
        /// Direction band of the latest hop, 1..4. It picks the idle, cheer, cry and shock poses
        /// and decides whether the character is mirrored on x.
        /// </summary>
        int lastDirV;
      
        /// <summary>
        /// Starts a hop chain from the first entry of nextPositions. nextPositions must hold at
        /// least one point, because DoCharacterMove reads entry moveID straight away.
        /// </summary>
        public void BeginCharacterMove(Action callback)
        {
            moveID = 0;

            domoveCallback = callback;
            DoCharacterMove();
        }
        
        /// <summary>
        /// Performs one hop. It picks a jump animation from the hop direction and tweens the
        /// character to the next point over 0.7 s with OutQuad. It then calls itself for the next
        /// point or, after the last point, sets the idle pose and runs the callback. The scale
        /// reset at the start means mirroring applies only to the final pose.
        /// </summary>
        public void DoCharacterMove()
        {
            xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);

            var normalPosition = Vector3.Normalize(nextPositions[moveID] - xiongguo_spine.transform.position);
            float angle = Mathf.Atan2(normalPosition.y, normalPosition.x);
            // Atan2 gives an angle in -π..π, which is remapped to 0..1 and split into quarter
            // bands. If the remap is linear, a hop straight down (-π/2) gives 0.25 and band 1,
            // right (0) gives 0.5 and band 2, up (π/2) gives 0.75 and band 3, and left (π) gives
            // 1.0 and band 4.
            float simpleAngle = OtherEx.remap(-Mathf.PI, Mathf.PI, 0, 1, Mathf.Atan2(normalPosition.y, normalPosition.x));
            
            PlaySounXiongguoTiao();
            if (simpleAngle >= 0 && simpleAngle <= 0.25f)
            {
                lastDirV = 1;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_tiaozuo", false);
            }
            else if (simpleAngle > 0.25f && simpleAngle <= 0.5f)
            {
                lastDirV = 2;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_tiaoyou", false);
            }
            else if (simpleAngle > 0.5f && simpleAngle <= 0.75f)
            {
                lastDirV = 3;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_tiaoyou", false);
            }
            else if (simpleAngle > 0.75f && simpleAngle <= 1.0f)
            {
                lastDirV = 4;
                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_tiaozuo", false);
            }

            // The tween's OnComplete drives the chain, so hops run strictly one after another.
            // DOTween.KillAll in OnDestroy stops a chain in progress.
            xiongguo_spine.transform.DOMove(nextPositions[moveID], 0.7f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                // Bands 2 and 4 end with the character mirrored (x scale -1), and bands 1 and 3
                // end unmirrored.
                if (moveID == nextPositions.Count - 1)
                {
                    if (lastDirV == 1)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_daiji", true);
                    }
                    else if (lastDirV == 2)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_daiji", true);
                    }
                    else if (lastDirV == 3)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_daiji", true);
                    }
                    else if (lastDirV == 4)
                    {
                        xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                        xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "B_daiji", true);
                    }
                    // The callback runs after the idle pose is set, so OnChoiceGame1's landing
                    // logic can replace that pose with a shock, cheer or cry animation.
                    domoveCallback();
                }
                else
                {
                    moveID += 1;
                    DoCharacterMove();
                }
            });
        }
        
        /// <summary>
        /// World positions of the hops for the current move, built by AddFootSteps or
        /// ReduceFootSteps and walked by DoCharacterMove.
        /// </summary>
        private List<Vector3> nextPositions;

        /// <summary>
        /// Collects up to lastNumber forward points after currentIndex, stopping at the route's
        /// last point and setting isFinalChoice there. For a 21-point route, currentIndex 18 and 3
        /// steps, points 19 and 20 are added; 20 is the last point, so the loop stops with two hops
        /// and isFinalChoice set. A value of 0 or less adds nothing.
        /// </summary>
        public void AddFootSteps(int lastNumber, List<GameObject> rote)
        {
            nextPositions = new List<Vector3>();

            for (int i = 1; i <= lastNumber; i++)
            {
                if (currentIndex + i < rote.Count)
                {
                    nextPositions.Add(rote[currentIndex + i].transform.position);

                    if (currentIndex + i + 1 >= rote.Count)
                    {
                        isFinalChoice = true;
                        break;
                    }
                }
                else
                {
                    isFinalChoice = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Collects up to lastNumber points going back from currentIndex and stops at point 0. It
        /// never sets isFinalChoice. From index 2 with 5 steps, it adds points 1 and 0 only.
        /// </summary>
        public void ReduceFootSteps(int lastNumber, List<GameObject> rote)
        {
            nextPositions = new List<Vector3>();

            for (int i = 1; i <= lastNumber; i++)
            {
                if (currentIndex - i >= 0)
                {
                    nextPositions.Add(rote[currentIndex - i].transform.position);
                }
                else
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Set when a forward move reaches the route end and reset per level in StartGame. Once
        /// set, the next landing check ends the round.
        /// </summary>
        bool isFinalChoice;
        private int keyCount;
        /// <summary>
        /// Input gate for the Enter input and the OK button. SetCanChoice and SetCannotChoice
        /// switch it.
        /// </summary>
        bool canChoice;

        /// <summary>
        /// PK level index read from PkQuestionMgr in IsPKMode.
        /// </summary>
        private int pkRound;
        private bool isPKModel;
        /// <summary>
        /// First-seen local position per object, for DoAndDelayShowGameObject.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;


        /// <summary>
        /// Resolves one move of number steps on the current level's route, forward when isAdd. It
        /// closes input, stops the board, builds the hop path and shrinks keys and fish during the
        /// hops. After the last hop it updates currentIndex and checks the tile there. Step tiles
        /// start another move 0.5 s later through this same method, so chained tiles resolve one
        /// after another.
        /// </summary>
        public void OnChoiceGame1(bool isAdd, int number)
        {
            var rote = new List<GameObject>();
            if (gameLayer == 1)
            {
                rote = rote1;
            }
            else if (gameLayer == 2)
            {
                rote = rote2;
            }
            else
            {
                rote = rote3;
            }


            // The board animation stops for the move. SetCanChoice restores tibanSpeed.
            SetCannotChoice();
            tiban.GetComponent<Animator>().speed = 0;
            if (isAdd)
            {
                AddFootSteps(number, rote);
            }
            else
            {
                ReduceFootSteps(number, rote);
            }

            
            // While the character moves, keys shrink to 0.7 and drop 25 local units, and fish
            // shrink and rise 12.5. The landing callback undoes these offsets.
            foreach (var g in keysMap.Values)
            {
                g.transform.DOScale(new Vector3(0.7f,0.7f,0.7f),0.5f);

                g.transform.localPosition += new Vector3(0, -25, 0);
            }

            foreach (var g in fishsmap.Values)
            {
                g.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.5f);

                g.transform.localPosition += new Vector3(0, 12.5f, 0);
            }


            BeginCharacterMove(() =>
                {
                    // currentIndex changes by the full number here. Forward moves are capped at
                    // rote.Count and backward moves are floored at 0: from 2, a backward 5 gives
                    // -3, which becomes 0.
                    if (isAdd)
                    {
                        currentIndex += number;
                        if (currentIndex > rote.Count)
                        {
                            currentIndex = rote.Count;
                        }
                    }
                    else
                    {
                        currentIndex -= number;
                        if (currentIndex < 0)
                        {
                            currentIndex = 0;
                        }
                    }
                    
                    foreach (var g in keysMap.Values)
                    {
                        g.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
                        g.transform.localPosition -= new Vector3(0, -25, 0);
                    }

                    foreach (var g in fishsmap.Values)
                    {
                        g.transform.DOScale(new Vector3(1, 1, 1), 0.5f);

                        g.transform.localPosition -= new Vector3(0, 12.5f, 0);
                    }

                    
                    
                    // usesMap stays true for consumed tiles, so the tile maps decide what is here.
                    // An index no map holds any more falls through to the route-end check.
                    if (usesMap.ContainsKey(currentIndex))
                    {
                        if (usesMap[currentIndex] == true)
                        {

                            // Forward tile: removed from its index map so it triggers only once,
                            // shrunk to 0 with a dust effect at the character, and followed 0.5 s
                            // later by a new forward move of its value. The return skips the
                            // route-end check for this landing; the chained move does that check.
                            if (addFootstepsmap.ContainsKey(currentIndex))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1AddReduceFoot");
                                GameObject keyItem = addFootstepsmap[currentIndex];
                                keyItem.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                                addFootstepsmap.Remove(currentIndex);
                                footEffect.transform.position =new Vector3(xiongguo_spine.transform.position.x,xiongguo_spine.transform.position.y,-5);
                                footEffect.GetComponent<ParticleSystem>().Play();
                                
                                // The clip name is the prefix plus the tile's value, so a value of
                                // 3 plays "T24L1Qianjin3". The value comes from the value map,
                                // which still holds the tile.
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Qianjin" + addFootstepsContents[keyItem]);
                                
                                
                                DelayDo(() =>
                                {
                                    OnChoiceGame1(true, addFootstepsContents[keyItem]);
                                }, 0.5f);
                                return;
                            }
                            else if (reduceFootstepsmap.ContainsKey(currentIndex))
                            {
                                // Backward tile: handled like a forward tile, but the chained move
                                // walks back by the tile's value through ReduceFootSteps, so it
                                // cannot reach the route end.
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1AddReduceFoot");
                                GameObject keyItem = reduceFootstepsmap[currentIndex];
                                keyItem.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad);
                                reduceFootstepsmap.Remove(currentIndex);
                                footEffect.transform.position = new Vector3(xiongguo_spine.transform.position.x, xiongguo_spine.transform.position.y, -5);
                                footEffect.GetComponent<ParticleSystem>().Play();
                                
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Houtui" + reduceFootstepsContents[keyItem]);
                                DelayDo(() =>
                                {
                                    OnChoiceGame1(false, reduceFootstepsContents[keyItem]);
                                }, 0.5f);
                                return;
                            }
                            else if (fishsmap.ContainsKey(currentIndex))
                            {
                                // Fish: shows its electric effect, loops the "dian" animation,
                                // ends the round through OnAnswerError and plays the character's
                                // shock pose, mirrored for bands 2 and 4. Input stays closed.
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1BeiYuDian");
                                GameObject keyItem = fishsmap[currentIndex];
                               
                                var spine = keyItem.GetComponent<SkeletonGraphic>().AnimationState;
                                keyItem.transform.Find("dian_texiao").gameObject.SetActive(true);
                                keyItem.transform.Find("dian_texiao/a").GetComponent<ParticleSystem>().Play();
                                spine.SetAnimation(0, "dian", true);

                                OnAnswerError();
                                if (lastDirV == 1)
                                {
                                    xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_beidian", true);
                                } else if (lastDirV == 2)
                                {
                                    xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_beidian", true);
                                } else if (lastDirV == 3)
                                {
                                    xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_beidian", true);
                                }
                                else {
                                    xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                    xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_beidian", true);
                                }
                                return;
                            }
                            else if (keysMap.ContainsKey(currentIndex)) 
                            {
                                // Key: counted, then flown over 1 s to 37 units below its slot's
                                // parent position, where it is destroyed as the slot's "_1" object
                                // appears. Input reopens at once, and with no return here the
                                // route-end check below still runs.
                                SingletonMono<SoundMgr>.Instance.PlayClip("T24L1Yaoshi");
                                yaoshi_texiao.transform.position = xiongguo_spine.transform.position;
                                yaoshi_texiao.SetActive(true);
                                yaoshi_texiao.transform.Find("a").GetComponent<ParticleSystem>().Play();
                                this.keyCount += 1;
                                
                                GameObject key = keysMap[currentIndex];
                                // Slots fill in a, b, c order, whichever key on the route is
                                // taken.
                                GameObject targetYaoshi = this.yaoshiToshows[0];
                                this.yaoshiToshows.RemoveAt(0);

                                float keyMoveDuration = 1f;

                                // The target is the slot parent's localPosition, applied as the
                                // key's own local position.
                                key.transform.DOLocalMove(targetYaoshi.transform.parent.transform.localPosition + new Vector3(0,-37,0), keyMoveDuration).SetEase(Ease.OutQuad).OnComplete(() =>
                                {
                                    targetYaoshi.SetActive(true);
                                    Destroy(key);
                                });
                                keysMap.Remove(currentIndex);
                                SetCanChoice();
                            }
                        }
                    }

                    // At the route end the result depends only on the key slots. If yaoshiToshows
                    // is empty, the character cheers and OnAnswerCorrect runs; otherwise it cries
                    // and OnAnswerError runs, each pose mirrored for bands 2 and 4.
                    if (isFinalChoice)
                    {
                        if (yaoshiToshows.Count == 0)
                        {
                            if (lastDirV == 1)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_huanhu", true);
                            }
                            else if (lastDirV == 2)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_huanhu", true);
                            }
                            else if (lastDirV == 3)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_huanhu", true);
                            }
                            else if (lastDirV == 4)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_huanhu", true);
                            }

                            OnAnswerCorrect();
                        }
                        else
                        {
                            if (lastDirV == 1)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_kuqi", true);
                            }
                            else if (lastDirV == 2)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_kuqi", true);
                            }
                            else if (lastDirV == 3)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_kuqi", true);
                            }
                            else if (lastDirV == 4)
                            {
                                xiongguo_spine.transform.localScale = new Vector3(-1, 1, 1);
                                xiongguo_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "Z_kuqi", true);
                            }

                            OnAnswerError();
                        }
                    }
                    else
                    {
                        // The move ended mid-route on an empty or consumed index, so input reopens
                        // for the next number.
                        SetCanChoice();
                    }
                }
            );
        }

        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Ends a round as a win: stops the board, plays the finish effect, stops the instruction
        /// loop, hides the cursor, and records a PK win or a normal correct answer. The check mark
        /// appears 1 s later. At 2.5 s the board fades out unless this was level 3 or a PK round,
        /// and NextGame runs at 3.5 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            tiban.GetComponent<Animator>().speed = 0f;
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L1ZhongdianCaidai");
            win_texiao.SetActive(true);
            win_texiao.transform.Find("a").GetComponent<ParticleSystem>().Play();
            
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
                currectCount += 1;
                ReAnswer = false;
            }

            
            float oxAppear = 1f;

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, oxAppear);

            float toNextGameTime = 1.5f;
            DelayDo(() =>
            {
                // gameLayer + 1 <= 3 holds only on levels 1 and 2, so level 3 keeps its board
                // until NextGame sends the score.
                if (gameLayer + 1 <= 3)
                {
                    if (!isPKModel)
                    {
                        DoGameFadeOut();
                    }
                }

                float nextGameCouTime = 1f;
                DelayDo(() =>
                {
                    NextGame();
                }, nextGameCouTime);
            }, oxAppear + toNextGameTime);
        }

        /// <summary>
        /// Plays the wipe effect after 0.9 s and destroys this level's tiles 0.1 s later. The four
        /// dictionary references are taken into locals first because StartGame replaces the fields
        /// with new dictionaries, so these closures destroy only the old level's objects. The value
        /// maps still list consumed step tiles, so those are destroyed too.
        /// </summary>
        public void DoGameFadeOut()
        {
            var tempAddFoot = addFootstepsContents;
            var tempReduceFoot = reduceFootstepsContents;
            var tempFish = fishsmap;
            var tempKey = keysMap;
            DelayDo(() =>
            {
                PlayEffect();
                DelayDo(() =>
                {
                    foreach (var item in tempAddFoot.Keys)
                    {
                        Destroy(item);
                    }
                    foreach (var item in tempReduceFoot.Keys)
                    {
                        Destroy(item);
                    }
                    foreach (var item in tempFish.Values)
                    {
                        Destroy(item);
                    }
                    foreach (var item in tempKey.Values)
                    {
                        Destroy(item);
                    }

                }, 0.1f);
            }, 0.9f);
        }

        /// <summary>
        /// Ends a round as a loss: records a PK loss, or counts an error and sets ReAnswer so the
        /// level replays. In PK mode NextGame runs 2 s later with no fade. Otherwise the board
        /// fades at 1 s and NextGame runs at 2 s, rebuilding the same level with fresh tiles.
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
                errorCount += 1;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            float waitToRestartGame = 1f;
            if (isPKModel)
            {
                waitToRestartGame = 2f;
                DelayDo(() =>
                {
                    NextGame();
                }, waitToRestartGame);
            }
            else
            {
                DelayDo(() =>
                {
                    DoGameFadeOut();
                    DelayDo(() =>
                    {
                        NextGame();
                    }, waitToRestartGame);
                }, 1f);
            }
        }

        /// <summary>
        /// Called once per idle period by Update when the timer passes tipMaxTime. The per-level
        /// branches are empty, so it only writes a log line.
        /// </summary>
        void DoTipContent()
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

        void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Set by NextGame. Update's round timers run only once it is true.
        /// </summary>
        bool isGameStart;
        /// <summary>
        /// Turns on the 10 s instruction repeat in Update. Every StartGame and OnAnswerCorrect
        /// clear it.
        /// </summary>
        bool isReIntroduce;
        float reIntroduceTime;

        /// <summary>
        /// Opening input also resumes the board animation at the level's speed, undoing the speed 0
        /// set in OnChoiceGame1 and OnAnswerCorrect.
        /// </summary>
        public void SetCanChoice()
        {
            tiban.GetComponent<Animator>().speed = tibanSpeed;
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Resets a Spine graphic to its setup pose and clears all its tracks, but only once its
        /// Skeleton exists.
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

        /// <summary>
        /// Review, day task and day task restart count as normal play, and so does any mode not
        /// listed. PK mode also reads the round index into pkRound.
        /// </summary>
        private bool IsPKMode()
        {
            bool isHardCode = false;

            if (!isHardCode)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                    case GamePlayModeEnum.Pk:
                    {
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                    }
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
        /// Records the object's local position the first time it is seen and passes that stored
        /// position on every later call. The position and the action go to a new DelayPlayer added
        /// to the object, so a moved object is still handed its first position.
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

            var player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject but passes no position. Each call adds another DelayPlayer
        /// to the object.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var player = g.AddComponent<DelayPlayer>();
            player.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Every delay in this panel goes through here. Each call adds a new DelayPlayer component
        /// to the panel's object, hands it the action and the delay in seconds, and returns what
        /// its DelayDo returns.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var player = gameObject.AddComponent<DelayPlayer>();
            return player.DelayDo(action, v);
        }

        /// <summary>
        /// Stops the background loop and drops the pause handler. It restores Time.timeScale to 1
        /// so a pause does not carry past the panel, and it kills every DOTween tween, not only
        /// this panel's.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            SingletonMono<SoundMgr>.Instance.StopClip("T24L1HaidiBeijing");
            UnRegisterGetPauseEvent();
            Time.timeScale = 1;
            DOTween.KillAll();
            OtherEx.Clear();
        }


        #region NearestTargetModule

        //gameLayer = 1 表示关卡1，数字越大级别越高
        //currentLayer = -1 表示第几次选择的for循环轮次,value默认是Layer值
        private int currentLayer = -1;

        /// <summary>
        /// Selection layer to candidate objects. A layer list is created on first add, and an
        /// object appears at most once in each layer.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 初始化循环轮次
        /// </summary>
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
        /// 添加物体到指定轮次
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Adding the same object twice to a layer leaves a single entry.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var layerCheck = inputLayerChecks[layer];
            if (!layerCheck.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it; other layers keep their entries.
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
        /// 寻找交互过程中相对关联的，距离最近的物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Searches currentLayer for the object closest to lastCheck, comparing squared
            // distances and skipping lastCheck itself. With a single candidate it returns null.
            // lastCheck must already be set, as SetDefaultInputObject does.
            var gs = inputLayerChecks[currentLayer];
            var refer = float.MaxValue;
            GameObject m_target = null;
            
            if (gs.Count == 1)
            {
                //如果一个物体，就没必要插入查找新的物体
                m_target = null;
            }
            else
            {
                foreach (var g in gs)
                {
                    //最近物体不是初始物体
                    if (g != lastCheck)
                    {
                        var dir = g.transform.position - lastCheck.transform.position;
                        var distance = Vector3.SqrMagnitude(dir);
                        if (distance < refer)
                        {
                            refer = distance;
                            m_target = g;
                        }
                    }
                }
            }

            return m_target;
        }

        /// <summary>
        /// Makes g the selection start. lastCheck and currentLayer come from the first layer
        /// holding g; if no layer holds it, only currentChoiceTarget changes.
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
        /// Moves the selection to the object nearest lastCheck, highlights it and drops the passed
        /// object from its layer. When there is no candidate, currentChoiceTarget becomes null and
        /// nothing else changes.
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
        /// 寻找绝对的最近物体
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Looks only at layer 1. It compares squared distances, which rank the same as
            // distances, and returns null for an empty layer.
            var centerPosition = center.transform.position;
            var defaultValue = float.MaxValue;

            GameObject m_target = null;
            var gs = inputLayerChecks[1];
            foreach (var g in gs)
            {
                var dir = centerPosition - g.transform.position;
                var distance = Vector3.SqrMagnitude(dir);
                if (distance < defaultValue)
                {
                    defaultValue = distance;
                    m_target = g;
                }
            }

            return m_target;
        }

        
        /// <summary>
        /// The current selection, used as the origin for the nearest-object searches.
        /// </summary>
        GameObject lastCheck;
        
        /// <summary>
        /// Half-width of the search cone in degrees. 60 gives a cosine of 0.5, so a candidate
        /// counts only when its direction from lastCheck is within 60° of the input.
        /// </summary>
        [SerializeField] float angleOfCheck = 60;
        
        /// <summary>
        /// 根据输入方向寻找相对的最近物体
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Candidates in currentLayer count only when the dot product of their unit direction
            // from lastCheck with the input exceeds the cone cosine; the nearest by squared
            // distance wins. With input (1,0), a candidate at 45° gives 0.707 and counts, while
            // one at 90° gives 0 and does not. With no match the selection stays and the old
            // lastCheck is returned.
            inputDirection = Vector3.Normalize(inputDirection);

            var gs = inputLayerChecks[currentLayer];
            var criticalCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            var m_defaultSqrt = float.MaxValue;
            GameObject m_target = null;
            foreach (var g in gs)
            {
                if (g != lastCheck)
                {
                    var dir = g.transform.position - lastCheck.transform.position;
                    var normalDir = Vector3.Normalize(dir);
                    var dotResult = Vector3.Dot(normalDir, inputDirection);

                    if (dotResult > criticalCos)
                    {
                        var sqrtMagnitude = Vector3.SqrMagnitude(dir);
                        if (sqrtMagnitude < m_defaultSqrt)
                        {
                            m_defaultSqrt = sqrtMagnitude;
                            m_target = g;
                        }
                    }
                }
            }

            if (m_target != null)
            {
                lastCheck = m_target;
            }

            return lastCheck;
        }

        #endregion


        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the Spine premultiplied-alpha shader to each listed graphic.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }


        /// <summary>
        /// Overlay used by PlayEffect for the wipe between levels.
        /// </summary>
        public GameObject front;

        /// <summary>
        /// Shows the overlay with the "UI/qipan" shader and an "_offset" vector, then plays its
        /// "play" animation. After 1.2 s the image colour becomes transparent, and after 3 s the
        /// overlay is hidden again.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            front.GetComponent<Image>().material.shader = Shader.Find("UI/qipan");
            front.GetComponent<Image>().material.SetVector("_offset",
                new Vector4(-1090, -10000, 0, 0));

            var back_image = front.GetComponent<Image>();

            var anim = front.GetComponent<Animator>();
            anim.Play("play");

            DelayDo(() =>
            {
              back_image.color =
                        new Color(back_image.color.r, back_image.color.g, back_image.color.b, 0f);
            }, 1.2f);

            DelayDo(() =>
            {
                front.SetActive(false);
            }, 3f);
        }

        Action<Texture2D> onComplete;

        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        IEnumerator caputureScreen()
        {
            yield return new WaitForEndOfFrame();
        }

        public void ClearEvents()
        {
            
        }


    }
}
