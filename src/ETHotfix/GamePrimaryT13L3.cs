/*
 * Runs a three-round picking game. Each round swaps a few randomly chosen slot objects under a
 * question root for wrong objects, and the player moves a cursor with the arrow keys and presses
 * Enter to pick the wrong ones. StartGame1, StartGame2 and StartGame3 build the answers map, the
 * selectable list and the navigation layer, then AfterGameInit places the cursor and enables
 * choice. Update sends Enter to OnChoiceGame1, OnChoiceGame2 or OnChoiceGame3 according to
 * gameLayer. Four correct picks lead to OnAnswerCorrect and a wrong pick leads to OnAnswerError.
 * Both end in NextGame, which advances the round, replays it after an error, or reports a PK
 * result.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    public class GamePrimaryT13L3 : GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// The only cursor this panel drives. HightLightTarget always points currentCursor at it,
        /// HideAllCursor deactivates it, and Update reactivates it on the next unpaused frame.
        /// </summary>
        public GameObject cursor1;
        public GameObject ox_spine;

        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        public GameObject Question1Root;
        public GameObject houmianti1;
        public GameObject Question1Background;
        public GameObject zititi1;
        public GameObject houmian1ti1;
        public GameObject houmian2ti1;
        public GameObject houmian3ti1;
        public GameObject bingganti1;
        public GameObject binggan1ati1;
        public GameObject binggan1bti1;
        public GameObject binggan1cti1;
        public GameObject binggan1dti1;
        public GameObject binggan2ati1;
        public GameObject bingan2bti1;
        public GameObject binggan2cti1;
        public GameObject binggan2diti1;
        public GameObject binggan2eti1;
        public GameObject binggan2fti1;
        public GameObject binggan2gti1;
        public GameObject binggan2hti1;
        public GameObject binggan3ati1;
        public GameObject binggan3bti1;
        public GameObject binggan3cti1;
        public GameObject binggan3dti1;
        public GameObject binggan3eti1;
        public GameObject binggan3fti1;
        public GameObject binggan3gti1;
        public GameObject cuowu_cheziti1;
        public GameObject cuowu_waziti1;
        public GameObject cuowu_binggan2ti1;
        public GameObject cuowu_binggan1ti1;
        public GameObject Question2Root;
        public GameObject houmianti2;
        public GameObject Question2Background;
        public GameObject zititi2;
        public GameObject houmianhoumianti2;
        public GameObject Question2Drinks;
        public GameObject Question2DrinkOneA;
        public GameObject Question2DrinkOneB;
        public GameObject Question2DrinkOneC;
        public GameObject Question2DrinkOneD;
        public GameObject Question2DrinkTwoA;
        public GameObject Question2DrinkTwoB;
        public GameObject Question2DrinkTwoC;
        public GameObject Question2DrinkTwoD;
        public GameObject Question2DrinkThreeA;
        public GameObject Question2DrinkThreeB;
        public GameObject Question2DrinkThreeC;
        public GameObject Question2DrinkThreeD;
        public GameObject Question2DrinkFourA;
        public GameObject Question2DrinkFourB;
        public GameObject Question2DrinkFourC;
        public GameObject Question2DrinkFourD;
        public GameObject Question2DrinkFourE;
        public GameObject Question2DrinkFourF;
        public GameObject Question2DrinkFourG;
        public GameObject Question2DrinkFourH;
        public GameObject Question2DrinkFourI;
        public GameObject Question2DrinkFiveA;
        public GameObject Question2DrinkFiveB;
        public GameObject Question2DrinkFiveC;
        public GameObject Question2DrinkFiveD;
        public GameObject Question2DrinkFiveE;
        public GameObject Question2DrinkFiveF;
        public GameObject Question2DrinkFiveG;
        public GameObject Question2DrinkFiveH;
        public GameObject Question2DrinkFiveI;
        public GameObject Question2DrinkSixA;
        public GameObject Question2DrinkSixB;
        public GameObject Question2DrinkSixC;
        public GameObject Question2DrinkSixD;
        public GameObject Question2DrinkSixE;
        public GameObject Question2DrinkSixF;
        public GameObject Question2DrinkSixG;
        public GameObject Question2DrinkSixH;
        public GameObject Question2DrinkSixI;
        public GameObject Question2DrinkSixJ;
        public GameObject Question2DrinkSixK;
        public GameObject Question2DrinkSixL;
        public GameObject cuowu_baolinqiuti2;
        public GameObject cuowu_beiziti2;
        public GameObject cuowu_muouti2;
        public GameObject cuowu_muyulut2;
        public GameObject Question3Root;
        public GameObject houmianti3;
        public GameObject Question3Background;
        public GameObject zitit3;
        public GameObject houmian1t3;
        public GameObject houmian2ti3;
        public GameObject beiziti3;
        public GameObject beizi1_1t3;
        public GameObject beizi1_2t3;
        public GameObject beizi1_3at3;
        public GameObject beizi1_3bt3;
        public GameObject beizi1_4at3;
        public GameObject beizi1_4bt3;
        public GameObject beizi1_4ct3;
        public GameObject beizi1_4dt3;
        public GameObject beizi1_4et3;
        public GameObject beizi2_1at3;
        public GameObject beizi2_1bt3;
        public GameObject beizi2_1ct3;
        public GameObject beizi2_2at3;
        public GameObject beizi2_2bt3;
        public GameObject beizi2_3at3;
        public GameObject beizi2_3bt3;
        public GameObject beizi2_3ct3;
        public GameObject beizi2_3dt3;
        public GameObject beizi3_1at3;
        public GameObject beizi3_1bt3;
        public GameObject beizi3_2at3;
        public GameObject beizi3_2bt3;
        public GameObject beizi3_3at3;
        public GameObject beizi3_3bt3;
        public GameObject beizi3_4at3;
        public GameObject beizi3_4bt3;
        public GameObject WrongFruitQ3;
        public GameObject cuowu_naipingt3;
        public GameObject cuowu_niunait3;
        public GameObject cuowu_wawat3;
        /// <summary>
        /// Spine character used only by prologue. Start hides it, and the prologue's exit tween
        /// hides it again and resets its local position to zero.
        /// </summary>
        public GameObject hutao_spine;
        Canvas canvas;

        /// <summary>
        /// Cleared by the first non-PK StartGame call, so the prologue plays at most once per panel
        /// instance.
        /// </summary>
        bool playPrologue = true;

        /// <summary>
        /// Incremented by every StartGame call. A round positions its own root and hides the other
        /// two roots only when this equals 1. Later roots are slid into place by OnAnswerCorrect
        /// instead.
        /// </summary>
        int gameCount;
        /// <summary>
        /// Selects which StartGame and OnChoiceGame run (1 to 3). Normal mode advances it in
        /// NextGame, and a value of 4 ends the session. PK mode sets it once from pkRound.
        /// </summary>
        int gameLayer;

        Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// PKResult holds the single PK answer outcome reported by the second NextGame call.
        /// ReAnswer makes NextGame replay the current round instead of advancing.
        /// </summary>
        bool PKResult;
        bool ReAnswer;

        /// <summary>
        /// tip enables the idle countdown and doTip marks that it already fired. tipCurrentTime
        /// counts up to tipMaxTime seconds.
        /// </summary>
        bool tip;
        bool doTip;
        float tipCurrentTime;
        float tipMaxTime = 10f;

        /// <summary>
        /// Set on the first NextGame in PK mode. Every later NextGame then reports PKResult to
        /// PkQuestionMgr instead of starting a round.
        /// </summary>
        bool playedPK;

        List<GameObject> toShowList;

        /// <summary>
        /// The object Enter acts on. HightLightTarget, SetDefaultInputObject, the arrow-key search
        /// and the nearest-target search in round 3 all overwrite it.
        /// </summary>
        GameObject currentChoiceTarget;

        GameObject currentCursor;

        /// <summary>
        /// Rebuilt per round. Most entries map a placed wrong object to the hidden original slot it
        /// covers; the reveal animation brings that slot back. In round 1 one entry is reversed
        /// (slot to wrong object).
        /// </summary>
        Dictionary<GameObject, GameObject> answers;

        /// <summary>
        /// Candidate selectable objects for the current round: the root's child Transforms minus
        /// the background pieces and the slots that were hidden.
        /// </summary>
        List<Transform> transforms;

        /// <summary>
        /// The candidate with the smallest squared local position, meaning the one nearest its
        /// parent's origin. It is the default cursor target for a fresh round.
        /// </summary>
        GameObject topleftGameObject;

        float topLeftDis;

        /// <summary>
        /// Correct picks in the current round. Reaching 4 finishes the round, since every round has
        /// exactly four wrong spots.
        /// </summary>
        int correctCountCurrentGame = 0;

        /// <summary>
        /// One shared PointerClick entry per round, added to the EventTrigger of every candidate
        /// and every revealed slot.
        /// </summary>
        EventTrigger.Entry click;
        /// <summary>
        /// While isReIntroduce is set during a running round, Update replays introduceString every
        /// 10 seconds. StartGame and OnAnswerCorrect clear it.
        /// </summary>
        bool isReIntroduce;
        float reIntroduceTime;
        string introduceString = string.Empty;
        bool isGameStart;
        /// <summary>
        /// Object whose Bezier2.DoMove runs at the end of an OnChoiceGame call. It is null on a
        /// wrong pick, so nothing flies.
        /// </summary>
        GameObject tweenTarget;
        /// <summary>
        /// Gates all arrow and Enter handling in Update. Enter clears it before dispatching, and it
        /// comes back through AfterGameInit.
        /// </summary>
        bool canChoice;
        /// <summary>
        /// PK round index from PkQuestionMgr, read only in IsPKMode. A value of 1 or 2 picks that
        /// round, and any other value picks round 3.
        /// </summary>
        int pkRound;
        bool isPKModel;

        private void Update()
        {
            // While paused, the cursor is hidden and the method returns early, so the play timer,
            // the re-introduce timer, input and the tip countdown all freeze.
            if (GetPause())
            {
                //暂停
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                return;
            }
            else
            {
                // Shows the cursor again after a pause, and also after HideAllCursor followed by
                // HightLightTarget. This is the only code in the class that reactivates the
                // cursor, and it restarts the cursor's Animator through isPlay.
                if (currentCursor != null && currentCursor.activeSelf == false)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            if (isGameStart)
            {
                // timerCount accumulates play time only while a round has started and the panel is
                // not paused.
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Subtracting 10 instead of zeroing keeps the remainder. For example, 10.3
                    // becomes 0.3, so the clip repeats on a steady 10 second rhythm regardless of
                    // frame length.
                    if (reIntroduceTime > 10f)
                    {
                        reIntroduceTime -= 10f;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            if (canChoice)
            {
                // GetKeyDown is true only on the press frame, so each tap moves once. Two arrows
                // pressed in the same frame add up, for example Up plus Right gives (1,1,0), which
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
                    // When no candidate lies in the pressed direction, the search returns the
                    // current lastCheck. The cursor stays put, but the select sound still plays.
                    GameObject nextInput = GetNextInputObject(input);
                    currentChoiceTarget = nextInput;

                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(nextInput);
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // Choice is switched off before dispatch, so further key presses are ignored
                    // during the feedback animations. The tip countdown is stopped for the same
                    // period.
                    SetCannotChoice();
                    PauseTip();
                    //确定回车选择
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

            if (tip && !doTip)
            {
                // The countdown runs only between ReTip and the next PauseTip. Once it fires,
                // doTip stays true, so DoTipContent runs once per countdown.
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        //播放介绍语音
        public void PlaySoundDetal()
        {
            // Introduction clip started by each round's delayed setup. StopSoundDetal cuts it
            // short on any answer.
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT13L3");
        }

        //播放可选物体入场的声音
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT13L3");
        }

        /// <summary>
        /// Walks up from the parent until a Canvas is found and caches it for later calls. The walk
        /// needs a Canvas among the ancestors, because reaching the hierarchy root makes transform
        /// null and the next GetComponent call throws.
        /// </summary>
        Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform transform = this.gameObject.transform.parent;
                while (true)
                {
                    if (transform.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    transform = transform.transform.parent;
                }
                canvas = transform.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }


        private void FullScreenTarget(GameObject g)
        {
            RectTransform rect = g.GetComponent<RectTransform>();
            // Dividing by scaleFactor converts pixels to canvas units. For example, a 1920x1080
            // screen with scaleFactor 1.5 gives a sizeDelta of 1280x720.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;    //根据屏幕大小与画布的比例进行实际大小的设置
        }


        protected override void Start()
        {
            // Every Animator under the panel except the ox one is disabled. This keeps the
            // per-object Animators idle until a wrong pick enables one for a second.
            Animator ox_anim = ox_spine.GetComponent<Animator>();

            Animator[] animators = this.gameObject.GetComponentsInChildren<Animator>();

            foreach (Animator animator in animators)
            {
                if (animator != ox_anim)
                {
                    animator.enabled = false;
                }
            }

            // The dui and cuo images under the ox get the custom shaders used by the ox's dui and
            // cuo animations played in OnAnswerCorrect and OnAnswerError.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            hutao_spine.SetActive(false);

            base.Start();

            // Gives inputLayerChecks a value before any round runs. Each round's delayed setup
            // replaces it again.
            InitLayerChecks();

            // Must run before ShowTitle, because NextGame branches on isPKModel. In PK mode it
            // also loads pkRound.
            isPKModel = IsPKMode();

            ShowTitle();
        }

        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        public void ShowTitle()
        {
            // NextGame runs right away, so the round is built under the title. The title is hidden
            // after 4 seconds, while the round's own delay (1, 4 or 13.3 seconds) holds back
            // input.
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT13L3");
            gameContent.SetActive(true);

            InitAllGameStates();

            float time = 0;

            if (isPKModel)
            {
                time = 4f;
            }

            NextGame();


            DelayDo(() =>
            {
                title.SetActive(false);
            }, 4f);
        }

        public void InitAllGameStates()
        {
        }

        public void NextGame()
        {
            // Marks the round as running so Update counts timerCount. A fresh remapCursor map is
            // created on every call.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Restarts the idle countdown only if it was already enabled. Otherwise it stays off
            // until AfterGameInit calls ReTip.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // After a wrong answer in normal mode, the same round is replayed: StartGame is
            // skipped, so the answers, the hidden slots and the wrong objects all stay where they
            // were.
            if (ReAnswer) //再次作答应该不生成新的题目，答案与之前生成的答案，答案皆不变，相当于重新播放游戏
            {
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                // Only one round is played in PK mode. The first call starts the round chosen by
                // pkRound, and the call that follows an answer reports Win or Lose instead of
                // advancing.
                if ((playedPK == false))
                {
                    playedPK = true;
                    
                    if(pkRound == 1)
                    {
                        this.PauseTip();
                        this.ReTip();
                        this.gameLayer = 1;
                        StartGame1();
                    }
                    else if(pkRound == 2)
                    {
                        this.PauseTip();
                        this.ReTip();
                        this.gameLayer = 2;
                        StartGame2();
                    }
                    else
                    {
                        this.PauseTip();
                        this.ReTip();
                        this.gameLayer = 3;
                        StartGame3();
                    }
                   
                }
                else
                {
                    // PKResult is set by OnAnswerCorrect or OnAnswerError just before the NextGame
                    // call that reaches here.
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
                //正常游戏逻辑
                gameLayer += 1;

                // gameLayer was incremented just above. The first call moves it from 0 to 1, and
                // after the third round it moves from 3 to 4, which falls through to
                // GameOverSendScore.
                if (gameLayer == 1)
                {
                    this.PauseTip();
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    this.PauseTip();
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    this.PauseTip();
                    StartGame3();
                }
                else
                {
                    //发送消息
                    GameOverSendScore();
                }
            }
        }

        public void RestartGame()
        {
            // Re-enables input and restarts the tip countdown. AfterGameInit then keeps the cursor
            // on currentChoiceTarget instead of jumping back to the default object.
            SetCanChoice();
            this.PauseTip();
            this.ReTip();
            AfterGameInit(this.gameLayer, true);
        }

        public void HightLightTarget(GameObject defaultTarget)
        {
            //把光标移到传进来的物体上
            currentCursor = cursor1;
            // Positions the cursor at the target in world space, then shifts it by (50, -50) in
            // its parent's local units so it sits beside the target instead of covering it. This
            // does not activate the cursor; Update does that.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += (new Vector3(50f, -50f));
            currentChoiceTarget = defaultTarget;
        }

        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {

            // All three layers run the same code. A fresh round starts on topleftGameObject, and a
            // continued round stays on currentChoiceTarget. SetDefaultInputObject must run first
            // so lastCheck and currentLayer are set before any arrow-key search.
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(topleftGameObject);
                    HightLightTarget(topleftGameObject);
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
                    SetDefaultInputObject(topleftGameObject);
                    HightLightTarget(topleftGameObject);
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
                    SetDefaultInputObject(topleftGameObject);
                    HightLightTarget(topleftGameObject);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }

            // Choice is enabled even for a layer outside 1 to 3, in which case the cursor is not
            // moved.
            SetCanChoice();
        }

        public void InitRandomList(List<GameObject> gameObjects)
        {
            //仅仅只是随机
            List<Vector3> positionCache = new List<Vector3>();

            foreach (GameObject item in gameObjects)
            {
                positionCache.Add(item.transform.position);
            }

            toShowList = new List<GameObject>();
            // The two steps on k cancel out, so only i matters. It counts down from the list size
            // to 1, and each pass draws one item from the shrinking list.
            for (int i = gameObjects.Count, k = 0; i > 0; i--, k--, k++)
            {

                int n = Random.Range(0, i);
                toShowList.Add(gameObjects[n]);

                gameObjects.RemoveAt(n);

            }

            for (int i = 0; i < positionCache.Count; i++)
            {
                toShowList[i].transform.position = positionCache[i];
            }
        }

        public void PlaySoundHutaoRuchang()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterEnter");
        }

        public void PlaySoundShiwuFei()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L3ShiwuFei");
        }

        void prologue()
        {
            // The character appears 4 seconds after the round starts. DoAndDelayShowGameObject
            // restores its first recorded local position and then runs the entrance.
            DelayDo(() =>
            {

                DoAndDelayShowGameObject(hutao_spine, () =>
                {
                    Spine.AnimationState.TrackEntryDelegate stateCompleteEvent = null;
                    // When the entrance completes: the talk clip and a one-shot talk animation
                    // start, and 6 seconds later the idle loop and the exit clip begin.
                    stateCompleteEvent = (v) =>
                    {
                        hutao_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= stateCompleteEvent;
                        DelayDo(() =>
                        {
                            hutao_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                            //播放角色退场的语音
                            SingletonMono<SoundMgr>.Instance.PlayClip("T13CharacterQuit");
                            // The exit tween moves the character 500 units right over 1 second
                            // with InQuad easing. Resetting the local position afterwards leaves
                            // it ready for a later showing.
                            hutao_spine.transform.DOLocalMove(new Vector3(500, 0, 0), 1).SetEase(Ease.InQuad).OnComplete(new TweenCallback(() =>
                            {
                                hutao_spine.SetActive(false);
                                hutao_spine.transform.localPosition = Vector3.zero;
                            }));
                        }, 6);

                        SingletonMono<SoundMgr>.Instance.PlayClip("NpcGamePrimaryT13L3Talk2");

                        Debug.Log("播放胡桃介绍游戏规则的语音");
                        hutao_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shuohua01", false);
                    };
                    PlaySoundHutaoRuchang();
                    Spine.TrackEntry track = hutao_spine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

                    // The handler is attached to the entrance's TrackEntry, so it runs when that
                    // specific one-shot animation finishes.
                    track.Complete += stateCompleteEvent;
                });

            }, 4);
        }


        /// <summary>
        /// 游戏1：虚影
        /// </summary>
        public void StartGame1()
        {
            // Builds round 1. It hides two slots from the first group of four and one slot from
            // the group of seven behind wrong objects. It attaches a wrong object under one slot
            // of the group of eight. It prepares every remaining candidate for clicks and Bezier2
            // moves, then after a delay registers the candidates for keyboard navigation and
            // places the cursor.
            gameCount += 1;


            correctCountCurrentGame = 0;
            answers = new Dictionary<GameObject, GameObject>();
            click = new EventTrigger.Entry();
            click.eventID = EventTriggerType.PointerClick;
            click.callback.AddListener((arg0) =>
               {
                   return;
               });

            transforms = new List<Transform>();
            // The root's own Transform and the background and decor objects are removed next, so
            // only selectable pieces remain.
            transforms.AddRange(Question1Root.GetComponentsInChildren<Transform>());

            transforms.Remove(Question1Root.transform);
            transforms.Remove(houmianti1.transform);
            transforms.Remove(Question1Background.transform);
            transforms.Remove(zititi1.transform);
            transforms.Remove(houmian1ti1.transform);
            transforms.Remove(houmian2ti1.transform);
            transforms.Remove(houmian3ti1.transform);
            transforms.Remove(bingganti1.transform);
            transforms.Remove(cuowu_waziti1.transform);

            //取冰杆第一次

            List<GameObject> cuowu_binggan1ti1s = new List<GameObject>() { binggan1ati1, binggan1bti1, binggan1cti1, binggan1dti1 };

            // The drawn slot is removed from the list, so the second draw from the same group
            // always gives a different slot.
            int index_1 = Random.Range(0, cuowu_binggan1ti1s.Count);
            GameObject t1 = cuowu_binggan1ti1s[index_1];

            cuowu_binggan1ti1.transform.localPosition = t1.transform.localPosition;
            cuowu_binggan1ti1.SetActive(true);

            cuowu_binggan1ti1s.RemoveAt(index_1);
            transforms.Remove(t1.transform);
            answers.Add(cuowu_binggan1ti1, t1);


            // The slot is hidden, but answers still references it so OnChoiceGame1 can bring it
            // back when its wrong object is picked.
            t1.SetActive(false);


            //取冰杆第二次   
            index_1 = Random.Range(0, cuowu_binggan1ti1s.Count);
            t1 = cuowu_binggan1ti1s[index_1];
            cuowu_binggan2ti1.SetActive(true);
            cuowu_binggan2ti1.transform.localPosition = t1.transform.localPosition;

            cuowu_binggan1ti1s.RemoveAt(index_1);
            transforms.Remove(t1.transform);
            answers.Add(cuowu_binggan2ti1, t1);


            t1.SetActive(false);

            //取碗子
            List<GameObject> cuowu_wazi = new List<GameObject>() { binggan2ati1, bingan2bti1, binggan2cti1, binggan2diti1, binggan2eti1, binggan2fti1, binggan2gti1, binggan2hti1 };

            index_1 = Random.Range(0, cuowu_wazi.Count);
            t1 = cuowu_wazi[index_1];
            cuowu_waziti1.SetActive(true);
            // The wrong object is parented to the chosen slot. This entry is stored as slot to
            // wrong object, the reverse of the others, which is why OnChoiceGame1 finds it through
            // ContainsKey on the slot.
            cuowu_waziti1.transform.parent = t1.transform;
            // This object was removed from transforms above, so the candidate loop does not give
            // it a Bezier2 and it gets one here. The control points mirror on x by which side of
            // the parent's origin the slot sits.
            if(t1.transform.localPosition.x > 0)
            {
                Bezier2 bzer = cuowu_waziti1.AddComponent<Bezier2>();
                bzer.point1 = new Vector3(0,0,0);
                bzer.point2 = new Vector3(4.76f, 2.81f,0);
                bzer.point3 =  new Vector3(12.34f, 1.2f,0);
            }
            else
            {
                Bezier2 bzer = cuowu_waziti1.AddComponent<Bezier2>();
                bzer.point1 = new Vector3(0, 0, 0);
                bzer.point2 = new Vector3(-4.76f, 2.81f, 0);
                bzer.point3 = new Vector3(-12.34f, 1.2f, 0);
            }

            // Applied after reparenting, so (24, 23) is an offset from the slot itself, not from
            // the root.
            cuowu_waziti1.transform.localPosition = new Vector3(24f, 23f, 0f);
            answers.Add(t1, cuowu_waziti1);

            //取车子
            List<GameObject> cuowu_cheziti1s = new List<GameObject>() { binggan3ati1, binggan3bti1, binggan3cti1, binggan3dti1, binggan3eti1, binggan3fti1, binggan3gti1 };

            index_1 = Random.Range(0, cuowu_cheziti1s.Count);
            t1 = cuowu_cheziti1s[index_1];
            cuowu_cheziti1.SetActive(true);
            answers.Add(cuowu_cheziti1, t1);
            // Placed 16 units below the slot. OnChoiceGame1 adds the 16 back, so a slot at (200,
            // 100) sits under a wrong object at (200, 84) and flies back to (200, 100).
            cuowu_cheziti1.transform.localPosition = t1.transform.localPosition + new Vector3(0f, -16f, 0f);


            t1.SetActive(false);
            transforms.Remove(t1.transform);



            // The reset to MaxValue makes the first candidate always win the first comparison, so
            // topleftGameObject is replaced every round.
            topLeftDis = float.MaxValue;
            foreach (var item in transforms)
            {
                EventTrigger trigger = item.gameObject.AddComponent<EventTrigger>();

                trigger.triggers = new List<EventTrigger.Entry>();

                trigger.triggers.Add(click);

                // Squared local distance avoids a square root and keeps the same ordering. For
                // example, (100, 50) gives 12500 and beats (-300, 200) at 130000.
                float dis = Vector3.SqrMagnitude(item.gameObject.transform.localPosition);
                if (dis < topLeftDis)
                {
                    topleftGameObject = item.gameObject;
                    topLeftDis = dis;
                }
                // Candidates with positive x get the right-hand control points and the others get
                // the mirrored ones. Objects exactly at x = 0 count as the left side.
                if (item.localPosition.x > 0)
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(12.34f, 1.2f, 0);
                }
                else
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(-4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(-12.34f, 1.2f, 0);
                }
            }

            //开始初始化部分
            Debug.Log("开始游戏1");
            isReIntroduce = false;

            PauseTip();
            // Only the first round of a session places its own root at the origin and hides the
            // other roots. Later roots arrive through the slide in OnAnswerCorrect.
            if (gameCount == 1)
            {
                Question1Root.transform.localPosition = new Vector3(0f, 0f, 0f);
                Question2Root.SetActive(false);
                Question3Root.SetActive(false);
            }

            // Worked delays: the first non-PK round waits 13.3 seconds so the 4 second prologue
            // wait and its 6 second talk can play first. A later normal round waits 1 second, and
            // a PK round waits 4 seconds.
            float f = 1f;

            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                f = 13.3f;
                prologue();
            }

            //是pk要加 3秒开场时间
            if (isPKModel)
            {
                f += 3f;
            }

            DelayDo(() =>
            {
                PlaySoundDetal();
                // Navigation state is rebuilt only after the delay, so arrow keys pressed earlier
                // find nothing new. canChoice is still false at that point anyway.
                InitLayerChecks();

                //设置可交互的区域
                List<GameObject> gameObjects = new List<GameObject>();
                foreach (var item in transforms)
                {
                    // Every candidate goes into layer 1. SetDefaultInputObject then sets
                    // currentLayer to 1 whatever the round number.
                    AddCheckTarget(item.gameObject, 1);
                    gameObjects.Add(item.gameObject);
                }

                toShowList = gameObjects;
                AfterGameInit(1);
            }, f);
        }

        /// <summary>
        /// 游戏2：眼前
        /// </summary>
        public void StartGame2()
        {
            // Builds round 2 the same way as round 1. Two slots come from the group of twelve, one
            // from the group of nine, and one from the combined group of twelve, each hidden
            // behind a wrong object. Here every answers entry maps the wrong object to its slot.
            gameCount += 1;


            correctCountCurrentGame = 0;
            answers = new Dictionary<GameObject, GameObject>();
            click = new EventTrigger.Entry();
            click.eventID = EventTriggerType.PointerClick;
            click.callback.AddListener((arg0) =>
            {
                return;
            });

            transforms = new List<Transform>();
            transforms.AddRange(Question2Root.GetComponentsInChildren<Transform>());

            transforms.Remove(Question2Root.transform);
            transforms.Remove(houmianti2.transform);
            transforms.Remove(Question2Background.transform);
            transforms.Remove(zititi2.transform);
            transforms.Remove(houmianhoumianti2.transform);
            transforms.Remove(Question2Drinks.transform);

            //取1保菱球
            List<GameObject> yinliao6ati2s = new List<GameObject>() { Question2DrinkSixA, Question2DrinkSixB, Question2DrinkSixC, Question2DrinkSixD, Question2DrinkSixE, Question2DrinkSixF, Question2DrinkSixG, Question2DrinkSixH, Question2DrinkSixI, Question2DrinkSixJ, Question2DrinkSixK, Question2DrinkSixL };

            // Drawing twice from the same list with RemoveAt between the draws guarantees two
            // distinct slots for the first two wrong objects.
            int index_2 = Random.Range(0, yinliao6ati2s.Count);
            GameObject t2 = yinliao6ati2s[index_2];

            cuowu_baolinqiuti2.transform.localPosition = t2.transform.localPosition;
            cuowu_baolinqiuti2.SetActive(true);

            yinliao6ati2s.RemoveAt(index_2);
            transforms.Remove(t2.transform);
            answers.Add(cuowu_baolinqiuti2, t2);

            t2.SetActive(false);

            //取1木偶
            index_2 = Random.Range(0, yinliao6ati2s.Count);
            t2 = yinliao6ati2s[index_2];

            cuowu_muouti2.SetActive(true);
            // Offset by (-3, -20) from the slot. OnChoiceGame2 adds (3, 20) back, so the revealed
            // slot lands on its original position.
            cuowu_muouti2.transform.localPosition = t2.transform.localPosition + new Vector3(-3f, -20f, 0f);

            yinliao6ati2s.RemoveAt(index_2);
            transforms.Remove(t2.transform);
            answers.Add(cuowu_muouti2, t2);

            t2.SetActive(false);

            //取1木鱼轮


            List<GameObject> yinliao4ati2s = new List<GameObject>() { Question2DrinkFourA, Question2DrinkFourB, Question2DrinkFourC, Question2DrinkFourD, Question2DrinkFourE, Question2DrinkFourF, Question2DrinkFourG, Question2DrinkFourH, Question2DrinkFourI };

            index_2 = Random.Range(0, yinliao4ati2s.Count);
            t2 = yinliao4ati2s[index_2];

            cuowu_muyulut2.SetActive(true);
            // Offset 10 units up. OnChoiceGame2 subtracts the 10 again when the slot flies back.
            cuowu_muyulut2.transform.localPosition =  t2.transform.localPosition + new Vector3(0f, 10f, 0);
            answers.Add(cuowu_muyulut2, t2);

            t2.SetActive(false);
            transforms.Remove(t2.transform);

            //取1被子
            List<GameObject> yinliao2ati2s = new List<GameObject>() { Question2DrinkTwoA, Question2DrinkTwoB, Question2DrinkTwoC, Question2DrinkTwoD, Question2DrinkThreeA, Question2DrinkThreeB, Question2DrinkThreeC, Question2DrinkThreeD, Question2DrinkOneA, Question2DrinkOneB, Question2DrinkOneC, Question2DrinkOneD };
            // This list joins three groups of four, so the wrong object can land on any of twelve
            // slots.
            int index_3 = Random.Range(0, yinliao2ati2s.Count);
            GameObject t3 = yinliao2ati2s[index_3];


            cuowu_beiziti2.SetActive(true);
            answers.Add(cuowu_beiziti2, t3);
            cuowu_beiziti2.transform.localPosition = t3.transform.localPosition;

            t3.SetActive(false);
            transforms.Remove(t3.transform);


            //取所有涉及题目的UI


            topLeftDis = float.MaxValue;
            // Same candidate preparation as round 1. The wrong objects stay in transforms here, so
            // they get a Bezier2 from this loop for the fly-off in OnChoiceGame2.
            foreach (var item in transforms)
            {
                EventTrigger trigger = item.gameObject.AddComponent<EventTrigger>();

                trigger.triggers = new List<EventTrigger.Entry>();

                trigger.triggers.Add(click);

                float dis = Vector3.SqrMagnitude(item.gameObject.transform.localPosition);
                if (dis < topLeftDis)
                {
                    topleftGameObject = item.gameObject;
                    topLeftDis = dis;
                }
                if (item.localPosition.x > 0)
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(12.34f, 1.2f, 0);
                }
                else
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(-4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(-12.34f, 1.2f, 0);
                }
            }

            //开始初始化部分
            Debug.Log("开始游戏2");
            isReIntroduce = false;

            PauseTip();
            if (gameCount == 1)
            {
                Question2Root.transform.localPosition = new Vector3(0f, 0f, 0f);

                Question1Root.SetActive(false);
                Question3Root.SetActive(false);
            }

            // Same delay rule as round 1: 13.3 seconds when the prologue plays, otherwise 1
            // second, plus 3 seconds in PK mode.
            float f = 1f;

            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                f = 13.3f;
                prologue();
            }

            //是pk要加 3秒开场时间
            if (isPKModel)
            {
                f += 3f;
            }

            DelayDo(() =>
            {
                PlaySoundDetal();
                InitLayerChecks();

                //设置可交互的区域
                List<GameObject> gameObjects = new List<GameObject>();
                foreach (var item in transforms)
                {
                    AddCheckTarget(item.gameObject, 1);
                    gameObjects.Add(item.gameObject);
                }

                toShowList = gameObjects;
                AfterGameInit(2);
            }, f);
        }

        /// <summary>
        /// 游戏3：那里
        /// </summary>
        public void StartGame3()
        {
            // Builds round 3. Three wrong objects replace slots drawn from groups of nine, four
            // and eight. A fourth wrong object has no slot behind it and takes one of two fixed
            // positions. Candidate preparation and the delayed setup match the other rounds.
            gameCount += 1;


            correctCountCurrentGame = 0;
            answers = new Dictionary<GameObject, GameObject>();
            click = new EventTrigger.Entry();
            click.eventID = EventTriggerType.PointerClick;
            click.callback.AddListener((arg0) =>
            {
                return;
            });

            transforms = new List<Transform>();
            transforms.AddRange(Question3Root.GetComponentsInChildren<Transform>());

            transforms.Remove(Question3Root.transform);
            transforms.Remove(houmianti3.transform);
            transforms.Remove(houmian1t3.transform);
            transforms.Remove(houmian2ti3.transform);
            transforms.Remove(Question3Background.transform);
            transforms.Remove(zitit3.transform);
            transforms.Remove(beiziti3.transform);

            //取1碗子
            List<GameObject> cuowu_wazis = new List<GameObject>() { beizi1_1t3, beizi1_2t3, beizi1_3at3, beizi1_3bt3, beizi1_4at3, beizi1_4bt3, beizi1_4ct3, beizi1_4dt3, beizi1_4et3 };

            // Only one draw is made from this group, so the RemoveAt that follows has no effect on
            // later draws.
            int index_2 = Random.Range(0, cuowu_wazis.Count);
            GameObject t2 = cuowu_wazis[index_2];

            cuowu_wawat3.transform.localPosition = t2.transform.localPosition;
            cuowu_wawat3.SetActive(true);

            cuowu_wazis.RemoveAt(index_2);
            transforms.Remove(t2.transform);
            answers.Add(cuowu_wawat3, t2);

            t2.SetActive(false);

            //取奶瓶
            List<GameObject> naipings = new List<GameObject>() { beizi2_3at3, beizi2_3bt3, beizi2_3ct3, beizi2_3dt3 };

            index_2 = Random.Range(0, naipings.Count);
            t2 = naipings[index_2];

            cuowu_naipingt3.SetActive(true);
            cuowu_naipingt3.transform.localPosition = t2.transform.localPosition;

            naipings.RemoveAt(index_2);
            transforms.Remove(t2.transform);
            answers.Add(cuowu_naipingt3, t2);

            t2.SetActive(false);

            //取niunai
            index_2 = Random.Range(0, 2);
            // Random.Range with integer bounds excludes the upper bound, so this gives 0 or 1 with
            // equal chance. That selects x = 405 or x = 226 at y = -6.
            if(index_2 == 0)
            {
                cuowu_niunait3.transform.localPosition = new Vector3(405f, -6f, 0f);
            }
            else
            {
                cuowu_niunait3.transform.localPosition = new Vector3(226f, -6f, 0f);
            }


            //取葡萄干
            List<GameObject> putaogan = new List<GameObject>() { beizi3_1at3, beizi3_1bt3, beizi3_2at3, beizi3_2bt3, beizi3_3at3, beizi3_3bt3, beizi3_4at3, beizi3_4bt3 };

            index_2 = Random.Range(0, putaogan.Count);
            t2 = putaogan[index_2];
            WrongFruitQ3.SetActive(true);
            // This wrong object takes the drawn slot's exact local position. The slot is hidden
            // and recorded for the reveal.
            answers.Add(WrongFruitQ3, t2);
            WrongFruitQ3.transform.localPosition = t2.transform.localPosition;

            t2.SetActive(false);
            transforms.Remove(t2.transform);


            //取所有涉及题目的UI


            topLeftDis = float.MaxValue;
            foreach (var item in transforms)
            {
                EventTrigger trigger = item.gameObject.AddComponent<EventTrigger>();

                trigger.triggers = new List<EventTrigger.Entry>();

                trigger.triggers.Add(click);

                float dis = Vector3.SqrMagnitude(item.gameObject.transform.localPosition);
                if (dis < topLeftDis)
                {
                    topleftGameObject = item.gameObject;
                    topLeftDis = dis;
                }
                if (item.localPosition.x > 0)
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(12.34f, 1.2f, 0);
                }
                else
                {
                    Bezier2 bzer = item.gameObject.AddComponent<Bezier2>();
                    bzer.point1 = new Vector3(0, 0, 0);
                    bzer.point2 = new Vector3(-4.76f, 2.81f, 0);
                    bzer.point3 = new Vector3(-12.34f, 1.2f, 0);
                }
            }

            //开始初始化部分
            Debug.Log("开始游戏3");
            isReIntroduce = false;

            // Any running tip countdown stops while the round sets up. AfterGameInit restarts it
            // once the cursor is placed.
            PauseTip();
            if (gameCount == 1)
            {
                Question3Root.transform.localPosition = new Vector3(0f, 0f, 0f);

                Question1Root.SetActive(false);
                Question2Root.SetActive(false);
            }

            float f = 1f;

            if (!isPKModel && playPrologue)
            {
                playPrologue = false;
                f = 13.3f;
                prologue();
            }

            //是pk要加 3秒开场时间
            if (isPKModel)
            {
                f += 3f;
            }

            DelayDo(() =>
            {
                PlaySoundDetal();
                InitLayerChecks();

                //设置可交互的区域
                List<GameObject> gameObjects = new List<GameObject>();
                foreach (var item in transforms)
                {
                    AddCheckTarget(item.gameObject, 1);
                    gameObjects.Add(item.gameObject);
                }

                toShowList = gameObjects;
                AfterGameInit(3);
            }, f);
        }

        public void PauseTip()
        {
            // Stops the countdown and resets its timer. StopTipContent runs on every call, whether
            // or not a tip was shown.
            tip = false;
            doTip = false;
            tipCurrentTime = 0;

            StopTipContent();
        }

        public void ReTip()
        {
            // Restarts the idle countdown from zero. Update calls DoTipContent after tipMaxTime
            // seconds without a PauseTip.
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        public void HideAllCursor()
        {
            // Clearing currentCursor stops Update's pause and resume handling from touching the
            // cursor until HightLightTarget assigns it again.
            cursor1.SetActive(false);
            currentCursor = null;
        }

        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // The parameter has the same name as the field, so every use inside this method refers
            // to the chosen object passed from Update, not the field.
            SetCannotChoice();

            Debug.Log(currentChoiceTarget.name);

            tweenTarget = null;
            //删除该有checkhtarget的物体
            bool isCorrect = false;
            // Picking a wrong object removes it from navigation and reveals its slot. The slot
            // starts at (689, 483), spins 720 degrees while moving back to the wrong object's
            // position over 1 second, and becomes selectable in its place.
            if (currentChoiceTarget == cuowu_binggan1ti1)
            {

                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_binggan1ti1.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                // The revealed slot is registered and made lastCheck straight away, so navigation
                // searches start from it even before the delayed highlight runs.
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                tweenTarget = cuowu_binggan1ti1;
                // After the 1 second flight, the slot gets the shared click trigger and the
                // cursor. The wrong object is hidden once it has flown off along its Bezier2
                // curve.
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_binggan1ti1.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_binggan2ti1)
            {

                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_binggan2ti1.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                tweenTarget = cuowu_binggan2ti1;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_binggan2ti1.SetActive(false);
                }, 1);

            }
            else if (currentChoiceTarget == cuowu_cheziti1)
            {
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_cheziti1.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                // Adds back the 16 units subtracted when the wrong object was placed, so the slot
                // returns to its own position.
                json.transform.DOLocalMove(pos + new Vector3(0f, 16f, 0f), 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                tweenTarget = cuowu_cheziti1;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_cheziti1.SetActive(false);
                }, 1);
            }
            else if (answers.ContainsKey(currentChoiceTarget))
            {
                // Reached only by the slot in this round whose answers entry is reversed. Removing
                // the entry makes a second pick of the same slot fall through to the wrong-answer
                // branch.
                isCorrect = true;
                correctCountCurrentGame += 1;

                answers.Remove(currentChoiceTarget);
                // The wrong object moves from under the slot to the slot's parent, so its Bezier2
                // flight is no longer tied to the slot's transform.
                cuowu_waziti1.transform.parent = currentChoiceTarget.transform.parent;

                tweenTarget = cuowu_waziti1;
            }
            else
            {
                // A wrong pick enables the object's own Animator for 1 second and then resets its
                // rotation. OnAnswerError schedules NextGame, which replays the round.
                currentChoiceTarget.GetComponent<Animator>().enabled = true;
                OnAnswerError();
                DelayDo(() =>
                {
                    currentChoiceTarget.GetComponent<Animator>().enabled = false;
                    currentChoiceTarget.transform.rotation = Quaternion.identity;
                }, 1f);
            }

            if (isCorrect)
            {
                PlaySoundShiwuFei();
                // The fourth correct pick ends the round. Earlier picks give a short effect and
                // re-enable input 1 second later through RestartGame, with the cursor kept where
                // it was.
                if (correctCountCurrentGame == 4)
                {
                    //作对了
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    DelayDo(() =>
                    {
                        RestartGame();
                    }, 1f);
                }
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
            }

            // Starts the Bezier2 flight of the chosen wrong object. It only runs when a branch set
            // tweenTarget, which a wrong pick never does.
            if (tweenTarget != null)
            {
                tweenTarget.GetComponent<Bezier2>().DoMove(1, () => { });
            }
        }

        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            // Same flow as round 1, except every correct branch flies the chosen object itself.
            // There is no reversed answers entry in this round.
            tweenTarget = null;
            SetCannotChoice();

            Debug.Log(currentChoiceTarget.name);
            //删除该有checkhtarget的物体
            bool isCorrect = false;
            if (currentChoiceTarget == cuowu_baolinqiuti2)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_baolinqiuti2.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_baolinqiuti2.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_beiziti2)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_beiziti2.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_beiziti2.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_muouti2)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_muouti2.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                // Undoes the (-3, -20) offset from StartGame2. For example, a slot at (100, 50)
                // had its wrong object at (97, 30) and flies back to (100, 50).
                json.transform.DOLocalMove(pos + new Vector3(3f, 20f, 0f), 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_muouti2.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_muyulut2)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_muyulut2.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                // Undoes the 10-unit upward offset applied when StartGame2 placed this wrong
                // object.
                json.transform.DOLocalMove(pos + new Vector3(0f, -10f, 0f), 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_muyulut2.SetActive(false);
                }, 1);
            }
            else
            {
                currentChoiceTarget.GetComponent<Animator>().enabled = true;
                OnAnswerError();
                DelayDo(() =>
                {
                    currentChoiceTarget.GetComponent<Animator>().enabled = false;
                    currentChoiceTarget.transform.rotation = Quaternion.identity;
                }, 1f);
            }

            if (isCorrect)
            {
                PlaySoundShiwuFei();
                if (correctCountCurrentGame == 4)
                {
                    //作对了
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    DelayDo(() =>
                    {
                        RestartGame();
                    }, 1f);
                }
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
            }

            if (tweenTarget != null)
            {
                tweenTarget.GetComponent<Bezier2>().DoMove(1, () => { });
            }
        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            // Same flow as the other rounds, except the wrong object at a fixed spot has no slot
            // to reveal.
            tweenTarget = null;
            SetCannotChoice();

            Debug.Log(currentChoiceTarget.name);
            //删除该有checkhtarget的物体
            bool isCorrect = false;
            if (currentChoiceTarget == WrongFruitQ3)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                WrongFruitQ3.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    WrongFruitQ3.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_naipingt3)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_naipingt3.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_naipingt3.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_wawat3)
            {
                tweenTarget = currentChoiceTarget;
                this.RemoveCheckTarget(currentChoiceTarget);
                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                GameObject json = answers[currentChoiceTarget];
                json.transform.localPosition = new Vector3(689f, 483f, 0f);
                json.SetActive(true);
                cuowu_wawat3.transform.SetAsLastSibling();
                json.transform.SetAsLastSibling();
                json.transform.DOLocalMove(pos, 1f, false);
                json.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.LocalAxisAdd);
                this.AddCheckTarget(json, 1);
                lastCheck = json;
                DelayDo(() =>
                {
                    EventTrigger trigger = lastCheck.gameObject.AddComponent<EventTrigger>();

                    trigger.triggers = new List<EventTrigger.Entry>();

                    trigger.triggers.Add(click);
                    HightLightTarget(lastCheck);
                    cuowu_wawat3.SetActive(false);
                }, 1);
            }
            else if (currentChoiceTarget == cuowu_niunait3)
            {
                tweenTarget = currentChoiceTarget;
                // There is no slot to take over here. The cursor moves to the registered target
                // nearest lastCheck, which also becomes currentChoiceTarget. The wrong object is
                // then removed from navigation and hidden after 1 second.
                lastCheck = this.GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                this.RemoveCheckTarget(currentChoiceTarget);

                isCorrect = true;
                correctCountCurrentGame += 1;
                Vector3 pos = currentChoiceTarget.transform.localPosition;
                cuowu_niunait3.transform.SetAsLastSibling();
                DelayDo(() =>
                {
                    cuowu_niunait3.SetActive(false);
                    HightLightTarget(lastCheck);
                }, 1);
            }
            else
            {
                currentChoiceTarget.GetComponent<Animator>().enabled = true;
                OnAnswerError();
                DelayDo(() =>
                {
                    currentChoiceTarget.GetComponent<Animator>().enabled = false;
                    currentChoiceTarget.transform.rotation = Quaternion.identity;
                }, 1f);
            }

            if (isCorrect)
            {
                PlaySoundShiwuFei();
                // All four wrong objects count, including the one without a slot, so the round
                // ends on the fourth correct pick as in the other rounds.
                if (correctCountCurrentGame == 4)
                {
                    //作对了
                    OnAnswerCorrect();
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    DelayDo(() =>
                    {
                        RestartGame();
                    }, 1f);
                }
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
            }

            if (tweenTarget != null)
            {
                tweenTarget.GetComponent<Bezier2>().DoMove(1, () => { });
            }

        }


        public void OnAnswerCorrect()
        {
            // Stops the re-introduce loop, the intro clip and the cursor. The cursor returns when
            // the next round's AfterGameInit calls HightLightTarget.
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
                // A correct finish clears ReAnswer, so the next NextGame advances to the next
                // round instead of replaying this one.
                currectCount += 1;
                ReAnswer = false;
            }

            // Timeline: at 1 second the correct sound and the ox's dui animation play. At 2.5
            // seconds NextGame is queued with no extra delay. At 3.5 seconds the slide between
            // roots starts.
            float timeWaitForFiveStarShow = 1f;
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                ox_spine.GetComponent<Animator>().Play("dui");
            }, timeWaitForFiveStarShow);

            float timeShowStarShow = 1.5f;
            DelayDo(() =>
            {
                float f = 1f;

                // gameLayer is captured before NextGame increments it, so the slide still knows
                // which round just ended.
                int layer = gameLayer;

                DelayDo(() =>
                {
                    // No slide after round 3 or in PK mode. In those cases NextGame either ends
                    // the session or reports the PK result.
                    if (layer + 1 <= 3 && !isPKModel)
                    {
                        PlaySoundHuanti();
                        if (layer == 1)
                        {
                            // The old root leaves 1280 units to the left while the next root
                            // enters from 1280 units to the right. When the old root finishes, the
                            // cursor goes to topleftGameObject, which the next round's StartGame
                            // has set by then.
                            Question1Root.transform.DOLocalMove(new Vector3(-1280f, 0, 0), 1f).SetEase(Ease.OutQuad).OnComplete(new TweenCallback(() =>
                            {
                                Question1Root.SetActive(false);
                                HightLightTarget(topleftGameObject);
                            }));
                            Question2Root.SetActive(true);
                            Question2Root.transform.localPosition = new Vector3(1280f, 0f, 0f);
                            Question2Root.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                        }
                        else if (layer == 2)
                        {
                            Question2Root.transform.DOLocalMove(new Vector3(-1280f, 0, 0), 1f).SetEase(Ease.OutQuad).OnComplete(new TweenCallback(() =>
                            {
                                Question2Root.SetActive(false);
                                HightLightTarget(topleftGameObject);
                            }));
                            Question3Root.SetActive(true);
                            Question3Root.transform.localPosition = new Vector3(1280f, 0f, 0f);
                            Question3Root.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.OutQuad);
                        }
                    }
                }, f);

                DelayDo(() =>
                {
                    // Scheduled with zero delay at the 2.5 second mark, so the next round is built
                    // before the slide begins.
                    NextGame();
                }, 0);
            }, timeWaitForFiveStarShow + timeShowStarShow);

        }

        public void PlaySoundHuanti()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T13L3Huanti");
        }

        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel)
            {
                // In PK mode the failure is only recorded. The NextGame scheduled below sends Lose
                // to PkQuestionMgr.
                PKResult = false;
            }
            else
            {
                errorCount += 1;
                // ReAnswer makes the scheduled NextGame call RestartGame, so the player retries
                // the same round with the same layout.
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();

            ox_spine.GetComponent<Animator>().Play("cuo");

            // PK mode waits 2 seconds instead of 1 before NextGame, giving the ox's cuo animation
            // more time to play before the result is reported.
            float f = 1f;
            if (isPKModel)
            {
                f = 2f;
            }

            DelayDo(() =>
            {
                NextGame();
            }, f);
        }



        void DoTipContent()
        {
            // Called by Update once per countdown. Here it only writes a log line.
            Debug.Log("do tip content");
        }

        void StopTipContent()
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

        void SetDefaultSpineAnimation(GameObject g)
        {
            // Resets only when the Spine skeleton is loaded. Otherwise the call does nothing.
            Spine.Unity.SkeletonGraphic skeleton = g.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (skeleton.Skeleton != null)
            {
                skeleton.Skeleton.SetToSetupPose();
                skeleton.AnimationState.ClearTracks();
            }
        }

        bool IsPKMode()
        {
            //是否Pk场景
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                // Only the Pk mode returns true. Review, both DayTask modes and any other mode
                // count as normal play.
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    // pkRound is loaded here as a side effect, so it is set before NextGame
                    // chooses the PK round.
                    this.pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }

        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        void DoAndDelayShowGameObject(GameObject g, System.Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            // Only the first call records a position, so later calls restore the original local
            // position even after the object has been moved, for example by the prologue's exit
            // tween.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            // A new DelayPlayer component is added on every call, so repeated calls stack
            // components on the object.
            DelayPlayer dp = g.AddComponent<DelayPlayer>();

            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], () =>
             {
                 action();
             });
        }

        void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, System.Action action)
        {
            DelayPlayer dp = g.AddComponent<DelayPlayer>();

            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, () =>
             {
                 action();
             });
        }

        DelayPlayer DelayDo(System.Action action, float v)
        {
            // Every delayed action adds its own DelayPlayer to this panel, and the returned
            // component belongs to that one action.
            DelayPlayer dp = this.gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // KillAll is global, so it also stops tweens owned by other objects. The false
            // argument kills them without completing them.
            DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
        }

        //实际就是结果容器
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Maps a navigation layer to its registered targets. Each round's delayed setup replaces
        /// it, so targets from the previous round are dropped.
        /// </summary>
        void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            // Registers each object in list order through AddCheckTarget, which skips duplicates.
            foreach (GameObject g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        void AddCheckTarget(GameObject gameObject, int layer)
        {
            //添加检测目标
            if (!inputLayerChecks.ContainsKey(layer))
            {
                // The layer list is created on first use, and an object already in the layer is
                // not added twice.
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> currectObjectLayerList = inputLayerChecks[layer];

            if (!currectObjectLayerList.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object only from the first layer list that contains it. The break also
            // ends the key enumeration at that point.
            foreach (int layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(gameObject))
                {
                    inputLayerChecks[layerKey].Remove(gameObject);
                    break;
                }
            }
        }

        GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distances are measured from lastCheck, not from the argument. lastCheck itself is
            // skipped, so the result is null when it is the only target in the layer.
            List<GameObject> toSearch = inputLayerChecks[currentLayer];

            float nearDis = float.MaxValue;
            GameObject result = null;
            foreach (GameObject g in toSearch)
            {
                if (g == lastCheck) continue;

                var q = g.transform.position - lastCheck.transform.position;

                float et = Vector3.SqrMagnitude(q);
                if (et < nearDis)
                {
                    nearDis = et;
                    result = g;
                }
            }

            return result;
        }

        void SetDefaultInputObject(GameObject g)
        {
            // lastCheck and currentLayer change only when g is registered in some layer, but
            // currentChoiceTarget is always set to g.
            foreach (int layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layerKey;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // Same nearest search as GetNearestCheckTarget, measured from lastCheck in world
            // space. It also sets currentChoiceTarget to the result, which can be null.
            List<GameObject> toSearch = inputLayerChecks[currentLayer];

            float nearDis = float.MaxValue;
            GameObject result = null;
            foreach (GameObject g in toSearch)
            {
                if (g == lastCheck) continue;

                var q = g.transform.position - lastCheck.transform.position;

                float et = Vector3.SqrMagnitude(q);
                if (et < nearDis)
                {
                    nearDis = et;
                    result = g;
                }
            }

            currentChoiceTarget = result;

            return result;
        }

        /// <summary>
        /// Half-width of the direction cone used by GetNextInputObject, in degrees. lastCheck is
        /// the search origin and currentLayer picks the list, and both must be set by
        /// SetDefaultInputObject first, or the dictionary lookup throws.
        /// </summary>
        float angleOfCheck = 35f;
        GameObject lastCheck;
        int currentLayer = -1;

        GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> toSearch = inputLayerChecks[currentLayer];

            // cos(35 degrees) is about 0.819. A target at offset (100, 50) has a unit direction of
            // (0.894, 0.447), giving 0.894 against Right, so it is accepted. A target at (100,
            // 100) gives only 0.707 and is rejected.
            float dotAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float nearDis = float.MaxValue;
            GameObject result = null;
            foreach (GameObject g in toSearch)
            {
                if (g == lastCheck) continue;

                var q = g.transform.position - lastCheck.transform.position;

                var p = Vector3.Normalize(q);
                var eq = Vector3.Dot(p, inputDirection);
                if (eq > dotAngle)
                {
                    // Among targets inside the cone, the nearest by squared world distance wins,
                    // so a close target slightly off-axis beats a far one straight ahead.
                    float et = Vector3.SqrMagnitude(q);
                    if (et < nearDis)
                    {
                        nearDis = et;
                        result = g;
                    }
                }
            }

            // When nothing lies in the cone, lastCheck is kept and returned, so the cursor does
            // not move.
            if (result != null)
            {
                lastCheck = result;
            }

            return lastCheck;
        }

        void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates each object in list order. An empty list does nothing.
            foreach (GameObject g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        void SetDefaultShaders(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                // Each object must carry a SkeletonGraphic, because the shader is set on its
                // material without a null check.
                g.GetComponent<Spine.Unity.SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }
    }
}
