/*
 * Runs a three-round picture choice on a UI panel: the chilun object slides up carrying an image
 * built from one of the timu textures, four answer frames show candidate pictures, and the player
 * picks one by clicking or with the arrow keys and Enter. Timed steps are scheduled on
 * SDelayPlayer, which Update advances only while the game is not paused. The flow is therefore a
 * chain of delayed callbacks: ShowTitle leads to NextGame, NextGame to StartGame1, 2 or 3, and
 * those to AfterGameInit, which re-enables choice. A pick goes through OnChoiceGame1, which
 * compares the chosen frame's texture with rCorrectTexture and branches to OnAnswerCorrect or
 * OnAnswerError; both end by calling NextGame again. In normal play gameLayer counts the rounds
 * and a wrong answer replays the same round, while in PK mode only the round given by the PK
 * manager is played, once, and its outcome is reported as a win or a loss.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core.Enums;
using System.Diagnostics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using LitJson;

namespace ETHotfix
{
    public class GamePrimaryT28L1 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject particleArea;
        /// <summary>
        /// Scheduler for every timed step in this panel. It is created in Start and advanced only
        /// from Update, so its callbacks stop while paused and none run before Start has created
        /// it.
        /// </summary>
        public STimeStateTracker SDelayPlayer;
        private Canvas canvas;
        Action<bool> onpauseEvent;
        /// <summary>
        /// Current round, 1 to 3. In normal play NextGame increments it before starting a round, so
        /// it reaches 4 after the third round and that value ends the game; in PK mode NextGame
        /// sets it directly from pkRound.
        /// </summary>
        int gameLayer;
        /// <summary>
        /// Recreated empty by each NextGame call.
        /// </summary>
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome of the single PK attempt, set by OnAnswerCorrect or OnAnswerError and read by
        /// the second NextGame call in PK mode.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set by a wrong answer outside PK mode; makes the next NextGame replay the current round
        /// through RestartGame instead of advancing gameLayer.
        /// </summary>
        bool ReAnswer;
        /// <summary>
        /// tip arms the idle timer in Update, tipCurrentTime counts seconds since it was armed, and
        /// doTip marks that DoTipContent already ran, so the tip fires once per arming.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        private string gamePrimaryNameString = "GamePrimaryNameT28L1";
        private string gameIntroduceString = "PrimaryIntroduceT28L1";
        private string choiceObjectString = "T7L4ChoiceItem";
        /// <summary>
        /// Set by the first NextGame call in PK mode, so the second call reports the result instead
        /// of starting another round.
        /// </summary>
        bool playedPK;
        private Stopwatch stopwatch = new Stopwatch();
        private float tipMaxTime = 10f;
        /// <summary>
        /// Navigation order for the four answer frames; AfterGameInit highlights element 0 when a
        /// round starts fresh.
        /// </summary>
        List<GameObject> toShowList;
        /// <summary>
        /// Frame currently under the cursor; Enter submits it and RestartGame highlights it again.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;
        private bool playPrologue = true;
        /// <summary>
        /// While true, clicks are ignored and Update skips timing and input; Start sets it to
        /// false.
        /// </summary>
        bool isPrologue;
        public GameObject chilun;
        public GameObject answer1spine;
        public GameObject answer2spine;
        public GameObject answer3spine;
        public GameObject answer4spine;
        public GameObject spine1Image;
        public GameObject spine2Image;
        public GameObject spine3Image;
        public GameObject spine4Image;
        public GameObject timu;
        public GameObject chilunImage;
        public GameObject daanImage;
        public List<Texture2D> game1Textures1;
        public List<Texture2D> game1Textures2;
        public List<Texture2D> game1Textures3;
        public List<Texture2D> game2Textures1;
        public List<Texture2D> game2Textures2;
        public List<Texture2D> game2Textures3;
        public List<Texture2D> game3Textures1;
        public List<Texture2D> game3Textures2;
        public List<Texture2D> game3Textures3;
        /// <summary>
        /// Texture that counts as correct for the current round. Each StartGame sets it to element
        /// 0 of the chosen texture set, and OnChoiceGame1 compares the picked frame's sprite
        /// texture against it by reference.
        /// </summary>
        private Texture2D rCorrectTexture;
        public Texture2D game1TimuTexture1;
        public Texture2D game1TimuTexture2;
        public Texture2D game1TimuTexture3;
        public Texture2D game2TimuTexture1;
        public Texture2D game2TimuTexture2;
        public Texture2D game2TimuTexture3;
        public Texture2D game3TimuTexture1;
        public Texture2D game3TimuTexture2;
        public Texture2D game3TimuTexture3;
        public GameObject chilunSPine;
        public Texture2D ti1ChilunTexture;
        public Texture2D ti2ChilunTexture;
        public Texture2D ti3ChilunTexture;
        /// <summary>
        /// When true, Update replays introduceString every 10 seconds, counted in reIntroduceTime;
        /// StartGame and OnAnswerCorrect clear it.
        /// </summary>
        bool isReIntroduce;
        float reIntroduceTime;
        /// <summary>
        /// Set by the first NextGame call; gates the timerCount and re-introduce timing in Update.
        /// </summary>
        bool isGameStart;
        public GameObject jiqiren;
        string introduceString = string.Empty;
        /// <summary>
        /// Starts the introduction clip. StopSoundDetal stops the same clip by name, so a correct
        /// or wrong answer cuts it off mid-play.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false);
        }

        public void playSoundChoiceObjectEnter()
        {
            UnityEngine.Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false);
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }
        /// <summary>
        /// Finds the nearest Canvas above this panel and caches it. The search starts at the
        /// parent, so a Canvas on this object itself is not used, and it needs a Canvas ancestor
        /// because the loop only ends when one is found.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform target = gameObject.transform.parent;
                while (true)
                {
                    if (target.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    target = target.transform.parent;
                }
                canvas = target.GetComponent<Canvas>();
                return canvas;
            }
            return canvas;
        }
        /// <summary>
        /// Sizes g's RectTransform to cover the screen in canvas units by dividing pixels by the
        /// canvas scale factor; for example, a 1920 by 1080 screen with scaleFactor 2 gives a
        /// sizeDelta of 960 by 540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }
        /// <summary>
        /// Makes an answer image clickable. The click acts on the image's parent frame, which is
        /// what gets highlighted, navigated and checked.
        /// </summary>
        public void AddClickEvent(GameObject g)
        {
            GameObject parent = g.transform.parent.gameObject;
            Solraro.OtherEx.AddClickEvent(g).OnClick(() =>
            {
                // Clicks are dropped while paused, while choice is disabled (from a submission
                // until the next AfterGameInit or RestartGame) and during the prologue.
                bool needReturn = false;

                if (isPause)
                {
                    needReturn = true;
                }

                if (!canChoice)
                {
                    needReturn = true;
                }

                if (needReturn)	{
                    return;
                }

                if(isPrologue){
                    return;
                }

                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Syncing lastCheck makes arrow-key navigation continue from the clicked frame.
                lastCheck = parent;
                currentChoiceTarget = parent;
                HightLightTarget(parent);
                // Disabling choice here stops a second click or Enter from submitting again during
                // the 0.2 second delay and the answer sequence that follows.
                SetCannotChoice();
                // The delay lets the xuanzhong animation start before the answer is judged;
                // because it runs on SDelayPlayer, it waits while paused.
                SDelayPlayer.DelayDo(() =>
                {
                    OnChoiceGame1(parent);
                }, 0.2f);

            }).SetCanClick(true);
        }

        /// <summary>
        /// Sets up shaders, the pause handler, keyboard navigation for the four answer frames and
        /// click handling, determines PK mode, then starts the title sequence. SDelayPlayer must be
        /// created before any DelayDo call here or in ShowTitle.
        /// </summary>
        protected override void Start()
        {
            jiqiren.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/Skeleton");
            SDelayPlayer = new STimeStateTracker();
            // One second in, the answer images and chilunImage are shown and their
            // BoneFollowerGraphic components enabled, before the title's four-second delay starts
            // the first round.
            SDelayPlayer.DelayDo(() =>
            {
                spine1Image.SetActive(true);
                spine2Image.SetActive(true);
                spine3Image.SetActive(true);
                spine4Image.SetActive(true);
                spine1Image.GetComponent<BoneFollowerGraphic>().enabled = true;
                spine2Image.GetComponent<BoneFollowerGraphic>().enabled = true;
                spine3Image.GetComponent<BoneFollowerGraphic>().enabled = true;
                spine4Image.GetComponent<BoneFollowerGraphic>().enabled = true;
                chilunImage.SetActive(true);
                chilunImage.GetComponent<BoneFollowerGraphic>().enabled = true;
            },1f);

            if(particleArea.GetComponent<MaskArea2>() == null){
                UnityEngine.Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            // Pause handler: it freezes scaled time by setting Time.timeScale to 0 while paused
            // and restores it to 1 otherwise, which also halts tweens driven by scaled time.
            onpauseEvent = (ispause) =>
            {
                if (ispause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            };
            this.RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            // The navigation registry must exist before AddCheckTargets. All four answer frames go
            // into layer 1, the only layer filled here.
            InitLayerChecks();
            toShowList = new List<GameObject>() { answer1spine, answer2spine, answer3spine, answer4spine};
            List<GameObject> targetGs = new List<GameObject>();
            targetGs.AddRange(toShowList.ToArray());
            AddCheckTargets(targetGs, 1);


            // Each handler is attached to an image but acts on that image's parent frame.
            AddClickEvent(spine1Image);
            AddClickEvent(spine2Image);
            AddClickEvent(spine3Image);
            AddClickEvent(spine4Image);
            // Must be known before the title delay ends, because NextGame branches on it.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Result of IsPKMode, cached in Start.
        /// </summary>
        bool isPKModel;

        /// <summary>
        /// Shows the title with background music and the game name clip. After four seconds it
        /// swaps to the game content and calls NextGame for the first round.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2",true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false);
            SDelayPlayer.DelayDo(() =>
			{
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
				
			},4);
        }

        public void InitAllGameStates(){
        }

        /// <summary>
        /// Decides what follows the title or an answer. A pending re-answer replays the current
        /// round. In PK mode the first call starts the round picked by pkRound and the second
        /// reports a win or loss to PkQuestionMgr. Otherwise gameLayer advances, rounds 1 to 3
        /// start in turn, and the fourth call sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Restarts the idle timer if one was armed.
            if (tip)
            {
                tipCurrentTime = 0f;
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
                        // pkRound 1 or 2 selects those rounds; any other value, including 0, plays
                        // round 3.
                        if (pkRound == 1)
                        {
                            // PauseTip followed by ReTip clears any pending tip and re-arms the
                            // idle timer from zero for the new round.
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
                        // Only reached on the second PK call, after OnAnswerCorrect or
                        // OnAnswerError stored PKResult. A PK round allows one attempt, since
                        // ReAnswer is only set outside PK mode.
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
                    // For example, the first call after the title moves gameLayer from 0 to 1;
                    // after three correct rounds the next call moves it to 4 and the game ends.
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
                    } else
                    {
                        GameOverSendScore();
                    }
                }
            }
        }

        /// <summary>
        /// Replays the current round after a wrong answer without drawing new pictures. The intro
        /// clip restarts, choice and the idle timer are re-enabled, and AfterGameInit puts the
        /// cursor back on the frame that was picked.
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
        /// Moves cursor1 over defaultTarget and plays the xuanzhong animation on it, so the target
        /// needs a SkeletonGraphic. The cursor is first placed at the target's world position and
        /// then offset by (100, -80) in local units. SetAsLastSibling draws the target above its
        /// siblings.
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
                      
            // Setting currentCursor also lets Update hide and re-show the cursor across pauses.
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            
            defaultTarget.transform.SetAsLastSibling();
            currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", false);
        }

        public void DoGameProgress()
        {

        }
        /// <summary>
        /// Called 0.3 seconds after the answer frames appear, and by RestartGame. A fresh round
        /// puts the cursor on toShowList[0], and a continued one returns it to currentChoiceTarget.
        /// Choice is enabled only at the end, once the cursor and the navigation origin are set.
        /// The three layer branches behave the same.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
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
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles gameObjects into toShowList by repeated random picks without replacement, then
        /// moves the objects into the original slots by index. The set of positions stays the same,
        /// but which object sits where changes. For example, inputs A, B, C at p0, p1, p2 drawn as
        /// C, A, B end with C at p0, A at p1 and B at p2. The passed list is left empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {

            // Positions are captured first because the picking loop empties the input list.
            List<Vector3> ps = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                ps.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();
            int count = gameObjects.Count;
            for (int i = 0; i < count; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, gameObjects.Count);
                toShowList.Add(gameObjects[randomIndex]);

                gameObjects.RemoveAt(randomIndex);
            }

            for (int i = 0; i < ps.Count; i++)
            {
                toShowList[i].transform.position = ps[i];
            }
        }

        void prologue(){
            
        }
        /// <summary>
        /// Builds round 1. It picks one of three texture sets at random, shows that set's timu
        /// texture in daanImage on the chilun object, and hands four of the set's pictures to the
        /// answer images. It then slides chilun in and brings in the answer frames. StartGame2 and
        /// StartGame3 follow the same steps with their own textures.
        /// </summary>
        public void StartGame1()
        {

            chilunSPine.GetComponent<SkeletonGraphic>().enabled = true;
            // Assigning transform.parent keeps the world position, so localPosition is zeroed
            // afterwards to centre daanImage on chilun. The sibling index puts it ahead of
            // chilunSPine in sibling order, so it renders beneath it.
            daanImage.transform.parent = chilun.transform;
            daanImage.transform.SetSiblingIndex(chilunSPine.transform.GetSiblingIndex()-1);
            daanImage.transform.localPosition = Vector3.zero;
            Texture2D timu = null;
            List<Texture2D> list = new List<Texture2D>();
            // Random.Range with int bounds excludes the upper bound, so this yields 1, 2 or 3.
            int g1Id = UnityEngine.Random.Range(1, 4);
            if(g1Id == 1)
            {
                list.AddRange(game1Textures1.ToArray());
                timu = game1TimuTexture1;
            } else if (g1Id == 2)
            {
                list.AddRange(game1Textures2.ToArray());
                timu = game1TimuTexture2;
            } else
            {
                list.AddRange(game1Textures3.ToArray());
                timu = game1TimuTexture3;
            }
            // SetNativeSize sizes the image to the texture's pixel size.
            daanImage.GetComponent<Image>().sprite = Sprite.Create(timu, new Rect(0, 0, timu.width, timu.height), new Vector2(0.5f, 0.5f));
            daanImage.GetComponent<Image>().SetNativeSize();
            chilunImage.GetComponent<Image>().sprite = Sprite.Create(ti1ChilunTexture, new Rect(0, 0, ti1ChilunTexture.width, ti1ChilunTexture.height), new Vector2(0.5f, 0.5f));


            // The set's first texture is the correct one. One of the others, at an index from 1 to
            // Count - 1, is dropped, so the set must hold at least five textures for four to
            // remain. For example, with five textures A to E, index 2 drops C and leaves A, B, D,
            // E with A correct.
            int indexRCorrectTexture = UnityEngine.Random.Range(1, list.Count);
            list.RemoveAt(indexRCorrectTexture);
            rCorrectTexture = list[0];
            // Swaps each position with a random one, so the correct picture can land on any of the
            // four images.
            for (int i = 0; i < list.Count; i++)
            {
                int r = UnityEngine.Random.Range(0, list.Count);
                var temp = list[i];
                list[i] = list[r];
                list[r] = temp;
            }
            // The four answer images receive list[0] to list[3], so their sprite textures are the
            // same objects as the set's textures; OnChoiceGame1 relies on that for its reference
            // comparison.
            spine1Image.GetComponent<Image>().sprite = Sprite.Create(list[0], new Rect(0, 0, list[0].width, list[0].height), new Vector2(0.5f, 0.5f));
            spine2Image.GetComponent<Image>().sprite = Sprite.Create(list[1], new Rect(0, 0, list[1].width, list[1].height), new Vector2(0.5f, 0.5f));
            spine3Image.GetComponent<Image>().sprite = Sprite.Create(list[2], new Rect(0, 0, list[2].width, list[2].height), new Vector2(0.5f, 0.5f));
            spine4Image.GetComponent<Image>().sprite = Sprite.Create(list[3], new Rect(0, 0, list[3].width, list[3].height), new Vector2(0.5f, 0.5f));

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            // Picks zhuan1 or zhuan2 as the looping chilun animation.
            int v = UnityEngine.Random.Range(1, 3);
            chilunSPine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuan"+v, true);
            // chilun starts at y -591 and moves to y 121 over one second with an OutQuad ease
            // while the looping rotation clip plays; OnAnswerCorrect later moves it on to y 586.
            chilun.transform.localPosition = new Vector3(0, -591f, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L1ChilunXuanzhuan", true);
            chilun.transform.DOLocalMove(new Vector3(0, 121f, 0), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L1XiaokuangChuxianXiaoshi", false);
                // Each frame is passed with the local position recorded the first time it went
                // through DoAndDelayShowGameObject, together with its ruchang callback.
                DoAndDelayShowGameObject(answer1spine, ()=>{
                    // this.timu is the GameObject field; the local timu declared above is a
                    // texture and shadows it.
                    this.timu.transform.localPosition = new Vector3(0, -225, 0);
                    answer1spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer2spine, ()=>{
                    answer2spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer3spine, ()=>{
                    answer3spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer4spine, ()=>{
                    answer4spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                // Choice opens 0.3 seconds after the entry animations are started.
                SDelayPlayer.DelayDo(()=>{
                    AfterGameInit(1, false);
                },0.3f);
            });
        }
        /// <summary>
        /// Same sequence as StartGame1, using the round 2 texture sets, ti2ChilunTexture and
        /// AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            chilunSPine.GetComponent<SkeletonGraphic>().enabled = true;
            daanImage.transform.parent = chilun.transform;
            daanImage.transform.SetSiblingIndex(chilunSPine.transform.GetSiblingIndex()-1);
            daanImage.transform.localPosition = Vector3.zero;

            Texture2D timu = null;
            List<Texture2D> list = new List<Texture2D>();
            int g1Id = UnityEngine.Random.Range(1, 4);
            if (g1Id == 1)
            {
                list.AddRange(game2Textures1.ToArray());
                timu = game2TimuTexture1;
            } else if (g1Id == 2)
            {
                list.AddRange(game2Textures2.ToArray());
                timu = game2TimuTexture2;
            } else
            {
                list.AddRange(game2Textures3.ToArray());
                timu = game2TimuTexture3;
            }
            daanImage.GetComponent<Image>().sprite = Sprite.Create(timu, new Rect(0, 0, timu.width, timu.height), new Vector2(0.5f, 0.5f));
            daanImage.GetComponent<Image>().SetNativeSize();
            chilunImage.GetComponent<Image>().sprite = Sprite.Create(ti2ChilunTexture, new Rect(0, 0, ti2ChilunTexture.width, ti2ChilunTexture.height), new Vector2(0.5f, 0.5f));

            int indexRCorrectTexture = UnityEngine.Random.Range(1, list.Count);
            list.RemoveAt(indexRCorrectTexture);
            rCorrectTexture = list[0];
            for (int i = 0; i < list.Count; i++)
            {
                int r = UnityEngine.Random.Range(0, list.Count);
                var temp = list[i];
                list[i] = list[r];
                list[r] = temp;
            }
            spine1Image.GetComponent<Image>().sprite = Sprite.Create(list[0], new Rect(0, 0, list[0].width, list[0].height), new Vector2(0.5f, 0.5f));
            spine2Image.GetComponent<Image>().sprite = Sprite.Create(list[1], new Rect(0, 0, list[1].width, list[1].height), new Vector2(0.5f, 0.5f));
            spine3Image.GetComponent<Image>().sprite = Sprite.Create(list[2], new Rect(0, 0, list[2].width, list[2].height), new Vector2(0.5f, 0.5f));
            spine4Image.GetComponent<Image>().sprite = Sprite.Create(list[3], new Rect(0, 0, list[3].width, list[3].height), new Vector2(0.5f, 0.5f));

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            int v = UnityEngine.Random.Range(1, 3);
            chilunSPine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuan"+v, true);
            chilun.transform.localPosition = new Vector3(0, -591f, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L1ChilunXuanzhuan", true);
            chilun.transform.DOLocalMove(new Vector3(0, 121f, 0), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L1XiaokuangChuxianXiaoshi", false);
                DoAndDelayShowGameObject(answer1spine, ()=>{
                    this.timu.transform.localPosition = new Vector3(0, -225, 0);
                    answer1spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer2spine, ()=>{
                    answer2spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer3spine, ()=>{
                    answer3spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer4spine, ()=>{
                    answer4spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                SDelayPlayer.DelayDo(()=>{
                    AfterGameInit(2, false);
                },0.3f);
            });

        }
        /// <summary>
        /// Same sequence as StartGame1, using the round 3 texture sets, ti3ChilunTexture and
        /// AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            chilunSPine.GetComponent<SkeletonGraphic>().enabled = true;
            daanImage.transform.parent = chilun.transform;
            daanImage.transform.SetSiblingIndex(chilunSPine.transform.GetSiblingIndex()-1);
            daanImage.transform.localPosition = Vector3.zero;
            Texture2D timu = null;
            List<Texture2D> list = new List<Texture2D>();
            int g1Id = UnityEngine.Random.Range(1, 4);
            if (g1Id == 1)
            {
                list.AddRange(game3Textures1.ToArray());
                timu = game3TimuTexture1;

            }
            else if (g1Id == 2)
            {
                list.AddRange(game3Textures2.ToArray());
                timu = game3TimuTexture2;
            }
            else
            {
                list.AddRange(game3Textures3.ToArray());
                timu = game3TimuTexture3;
            }
            daanImage.GetComponent<Image>().sprite = Sprite.Create(timu, new Rect(0, 0, timu.width, timu.height), new Vector2(0.5f, 0.5f));
            daanImage.GetComponent<Image>().SetNativeSize();
            chilunImage.GetComponent<Image>().sprite = Sprite.Create(ti3ChilunTexture, new Rect(0, 0, ti3ChilunTexture.width, ti3ChilunTexture.height), new Vector2(0.5f, 0.5f));


            int indexRCorrectTexture = UnityEngine.Random.Range(1, list.Count);
            list.RemoveAt(indexRCorrectTexture);
            rCorrectTexture = list[0];
            for (int i = 0; i < list.Count; i++)
            {
                int r = UnityEngine.Random.Range(0, list.Count);
                var temp = list[i];
                list[i] = list[r];
                list[r] = temp;
            }
            spine1Image.GetComponent<Image>().sprite = Sprite.Create(list[0], new Rect(0, 0, list[0].width, list[0].height), new Vector2(0.5f, 0.5f));
            spine2Image.GetComponent<Image>().sprite = Sprite.Create(list[1], new Rect(0, 0, list[1].width, list[1].height), new Vector2(0.5f, 0.5f));
            spine3Image.GetComponent<Image>().sprite = Sprite.Create(list[2], new Rect(0, 0, list[2].width, list[2].height), new Vector2(0.5f, 0.5f));
            spine4Image.GetComponent<Image>().sprite = Sprite.Create(list[3], new Rect(0, 0, list[3].width, list[3].height), new Vector2(0.5f, 0.5f));

            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();
            int v = UnityEngine.Random.Range(1, 3);
            chilunSPine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuan"+v, true);
            chilun.transform.localPosition = new Vector3(0, -591f, 0);
            SingletonMono<SoundMgr>.Instance.PlayClip("T28L1ChilunXuanzhuan", true);
            chilun.transform.DOLocalMove(new Vector3(0, 121f, 0), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L1XiaokuangChuxianXiaoshi", false);
                DoAndDelayShowGameObject(answer1spine, ()=>{
                    this.timu.transform.localPosition = new Vector3(0, -225, 0);
                    answer1spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer2spine, ()=>{
                    answer2spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer3spine, ()=>{
                    answer3spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DoAndDelayShowGameObject(answer4spine, ()=>{
                    answer4spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                SDelayPlayer.DelayDo(()=>{
                    AfterGameInit(3, false);
                },0.3f);
            });

        }
        /// <summary>
        /// Per-frame driver. While paused it only hides the cursor and returns, so SDelayPlayer,
        /// the timers and input all stop. Otherwise it advances the scheduler, runs the
        /// re-introduce timer, reads the arrow keys and Enter when choice is allowed, and counts
        /// towards the idle tip.
        /// </summary>
        void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == true)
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
                    // On resume the cursor is shown again and isPlay is set again so its animation
                    // continues.
                    if (currentCursor.activeSelf == false)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }

            // Only here do delayed actions advance, so none of them fire while paused.
            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            } else
            {
                if (isGameStart)
                {
                    // Play time accumulates in timerCount from the first round on.
                    timerCount += Time.deltaTime;
                    if (isReIntroduce)
                    {
                        reIntroduceTime += Time.deltaTime;
                        // Subtracting 10 instead of zeroing keeps the excess, so replays stay on a
                        // 10 second cadence; for example, 10.02 seconds leaves 0.02.
                        if (reIntroduceTime > 10f)
                        {
                            reIntroduceTime -= 10f;
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false);
                        }
                    }
                }
                if (canChoice)
                {
                    Vector3 dir = Vector3.zero;
                    // Keys pressed in the same frame add up: Up plus Right gives a diagonal, while
                    // Up plus Down cancels out and nothing moves.
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        dir += Vector3.up;
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        dir += Vector3.down;
                    }
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        dir += Vector3.right;
                    }
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        dir += Vector3.left;
                    }

                    if (dir != Vector3.zero)
                    {
                        // GetNextInputObject returns the current frame if nothing lies in that
                        // direction, and the select sound and highlight still play on it.
                        GameObject g = GetNextInputObject(dir);
                        currentChoiceTarget = g;
                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                        HightLightTarget(g);
                    }
                    // Enter submits whatever frame the cursor is on, without the 0.2 second delay
                    // that clicks use.
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                        SetCannotChoice();
                        PauseTip();
                        OnChoiceGame1(currentChoiceTarget);
                    }
                }
                // The tip fires once tipCurrentTime reaches tipMaxTime (10 seconds) while isTips
                // is set. doTip then blocks it until PauseTip or ReTip clears it. The timer keeps
                // counting even while isTips is false.
                if (tip && !doTip)
                {
                    tipCurrentTime += Time.deltaTime;
                    if (isTips == true) {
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
        /// Disarms the idle tip, resets its timer and stops any tip content.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }
        /// <summary>
        /// Re-arms the idle tip from zero without calling StopTipContent.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;

        }

        /// <summary>
        /// Judges a pick by comparing the sprite texture of the first Image found on the frame or
        /// its children with rCorrectTexture, by reference. Choice is disabled again here because
        /// Enter reaches this method directly.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            bool isRigth = false;
            if (currentChoiceTarget.GetComponentInChildren<Image>().sprite.texture == rCorrectTexture)
            {
                isRigth = true;
            }
            if (isRigth)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }

        /// <summary>
        /// Only disables choice; every round is judged by OnChoiceGame1.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget) {
            SetCannotChoice ();
        }
        public void OnChoiceGame3(GameObject currentChoiceTarget) {
            SetCannotChoice ();
        }


        /// <summary>
        /// Clearing currentCursor stops Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Right-answer sequence. It records the result and leaves the answer image in place while
        /// chilun moves up to y 586. It shows the dui mark after one second and clears the answer
        /// frames at three seconds unless this is round 3. At 3.5 seconds it may fade out, and one
        /// second later it calls NextGame, 4.5 seconds after the answer.
        /// </summary>
        public void OnAnswerCorrect()
        {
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
                // The counter rises and a pending re-answer clears only outside PK mode.
                currectCount++;
                ReAnswer = false;
            }
            // Reparenting keeps the world position, so daanImage stays where it is instead of
            // moving with chilun. Taking chilun's sibling index places it ahead of chilun in draw
            // order.
            daanImage.transform.parent = chilun.transform.parent;
            daanImage.transform.SetSiblingIndex(chilun.transform.GetSiblingIndex());
            // The looping rotation clip stops once the one-second move finishes.
            chilun.transform.DOLocalMove(new Vector3(0, 586f, 0), 1f).OnComplete(()=>{
                SingletonMono<SoundMgr>.Instance.StopClip("T28L1ChilunXuanzhuan");
            });
            float moveD = 1f;
            SDelayPlayer.DelayDo(()=>{
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine,()=>{
                    ox_spine.GetComponent<Animator>().Play("dui");

                });
            },moveD);

            float xiaokuangMoveD = 2.5f;
            // Round 3 keeps its answer frames on screen; the following NextGame ends the game or
            // reports the PK result.
            if(gameLayer != 3)
            {
                SDelayPlayer.DelayDo(() => {
                    answer1spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    answer2spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    answer3spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    answer4spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T28L1XiaokuangChuxianXiaoshi", false);
                }, 3f);
            }
            SDelayPlayer.DelayDo(() =>
            {
                // The fade-out runs only outside PK mode and before the last round.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {
                    DoGameFadeOut();
                }
                float gFadeToInD = 1f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, gFadeToInD);
            }, moveD + xiaokuangMoveD);
        }

    


        public void DoGameFadeOut()
        {
            if (gameLayer == 1)
            {

            }  else if (gameLayer == 2)
            {
            } else if (gameLayer == 3)
            {
                
            }
        }

        /// <summary>
        /// Wrong-answer sequence. It records the miss, shakes the content, shows the cuo mark and
        /// moves jiqiren from x 877 to x 398 after two seconds. At three seconds it plays the
        /// shuohua animation and voice clip. When that animation completes, jiqiren returns to x
        /// 877 and NextGame runs, which replays the round or reports a PK loss.
        /// </summary>
        public void OnAnswerError()
        {

            StopSoundDetal();
            // In PK mode only PKResult changes, so NextGame reports a loss rather than replaying.
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            // The shake lasts one second, with strength 10, vibrato 10 and randomness 90.
            gameContent.transform.DOShakePosition(1f, 10, 10, 90f);
            SingletonMono<SoundMgr>.Instance.PlayError();

            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            jiqiren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            // Placing jiqiren at x 877 first makes each wrong answer start the walk from the same
            // spot.
            jiqiren.transform.localPosition = new Vector3(877f, -190f, 0f);
            SDelayPlayer.DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T28L1JiqirenYidong", false);
            }, 2f);
            // The tween's own two-second delay lines up with the movement clip scheduled on
            // SDelayPlayer, but it runs on DOTween's clock rather than SDelayPlayer's.
            jiqiren.transform.DOLocalMove(new Vector3(398f, -190f, 0f), 1).SetDelay(2f);
            SDelayPlayer.DelayDo(()=>{
                // del is declared before it is assigned so the handler can refer to itself.
                Spine.AnimationState.TrackEntryDelegate del = null;
                del = (e) =>
                {
                    jiqiren.GetComponent<SkeletonGraphic>().AnimationState.Complete -= del;
                    jiqiren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T28L1JiqirenYidong", false);
                    jiqiren.transform.DOLocalMove(new Vector3(877f, -190f, 0f), 1).OnComplete(() => {
                        NextGame();
                    });
                };
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT28L1_2", false);
                // The handler is attached to the track entry of the non-looping shuohua animation,
                // so it runs when that animation finishes.
                jiqiren.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua", false).Complete += del;
            }, 3f);
        }

        void DoTipContent()
        {
            if (gameLayer == 1)
            {

            } else if (gameLayer == 2)
            {
            } else if (gameLayer == 3)
            {
            }
            UnityEngine.Debug.Log("do tip content");
        }

        /// <summary>
        /// Called by each PauseTip.
        /// </summary>
        void StopTipContent()
        {
            UnityEngine.Debug.Log("stop tip content");
        }

        /// <summary>
        /// Gate for both clicks and keyboard input. It is opened at the end of AfterGameInit and by
        /// RestartGame, and closed as soon as an answer is submitted.
        /// </summary>
        bool canChoice;


        public void SetCanChoice()
        {
            canChoice = true;
        }
        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Resets a SkeletonGraphic to its setup pose and clears its tracks; nothing happens while
        /// its Skeleton is null.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var sClone = g.GetComponent<SkeletonGraphic>();
            if (sClone.Skeleton != null)
            {
                sClone.Skeleton.SetToSetupPose();
                sClone.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Round requested by PkQuestionMgr, read by the first NextGame call in PK mode.
        /// </summary>
        int pkRound = 0;
        /// <summary>
        /// Returns true only in the Pk play mode and stores the round index at the same time. The
        /// forceInPk branch would set round 3, but the flag is a constant false.
        /// </summary>
        bool IsPKMode()
        {
            bool forceInPk = false;
            if (forceInPk)
            {
                pkRound = 3;
                return true;
            }
            else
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
        }

        /// <summary>
        /// Local position of each object the first time it went through DoAndDelayShowGameObject.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Records g's local position the first time g is seen, so later calls keep passing that
        /// first position even if g has moved since. Each call adds a new DelayPlayer component to
        /// g.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, UnityEngine.Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            Solraro.DelayPlayer dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }


        
        /// <summary>
        /// Like DoAndDelayShowGameObject, but no stored position is passed.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g,Action action){
            Solraro.DelayPlayer dp = g.AddComponent<Solraro.DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g,action);
        }

        /// <summary>
        /// Tears down on destroy. All tweens are killed without completing, so their OnComplete
        /// callbacks do not run, and pending SDelayPlayer actions are stopped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
            this.UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        #region 其他工具函数
        /// <summary>
        /// Navigation registry mapping a layer ID to the objects keyboard input can move between.
        /// Only layer 1 is filled, with the four answer frames.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }
        /// <summary>
        /// Creates the layer's list on first use and skips objects already registered, so repeated
        /// calls add no duplicates.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> layerGObjects = inputLayerChecks[layer];
            if (!layerGObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that holds it. The immediate break also stops
        /// the key loop right after the list is changed.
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
        /// Layer that navigation currently works in; it stays -1 until SetDefaultInputObject finds
        /// its target in a layer.
        /// </summary>
        int currentLayer = -1;
        /// <summary>
        /// Frame that navigation measures from; updated by clicks, arrow moves and
        /// SetDefaultInputObject.
        /// </summary>
        GameObject lastCheck;
        /// <summary>
        /// Sum of the absolute components; for (3, -4, 0) it gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Largest absolute component; for (3, -4, 0) it gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }


        /// <summary>
        /// Returns the extreme object of a layer along a direction by world position: largest x for
        /// right, smallest x for left, smallest y for up and largest y for down. Any other vector
        /// gives null. Ties keep the earlier object, and the layer must not be empty.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            List<GameObject> gameObjects = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float x = gameObjects[0].transform.position.x;
                GameObject g = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float x1 = gameObjects[i].transform.position.x;
                    if (x1 > x)
                    {
                        x = x1;
                        g = gameObjects[i];
                    }
                }
                return g;
            }
            if (dir == Vector3.left)
            {
                float x = gameObjects[0].transform.position.x;
                GameObject g = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float x1 = gameObjects[i].transform.position.x;
                    if (x1 < x)
                    {
                        x = x1;
                        g = gameObjects[i];
                    }
                }
                return g;
            }
            if (dir == Vector3.up)
            {
                float y = gameObjects[0].transform.position.y;
                GameObject g = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float y1 = gameObjects[i].transform.position.y;
                    if (y1 < y)
                    {
                        y = y1;
                        g = gameObjects[i];
                    }
                }
                return g;
            }
            if (dir == Vector3.down)
            {
                float y = gameObjects[0].transform.position.y;
                GameObject g = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float y1 = gameObjects[i].transform.position.y;
                    if (y1 > y)
                    {
                        y = y1;
                        g = gameObjects[i];
                    }
                }
                return g;
            }

            return null;
        }


        /// <summary>
        /// Finds the object in currentLayer nearest to lastCheck by Chebyshev distance, skipping
        /// lastCheck itself; the parameter is not read. A layer of one object gives null. For
        /// example, offsets (30, 40) and (50, 10) score 40 and 50, so the first wins.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float maxDisatance = float.MaxValue;
            GameObject g = null;
            if (gameObjects.Count == 1)
            {
                g = null;
            } else
            {
                foreach (var item in gameObjects)
                {
                    if (item != lastCheck)
                    {
                        Vector3 dis = item.transform.position - lastCheck.transform.position;

                        float dis2= ChebyshevDistance(dis);
                        if (dis2 < maxDisatance)
                        {
                            maxDisatance = dis2;
                            g = item;
                        }
                    }
                }
            }

            return g;
        }

        /// <summary>
        /// Sets lastCheck and currentLayer from the first layer that contains g. If g is in none,
        /// both keep their old values, while currentChoiceTarget is still set.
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
        /// Moves the choice to the nearest other object, highlights it and removes the previous
        /// object from navigation. Nothing else changes if no other object exists.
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
        /// Nearest object in layer 1 by squared distance; if center itself is registered, it
        /// returns center at distance 0.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 current = center.transform.position;
            float min = float.MaxValue;

            GameObject target = null;
            List<GameObject> gs = inputLayerChecks[1];
            foreach (var item in gs)
            {
                float sqrDis = Vector3.SqrMagnitude(current - item.transform.position);
                if (sqrDis < min)
                {
                    min = sqrDis;
                    target = item;
                }
            }
            return target;
        }

        /// <summary>
        /// Half-angle, in degrees, of the cone that an arrow key searches.
        /// </summary>
        float angleOfCheck = 60f;

        /// <summary>
        /// Picks the closest object whose direction from lastCheck lies within angleOfCheck of the
        /// input. For Right with a 60 degree cone, the dot product must exceed 0.5: an offset of
        /// (100, 50) gives about 0.89 and qualifies, while (50, 100) gives about 0.45 and does not.
        /// Among the objects that qualify, the smallest squared distance wins.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Normalising turns a diagonal input such as Up plus Right into a unit vector, so the
            // dot product is a true cosine.
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gs = inputLayerChecks[currentLayer];
            float minCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minSqrDis = float.MaxValue;
            GameObject target = null;
            foreach (var item in gs)
            {
                if (item != lastCheck)
                {
                    Vector3 nextDirection = item.transform.position - lastCheck.transform.position;
                    Vector3 nextInput = Vector3.Normalize(nextDirection);
                    float dot = Vector3.Dot(nextInput, inputDirection);
                    if (dot > minCos)
                    {
                        float sqrDis = Vector3.SqrMagnitude(nextDirection);
                        if (sqrDis < minSqrDis)
                        {
                            minSqrDis = sqrDis;
                            target = item;
                        }
                    }

                }
            }
            // With no candidate in the cone, lastCheck stays unchanged and is returned as it was.
            if (target != null)
            {
                lastCheck = target;
            }
            return lastCheck;
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
        #endregion

        public void ClearEvents()
        {
        }

    }
}
