/*
 * Runs a four-choice picture quiz. Each round takes an unused picture set, shows its first texture
 * through an animated shader reveal and shuffles the next four onto button1 to button4. Arrow keys
 * move cursor1 between buttons by direction. Enter, or Space when there is no InputMgr, answers by
 * comparing the button's index with correctID. In normal play NextGame steps gameLayer through
 * rounds 1 to 3, replaying a round after a wrong answer, then sends the score. In PK mode it plays
 * the single round given by pkRound and reports win or lose. Delayed steps run on SDelayPlayer,
 * which Update advances only while unpaused.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using Solraro;
using UnityEngine.UI;
using System.Linq;

namespace ETHotfix
{
    public class GamePrimaryT31L2 : GameBasePanel
    {
        //内部模块名称
        private string gamePrimaryNameString = "GamePrimaryNameT31L2";

        /// <summary>
        /// Clip name played at each round start and stopped as soon as an answer is given.
        /// </summary>
        private string gameIntroduceString = "PrimaryIntroduceT31L2";
        private string choiceObjectString = "T7L4ChoiceItem";
        private bool isReIntroduce = false;
        private float reIntroduceTime = 0f;
        private bool isGameStart = false;
        private bool canChoice = false;
        /// <summary>
        /// PK round index read from PkQuestionMgr. NextGame maps 1 to round 1, 2 to round 2 and any
        /// other value to round 3.
        /// </summary>
        private int pkRound = 0;
        /// <summary>
        /// Position, 0 to 3, of the correct picture among the buttons after the shuffle in
        /// ResetGameData. It stays -1 until the first round is built.
        /// </summary>
        private int correctID = -1;
        private string introduceString = string.Empty;
        /// <summary>
        /// Fixed once in Start by IsPKMode. It decides between the three-round flow and the single
        /// reported PK round.
        /// </summary>
        private bool isPKModel = false;
        public GameObject title;


        public GameObject gameContent;//游戏区

        private Canvas canvas;//画布

        private Action<bool> onpauseEvent;


        /// <summary>
        /// One texture list per picture set. Index 0 is the title shown in showImage, index 1 is
        /// the correct option, and indices 1 to 4 are the four options, so every list needs at
        /// least five entries. ResetGameData removes a set when it uses it, so no set repeats while
        /// this panel lives.
        /// </summary>
        private List<List<Texture2D>> gameDatas;

        public GameObject cursor1;

        public GameObject ox_spine;
        public GameObject particleArea;

        /// <summary>
        /// Timer queue for every delayed round step. Update advances it by Time.deltaTime only when
        /// not paused, and OnDestroy calls StopAllState on it.
        /// </summary>
        public STimeStateTracker SDelayPlayer;


        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Seconds after ReTip before DoTipContent runs, provided isTips is on.
        /// </summary>
        private float tipMaxTime = 10f;

        /// <summary>
        /// Current round, 1 to 3. It starts at 0; normal mode increments it in NextGame and treats
        /// 4 as the end, while PK mode sets it directly from pkRound.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Object the cursor sits on, used as the origin for directional moves.
        /// SetDefaultInputObject sets it and GetNextInputObject moves it.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Plays the round intro clip once at volume 1; skipped when no SoundMgr exists.
        /// </summary>
        public void PlaySoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false, 1);
            }
        }
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false, 1);
            }
        }

        public void StopSoundDetal()
        {
            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
            }
        }
        /// <summary>
        /// Walks up from the parent until a transform carrying a Canvas is found and caches it, so
        /// later calls skip the walk. The panel must sit under a Canvas: with none above it, the
        /// walk reaches a null parent and throws.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                var ptmp = this.gameObject.transform.parent;
                while (true)
                {
                    if (ptmp.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    ptmp = ptmp.transform.parent;
                }
                canvas = ptmp.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        private void FullScreenTarget(GameObject g)
        {
            RectTransform rt3 = g.GetComponent<RectTransform>();
            // Converts screen pixels into canvas units. For example, a 1920x1080 screen with
            // scaleFactor 1.5 gives a 1280x720 sizeDelta, which fills the screen once the canvas
            // scales it back up.
            rt3.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        bool playPrologue = true;


        protected override void Start()
        {

            // Built from the inspector lists on each Start. The nineteen sets are drawn at random
            // and consumed one per round.
            gameDatas = new List<List<Texture2D>>()
            {
                catTitlePictures,
                dogTitlePictures,
                rabbitTitlePictures,
                pandaTitlePictures,
                tigerTitlePictures,
                horseTitlePictures,
                deerTitlePictures,
                wolfTitlePictures,
                chickenTitlePictures,
                monkeyTitlePictures,
                elephantTitlePictures,
                frogTitlePictures,
                duckTitlePictures,
                pigTitlePictures,
                fishTitlePictures,
                butterflyTitlePictures,
                parrotTitlePictures,
                dolphinTitlePictures,
                koalaTitlePictures
            };



            // Created before ShowTitle, which schedules on it at the end of Start.
            SDelayPlayer = new STimeStateTracker();


            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            // Gives the dui and cuo child images of ox_spine their own UI shaders. OnAnswerCorrect
            // and OnAnswerError later play Animator states of the same names on ox_spine.
            var image = ox_spine.transform.Find("dui").GetComponent<Image>();
            image.material.shader = Shader.Find("UI/drawDui");
            var image2 = ox_spine.transform.Find("cuo").GetComponent<Image>();
            image2.material.shader = Shader.Find("UI/drawCuo");

            // Pause hook handed to the base panel. It stops or restores game time through
            // Time.timeScale, which also halts deltaTime-driven timers and scaled DOTween tweens
            // while paused.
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
            //对外暴露一个值，判断游戏是否暂停
            RegisterGetPauseEvent(onpauseEvent);

            base.Start();

            // isPrologue is false here, so Update skips its early return. InitLayerChecks gives
            // inputLayerChecks an empty map before any lookup can happen.
            isPrologue = false;
            InitLayerChecks();

            // PK mode and pkRound must be known before ShowTitle, because its delayed NextGame
            // branches on both.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Starts the looping background music at 0.48 volume and the title voice clip. After 4
        /// seconds it swaps the title for the game area and makes the first NextGame call.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            }

            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false, 1);
            }

            //延时播放声音，隐藏标题，进入主界面
            SDelayPlayer.DelayDo(() =>
            {
                //这里的4秒和Title动画时间是对应的。
                title.SetActive(false);
                gameContent.SetActive(true);

                InitAllGameStates();
                NextGame();

            }, 4f);
        }

        /// <summary>
        /// playedPK marks that the single PK round has started, so the next NextGame reports
        /// PKResult instead of starting another round. ReAnswer is set by a wrong answer in normal
        /// mode and makes NextGame replay the same round.
        /// </summary>
        private bool playedPK = false;
        private bool PKResult = false;
        private bool ReAnswer = false;

        private Dictionary<GameObject, GameObject> remapCursor;


        /// <summary>
        /// Layer key used for navigation; it is -1 until SetDefaultInputObject finds the target's
        /// layer. canChoice stays false until AfterGameInit has set it, so arrow input does not
        /// look up layer -1.
        /// </summary>
        private int currentLayer = -1;


        /// <summary>
        /// Hint timer state. tip arms the countdown, tipCurrentTime counts up in Update, and doTip
        /// latches so DoTipContent runs once per arming.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0;



        /// <summary>
        /// The four buttons of the current round. AfterGameInit highlights its first entry when a
        /// round starts fresh.
        /// </summary>
        private List<GameObject> toShowList;


        /// <summary>
        /// Button the cursor points at. Enter or Space answers with it, and a replayed round
        /// restores the cursor onto it.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject currentCursor;

        public void InitAllGameStates()
        {


        }


        /// <summary>
        /// Entry point for moving on, called by ShowTitle for the first round and by both answer
        /// handlers after their delays. The order of checks matters: a pending ReAnswer replays the
        /// round before the mode is considered. In PK mode, playedPK splits the first call (start
        /// the round) from the second (report the result).
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            //这两个方法肯定会执行 无论是否是PK模式都是
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Resets a running hint countdown so it does not carry into the new round.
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
                    //如果是PK模式第一次进来 要走下面的逻辑
                    if (!playedPK)//说明是PK进来的情况下第一次走NextGame
                    {
                        playedPK = true;//已经进来过了
                        // PK plays a single round. ReTip arms the hint here, and AfterGameInit
                        // arms it again once the buttons can be chosen.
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
                    //其他情况下说明是PK进来之后胜利或者失败之后进来的NextGame 此时说明PK结果是知道的 需要最终结束这次PK 发送请求给服务器
                    else
                    {
                        // Reached after the PK round's answer; PKResult was set by OnAnswerCorrect
                        // or OnAnswerError.
                        if (PKResult == true)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else//普通PTZ模式 这个模式下是不存在重复答题的
                {
                    // Example: after the title, gameLayer goes from 0 to 1 and starts round 1.
                    // Correct answers take it to 2, then 3, and the fourth call lands on 4 and
                    // sends the score. A wrong answer sets ReAnswer instead, so gameLayer does not
                    // advance.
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
        /// Replays the current round after a wrong answer without calling ResetGameData, so the
        /// title, the option pictures and correctID stay as they were. The cursor returns to the
        /// button that was chosen.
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
        /// Moves cursor1 onto the target, restarts its animation and makes the target the current
        /// choice. The position is copied in world space, then shifted by (+100, -80) in the cursor
        /// parent's local units. SetAsLastSibling draws the target above its siblings.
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
            // This reassigns currentCursor even after HideAllCursor cleared it. If cursor1 is
            // inactive, Update turns it back on in the next unpaused frame.
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(+100, -80, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
        }


        public void DoGameProgress()
        {

        }


        /// <summary>
        /// Final step of every round start and restart. It re-arms the hint timer, makes the first
        /// button (fresh round) or the last chosen button (restart) the navigation origin and
        /// highlight, and only then enables input. The three gameLayer branches do the same thing;
        /// a gameLayer outside 1 to 3 skips the highlight but still enables choice.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (continueGame == false)
                {
                    // SetDefaultInputObject must run before the highlight, because it sets the
                    // lastCheck and currentLayer values that arrow navigation reads.
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 2)
            {
                if (continueGame == false)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 3)
            {
                if (continueGame == false)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0], false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }

            SetCanChoice();
        }




        /// <summary>
        /// Shuffles which objects stand where. In the loop, num-- and num++ cancel, so num stays 0
        /// and only end shrinks: for four objects end goes 4, 3, 2, 1, and each pass moves a random
        /// remaining object into toShowList. RemoveAt empties the caller's list. Each object in
        /// toShowList then takes the saved position of the object that was at the same index, so
        /// the set of positions is unchanged.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> keepGameObjectsVectorList = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                keepGameObjectsVectorList.Add(item.transform.position);
            }


            toShowList = new List<GameObject>();
            for (int end = gameObjects.Count, num = 0; num < end; end--, num--, num++)
            {
                int number = UnityEngine.Random.Range(0, end);

                toShowList.Add(gameObjects[number]);
                gameObjects.RemoveAt(number);
            }

            for (int i = 0; i < keepGameObjectsVectorList.Count; i++)
            {
                toShowList[i].transform.position = keepGameObjectsVectorList[i];
            }
        }
        private bool isPrologue = false;


        private void prologue()
        {
        }

        public GameObject showImage;

        private Material showImageMaterial;

        /// <summary>
        /// Puts the UI/mosaic shader on showImage's material and tweens its _count property from 10
        /// to 80 over 9 seconds, with _yanhua at 0.005. On completion, _yanhua is cleared and
        /// _count is set to 1000. The getter returns the fixed start value, which DOTween reads
        /// when the tween starts.
        /// </summary>
        public void DoMosaicProcess()
        {
            float Duration = 9f;
            showImageMaterial = showImage.GetComponent<Image>().material;
            showImageMaterial.shader = Shader.Find("UI/mosaic");


            float baseCount = 10.0f;

            float newCount = 80f;

            showImageMaterial.SetFloat("_yanhua", 0.005f);

            DOTween.To(() => baseCount, x => showImageMaterial.SetFloat("_count", x), newCount, Duration).OnComplete(
            () =>
            {
                showImageMaterial.SetFloat("_yanhua", 0f);
                showImageMaterial.SetFloat("_count", 1000f);
            });


        }


        /// <summary>
        /// Same pattern with the UI/yangtiao shader: playTimes runs from 0 to 1 over 9 seconds and
        /// is set to 1 again on completion.
        /// </summary>
        public void DoYangtiaoProcess()
        {
            float Duration = 9f;
            showImageMaterial = showImage.GetComponent<Image>().material;
            showImageMaterial.shader = Shader.Find("UI/yangtiao");


            float baseCount = 0.0f;

            float newCount = 1f;

            DOTween.To(() => baseCount, (x) =>
            {
                showImageMaterial.SetFloat("playTimes", x);
            }, newCount, Duration).OnComplete(
            () =>
            {
                showImageMaterial.SetFloat("playTimes", 1f);
            });


        }



        public List<Texture2D> titlePictures;

        /// <summary>
        /// Frames used in order by DoVoronoiProcess, so the list needs at least six textures.
        /// </summary>
        public List<Texture2D> voronoiProgress;
        public List<Texture2D> pointStyleProgress;



        /// <summary>
        /// Uses the UI/Blend shader and swaps _BlendTex through voronoiProgress[0] to [5] at
        /// multiples of 1.8 seconds: 0, 1.8, 3.6, 5.4, 7.2 and 9.0 s. It ends at the same 9 seconds
        /// as the other two reveals. The swaps are SDelayPlayer callbacks, so they wait while the
        /// game is paused.
        /// </summary>
        public void DoVoronoiProcess()
        {
            //sec
            float Duration = 1.8f;
            showImageMaterial = showImage.GetComponent<Image>().material;

            showImageMaterial.shader = Shader.Find("UI/Blend");

            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[0]);
            }, Duration * 0);




            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[1]);
            }, Duration * 1);


            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[2]);
            }, Duration * 2);


            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[3]);
            }, Duration * 3);

            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[4]);
            }, Duration * 4);

            SDelayPlayer.DelayDo(() =>
            {
                showImageMaterial.SetTexture("_BlendTex", voronoiProgress[5]);

            }, Duration * 5);
        }


        public List<Texture2D> catTitlePictures;

        public List<Texture2D> dogTitlePictures;

        public List<Texture2D> rabbitTitlePictures;

        public List<Texture2D> pandaTitlePictures;

        public List<Texture2D> tigerTitlePictures;

        public List<Texture2D> horseTitlePictures;

        public List<Texture2D> deerTitlePictures;

        public List<Texture2D> wolfTitlePictures;

        public List<Texture2D> chickenTitlePictures;

        public List<Texture2D> monkeyTitlePictures;

        public List<Texture2D> elephantTitlePictures;

        public List<Texture2D> frogTitlePictures;

        public List<Texture2D> duckTitlePictures;

        public List<Texture2D> pigTitlePictures;

        public List<Texture2D> fishTitlePictures;

        public List<Texture2D> butterflyTitlePictures;

        public List<Texture2D> parrotTitlePictures;

        public List<Texture2D> dolphinTitlePictures;

        public List<Texture2D> koalaTitlePictures;

        /// <summary>
        /// The four answer slots in fixed order: button1 to button4 are indices 0 to 3 for
        /// correctID and OnChoiceGame1. Each needs a child named Image and a SkeletonGraphic
        /// component.
        /// </summary>
        public GameObject button1, button2, button3, button4;

        /// <summary>
        /// Builds one question. A random set is taken out of gameDatas, its texture 0 becomes the
        /// showImage sprite, and textures 1 to 4 are shuffled onto the four buttons. Each call
        /// removes a set, so the pool of nineteen shrinks by one per round. With the pool empty,
        /// Random.Range(0, 0) returns 0 and the index lookup throws.
        /// </summary>
        public void ResetGameData()
        {
            int number = UnityEngine.Random.Range(0, gameDatas.Count);

            List<Texture2D> data = gameDatas[number];

            gameDatas.RemoveAt(number);

            var targetTitle = data[0];

            showImage.GetComponent<Image>().sprite = Sprite.Create(targetTitle, new Rect(0, 0, targetTitle.width, targetTitle.height), new Vector2(0.5f, 0.5f));


            var correctPic = data[1];

            var options = new List<Texture2D>()
            {
                {data[1]} ,{data[2]} ,{ data[3] } , {data[4] }
            };

            // Swaps each slot with a random slot, so the correct picture can land anywhere.
            // Example: rand values 2, 0, 3, 3 on [A,B,C,D] give [C,B,A,D], then [B,C,A,D], then
            // [B,C,D,A], and finally [B,C,D,A] again.
            for (int i = 0; i < 4; i++)
            {
                var rand = UnityEngine.Random.Range(0, 4);
                var temp = options[rand];

                options[rand] = options[i];
                options[i] = temp;
            }

            // Finds the correct picture by reference. In the example above, A ends at index 3, so
            // correctID becomes 3 and button4 is the right answer.
            for (int i = 0; i < 4; i++)
            {
                if (correctPic == options[i])
                {
                    correctID = i;
                }
            }

            var temp1 = options[0];
            // Each sprite is created fresh from the full texture with a centred pivot, and
            // SetNativeSize resizes the Image to its texture.
            button1.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(temp1, new Rect(0, 0, temp1.width, temp1.height), new Vector2(0.5f, 0.5f));
            button1.transform.Find("Image").GetComponent<Image>().SetNativeSize();

            temp1 = options[1];
            button2.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(temp1, new Rect(0, 0, temp1.width, temp1.height), new Vector2(0.5f, 0.5f));
            button2.transform.Find("Image").GetComponent<Image>().SetNativeSize();

            temp1 = options[2];
            button3.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(temp1, new Rect(0, 0, temp1.width, temp1.height), new Vector2(0.5f, 0.5f));
            button3.transform.Find("Image").GetComponent<Image>().SetNativeSize();

            temp1 = options[3];
            button4.transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(temp1, new Rect(0, 0, temp1.width, temp1.height), new Vector2(0.5f, 0.5f));
            button4.transform.Find("Image").GetComponent<Image>().SetNativeSize();



        }



        /// <summary>
        /// Round 1 builds the question and starts the playTimes reveal and the intro clip. In a
        /// zero-delay SDelayPlayer step it then registers the four buttons as navigation layer 1,
        /// plays their ruchang entry animations and the one on showImage's parent, and hands off to
        /// AfterGameInit. InitLayerChecks has to come before AddCheckTargets so the previous
        /// round's lists are dropped.
        /// </summary>
        public void StartGame1()
        {
            ResetGameData();

            DoYangtiaoProcess();


            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();


            float delayTime = 0f;

            SDelayPlayer.DelayDo(() =>
            {
                toShowList = new List<GameObject>()
                {
                    button1,button2,button3,button4
                };
                InitLayerChecks();
                var tempList = new List<GameObject>() { button1, button2, button3, button4 };

                AddCheckTargets(tempList, 1);

                lastCheck = toShowList[0];
                currentChoiceTarget = toShowList[0];

                   button1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);

                    showImage.transform.parent.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);

                AfterGameInit(1, false);
            }, delayTime);
        }

        /// <summary>
        /// Round 2 matches round 1 except for the mosaic reveal and AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            ResetGameData();

            DoMosaicProcess();


            isReIntroduce = false;

            PauseTip();
            PlaySoundDetal();


            float delayTime = 0f;
            SDelayPlayer.DelayDo(() =>
            {
                toShowList = new List<GameObject>()
                {
                    button1,button2,button3,button4
                };
                InitLayerChecks();
                var tempList = new List<GameObject>() { button1, button2, button3, button4 };

                AddCheckTargets(tempList, 1);

                lastCheck = toShowList[0];
                currentChoiceTarget = toShowList[0];
                button1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);

                                        showImage.transform.parent.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);

                AfterGameInit(2, false);
            }, delayTime);
        }

        /// <summary>
        /// Round 3 matches the other rounds but uses the timed _BlendTex reveal and
        /// AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            ResetGameData();

            DoVoronoiProcess();


            isReIntroduce = false;
            PauseTip();
            PlaySoundDetal();

            float delayTime = 0f;
            SDelayPlayer.DelayDo(() =>
             {
                 toShowList = new List<GameObject>()
                {
                    button1,button2,button3,button4
                };
                 InitLayerChecks();
                 var tempList = new List<GameObject>() { button1, button2, button3, button4 };

                 AddCheckTargets(tempList, 1);

                 lastCheck = toShowList[0];
                 currentChoiceTarget = toShowList[0];

                    button1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                    button4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);

                    showImage.transform.parent.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"ruchang",false);
                 AfterGameInit(3, false);
             }, delayTime);
        }

        /// <summary>
        /// Per-frame order: pause handling, then the delay queue, then answer input, then the hint
        /// timer. While paused, it hides the cursor and returns before anything advances. On the
        /// first unpaused frame, a hidden current cursor is shown again and its animation
        /// restarted.
        /// </summary>
        void Update()
        {
            if (GetPause() == true)
            {
                if (currentCursor != null && currentCursor.activeSelf == true)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }


            // Because of the early return above, scheduled steps such as the 4-second title delay
            // or the answer feedback wait as long as the game is paused.
            SDelayPlayer.Update(Time.deltaTime);

            if (isPrologue)
            {
                return;
            }


            #region GameStart
            if (isGameStart)
            {
                // timerCount keeps counting across rounds from the first NextGame onward, whenever
                // the game is not paused.
                timerCount += Time.deltaTime;

                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        if (SingletonMono<SoundMgr>.Instance != null)
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                        }
                    }
                }
            }
            #endregion

            #region ProduceChoice
            if (canChoice)
            {
                #region SelectObject
                // Presses in one frame add up: Up plus Right gives (1,1,0), which
                // GetNextInputObject normalizes to a 45-degree diagonal. Up plus Down cancels to
                // zero and does nothing.
                Vector3 temp = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    temp += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    temp += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    temp += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    temp += Vector3.left;
                }
                if (temp != Vector3.zero)
                {
                    // currentChoiceTarget follows the directional pick. When no other button
                    // qualifies, lastCheck comes back and the cursor stays put, though the select
                    // sound still plays.
                    GameObject changeObject = GetNextInputObject(temp);
                    currentChoiceTarget = changeObject;

                    if (SingletonMono<SoundMgr>.Instance != null)
                    {

                        SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    }

                    HightLightTarget(changeObject);
                }
                // Enter is read through InputMgr when it exists; the Space key is checked only
                // when there is no InputMgr.
                bool isChoice = false;
                if (SingletonMono<InputMgr>.Instance != null)
                {
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                    {
                        isChoice = true;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        isChoice = true;
                    }
                }
                #endregion

                if (isChoice == true)
                {
                    if (SingletonMono<SoundMgr>.Instance != null)
                    {

                        SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    }
                    // Input is shut off before judging, so a repeated key cannot answer twice. It
                    // is enabled again only by AfterGameInit or RestartGame.
                    SetCannotChoice();
                    PauseTip();
                    OnChoiceGame1(currentChoiceTarget);
                }
            }
            #endregion



            // Counts only while a hint is armed and not yet shown. The count keeps rising while
            // isTips is false, so if isTips turns true later, the hint fires at once once 10 s
            // have passed.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips == true)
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
        /// Disarms the hint countdown and calls StopTipContent; ReTip re-arms it from zero. Round
        /// starts call PauseTip while the buttons are being set up and ReTip, through
        /// AfterGameInit, once they can be chosen.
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
        /// Maps the chosen button to its slot, 0 to 3, and compares it with correctID. Any object
        /// that is not button1, button2 or button3, including null, counts as slot 3.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
            int currentChoice = -1;

            if (currentChoiceTarget == button1)
            {
                currentChoice = 0;
            }
            else if (currentChoiceTarget == button2)
            {
                currentChoice = 1;
            }
            else if (currentChoiceTarget == button3)
            {
                currentChoice = 2;
            }
            else
            {
                currentChoice = 3;
            }
            if (currentChoice == correctID)
            {
                OnAnswerCorrect();
            }
            else
            {
                OnAnswerError();
            }
        }


        /// <summary>
        /// Clearing currentCursor as well as deactivating cursor1 stops Update from turning it back
        /// on; the next HightLightTarget assigns it again.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            currentCursor = null;
        }


        /// <summary>
        /// Timeline from the answer: at 1 s the correct sound plays and ox_spine shows its dui
        /// state. At 2.5 s, DoGameFadeOut runs for rounds 1 and 2 outside PK. At 3.5 s NextGame
        /// runs, which moves to the next round, sends the score after round 3, or reports a PK win.
        /// </summary>
        public void OnAnswerCorrect()
        {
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
                //记录本次游戏的对错数量
                currectCount++;
                // Clearing ReAnswer lets NextGame advance gameLayer instead of replaying the
                // round.
                ReAnswer = false;
            }


            
            float delayTime = 1f;
            SDelayPlayer.DelayDo(() =>
            {
                if (SingletonMono<SoundMgr>.Instance != null)
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    ox_spine.GetComponent<Animator>().Play("dui");
                });
            }, delayTime);



            float delayTime2 = 1.5f;
            SDelayPlayer.DelayDo(() =>
            {

                // The fade is skipped after round 3 and in PK mode, where NextGame ends the game
                // or reports the result instead of starting another round.
                if (gameLayer+1 <= 3)
				{
                if(!isPKModel)
                {
                    DoGameFadeOut();
                    }
				}
				
                

                float delayTime3 = 1.0f;
                SDelayPlayer.DelayDo(() =>
                {
                    NextGame();
                }, delayTime3);

            }, delayTime + delayTime2);


        }


		public void DoGameFadeOut()
		{
			if(gameLayer == 1)
			{
			}
			if(gameLayer == 2)
			{
			}
			if(gameLayer == 3)
			{
			}
		}


        /// <summary>
        /// Gives feedback at once rather than after a delay like the correct path: the error sound
        /// and the cuo state on ox_spine, then NextGame after 1 s, or 2 s in PK mode. In normal
        /// mode, ReAnswer makes that call replay the round; in PK mode it reports a loss. The
        /// cursor is left visible for the replay.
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
                //记录本次游戏的对错数量
                errorCount++;
                ReAnswer = true;
            }




            if (SingletonMono<SoundMgr>.Instance != null)
            {
                SingletonMono<SoundMgr>.Instance.PlayError();
            }
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });


            float delayTime = 1f;
            if (isPKModel == true)
            {
                delayTime = 2f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, delayTime);


        }



        /// <summary>
        /// Runs once per armed countdown, when Update sees tipCurrentTime reach tipMaxTime; the
        /// doTip latch set just before it prevents repeats.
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
        /// Resets a SkeletonGraphic to its setup pose and clears all animation tracks; skipped
        /// while its Skeleton is null.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var s = g.GetComponent<SkeletonGraphic>();
            if (s.Skeleton != null)
            {
                s.Skeleton.SetToSetupPose();
                s.AnimationState.ClearTracks();
            }
        }

        #region FindTargetMethod


        /// <summary>
        /// 是否是PK模式
        /// </summary>
        /// <returns></returns>
        private bool IsPKMode()
        {
            //debug
            bool isDebugPKMode = false;
            if (isDebugPKMode)
            {
                pkRound = 3;
                return true;
            }

            // Without a DataMgr the game runs in normal mode. Only GamePlayModeEnum.Pk turns PK on
            // and reads pkRound; Review, the DayTask modes and any other mode return false and
            // leave pkRound at 0.
            if (SingletonMono<DataMgr>.Instance == null)
            {
                return false;
            }
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = (int)SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Spine
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary = null;
        /// <summary>
        /// Records g's localPosition the first time g is seen and passes that same recorded
        /// position on every later call, so repeated feedback uses the position from before the
        /// first call. Each call adds a new DelayPlayer component to g, which then receives g, that
        /// position and the action.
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
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Variant that passes no position to DelayPlayer; it also adds a new component to g on
        /// each call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        #endregion

        #region DelayDo
        /// <summary>
        /// Adds a fresh DelayPlayer to this panel's GameObject for each call and returns what its
        /// DelayDo returns; the round flow schedules on SDelayPlayer instead.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer d = this.gameObject.AddComponent<DelayPlayer>();
            return d.DelayDo(action, v);
        }
        #endregion

        /// <summary>
        /// DOTween.KillAll ends every active tween, not only this panel's reveals, so their
        /// material callbacks cannot run after teardown. The pause hook is then unregistered, and
        /// StopAllState is called on SDelayPlayer, which holds every scheduled round step.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            DOTween.KillAll();
            OtherEx.Clear();//清除内存中用于辅助全局延迟等的对象
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// Navigation groups: each layer key maps to the objects the arrow keys may move between.
        /// Each round rebuilds it with the four buttons under key 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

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
        /// Creates the layer's list on first use and ignores an object already in it, so adding the
        /// same button twice keeps one entry.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> g = inputLayerChecks[layer];
            if (!g.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first layer that contains it and stops; does nothing if no
        /// layer has it.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (int key in inputLayerChecks.Keys)
            {

                if (inputLayerChecks[key].Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }


        /// <summary>
        /// Sum of absolute components; (300, -100, 0) gives 400.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }
        /// <summary>
        /// Largest absolute component; (300, -100, 0) gives 300, so a diagonal neighbour counts as
        /// close as a straight one at the same span.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }


        /// <summary>
        /// Scans the layer's list once for the extreme x (Right and Left) or y (Up and Down)
        /// position, keeping the earlier object on ties because comparisons are strict. Any
        /// direction other than the four unit vectors returns null. The layer must exist and hold
        /// at least one object.
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var list = inputLayerChecks[layerID];
            if (dir == Vector3.right)
            {
                float max = list[0].transform.position.x;
                GameObject maxObj = list[0];
                for (int i = 0; i < list.Count; i++)
                {
                    float x = list[i].transform.position.x;
                    if (x > max)
                    {
                        max = x;
                        maxObj = list[i];
                    }
                }

                return maxObj;
            }
            else if (dir == Vector3.left)
            {
                float min = list[0].transform.position.x;
                GameObject minObj = list[0];
                for (int i = 0; i < list.Count; i++)
                {
                    float x = list[i].transform.position.x;
                    if (x < min)
                    {
                        min = x;
                        minObj = list[i];
                    }
                }
                return minObj;
            }
            else if (dir == Vector3.up)
            {
                float min = list[0].transform.position.y;
                GameObject minObj = list[0];
                for (int i = 0; i < list.Count; i++)
                {
                    float y = list[i].transform.position.y;
                    if (y < min)
                    {
                        min = y;
                        minObj = list[i];
                    }
                }

                return minObj;
            }
            if (dir == Vector3.down)
            {
                float max = list[0].transform.position.y;
                GameObject maxObj = list[0];
                for (int i = 0; i < list.Count; i++)
                {
                    float y = list[i].transform.position.y;
                    if (y > max)
                    {
                        max = y;
                        maxObj = list[i];
                    }
                }

                return maxObj;
            }
            return null;
        }

        /// <summary>
        /// Measures from lastCheck with Chebyshev distance and returns the closest other object in
        /// currentLayer. Returns null when the layer holds only one object.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {

            var list = inputLayerChecks[currentLayer];
            float min = float.MaxValue;
            GameObject minObj = null;

            if (list.Count == 1)
            {
                minObj = null;
            }
            else
            {

                foreach (var item in list)
                {
                    if (item != lastCheck)
                    {
                        Vector3 dir = item.transform.position - lastCheck.transform.position;
                        var temp = ChebyshevDistance(dir);
                        if (temp < min)
                        {
                            min = temp;
                            minObj = item;
                        }
                    }
                }
            }
            return minObj;
        }


        /// <summary>
        /// Searches every layer for g. When found, g becomes lastCheck and its key becomes
        /// currentLayer. When no layer has g, only currentChoiceTarget changes and navigation keeps
        /// its old origin.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int key in inputLayerChecks.Keys)
            {
                var layerTargets = inputLayerChecks[key];
                if (layerTargets.Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Moves the choice to the nearest other object, highlights it, then drops the passed
        /// object from the layers so it cannot be reached again. With no candidate, nothing is
        /// removed and null comes back.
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
        /// 找到所有物体中距离自己最近的
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Looks only in layer 1 and compares squared distances, which rank the same as real
            // distances without a square root.
            Vector3 centerPosition = center.transform.position;
            float min = float.MaxValue;
            GameObject minTarget = null;
            List<GameObject> targets = inputLayerChecks[1];

            foreach (var item in targets)
            {
                float dis = Vector3.SqrMagnitude(centerPosition - item.transform.position);
                if (dis < min)
                {
                    min = dis;
                    minTarget = item;
                }
            }
            return minTarget;
        }



        /// <summary>
        /// 根据方向给出下一个目标物体
        /// </summary>
        /// <param name="inputDirection">输入方向</param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30f)
        {
            // Picks the closest object whose direction from lastCheck lies within angle degrees of
            // the input, using the cosine as threshold. At 30 degrees the threshold is 0.866, so
            // from (0,0) pressing Right accepts a button at (200,0) (dot 1) but not one at
            // (200,150) (dot 0.8). Among accepted objects, the smallest squared distance wins.
            inputDirection = Vector3.Normalize(inputDirection);
            var list = inputLayerChecks[currentLayer];
            float dtRadian = Mathf.Cos(angle * Mathf.Deg2Rad);

            float dtMin = float.MaxValue;
            GameObject dtMinTarget = null;

            foreach (var item in list)
            {
                if (item != lastCheck)
                {
                    Vector3 temp = item.transform.position - lastCheck.transform.position;
                    Vector3 temp2 = Vector3.Normalize(temp);
                    float dot = Vector3.Dot(temp2, inputDirection);
                    if (dot > dtRadian)
                    {
                        float distance = Vector3.SqrMagnitude(temp);

                        if (distance < dtMin)
                        {
                            dtMin = distance;
                            dtMinTarget = item;
                        }
                    }
                }
            }
            if (dtMinTarget != null)
            {
                lastCheck = dtMinTarget;
                return lastCheck;
            }
            // Nothing in the cone: a lone object keeps the selection. Otherwise the search retries
            // 15 degrees wider (30, 45, ... 360) and returns lastCheck once the angle passes 360.
            if (list.Count == 1)
            {
                return lastCheck;
            }
            else
            {
                if (angle <= 360f)
                {
                    return GetNextInputObject(inputDirection, angle + 15f);
                }
                else
                {
                    return lastCheck;
                }
            }
        }


        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(false);
            }
        }


        /// <summary>
        /// Restores the Spine premultiplied-alpha shader on every listed object's SkeletonGraphic
        /// material; SetDefaultShader does the same for one object.
        /// </summary>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var item in gameObjects)
            {
                item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
       
    }
}
