/*
 * Runs a three-round smash-the-odd-pieces mini game on a Unity UI panel, in either a practice mode
 * or a PK mode. Start wires three buttons, then ShowTitle leads into NextGame, which picks the
 * round (gameLayer 1 to 3) and calls StartGame1, 2 or 3. Each round shuffles three pieces, clones
 * one as a display piece above them and flies them in; when the last tween ends, AfterGameInit
 * highlights a piece and enables choice. Choices come from the buttons or from the arrow keys and
 * Enter in Update, and OnChoiceGame1 smashes the piece and routes to OnAnswerCorrect or
 * OnAnswerError, which loop back through RestartGame or NextGame. Nearly every step is timed by
 * DelayDo and DOTween, and keyboard navigation needs inputLayerChecks to be filled before any
 * arrow key is read.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Primary_t15_l3 唐三彩的故事
    /// </summary>
    public class GamePrimaryT15L3 : GameBasePanel
    {
        /// <summary>
        /// Cached result of getCanvas; it stays null until the first lookup.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// Walks up from the panel's parent until a transform carrying a Canvas is found, then
        /// caches that Canvas. The loop has no other exit, so some ancestor must have a Canvas.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = this.gameObject.transform.parent;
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
            return canvas;
        }
        /// <summary>
        /// Sizes g's RectTransform to the whole screen in canvas units by dividing the pixel size
        /// by the canvas scale factor. For example, a 1920x1080 screen with a scale factor of 2
        /// gives a sizeDelta of 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            var rect = g.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        /// <summary>
        /// Holds the dui and cuo images whose shaders Start replaces, and the Animator that plays
        /// the dui or cuo state after an answer.
        /// </summary>
        public GameObject ox_spine;




        /// <summary>
        /// Current round. It is 0 before the first NextGame call; practice mode raises it through
        /// 1, 2 and 3, and PK mode sets it directly from pkRound.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Plays the introduction clip once; StopSoundDetal stops the same clip as soon as an
        /// answer is judged.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT15L3", false, 1f);
        }
        public void playSoundChoiceObjectEnter()
        {
    
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false, 1f);
        }
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT15L3");
        }

        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Outcome of the single PK round. OnAnswerCorrect and OnAnswerError set it, and NextGame
        /// reads it when it reports to PkQuestionMgr.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// Set after a wrong answer in practice mode so that NextGame replays the same gameLayer
        /// instead of advancing. It is cleared by RestartGame or when a round is finished
        /// correctly.
        /// </summary>
        private bool ReAnswer;

        /// <summary>
        /// tip turns the idle timer on, doTip marks that the tip for the current wait has already
        /// fired, and tipCurrentTime counts seconds up to tipMaxTime. PauseTip and ReTip reset all
        /// three together.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipMaxTime = 10;
        private float tipCurrentTime;
        /// <summary>
        /// Lets NextGame start the PK round only once; the next call reports PKResult instead.
        /// </summary>
        private bool playedPK;

        /// <summary>
        /// Pieces in the order used for the default highlight; AfterGameInit takes the first entry
        /// when a round begins.
        /// </summary>
        private List<GameObject> toShowList;
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Piece under the cursor, which Enter smashes. HightLightTarget, SetDefaultInputObject,
        /// arrow navigation and the nearest-piece lookup after a smash all set it.
        /// </summary>
        private GameObject currentCursor;
        protected override void Start()
        {
            // Each image's material is given a shader looked up by name. Shader.Find returns null
            // for a shader that is not part of the build.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            // Buttons 1, 2 and 3 map to canChoiceTargets[0], [1] and [2], which sit at x = -400, 0
            // and 400 after the fly-in. A click is ignored while paused or before AfterGameInit
            // has called SetCanChoice. Unlike Enter in Update, a click neither plays the confirm
            // sound nor calls PauseTip.
            button1.AddClickEvent().OnClick(()=> { 
                bool  _skip=false;
                if (isPause)
                {
                    _skip = true;
                }
                if (!canChoice)
                {
                    _skip = true;

                }
                if (_skip)
                {
                    return;
                }
                HightLightTarget(canChoiceTargets[0],false);
                OnChoiceGame1(canChoiceTargets[0]);
            });
            button2.AddClickEvent().OnClick(() => {
                bool _skip = false;
                if (isPause)
                {
                    _skip = true;
                }
                if (!canChoice)
                {
                    _skip = true;

                }
                if (_skip)
                {
                    return;
                }
                HightLightTarget(canChoiceTargets[1], false);
                OnChoiceGame1(canChoiceTargets[1]);
            });
            button3.AddClickEvent().OnClick(() => {
                bool _skip = false;
                if (isPause)
                {
                    _skip = true;
                }
                if (!canChoice)
                {
                    _skip = true;

                }
                if (_skip)
                {
                    return;
                }
                HightLightTarget(canChoiceTargets[2], false);
                OnChoiceGame1(canChoiceTargets[2]);
            });

            base.Start();

            chuizi_spine.SetActive(false);
            isPrologue = false;


            // Each StartGame call rebuilds this table again before adding its pieces. It must
            // exist before any arrow key is looked up.
            InitLayerChecks();
            // IsPKMode also fills pkRound as a side effect, so it has to run before NextGame reads
            // that value.
            isPKModel = IsPKMode();
            ShowTitle();
        }
        /// <summary>
        /// Restores the premultiplied-alpha SkeletonGraphic shader on one Spine graphic.
        /// </summary>
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Shows the title with the background music and the game-name clip, and hides the title
        /// after 4 s. The game content opens after delayTimeToInitGame: 0 s in practice mode and 4
        /// s in PK mode. In practice mode the 4 s wait happens instead inside StartGame1, through
        /// its playPrologue branch. Either way, the first pieces appear about 4 s in.
        /// </summary>
        public void ShowTitle()
        {

            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT15L3", false, 1f);

            float delayTimeToInitGame = 0f;
            if (isPKModel)
            {
  
                    delayTimeToInitGame = 4;
            }
            DelayDo(delegate
            {
             
                    title.SetActive(false);
            }, 4);
            DelayDo(delegate
            {
                gameContent.SetActive(true);
                InitAllGameStates();
        
                    NextGame();
            }, delayTimeToInitGame);
        }

        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// Decides what happens at the start of play and after each round. A pending ReAnswer
        /// replays gameLayer without advancing it. PK mode plays only the round named by pkRound
        /// (1, 2, or 3 for any other value), and the next call reports Win or Lose. Practice mode
        /// increments gameLayer and calls GameOverSendScore once it passes 3. For example, layers
        /// 1, 2 and 3 are played, then the fourth call sees gameLayer 4 and sends the score.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // A running tip timer restarts from zero, so an idle tip does not fire off the
            // previous round's waiting time.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // ReAnswer stays set in this branch; RestartGame or a finished round in
            // OnAnswerCorrect clears it.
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
                return;
            }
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
        /// Runs 0.8 s after a correct smash that leaves the round unfinished. It keeps the current
        /// pieces and re-enters AfterGameInit with continueGame true. The cursor therefore goes to
        /// currentChoiceTarget, which the smash step had already set to the nearest remaining
        /// piece.
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            PauseTip();
            ReTip();
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// Moves the single cursor onto defaultTarget. The cursor first goes to the target's world
        /// position, then shifts 170 right and 70 down in local space, and starts its looping daiji
        /// animation. The target becomes the last sibling, so it draws above the other pieces, and
        /// it becomes currentChoiceTarget. The confirm sound plays only when playEffectChoice is
        /// true; arrow navigation uses the default false after playing its own select sound.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget,bool playEffectChoice = false)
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
      
            cursor1.SetActive(true);
            currentCursor = cursor1;
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(170, -70);
            currentChoiceTarget = defaultTarget;
            defaultTarget.transform.SetAsLastSibling();
            currentCursor.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
      
        }

        public void DoGameProgress()
        {
        }

        /// <summary>
        /// Finishes a fly-in or a restart: it resets the tip timer, registers and highlights the
        /// default input object, then enables choice. A new round (continueGame false) uses
        /// toShowList[0], the leftmost piece; a continued round uses currentChoiceTarget.
        /// SetDefaultInputObject runs first so that lastCheck and currentLayer are valid before any
        /// arrow key arrives. The gameLayer parameter hides the field of the same name. Layers 1 to
        /// 3 take the same path; any other value skips the highlight but still enables choice.
        /// </summary>
        public void AfterGameInit(int gameLayer,bool continueGame=false)
        {
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0],false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 2)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0],false);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget, false);
                }
            }
            else if (gameLayer == 3)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0],false);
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
        /// Builds toShowList by drawing the objects from gameObjects in random order, removing each
        /// drawn element from the caller's list, so that list is empty afterwards. It then moves
        /// the objects so that the i-th entry of toShowList takes the position the i-th input
        /// object held before the call.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> initvs = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                initvs.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int k = Random.Range(0, i);
                toShowList.Add(gameObjects[k]);
                gameObjects.RemoveAt(k);
            }
            for (int i = 0; i < initvs.Count; i++)
            {
                toShowList[i].transform.position = initvs[i];
            }
        }

        /// <summary>
        /// While this is true, Update returns early, so no input, timers or tips run during the 4 s
        /// prologue wait.
        /// </summary>
        private bool isPrologue;

        void prologue()
        {

        }

        #region game1

        /// <summary>
        /// Set by NextGame; it enables the timerCount and re-introduce timers in Update.
        /// </summary>
        private bool isGameStart;

        /// <summary>
        /// Gates the buttons, the arrow keys and Enter.
        /// </summary>
        private bool canChoice;
        /// <summary>
        /// PK round index read in IsPKMode. Values 1 and 2 select those rounds; any other value
        /// selects round 3.
        /// </summary>
        private int pkRound;
        private bool isPKModel;

        /// <summary>
        /// 游戏开始
        /// </summary>
        public void StartGame1()
        {
            // Lays out round 1. Only ti1 is shown. Its three pieces are shuffled by five random
            // pair swaps (a swap may pick the same index twice and change nothing), then reset to
            // (-1223, -170) with no rotation and unit scale. One piece is cloned as the display
            // piece, and its original becomes correctItem. The clone eases from y 569 to y 166
            // while the pieces fly to x 400, 0 and -400 after 0.3, 0.6 and 0.9 s. Only the last
            // tween calls AfterGameInit(1), so input opens about 1.9 s after the fly-in starts.
            ti1.SetActive(true);
            ti2.SetActive(false);
            ti3.SetActive(false);

            isReIntroduce = false;
            PauseTip();

            canChoiceTargets = new List<GameObject> {ti1_1,ti1_2,ti1_3 };
            float delayTime = 0f;
            // Only the first round of a practice session waits 4 s for the title. playPrologue is
            // then cleared, and isPrologue keeps Update idle until the delayed callback clears it.
            if (!isPKModel && playPrologue)
            {
               DelayDo(delegate
                {
                        title.SetActive(false);
                        isPrologue = false;

                },4);
                playPrologue = false;
                isPrologue = true;
                delayTime = 4;
            }
            canChoiceTargets = new List<GameObject> { ti1_1, ti1_2, ti1_3 };
            // choiceIDs is swapped in the same steps as canChoiceTargets, so index k of both lists
            // keeps describing the same piece.
            choiceIDs = new List<int> { 1, 0, 0 };

            for (int i = 0; i < 5; i++)
            {
                var l1 = Random.Range(0, choiceIDs.Count);
                var l2 = Random.Range(0, choiceIDs.Count);
                var t = choiceIDs[l1];
                choiceIDs[l1] = choiceIDs[l2];
                choiceIDs[l2] = t;
                var g = canChoiceTargets[l1];
                canChoiceTargets[l1] = canChoiceTargets[l2];
                canChoiceTargets[l2] = g;
            }


            Vector3 defafultpos = new Vector3(-1223, -170, 0);
            foreach (var item in canChoiceTargets)
            {
                item.transform.localPosition = defafultpos;
                item.transform.rotation = Quaternion.identity;
                item.transform.localScale = new Vector3(1, 1, 1);
            }
            var il1 = Random.Range(0, canChoiceTargets.Count);
            // The clone shares the original's parent. Only its obj_spine child is shown; its
            // posui_spine child is hidden.
            ti1_timu_spine = GameObject.Instantiate(canChoiceTargets[il1], canChoiceTargets[il1].transform.parent);
            ti1_timu_spine.transform.localPosition = new Vector3(0, 569, 0);
            ti1_timu_spine.transform.Find("posui_spine").gameObject.SetActive(false);
            ti1_timu_spine.transform.Find("obj_spine").gameObject.SetActive(true);
            // OnChoiceGame1 compares the smashed piece against correctItem.
            correctItem = canChoiceTargets[il1];
            DelayDo(delegate
            {
                // The check table is rebuilt with the three pieces in layer 1. toShowList matches
                // canChoiceTargets, so the default highlight lands on the leftmost piece.
                InitLayerChecks();
                AddCheckTargets(new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] }, 1);

                toShowList = new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] };

                SingletonMono<SoundMgr>.Instance.PlayClip("T15L3DatuChuxian", false, 1f);
                ti1_timu_spine.transform.DOLocalMove(new Vector3(0, 166, 0), 1f).SetEase(Ease.OutQuad);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    // The broken-piece child is hidden and returned to its setup pose with empty
                    // tracks, so a piece smashed in an earlier attempt comes back whole.
                    var beforepop = canChoiceTargets[0].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[0].transform.Find("obj_spine").gameObject.SetActive(true);
                    // This tween starts last, so its completion ends the layout. Zeroing
                    // gameProgress here means two more correct smashes are needed.
                    canChoiceTargets[0].transform.DOLocalMove(new Vector3(-400, -170, 0), 1f).SetEase(Ease.OutQuad).OnComplete(delegate
                    {
                        gameProgress = 0;
                        AfterGameInit(1);
                    });
                }, 0.9f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[1].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[1].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[1].transform.DOLocalMove(new Vector3(0, -170, 0), 1f).SetEase(Ease.OutQuad);
       
                }, 0.6f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[2].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[2].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[2].transform.DOLocalMove(new Vector3(400, -170, 0), 1f).SetEase(Ease.OutQuad);
      
                }, 0.3f);
                // The introduction clip starts together with the fly-in, inside the delayed block.
                PlaySoundDetal();

            }, delayTime);
        }
        #endregion

        #region game2

        /// <summary>
        /// Same flow as StartGame1, using the ti2 group and ti2_timu_spine and ending in
        /// AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            ti1.SetActive(false);
            ti2.SetActive(true);
            ti3.SetActive(false);

            isReIntroduce = false;
            PauseTip();

            canChoiceTargets = new List<GameObject> { ti2_1, ti2_2, ti2_3 };
            float delayTime = 0f;
            if (!isPKModel && playPrologue)
            {
                DelayDo(delegate
                {
                    title.SetActive(false);
                    isPrologue = false;

                }, 4);
                playPrologue = false;
                isPrologue = true;
                delayTime = 4;
            }
            canChoiceTargets = new List<GameObject> { ti2_1, ti2_2, ti2_3 };
            choiceIDs = new List<int> { 1, 0, 0 };

            for (int i = 0; i < 5; i++)
            {
                var l1 = Random.Range(0, choiceIDs.Count);
                var l2 = Random.Range(0, choiceIDs.Count);
                var t = choiceIDs[l1];
                choiceIDs[l1] = choiceIDs[l2];
                choiceIDs[l2] = t;
                var g = canChoiceTargets[l1];
                canChoiceTargets[l1] = canChoiceTargets[l2];
                canChoiceTargets[l2] = g;
            }


            Vector3 defafultpos = new Vector3(-1223, -170, 0);
            foreach (var item in canChoiceTargets)
            {
                item.transform.localPosition = defafultpos;
                item.transform.rotation = Quaternion.identity;
                item.transform.localScale = new Vector3(1, 1, 1);
            }
            var il1 = Random.Range(0, canChoiceTargets.Count);
            ti2_timu_spine = GameObject.Instantiate(canChoiceTargets[il1], canChoiceTargets[il1].transform.parent);
            ti2_timu_spine.transform.localPosition = new Vector3(0, 569, 0);
            ti2_timu_spine.transform.Find("posui_spine").gameObject.SetActive(false);
            ti2_timu_spine.transform.Find("obj_spine").gameObject.SetActive(true);
            correctItem = canChoiceTargets[il1];
            DelayDo(delegate
            {
                InitLayerChecks();
                AddCheckTargets(new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] }, 1);

                toShowList = new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] };
         
                SingletonMono<SoundMgr>.Instance.PlayClip("T15L3DatuChuxian", false, 1f);
                ti2_timu_spine.transform.DOLocalMove(new Vector3(0, 166, 0), 1f).SetEase(Ease.OutQuad);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[0].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[0].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[0].transform.DOLocalMove(new Vector3(-400, -170, 0), 1f).SetEase(Ease.OutQuad).OnComplete(delegate
                    {
                        gameProgress = 0;
                        AfterGameInit(2);
                    });
                }, 0.9f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[1].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[1].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[1].transform.DOLocalMove(new Vector3(0, -170, 0), 1f).SetEase(Ease.OutQuad);
          
                }, 0.6f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[2].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[2].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[2].transform.DOLocalMove(new Vector3(400, -170, 0), 1f).SetEase(Ease.OutQuad);
  
                }, 0.3f);
                PlaySoundDetal();

            }, delayTime);
        }

        #endregion
        #region game3

        /// <summary>
        /// Same flow as StartGame1, using the ti3 group and ti3_timu_spine and ending in
        /// AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            ti1.SetActive(false);
            ti2.SetActive(false);
            ti3.SetActive(true);

            isReIntroduce = false;
            PauseTip();

            canChoiceTargets = new List<GameObject> { ti3_1, ti3_2, ti3_3 };
            float delayTime = 0f;
            if (!isPKModel && playPrologue)
            {
                DelayDo(delegate
                {
                    title.SetActive(false);
                    isPrologue = false;

                }, 4);
                playPrologue = false;
                isPrologue = true;
                delayTime = 4;
            }
            canChoiceTargets = new List<GameObject> { ti3_1, ti3_2, ti3_3 };
            choiceIDs = new List<int> { 1, 0, 0 };

            for (int i = 0; i < 5; i++)
            {
                var l1 = Random.Range(0, choiceIDs.Count);
                var l2 = Random.Range(0, choiceIDs.Count);
                var t = choiceIDs[l1];
                choiceIDs[l1] = choiceIDs[l2];
                choiceIDs[l2] = t;
                var g = canChoiceTargets[l1];
                canChoiceTargets[l1] = canChoiceTargets[l2];
                canChoiceTargets[l2] = g;
            }


            Vector3 defafultpos = new Vector3(-1223, -170, 0);
            foreach (var item in canChoiceTargets)
            {
                item.transform.localPosition = defafultpos;
                item.transform.rotation = Quaternion.identity;
                item.transform.localScale = new Vector3(1, 1, 1);
            }
            var il1 = Random.Range(0, canChoiceTargets.Count);
            ti3_timu_spine = GameObject.Instantiate(canChoiceTargets[il1], canChoiceTargets[il1].transform.parent);
            ti3_timu_spine.transform.localPosition = new Vector3(0, 569, 0);
            ti3_timu_spine.transform.Find("posui_spine").gameObject.SetActive(false);
            ti3_timu_spine.transform.Find("obj_spine").gameObject.SetActive(true);
            correctItem = canChoiceTargets[il1];
            DelayDo(delegate
            {
                InitLayerChecks();
                AddCheckTargets(new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] }, 1);

                toShowList = new List<GameObject> { canChoiceTargets[0], canChoiceTargets[1], canChoiceTargets[2] };

                SingletonMono<SoundMgr>.Instance.PlayClip("T15L3DatuChuxian", false, 1f);
                ti3_timu_spine.transform.DOLocalMove(new Vector3(0, 166, 0), 1f).SetEase(Ease.OutQuad);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[0].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[0].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[0].transform.DOLocalMove(new Vector3(-400, -170, 0), 1f).SetEase(Ease.OutQuad).OnComplete(delegate
                    {
                        gameProgress = 0;
                        AfterGameInit(3);
                    });
                }, 0.9f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[1].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[1].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[1].transform.DOLocalMove(new Vector3(0, -170, 0), 1f).SetEase(Ease.OutQuad);
               
                }, 0.6f);
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L3XiaotuChuxian", false, 1f);
                    var beforepop = canChoiceTargets[2].transform.Find("posui_spine").gameObject;
                    beforepop.SetActive(false);
                    SetDefaultSpineAnimation(beforepop);
                    canChoiceTargets[2].transform.Find("obj_spine").gameObject.SetActive(true);
                    canChoiceTargets[2].transform.DOLocalMove(new Vector3(400, -170, 0), 1f).SetEase(Ease.OutQuad);
               
                }, 0.3f);
                PlaySoundDetal();

            }, delayTime);
        }
        #endregion

        /// <summary>
        /// The three pieces of the current round in shuffled order. Indices 0, 1 and 2 become the
        /// left, middle and right slots and buttons 1, 2 and 3.
        /// </summary>
        private List<GameObject> canChoiceTargets;
        private List<int> choiceIDs; // 0,1,2

        /// <summary>
        /// Correct smashes in the current round; OnAnswerCorrect finishes the round when this
        /// reaches 2.
        /// </summary>
        private int gameProgress;

        /// <summary>
        /// Display clones, one per round. PlayEffectExit nulls the field and destroys the clone
        /// when its exit tween ends.
        /// </summary>
        private GameObject ti1_timu_spine;
        private GameObject ti2_timu_spine;
        private GameObject correctItem;
        private GameObject ti3_timu_spine;
        /// <summary>
        /// Hammer that moves and plays its strike animation on every choice.
        /// </summary>
        public GameObject chuizi_spine;
        public GameObject ti1;
        public GameObject ti1_bg;
        public GameObject ti1_1;
        public GameObject ti1_1_tangsancai_spine;
        public GameObject ti1_1_posui_spine;
        public GameObject ti1_2;
        public GameObject ti1_2_tangsancai_spine;
        public GameObject ti1_2_posui_spine;
        public GameObject ti1_3;
        public GameObject ti1_3_tangsancai_spine;
        public GameObject ti1_3_posui_spine;
        public GameObject ti2;
        public GameObject ti2_bg;
        public GameObject ti2_1;
        public GameObject ti2_1_ciqi_spine;
        public GameObject ti2_1_posui_spine;
        public GameObject ti2_2;
        public GameObject ti2_2_ciqi_spine;
        public GameObject ti2_2_posui_spine;
        public GameObject ti2_3;
        public GameObject ti2_3_ciqi_spine;
        public GameObject ti2_3_posui_spine;
        public GameObject ti3;
        public GameObject ti3_bg;
        public GameObject ti3_1;
        public GameObject ti3_1_guxila_spine;
        public GameObject ti3_1_posui_spine;
        public GameObject ti3_2;
        public GameObject ti3_2_guxila_spine;
        public GameObject ti3_2_posui_spine;
        public GameObject ti3_3;
        public GameObject ti3_3_guxila_spine;
        public GameObject ti3_3_posui_spine;

        public GameObject button1;
        public GameObject button2;
        public GameObject button3;

        /// <summary>
        /// While this is true, Update replays introduceString every 10 s of unpaused play, with the
        /// time counted in reIntroduceTime.
        /// </summary>
        private bool isReIntroduce;
        private float reIntroduceTime;

        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// The first StartGame call in practice mode clears this, so only that round waits for the
        /// prologue.
        /// </summary>
        bool playPrologue = true;
        string introduceString = string.Empty;
        /// <summary>
        /// Each frame, unless paused or in the prologue: advances timerCount and the re-introduce
        /// timer once the game has started, handles the arrow keys and Enter while choice is
        /// allowed, and runs the idle tip timer.
        /// </summary>
        private void Update()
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
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the leftover time. For example,
                    // 10.02 s becomes 0.02 s, so replays stay on a steady 10 s rhythm.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString, false, 1f);
                    }
                }
            }
            if (canChoice)
            {
                // Keys pressed in the same frame add up. Up and Right give (1, 1, 0), which
                // GetNextInputObject normalizes to a diagonal. Opposite keys cancel out, and then
                // nothing happens.
                Vector3 v = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    v += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    v += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    v += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    v += Vector3.left;
                }
                if (v != Vector3.zero)
                {
                    // When no piece lies in the chosen direction, GetNextInputObject returns
                    // lastCheck unchanged. The select sound still plays and the cursor is redrawn
                    // on the same piece.
                    var g = GetNextInputObject(v);
                    currentChoiceTarget = g;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(g);
                }
                // Enter locks input and stops the tip before the smash. Every round handles it
                // with OnChoiceGame1.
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
            // The tip fires once per wait. When isTips is true and tipMaxTime (10 s) is reached,
            // doTip stops further counting until PauseTip or ReTip runs.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }

        }
        /// <summary>
        /// Turns the idle timer off, clears its state and stops any tip content. ReTip restarts
        /// counting from zero with the timer on.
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
        /// Smashes the chosen piece. The parameter hides the field of the same name, so the piece
        /// that breaks is always the argument, even though the first delayed step moves the field
        /// to the nearest remaining piece. After 0.5 s the piece swaps obj_spine for posui_spine
        /// and plays the round's break animation. Meanwhile the hammer shifts by (-100, 30) over
        /// 0.2 s and plays chuida once.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            SetCannotChoice();

            DelayDo(delegate
            {
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                // isCorrect is 1 only when the smashed piece is correctItem, the match of the
                // display piece. Smashing either other piece counts as a right answer and raises
                // gameProgress; smashing the match counts as an error. For example, if correctItem
                // is the middle piece, smashing left then right gives gameProgress 1, then 2, and
                // finishes the round.
                int isCorrect = 1;
                if (currentChoiceTarget != correctItem)
                {
                    isCorrect = 0;
                }
                var posui = currentChoiceTarget.transform.Find("posui_spine");
                var obj = currentChoiceTarget.transform.Find("obj_spine");
                obj.gameObject.SetActive(false);
                posui.gameObject.SetActive(true);
                // The broken piece's local position is saved, the piece is placed at x =
                // float.MaxValue while its animation is set, and the saved position is then
                // restored.
                var selectTargetPostion = posui.transform.localPosition;
                posui.transform.localPosition = new Vector3(float.MaxValue, 0, 0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T15L3DasuiWuping", false, 1f);


                if (gameLayer == 1)
                {
                    posui.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "tangsancai_posui", false);
                }
                else if (gameLayer == 2)
                {
                    posui.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "posui", false);
                }
                else if (gameLayer == 3)
                {
                    posui.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "guxila_posui", false);
                }

                posui.transform.localPosition = selectTargetPostion;



                if (isCorrect == 0)
                {
                    gameProgress++;
                    OnAnswerCorrect();
                }
                else
                {
                    OnAnswerError();
                }
            }, 0.5f);
            // The handler removes itself from Complete before switching to the looping daiji
            // animation. It therefore runs once per chuida play and does not pile up over repeated
            // choices.
            Spine.AnimationState.TrackEntryDelegate handler = null;
            handler = (v) =>
            {
                var s = chuizi_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState;
                s.Complete -= handler;
                s.SetAnimation(0, "daiji", true);
            };
            var chuiziPos = chuizi_spine.transform.localPosition;
            chuizi_spine.transform.DOLocalMove(chuiziPos + new Vector3(-100, 30), 0.2f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                chuizi_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "chuida", false).Complete += handler;
            });


        }

        public void HideAllCursor()
        {
        }

        /// <summary>
        /// Stops re-introduction and the introduction clip. Below 2 correct smashes, it counts the
        /// answer and calls RestartGame after 0.8 s to keep choosing in the same round. On the
        /// second smash it records a PK win, or in practice mode counts the answer and clears
        /// ReAnswer. The dui animation then plays at 1 s, the exit effect at 2.5 s unless this is
        /// round 3 or PK mode, and NextGame at 3.5 s.
        /// </summary>
        public void OnAnswerCorrect()
        {
            isReIntroduce = false;
            reIntroduceTime = 0;
            StopSoundDetal();
            HideAllCursor();
            if (gameProgress < 2)
            {
                currectCount++;
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

                DelayDo(delegate
                {
                    RestartGame();

                }, 0.8f);
            }
            else
            {
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    currectCount++;
                    ReAnswer = false;

                }
                float delayDoDui = 1;
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    ox_spine.GetComponent<Animator>().Play("dui");
                }, delayDoDui);

                float exitTime = 1.5f;
                DelayDo(() =>
                {
                    // For example, at gameLayer 3 in practice mode 3 + 1 exceeds 3, so the pieces
                    // stay on screen; NextGame then raises gameLayer to 4 and sends the score.
                    if (gameLayer + 1 <= 3 && !isPKModel)
                    {
                        PlayEffectExit();
                    }
                    float nextGame = 1;
                    DelayDo(() =>
                    {
                        NextGame();
                    }, nextGame);
                }, delayDoDui + exitTime);
            }
        }

        /// <summary>
        /// Sends the round's display clone back up to y 569 over 1 s and destroys it when that
        /// tween ends. All three pieces spin 360 degrees about z and shrink to zero in 0.7 s. The
        /// clone is kept in a local, so nulling the field at once does not affect the destroy
        /// callback. StartGame resets scale and rotation when a round is shown again.
        /// </summary>
        public void PlayEffectExit()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T15L3WupingTuichang", false, 1f);
            if (gameLayer == 1)
            {
                var go = ti1_timu_spine;
                ti1_timu_spine.transform.DOLocalMove(new Vector3(0, 569, 0), 1f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    GameObject.Destroy(go);
                });

                ti1_timu_spine = null;
                ti1_1.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti1_1.transform.DOScale(Vector3.zero, 0.7f);
                ti1_2.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti1_2.transform.DOScale(Vector3.zero, 0.7f);
                ti1_3.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti1_3.transform.DOScale(Vector3.zero, 0.7f);
            }
            else if (gameLayer == 2)
            {
                var go = ti2_timu_spine;
                ti2_timu_spine.transform.DOLocalMove(new Vector3(0, 569, 0), 1f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    GameObject.Destroy(go);
                });
                ti2_timu_spine = null;
                ti2_1.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti2_1.transform.DOScale(Vector3.zero, 0.7f);
                ti2_2.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti2_2.transform.DOScale(Vector3.zero, 0.7f);
                ti2_3.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti2_3.transform.DOScale(Vector3.zero, 0.7f);
            }
            else if (gameLayer == 3)
            {
                var go = ti3_timu_spine;
                ti3_timu_spine.transform.DOLocalMove(new Vector3(0, 569, 0), 1f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    GameObject.Destroy(go);
                });
                ti3_timu_spine = null;
                ti3_1.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti3_1.transform.DOScale(Vector3.zero, 0.7f);
                ti3_2.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti3_2.transform.DOScale(Vector3.zero, 0.7f);
                ti3_3.transform.DORotate(Vector3.forward * 360, 0.7f, RotateMode.LocalAxisAdd);
                ti3_3.transform.DOScale(Vector3.zero, 0.7f);
            }

        }

        /// <summary>
        /// Stops the introduction clip and plays the error sound and the cuo animation.
        /// PlayEffectExit runs after 1 s and NextGame after 2 s. In practice mode, ReAnswer makes
        /// NextGame replay the same round with a new shuffle and clone. In PK mode, PKResult false
        /// makes NextGame report a loss, since playedPK is already set.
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

            // Both modes use 2 s, so the exit starts 1 s before NextGame.
            float exitTime = 2f;
            if (isPKModel)
            {
                exitTime = 2f;
            }
            DelayDo(delegate
            {
                PlayEffectExit();
            }, exitTime - 1f); 

            DelayDo(delegate
            {
                NextGame();
            }, exitTime);
        }

        /// <summary>
        /// Piece that keyboard navigation measures from. SetDefaultInputObject, GetNextInputObject
        /// and the nearest-piece lookup after a smash set it.
        /// </summary>
        GameObject lastCheck;

        /// <summary>
        /// Branches on the round but only logs a message; StopTipContent also only logs.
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
            Debug.Log( "do tip content");
        }
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        /// <summary>
        /// Only AfterGameInit sets canChoice; every smash clears it through SetCannotChoice.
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
        /// Returns a Spine graphic to its setup pose and empties its animation tracks. Graphics
        /// whose Skeleton is not built yet are skipped.
        /// </summary>
        void SetDefaultSpineAnimation(GameObject g)
        {
            var skeGra = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (skeGra.Skeleton != null)
            {
                skeGra.Skeleton.SetToSetupPose();
                skeGra.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// Review, DayTask and DayTaskRestart count as practice mode. Pk also stores the PK game
        /// index in pkRound. Any other mode counts as practice. The local testMode is false, so
        /// that branch does not run.
        /// </summary>
        private bool IsPKMode()
        {
            bool testMode = false;
            if (testMode)
            {
                pkRound = 1;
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


        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        /// <summary>
        /// Stores the first local position seen for g and passes it, with action, to a DelayPlayer
        /// added to g. Each call adds another component to g.
        /// </summary>
        void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<UnityEngine.GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }
        /// <summary>
        /// Adds a DelayPlayer to g and hands it g and the action, without any stored position.
        /// </summary>
        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }
        /// <summary>
        /// Schedules action after v seconds through a new DelayPlayer added to this panel on every
        /// call, and returns that component.
        /// </summary>
        private DelayPlayer DelayDo(System.Action action, float v)
        {
            var obj = this.gameObject.AddComponent<DelayPlayer>();
            return obj.DelayDo(action, v);
        }
        /// <summary>
        /// DOTween.KillAll stops every running tween, not only this panel's. Killed tweens do not
        /// call their OnComplete callbacks.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll();
            OtherEx.Clear();
        }

        /// <summary>
        /// Half-angle of the cone, in degrees, in which an arrow key looks for a piece. A value of
        /// 60 gives a cosine of 0.5.
        /// </summary>
        [Tooltip("检查的最大角度,应该在(0,90), 越小要求点击目标越微妙")]
        float angleOfCheck = 60;
        /// <summary>
        /// Navigable pieces grouped by layer number. Each round puts all three pieces in layer 1.
        /// currentLayer selects the group and is -1 until SetDefaultInputObject finds a piece.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;
        int currentLayer = -1;

        /// <summary>
        /// Replaces the table with an empty one, dropping the pieces of the previous round.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }
        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores a piece that is already in it.
        /// </summary>
        void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var t = inputLayerChecks[layer];
            if (!t.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }
        /// <summary>
        /// Removes the piece from the first layer that holds it; a piece found in no layer is
        /// ignored.
        /// </summary>
        void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var l in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[l].Contains(gameObject))
                {
                    inputLayerChecks[l].Remove(gameObject);
                    break;
                }
            }
        }
        /// <summary>
        /// Finds the piece in currentLayer closest to lastCheck by squared distance, skipping
        /// lastCheck itself; the argument plays no part in the distance. It returns null when the
        /// layer holds a single piece. For example, with pieces at x -400, 0 and 400 and lastCheck
        /// at -400, the squared distances are 160000 and 640000, so the middle piece wins.
        /// </summary>
        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // currentLayer must already be a key in the table; SetDefaultInputObject is what sets
            // it.
            var checks = inputLayerChecks[currentLayer];
            float minDis = float.MaxValue;
            GameObject rlt = null;
            if (checks.Count == 1)
            {
                rlt = null;
                return rlt;
            }
            foreach (var item in checks)
            {
                if (item != lastCheck)
                {
                    var dv = item.transform.position - lastCheck.transform.position;
                    var sqrLength = Vector3.SqrMagnitude(dv);
                    if (sqrLength < minDis)
                    {
                        minDis = sqrLength;
                        rlt = item;
                    }
                }
            }
            return rlt;
        }
        /// <summary>
        /// 会先去设置LastCheck和层级
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            // If g is in no layer, lastCheck and currentLayer keep their old values, but
            // currentChoiceTarget is still set to g.
            foreach (var l in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[l].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = l;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// Runs after a smash. It moves currentChoiceTarget and lastCheck to the nearest other
        /// piece and drops the smashed piece from navigation. One second later it highlights the
        /// new lastCheck, provided choice has been re-enabled by then. When no other piece is
        /// found, currentChoiceTarget becomes null and nothing is removed.
        /// </summary>
        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                DelayDo(delegate
                {
                    if (canChoice)
                    {
                        HightLightTarget(lastCheck);
                    }
                }, 1f);
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }
        /// <summary>
        /// 获取下一次的输入处理对象, 并设置lastCheck对象
        /// </summary>
        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // Among the other pieces of currentLayer, keeps those whose direction from lastCheck
            // lies within angleOfCheck of the input, meaning a dot product above cos 60 degrees =
            // 0.5. It then picks the nearest by squared distance. For example, from the middle
            // piece Right finds the piece at +400 (dot 1); Up finds none (dot 0), so lastCheck is
            // returned unchanged.
            inputDirection = Vector3.Normalize(inputDirection);
            var checks = inputLayerChecks[currentLayer];
            float cosRad = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject rlt = null;
            foreach (var item in checks)
            {
                if (item != lastCheck)
                {
                    var dv = item.transform.position - lastCheck.transform.position;
                    var normalizedDv = Vector3.Normalize(dv);
                    var v = Vector3.Dot(normalizedDv, inputDirection);
                    if (v > cosRad)
                    {
                        var sqrLength = Vector3.SqrMagnitude(dv);
                        if (sqrLength < minDis)
                        {
                            minDis = sqrLength;
                            rlt = item;
                        }
                    }
                }
            }
            if (rlt != null)
            {
                lastCheck = rlt;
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
        /// Applies the same shader reset as SetDefaultShader to each object in the list.
        /// </summary>
        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
        }

    }
}
